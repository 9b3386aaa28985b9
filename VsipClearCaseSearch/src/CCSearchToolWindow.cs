using System;
using System.ComponentModel.Design;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Resources;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;

namespace Vsip.ClearCaseSearch
{
    /// <summary>
    /// This class implements the tool window exposed by this package and hosts a user control.
    ///
    /// In Visual Studio tool windows are composed of a frame (implemented by the shell) and a pane, 
    /// usually implemented by the package implementer.
    ///
    /// This class derives from the ToolWindowPane class provided from the MPF in order to use its 
    /// implementation of the IVsWindowPane interface.
    /// </summary>
    [Guid("015d4393-1739-44c5-95cc-dfcf89e07922")]
    public class CCSearchToolWindow : ToolWindowPane
    {
        // This is the user control hosted by the tool window; it is exposed to the base class 
        // using the Window property. Note that, even if this class implements IDispose, we are
        // not calling Dispose on this object. This is because ToolWindowPane calls Dispose on 
        // the object returned by the Window property.        
        private CCSearchToolGUI control;

        /// <summary>
        /// Standard constructor for the tool window.
        /// </summary>
        public CCSearchToolWindow() :
            base(null)
        {
            try
            {
                Assembly assemblyToLoad = Assembly.Load("CCToolWindow");
                System.Resources.ResourceManager rm = new System.Resources.ResourceManager("CCToolWindow.Resources.CCToolWindowStrings", assemblyToLoad);
                this.Caption = rm.GetString("IDS_WINDOW_TITLE");

                // Set the image that will appear on the tab of the window frame
                // when docked with an other window
                // The resource ID correspond to the one defined in the resx file
                // while the Index is the offset in the bitmap strip. Each image in
                // the strip being 16x16.
                this.BitmapResourceID = VsPkg.bitmapResourceID;
                this.BitmapIndex = 1;

                control = new CCSearchToolGUI();
            }
            catch (Exception)
            {}
        }

        /// <summary>
        /// Gets the instance of the object implementing the tool window.
        /// </summary>
        public override System.Windows.Forms.IWin32Window Window
        {
            get
            {
                return control;
            }
        }
    }
}
