/*
 * Base for operations on selected elements: a constructor takes what an operation needs from the
 * shared CCServices instance, and each subclass does the work in execute. The list constructor
 * copies the selection into an element list and keeps the element operations; the one-item
 * constructor keeps the element, its pathname and base operations chosen by view type and the CTE
 * preference. Either constructor swallows any exception, so fields not yet set stay null.
 */
using System;
using System.Windows.Forms;
using Microsoft.VisualStudio.OLE.Interop;
using CcVsiInterfaces.Interop;
using CcVsiSearchDefs.Interop;

namespace CCToolWindow
{
    public abstract class CCOperation
    {
        #region Protected Member Variables

        protected CcCacheElemList ccCacheElemList;
        protected CcCacheElem ccCacheElem;
        protected ICcElementOps ccElementOps;  //Element operations interface
        protected ICcBaseOps ccBaseOps;
        protected VSI_VIEW_TYPE viewType;
        protected string pathname;

        #endregion Protected Member Variables

        #region Constructors

        public CCOperation(System.Collections.ArrayList selectedItemList)
        {
            try
            {
                CCServices ccServices = CCServices.GetClearCaseServices;

                viewType = ccServices.ViewType;

                ccCacheElemList = new CcCacheElemListClass();

                // Each item is cast to CcCacheElem; any other item throws, the catch swallows it
                // and ccElementOps stays null.
                foreach (CcCacheElem element in selectedItemList)
                {
                    ccCacheElemList.AddTail(element);
                }

                ccElementOps = ccServices.GetCTElementOps;
            }
            catch (System.Exception)
            {
            }
        }

        public CCOperation(object selectedItem)
        {
            try
            {
                CCServices ccServices = CCServices.GetClearCaseServices;

                viewType = ccServices.ViewType;
                bool useCt = false;

                ccCacheElem = (CcCacheElem)selectedItem;
                ccCacheElem.GetPathname(out pathname);
                
                IClearCase clearcaseService = ccServices.GetClearCaseSvc;
                clearcaseService.GetUseCTEPreference(out useCt);
                if (viewType.Equals(VSI_VIEW_TYPE.VIEW_TYPE_BASIC) || viewType.Equals(VSI_VIEW_TYPE.VIEW_TYPE_SNAPSHOT)
                    || viewType.Equals(VSI_VIEW_TYPE.VSI_VIEW_TYPE_AUTOMATIC))
                {
                    ccBaseOps = ccServices.GetCTLANBaseOps;
                }
                // This check comes second, so a set CTE preference replaces the LAN operations
                // chosen above; a view type in neither list with the preference off leaves
                // ccBaseOps null.
                if (viewType.Equals(VSI_VIEW_TYPE.VIEW_TYPE_WAN)
                    || viewType.Equals(VSI_VIEW_TYPE.VIEW_TYPE_WEBVIEW)
                    || useCt)
                {
                    ccBaseOps = ccServices.GetCTWANBaseOps;
                }
            }
            catch (System.Exception)
            {
            }
        }

        #endregion Constructors

        #region Public Method

        abstract public void execute();

        #endregion
    }
}
