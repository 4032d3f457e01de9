/*
 * Visual Studio package that, on initialization, creates the selection popup events service and
 * the controller service. It publishes both on the package under their service types with
 * promotion enabled. Both are registered only when the text manager service is available, because
 * the events service is built from it. Errors during setup are logged instead of thrown, so
 * initialization finishes without propagating them.
 */
using SyvoRix.VS10X.Common;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.TextManager.Interop;
using System;
using System.ComponentModel.Design;
using System.Runtime.InteropServices;

namespace SyvoRix.VS10X.SelectionPopup
{
	[ProvideService(typeof(SID_SelectionPopupControllerService), ServiceName = "VS10x Selection Popup Controller Service"), ProvideService(typeof(SID_SelectionPopupEventsService), ServiceName = "VS10x Selection Popup Events Provider"), Guid("6477FAA7-6F26-4E00-840B-23BEFF4C86A3"), InstalledProductRegistration("VS10x Selection Popup Package", "VS10x Selection Popup Package", "1.1"), PackageRegistration(UseManagedResourcesOnly = true)]
	public sealed class VS10xSelectionPopupPackage : Package
	{
        public VS10xSelectionPopupPackage()
		{
		}

		protected override void Initialize()
		{
			base.Initialize();
			try
			{
                // The as cast means a missing or incompatible service yields null and goes to the
                // logging branch instead of throwing.
                IVsTextManager textManager = base.GetService(typeof(SVsTextManager)) as IVsTextManager;
				if (textManager != null)
				{
					// The true argument to AddService promotes the service, making it available
					// beyond this package's own container. The controller service below is
					// registered the same way.
					SelectionPopupEventsService selectionPopupEventsService = new SelectionPopupEventsService(textManager);
					if (selectionPopupEventsService != null)
					{
                        ((IServiceContainer)this).AddService(typeof(SID_SelectionPopupEventsService), selectionPopupEventsService, true);
					}
					else
					{
						Xout.LogInf("Registrar.Initialize - selectionPopupEventsService is null");
					}
					SelectionPopupControllerService selectionPopupControllerService = new SelectionPopupControllerService();
					if (selectionPopupControllerService != null)
					{
                        ((IServiceContainer)this).AddService(typeof(SID_SelectionPopupControllerService), selectionPopupControllerService, true);
					}
					else
					{
						Xout.LogInf("Registrar.Initialize - selectionPopupControllerService is null");
					}
				}
				else
				{
					Xout.LogInf("Registrar.Initialize - textManager is null");
				}
			}
			catch (Exception exception)
			{
				Xout.LogExc(exception);
			}
		}
	}
}
