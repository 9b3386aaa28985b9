/*
 * Receives element change notifications and keeps the matching rows of the list view current. An
 * update rewrites the visible columns or drops the row, a removed name drops the row, and a rename
 * changes its text. Each callback gets its row back from the watch cookie, which the list view
 * gave the row's ListViewItem when the element was watched. The set and order of columns comes
 * from DisplayedIndexes, which must be set before the first update arrives. Rows dropped here also
 * have their watch cancelled and are removed from the shared cache element list in CCServices.
 */
using System;
using CcVsiInterfaces.Interop;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Collections;

namespace CCToolWindow
{
    /// <summary>
    /// This class implements the CcStateChangeEvents interface and controls the changes to the
    /// display of the elements in the CCListView.
    /// </summary>
    public class ListViewStateChangeEvents : CcStateChangeEvents, ICcStateChangeEvents
    {
        /// <summary>
        /// The list whose selection is cleared after updates and whose Leafname flag decides the
        /// text of renamed rows.
        /// </summary>
        private CCListView ccListView;
        private string[] allColumns;
        /// <summary>
        /// Column identifiers, VSI_COLUMNINDEX values boxed as int, in display order. Position i in
        /// this list is subitem i of every row.
        /// </summary>
        private ArrayList displayedIndexes;

        // The following strings contain the values of the element state
        // These values correspond to values contained in the .NET resource
        // file and should be localizable.
        private String strCheckedOut;
        private String strReserved;
        private String strUnreserved;
        private String strViewPrivateState;
        private String strHijacked;

        /// <summary>
        /// Loads the state labels from the assembly's string resource once, so each update only
        /// combines cached strings.
        /// </summary>
        internal ListViewStateChangeEvents(CCListView listView)
        {
            ccListView = listView;

            // Initialize the localized strings
            System.Resources.ResourceManager resources =
                new System.Resources.ResourceManager("CCToolWindow.Resources.CCToolWindowStrings", GetType().Assembly);
            // ResourceManager.GetString returns null for a missing key, and concatenating null
            // adds nothing. A missing reserved label therefore shows as the checked-out text
            // alone.
            strCheckedOut = resources.GetString("CCS_CHECKEDOUT_STATE");
            strReserved = resources.GetString("CCS_RESERVED_STATE");
            strUnreserved = resources.GetString("CCS_UNRESERVED_STATE");
            strViewPrivateState = resources.GetString("CCS_VIEWPRIVATE_STATE");
            strHijacked = resources.GetString("CCS_HIJACKED_STATE");
        }

        internal string[] AllColumns
        {
            set { this.allColumns = value; }
        }

        /// <summary>
        /// Must be given before any ElementUpdate call. The update loop indexes subitems by their
        /// position in this list, so each row needs at least as many subitems as the list has
        /// entries.
        /// </summary>
        internal ArrayList DisplayedIndexes
        {
            set { this.displayedIndexes = value; }
        }

        //
        // ccListViewItem represents the ListViewItem object associated with this element.
        // pCacheElem contains the element whose state change caused this call to ElementUpdate
        //
        public void ElementUpdate(uint WCookie, CcCacheElem pCacheElem)
        {
            // Check for error
            if (pCacheElem == null)
                return;

            // WCookie.  It can contain the watch cookie of a row of the list view.
            // If the it is not zero, a row is associated with this change.
            // WCookie corresponds to an HCookie contained in an interface of the underlying C++ element.

            // The value of a WCookie is specified when the client watches the appropriate event
            // in the method Watch.  The watch cookie of the ListViewItem for this element was
            // associated with the watch.
            //
            // Here we obtain that ListViewItem from the list view by its watch cookie
            ListViewItem ccListViewItem = ccListView.getWatchedItem(WCookie);

            // Only update the item in the list if is still in the list.
            if (ccListViewItem == null)
            {
                return;
            }

            // Any exception from a call below is caught at the end of the method. The rest of the
            // update for this row is then skipped, including the column writes and the selection
            // clear.
            int errorCode = 0;

            string coUser = "";
            string activity;
            string predID;
            string coComment;
            string masterReplica;

            string state;
            // Every column value starts empty. A column whose value is not fetched in the branch
            // taken, for example activity in a non-UCM view, is written back blank.
            string coTime = activity = predID = coComment = masterReplica = state = "";
            bool isUcmView = false;
            bool isCheckedOut;
            bool isHijacked;
            bool isReserved = isCheckedOut = isHijacked = isUcmView = false;

            try
            {
                bool isElement;
                // Only elements are updated. A cache entry that is not an element skips straight
                // to clearing the selection.
                pCacheElem.IsElement(out isElement, out errorCode);
                if (isElement)
                {
                    string elementPathname = "";
                    pCacheElem.GetPathname(out elementPathname);

                    // Check for still CO/Hijacked...
                    bool isCheckedOutCurrentState, isHijackedCurrentState;
                    // The current state is read fresh from the cache element rather than from the
                    // row. A row shown as checked out is therefore dropped once both flags turn
                    // false.
                    pCacheElem.IsCheckedOut(out isCheckedOutCurrentState, out errorCode);
                    pCacheElem.IsHijacked(out isHijackedCurrentState, out errorCode);

                    // Dropping a row takes three steps: cancel the watch on this cookie, remove
                    // the row from the list view, and remove the element from the shared list in
                    // CCServices, which matches it by Equals.
                    if (!isCheckedOutCurrentState && !isHijackedCurrentState)
                    {
                        // No longer checked out or hijacked: stop watching and remove it from the list
                        pCacheElem.Unwatch(WCookie);
                        ccListViewItem.Remove();
                        CCServices ccServices = CCServices.GetClearCaseServices;
                        ccServices.removeCacheElem(pCacheElem);
                    }
                    else
                    {
                        // Update the appropriate columns.
                        if (isCheckedOutCurrentState)
                        {
                            // The "state" column.
                            if (displayedIndexes.Contains((int)VSI_COLUMNINDEX.WARNING_STATE))
                            {
                                // Detect which view type;
                                // In snapshots get the state from status tag;
                                // trusting the re-"cache" or update that the framework does.
                                CCServices ccServices = CCServices.GetClearCaseServices;
                                // For the SNAPWV and WDWV view types the label is the checked-out
                                // text alone. Any other view type also asks the element whether it
                                // is reserved and appends the reserved or unreserved text
                                // directly, with no separator.
                                if (ccServices.ViewType == VSI_VIEW_TYPE.VSI_VIEW_TYPE_SNAPWV ||
                                    ccServices.ViewType == VSI_VIEW_TYPE.VSI_VIEW_TYPE_WDWV)
                                {
                                    state = strCheckedOut;
                                }
                                else
                                {
                                    pCacheElem.IsReserved(out isReserved, out errorCode);
                                    if (isReserved)
                                        state = strCheckedOut + strReserved;
                                    else
                                        state = strCheckedOut + strUnreserved;
                                }
                            }

                            // Note: When the UI gets an UpdateElement notification, it is
                            // possible all the appropriate values of a CcElem have not been
                            // fully initialized.  This can happen when doing a Checkout using
                            // the GUI client.  Initially only the state will change when a
                            // notification is received.  Therefore, cannot depend on the
                            // state to determine if the notification occured due to a
                            // CO or UCO.  Not always valid.

                            // The "coTime" column
                            if (displayedIndexes.Contains((int)VSI_COLUMNINDEX.CO_TIME))
                                pCacheElem.GetCoTime(out coTime, out errorCode);

                            // The "coComment" column
                            if (displayedIndexes.Contains((int)VSI_COLUMNINDEX.CO_COMMENT))
                                pCacheElem.GetCoComment(out coComment, out errorCode);

                            // The "coUser" column
                            if (displayedIndexes.Contains((int)VSI_COLUMNINDEX.CO_USER))
                                pCacheElem.GetCoUser(out coUser, out errorCode);

                            // The "predID" column
                            if (displayedIndexes.Contains((int)VSI_COLUMNINDEX.PREDECESSOR_ID))
                                pCacheElem.GetPredIdstr(out predID, out errorCode);

                            if (displayedIndexes.Contains((int)VSI_COLUMNINDEX.MASTER_REPLICA))
                                pCacheElem.GetMasterReplica(out masterReplica, out errorCode);

                            // The "activity" column
                            if (displayedIndexes.Contains((int)VSI_COLUMNINDEX.UCM_ACTIVITY))
                            {
                                // The activity is read only when the element reports a UCM view;
                                // otherwise the activity subitem is blanked.
                                pCacheElem.IsUcmView(out isUcmView, out errorCode);
                                if (isUcmView)
                                    pCacheElem.GetActivity(out activity, out errorCode);
                            }
                        }
                        else if (isHijackedCurrentState)
                        {
                            // The "state" column.
                            if (displayedIndexes.Contains((int)VSI_COLUMNINDEX.WARNING_STATE))
                                state = strHijacked;
                        }
                        else
                        {
                            // The "state" column.
                            if (displayedIndexes.Contains((int)VSI_COLUMNINDEX.WARNING_STATE))
                                state = strViewPrivateState;
                        }

                        // Iterate through the columns and set
                        // the ListViewItem appropriately.
                        for (int i = 0; i < displayedIndexes.Count; i++)
                        {
                            // Writes every displayed column, not only the changed ones. For a
                            // hijacked row only the state text is set, so its time, comment, user,
                            // predecessor, replica and activity subitems are cleared to empty.
                            // Identifiers not listed in the switch keep their current text.
                            switch ((int)displayedIndexes[i])
                            {
                                case (int)VSI_COLUMNINDEX.WARNING_STATE:
                                    ccListViewItem.SubItems[i].Text = state;
                                    break;
                                case (int)VSI_COLUMNINDEX.UCM_ACTIVITY:
                                    ccListViewItem.SubItems[i].Text = activity;
                                    break;
                                case (int)VSI_COLUMNINDEX.CO_TIME:
                                    ccListViewItem.SubItems[i].Text = coTime;
                                    break;
                                case (int)VSI_COLUMNINDEX.PREDECESSOR_ID:
                                    ccListViewItem.SubItems[i].Text = predID;
                                    break;
                                case (int)VSI_COLUMNINDEX.CO_COMMENT:
                                    ccListViewItem.SubItems[i].Text = coComment;
                                    break;
                                case (int)VSI_COLUMNINDEX.MASTER_REPLICA:
                                    ccListViewItem.SubItems[i].Text = masterReplica;
                                    break;
                                case (int)VSI_COLUMNINDEX.CO_USER:
                                    ccListViewItem.SubItems[i].Text = coUser;
                                    break;
                                default:
                                    break;
                            }
                        }

                        ccListViewItem.Tag = pCacheElem;
                    }
                }
                // The selection is cleared after every update that finishes without an exception,
                // including updates for non-elements and updates that dropped the row, so the
                // user's selection does not outlast a state change.
                ccListView.SelectedItems.Clear();
            }
            catch (Exception e)
            {
                // Don't do anything
            }

            return;
        }

        /// <summary>
        /// Handles a removed name. If the cache entry is still an element, its row is taken out of
        /// the list, its watch is cancelled and it is dropped from the shared cache element list. A
        /// null pCacheElem makes IsElement throw inside the try, and the catch ends the call.
        /// </summary>
        public void ElementRmname(uint WCookie, CcCacheElem pCacheElem)
        {
            // WCookie.  It can contain the watch cookie of a row of the list view.
            // If the it is not zero, a row is associated with this change.
            // WCookie corresponds to an HCookie contained in an interface of the underlying C++ element.

            // The value of a WCookie is specified when the client watches the appropriate event
            // in the method Watch.  The watch cookie of the ListViewItem for this element was
            // associated with the watch.
            //
            // Here we obtain that ListViewItem from the list view by its watch cookie
            ListViewItem ccListViewItem = ccListView.getWatchedItem(WCookie);

            // Only update the item in the list if is still in the list.
            if (ccListViewItem == null)
            {
                return;
            }

            int errorCode = 0;

            bool isElement;

            try
            {
                pCacheElem.IsElement(out isElement, out errorCode);
                if (isElement)
                {
                    // The element has been deleted... remove the item from the list.
                    ccListViewItem.Remove();

                    // Get rid of the watch on this element.
                    pCacheElem.Unwatch(WCookie);

                    // Remove it from the CC view
                    CCServices ccServices = CCServices.GetClearCaseServices;
                    // removeCacheElem returns false when the element is not in the list. That
                    // result is ignored, so the row and the watch are gone either way.
                    ccServices.removeCacheElem(pCacheElem);

                    ccListViewItem.Tag = pCacheElem;
                }
            }
            catch (Exception e)
            {
                // Don't do anything
            }

            return;
        }

        /// <summary>
        /// Sets the row text to the new name. When the list view's Leafname flag is set, the name
        /// is passed through its getLeafName; otherwise it is used whole. No other column is
        /// touched.
        /// </summary>
        public void ElementRename(uint WCookie, CcCacheElem pCacheElem, string bstrNewName)
        {
            // WCookie.  It can contain the watch cookie of a row of the list view.
            // If the it is not zero, a row is associated with this change.
            // WCookie corresponds to an HCookie contained in an interface of the underlying C++ element.

            // The value of a WCookie is specified when the client watches the appropriate event
            // in the method Watch.  The watch cookie of the ListViewItem for this element was
            // associated with the watch.
            //
            // Here we obtain that ListViewItem from the list view by its watch cookie
            ListViewItem ccListViewItem = ccListView.getWatchedItem(WCookie);

            // Only update the item in the list if is still in the list.
            if (ccListViewItem == null)
            {
                return;
            }

            int errorCode = 0;
            bool isElement;

            try
            {
                pCacheElem.IsElement(out isElement, out errorCode);
                if (isElement)
                {
                    // Update the element name if still displayed
                    if (ccListView.Leafname)
                        ccListViewItem.Text = ccListView.getLeafName(bstrNewName);
                    else
                        ccListViewItem.Text = bstrNewName;

                    ccListViewItem.Tag = pCacheElem;
                }
            }
            catch (Exception e)
            {
                // Don't do anything
            }

            return;
        }
    }
}
