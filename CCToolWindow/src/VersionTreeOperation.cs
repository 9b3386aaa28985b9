/*
 * Shows the version tree of the one element given at construction, passing the pathname held by
 * the base class to its base operations object.
 */
using Microsoft.Win32;

using CcVsiSearchDefs.Interop;
using CcVsiInterfaces.Interop;

using System.Windows.Forms;

namespace CCToolWindow
{
    /// <summary>
    /// Summary description for VersionTreeOperation.
    /// </summary>
    public class VersionTreeOperation : CCOperation
    {
        public VersionTreeOperation(object selectedItem)
            : base(selectedItem)
        {
        }

        public override void execute()
        {
            ccBaseOps.VersionTree(pathname);
        }
    }
}
