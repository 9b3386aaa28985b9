/*
 * Opens the properties of the one file given at construction. It asks the base operations object
 * for the view information of the pathname, then passes the view root from that answer to the LAN
 * or WAN base operations object, chosen by view type.
 */
using System;
using Microsoft.Win32;

using CcVsiSearchDefs.Interop;
using CcVsiInterfaces.Interop;

using System.Windows.Forms;

namespace CCToolWindow
{
	/// <summary>
	/// Summary description for PropertiesOperation.
	/// </summary>
	public class PropertiesOperation : CCOperation
	{
		protected VSI_VIEW_INFO viewInfo;

		public PropertiesOperation(object selectedItem)
			: base(selectedItem)
		{
		}

		public override void execute()
		{
			int errorCode = 0;
			ICcBaseOps objBaseOps = null;  // Object into which to describe

			// Get the view information for the selected item
			VSI_VIEW_INFO viewInfo = new VSI_VIEW_INFO();

			// The request kind must be set before GetViewInfo, which receives the struct by ref
			// and fills it in. Only bstrViewRoot is read afterwards.
			viewInfo.nRequestKind = 4;

			ccBaseOps.GetViewInfo(pathname,
								  ref viewInfo,
								  out errorCode);

			CCServices ccServices = CCServices.GetClearCaseServices;

			// Call the appropriate version of the describe object function
			if (viewType.Equals(VSI_VIEW_TYPE.VSI_VIEW_TYPE_ATRH_DYN)
				|| viewType.Equals(VSI_VIEW_TYPE.VSI_VIEW_TYPE_ATRH_SNAP))
			{
				objBaseOps = ccServices.GetCTLANBaseOps;
			}
			else if (viewType.Equals(VSI_VIEW_TYPE.VSI_VIEW_TYPE_WDWV)
				|| viewType.Equals(VSI_VIEW_TYPE.VSI_VIEW_TYPE_SNAPWV))
			{
				objBaseOps = ccServices.GetCTWANBaseOps;
			}

			objBaseOps.DescribeObject(viewInfo.bstrViewRoot,
									   VSI_PROPOBJ_TYPE.VSI_PROPOBJ_FILE,
									   pathname);
		}
	}
}
