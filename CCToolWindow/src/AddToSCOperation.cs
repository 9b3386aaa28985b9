/*
 * Wraps a list of selected items as an operation whose execute call passes them to the element
 * operations' Mkelem.
 */
using System.Windows.Forms;
using CcVsiInterfaces.Interop;

namespace CCToolWindow
{
    public class AddToSCOperation : CCOperation
    {
        #region Constructors

        public AddToSCOperation(System.Collections.ArrayList selectedItemList)
            : base(selectedItemList)
        {
        }

        #endregion Constructors

        #region CCOperation Method Overrides

        public override void execute()
        {
            // Sends the base class's view type and cache element list to Mkelem, with its third
            // argument set to false.
            ccElementOps.Mkelem(viewType, ccCacheElemList, false);
        }

        #endregion
    }
}
