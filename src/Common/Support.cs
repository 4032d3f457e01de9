using Microsoft.VisualStudio.Editor;
using Microsoft.VisualStudio.Text.Editor;
using Microsoft.VisualStudio.TextManager.Interop;
using System;
using System.Windows.Threading;

namespace SyvoRix.VS10X.Common
{
	public static class Support
	{
		/// <summary>
		/// Returns the editor view behind a text manager view, or null when it has none.
		/// </summary>
		public static IWpfTextView GetWpfTextView(IVsTextView view)
		{
			IVsUserData userData = view as IVsUserData;
			if (userData == null)
			{
				return null;
			}
			object holder;
			Guid guid = DefGuidList.guidIWpfTextViewHost;
			userData.GetData(ref guid, out holder);
			IWpfTextViewHost host = holder as IWpfTextViewHost;
			return host == null ? null : host.TextView;
		}

		/// <summary>
		/// Makes the timer count its whole interval again from now.
		/// </summary>
		public static void RestartTimer(DispatcherTimer timer)
		{
			timer.Stop();
			timer.Start();
		}
	}
}
