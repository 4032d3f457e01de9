/*
 * Checks that ShowOptions opens a modal information dialog and keeps it open until its Close
 * button is clicked. A timer is started before the blocking call. It fires while the dialog runs,
 * checks the open form, and records any failed assertion. It then clicks Close so ShowOptions
 * returns, and the test rethrows the failure afterwards.
 */
using System;
using System.Windows.Forms;
using Xunit;

namespace SyvoRix.VS10X.SelectionPopup.Tests
{
	public class SelectionPopupControllerServiceTests
	{
		[Fact]
		public void ShowOptionsOpensTheInformationDialogUntilCloseIsPressed()
		{
			Form shown = null;
			Exception failure = null;
			// This is a Windows Forms timer, so it ticks on the UI thread through the message loop
			// that the modal dialog runs while ShowOptions blocks.
			Timer timer = new Timer { Interval = 200 };
			timer.Tick += (sender, e) =>
			{
				// Stopping first makes the handler run only once.
				timer.Stop();
				shown = Application.OpenForms["FInfo"];
				// The dialog is read while it is open: ShowOptions disposes it once it closes.
				try
				{
					Assert.True(shown.Modal);
					Assert.Equal("VS10x Selection Popup", shown.Text);
					Assert.Equal("VS10x Selection Popup 1.1\nDeveloped by Jane Sample (SyvoRix) - www.sample-vendor.example", shown.Controls["lblInfo"].Text);
					Assert.NotNull(((PictureBox)shown.Controls.Find("pictureBox1", true)[0]).Image);
					Button close = (Button)shown.Controls["btnCancel"];
					Assert.Equal("Close", close.Text);
					Assert.Same(close, shown.AcceptButton);
					Assert.Same(close, shown.CancelButton);
				}
				catch (Exception x)
				{
					// An exception thrown inside a Tick handler would not reach the test, so it is
					// kept and rethrown once ShowOptions returns.
					failure = x;
				}
				// Close ends the dialog the way a user's click does.
				((Button)shown.CancelButton).PerformClick();
			};
			timer.Start();

			ISelectionPopupControllerService service = new SelectionPopupControllerService();
			service.ShowOptions();

			if (failure != null)
				throw failure;
			// The click on the cancel button must end the dialog with Cancel.
			Assert.Equal(DialogResult.Cancel, shown.DialogResult);
		}
	}
}
