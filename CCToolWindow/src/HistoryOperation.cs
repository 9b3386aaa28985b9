/*
 * Shows the version history of the one element given at construction, passing the pathname held by
 * the base class to its base operations object.
 */
using Microsoft.Win32;

using CcVsiSearchDefs.Interop;
using CcVsiInterfaces.Interop;

using System.Windows.Forms;

namespace CCToolWindow
{
	/// <summary>
	/// Summary description for HistoryOperation.
	/// </summary>
	public class HistoryOperation : CCOperation
	{
		public HistoryOperation(object selectedItem)
			: base(selectedItem)
		{
		}

		public override void execute()
		{
			ccBaseOps.History(pathname);
		}
	}
}
