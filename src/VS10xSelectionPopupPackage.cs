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

		/// <summary>
		/// Both services are created only when the text manager is found. Exceptions are logged,
		/// not rethrown, so package load continues.
		/// </summary>
		protected override void Initialize()
		{
			base.Initialize();
			try
			{
                IVsTextManager service = base.GetService(typeof(SVsTextManager)) as IVsTextManager;
				if (service != null)
				{
					// Passing promote as true offers the service through the parent provider, so
					// other packages can query it.
					SelectionPopupEventsService service2 = new SelectionPopupEventsService(service);
					if (service2 != null)
					{
                        ((IServiceContainer)this).AddService(typeof(SID_SelectionPopupEventsService), service2, true);
					}
					else
					{
						Xout.LogInf("Registrar.Initialize - selectionPopupEventsService is null");
					}
					SelectionPopupControllerService service3 = new SelectionPopupControllerService();
					if (service3 != null)
					{
                        ((IServiceContainer)this).AddService(typeof(SID_SelectionPopupControllerService), service3, true);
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
