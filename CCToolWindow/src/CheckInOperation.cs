/*
 * Checks in the selected items by passing the base class's view type and cache list to the element
 * operations.
 */
using System.Collections;

namespace CCToolWindow
{
	/// <summary>
	/// Summary description for CheckInOperation.
	/// </summary>
	public class CheckInOperation:CCOperation
	{
		public CheckInOperation(ArrayList selectedItemList):base(selectedItemList)
		{}

		public override void execute()
		{
			ccElementOps.Checkin(viewType,ccCacheElemList,false);
		}
	}
}
