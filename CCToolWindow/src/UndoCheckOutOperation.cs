/*
 * Undoes the checkouts of all selected elements in one call, passing the view type, the cache
 * element list held by the base class and a false flag.
 */
using Microsoft.Win32;

using CcVsiSearchDefs.Interop;
using CcVsiInterfaces.Interop;
using System.Collections;

using System.Windows.Forms;

namespace CCToolWindow
{
	/// <summary>
	/// Summary description for UndoCheckOutOperation.
	/// </summary>
	public class UndoCheckOutOperation : CCOperation
	{
		public UndoCheckOutOperation(ArrayList selectedItemList)
			: base(selectedItemList)
		{
		}

		public override void execute()
		{
			ccElementOps.UndoCheckout(viewType, ccCacheElemList, false);
		}
	}
}
