/*
 * Undoes the hijack of all selected elements in one call, passing the view type and the cache
 * element list held by the base class.
 */
using Microsoft.Win32;

using CcVsiSearchDefs.Interop;
using CcVsiInterfaces.Interop;
using System.Collections;

using System.Windows.Forms;

namespace CCToolWindow
{
	/// <summary>
	/// Summary description for UndoHijackOperation.
	/// </summary>
	public class UndoHijackOperation : CCOperation
	{
		public UndoHijackOperation(ArrayList selectedItemList)
			: base(selectedItemList)
		{
		}

		public override void execute()
		{
			ccElementOps.UndoHijack(viewType, ccCacheElemList);
		}
	}
}
