/*
 * Event hub with six click notifications as public events. Each is raised from inside the assembly
 * by a matching internal On method, with this object as sender and empty EventArgs.
 */
using System;
namespace SyvoRix.VS10X.SelectionPopup
{
	public class SelectionPopupEvents
	{
		public event EventHandler FindExtendedClicked;

		internal void OnFindExtendedClicked()
		{
			// Copying the delegate to a local before the null check means a handler removed
			// between the check and the call cannot cause a null reference. Every raiser below
			// uses the same pattern.
			EventHandler findExtendedClicked = this.FindExtendedClicked;
			if (findExtendedClicked != null)
			{
				findExtendedClicked(this, new EventArgs());
			}
		}

		public event EventHandler FindLocallyClicked;

		internal void OnFindLocallyClicked()
		{
			EventHandler findLocallyClicked = this.FindLocallyClicked;
			if (findLocallyClicked != null)
			{
				findLocallyClicked(this, new EventArgs());
			}
		}

		public event EventHandler FindLocally2Clicked;

		internal void OnFindLocally2Clicked()
		{
			EventHandler findLocally2Clicked = this.FindLocally2Clicked;
			if (findLocally2Clicked != null)
			{
				findLocally2Clicked(this, new EventArgs());
			}
		}

		public event EventHandler FindLocallySolClicked;

		internal void OnFindLocallySolClicked()
		{
			EventHandler findLocallySolClicked = this.FindLocallySolClicked;
			if (findLocallySolClicked != null)
			{
				findLocallySolClicked(this, new EventArgs());
			}
		}

		public event EventHandler FindRefsClicked;

		internal void OnFindRefsClicked()
		{
			EventHandler findRefsClicked = this.FindRefsClicked;
			if (findRefsClicked != null)
			{
				findRefsClicked(this, new EventArgs());
			}
		}

		/// <summary>
		/// No event here carries any data beyond the sender, so subscribers learn only that the
		/// click happened.
		/// </summary>
		public event EventHandler AddAutoTextItemClicked;

		internal void OnAddAutoTextItemClicked()
		{
			EventHandler addAutoTextItemClicked = this.AddAutoTextItemClicked;
			if (addAutoTextItemClicked != null)
			{
				addAutoTextItemClicked(this, new EventArgs());
			}
		}
	}
}
