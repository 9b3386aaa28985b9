/*
 * Unreserves the checkouts of all selected elements in one call, passing the view type and the
 * cache element list held by the base class.
 */
using Microsoft.Win32;

using CcVsiSearchDefs.Interop;
using CcVsiInterfaces.Interop;
using System.Collections;

using System.Windows.Forms;

namespace CCToolWindow
{
	/// <summary>
	/// Summary description for UnreserveOperation.
	/// </summary>
	public class UnreserveOperation : CCOperation
	{
		public UnreserveOperation(ArrayList selectedItemList)
			: base(selectedItemList)
		{
		}

		public override void execute()
		{
			ccElementOps.Unreserve(viewType, ccCacheElemList);
		}
	}
}
