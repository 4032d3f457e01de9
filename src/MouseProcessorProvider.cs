/*
 * Exported MEF provider that attaches a MouseProcessor to document views with text content,
 * ordered after word selection.
 */
using SyvoRix.VS10X.Common;
using Microsoft.VisualStudio.Text.Editor;
using Microsoft.VisualStudio.Utilities;
using System;
using System.ComponentModel.Composition;

namespace SyvoRix.VS10X.SelectionPopup
{
	[Name("SelectionPopup")]
	[Export(typeof(IMouseProcessorProvider))]
	[Order(After = "WordSelection")]
	[TextViewRole(PredefinedTextViewRoles.Document)]
	[ContentType("text")]
	internal sealed class MouseProcessorProvider : IMouseProcessorProvider
	{
		IMouseProcessor IMouseProcessorProvider.GetAssociatedProcessor(IWpfTextView wpfTextView)
		{
			try
			{
				// Stored as a singleton property, so each view keeps and reuses one processor. On
				// any exception the error is logged and null is returned.
				return wpfTextView.Properties.GetOrCreateSingletonProperty<MouseProcessor>(() => MouseProcessor.Create(wpfTextView.VisualElement));
			}
			catch (Exception exception)
			{
				Xout.LogExc(exception);
			}
			return null;
		}
	}
}
