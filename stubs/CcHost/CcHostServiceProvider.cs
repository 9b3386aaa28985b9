/*
 * STAND-IN for the service provider of Visual Studio with the version-control host loaded: it
 * answers exactly the (service, interface) pairs that CCServices.setClearCaseServices asks for with
 * the stand-in host's objects, and E_NOINTERFACE otherwise.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using CCToolWindow;

namespace CcHost
{
    public class CcHostServiceProvider : Microsoft.VisualStudio.OLE.Interop.IServiceProvider
    {
        private const int E_NOINTERFACE = unchecked((int)0x80004002);
        private readonly Dictionary<Tuple<Guid, Guid>, object> services = new Dictionary<Tuple<Guid, Guid>, object>();

        public CcHostServiceProvider(Host host)
        {
            add(CCGuids.guidLanService, CCGuids.guidICcSearch, host.LanSearch);
            add(CCGuids.guidWanService, CCGuids.guidICcSearch, host.WanSearch);
            add(CCGuids.guidIClearCase, CCGuids.guidIClearCase, host);
            add(CCGuids.guidIClearCase, CCGuids.guidICcCache, host);
            add(CCGuids.guidIClearCase, CCGuids.guidICcElmOps, host);
            add(CCGuids.guidLanService, CCGuids.guidICcBaseOps, host.LanBaseOps);
            add(CCGuids.guidWanService, CCGuids.guidICcBaseOps, host.WanBaseOps);
            add(CCGuids.guidWanService, CCGuids.guidICcWebOps, host);
        }

        private void add(Guid service, Guid iid, object implementation)
        {
            services[Tuple.Create(service, iid)] = implementation;
        }

        public int QueryService(ref Guid guidService, ref Guid riid, out IntPtr ppvObject)
        {
            object implementation;
            if (services.TryGetValue(Tuple.Create(guidService, riid), out implementation))
            {
                // The pointer handed back is the object's IUnknown whatever riid asks for, whereas
                // a COM service provider gives the pointer of the interface that riid names.
                ppvObject = Marshal.GetIUnknownForObject(implementation);
                return 0;
            }
            ppvObject = IntPtr.Zero;
            return E_NOINTERFACE;
        }
    }
}
