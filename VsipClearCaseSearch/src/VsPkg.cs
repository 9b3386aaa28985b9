namespace Vsip.ClearCaseSearch
{
	using System;
	using System.Runtime.InteropServices;
	using System.ComponentModel.Design;
	using System.Diagnostics;
	using System.Windows.Forms;
    using System.Globalization;
    using System.Reflection;
    using System.Resources;
    
    using EnvDTE;
    
    using Microsoft.VisualStudio;
    using Microsoft.VisualStudio.Shell;
    using Microsoft.VisualStudio.Shell.Interop;
    using Microsoft.VisualStudio.OLE.Interop;
    
using CcVsiSearchDefs.Interop;

    [
        InstalledProductRegistration
        (
            false,
            "#100",
            "#102",
            "1.0",
            IconResourceID = 400
        ),
    ]

    [ProvideService(typeof(CcVsiSearchToolService ), ServiceName = "ClearCase VSI Search Tool Service")]
	[ProvideToolWindow(typeof(CCSearchToolWindow), 
		Orientation = ToolWindowOrientation.Left,
		Style = VsDockStyle.Tabbed,
		Window = "34E76E81-EE4A-11D0-AE2E-00A0C90FFFC3")]

    [DefaultRegistryRoot("Software\\Microsoft\\VisualStudio\\8.0")]
    [Guid("fe83475a-0904-43c2-844e-4f7801a19682")]

    [ProvideLoadKey("standard", "5.1", "rational clearcase search tool", "IBM", 1)]
    [ProvideMenuResource(1000, 1)]

	/// <summary>
	/// This is the class that implements the VS Package
	/// </summary>
	/// <CATEGORY>Exposed Classes</CATEGORY>
	public sealed class VsPkg : Package
	{
        //
        // Native image resource ID
        //
        internal const int bitmapResourceID = 300;

        //
        // ClearCase VSI Search Service
        //
        private CcVsiSearchToolService m_SearchToolService;

        /// <summary>
        /// Default constructor of the VS Package
        /// </summary>
        /// <CATEGORY>Exposed Methods</CATEGORY>
        public VsPkg()
        {
            Trace.WriteLine(
                string.Format(
                CultureInfo.CurrentCulture,
                "Entering constructor for: {0}",
                ToString()));
        }

        /// <summary>
        /// This function is called when user clicks the menu item that shows the 
        /// tool window. See the Initialize method to see how the menu item is associated to 
        /// this function using the OleMenuCommandService service and the MenuCommand class.
        /// </summary>
        /// <CATEGORY>Private Functions</CATEGORY>
        private void ShowToolWindow(object sender, EventArgs e)
        {
            ToolWindowPane window = this.FindToolWindow(typeof(CCSearchToolWindow), 0, true);

            if ((null == window) || (null == window.Frame))
            {
                Assembly thisAssembly = Assembly.Load("CCToolWindow");
                ResourceManager resources = new ResourceManager("CCToolWindow.Resources.CCToolWindowStrings", thisAssembly);
                string message = resources.GetString("IDS_E_CANTCREATETOOL");

                System.Runtime.InteropServices.COMException ex = new COMException(message);
                throw ex;
            }

            IVsWindowFrame windowFrame = (IVsWindowFrame)window.Frame;
            ErrorHandler.ThrowOnFailure(windowFrame.Show());
        }

        /// <summary>
        /// Retrieves instance of the CC Search tool window GUI
        /// </summary>
        public CCSearchToolGUI GetCCSearchToolGUI()
        {
            ToolWindowPane window = this.FindToolWindow(typeof(CCSearchToolWindow), 0, false);

            if (window != null &&
                window.Window != null)
            {
                return (CCSearchToolGUI)window.Window;
            }

            return null;
        }


        /// <summary>
        /// A helper function to load a string resource
        /// </summary>
        /// <param name="resourceName">an embedded resource name</param>
        internal static string GetResourceString(string resourceName)
        {
            string resourceValue;
            IVsResourceManager resourceManager = (IVsResourceManager)GetGlobalService(typeof(SVsResourceManager));
            if (resourceManager == null)
            {
                throw new InvalidOperationException("Could not get SVsResourceManager service. Make sure the package is Sited before calling this method.");
            }
            Guid packageGuid = typeof(VsPkg).GUID;
            int hr = resourceManager.LoadResourceString(ref packageGuid, -1, resourceName, out resourceValue);
            ErrorHandler.ThrowOnFailure(hr);
            return resourceValue;
        }

        /// <summary>
        /// A helper function to load a localized string resource by its ID
        /// </summary>
        /// <param name="resourceID"></param>
        internal static string GetResourceString(int resourceID)
        {
            string resourceName = string.Format("@{0}", resourceID);
            return GetResourceString(resourceName);
        }


		/////////////////////////////////////////////////////////////////////////////
		// Overriden Package Implementation

		/// <summary>
		/// Initialization of the package; this method is called right after the package is sited, so this is the place
		/// where you can put all the initialization code that rely on services provided by VisualStudio.
		/// </summary>
		/// <CATEGORY>Private Methods</CATEGORY>
		protected override void Initialize()
		{
            CCToolWindow.CCServices ccSrv = CCToolWindow.CCServices.GetClearCaseServices;
			Trace.WriteLine(
				string.Format(
					CultureInfo.CurrentCulture,
				"Entering Initialize() of: {0}",
				ToString()));

			base.Initialize();

			m_SearchToolService  = new CcVsiSearchToolService( this );
			((IServiceContainer)this).AddService(m_SearchToolService.GetType(), m_SearchToolService, true);

			// Add our command handlers for menu (commands must exist in the .vsct file)
			OleMenuCommandService mcs = GetService(typeof(IMenuCommandService)) as OleMenuCommandService;
			if ( null != mcs )
			{
				// Create the command for the tool window
                CommandID toolwndCommandID = new CommandID(GuidList.guidClearCaseSearchCmdSet, (int)PkgCmdIDList.cmdidMyTool);
				MenuCommand menuToolWin = new MenuCommand(new EventHandler(ShowToolWindow), toolwndCommandID);
				mcs.AddCommand( menuToolWin );
			}

            Microsoft.VisualStudio.OLE.Interop.IServiceProvider sp = (Microsoft.VisualStudio.OLE.Interop.IServiceProvider)GetService(typeof(Microsoft.VisualStudio.OLE.Interop.IServiceProvider));
            ccSrv.setClearCaseServices( sp );

		}
	}
}
