/*
 * Checks that the events service keeps asking the text manager for an active view after the first
 * call finds none, whether GetActiveView returns no view or throws. A stub text manager counts its
 * GetActiveView calls, and every other member throws. The test initializes the service and waits
 * up to 2.5 seconds for a second call. A second call shows that polling went on after an empty or
 * failing result.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.VisualStudio.TextManager.Interop;
using Xunit;

namespace SyvoRix.VS10X.SelectionPopup.Tests
{
	public class SelectionPopupEventsServiceTests
	{
		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void KeepsPollingWhileNoViewIsActive(bool getActiveViewFails)
		{
			// The two theory cases differ only here: the first returns success with no view, and
			// the second makes every call throw.
			TextManager textManager = new TextManager { Fails = getActiveViewFails };
			// The service is not kept, so Initialize must start the polling by itself for the
			// count to rise.
			new SelectionPopupEventsService(textManager).Initialize();

			Stopwatch watch = Stopwatch.StartNew();
			// The loop checks every 50 ms and stops as soon as two calls are seen, or after 2500
			// ms if polling has stalled.
			while (textManager.ActiveViewCalls < 2 && watch.ElapsedMilliseconds < 2500)
				Thread.Sleep(50);

			// The message reports the count reached, so a stall after the first call can be told
			// apart from no call at all.
			Assert.True(textManager.ActiveViewCalls >= 2, "GetActiveView was called " + textManager.ActiveViewCalls + " time(s)");
		}

		/// <summary>
		/// A text manager with no active view, whose GetActiveView may fail; every other member
		/// throws.
		/// </summary>
		class TextManager : IVsTextManager
		{
			/// <summary>
			/// The test thread only sleeps while it waits, so the calls that raise this counter
			/// come from another thread.
			/// </summary>
			int _activeViewCalls;

			public bool Fails { get; set; }

			public int ActiveViewCalls { get { return _activeViewCalls; } }

			/// <summary>
			/// The call is counted before it can fail, so a throwing call still counts as a polling
			/// attempt.
			/// </summary>
			public int GetActiveView(int fMustHaveFocus, IVsTextBuffer pBuffer, out IVsTextView ppView)
			{
				Interlocked.Increment(ref _activeViewCalls);
				// The out view is cleared before any throw, so no view is ever active.
				ppView = null;
				if (Fails)
					throw new COMException("GetActiveView failed", -2147467259);
				return 0;
			}

			/// <summary>
			/// These members throw so that any use beyond GetActiveView makes the service fail
			/// visibly instead of getting a made-up answer.
			/// </summary>
			public int AdjustFileChangeIgnoreCount(IVsTextBuffer p0, int p1) { throw new NotImplementedException(); }
			public int AttemptToCheckOutBufferFromScc(IVsUserData p0, out int p1) { throw new NotImplementedException(); }
			public int AttemptToCheckOutBufferFromScc2(string p0, out int p1, out int p2) { throw new NotImplementedException(); }
			public int CreateSelectionAction(IVsTextBuffer p0, out IVsTextSelectionAction p1) { throw new NotImplementedException(); }
			public int EnumBuffers(out IVsEnumTextBuffers p0) { throw new NotImplementedException(); }
			public int EnumIndependentViews(IVsTextBuffer p0, out IVsEnumIndependentViews p1) { throw new NotImplementedException(); }
			public int EnumLanguageServices(out IVsEnumGUID p0) { throw new NotImplementedException(); }
			public int EnumViews(IVsTextBuffer p0, out IVsEnumTextViews p1) { throw new NotImplementedException(); }
			public int GetBufferSccStatus(IVsUserData p0, out int p1) { throw new NotImplementedException(); }
			public int GetBufferSccStatus2(string p0, out int p1, out int p2) { throw new NotImplementedException(); }
			public int GetMarkerTypeCount(out int p0) { throw new NotImplementedException(); }
			public int GetMarkerTypeInterface(int p0, out IVsTextMarkerType p1) { throw new NotImplementedException(); }
			public int GetPerLanguagePreferences(LANGPREFERENCES[] p0) { throw new NotImplementedException(); }
			public int GetRegisteredMarkerTypeID(ref Guid p0, out int p1) { throw new NotImplementedException(); }
			public int GetShortcutManager(out IVsShortcutManager p0) { throw new NotImplementedException(); }
			public int GetUserPreferences(VIEWPREFERENCES[] p0, FRAMEPREFERENCES[] p1, LANGPREFERENCES[] p2, FONTCOLORPREFERENCES[] p3) { throw new NotImplementedException(); }
			public int IgnoreNextFileChange(IVsTextBuffer p0) { throw new NotImplementedException(); }
			public int MapFilenameToLanguageSID(string p0, out Guid p1) { throw new NotImplementedException(); }
			public int NavigateToLineAndColumn(IVsTextBuffer p0, ref Guid p1, int p2, int p3, int p4, int p5) { throw new NotImplementedException(); }
			public int NavigateToPosition(IVsTextBuffer p0, ref Guid p1, int p2, int p3) { throw new NotImplementedException(); }
			public int RegisterBuffer(IVsTextBuffer p0) { throw new NotImplementedException(); }
			public int RegisterIndependentView(object p0, IVsTextBuffer p1) { throw new NotImplementedException(); }
			public int RegisterView(IVsTextView p0, IVsTextBuffer p1) { throw new NotImplementedException(); }
			public int SetFileChangeAdvise(string p0, int p1) { throw new NotImplementedException(); }
			public int SetPerLanguagePreferences(LANGPREFERENCES[] p0) { throw new NotImplementedException(); }
			public int SetUserPreferences(VIEWPREFERENCES[] p0, FRAMEPREFERENCES[] p1, LANGPREFERENCES[] p2, FONTCOLORPREFERENCES[] p3) { throw new NotImplementedException(); }
			public int SuspendFileChangeAdvise(string p0, int p1) { throw new NotImplementedException(); }
			public int UnregisterBuffer(IVsTextBuffer p0) { throw new NotImplementedException(); }
			public int UnregisterIndependentView(object p0, IVsTextBuffer p1) { throw new NotImplementedException(); }
			public int UnregisterView(IVsTextView p0) { throw new NotImplementedException(); }
		}
	}
}
