namespace Vsip.ClearCaseSearch
{
	using System;
	using System.Runtime.InteropServices;

    using System.ComponentModel.Design;
    using Microsoft.VisualStudio.Shell.Interop;
    using Microsoft.VisualStudio.OLE.Interop;
    using Microsoft.VisualStudio.Shell;

    using Microsoft.Win32;

    using IOleInPlaceComponentUIManager = Microsoft.VisualStudio.Shell.Interop.IOleInPlaceComponentUIManager;
    using IOleInPlaceFrame = Microsoft.VisualStudio.OLE.Interop.IOleInPlaceFrame;
using CcVsiSearchDefs.Interop;
using CcVsiInterfaces.Interop;

	/// <summary>
	/// Service class that implements ICCVsiSearchToolwin and
	/// passes ClearCase VSI's search to the Tool Window GUI.
	/// </summary>
	[Guid("0E3C490D-481B-4539-9EF4-8C754D058914")]
	internal class CcVsiSearchToolService: ICcSearchToolwin
	{
        //
        // search tool package
        //
		private VsPkg m_vspkg;

        //
        // save a reference to our host search tool package
        //
		public CcVsiSearchToolService( VsPkg vspkg )
		{
			m_vspkg = vspkg;
		}

		public void InitializeSearch( String bstrSearchPath, VSI_VIEW_TYPE ViewType )
		{
			if ( m_vspkg != null )
			{
				CCSearchToolGUI toolGUI = m_vspkg.GetCCSearchToolGUI();
                if (toolGUI != null)
                {
                    toolGUI.getSearchFolderComboBox().Text = bstrSearchPath;
                }
			}
		}
	}

}
