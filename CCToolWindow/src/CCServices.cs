/*
 * Keeps one process-wide instance that looks up the version-control interfaces from the host's
 * service provider and holds them for the tool window to read. setClearCaseServices must run
 * before the getters return anything, because every interface field stays null until its lookup
 * succeeds. Each lookup is wrapped on its own, so a missing service leaves only its own field
 * null. The instance also carries state set by other code: the view type, the listener cookie and
 * the list of cache elements shown in the window, from which removeCacheElem drops entries as rows
 * leave the list.
 */
using CcVsiInterfaces.Interop;
using CcVsiSearchDefs.Interop;
using System;
using Microsoft.VisualStudio.OLE.Interop;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace CCToolWindow
{
    /// <summary>
    /// This class encapsulates ClearCase services used by the tool window UI
    /// </summary>
    public class CCServices
    {
        /// <summary>
        /// Created once by the static initializer. The private constructor makes this the only
        /// instance, and GetClearCaseServices always returns it.
        /// </summary>
        private static CCServices ccServices = new CCServices();
        private ICcSearch lanSearchService;
        private ICcSearch wanSearchService;
        private IClearCase clearCaseSvc;
        /// <summary>
        /// Assigned through CacheElemList. Entries are removed through removeCacheElem when their
        /// rows leave the list view.
        /// </summary>
        private CcCacheElemList ccCacheElemList;
        private ICcElementOps ctElementOps;
        private ICcBaseOps ctLANBaseOps;
        private ICcBaseOps ctWANBaseOps;
        private ICcCache ctCache;
        private ICcWanUtilsOps ctWANUtilsOps;
        /// <summary>
        /// Set by callers, not here. ListViewStateChangeEvents reads it to choose the state label,
        /// and PropertiesOperation uses a view type to pick LAN or WAN base ops.
        /// </summary>
        private VSI_VIEW_TYPE viewType;
        private uint listenerCookie;

        // Use GetClearCaseServices to return the singleton object
        private CCServices()
        {
        }

        public static CCServices GetClearCaseServices
        {
            get
            {
                return ccServices;
            }
        }


        internal IClearCase GetClearCaseSvc
        {
            get
            {
                return clearCaseSvc;
            }
        }

        internal ICcSearch GetLANSearchService
        {
            get
            {
                return lanSearchService;
            }
        }

        internal ICcSearch GetWANSearchService
        {
            get
            {
                return wanSearchService;
            }
        }

        internal ICcCache GetCTCache
        {
            get
            {
                return ctCache;
            }
        }

        internal ICcElementOps GetCTElementOps
        {
            get
            {
                return ctElementOps;
            }
        }

        internal ICcBaseOps GetCTLANBaseOps
        {
            get
            {
                return ctLANBaseOps;
            }
        }

        internal ICcBaseOps GetCTWANBaseOps
        {
            get
            {
                return ctWANBaseOps;
            }
        }

        internal ICcWanUtilsOps GetCTWANUtilsOps
        {
            get
            {
                return ctWANUtilsOps;
            }
        }

        internal uint ListenerCookie
        {
            get
            {
                return listenerCookie;
            }
            set
            {
                listenerCookie = value;
            }
        }

        internal CcCacheElemList CacheElemList
        {
            get
            {
                return ccCacheElemList;
            }
            set
            {
                ccCacheElemList = value;
            }
        }

        internal VSI_VIEW_TYPE ViewType
        {
            get
            {
                return viewType;
            }
            set
            {
                viewType = value;
            }
        }

        /// <summary>
        /// Queries the service provider for each interface in turn, always in the same way.
        /// QueryService fills an unmanaged interface pointer, and Marshal.GetObjectForIUnknown
        /// wraps it in a runtime callable wrapper that is cast to the expected interface; the
        /// wrapper holds its own reference, so the pointer's is released. A second
        /// call replaces every field whose lookup succeeds and keeps the old value wherever a
        /// lookup throws.
        /// </summary>
        public void setClearCaseServices(Microsoft.VisualStudio.OLE.Interop.IServiceProvider serviceProvider)
        {
            // setup for search services
            IntPtr tmp = IntPtr.Zero;

            // get the LAN search service from clearcase
            try
            {
                serviceProvider.QueryService(
                    ref CCGuids.guidLanService,
                    ref CCGuids.guidICcSearch,
                    out tmp);

                lanSearchService = (CcVsiSearchDefs.Interop.ICcSearch)
                    Marshal.GetObjectForIUnknown(tmp);
                Marshal.Release(tmp);
            }
            catch (Exception e)
            {
                // Don't do anything here, not an error if this object is
                // null
            }

            // get the WAN search service from clearcase
            try
            {
                serviceProvider.QueryService(
                    ref CCGuids.guidWanService,
                    ref CCGuids.guidICcSearch,
                    out tmp);

                wanSearchService = (CcVsiSearchDefs.Interop.ICcSearch)
                    Marshal.GetObjectForIUnknown(tmp);
                Marshal.Release(tmp);
            }
            catch (Exception e)
            {
                // Don't do anything here, not an error if this object is
                // null
            }

            // Get a clearcase service
            try
            {
                // The IClearCase GUID is used here as both the service and the interface. The
                // cache and element ops lookups below ask the same service for other interfaces.
                serviceProvider.QueryService(
                    ref CCGuids.guidIClearCase,
                    ref CCGuids.guidIClearCase,
                    out tmp);

                clearCaseSvc =
                    (CcVsiInterfaces.Interop.IClearCase)Marshal.GetObjectForIUnknown(tmp);
                Marshal.Release(tmp);
            }
            catch (Exception e)
            {
                // Don't worry, can handle this case.
            }

            // Get the cache object
            try
            {
                IntPtr tmpPtrForCache = IntPtr.Zero;
                serviceProvider.QueryService(
                    ref CCGuids.guidIClearCase,
                    ref CCGuids.guidICcCache,
                    out tmpPtrForCache);

                ctCache =
                    (CcVsiInterfaces.Interop.ICcCache)Marshal.GetObjectForIUnknown(tmpPtrForCache);
                Marshal.Release(tmpPtrForCache);
            }
            catch (Exception e)
            {
            }


            // Get the element ops object from the clearcase service
            try
            {
                IntPtr tmpPtr = IntPtr.Zero;
                serviceProvider.QueryService(
                    ref CCGuids.guidIClearCase,
                    ref CCGuids.guidICcElmOps,
                    out tmpPtr);

                ctElementOps =
                    (CcVsiInterfaces.Interop.ICcElementOps)Marshal.GetObjectForIUnknown(tmpPtr);
                Marshal.Release(tmpPtr);

            }
            catch (Exception e)
            {
            }

            // Get the LAN base ops object for clearcase
            try
            {
                // The LAN and WAN base ops come from different services under the same interface
                // GUID.
                IntPtr tmpPtr = IntPtr.Zero;
                serviceProvider.QueryService(
                    ref CCGuids.guidLanService,
                    ref CCGuids.guidICcBaseOps,
                    out tmpPtr);

                ctLANBaseOps =
                    (CcVsiInterfaces.Interop.ICcBaseOps)Marshal.GetObjectForIUnknown(tmpPtr);
                Marshal.Release(tmpPtr);

            }
            catch (Exception e)
            {
            }

            // Get the WAN base ops object for clearcase
            try
            {
                IntPtr tmpPtr = IntPtr.Zero;
                serviceProvider.QueryService(
                    ref CCGuids.guidWanService,
                    ref CCGuids.guidICcBaseOps,
                    out tmpPtr);

                ctWANBaseOps =
                    (CcVsiInterfaces.Interop.ICcBaseOps)Marshal.GetObjectForIUnknown(tmpPtr);
                Marshal.Release(tmpPtr);

            }
            catch (Exception e)
            {
            }

            // Get the WAN utils object
            try
            {
                IntPtr tmpPtr = IntPtr.Zero;
                // The WAN utils object is requested with the guidICcWebOps interface GUID and cast
                // to ICcWanUtilsOps. If the returned object does not support that interface, the
                // cast throws and the field keeps its earlier value.
                serviceProvider.QueryService(
                    ref CCGuids.guidWanService,
                    ref CCGuids.guidICcWebOps,
                    out tmpPtr);

                ctWANUtilsOps =
                    (CcVsiInterfaces.Interop.ICcWanUtilsOps)Marshal.GetObjectForIUnknown(tmpPtr);
                Marshal.Release(tmpPtr);
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Walks the list from its head, at most as many times as the count read at the start, and
        /// removes the first entry equal to pCacheElem. savedPos is always the position passed to
        /// the GetNext call that produced element, so RemoveAt gets the matched entry's position.
        /// With a match on the second entry, the first read moves pos to p2 and savedPos follows
        /// it. The second read then matches, and RemoveAt(p2) runs. Returns true on removal, and
        /// false when nothing matched or a call threw.
        /// </summary>
        internal bool removeCacheElem(CcCacheElem pCacheElem)
        {
            try
            {
                CcCacheElem element;
                int ccCacheElemCount;
                // A null list makes GetCount throw, and the catch returns false. Removal before
                // CacheElemList is set therefore does nothing.
                ccCacheElemList.GetCount(out ccCacheElemCount);

                // Find the position of this element in the cache element list
                uint pos;
                ccCacheElemList.GetHeadPosition(out pos);

                uint savedPos = pos;

                for (int i = 0; i < ccCacheElemCount; i++)
                {
                    ccCacheElemList.GetNext(ref pos, out element);

                    // Equals on the interop wrappers decides the match. The walk stops at the
                    // first equal entry, so a duplicate later in the list stays.
                    if (element.Equals(pCacheElem))
                    {
                        ccCacheElemList.RemoveAt(savedPos);

                        return true;
                    }
                    else
                    {
                        savedPos = pos;
                    }
                }
            }
            catch (Exception e)
            {
            }

            return false;
        }
    }
}
