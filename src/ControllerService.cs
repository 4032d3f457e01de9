/*
 * Declares COM-identified interfaces for a popup controller service, plus an implementation whose
 * one method opens an FInfo form modally and disposes it once the dialog closes.
 */
using System;
using System.Runtime.InteropServices;

namespace SyvoRix.VS10X.SelectionPopup
{
    [Guid("7B7FA933-2139-453F-91EB-4B8A7FB6F344")]
    public interface ISelectionPopupControllerService
    {
        void ShowOptions();
    }

    [Guid("9A9B18F7-B27F-488E-9CFD-8DFC4EBF7467")]
    public interface SID_SelectionPopupControllerService
    {
    }

    public class SelectionPopupControllerService : ISelectionPopupControllerService
    {
        public void ShowOptions()
        {
            using (FInfo form = new FInfo())
            {
                form.ShowDialog();
            }
        }
    }
}
