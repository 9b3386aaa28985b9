/*
 * Checks out the selected items by passing the base class's view type and cache list to the
 * element operations.
 */
using System.Collections;

namespace CCToolWindow
{
	/// <summary>
	/// Summary description for CheckOutOperation.
	/// </summary>
	public class CheckOutOperation:CCOperation
	{	
		public CheckOutOperation(ArrayList selectedItemList):base(selectedItemList)
		{}

		public override void execute()
		{
			ccElementOps.Checkout(viewType,ccCacheElemList,false);
		}
	}
}
