/*
 * Compares the one element given at construction with its previous version, passing the pathname
 * held by the base class to its base operations object.
 */
using Microsoft.Win32;

using CcVsiSearchDefs.Interop;
using CcVsiInterfaces.Interop;

using System.Windows.Forms;


namespace CCToolWindow
{
	/// <summary>
	/// Summary description for CompareOperation.
	/// </summary>
	public class CompareOperation : CCOperation
	{
		public CompareOperation(object selectedItem)
			: base(selectedItem)
		{
		}

		public override void execute()
		{
			ccBaseOps.ComparePrevious(pathname);
		}
	}
}
