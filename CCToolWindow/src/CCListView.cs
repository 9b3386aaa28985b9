/*
 * Shows the elements of the shared service's cache element list as rows of a details-mode
 * ListView, one row per element and one cell per displayed column. The constructor registers a
 * single state-change listener with the cache and stores its cookie in the service.
 * createListViewItems then builds rows, tags each with its element, and watches each under a
 * per-row cookie from getWatchCookie. updateListViewItems rewrites those rows in place by
 * position. Column clicks sort the rows and write the sorted element order back to the service,
 * which keeps rows and list aligned. Column widths are kept per all-columns index, so a column
 * hidden and shown again keeps its width.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;
using System.Runtime.InteropServices;
using CcVsiInterfaces.Interop;
using CcVsiSearchDefs.Interop;
using System.Resources;
using System.IO;
using System.Collections.Generic;
using System.Text;

namespace CCToolWindow
{
    /// <summary>
    /// A row's Tag holds its CcCacheElem, and row order must match the service's CacheElemList
    /// order, because updateListViewItems pairs them by position.
    /// </summary>
    public class CCListView : ListView
    {
        #region Fields

        #region Public Enum

        /// <summary>
        /// Indexes into the allColumns array; displayedIndexes holds these values, and the switch
        /// in create and update maps each one to a cell of the row.
        /// </summary>
        public const int PATHNAME = 0;
        public const int KIND = 1;
        public const int STATE = 2;
        public const int ACTIVITY = 3;
        public const int VIEWTAG = 4;
        public const int COTIME = 5;
        public const int PREDECESSOR = 6;
        public const int COCOMMENT = 7;
        public const int MASTERREPLICA = 8;
        public const int COUSER = 9;

        /// <summary>
        /// The listener registered with the cache; it is handed the same column lists each time
        /// rows are created or updated.
        /// </summary>
        private ListViewStateChangeEvents stateChangeEvents;

        #endregion Public Enum

        #region Private Member Variables

        public const int DEFAULT_COLUMN_WIDTH = 120;

        /// <summary>
        /// Every column name, indexed by the constants above.
        /// </summary>
        private string[] aColumns;
        /// <summary>
        /// One width per entry of allColumns, not per visible column, so a column that is hidden
        /// keeps its last width for when it is shown again.
        /// </summary>
        private int[] columnWidths;
        /// <summary>
        /// For each visible column position, its index into allColumns; the width handler uses it
        /// to map a position back to a slot in columnWidths.
        /// </summary>
        private ArrayList dIndexes;
        private ImageList iconImageList;
        /// <summary>
        /// Rows in the order they were first given a cookie; a row's cookie is its position here
        /// plus one, and only unWatchAllItems empties it.
        /// </summary>
        private ArrayList watchedItems = new ArrayList();

        private IContainer components;
        /// <summary>
        /// When true, the path column shows only the text after the last separator.
        /// </summary>
        private bool isLeafname = false;
        /// <summary>
        /// Direction of the current sort; it only matters when the same column is clicked twice in
        /// a row.
        /// </summary>
        private bool isAscending;
        /// <summary>
        /// Column of the last sort click, or -1 when none, so the next click on any column sorts
        /// ascending.
        /// </summary>
        private int prevClickedColumn;

        #region Column String Resources

        /// <summary>
        /// Localized labels for the Kind and State cells, loaded by the constructor.
        /// </summary>
        private string strDirElement;
        private string strFileElement;
        private string strCheckedOut;
        private string strReserved;
        private string strUnreserved;
        private string strViewPrivateDir;
        private string strViewPrivateFile;
        private string strViewPrivateState;
        private string strHijacked;

        #endregion Column String Resources

        #endregion Private Member Variables

        #endregion Fields

        #region Event Handlers

        #region Exposed Prperties

        /// <summary>
        /// Read only while rows are built or updated, so a change shows in existing rows only after
        /// the next create or update.
        /// </summary>
        public bool Leafname
        {
            set
            {
                isLeafname = value;
            }
            get
            {
                return isLeafname;
            }
        }

        #endregion Exposed Properties

        #endregion Event Handlers

        #region Constructors

        /// <summary>
        /// Stores the column lists as given; colWidths needs at least allColumns.Length entries, or
        /// the copy below throws.
        /// </summary>
        public CCListView(string[] allColumns, ArrayList displayIndexes, int[] colWidths)
        {
            InitializeComponent();

            // Cache the list of all column names
            aColumns = allColumns;
            // Cache the list of displayed indexes ie. which columns are to be displayed
            dIndexes = displayIndexes;

            #region Watch Cache

            // One listener is registered for the whole list; rows are watched later, one by one,
            // against the cookie it returns.
            CCServices ccService = CCServices.GetClearCaseServices;
            ICcCache cache = ccService.GetCTCache;
            // The event flags are ORed into one mask, so the listener hears each of these five
            // kinds of change.
            uint vsiFlags = 0;

            // For these StateChangeEvents we want to listen to
            vsiFlags |= (uint)ccFlags.VSI_EV_CCFILE;
            vsiFlags |= (uint)ccFlags.VSI_EV_UCMFILE;
            vsiFlags |= (uint)ccFlags.VSI_EV_SNAPSHOTMOD;
            vsiFlags |= (uint)ccFlags.VSI_EV_INDIRECTMOD;
            vsiFlags |= (uint)ccFlags.VSI_EV_DIRECTMOD;

            // The listener is given this list.
            stateChangeEvents = new ListViewStateChangeEvents(this);

            uint cookie;
            cache.RegisterListener(stateChangeEvents, vsiFlags, out cookie);
            // Save the listener cookie so that we can unwatch the cache elements at appropriate time
            ccService.ListenerCookie = cookie;

            #endregion Watch Cache

            // Nothing is sorted yet; -1 matches no column, so the first click sorts ascending.
            isAscending = false;
            prevClickedColumn = -1;

            // Visible columns are added in displayIndexes order, and this order decides which
            // sub-item each column shows.
            foreach (int index in displayIndexes)
            {
                Columns.Add(allColumns[index]);
            }

            // The widths are copied before they are applied: setting a column's width can raise
            // ColumnWidthChanged, whose handler records the width in columnWidths.
            columnWidths = new int[allColumns.Length];
            for (int i = 0; i < allColumns.Length; i++)
            {
                columnWidths[i] = colWidths[i];
            }

            // Each visible column takes the width at its own position in colWidths.
            for (int index = 0; index < Columns.Count; index++)
            {
                Columns[index].Width = colWidths[index];
            }

            // Labels are looked up by key in the assembly's string table; GetString returns null
            // for a missing key, and that label then shows empty.
            ResourceManager rm = new System.Resources.ResourceManager("CCToolWindow.Resources.CCToolWindowStrings", this.GetType().Assembly);

            strDirElement = rm.GetString("CCS_DIRECTORY_ELEMENT_KIND");
            strFileElement = rm.GetString("CCS_FILE_ELMENT_KIND");
            strCheckedOut = rm.GetString("CCS_CHECKEDOUT_STATE");
            strReserved = rm.GetString("CCS_RESERVED_STATE");
            strUnreserved = rm.GetString("CCS_UNRESERVED_STATE");
            strViewPrivateDir = rm.GetString("CCS_VIEWPRIVATE_DIRECTORY");
            strViewPrivateFile = rm.GetString("CCS_VIEWPRIVATE_FILE");
            strViewPrivateState = rm.GetString("CCS_VIEWPRIVATE_STATE");
            strHijacked = rm.GetString("CCS_HIJACKED_STATE");
        }

        /// <summary>
        /// Sets up a 16x16 icon list that gets one image per row, in row order, and hooks the width
        /// and sort handlers.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.iconImageList = new System.Windows.Forms.ImageList(components);
            this.SuspendLayout();
            // 
            // iconImageList
            // 
            this.iconImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.iconImageList.ImageSize = new System.Drawing.Size(16, 16);
            this.iconImageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // CCListView
            // 
            this.AllowColumnReorder = true;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Dock = DockStyle.Fill;
            this.FullRowSelect = true;
            this.GridLines = true;
            this.HideSelection = false;
            this.Name = "lvResults";
            this.ShowItemToolTips = true;
            this.SmallImageList = this.iconImageList;
            this.UseCompatibleStateImageBehavior = false;
            this.View = System.Windows.Forms.View.Details;
            this.ColumnWidthChanged += new System.Windows.Forms.ColumnWidthChangedEventHandler(this.CCListView_ColumnWidthChanged);
            this.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.CCListView_ColumnClick);
            this.ResumeLayout(false);
        }
        #endregion Constructors

        #region Public Methods

        #region ListView Methods

        /// <summary>
        /// Rebuilds only the header from displayedIndexes, taking each width from columnWidths by
        /// all-columns index, so a column reappears at the width last set on it. Rows keep their
        /// old cell order until createListViewItems or updateListViewItems runs; any exception is
        /// caught and ends the loop, leaving the columns added so far.
        /// </summary>
        public void updateListViewColumns(string[] allColumns, ArrayList displayedIndexes)
        {
            try
            {
                Columns.Clear();
                // Cache the list of all column names
                aColumns = allColumns;
                // Cache the list of displayed indexes ie. which columns are to be displayed
                dIndexes = displayedIndexes;
                foreach (int index in displayedIndexes)
                {
                    Columns.Add(allColumns[index], columnWidths[index]);
                }
            }
            catch (System.NullReferenceException)
            {
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Unwatches every row's element under the cookie it was watched with, then empties
        /// watchedItems so the numbering starts again at 1.
        /// </summary>
        public void unWatchAllItems()
        {
            ListViewItemCollection listViewItems = Items;
            // Items is read once, and an absent collection leaves the method with nothing to do.
            if (listViewItems == null)
            {
                return;
            }

            try
            {
                CcCacheElem ccCacheElem;
                for (int index = 0; index < listViewItems.Count; index++)
                {
                    ccCacheElem = (CcCacheElem)listViewItems[index].Tag;
                    uint watchCookie = getWatchCookie(listViewItems[index]);
                    // getWatchCookie finds the row still in watchedItems, so it returns the same
                    // number the row was watched under.
                    ccCacheElem.Unwatch(watchCookie);
                }
                // If any row throws, the remaining rows and this clear are skipped, because the
                // catch ends the whole block.
                watchedItems.Clear();
            }
            catch (System.NullReferenceException)
            {
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// The order matters: rows are unwatched while their Tag elements are still reachable,
        /// before the shared element list and the items are emptied.
        /// </summary>
        public void clearListView()
        {
            unWatchAllItems();

            CCServices ccService = CCServices.GetClearCaseServices;
            CcCacheElemList ccCacheElemList = ccService.CacheElemList;
            if (ccCacheElemList != null)
            {
                // Empties the service's element list itself, so later creates or updates find no
                // elements.
                ccCacheElemList.RemoveAll();
            }
            SelectedItems.Clear();
            ListViewItemCollection listViewItems = Items;
            listViewItems.Clear();
            // Resets the sort state, so the next column click sorts ascending again.
            ListViewItemSorter = null;
            prevClickedColumn = -1;
            isAscending = false;
            // Icons are cleared so the next rows' icons start again at index 0.
            this.iconImageList.Images.Clear();
        }

        /// <summary>
        /// Replaces every row with one per element of the service's CacheElemList, in list order. A
        /// value is fetched from the element only when its column is displayed, and each element's
        /// branch adds one icon, so a row's ImageIndex is the icon count minus one.
        /// </summary>
        public void createListViewItems(string[] allColumns, ArrayList displayedIndexes)
        {

            aColumns = allColumns;

            dIndexes = displayedIndexes;

            // The listener gets the new column lists before any row is built.
            stateChangeEvents.AllColumns = allColumns;

            stateChangeEvents.DisplayedIndexes = displayedIndexes;

            isAscending = false;

            ListViewItemCollection listViewItems = Items;

            CCServices ccService = CCServices.GetClearCaseServices;

            CcCacheElemList ccCacheElemList = ccService.CacheElemList;

            SelectedItems.Clear();

            listViewItems.Clear();

            // Sorting is turned off before rows are added; left on, each Add would place its row
            // by the old sort column, and rows would no longer line up with the element list by
            // position.
            ListViewItemSorter = null;

            prevClickedColumn = -1;

            this.iconImageList.Images.Clear();

            // With no element list the view stays empty, since the old rows are already gone.
            if (ccCacheElemList == null)
            {
                return;
            }

            String pathName = "";

            String type = "";

            String state = "";

            String viewTag = "";

            String coTime = "";

            String activity = "";

            String coComment = "";

            String coUser = "";

            String predecessor = "";

            String masterReplica = "";

            bool isUcmFile = false;

            bool isCheckedOut = false;

            bool isVpnode = false;

            bool isElement = false;

            try
            {
                // Visits count elements from the head, and GetNext takes the position by ref from
                // one call to the next.
                ccCacheElemList.GetCount(out int count);

                ccCacheElemList.GetHeadPosition(out uint position);

                CcCacheElem ccCache;

                for (int index = 0; index < count; index++)

                {
                    // Create new strings of zero length for each column that is to be displayed.

                    ArrayList columns = new ArrayList();

                    // Every cell value and flag is reset for each element, so a value fetched for
                    // an earlier row never shows in a later one.
                    pathName = "";

                    type = "";

                    state = "";

                    viewTag = "";

                    coTime = "";

                    activity = "";

                    coComment = "";

                    coUser = "";

                    predecessor = "";

                    masterReplica = "";

                    isUcmFile = false;

                    isCheckedOut = false;

                    isVpnode = false;

                    isElement = false;
                    ccCacheElemList.GetNext(ref position, out ccCache);
                    // Get the PATHNAME.
                    ccCache.GetPathname(out pathName);

                    // For the rest of the columns, first check if it even needs to be retrieved from the cache element.

                    // If yes, then get the value from the cache

                    // If not, then just add an empty string to the columns list
                    ccCache.IsElement(out isElement, out int result);
                    // Elements get an element kind and, when checked out, their checkout details;
                    // anything else is shown as view-private.
                    if (isElement)
                    {
                        // If the directory check or the folder icon throws, the path is handled as
                        // a file, so the row still gets one icon and a kind.
                        try
                        {
                            if (Directory.Exists(pathName))
                            {
                                iconImageList.Images.Add(FileIconReader.GetFolderIcon(pathName,
                                FileIconReader.EnumIconSize.Small, FileIconReader.EnumFolderType.Closed));
                                if (displayedIndexes.Contains(KIND))
                                {
                                    type = strDirElement;
                                }
                            }
                            else
                            {
                                iconImageList.Images.Add(FileIconReader.GetFileIcon(pathName,
                                FileIconReader.EnumIconSize.Small, false));
                                if (displayedIndexes.Contains(KIND))
                                {
                                    type = strFileElement;
                                }
                            }
                        }
                        catch (System.Exception)
                        {
                            iconImageList.Images.Add(FileIconReader.GetFileIcon(pathName,
                            FileIconReader.EnumIconSize.Small, false));
                            if (displayedIndexes.Contains(KIND))
                            {
                                type = strFileElement;
                            }
                        }

                        // Checkout details are fetched only for checked-out elements; the others
                        // keep empty strings.
                        ccCache.IsCheckedOut(out isCheckedOut, out result);

                        if (isCheckedOut)
                        {
                            if (displayedIndexes.Contains(COCOMMENT))
                            {
                                ccCache.GetCoComment(out coComment, out result);
                            }
                            if (displayedIndexes.Contains(COTIME))
                            {
                                ccCache.GetCoTime(out coTime, out result);
                            }
                            if (displayedIndexes.Contains(COUSER))
                            {
                                ccCache.GetCoUser(out coUser, out result);
                            }
                            if (displayedIndexes.Contains(STATE))
                            {
                                // In WAN or web views the state shows only the checked-out label;
                                // in other views the reserved or unreserved label is joined
                                // straight onto it with no separator.
                                if (ccService.ViewType == VSI_VIEW_TYPE.VIEW_TYPE_WAN || ccService.ViewType == VSI_VIEW_TYPE.VIEW_TYPE_WEBVIEW)
                                {
                                    state = strCheckedOut;
                                }
                                else
                                {
                                    ccCache.IsReserved(out bool isReserved, out result);
                                    if (isReserved)
                                    {
                                        state = strCheckedOut + strReserved;
                                    }
                                    else
                                    {
                                        state = strCheckedOut + strUnreserved;
                                    }
                                }
                            }
                            // The activity is fetched only when IsUcmView reports true, so it
                            // stays empty otherwise.
                            if (displayedIndexes.Contains(ACTIVITY))
                            {
                                ccCache.IsUcmView(out isUcmFile, out result);
                                if (isUcmFile)
                                {
                                    ccCache.GetActivity(out activity, out result);
                                }
                            }
                            if (displayedIndexes.Contains(PREDECESSOR))
                            {
                                ccCache.GetPredIdstr(out predecessor, out result);
                            }
                            if (displayedIndexes.Contains(MASTERREPLICA))
                            {
                                ccCache.GetMasterReplica(out masterReplica, out result);
                            }
                        }
                        else
                        {
                            // An element that is not checked out shows the hijacked label or an
                            // empty state.
                            if (displayedIndexes.Contains(STATE))
                            {
                                ccCache.IsHijacked(out bool isHijacked, out result);
                                if (isHijacked)
                                {
                                    state = strHijacked;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Not yet an element
                        if (Directory.Exists(pathName))
                        {
                            iconImageList.Images.Add(FileIconReader.GetFolderIcon(pathName,
                                FileIconReader.EnumIconSize.Small, FileIconReader.EnumFolderType.Closed));
                            // Not an element: the kind is the view-private directory or file
                            // label, the state is the view-private label, and no checkout details
                            // are fetched.
                            if (displayedIndexes.Contains(KIND))
                            {
                                type = strViewPrivateDir;
                            }
                        }
                        else
                        {
                            iconImageList.Images.Add(FileIconReader.GetFileIcon(pathName,
                            FileIconReader.EnumIconSize.Small, false));
                            if (displayedIndexes.Contains(KIND))
                            {
                                type = strViewPrivateFile;
                            }
                        }// Not directory

                        if (displayedIndexes.Contains(STATE))
                        {
                            state = strViewPrivateState;
                        }
                    }// Not an element




                    // The view tag is fetched for every row, element or not, when its column is
                    // shown.
                    if (displayedIndexes.Contains(VIEWTAG))
                    {
                        ccCache.GetViewTag(out viewTag, out result);
                    }

                    ListViewItem item = new ListViewItem();

                    // The icon just added for this element is the last in the list, so it is this
                    // row's image.
                    item.ImageIndex = iconImageList.Images.Count - 1;

                    // Add the fetched information in proper order

                    for (int colIndex = 0; colIndex < displayedIndexes.Count; colIndex++)
                    {//This is done to add the columns to the list view item in the same order as they were added to the list view
                        switch ((int)displayedIndexes[colIndex])
                        {

                            // The text is sub-item 0 and shows in the first column, so cells line
                            // up with the headers only when PATHNAME is first in displayedIndexes.
                            case PATHNAME:
                                if (isLeafname)
                                {
                                    item.Text = getLeafName(pathName);
                                }
                                else
                                {
                                    item.Text = pathName;
                                }
                                break;

                            case KIND:
                                // Each of the other columns appends a sub-item, so sub-item order
                                // follows the order of displayedIndexes.
                                item.SubItems.Add(type);
                                break;

                            case STATE:
                                item.SubItems.Add(state);
                                break;

                            case ACTIVITY:
                                item.SubItems.Add(activity);
                                break;

                            case VIEWTAG:
                                item.SubItems.Add(viewTag);
                                break;

                            case COTIME:
                                item.SubItems.Add(coTime);
                                break;

                            case PREDECESSOR:
                                item.SubItems.Add(predecessor);
                                break;

                            case COCOMMENT:
                                // Line feeds and tabs become spaces and carriage returns are
                                // dropped, so a multi-line comment fits one cell: "fix\r\nbug"
                                // becomes "fix\r bug" and then "fix bug".
                                if (coComment != null)
                                {
                                    coComment = coComment.Replace("\n", " ");
                                    coComment = coComment.Replace("\t", " ");
                                    coComment = coComment.Replace("\r", "");
                                }
                                item.SubItems.Add(coComment);
                                break;

                            case MASTERREPLICA:
                                item.SubItems.Add(masterReplica);
                                break;

                            case COUSER:
                                item.SubItems.Add(coUser);
                                break;
                        }
                    }

                    // The element in Tag is what sorting, unwatching and updating read back from
                    // the row.
                    item.Tag = ccCache;

                    // Watch the cache
                    uint watchCookie = getWatchCookie(item);
                    // The cookie is taken before the row is added: the first row since
                    // watchedItems was last emptied gets 1, the next 2. Watch pairs it with the
                    // listener cookie from the constructor, and getWatchedItem maps it back to
                    // this row.
                    ccCache.Watch(ccService.ListenerCookie, watchCookie);

                    // Add the item to the list view
                    listViewItems.Add(item);
                }
            }
            catch (System.NullReferenceException)
            {
            }
            catch (System.Exception)
            {
            }
        }


        /// <summary>
        /// Rewrites existing rows in place, pairing the n-th element of CacheElemList with the n-th
        /// row, so it relies on both being in the same order, which ColumnClick keeps by writing
        /// the sorted order back. No row is added or removed, watches are left as they are, and the
        /// loop stops at the shorter of the two.
        /// </summary>
        public void updateListViewItems(string[] allColumns, ArrayList displayedIndexes)
        {
            // Cache the list of all column names
            aColumns = allColumns;
            // Cache the list of displayed indexes ie. which columns are to be displayed
            dIndexes = displayedIndexes;

            stateChangeEvents.AllColumns = allColumns;
            stateChangeEvents.DisplayedIndexes = displayedIndexes;

            ListViewItemCollection listViewItems = Items;
            // With no rows there is nothing to pair, so the element list is not read.
            if (listViewItems == null ||  listViewItems.Count <= 0)
            {
                return;
            }

            CCServices ccService = CCServices.GetClearCaseServices;
            CcCacheElemList ccCacheElemList = ccService.CacheElemList;

            // Icons are rebuilt from scratch; each row adds one new icon in row order, so its
            // image is again the last one added.
            iconImageList.Images.Clear();

            if (ccCacheElemList == null)
            {
                return;
            }

            String pathName = "";
            String type;
            String state;
            String viewTag;
            String coTime;
            String activity;
            String coComment;
            String coUser;
            String predecessor;
            String masterReplica;

            bool isUcmFile = false;
            bool isCheckedOut;
            bool isVpnode;
            bool isElement = false;

            try
            {
                ccCacheElemList.GetCount(out int count);
                ccCacheElemList.GetHeadPosition(out uint position);
                int lvitemCount = listViewItems.Count;
                
                // Iterate over the Cache Element List and update the data
                for (int index = 0; index < count && index < lvitemCount; index++)
                {
                    // Create new strings of zero length for each column that is to be displayed.
                    ArrayList columns = new ArrayList();

                    // Values are reset for each element so nothing carries over from the previous
                    // row.
                    pathName = "";
                    type = "";
                    state = "";
                    viewTag = "";
                    coTime = "";
                    activity = "";
                    coComment = "";
                    coUser = "";
                    predecessor = "";
                    masterReplica = "";

                    isUcmFile = false;
                    isCheckedOut = false;
                    isVpnode = false;
                    isElement = false;

                    ccCacheElemList.GetNext(ref position, out CcCacheElem ccCache);
                    // Get the PATHNAME.
                    ccCache.GetPathname(out pathName);

                    // For the rest of the columns, first check if it even needs to be retrieved from the cache element.
                    // If yes, then get the value from the cache
                    // If not, then just add an empty string to the columns list
                    ccCache.IsElement(out isElement, out int result);
                    // The same choice of kind, state and checkout details as in
                    // createListViewItems.
                    if (isElement)
                    {
                        try
                        {
                            if (Directory.Exists(pathName))
                            {
                                iconImageList.Images.Add(FileIconReader.GetFolderIcon(pathName,
                                FileIconReader.EnumIconSize.Small, FileIconReader.EnumFolderType.Closed));
                                if (displayedIndexes.Contains(KIND))
                                {
                                    type = strDirElement;
                                }
                            }
                            else
                            {
                                iconImageList.Images.Add(FileIconReader.GetFileIcon(pathName,
                                FileIconReader.EnumIconSize.Small, false));
                                if (displayedIndexes.Contains(KIND))
                                {
                                    type = strFileElement;
                                }
                            }
                        }
                        catch (System.Exception)
                        {
                            iconImageList.Images.Add(FileIconReader.GetFileIcon(pathName,
                            FileIconReader.EnumIconSize.Small, false));
                            if (displayedIndexes.Contains(KIND))
                            {
                                type = strFileElement;
                            }
                        }

                        ccCache.IsCheckedOut(out isCheckedOut, out result);

                        if (isCheckedOut)
                        {
                            if (displayedIndexes.Contains(COCOMMENT))
                            {
                                ccCache.GetCoComment(out coComment, out result);
                            }
                            if (displayedIndexes.Contains(COTIME))
                            {
                                ccCache.GetCoTime(out coTime, out result);
                            }
                            if (displayedIndexes.Contains(COUSER))
                            {
                                ccCache.GetCoUser(out coUser, out result);
                            }
                            if (displayedIndexes.Contains(STATE))
                            {
                                if (ccService.ViewType == VSI_VIEW_TYPE.VIEW_TYPE_WAN || ccService.ViewType == VSI_VIEW_TYPE.VIEW_TYPE_WEBVIEW)
                                {
                                    state = strCheckedOut;
                                }
                                else
                                {
                                    ccCache.IsReserved(out bool isReserved, out result);
                                    if (isReserved)
                                    {
                                        state = strCheckedOut + strReserved;
                                    }
                                    else
                                    {
                                        state = strCheckedOut + strUnreserved;
                                    }
                                }
                            }
                            if (displayedIndexes.Contains(ACTIVITY))
                            {
                                ccCache.IsUcmView(out isUcmFile, out result);
                                if (isUcmFile)
                                {
                                    ccCache.GetActivity(out activity, out result);
                                }
                            }
                            if (displayedIndexes.Contains(PREDECESSOR))
                            {
                                ccCache.GetPredIdstr(out predecessor, out result);
                            }
                            if (displayedIndexes.Contains(MASTERREPLICA))
                            {
                                ccCache.GetMasterReplica(out masterReplica, out result);
                            }
                        }
                        else
                        {
                            if (displayedIndexes.Contains(STATE))
                            {
                                ccCache.IsHijacked(out bool isHijacked, out result);
                                if (isHijacked)
                                {
                                    state = strHijacked;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Not yet an element
                        if (Directory.Exists(pathName))
                        {
                            iconImageList.Images.Add(FileIconReader.GetFolderIcon(pathName,
                                FileIconReader.EnumIconSize.Small, FileIconReader.EnumFolderType.Closed));
                            if (displayedIndexes.Contains(KIND))
                            {
                                type = strViewPrivateDir;
                            }
                        }
                        else
                        {
                            iconImageList.Images.Add(FileIconReader.GetFileIcon(pathName,
                                FileIconReader.EnumIconSize.Small, false));
                            if (displayedIndexes.Contains(KIND))
                            {
                                type = strViewPrivateFile;
                            }
                        } // Not directory

                        if (displayedIndexes.Contains(STATE))
                        {
                            state = strViewPrivateState;
                        }
                    }// Not an element

                    if (displayedIndexes.Contains(VIEWTAG))
                    {
                        ccCache.GetViewTag(out viewTag, out result);
                    }

                    // Add data to the corresponding items in list view
                    listViewItems[index].SubItems.Clear();
                    listViewItems[index].ImageIndex = iconImageList.Images.Count - 1;
                    // The Tag is set again to the element at the same position, which matches the
                    // row as long as the orders agree.
                    listViewItems[index].Tag = ccCache;

                    for (int colIndex = 0; colIndex < displayedIndexes.Count; colIndex++)
                    {
                        switch ((int)displayedIndexes[colIndex])
                        {
                            // As in createListViewItems, the text shows in the first column while
                            // every other value is appended as a sub-item.
                            case PATHNAME:
                                if (isLeafname)
                                {
                                    listViewItems[index].Text = getLeafName(pathName);
                                }
                                else
                                {
                                    listViewItems[index].Text = pathName;
                                }
                                break;

                            case KIND:
                                listViewItems[index].SubItems.Add(type);
                                break;

                            case STATE:
                                listViewItems[index].SubItems.Add(state);
                                break;

                            case ACTIVITY:
                                listViewItems[index].SubItems.Add(activity);
                                break;

                            case VIEWTAG:
                                listViewItems[index].SubItems.Add(viewTag);
                                break;

                            case COTIME:
                                listViewItems[index].SubItems.Add(coTime);
                                break;

                            case PREDECESSOR:
                                listViewItems[index].SubItems.Add(predecessor);
                                break;

                            case COCOMMENT:
                                listViewItems[index].SubItems.Add(coComment);
                                break;

                            case MASTERREPLICA:
                                listViewItems[index].SubItems.Add(masterReplica);
                                break;

                            case COUSER:
                                listViewItems[index].SubItems.Add(coUser);
                                break;
                        }
                    }
                   
                }
            }
            catch (System.NullReferenceException)
            {
            }
            catch (System.Exception)
            {
            }
        }

        #endregion ListView Methods

        #region Data Methods

        /// <summary>
        /// Returns the text after the last backslash or platform separator, e.g. "C:\src\a.cs"
        /// gives "a.cs"; with no separator LastIndexOfAny gives -1 and the whole path comes back,
        /// and a path ending in a separator gives an empty string.
        /// </summary>
        public string getLeafName(string pathName)
        {
            int lastIndex = pathName.LastIndexOfAny(new char[] { '\\', Path.DirectorySeparatorChar });
            return pathName.Substring(lastIndex + 1);
        }

        // A watch cookie is 32 bits wide, too narrow for an object's address on a 64-bit runtime:
        // a row's cookie is its number in watchedItems, the same each time it is asked for.
        internal uint getWatchCookie(ListViewItem item)
        {
            // IndexOf finds the same row object; a row not yet seen is appended, so cookies run 1,
            // 2, 3 in the order rows are first asked for.
            int index = watchedItems.IndexOf(item);
            if (index < 0)
            {
                index = watchedItems.Add(item);
            }
            // Adding one keeps 0 free, and getWatchedItem treats 0 as no row.
            return (uint)index + 1;
        }

        // The row watched under a cookie, or null when that row is no longer in the list
        internal ListViewItem getWatchedItem(uint watchCookie)
        {
            // Rejects 0 and numbers past the list; e.g. with 3 rows watched, cookies 1 to 3 map to
            // positions 0 to 2, and 4 gives null.
            if (watchCookie == 0 || watchCookie > watchedItems.Count)
            {
                return null;
            }
            ListViewItem item = (ListViewItem)watchedItems[(int)watchCookie - 1];
            // A row taken out of the list stays in watchedItems until it is emptied; its ListView
            // is then no longer this one, so it yields null.
            return item.ListView == this ? item : null;
        }

        #endregion Data Methods

        #endregion Public Methods

        #region Event Handlers

        /// <summary>
        /// e.ColumnIndex is the visible position, and dIndexes maps it to the all-columns slot
        /// where the width is kept; e.g. with displayed indexes [0, 2, 5], resizing the third
        /// column stores its width in columnWidths[5].
        /// </summary>
        private void CCListView_ColumnWidthChanged(object sender, ColumnWidthChangedEventArgs e)
        {
            columnWidths[(int)dIndexes[e.ColumnIndex]] = Columns[e.ColumnIndex].Width;
        }

        /// <summary>
        /// Clicking a new column sorts it ascending and clicking the same column again flips the
        /// direction. Setting ListViewItemSorter sorts the rows at once, and the new row order is
        /// then written back to the service.
        /// </summary>
        private void CCListView_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            ListViewItemCollection listViewItems = Items;
            // Clicks are ignored when there are no rows or the first row has no sub-item at that
            // column, since the comparers index SubItems by column.
            if (listViewItems.Count == 0 || e.Column >= listViewItems[0].SubItems.Count)
            {
                return;
            }
            if (e.Column != prevClickedColumn)
            {
                ListViewItemSorter = new ListViewItemComparerAscend(e.Column);
                isAscending = true;
            }
            else
            {
                if (isAscending)
                {
                    ListViewItemSorter = new ListViewItemComparerDescend(e.Column);
                    isAscending = false;
                }
                else
                {
                    ListViewItemSorter = new ListViewItemComparerAscend(e.Column);
                    isAscending = true;
                }
            }

            prevClickedColumn = e.Column;

            // Save off the current state of the items to the global structure
            CCServices ccService = CCServices.GetClearCaseServices;
            // The rows' elements are copied in their sorted order into a fresh list that replaces
            // the service's list, so updateListViewItems still pairs rows and elements by
            // position.
            CcCacheElemList ccCacheElemList = new CcCacheElemListClass();

            for (int index = 0; index < listViewItems.Count; index++)
            {
                CcCacheElem ccCache = (CcCacheElem)listViewItems[index].Tag;
                ccCacheElemList.AddTail(ccCache);
            }
            ccService.CacheElemList = ccCacheElemList;
        }

        #endregion Event Handlers

        #region Inner Classes

        /// <summary>
        /// Orders rows by the text of one column, using String.Compare's default culture-sensitive,
        /// case-sensitive rules; a null text sorts before any other.
        /// </summary>
        class ListViewItemComparerAscend : IComparer
        {
            private int col;

            /// <summary>
            /// Without an argument it compares column 0, the item text.
            /// </summary>
            public ListViewItemComparerAscend()
            {
                col = 0;
            }
            public ListViewItemComparerAscend(int column)
            {
                col = column;
            }

            public int Compare(object x, object y)
            {
                return String.Compare(((ListViewItem)x).SubItems[col].Text, ((ListViewItem)y).SubItems[col].Text);
            }
        }

        /// <summary>
        /// Swaps x and y in the same comparison, which gives the reverse of the ascending order.
        /// </summary>
        class ListViewItemComparerDescend : IComparer
        {
            private int col;

            public ListViewItemComparerDescend()
            {
                col = 0;
            }
            public ListViewItemComparerDescend(int column)
            {
                col = column;
            }

            public int Compare(object x, object y)
            {
                return String.Compare(((ListViewItem)y).SubItems[col].Text, ((ListViewItem)x).SubItems[col].Text);
            }
        }
        #endregion Inner Classes
    }
}
