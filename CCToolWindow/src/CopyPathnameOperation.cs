/*
 * Copies the pathnames of the selected elements to the clipboard as plain text. The paths are
 * gathered once, when the operation is built, and are joined only when execute runs.
 */
using Microsoft.Win32;

using CcVsiSearchDefs.Interop;
using CcVsiInterfaces.Interop;
using System.Collections;

using System.Windows.Forms;

namespace CCToolWindow
{
    /// <summary>
    /// Summary description for CopyPathnameOperation.
    /// </summary>
    public class CopyPathnameOperation : CCOperation
    {
        private string[] filenames;

        public CopyPathnameOperation(ArrayList selectedItemList)
            : base(selectedItemList)
        {
            filenames = new string[selectedItemList.Count];
            for (int i = 0; i < filenames.Length; i++)
            {
                CcCacheElem ccElem = (CcCacheElem)selectedItemList[i];
                ccElem.GetPathname(out filenames[i]);
            }
        }

        public override void execute()
        {
            string copyString = "";
            // One path is copied bare. Several paths each get a trailing semicolon, so paths a and
            // b give "a;b;". An empty selection takes the else branch and copies an empty string.
            if (filenames.Length == 1)
            {
                copyString = filenames[0];
            }
            else
            {
                for (int i = 0; i < filenames.Length; i++)
                {
                    copyString = copyString + filenames[i] + ";";
                }
            }

            // Clear the clipboard and populate this with the file list
            Clipboard.SetDataObject(copyString, true);
        }
    }
}
