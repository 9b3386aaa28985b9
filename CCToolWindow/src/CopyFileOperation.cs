/*
 * Puts the pathnames of the selected elements on the clipboard as a file-drop list, so they can be
 * pasted as files rather than as text.
 */
using Microsoft.Win32;

using CcVsiSearchDefs.Interop;
using CcVsiInterfaces.Interop;
using System.Collections;

using System.ComponentModel;
using System.Windows.Forms;

namespace CCToolWindow
{
	/// <summary>
	/// Summary description for CopyFileOperation.
	/// </summary>
	public class CopyFileOperation : CCOperation
	{
		private string[] filenames;

		public CopyFileOperation(ArrayList selectedItemList)
			: base(selectedItemList)
		{
			// Every entry of the selection list must be a CcCacheElem; any other item type makes
			// this cast throw, and the operation is never built.
			filenames = new string [selectedItemList.Count];
			for (int i = 0; i < filenames.Length; i++)
			{
				CcCacheElem ccElem = (CcCacheElem) selectedItemList[i];
				ccElem.GetPathname(out filenames[i]);
			}
		}

		public override void execute()
		{
			IDataObject dataObject = new DataObject(DataFormats.FileDrop, filenames);
			Clipboard.SetDataObject(dataObject);
		}
	}
}
