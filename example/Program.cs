using System;
using SyvoRix.VS10X.SelectionPopup;

namespace SelectionPopupExample
{
	/// <summary>
	/// Plays Visual Studio's part for the controller service: creates it as the package does and
	/// calls ShowOptions() through the interface that other add-ins query.
	/// </summary>
	static class Program
	{
		[STAThread]
		static void Main()
		{
			ISelectionPopupControllerService service = new SelectionPopupControllerService();
			service.ShowOptions();
		}
	}
}
