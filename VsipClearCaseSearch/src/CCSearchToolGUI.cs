/*
 * Provides a search panel for version-controlled files. The user picks a folder and search
 * options, and a result list shows the matching items with toolbar and context-menu actions on
 * them. The constructor reads saved settings from per-user isolated storage, then builds the
 * result list from the chosen column indexes and widths; Dispose writes the same settings back. Go
 * validates the folder, picks the LAN or WAN column set and runs the search synchronously, then
 * hands the list refresh and recent-folder update to a background worker whose completion
 * re-enables the control. A second worker repopulates rows after column or name-mode changes, and
 * each selection change decides which actions are offered.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Collections;
using System.IO;
using System.IO.IsolatedStorage;
using System.Threading;
using System.Resources;
using System.Reflection;
using CCToolWindow;
using CcVsiInterfaces.Interop;

namespace Vsip.ClearCaseSearch
{
    /// <summary>
    /// User control that lays out the options pane, folder combo, toolbar and result list, and
    /// holds the state its handlers share: the column layout, the recent-folder list and the search
    /// object.
    /// </summary>
    public class CCSearchToolGUI : UserControl
    {
        #region fields

        #region Controls

        private System.Windows.Forms.Panel pnlSearchFolder;
        private System.Windows.Forms.SplitContainer splitContainer1;
        /// <summary>
        /// Created in the constructor rather than in InitializeComponent, because it needs the
        /// column titles, displayed indexes and widths that are read from storage first.
        /// </summary>
        private CCListView lvResults;
        private System.Windows.Forms.Button btnGo;
        private System.Windows.Forms.Label lblSearchFolder;
        private System.Windows.Forms.ComboBox cmbSearchFolder;
        private System.Windows.Forms.GroupBox gbAdditionalFolders;
        private System.Windows.Forms.GroupBox gbSearchFor;
        private System.Windows.Forms.CheckBox cbViewPrivateFiles;
        private System.Windows.Forms.CheckBox cbHijackedFiles;
        private System.Windows.Forms.CheckBox cbCheckedOutFiles;
        private System.Windows.Forms.RadioButton rbAllVOBs;
        private System.Windows.Forms.RadioButton rbAllFolders;
        private System.Windows.Forms.RadioButton rbSubfolders;
        private System.Windows.Forms.RadioButton rbNo;
        private System.Windows.Forms.ToolStrip toolStrip1;
        /// <summary>
        /// Checked while the options pane is expanded; kept in step with tsmiSearchOptions by every
        /// handler that changes it.
        /// </summary>
        private System.Windows.Forms.ToolStripButton tsbSearchOptions;
        private System.Windows.Forms.ToolStripButton tsbCheckIn;
        private System.Windows.Forms.ToolStripButton tsbUndoCO;
        private System.Windows.Forms.ToolStripButton tsbReserve;
        private System.Windows.Forms.ToolStripButton tsbColumnSettings;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnX;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        /// <summary>
        /// Item-action menu, attached to the result list while items are selected;
        /// lvResults_ItemSelectionChanged shows or hides its entries for each selection.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolStripMenuItem tsmiAddToSC;
        private System.Windows.Forms.ToolStripMenuItem tsmiCheckIn;
        private System.Windows.Forms.ToolStripMenuItem tsmiCheckOut;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem tsmiUndoCO;
        private System.Windows.Forms.ToolStripMenuItem tsmiUndoHJ;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripMenuItem tsmiHistory;
        private System.Windows.Forms.ToolStripMenuItem tsmiCompare;
        private System.Windows.Forms.ToolStripMenuItem tsmiVTree;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripMenuItem tsmiCopyPN;
        private System.Windows.Forms.ToolStripMenuItem tsmiCopy;
        private System.Windows.Forms.ToolStripButton tsbAddToSC;
        private System.Windows.Forms.ToolStripButton tsbCheckOut;
        private System.Windows.Forms.ToolStripButton tsbUnreserve;
        private System.Windows.Forms.ToolStripButton tsbCompare;
        private System.Windows.Forms.ToolStripButton tsbVTree;
        private System.Windows.Forms.ToolStripButton tsbHistory;
        private System.Windows.Forms.ToolStripButton tsbProperties;
        private System.Windows.Forms.ToolStripButton tsbLeafname;
        /// <summary>
        /// Marquee bar shown while a search or a row rebuild runs, and hidden again by the
        /// completion handler of the worker that was started.
        /// </summary>
        private System.Windows.Forms.ToolStripProgressBar toolStripProgressBar1;
        /// <summary>
        /// Fills the result list and updates the recent-folder list after each search.
        /// </summary>
        private System.ComponentModel.BackgroundWorker backgroundWorker1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.Label lblSearchOptions;
        private System.Windows.Forms.Panel panel2;
        /// <summary>
        /// Repopulates the result rows after a column change, a column swap or a leaf-name toggle.
        /// </summary>
        private System.ComponentModel.BackgroundWorker backgroundWorker2;
        /// <summary>
        /// View menu (search options, leaf name, column settings), attached to the result list when
        /// nothing is selected or the mouse leaves it.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip2;
        private System.Windows.Forms.ToolStripMenuItem tsmiSearchOptions;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripMenuItem tsmiLeafname;
        private System.Windows.Forms.ToolStripMenuItem tsmiReserve;
        private System.Windows.Forms.ToolStripMenuItem tsmiUnreserve;
        private System.Windows.Forms.ToolStripMenuItem tsmiColumnSettings;

        #endregion

        /// <summary>
        /// Localized column titles in a fixed order. A title's position here is the index stored in
        /// the displayed lists and in the saved files, so 0 is the name column, 2 the state column
        /// and 4 the view column.
        /// </summary>
        String[] allColumns;
        /// <summary>
        /// Ordered indexes into allColumns for the columns shown, taken from the LAN or WAN list of
        /// columnSettings; display position 0 is never moved by the reorder handler.
        /// </summary>
        ArrayList displayedIndexes;
        /// <summary>
        /// Recent search folders, newest first, followed by four fixed entries (current project,
        /// current solution, current view, browse); the save code and the trim code both rely on
        /// those four staying last.
        /// </summary>
        ArrayList MRUList;

        /// <summary>
        /// Combo text captured when the list opens and after each committed choice; it is put back
        /// when the browse entry is picked and the folder dialog is cancelled.
        /// </summary>
        String prevDisplayedText;

        /// <summary>
        /// Runs the searches and answers the view questions asked throughout: inside a view, WAN,
        /// snapshot, automatic, working disconnected, and the view root.
        /// </summary>
        CCSearch ccSearch;

        #region Resource strings

        String strMessageBoxTitle;
        String strPathNotExistMessage;
        String strNotInViewMessage;

        String strCheckedOut;
        String strReserved;
        String strUnreserved;
        String strViewPrivateDir;
        String strViewPrivateFile;
        String strViewPrivateState;
        String strHijacked;
        /// <summary>
        /// strBrowse and the three current-* strings below double as the fixed combo entries, so
        /// the selection handler recognizes a fixed entry by comparing the chosen item with these
        /// values.
        /// </summary>
        String strBrowse;
        String strCurrentProject;
        String strCurrentSolution;
        String strCurrentView;

        #endregion

        /// <summary>
        /// Options dialog holding separate LAN and WAN displayed-column lists and the selected tab;
        /// only its two index lists are saved to storage.
        /// </summary>
        ColumnSettings columnSettings;
        /// <summary>
        /// One width per entry of allColumns, filled from storage before the result list is created
        /// and then passed to it.
        /// </summary>
        int[] columnWidths;
        /// <summary>
        /// Saved leaf-name mode, read from storage and applied at start to the result list and to
        /// the toolbar button.
        /// </summary>
        bool isLeafName;

        #endregion

        /// <summary>
        /// Padding in pixels added to the wider group box to set the options pane width; for group
        /// boxes 180 and 200 wide the splitter sits at 212.
        /// </summary>
        public const int SPACES = 12;

        #region constructor

        /// <summary>
        /// Builds the control in a fixed order: controls, localized strings, column settings and
        /// width array, saved settings, then the result list, which needs all of those; handlers,
        /// menus and renderers are attached last.
        /// </summary>
        public CCSearchToolGUI()
        {
            //set GUI elements
            InitializeComponent();

            //Since we are using background workers to perform the search and updation of GUI, we need
            //access to the other components. Graceful handling of the crossthread issue is outside the
            //scope of this project
            Control.CheckForIllegalCrossThreadCalls = false;

            //set fields
            prevDisplayedText = "";
            ccSearch = new CCSearch();

            //get the localized strings
            Assembly a = Assembly.Load("CCToolWindow");
            // The strings come from the resource table in the CCToolWindow assembly; GetString
            // returns null for a key it does not find.
            ResourceManager rm = new ResourceManager("CCToolWindow.Resources.CCToolWindowStrings", a);
            this.Name = rm.GetString("IDS_WINDOW_TITLE");
            // The order of this array fixes the column indexes used everywhere else, including the
            // saved index files, so inserting a title in the middle would shift the meaning of
            // every saved index.
            allColumns = new String[]{  rm.GetString("CCS_COLUMN_NAME"),      rm.GetString("CCS_COLUMN_KIND"),
                                        rm.GetString("CCS_COLUMN_STATE"),     rm.GetString("CCS_COLUMN_ACTIVITY"),
                                        rm.GetString("CCS_COLUMN_VIEW"),      rm.GetString("CCS_COLUMN_WHEN"),
                                        rm.GetString("CCS_COLUMN_PREDECESSOR"), rm.GetString("CCS_COLUMN_CHECKOUTCOMMENT"),
                                        rm.GetString("CCS_COLUMN_MASTERREPLICAORBRANCH"), rm.GetString("CCS_COLUMN_USER")};
            strMessageBoxTitle = rm.GetString("CCS_MESSAGEBOX_TITLE");
            strPathNotExistMessage = rm.GetString("CCS_NON_EXISTENT_FOLDER");
            strNotInViewMessage = rm.GetString("CCS_NOT_IN_VIEW");
            strCheckedOut = rm.GetString("CCS_CHECKEDOUT_STATE");
            strReserved = rm.GetString("CCS_RESERVED_STATE");
            strUnreserved = rm.GetString("CCS_UNRESERVED_STATE");
            strViewPrivateDir = rm.GetString("CCS_VIEWPRIVATE_DIRECTORY");
            strViewPrivateFile = rm.GetString("CCS_VIEWPRIVATE_FILE");
            strViewPrivateState = rm.GetString("CCS_VIEWPRIVATE_STATE");
            strHijacked = rm.GetString("CCS_HIJACKED_STATE");
            strBrowse = rm.GetString("CCS_BROWSE_STRING");
            strCurrentProject = rm.GetString("CCS_CURRENT_PROJECT");
            strCurrentSolution = rm.GetString("CCS_CURRENT_SOLUTION");
            strCurrentView = rm.GetString("CCS_CURRENT_VIEW");

            // Built from the full column list before readUserSettings runs, since that method
            // fills its LAN and WAN index lists and refreshes its list boxes.
            columnSettings = new ColumnSettings(allColumns);
            // Allocated here because readUserSettings writes into it: one slot per column title,
            // ten in all.
            columnWidths = new int[allColumns.Length];

            //read in the user settings from the isolated storage into the "dis[played columns"
            // ArrayList and the MRU combo box
            readUserSettings();

            // Setting the width of the search options pane to the width of the group box with the
            // larger width - this is purely for asthetic reasons
            if (gbSearchFor.Width > gbAdditionalFolders.Width)
            {
                // Either branch leaves the options pane SPACES pixels wider than its widest group
                // box.
                splitContainer1.SplitterDistance = gbSearchFor.Width + SPACES;
            }
            else
            {
                splitContainer1.SplitterDistance = gbAdditionalFolders.Width + SPACES;
            }

            // We need to shjow the correct set of diaplayed columns, based on the view
            // In case of new users, there would be no persisted "displayed" index arrays
            // From the column settings, we get the selected tab - LAN or WAN
            if (columnSettings.SelectedTab == 1)
            {
                // Tab 1 selects the WAN column list and any other value the LAN list; btnGo_Click
                // later switches both the list and the tab to match the folder searched.
                displayedIndexes = columnSettings.DisplayedColumnIndexesWAN;
            }
            else
            {
                // default is LAN
                displayedIndexes = columnSettings.DisplayedColumnIndexesLAN;
            }

            // now we set up the results listview                                                     
            this.lvResults = new CCListView(this.allColumns, this.displayedIndexes, this.columnWidths);
            
            // we need to add custom event handlers to the listview as well, such as
            // EventHandler for the Mouse up ( Right mouse Click) event, the
            // EventHandler for the item selection , etc
            this.lvResults.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lvResults_MouseUp);
            // Mono opens the context menu before MouseUp: the press chooses the menu too
            this.lvResults.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lvResults_MouseUp);
            // Selection changes decide which toolbar buttons are enabled and which context menu
            // the list carries.
            this.lvResults.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.lvResults_ItemSelectionChanged);
            // Column drags are cancelled and turned into a swap within displayedIndexes by the
            // handler.
            this.lvResults.ColumnReordered +=new System.Windows.Forms.ColumnReorderedEventHandler(this.lvResults_ColumnReordered);
            this.lvResults.MouseLeave += new System.EventHandler(this.lvResults_MouseLeave);

            // Depending on the persisted Leaf setting, we create the list items
            lvResults.Leafname = isLeafName;

            //we store the context menu - contextMenuStrip2 - as the context menu for the result listview
            this.lvResults.ContextMenuStrip = contextMenuStrip2;

            //now add the list view to the splitContainer1
            this.splitContainer1.Panel2.Controls.Add(lvResults);

            //Add history to cmbSearchFolder dropdown list
            this.cmbSearchFolder.Items.AddRange(this.MRUList.ToArray());

            // set up the renderers for the various context menu strips
            this.toolStrip1.Renderer = new CCSearchToolStripRenderer();
            // Both context menus share one renderer type; the toolbar uses its own.
            this.contextMenuStrip1.Renderer = new CCContextMenuRenderer();
            this.contextMenuStrip2.Renderer = new CCContextMenuRenderer();

            // sync up the checked states of the search options for the main tool strip item as well as the 
            // context menu item
            if (this.tsbSearchOptions.Checked)
            {
                // The menu copy of the search-options toggle starts with the toolbar button's
                // check state.
                this.tsmiSearchOptions.Checked = true;
                
            }
            else
            {
                this.tsmiSearchOptions.Checked = false;
            }
            // sync up the checked states of the leaf name for the main tool strip item as well as the 
            // context menu item
            if (this.tsbLeafname.Checked)
            {
                // tsbLeafname was set from the saved mode in readUserSettings, so this carries the
                // saved mode over to the menu item.
                this.tsmiLeafname.Checked = true;
            }
            else
            {
                this.tsmiLeafname.Checked = false;
            }
        }
        #endregion

        // The dispose method override takes care of the persisting of the user settings
        // into isolated storage
        protected override void Dispose(bool disposing)
        {
            // Settings are written before the base class disposes the child controls, because
            // writeUserSettings reads from them, for example the column widths of lvResults.
            writeUserSettings();
            base.Dispose(disposing);
        }

        // this is the utility method that reads and sets the MRU combo boxes as well as
        // the persisted address strings, for use as standard vrestart vals
        private void readUserSettings()
        {
            // get the MRU list from Isolated storage
            // The last 4 items are reserved for the special entries (current project, current solution,
            // current view, browse for folder), which are added after the persisted items
            // Each file is read on its own: one that is missing, or that can't be read, gives its
            // defaults and leaves the others to be read
            try
            {
                IsolatedStorageFile isoFile = null;
                // A fresh list on each call; saved paths are read one per line in their saved
                // order, newest first, as writeUserSettings wrote them.
                MRUList = new ArrayList();
                try
                {
                    isoFile = IsolatedStorageFile.GetUserStoreForAssembly();
                    StreamReader sr = new StreamReader(new IsolatedStorageFileStream("CCSearchMRU.dat", FileMode.Open, isoFile));
                    while (sr.Peek() > -1)
                    {
                        String line = sr.ReadLine();
                        MRUList.Add(line);
                    }
                    sr.Close();
                }
                catch (Exception)
                {
                    // A read that fails midway drops the lines already read, so the list is never
                    // partly restored.
                    MRUList.Clear();
                }
                // The four fixed entries go after the saved paths, in the order the combo shows
                // them; writeUserSettings skips exactly these four when saving.
                MRUList.Add(strCurrentProject);
                MRUList.Add(strCurrentSolution);
                MRUList.Add(strCurrentView);
                MRUList.Add(strBrowse);


                // get the columns that the user had selected for viewing in the last session
                // and create the two lists - one for LAN and the other for WAN
                // when we are running for the first time ever, we have no columns selcted,
                // so we create a default set
                try
                {
                    StreamReader sr = new StreamReader(new IsolatedStorageFileStream("DisplayedIndexesLAN.dat", FileMode.Open, isoFile));
                    // A non-numeric line throws into the catch, which replaces whatever was read
                    // so far with the default set.
                    columnSettings.DisplayedColumnIndexesLAN = new ArrayList();
                    while (sr.Peek() > -1)
                    {
                        String line = sr.ReadLine();
                        columnSettings.DisplayedColumnIndexesLAN.Add(int.Parse(line));
                    }
                    sr.Close();
                }
                catch (Exception)
                {
                    // Default LAN columns by index: name, kind, state, activity, view and when.
                    columnSettings.DisplayedColumnIndexesLAN = new ArrayList(new int[] { 0, 1, 2, 3, 4, 5 });
                }

                try
                {
                    StreamReader sr = new StreamReader(new IsolatedStorageFileStream("DisplayedIndexesWAN.dat", FileMode.Open, isoFile));
                    columnSettings.DisplayedColumnIndexesWAN = new ArrayList();
                    while (sr.Peek() > -1)
                    {
                        String line = sr.ReadLine();
                        columnSettings.DisplayedColumnIndexesWAN.Add(int.Parse(line));
                    }
                    sr.Close();
                }
                catch (Exception)
                {
                    // Default WAN columns by index: name, kind, state and view.
                    columnSettings.DisplayedColumnIndexesWAN = new ArrayList(new int[] { 0, 1, 2, 4});
                }


                // Now display them on the Column Settings ( Options) dialog
                columnSettings.updateAvailableColumnsListBox();
                // Called after both index lists are set, so the dialog's list boxes reflect what
                // was loaded.
                columnSettings.updateDisplayedColumnsListBox();


                //check if a isolated storage with search options already exists.
                //If false, load default. Since this is a check box, no need to read checked state from
                //isolated storage again, else, read from isolated storage and perform single clcik tasks
                try
                {
                    StreamReader sr = new StreamReader(new IsolatedStorageFileStream("SearchOptions.dat", FileMode.Open, isoFile));

                    // Seven lines, in the same order writeUserSettings writes them; a short or
                    // unparsable file throws into the defaults below.
                    cbCheckedOutFiles.Checked = Boolean.Parse(sr.ReadLine());
                    cbHijackedFiles.Checked = Boolean.Parse(sr.ReadLine());
                    cbViewPrivateFiles.Checked = Boolean.Parse(sr.ReadLine());
                    // Setting a radio button to true clears its siblings in the group box, so with
                    // a well-formed file only the button saved as true ends up checked.
                    rbNo.Checked = Boolean.Parse(sr.ReadLine());
                    rbSubfolders.Checked = Boolean.Parse(sr.ReadLine());
                    rbAllFolders.Checked = Boolean.Parse(sr.ReadLine());
                    rbAllVOBs.Checked = Boolean.Parse(sr.ReadLine());
                    sr.Close();
                }
                catch (Exception)
                {
                    // Defaults: search for checked-out files only, in the folder and its
                    // subfolders.
                    cbCheckedOutFiles.Checked = true;
                    cbHijackedFiles.Checked = false;
                    cbViewPrivateFiles.Checked = false;
                    rbNo.Checked = false;
                    rbSubfolders.Checked = true;
                    rbAllFolders.Checked = false;
                    rbAllVOBs.Checked = false;
                }

                try
                {
                    StreamReader sr = new StreamReader(new IsolatedStorageFileStream("ColumnWidths.dat", FileMode.Open, isoFile));

                    // Widths are preset to the default before reading, so a file shorter than the
                    // column list leaves the remaining columns at the default.
                    for (int i = 0; i < allColumns.Length; i++)
                    {
                        columnWidths[i] = CCListView.DEFAULT_COLUMN_WIDTH;
                    }
                    int count = 0;
                    while (!sr.EndOfStream)
                    {
                        // Line n of the file sets the width at position n; a file with more lines
                        // than columns, or a non-numeric line, throws and the catch resets every
                        // width to the default.
                        columnWidths[count] = int.Parse(sr.ReadLine());
                        count++;
                    }
                    sr.Close();
                }
                catch (Exception)
                {
                    for (int i = 0; i < allColumns.Length; i++)
                    {
                        columnWidths[i] = CCListView.DEFAULT_COLUMN_WIDTH; //Default every time
                    }
                }

                try
                {
                    StreamReader sr = new StreamReader(new IsolatedStorageFileStream("LeafMode.dat", FileMode.Open, isoFile));
                    // A missing or unreadable file leaves leaf-name mode off.
                    isLeafName = Boolean.Parse(sr.ReadLine());
                    sr.Close();
                }
                catch (Exception)
                {
                    isLeafName = false;
                }

                // The toolbar button mirrors the loaded mode; the constructor then copies it to
                // the menu item.
                if (isLeafName)
                {
                    tsbLeafname.Checked = true;
                }
                else
                {
                    tsbLeafname.Checked = false;
                }
                
            }
            catch (Exception)
            {
                //ignore exceptions! We want a graceful exit if the reading of the Isolated Store fails
            }
        }

        // this utility method persists the user settings into isolated storage before exit
        private void writeUserSettings()
        {
            try
            {
                // Each file is recreated with FileMode.Create, replacing its previous contents; an
                // exception ends the method, so any files after the failing one keep their old
                // contents.
                IsolatedStorageFile isoFile = IsolatedStorageFile.GetUserStoreForAssembly();

                //Save MRU list
                StreamWriter sw = new StreamWriter(new IsolatedStorageFileStream("CCSearchMRU.dat", FileMode.Create, isoFile));
                // Count - 4 stops before the four fixed entries: with two saved paths plus the
                // fixed four, Count is 6 and only indexes 0 and 1 are written.
                for (int i = 0; i < MRUList.Count-4; i++)
                {
                    sw.WriteLine(MRUList[i].ToString());
                }
                sw.Flush();
                sw.Close();

                //Save LAN list
                sw = new StreamWriter(new IsolatedStorageFileStream("DisplayedIndexesLAN.dat", FileMode.Create, isoFile));
                // One index per line, in display order, which is the format readUserSettings
                // parses back with int.Parse.
                foreach (int i in columnSettings.DisplayedColumnIndexesLAN)
                {
                    sw.WriteLine(i.ToString());
                }
                sw.Flush();
                sw.Close();

                //Save WAN list
                sw = new StreamWriter(new IsolatedStorageFileStream("DisplayedIndexesWAN.dat", FileMode.Create, isoFile));
                foreach (int i in columnSettings.DisplayedColumnIndexesWAN)
                {
                    sw.WriteLine(i.ToString());
                }
                sw.Flush();
                sw.Close();

                ////Save check states of search options
                sw = new StreamWriter(new IsolatedStorageFileStream("SearchOptions.dat", FileMode.Create, isoFile));
                // The order must match the seven reads in readUserSettings: three check boxes,
                // then four radio buttons.
                sw.WriteLine(cbCheckedOutFiles.Checked.ToString());
                sw.WriteLine(cbHijackedFiles.Checked.ToString());
                sw.WriteLine(cbViewPrivateFiles.Checked.ToString());
                sw.WriteLine(rbNo.Checked.ToString());
                sw.WriteLine(rbSubfolders.Checked.ToString());
                sw.WriteLine(rbAllFolders.Checked.ToString());
                sw.WriteLine(rbAllVOBs.Checked.ToString());
                sw.Flush();
                sw.Close();

                //Save column widths
                sw = new StreamWriter(new IsolatedStorageFileStream("ColumnWidths.dat", FileMode.Create, isoFile));
                // Widths are taken from the list's columns in their current order and read back
                // into columnWidths by position.
                for (int i = 0; i < lvResults.Columns.Count; i++)
                {
                    sw.WriteLine(lvResults.Columns[i].Width.ToString());
                }
                sw.Flush();
                sw.Close();

                //Save leaf mode
                sw = new StreamWriter(new IsolatedStorageFileStream("LeafMode.dat", FileMode.Create, isoFile));
                // The mode is taken from the list itself, which holds the latest toggle.
                sw.WriteLine(lvResults.Leafname.ToString());
                sw.Flush();
                sw.Close();
            }
            catch (Exception)
            {
                //ignore exceptions! We want a graceful exit if the writing of the Isolated Store fails
            }
        }

        // Accessor method for the Go button
        public Button getGoButton()
        {
            return btnGo;
        }

        // Accessor method for the search folder combo
        public ComboBox getSearchFolderComboBox()
        {
            return cmbSearchFolder;
        }

        // Accessor method for the Search List view
        public CCListView getResultListView()
        {
            return lvResults;
        }

        /// <summary>
        /// Designer-style setup: it creates every control, applies localized sizes and texts from
        /// the control's resources, and wires the event handlers, with layout suspended until all
        /// are added. Several handlers are shared, so a toolbar button and its menu item run the
        /// same method.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CCSearchToolGUI));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.btnX = new System.Windows.Forms.Button();
            this.lblSearchOptions = new System.Windows.Forms.Label();
            this.gbAdditionalFolders = new System.Windows.Forms.GroupBox();
            this.rbAllVOBs = new System.Windows.Forms.RadioButton();
            this.rbAllFolders = new System.Windows.Forms.RadioButton();
            this.rbSubfolders = new System.Windows.Forms.RadioButton();
            this.rbNo = new System.Windows.Forms.RadioButton();
            this.gbSearchFor = new System.Windows.Forms.GroupBox();
            this.cbViewPrivateFiles = new System.Windows.Forms.CheckBox();
            this.cbHijackedFiles = new System.Windows.Forms.CheckBox();
            this.cbCheckedOutFiles = new System.Windows.Forms.CheckBox();
            this.pnlSearchFolder = new System.Windows.Forms.Panel();
            this.cmbSearchFolder = new System.Windows.Forms.ComboBox();
            this.btnGo = new System.Windows.Forms.Button();
            this.lblSearchFolder = new System.Windows.Forms.Label();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.tsbSearchOptions = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbAddToSC = new System.Windows.Forms.ToolStripButton();
            this.tsbCheckOut = new System.Windows.Forms.ToolStripButton();
            this.tsbCheckIn = new System.Windows.Forms.ToolStripButton();
            this.tsbUndoCO = new System.Windows.Forms.ToolStripButton();
            this.tsbReserve = new System.Windows.Forms.ToolStripButton();
            this.tsbUnreserve = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbCompare = new System.Windows.Forms.ToolStripButton();
            this.tsbVTree = new System.Windows.Forms.ToolStripButton();
            this.tsbHistory = new System.Windows.Forms.ToolStripButton();
            this.tsbProperties = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbLeafname = new System.Windows.Forms.ToolStripButton();
            this.tsbColumnSettings = new System.Windows.Forms.ToolStripButton();
            this.toolStripProgressBar1 = new System.Windows.Forms.ToolStripProgressBar();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiAddToSC = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiCheckIn = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiCheckOut = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiUndoCO = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiUndoHJ = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiReserve = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiUnreserve = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiHistory = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiCompare = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiVTree = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiCopyPN = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.backgroundWorker2 = new System.ComponentModel.BackgroundWorker();
            this.contextMenuStrip2 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiSearchOptions = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiLeafname = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiColumnSettings = new System.Windows.Forms.ToolStripMenuItem();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.gbAdditionalFolders.SuspendLayout();
            this.gbSearchFor.SuspendLayout();
            this.pnlSearchFolder.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.contextMenuStrip2.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.Name = "splitContainer1";
            resources.ApplyResources(this.splitContainer1.Panel1, "splitContainer1.Panel1");
            this.splitContainer1.Panel1.BackColor = System.Drawing.SystemColors.Window;
            this.splitContainer1.Panel1.Controls.Add(this.panel1);
            this.splitContainer1.Panel1.Controls.Add(this.gbAdditionalFolders);
            this.splitContainer1.Panel1.Controls.Add(this.gbSearchFor);
            resources.ApplyResources(this.splitContainer1.Panel2, "splitContainer1.Panel2");
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Controls.Add(this.lblSearchOptions);
            this.panel1.Name = "panel1";
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Controls.Add(this.btnX);
            this.panel2.Name = "panel2";
            // 
            // btnX
            // 
            resources.ApplyResources(this.btnX, "btnX");
            this.btnX.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.btnX.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.btnX.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnX.MaximumSize = new System.Drawing.Size(25, 25);
            this.btnX.MinimumSize = new System.Drawing.Size(25, 25);
            this.btnX.Name = "btnX";
            this.btnX.UseVisualStyleBackColor = false;
            this.btnX.MouseLeave += new System.EventHandler(this.btnX_MouseLeave);
            this.btnX.Click += new System.EventHandler(this.btnX_Click);
            this.btnX.MouseEnter += new System.EventHandler(this.btnX_MouseEnter);
            // 
            // lblSearchOptions
            // 
            resources.ApplyResources(this.lblSearchOptions, "lblSearchOptions");
            this.lblSearchOptions.Name = "lblSearchOptions";
            // 
            // gbAdditionalFolders
            // 
            resources.ApplyResources(this.gbAdditionalFolders, "gbAdditionalFolders");
            this.gbAdditionalFolders.Controls.Add(this.rbAllVOBs);
            this.gbAdditionalFolders.Controls.Add(this.rbAllFolders);
            this.gbAdditionalFolders.Controls.Add(this.rbSubfolders);
            this.gbAdditionalFolders.Controls.Add(this.rbNo);
            this.gbAdditionalFolders.Name = "gbAdditionalFolders";
            this.gbAdditionalFolders.TabStop = false;
            // 
            // rbAllVOBs
            // 
            resources.ApplyResources(this.rbAllVOBs, "rbAllVOBs");
            this.rbAllVOBs.Name = "rbAllVOBs";
            this.rbAllVOBs.UseVisualStyleBackColor = true;
            // 
            // rbAllFolders
            // 
            resources.ApplyResources(this.rbAllFolders, "rbAllFolders");
            this.rbAllFolders.Name = "rbAllFolders";
            this.rbAllFolders.UseVisualStyleBackColor = false;
            // 
            // rbSubfolders
            // 
            resources.ApplyResources(this.rbSubfolders, "rbSubfolders");
            this.rbSubfolders.Checked = true;
            this.rbSubfolders.Name = "rbSubfolders";
            this.rbSubfolders.TabStop = true;
            this.rbSubfolders.UseVisualStyleBackColor = true;
            // 
            // rbNo
            // 
            resources.ApplyResources(this.rbNo, "rbNo");
            this.rbNo.Name = "rbNo";
            this.rbNo.UseVisualStyleBackColor = true;
            // 
            // gbSearchFor
            // 
            resources.ApplyResources(this.gbSearchFor, "gbSearchFor");
            this.gbSearchFor.Controls.Add(this.cbViewPrivateFiles);
            this.gbSearchFor.Controls.Add(this.cbHijackedFiles);
            this.gbSearchFor.Controls.Add(this.cbCheckedOutFiles);
            this.gbSearchFor.Name = "gbSearchFor";
            this.gbSearchFor.TabStop = false;
            // 
            // cbViewPrivateFiles
            // 
            resources.ApplyResources(this.cbViewPrivateFiles, "cbViewPrivateFiles");
            this.cbViewPrivateFiles.Name = "cbViewPrivateFiles";
            this.cbViewPrivateFiles.UseVisualStyleBackColor = true;
            // 
            // cbHijackedFiles
            // 
            resources.ApplyResources(this.cbHijackedFiles, "cbHijackedFiles");
            this.cbHijackedFiles.Name = "cbHijackedFiles";
            this.cbHijackedFiles.UseVisualStyleBackColor = true;
            // 
            // cbCheckedOutFiles
            // 
            resources.ApplyResources(this.cbCheckedOutFiles, "cbCheckedOutFiles");
            this.cbCheckedOutFiles.Checked = true;
            this.cbCheckedOutFiles.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbCheckedOutFiles.Name = "cbCheckedOutFiles";
            this.cbCheckedOutFiles.UseVisualStyleBackColor = true;
            // 
            // pnlSearchFolder
            // 
            resources.ApplyResources(this.pnlSearchFolder, "pnlSearchFolder");
            this.pnlSearchFolder.BackColor = System.Drawing.SystemColors.Control;
            this.pnlSearchFolder.Controls.Add(this.cmbSearchFolder);
            this.pnlSearchFolder.Controls.Add(this.btnGo);
            this.pnlSearchFolder.Controls.Add(this.lblSearchFolder);
            this.pnlSearchFolder.Name = "pnlSearchFolder";
            // 
            // cmbSearchFolder
            // 
            resources.ApplyResources(this.cmbSearchFolder, "cmbSearchFolder");
            this.cmbSearchFolder.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.cmbSearchFolder.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.FileSystemDirectories;
            this.cmbSearchFolder.FormattingEnabled = true;
            this.cmbSearchFolder.Name = "cmbSearchFolder";
            this.cmbSearchFolder.SelectionChangeCommitted += new System.EventHandler(this.cmbSearchFolder_SelectionChangeCommitted);
            this.cmbSearchFolder.SelectedIndexChanged += new System.EventHandler(this.cmbSearchFolder_SelectedIndexChanged);
            this.cmbSearchFolder.TextChanged += new System.EventHandler(this.cmbSearchFolder_TextChanged);
            this.cmbSearchFolder.KeyDown += new System.Windows.Forms.KeyEventHandler(this.cmbSearchFolder_KeyDown);
            this.cmbSearchFolder.DropDown += new System.EventHandler(this.cmbSearchFolder_DropDown);
            // 
            // btnGo
            // 
            resources.ApplyResources(this.btnGo, "btnGo");
            this.btnGo.Name = "btnGo";
            this.btnGo.UseVisualStyleBackColor = true;
            this.btnGo.Click += new System.EventHandler(this.btnGo_Click);
            // 
            // lblSearchFolder
            // 
            resources.ApplyResources(this.lblSearchFolder, "lblSearchFolder");
            this.lblSearchFolder.Name = "lblSearchFolder";
            // 
            // toolStrip1
            // 
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.BackColor = System.Drawing.SystemColors.Control;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbSearchOptions,
            this.toolStripSeparator1,
            this.tsbAddToSC,
            this.tsbCheckOut,
            this.tsbCheckIn,
            this.tsbUndoCO,
            this.tsbReserve,
            this.tsbUnreserve,
            this.toolStripSeparator7,
            this.tsbCompare,
            this.tsbVTree,
            this.tsbHistory,
            this.tsbProperties,
            this.toolStripSeparator2,
            this.tsbLeafname,
            this.tsbColumnSettings,
            this.toolStripProgressBar1});
            this.toolStrip1.Name = "toolStrip1";
            // 
            // tsbSearchOptions
            // 
            this.tsbSearchOptions.Checked = true;
            this.tsbSearchOptions.CheckState = System.Windows.Forms.CheckState.Checked;
            this.tsbSearchOptions.Image = VSPackage.ImageSearchOptions;
            resources.ApplyResources(this.tsbSearchOptions, "tsbSearchOptions");
            this.tsbSearchOptions.Name = "tsbSearchOptions";
            this.tsbSearchOptions.Click += new System.EventHandler(this.tsbSearchOptions_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // tsbAddToSC
            // 
            this.tsbAddToSC.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbAddToSC, "tsbAddToSC");
            this.tsbAddToSC.Image = VSPackage.ImageAddToSC;
            this.tsbAddToSC.Name = "tsbAddToSC";
            this.tsbAddToSC.Click += new System.EventHandler(this.onAddToSC_Click);
            // 
            // tsbCheckOut
            // 
            this.tsbCheckOut.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbCheckOut, "tsbCheckOut");
            this.tsbCheckOut.Image = VSPackage.ImageCheckout;
            this.tsbCheckOut.Name = "tsbCheckOut";
            this.tsbCheckOut.Click += new System.EventHandler(this.onCheckOut_Click);
            // 
            // tsbCheckIn
            // 
            this.tsbCheckIn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbCheckIn, "tsbCheckIn");
            this.tsbCheckIn.Image = VSPackage.ImageCheckin;
            this.tsbCheckIn.Name = "tsbCheckIn";
            this.tsbCheckIn.Click += new System.EventHandler(this.onCheckIn_Click);
            // 
            // tsbUndoCO
            // 
            this.tsbUndoCO.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbUndoCO, "tsbUndoCO");
            this.tsbUndoCO.Image = VSPackage.ImageUndoCO;
            this.tsbUndoCO.Name = "tsbUndoCO";
            this.tsbUndoCO.Click += new System.EventHandler(this.onUndoCO_Click);
            // 
            // tsbReserve
            // 
            this.tsbReserve.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbReserve, "tsbReserve");
            this.tsbReserve.Image = VSPackage.ImageReserve;
            this.tsbReserve.Name = "tsbReserve";
            this.tsbReserve.Click += new System.EventHandler(this.onReserve_Click);
            // 
            // tsbUnreserve
            // 
            this.tsbUnreserve.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbUnreserve, "tsbUnreserve");
            this.tsbUnreserve.Image = VSPackage.ImageUnreserve;
            this.tsbUnreserve.Name = "tsbUnreserve";
            this.tsbUnreserve.Click += new System.EventHandler(this.onUnreserve_Click);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            resources.ApplyResources(this.toolStripSeparator7, "toolStripSeparator7");
            // 
            // tsbCompare
            // 
            this.tsbCompare.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbCompare, "tsbCompare");
            this.tsbCompare.Image = VSPackage.ImageCompare;
            this.tsbCompare.Name = "tsbCompare";
            this.tsbCompare.Click += new System.EventHandler(this.onCompare_Click);
            // 
            // tsbVTree
            // 
            this.tsbVTree.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbVTree, "tsbVTree");
            this.tsbVTree.Image = VSPackage.ImageVTree;
            this.tsbVTree.Name = "tsbVTree";
            this.tsbVTree.Click += new System.EventHandler(this.onVTree_Click);
            // 
            // tsbHistory
            // 
            this.tsbHistory.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbHistory, "tsbHistory");
            this.tsbHistory.Image = VSPackage.ImageHistory;
            this.tsbHistory.Name = "tsbHistory";
            this.tsbHistory.Click += new System.EventHandler(this.onHistory_Click);
            // 
            // tsbProperties
            // 
            this.tsbProperties.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbProperties, "tsbProperties");
            this.tsbProperties.Image = VSPackage.ImageProperties;
            this.tsbProperties.Name = "tsbProperties";
            this.tsbProperties.Click += new System.EventHandler(this.onProperties_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // tsbLeafname
            // 
            this.tsbLeafname.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbLeafname.Image = VSPackage.ImageLeafname;
            resources.ApplyResources(this.tsbLeafname, "tsbLeafname");
            this.tsbLeafname.Name = "tsbLeafname";
            this.tsbLeafname.Click += new System.EventHandler(this.onLeafname_Click);
            // 
            // tsbColumnSettings
            // 
            this.tsbColumnSettings.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbColumnSettings.Image = VSPackage.ImageColumnSettings;
            resources.ApplyResources(this.tsbColumnSettings, "tsbColumnSettings");
            this.tsbColumnSettings.Name = "tsbColumnSettings";
            this.tsbColumnSettings.Click += new System.EventHandler(this.ColumnSettings_Click);
            // 
            // toolStripProgressBar1
            // 
            this.toolStripProgressBar1.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripProgressBar1.Margin = new System.Windows.Forms.Padding(10);
            this.toolStripProgressBar1.MarqueeAnimationSpeed = 50;
            this.toolStripProgressBar1.Name = "toolStripProgressBar1";
            resources.ApplyResources(this.toolStripProgressBar1, "toolStripProgressBar1");
            this.toolStripProgressBar1.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            // 
            // folderBrowserDialog1
            // 
            resources.ApplyResources(this.folderBrowserDialog1, "folderBrowserDialog1");
            this.folderBrowserDialog1.ShowNewFolderButton = false;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.BackColor = System.Drawing.SystemColors.Window;
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiAddToSC,
            this.toolStripSeparator3,
            this.tsmiCheckIn,
            this.tsmiCheckOut,
            this.tsmiUndoCO,
            this.tsmiUndoHJ,
            this.tsmiReserve,
            this.tsmiUnreserve,
            this.toolStripSeparator4,
            this.tsmiHistory,
            this.tsmiCompare,
            this.tsmiVTree,
            this.toolStripSeparator5,
            this.tsmiCopyPN,
            this.tsmiCopy});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            resources.ApplyResources(this.contextMenuStrip1, "contextMenuStrip1");
            // 
            // tsmiAddToSC
            // 
            this.tsmiAddToSC.Image = VSPackage.ImageAddToSC;
            resources.ApplyResources(this.tsmiAddToSC, "tsmiAddToSC");
            this.tsmiAddToSC.Name = "tsmiAddToSC";
            this.tsmiAddToSC.Click += new System.EventHandler(this.onAddToSC_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // tsmiCheckIn
            // 
            this.tsmiCheckIn.Image = VSPackage.ImageCheckin;
            resources.ApplyResources(this.tsmiCheckIn, "tsmiCheckIn");
            this.tsmiCheckIn.Name = "tsmiCheckIn";
            this.tsmiCheckIn.Click += new System.EventHandler(this.onCheckIn_Click);
            // 
            // tsmiCheckOut
            // 
            this.tsmiCheckOut.Image = VSPackage.ImageCheckout;
            resources.ApplyResources(this.tsmiCheckOut, "tsmiCheckOut");
            this.tsmiCheckOut.Name = "tsmiCheckOut";
            this.tsmiCheckOut.Click += new System.EventHandler(this.onCheckOut_Click);
            // 
            // tsmiUndoCO
            // 
            this.tsmiUndoCO.Image = VSPackage.ImageUndoCO;
            resources.ApplyResources(this.tsmiUndoCO, "tsmiUndoCO");
            this.tsmiUndoCO.Name = "tsmiUndoCO";
            this.tsmiUndoCO.Click += new System.EventHandler(this.onUndoCO_Click);
            // 
            // tsmiUndoHJ
            // 
            this.tsmiUndoHJ.Image = VSPackage.ImageUndoHijack;
            resources.ApplyResources(this.tsmiUndoHJ, "tsmiUndoHJ");
            this.tsmiUndoHJ.Name = "tsmiUndoHJ";
            this.tsmiUndoHJ.Click += new System.EventHandler(this.onUndoHJ_Click);
            // 
            // tsmiReserve
            // 
            this.tsmiReserve.Image = VSPackage.ImageReserve;
            resources.ApplyResources(this.tsmiReserve, "tsmiReserve");
            this.tsmiReserve.Name = "tsmiReserve";
            this.tsmiReserve.Click += new System.EventHandler(this.onReserve_Click);
            // 
            // tsmiUnreserve
            // 
            this.tsmiUnreserve.Image = VSPackage.ImageUnreserve;
            resources.ApplyResources(this.tsmiUnreserve, "tsmiUnreserve");
            this.tsmiUnreserve.Name = "tsmiUnreserve";
            this.tsmiUnreserve.Click += new System.EventHandler(this.onUnreserve_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            // 
            // tsmiHistory
            // 
            this.tsmiHistory.Image = VSPackage.ImageHistory;
            resources.ApplyResources(this.tsmiHistory, "tsmiHistory");
            this.tsmiHistory.Name = "tsmiHistory";
            this.tsmiHistory.Click += new System.EventHandler(this.onHistory_Click);
            // 
            // tsmiCompare
            // 
            this.tsmiCompare.Image = VSPackage.ImageCompare;
            resources.ApplyResources(this.tsmiCompare, "tsmiCompare");
            this.tsmiCompare.Name = "tsmiCompare";
            this.tsmiCompare.Click += new System.EventHandler(this.onCompare_Click);
            // 
            // tsmiVTree
            // 
            this.tsmiVTree.Image = VSPackage.ImageVTree;
            resources.ApplyResources(this.tsmiVTree, "tsmiVTree");
            this.tsmiVTree.Name = "tsmiVTree";
            this.tsmiVTree.Click += new System.EventHandler(this.onVTree_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
            // 
            // tsmiCopyPN
            // 
            this.tsmiCopyPN.Name = "tsmiCopyPN";
            resources.ApplyResources(this.tsmiCopyPN, "tsmiCopyPN");
            this.tsmiCopyPN.Click += new System.EventHandler(this.onCopyPN_Click);
            // 
            // tsmiCopy
            // 
            this.tsmiCopy.Name = "tsmiCopy";
            resources.ApplyResources(this.tsmiCopy, "tsmiCopy");
            this.tsmiCopy.Click += new System.EventHandler(this.onCopy_Click);
            // 
            // backgroundWorker1
            // 
            this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker1_DoWork);
            this.backgroundWorker1.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker1_RunWorkerCompleted);
            // 
            // backgroundWorker2
            // 
            this.backgroundWorker2.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker2_DoWork);
            this.backgroundWorker2.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker2_RunWorkerCompleted);
            // 
            // contextMenuStrip2
            // 
            this.contextMenuStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiSearchOptions,
            this.toolStripSeparator6,
            this.tsmiLeafname,
            this.tsmiColumnSettings});
            this.contextMenuStrip2.Name = "contextMenuStrip2";
            this.contextMenuStrip2.ShowCheckMargin = true;
            resources.ApplyResources(this.contextMenuStrip2, "contextMenuStrip2");
            // 
            // tsmiSearchOptions
            // 
            this.tsmiSearchOptions.Image = VSPackage.ImageSearchOptions;
            resources.ApplyResources(this.tsmiSearchOptions, "tsmiSearchOptions");
            this.tsmiSearchOptions.Name = "tsmiSearchOptions";
            this.tsmiSearchOptions.Click += new System.EventHandler(this.tsbSearchOptions_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            resources.ApplyResources(this.toolStripSeparator6, "toolStripSeparator6");
            // 
            // tsmiLeafname
            // 
            this.tsmiLeafname.Image = VSPackage.ImageLeafname;
            resources.ApplyResources(this.tsmiLeafname, "tsmiLeafname");
            this.tsmiLeafname.Name = "tsmiLeafname";
            this.tsmiLeafname.Click += new System.EventHandler(this.onLeafname_Click);
            // 
            // tsmiColumnSettings
            // 
            this.tsmiColumnSettings.Image = VSPackage.ImageColumnSettings;
            resources.ApplyResources(this.tsmiColumnSettings, "tsmiColumnSettings");
            this.tsmiColumnSettings.Name = "tsmiColumnSettings";
            this.tsmiColumnSettings.Click += new System.EventHandler(this.ColumnSettings_Click);
            // 
            // CCSearchToolGUI
            // 
            this.BackColor = System.Drawing.SystemColors.Control;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.pnlSearchFolder);
            this.Controls.Add(this.splitContainer1);
            this.Name = "CCSearchToolGUI";
            resources.ApplyResources(this, "$this");
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.CCSearchToolGUI_Paint);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.gbAdditionalFolders.ResumeLayout(false);
            this.gbAdditionalFolders.PerformLayout();
            this.gbSearchFor.ResumeLayout(false);
            this.gbSearchFor.PerformLayout();
            this.pnlSearchFolder.ResumeLayout(false);
            this.pnlSearchFolder.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.contextMenuStrip1.ResumeLayout(false);
            this.contextMenuStrip2.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #region Event Handlers

        /* This method overrides ProcessDialogChar, allowing the mnemonics in the 
         * dockable tool window to operate properly
         */ 
        protected override Boolean ProcessDialogChar(Char charCode)
        {
            // A space skips mnemonic matching and goes straight to the base handling; any other
            // character that matches a child control's mnemonic is consumed and reported as
            // handled.
            if (charCode != ' ')
            {
                if (ProcessMnemonic(charCode))
                {
                    return true;
                }
            }
            return base.ProcessDialogChar(charCode);
        }

        /// <summary>
        /// The path must exist and then lie inside a view; each failed check clears the old results
        /// before showing its message, so no stale list stays under an error.
        /// </summary>
        private void btnGo_Click(object sender, EventArgs e)
        {
            //check if this folder exists. If not, show message box and return, else proceed with search on selected folder
            if (Directory.Exists(cmbSearchFolder.Text) == false)
            {
                lvResults.clearListView();
                MessageBox.Show(strPathNotExistMessage + " \"" + cmbSearchFolder.Text + "\"", strMessageBoxTitle);
                return;
            }

            //check if the folder exists, but is not within a view. If so, show message box and return,
            //else proceed with search on selected folder
            if (ccSearch.isNonView(cmbSearchFolder.Text))
            {
                lvResults.clearListView();
                MessageBox.Show(strNotInViewMessage, strMessageBoxTitle);
                return;
            }

            //check where the folder exists - within a LAN view or WAN view - and, assign the 
            // appropriate displayed indexes and selected column tab
            if (ccSearch.isInsideWANView(cmbSearchFolder.Text))
            {
                // A folder in a WAN view gets the WAN column list and tab 1, any other folder the
                // LAN list and tab 0, so the columns shown match the folder searched.
                displayedIndexes = columnSettings.DisplayedColumnIndexesWAN;
                columnSettings.SelectedTab = 1;
            }
            else
            {
                displayedIndexes = columnSettings.DisplayedColumnIndexesLAN;
                columnSettings.SelectedTab = 0;
            }

            // The worker started by PerformSearch lays out columns from displayedIndexes, so the
            // assignment above must come first.
            PerformSearch();
        }

        /// <summary>
        /// Maps the checked radio button to a folder-scope value; level stays 0 if none is checked.
        /// For example, with rbSubfolders checked the result is SEARCH_SUBFOLDERS.
        /// </summary>
        private int getFolderOptions()
        {
            int level = 0;
            if (rbNo.Checked)          { level = (int)CCSearch.VSI_SEARCH_FOLDERS.SEARCH_NO_SUBFOLDERS; }
            else if (rbSubfolders.Checked) { level = (int)CCSearch.VSI_SEARCH_FOLDERS.SEARCH_SUBFOLDERS; }
            else if (rbAllFolders.Checked) { level = (int)CCSearch.VSI_SEARCH_FOLDERS.SEARCH_ALL_FOLDERS; }
            else if (rbAllVOBs.Checked)    { level = (int)CCSearch.VSI_SEARCH_FOLDERS.SEARCH_ALL_VOBS; }
            return level;
        }

        /// <summary>
        /// Builds a bit mask by OR-ing one flag per ticked box: with checked-out and view-private
        /// ticked, the result is SEARCH_CHECKEDOUT | SEARCH_VIEW_PRIVATE.
        /// </summary>
        private int getSearchType()
        {
            int searchType = 0;
            if (cbCheckedOutFiles.Checked) { searchType |= (int)CCSearch.VSI_SEARCH_TYPE.SEARCH_CHECKEDOUT; }
            if (cbHijackedFiles.Checked)
            {
                // The hijacked flag is added only for a folder in a snapshot or WAN view, even
                // when the box is ticked; WorkerThreadMethod uses the same test to enable that
                // box.
                if (ccSearch.isInsideSnaphotView(cmbSearchFolder.Text) || ccSearch.isInsideWANView(cmbSearchFolder.Text))
                {
                    searchType |= (int)CCSearch.VSI_SEARCH_TYPE.SEARCH_HIJACKED;
                }
            }

                    
            if (cbViewPrivateFiles.Checked) { searchType |= (int)CCSearch.VSI_SEARCH_TYPE.SEARCH_VIEW_PRIVATE; }
            return searchType;
        }


        /* Callback method when user clicks on CCOptions->Column Settings menu option. Opens Column Settings dialog box.*/
        private void ColumnSettings_Click(object sender, EventArgs e)
        {
            // ShowDialog blocks until the dialog closes, and the columns are rebuilt only when it
            // closes with OK.
            columnSettings.ShowDialog();

            if (columnSettings.DialogResult == DialogResult.OK)
            {
                // The header is rebuilt here on the GUI thread; worker2 then refills the rows for
                // the new columns, and its completion handler re-enables the control and hides the
                // bar.
                lvResults.updateListViewColumns(allColumns, displayedIndexes);
                backgroundWorker2.RunWorkerAsync();
                this.Enabled = false;
                toolStripProgressBar1.Visible = true;
            }
        }

        // handler when search control is expanded
        private void tsbSearchOptions_Click(object sender, EventArgs e)
        {
            // Shared by the toolbar button and the menu item. It reads only the button's state and
            // sets both, so the two stay in step whichever one is clicked.
            if (tsbSearchOptions.Checked)
            {
                splitContainer1.Panel1Collapsed = true;
                tsbSearchOptions.Checked = false;
                tsmiSearchOptions.Checked = false;
            }
            else
            {
                splitContainer1.Panel1Collapsed = false;
                tsbSearchOptions.Checked = true;
                tsmiSearchOptions.Checked = true;
            }
        }
        // handler when search control is collapsed
        private void btnX_Click(object sender, EventArgs e)
        {
            // Collapses the pane and clears both check marks, so the next toggle expands it again.
            splitContainer1.Panel1Collapsed = true;
            tsbSearchOptions.Checked = false;
            tsmiSearchOptions.Checked = false;
        }

        // this method gives the flat style -> highlighted nice box around the cross
        private void btnX_MouseEnter(object sender, EventArgs e)
        {
            btnX.FlatStyle = FlatStyle.Standard;
        }

        // this method gives the flat style -> no box around the cross
        private void btnX_MouseLeave(object sender, EventArgs e)
        {
            btnX.FlatStyle = FlatStyle.Flat;
        }

        // This method ensures that selecting the browse entry doesn't leave it displayed
        // as the search folder
        private void cmbSearchFolder_SelectedIndexChanged(object sender, EventArgs e)
        {
            // While the list is still dropped down, SelectionChangeCommitted has yet to handle the
            // browse entry (Mono raises this event first); with no entry selected there is none.
            if (strBrowse.Equals(cmbSearchFolder.SelectedItem) && !cmbSearchFolder.DroppedDown)
            {
                // prevDisplayedText was saved when the list opened, so this puts back the folder
                // that was shown before the browse entry was picked.
                cmbSearchFolder.SelectedItem = prevDisplayedText;
            }
        }

        // Event Handler
        private void cmbSearchFolder_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // The list is rebuilt from MRUList first, which drops any entry that an earlier
            // special choice inserted at the top without a search, and then the choice is selected
            // again.
            String selected = (String)cmbSearchFolder.SelectedItem;
            cmbSearchFolder.Items.Clear();
            cmbSearchFolder.Items.AddRange(MRUList.ToArray());
            cmbSearchFolder.SelectedItem = selected;
            // A recent path falls through every branch and only updates prevDisplayedText; each
            // fixed entry instead puts a folder at the top of the list and selects it.
            if (selected.Equals(strBrowse))
            {
                if (folderBrowserDialog1.ShowDialog() == DialogResult.OK)
                {
                    String folderSelected = folderBrowserDialog1.SelectedPath;
                    // For an automatic view the chosen folder is replaced by the view's root
                    // before it is inserted.
                    if (ccSearch.isInsideAutomaticView(folderSelected))
                    {
                        folderSelected = ccSearch.getViewRoot(folderSelected);
                    }
                    cmbSearchFolder.Items.Insert(0, folderSelected);
                    cmbSearchFolder.SelectedIndex = 0;
                }
                else
                {
                    // Cancelling the dialog restores the text that was shown before the list
                    // opened.
                    cmbSearchFolder.Text = prevDisplayedText;
                }
            }
            else if (selected.Equals(strCurrentProject))
            {
                try
                {
                    // If GetService returns null, the dte.Solution access throws
                    // NullReferenceException, which is caught below, and the fixed entry stays
                    // selected.
                    EnvDTE.DTE dte = (EnvDTE.DTE)this.GetService(typeof(EnvDTE.DTE));
                    System.Array solutionProjects = (System.Array)(dte.ActiveSolutionProjects);
                    String activeProjectFolder = "";
                    // Only the first active project is used; with no open solution or no active
                    // project, the empty default is inserted in place of a folder.
                    if (dte.Solution != null && dte.Solution.Count > 0 && solutionProjects != null && solutionProjects.Length > 0)
                    {
                        EnvDTE.Project project = (EnvDTE.Project)solutionProjects.GetValue(0);
                        String projectFile = project.FullName;
                        // The project folder is the parent of the project file's full path.
                        DirectoryInfo dirInfo = Directory.GetParent(projectFile);
                        activeProjectFolder = dirInfo.FullName;
                        if (ccSearch.isInsideAutomaticView(activeProjectFolder))
                        {
                            activeProjectFolder = ccSearch.getViewRoot(activeProjectFolder);
                        }
                    }
                    cmbSearchFolder.Items.Insert(0, activeProjectFolder);
                    cmbSearchFolder.SelectedIndex = 0;
                    // Under Mono the text stays when the entry chosen was already the first one
                    cmbSearchFolder.Text = activeProjectFolder;
                }
                catch (NullReferenceException)
                {
                    //No exception handling required here
                }
                catch (Exception)
                {
                    //ignore exceptions
                }
            }
            else if (selected.Equals(strCurrentSolution))
            {
                try
                {
                    EnvDTE.DTE dte = (EnvDTE.DTE)this.GetService(typeof(EnvDTE.DTE));
                    String activeSolutionFolder = "";
                    if (dte.Solution != null && dte.Solution.Count > 0)
                    {
                        // The solution folder is the parent of the solution file, mapped to the
                        // view root for an automatic view, as for projects.
                        String solutionFile = dte.Solution.FullName;
                        DirectoryInfo dirInfo = Directory.GetParent(solutionFile);
                        activeSolutionFolder = dirInfo.FullName;
                        if (ccSearch.isInsideAutomaticView(activeSolutionFolder))
                        {
                            activeSolutionFolder = ccSearch.getViewRoot(activeSolutionFolder);
                        }
                    }
                    cmbSearchFolder.Items.Insert(0, activeSolutionFolder);
                    cmbSearchFolder.SelectedIndex = 0;
                }
                catch (NullReferenceException)
                {
                    //No exception handling required here
                }
                catch (Exception)
                {
                    //ignore exceptions
                }
            }
            else if (selected.Equals(strCurrentView))
            {
                try
                {
                    EnvDTE.DTE dte = (EnvDTE.DTE)this.GetService(typeof(EnvDTE.DTE));
                    String activeViewFolder = "";
                    if (dte.Solution != null && dte.Solution.Count > 0)
                    {
                        String solutionFile = dte.Solution.FullName;
                        DirectoryInfo dirInfo = Directory.GetParent(solutionFile);
                        // Current view always uses the view root of the solution folder, whatever
                        // the view type.
                        activeViewFolder = ccSearch.getViewRoot(dirInfo.FullName);
                    }
                    cmbSearchFolder.Items.Insert(0, activeViewFolder);
                    cmbSearchFolder.SelectedIndex = 0;
                }
                catch (NullReferenceException)
                {
                    //No exception handling required here
                }
                catch (Exception)
                {
                    //ignore exceptions
                }
            }
            // Recorded last, after any insert or restore, so that the next cancelled browse
            // returns to this text.
            prevDisplayedText = cmbSearchFolder.Text;
        }

        // this method ensures the dropdown list is refreshed and dynamically updated
        private void cmbSearchFolder_DropDown(object sender, EventArgs e)
        {
            // Saves the text before the list opens, then rebuilds the items from MRUList so that
            // searches made since the last opening appear, keeping the current selection.
            prevDisplayedText = cmbSearchFolder.Text;
            String selected = (String)cmbSearchFolder.SelectedItem;
            cmbSearchFolder.Items.Clear();
            cmbSearchFolder.Items.AddRange(MRUList.ToArray());
            cmbSearchFolder.SelectedItem = selected;
        }

        //Go button should be triggered when user presses enter in the text box, similar to any search
        //engine web page.
        private void cmbSearchFolder_KeyDown(object sender, KeyEventArgs e)
        {
            // The Go button's enabled state gates Enter too, so an empty combo, which disables Go,
            // does not start a search.
            if ((e.KeyCode == Keys.Enter) && btnGo.Enabled)
            {
                btnGo.PerformClick();
            }
        }

        // The handler for the ColumnReordered Event. Get the old Displayed Index and the new Display
        // index, and do the swap
        private void lvResults_ColumnReordered(object sender, ColumnReorderedEventArgs e)
        {
            // The list's own column move is always cancelled; a valid drag is applied instead as a
            // swap in displayedIndexes followed by a header rebuild.
            e.Cancel = true;
            // disable reordering of the Name column
            if (e.OldDisplayIndex == 0 || e.NewDisplayIndex == 0)
            {
                // Display position 0 holds the name column and can neither be moved nor be
                // displaced.
                return;
            }

            try
            {
                // This is a swap, not a move: with displayedIndexes [0,1,2,4], dragging position 1
                // to position 3 gives [0,4,2,1], and position 2 stays in place.
                int tmp = (int)displayedIndexes[e.OldDisplayIndex];
                displayedIndexes[e.OldDisplayIndex] = displayedIndexes[e.NewDisplayIndex];
                displayedIndexes[e.NewDisplayIndex] = tmp;
                lvResults.updateListViewColumns(allColumns, displayedIndexes);
                // Rows are rebuilt only when there are results; an empty list needs only the new
                // header.
                if (lvResults.Items != null && lvResults.Items.Count > 0)
                {
                    backgroundWorker2.RunWorkerAsync();
                    this.Enabled = false;
                    toolStripProgressBar1.Visible = true;
                }
            }
            catch (NullReferenceException)
            {
                // No exception handling required here
            }
            catch (Exception)
            {
                //ignore exceptions - so that we won't crash in the middle of a perfectly normal search!
            }
        }

        private void lvResults_MouseLeave(object sender, System.EventArgs e)
        {
            // Leaving the list puts back the view menu, so the item menu from the last right-click
            // is not left attached.
            lvResults.ContextMenuStrip = contextMenuStrip2;
        }

        private void lvResults_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Only the right button changes the menu: the item menu when at least one item is
            // selected, the view menu otherwise.
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                try
                {
                    System.Windows.Forms.ListView.SelectedListViewItemCollection selectedItems = lvResults.SelectedItems;

                    if (selectedItems == null ||selectedItems.Count <= 0)
                    {
                        lvResults.ContextMenuStrip = contextMenuStrip2;
                        return;
                    }
                    else
                    {
                        lvResults.ContextMenuStrip = contextMenuStrip1;
                        return;
                    }
                }                
                catch (Exception)
                {
                    //ignore exceptions - so that we won't crash in the middle of a perfectly normal search!
                }

            }
        }

      
        /// <summary>
        /// Sets, from the current selection, which toolbar buttons are enabled and which item-menu
        /// entries are visible, then attaches the matching menu. The cases are tried in order:
        /// empty selection, working-disconnected view, a single item, several items.
        /// </summary>
        private void lvResults_ItemSelectionChanged(object sender, System.Windows.Forms.ListViewItemSelectionChangedEventArgs e)
        {

            // Make the buttons disabled if there are no items
            // Make the buttons disabled if at least one of the items selected
            // is not in a snapshot view
            System.Windows.Forms.ListView.SelectedListViewItemCollection selectedItems = lvResults.SelectedItems;

            if (selectedItems == null || selectedItems.Count <= 0)
            {
                tsbAddToSC.Enabled = false;
                tsbCheckIn.Enabled = false;
                tsbCheckOut.Enabled = false;
                tsbUndoCO.Enabled = false;
                tsbReserve.Enabled = false;
                tsbUnreserve.Enabled = false;
                tsbHistory.Enabled = false;
                tsbCompare.Enabled = false;
                tsbVTree.Enabled = false;
                tsbProperties.Enabled = false;
                lvResults.ContextMenuStrip = contextMenuStrip2;
            }
            else
            {
                try
                {
                    // at least one item has been selected
                    // Check for working disconnected view
                    if (selectedItems.Count >= 1 && ccSearch.isWorkingDisconnected())
                    {
                        // This is a working disconnected view..disable the events
                        tsmiAddToSC.Visible = false;
                        // In a working-disconnected view every action is hidden or disabled; only
                        // the two copy entries stay visible in the item menu.
                        toolStripSeparator3.Visible = false;
                        tsmiCheckIn.Visible = false;
                        tsmiCheckOut.Visible = false;
                        tsmiUndoCO.Visible = false;
                        tsmiUndoHJ.Visible = false;
                        tsmiReserve.Visible = false;
                        tsmiUnreserve.Visible = false;
                        toolStripSeparator4.Visible = false;
                        tsmiHistory.Visible = false;
                        tsmiCompare.Visible = false;
                        tsmiVTree.Visible = false;
                        toolStripSeparator5.Visible = false;

                        tsbAddToSC.Enabled = false;
                        tsbCheckIn.Enabled = false;
                        tsbCheckOut.Enabled = false;
                        tsbUndoCO.Enabled = false;
                        tsbReserve.Enabled = false;
                        tsbUnreserve.Enabled = false;
                        tsbHistory.Enabled = false;
                        tsbCompare.Enabled = false;
                        tsbVTree.Enabled = false;
                        tsbProperties.Enabled = false;
                        lvResults.ContextMenuStrip = contextMenuStrip1;
                    }
                    else
                    {
                        // single select

                        if (selectedItems.Count == 1)
                        {
                            // isReserved starts false because it is only queried for items in LAN
                            // views.
                            Boolean isCheckedOut, isHijacked, isElement;
                            Boolean isReserved = false;
                            int errCode;
                            VSI_VIEW_TYPE viewType;

                            // The loop body runs once here, since exactly one item is selected;
                            // the item's Tag holds its cache element.
                            foreach (ListViewItem li in selectedItems)
                            {
                                // only one item  - pick up the first one
                                CcVsiInterfaces.Interop.CcCacheElem element = (CcVsiInterfaces.Interop.CcCacheElem)li.Tag;
                                element.IsCheckedOut(out isCheckedOut, out errCode);
                                element.IsHijacked(out isHijacked, out errCode);
                                element.IsElement(out isElement, out errCode);
                                element.GetViewType(out viewType, out errCode);

                                // The branches are tried in priority order: checked out, then
                                // hijacked, then not an element (view private).
                                if (isCheckedOut)
                                {
                                    // when we co an item in the wan view, there is no
                                    // keyword called "reserve"
                                    tsmiAddToSC.Visible = false;
                                    toolStripSeparator3.Visible = false;
                                    tsmiCheckIn.Visible = true;
                                    tsmiCheckOut.Visible = false;
                                    tsmiUndoCO.Visible = true;
                                    tsmiUndoHJ.Visible = false;
                                    tsmiReserve.Visible = false;
                                    tsmiUnreserve.Visible = false;
                                    toolStripSeparator4.Visible = true;
                                    tsmiHistory.Visible = true;
                                    tsmiCompare.Visible = true;
                                    tsmiVTree.Visible = true;
                                    toolStripSeparator5.Visible = true;

                                    tsbAddToSC.Enabled = false;
                                    tsbCheckIn.Enabled = true;
                                    tsbCheckOut.Enabled = false;
                                    tsbUndoCO.Enabled = true;
                                    tsbReserve.Enabled = false;
                                    tsbUnreserve.Enabled = false;
                                    tsbHistory.Enabled = true;
                                    tsbCompare.Enabled = true;
                                    tsbVTree.Enabled = true;
                                    tsbProperties.Enabled = true;

                                  
                                    // Reserve and Unreserve exist only for LAN views, and exactly
                                    // one of them is shown: Unreserve for a reserved checkout,
                                    // Reserve otherwise. In a WAN view both stay hidden.
                                    if (!ccSearch.isWanView(viewType))
                                    {
                                        // item  selected belongs to a LAN view, we need to show/hide the correct reserve 
                                        // command

                                        element.IsReserved(out isReserved, out errCode);
                                        if (isReserved)
                                        {
                                            tsmiUnreserve.Visible = true;
                                            tsbUnreserve.Enabled = true;
                                        }
                                        else
                                        {
                                            tsmiReserve.Visible = true;
                                            tsbReserve.Enabled = true;
                                        }
                                    }
                                }
                                else if (isHijacked)
                                {
                                    tsmiAddToSC.Visible = false;
                                    toolStripSeparator3.Visible = false;
                                    tsmiCheckIn.Visible = false;
                                    tsmiCheckOut.Visible = true;
                                    tsmiUndoCO.Visible = false;
                                    tsmiUndoHJ.Visible = true;
                                    tsmiReserve.Visible = false;
                                    tsmiUnreserve.Visible = false;
                                    toolStripSeparator4.Visible = true;
                                    tsmiHistory.Visible = true;
                                    // Compare on a hijacked file is offered only in a WAN view or
                                    // when the CTE preference is set; the menu entry and the
                                    // button follow the same test.
                                    if (ccSearch.isWanView(viewType) || ccSearch.isUseCTEPreferenceSet())
                                    {
                                        tsmiCompare.Visible = true;
                                    }
                                    else
                                    {
                                        tsmiCompare.Visible = false;
                                    }
                                    tsmiVTree.Visible = true;
                                    toolStripSeparator5.Visible = true;

                                    tsbAddToSC.Enabled = false;
                                    tsbCheckIn.Enabled = false;
                                    tsbCheckOut.Enabled = true;
                                    tsbUndoCO.Enabled = false;
                                    tsbReserve.Enabled = false;
                                    tsbUnreserve.Enabled = false;
                                    tsbHistory.Enabled = true;
                                    if (ccSearch.isWanView(viewType) || ccSearch.isUseCTEPreferenceSet())
                                    {
                                        tsbCompare.Enabled = true;
                                    }
                                    else
                                    {
                                        tsbCompare.Enabled = false;
                                    }
                                    tsbVTree.Enabled = true;
                                    tsbProperties.Enabled = true;
                                }
                                else if (!isElement)
                                {
                                    // A view-private item offers only Add to Source Control, plus
                                    // the copy entries.
                                    tsmiAddToSC.Visible = true;
                                    toolStripSeparator3.Visible = true;
                                    tsmiCheckIn.Visible = false;
                                    tsmiCheckOut.Visible = false;
                                    tsmiUndoCO.Visible = false;
                                    tsmiUndoHJ.Visible = false;
                                    tsmiReserve.Visible = false;
                                    tsmiUnreserve.Visible = false;
                                    toolStripSeparator4.Visible = false;
                                    tsmiHistory.Visible = false;
                                    tsmiCompare.Visible = false;
                                    tsmiVTree.Visible = false;
                                    toolStripSeparator5.Visible = false;

                                    tsbAddToSC.Enabled = true;
                                    tsbCheckIn.Enabled = false;
                                    tsbCheckOut.Enabled = false;
                                    tsbUndoCO.Enabled = false;
                                    tsbReserve.Enabled = false;
                                    tsbUnreserve.Enabled = false;
                                    tsbHistory.Enabled = false;
                                    tsbCompare.Enabled = false;
                                    tsbVTree.Enabled = false;
                                    tsbProperties.Enabled = false;

                                }
                            }
                        }
                        else if (selectedItems.Count > 1)
                        {
                            // multiple items
                            tsmiAddToSC.Visible = false;
                            // For several items everything starts hidden and disabled, then each
                            // contain test below turns on the actions for one kind of item found
                            // in the selection; History, Compare, Version Tree and Properties stay
                            // off.
                            toolStripSeparator3.Visible = false;
                            tsmiCheckIn.Visible = false;
                            tsmiCheckOut.Visible = false;
                            tsmiUndoCO.Visible = false;
                            tsmiUndoHJ.Visible = false;
                            tsmiReserve.Visible = false;
                            tsmiUnreserve.Visible = false;
                            toolStripSeparator4.Visible = false;
                            tsmiHistory.Visible = false;
                            tsmiCompare.Visible = false;
                            tsmiVTree.Visible = false;
                            toolStripSeparator5.Visible = false;

                            tsbAddToSC.Enabled = false;
                            tsbCheckIn.Enabled = false;
                            tsbCheckOut.Enabled = false;
                            tsbUndoCO.Enabled = false;
                            tsbReserve.Enabled = false;
                            tsbUnreserve.Enabled = false;
                            tsbHistory.Enabled = false;
                            tsbCompare.Enabled = false;
                            tsbVTree.Enabled = false;
                            tsbProperties.Enabled = false;

                            // For a selection holding a reserved LAN checkout and a hijacked file,
                            // these tests together enable Check In, Undo Checkout, Unreserve,
                            // Check Out and Undo Hijack.
                            if (containCheckedOutElement())
                            {
                                tsmiCheckIn.Visible = true;
                                tsmiUndoCO.Visible = true;
                                toolStripSeparator4.Visible = true;

                                tsbCheckIn.Enabled = true;
                                tsbUndoCO.Enabled = true;
                            }

                            // The reserved and unreserved tests each add only their own action, so
                            // a selection with both kinds of checkout shows both Reserve and
                            // Unreserve.
                            if (containReservedCheckedOutElement())
                            {
                                tsmiCheckIn.Visible = true;
                                tsmiUndoCO.Visible = true;
                                tsmiUnreserve.Visible = true;
                                toolStripSeparator4.Visible = true;

                                tsbCheckIn.Enabled = true;
                                tsbUndoCO.Enabled = true;
                                tsbUnreserve.Enabled = true;
                            }

                            if (containUnreservedCheckedOutElement())
                            {
                                tsmiCheckIn.Visible = true;
                                tsmiUndoCO.Visible = true;
                                tsmiReserve.Visible = true;
                                toolStripSeparator4.Visible = true;

                                tsbCheckIn.Enabled = true;
                                tsbUndoCO.Enabled = true;
                                tsbReserve.Enabled = true;
                            }

                            // Undo Hijack has only a menu entry and no toolbar button, so only
                            // Check Out is enabled on the toolbar.
                            if (containHijackedElement())
                            {
                                tsmiCheckOut.Visible = true;
                                tsmiUndoHJ.Visible = true;
                                toolStripSeparator4.Visible = true;

                                tsbCheckOut.Enabled = true;
                            }
                            if (containViewPrivateElement())
                            {
                                tsmiAddToSC.Visible = true;
                                toolStripSeparator3.Visible = true;

                                tsbAddToSC.Enabled = true;
                            }
                        }
                    }
                    // Reached for every non-empty selection, so the item menu is attached even
                    // when all of its actions are hidden.
                    lvResults.ContextMenuStrip = contextMenuStrip1;
                }
                catch (Exception)
                {
                    //ignore exceptions - so that we won't crash in the middle of a perfectly normal search!
                }
            }
        }

        // helper method to check if a selected item is checked out
        private Boolean containCheckedOutElement()
        {
            // Returns true at the first checked-out item in the selection; an empty selection
            // returns false.
            System.Windows.Forms.ListView.SelectedListViewItemCollection selectedItems = lvResults.SelectedItems;
            foreach (ListViewItem li in selectedItems)
            {
                Boolean isCheckedOut = false;
                int errCode;
                CcVsiInterfaces.Interop.CcCacheElem element = (CcVsiInterfaces.Interop.CcCacheElem)li.Tag;
                element.IsCheckedOut(out isCheckedOut, out errCode);
                if (isCheckedOut)
                {
                    return true;
                }
            }
            return false;
        }

        // helper method to check if a selected checked out item in in a LAN view is reserved
        private Boolean containReservedCheckedOutElement()
        {
            // True for the first item that is checked out, reserved and in a LAN view; WAN
            // checkouts never count, matching the single-item rule.
            System.Windows.Forms.ListView.SelectedListViewItemCollection selectedItems = lvResults.SelectedItems;
            foreach (ListViewItem li in selectedItems)
            {
                Boolean isCheckedOut = false;
                Boolean isReserved = false;
                int errCode;
                VSI_VIEW_TYPE viewType;
                CcVsiInterfaces.Interop.CcCacheElem element = (CcVsiInterfaces.Interop.CcCacheElem)li.Tag;
                element.IsCheckedOut(out isCheckedOut, out errCode);
                element.IsReserved(out isReserved, out errCode);
                element.GetViewType(out viewType, out errCode);
                if (isCheckedOut)
                {
                    if (isReserved && !ccSearch.isWanView(viewType))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        // helper method to check if a selected check item in a LAN view is Unreadserved
        private Boolean containUnreservedCheckedOutElement()
        {
            // Same scan as the reserved test, but for a LAN checkout that is not reserved.
            System.Windows.Forms.ListView.SelectedListViewItemCollection selectedItems = lvResults.SelectedItems;
            foreach (ListViewItem li in selectedItems)
            {
                Boolean isCheckedOut = false;
                Boolean isReserved = false;
                int errCode;
                VSI_VIEW_TYPE viewType;
                CcVsiInterfaces.Interop.CcCacheElem element = (CcVsiInterfaces.Interop.CcCacheElem)li.Tag;
                element.IsCheckedOut(out isCheckedOut, out errCode);
                element.IsReserved(out isReserved, out errCode);
                element.GetViewType(out viewType, out errCode);
                if (isCheckedOut && !isReserved && !ccSearch.isWanView(viewType))
                {
                    return true;
                }
            }
            return false;
        }

        // helper method to check if selected item is hijacked
        private Boolean containHijackedElement()
        {
            // Returns true at the first hijacked item, and false if there is none or nothing is
            // selected.
            System.Windows.Forms.ListView.SelectedListViewItemCollection selectedItems = lvResults.SelectedItems;
            foreach (ListViewItem li in selectedItems)
            {
                Boolean isHijacked = false;
                int errCode;
                CcVsiInterfaces.Interop.CcCacheElem element = (CcVsiInterfaces.Interop.CcCacheElem)li.Tag;
                element.IsHijacked(out isHijacked, out errCode);
                if (isHijacked)
                {
                    return true;
                }
            }
            return false;
        }

        // helper method to check if a selected item is not an element (view private)
        private Boolean containViewPrivateElement()
        {
            // An item whose element query reports false counts as view private; returns true at
            // the first one.
            System.Windows.Forms.ListView.SelectedListViewItemCollection selectedItems = lvResults.SelectedItems;
            foreach (ListViewItem li in selectedItems)
            {
                Boolean isElement = false;
                int errCode;
                CcVsiInterfaces.Interop.CcCacheElem element = (CcVsiInterfaces.Interop.CcCacheElem)li.Tag;
                element.IsElement(out isElement, out errCode);
                if (!isElement)
                {
                    return true;
                }
            }
            return false;
        }

        // handler to address the "Add to Source Control" operation
        private void onAddToSC_Click(object sender, EventArgs e)
        {
            // Only selected items that are not elements are passed on, so a mixed selection sends
            // just the view-private ones; if none qualify, the operation gets an empty list.
            System.Windows.Forms.ListView.SelectedListViewItemCollection selectedItems = lvResults.SelectedItems;
            ArrayList items = new ArrayList();
            foreach (ListViewItem li in selectedItems)
            {
                CcVsiInterfaces.Interop.CcCacheElem element = (CcVsiInterfaces.Interop.CcCacheElem)li.Tag;
                Boolean isElement = false;
                int errCode;
                element.IsElement(out isElement, out errCode);
                if (!isElement)
                {
                    items.Add(li.Tag);
                }
            }
            CCOperation operation = new AddToSCOperation(items);
            operation.execute();
        }

        // handler to address the "CheckIn" operation
        private void onCheckIn_Click(object sender, EventArgs e)
        {
            // Filters the selection to checked-out items: with three selected and two checked out,
            // CheckInOperation receives those two.
            System.Windows.Forms.ListView.SelectedListViewItemCollection selectedItems = lvResults.SelectedItems;
            ArrayList items = new ArrayList();
            foreach (ListViewItem li in selectedItems)
            {
                CcVsiInterfaces.Interop.CcCacheElem element = (CcVsiInterfaces.Interop.CcCacheElem)li.Tag;
                Boolean isCheckedOut = false;
                int errCode;
                element.IsCheckedOut(out isCheckedOut, out errCode);
                if (isCheckedOut)
                {
                    items.Add(li.Tag);
                }
            }
            CCOperation operation = new CheckInOperation(items);
            operation.execute();
        }

        // handler to address the "CheckOut" operation
        private void onCheckOut_Click(object sender, EventArgs e)
        {
            // Only hijacked items are passed to CheckOutOperation, matching the enabling rule that
            // offers Check Out for hijacked items.
            System.Windows.Forms.ListView.SelectedListViewItemCollection selectedItems = lvResults.SelectedItems;
            ArrayList items = new ArrayList();
            foreach (ListViewItem li in selectedItems)
            {
                CcVsiInterfaces.Interop.CcCacheElem element = (CcVsiInterfaces.Interop.CcCacheElem)li.Tag;
                Boolean isHijacked = false;
                int errCode;
                element.IsHijacked(out isHijacked, out errCode);
                if (isHijacked)
                {
                    items.Add(li.Tag);
                }
            }
            CCOperation operation = new CheckOutOperation(items);
            operation.execute();
        }

        // handler to address the "Undo CheckOut"  operation
        private void onUndoCO_Click(object sender, EventArgs e)
        {
            // Same filter as Check In: only checked-out items reach the undo operation.
            System.Windows.Forms.ListView.SelectedListViewItemCollection selectedItems = lvResults.SelectedItems;
            ArrayList items = new ArrayList();
            foreach (ListViewItem li in selectedItems)
            {
                CcVsiInterfaces.Interop.CcCacheElem element = (CcVsiInterfaces.Interop.CcCacheElem)li.Tag;
                Boolean isCheckedOut = false;
                int errCode;
                element.IsCheckedOut(out isCheckedOut, out errCode);
                if (isCheckedOut)
                {
                    items.Add(li.Tag);
                }
            }
            CCOperation operation = new UndoCheckOutOperation(items);
            operation.execute();
        }

        // handler to address the "Undo Hijack" operation
        private void onUndoHJ_Click(object sender, EventArgs e)
        {
            // Only hijacked items reach the undo-hijack operation.
            System.Windows.Forms.ListView.SelectedListViewItemCollection selectedItems = lvResults.SelectedItems;
            ArrayList items = new ArrayList();
            foreach (ListViewItem li in selectedItems)
            {
                CcVsiInterfaces.Interop.CcCacheElem element = (CcVsiInterfaces.Interop.CcCacheElem)li.Tag;
                Boolean isHijacked = false;
                int errCode;
                element.IsHijacked(out isHijacked, out errCode);
                if (isHijacked)
                {
                    items.Add(li.Tag);
                }
            }
            CCOperation operation = new UndoHijackOperation(items);
            operation.execute();
        }

        //handler to address the "Reserve" operation
        private void onReserve_Click(object sender, EventArgs e)
        {
            // Unlike the other action handlers, this one wraps its work in a try that swallows any
            // exception.
            try
            {
                System.Windows.Forms.ListView.SelectedListViewItemCollection selectedItems = lvResults.SelectedItems;
                ArrayList items = new ArrayList();
                foreach (ListViewItem li in selectedItems)
                {
                    CcVsiInterfaces.Interop.CcCacheElem element = (CcVsiInterfaces.Interop.CcCacheElem)li.Tag;
                    Boolean isCheckedOut = false, isReserved = false;
                    int errCode;
                    element.IsCheckedOut(out isCheckedOut, out errCode);
                    element.IsReserved(out isReserved, out errCode);
                    // Only checkouts that are not yet reserved are passed on.
                    if (isCheckedOut && !isReserved)
                    {
                        items.Add(li.Tag);
                    }
                }
                CCOperation operation = new ReserveOperation(items);
                operation.execute();
            }
            catch (Exception)
            {
                //ignore exceptions - so that we won't crash in the middle of a perfectly normal search!
            }
        }

        // handler to address the "Unreserve" operation
        private void onUnreserve_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.ListView.SelectedListViewItemCollection selectedItems = lvResults.SelectedItems;
            ArrayList items = new ArrayList();
            foreach (ListViewItem li in selectedItems)
            {
                CcVsiInterfaces.Interop.CcCacheElem element = (CcVsiInterfaces.Interop.CcCacheElem)li.Tag;
                Boolean isCheckedOut = false, isReserved = false;
                int errCode;
                element.IsCheckedOut(out isCheckedOut, out errCode);
                element.IsReserved(out isReserved, out errCode);
                // Only checkouts that are already reserved are passed on.
                if (isCheckedOut)
                {
                    if (isReserved)
                    {
                        items.Add(li.Tag);
                    }
                }
            }
            CCOperation operation = new UnreserveOperation(items);
            operation.execute();
        }

        //handler to address the "History" operation
        private void onHistory_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.ListView.SelectedListViewItemCollection selectedItems = lvResults.SelectedItems;
            //last item, similar to ClearCase
            ListViewItem li = selectedItems[selectedItems.Count - 1];
            // Acts on the last selected item (with three selected, index 2); this operation takes
            // a single Tag rather than a list.
            CCOperation operation = new HistoryOperation(li.Tag);
            operation.execute();
        }

        // handler to address the "Compare" operation
        private void onCompare_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.ListView.SelectedListViewItemCollection selectedItems = lvResults.SelectedItems;
            //last item, similar to ClearCase
            ListViewItem li = selectedItems[selectedItems.Count - 1];
            // Same last-item choice as History.
            CCOperation operation = new CompareOperation(li.Tag);
            operation.execute();
        }

        // handler to address the "Version Tree" operation
        private void onVTree_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.ListView.SelectedListViewItemCollection selectedItems = lvResults.SelectedItems;
            //last item, similar to ClearCase
            ListViewItem li = selectedItems[selectedItems.Count - 1];
            CCOperation operation = new VersionTreeOperation(li.Tag);
            operation.execute();
        }

        // handler to address the "Properties" operation
        private void onProperties_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.ListView.SelectedListViewItemCollection selectedItems = lvResults.SelectedItems;
            //last item, similar to ClearCase
            ListViewItem li = selectedItems[selectedItems.Count - 1];
            CCOperation operation = new PropertiesOperation(li.Tag);
            operation.execute();
        }

        // handler to address the "Copy PN" operation
        private void onCopyPN_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.ListView.SelectedListViewItemCollection selectedItems = lvResults.SelectedItems;
            ArrayList items = new ArrayList();
            foreach (ListViewItem li in selectedItems)
            {
                // Both copy actions take every selected item, with no state filter.
                items.Add(li.Tag);
            }
            CCOperation operation = new CopyPathnameOperation(items);
            operation.execute();
        }

        // handler to address the "Copy" operation
        private void onCopy_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.ListView.SelectedListViewItemCollection selectedItems = lvResults.SelectedItems;
            ArrayList items = new ArrayList();
            foreach (ListViewItem li in selectedItems)
            {
                items.Add(li.Tag);
            }
            CCOperation operation = new CopyFileOperation(items);
            operation.execute();
        }

        // handler to address the "Leaf name" / "Full name" operation
        private void onLeafname_Click(object sender, EventArgs e)
        {
            // toggle
            if (!tsbLeafname.Checked)
            {
                // Toggles from the toolbar button's state, which this method and readUserSettings
                // keep equal to the list's mode; the shared menu item follows.
                lvResults.Leafname = true;
                tsbLeafname.Checked = true;
                tsmiLeafname.Checked = true;
            }
            else
            {
                lvResults.Leafname = false;
                tsbLeafname.Enabled = false;
                tsbLeafname.Checked = false;
                tsmiLeafname.Checked = false;
            }

            // The list is switched to the new mode above before worker2 rebuilds the rows; the
            // control stays disabled until that worker's completion handler re-enables it and
            // tsbLeafname.
            backgroundWorker2.RunWorkerAsync();
            toolStripProgressBar1.Visible = true;
            this.Enabled = false;


        }
        /*This method executes the search methods and redirects the results to lvResults ListView*/
        private void PerformSearch()
        {

            // Runs the search synchronously on the GUI thread, then hands the list refresh to
            // worker1; on success the worker's completion handler re-enables the control, and on
            // an exception the catch does.
            try
            {
                //Disable GUI elements while search is on
                this.Enabled = false;
                this.Cursor = Cursors.WaitCursor;
                toolStripProgressBar1.Visible = true;
                // Refresh paints the disabled state, the wait cursor and the bar before the
                // blocking search starts.
                this.Refresh();

                lvResults.unWatchAllItems(); // This is an optimization. We unWatch all the old elements
                //here before the new ones are populated. This is so that all the items in the old
                //list(if any) won't be unwatched unnecessarily when the new list is populated.
                // Clearing the list is NOT done here. It is done in the ccSearch just before the
                //results are returned, to avoid flickering of the ListView.

                //Execute search on the selected folder, with other users' items as always
                ccSearch.executeSearch(cmbSearchFolder.Text, getSearchType(), getFolderOptions(),
                    (int)CCSearch.VSI_SEARCH_ADVANCED.SEARCH_OTHER_USERS);

                //reset MRU list
                backgroundWorker1.RunWorkerAsync();
            }
            catch (Exception)
            {
                //ignore exceptions - so that we won't crash in the middle of a perfectly normal search!
                //The GUI is given back here, since the worker that would do it does not run
                toolStripProgressBar1.Visible = false;
                this.Cursor = Cursors.Default;
                this.Enabled = true;
            }
                
        }

        /// <summary>
        /// Runs on a worker thread. Invoke blocks it until the GUI thread has rebuilt the header
        /// and created the rows, and the recent-folder list is updated afterwards.
        /// </summary>
        private void backgroundWorker1_DoWork(Object sender, DoWorkEventArgs e)
        {
            // The list is changed on the GUI's thread: Mono's WinForms corrupts its heap when a
            // control is changed from another thread while the GUI's thread paints.
            Invoke((MethodInvoker)delegate
            {
                lvResults.updateListViewColumns(this.allColumns, this.displayedIndexes);
                lvResults.createListViewItems(allColumns, displayedIndexes);
            });
            // the user may have clicked go several times to refresh the search
            if (MRUList.Contains(cmbSearchFolder.Text))
            {
                MRUList.Remove(cmbSearchFolder.Text);
            }
            // The searched folder moves to the front; it is removed first, so it is never listed
            // twice.
            MRUList.Insert(0, cmbSearchFolder.Text);
            if (MRUList.Count > this.cmbSearchFolder.MaxDropDownItems)
            {
                // Count - 5 is the oldest path, just before the four fixed entries: if
                // MaxDropDownItems were 8, a ninth entry would remove index 4, leaving four paths
                // plus the fixed four.
                MRUList.RemoveAt(this.MRUList.Count - 5);
            }
        }

        /// <summary>
        /// Runs once worker1 finishes and gives the GUI back: bar hidden, default cursor, control
        /// enabled.
        /// </summary>
        private void backgroundWorker1_RunWorkerCompleted(Object sender,  RunWorkerCompletedEventArgs e)
        {
            toolStripProgressBar1.Visible = false;
            this.Cursor = Cursors.Default;
            this.Enabled = true;
        }

        private void backgroundWorker2_DoWork(Object sender, DoWorkEventArgs e)
        {
            // The rows are rebuilt on the GUI thread; the worker thread only waits for Invoke to
            // return.
            Invoke((MethodInvoker)delegate { lvResults.updateListViewItems(allColumns, displayedIndexes); });
        }

        private void backgroundWorker2_RunWorkerCompleted(Object sender, RunWorkerCompletedEventArgs e)
        {
            // This is where tsbLeafname is enabled again after a leaf-name toggle.
            tsbLeafname.Enabled = true;
            this.Enabled = true;
            toolStripProgressBar1.Visible = false;
            
        }


        /// <summary>
        /// Every text change starts a separate thread running WorkerThreadMethod, so the
        /// file-system and view queries on the typed path run off the GUI thread.
        /// </summary>
        private void cmbSearchFolder_TextChanged(object sender, System.EventArgs e)
        {
            ThreadStart starter = new ThreadStart(this.WorkerThreadMethod);
            Thread bgthread = new Thread(starter);
            bgthread.Start();
        }

        /// <summary>
        /// Sets three controls from the current text: Go needs non-empty text, the Hijacked box
        /// needs an existing path in a snapshot or WAN view, and the additional-folders group is
        /// disabled inside an automatic view.
        /// </summary>
        private void WorkerThreadMethod()
        {
            // enable/disable "Go" button based on contents of the cmbSearchFolder combo box
            if (cmbSearchFolder.Text == "")
            {
                btnGo.Enabled = false;
            }
            else
            {
                btnGo.Enabled = true;
            }

            // enable/disable "Hijacked" check box based on contents of the cmbSearchFolder combo box
            if (!Directory.Exists(cmbSearchFolder.Text) && !File.Exists(cmbSearchFolder.Text))
            {
                // A path that is neither a folder nor a file disables the box without calling the
                // view queries.
                cbHijackedFiles.Enabled = false;
            }
            else if (ccSearch.isInsideSnaphotView(cmbSearchFolder.Text) || ccSearch.isInsideWANView(cmbSearchFolder.Text))
            {
                cbHijackedFiles.Enabled = true;
            }
            else
            {
                cbHijackedFiles.Enabled = false;
            }

            // enable/disable "Search Options" group box based on user's current working view
            if (ccSearch.isInsideAutomaticView(cmbSearchFolder.Text))
            {
                gbAdditionalFolders.Enabled = false;
            }
            else
            {
                gbAdditionalFolders.Enabled = true;
            }
        }

        /// <summary>
        /// Recomputed on each paint, so the combo fills the gap between the label and Go after a
        /// resize.
        /// </summary>
        private void CCSearchToolGUI_Paint(object sender, PaintEventArgs e)
        {
            //Positioning the combo box between the label and the Go button, so that the GUI doesn't look weird when the
            // combo box has to be resized
            cmbSearchFolder.Left = lblSearchFolder.Right + lblSearchFolder.Margin.Right + cmbSearchFolder.Margin.Left;
            // With the label's right edge at 90, all margins at 3 and Go's left edge at 400, the
            // combo gets Left 96 and Width 400 - 96 - 3 - 3 = 298.
            cmbSearchFolder.Width = btnGo.Left - cmbSearchFolder.Left - btnGo.Margin.Left - cmbSearchFolder.Margin.Right;
        }

        #endregion

        // custom renderers for the toolstrip
        internal class CCSearchToolStripRenderer : ToolStripProfessionalRenderer
        {
            public CCSearchToolStripRenderer()
                : base()
            {
            }
            /// <summary>
            /// Lets the base class paint first, then covers the whole strip with a top-to-bottom
            /// gradient from ControlLightLight to ControlDark.
            /// </summary>
            protected override void
              OnRenderToolStripBackground(ToolStripRenderEventArgs e)
            {
                base.OnRenderToolStripBackground(e);
                Graphics g = e.Graphics;
                Rectangle r = new Rectangle(Point.Empty, e.ToolStrip.Size);
                Color c1 = Color.FromKnownColor(KnownColor.ControlLightLight);
                Color c2 = Color.FromKnownColor(KnownColor.ControlDark);
                using (Brush b = new System.Drawing.Drawing2D.
                  LinearGradientBrush(r, c1, c2,
                    System.Drawing.Drawing2D.LinearGradientMode.Vertical))
                {
                    g.FillRectangle(b, r);
                }
            }
            protected override void
              OnRenderButtonBackground(ToolStripItemRenderEventArgs e)
            {
                ToolStripButton b = e.Item as ToolStripButton;
                              
                // A background is drawn only for a pressed, checked or hovered button; otherwise
                // nothing is drawn and the strip's gradient shows through.
                if (b.Pressed || b.Checked || b.Selected)
                {
                    Graphics g = e.Graphics;
                    Rectangle r = new Rectangle(Point.Empty, e.Item.Size);
                    using (Brush fill = new SolidBrush(
                          Color.FromKnownColor(KnownColor.GradientInactiveCaption)))
                    {
                        g.FillRectangle(fill, r);
                    }
                    // Width - 1 and Height - 1 keep the one-pixel border inside the item, since
                    // DrawRectangle covers one pixel past the given size.
                    g.DrawRectangle(SystemPens.Highlight,
                        r.X, r.Y, r.Width - 1, r.Height - 1);
                }
            }
            protected override void
              OnRenderSeparator(ToolStripSeparatorRenderEventArgs e)
            {
                Graphics g = e.Graphics;
                Rectangle r = new Rectangle(System.Drawing.Point.Empty,
                  e.Item.Size);
                // A vertical line inset 6 pixels at top and bottom: on a 25-pixel separator it
                // runs from y 6 to y 19.
                g.DrawLine(SystemPens.ControlDark, r.X, r.Y + 6, r.X, r.Height - 6);
            }
        }

        /// <summary>
        /// Renderer shared by both context menus.
        /// </summary>
        internal class CCContextMenuRenderer : ToolStripProfessionalRenderer
        {
            public CCContextMenuRenderer()
                : base()
            {
            }
            protected override void
              OnRenderImageMargin(ToolStripRenderEventArgs e)
            {
                // The base margin is drawn first, then a left-to-right gradient is laid over the
                // image margin.
                base.OnRenderImageMargin(e);
                Graphics g = e.Graphics;
                Rectangle r = new Rectangle(Point.Empty, e.AffectedBounds.Size);
                Color c1 = Color.FromKnownColor(KnownColor.ControlLightLight);
                Color c2 = Color.FromKnownColor(KnownColor.ControlDark);
                using (Brush b = new System.Drawing.Drawing2D.
                  LinearGradientBrush(r, c1, c2,
                    System.Drawing.Drawing2D.LinearGradientMode.Horizontal))
                {
                    g.FillRectangle(b, r);
                }
            }
            protected override void OnRenderItemCheck(ToolStripItemImageRenderEventArgs e)
            {
                // Every checked item gets the same pressed check box, drawn at the top-left corner
                // of its image rectangle.
                CheckBoxRenderer.DrawCheckBox(e.Graphics,
                    e.ImageRectangle.Location,
                    System.Windows.Forms.VisualStyles.CheckBoxState.CheckedPressed);
            }
            protected override void
              OnRenderMenuItemBackground(ToolStripItemRenderEventArgs e)
            {
                // Only the hovered item is highlighted, inset 2 pixels on each side, with the same
                // one-pixel border adjustment as the toolbar buttons.
                if (e.Item.Selected)
                {
                    Graphics g = e.Graphics;
                    Rectangle r = new Rectangle(Point.Empty, e.Item.Size);
                    using (Brush fill = new SolidBrush(
                          Color.FromKnownColor(KnownColor.GradientInactiveCaption)))
                    {
                        g.FillRectangle(fill, r.X + 2, r.Y, r.Width - 4, r.Height);
                    }
                    g.DrawRectangle(SystemPens.Highlight,
                        r.X + 2, r.Y, r.Width - 4, r.Height - 1);
                }
            }
            protected override void
              OnRenderSeparator(ToolStripSeparatorRenderEventArgs e)
            {
                Graphics g = e.Graphics;
                Rectangle r = new Rectangle(System.Drawing.Point.Empty, e.Item.Size);
                // The line runs from 34 pixels in to the item's right edge, leaving the image
                // margin clear.
                g.DrawLine(SystemPens.ControlDark, r.X + 34, r.Y, r.Width, r.Y);
            }
            protected override void
              OnRenderToolStripBorder(ToolStripRenderEventArgs e)
            {
                Graphics g = e.Graphics;
                Rectangle r = new Rectangle(Point.Empty, e.AffectedBounds.Size);
                // The base border is not drawn; a one-pixel ControlDark frame is drawn in its
                // place.
                g.DrawRectangle(SystemPens.ControlDark,
                  r.X, r.Y, r.Width - 1, r.Height - 1);
            }
        }
    }
}
