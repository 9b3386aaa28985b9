/*
 * Runs a two-tab dialog where the user picks and orders the columns of two list views: tab 0 for
 * the LAN search view and tab 1 for the WAN search view. Each tab's choice is an ArrayList of
 * indexes into the column-name array given to the constructor. After every change the list boxes
 * are rebuilt from those lists, so a list-box position always equals the list position. The caller
 * sets the lists through the properties, shows the form and reads the same lists back. Shown
 * copies them so Cancel can restore them in place, and the button rules keep each tab's first
 * displayed entry from being moved or removed.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace CCToolWindow
{
    public class ColumnSettings : System.Windows.Forms.Form
    {
        /// <summary>
        /// Column names shared by both tabs; every value stored in the index lists is a position in
        /// this array.
        /// </summary>
        string[] allColumns;
        /// <summary>
        /// Current order of LAN columns as indexes into allColumns; position 0 is pinned by the
        /// button rules.
        /// </summary>
        ArrayList displayedColumnIndexesLAN;
        ArrayList displayedColumnIndexesWAN;
        /// <summary>
        /// Snapshots taken in ColumnSettings_Shown and copied back by Cancel; they are only
        /// meaningful after the form has been shown once.
        /// </summary>
        ArrayList tempDisplayedColumnIndexesLAN;
        ArrayList tempDisplayedColumnIndexesWAN;
        
        /// <summary>
        /// The setter stores the caller's ArrayList itself, so the dialog edits that list in place
        /// and the caller sees the result without reading the property again.
        /// </summary>
        public ArrayList DisplayedColumnIndexesLAN
        {
            get { return displayedColumnIndexesLAN; }
            set { displayedColumnIndexesLAN = value; }
        }

        public ArrayList DisplayedColumnIndexesWAN
        {
            get { return displayedColumnIndexesWAN;}
            set { displayedColumnIndexesWAN = value;}
        }

        /// <summary>
        /// Only 0 and 1 are accepted, because the form has two pages and 1 - value must name the
        /// other one; any other value is ignored.
        /// </summary>
        public int SelectedTab
        {
            get { return tcColumnSettings.SelectedIndex; }
            set 
            {
                if (value == 0 || value == 1)
                {
                    tcColumnSettings.SelectedIndex = value;
                    //Mono leaves the other page shown on top when the index is set while the dialog is closed
                    tcColumnSettings.TabPages[1 - value].Hide();
                }
            }
        }

        /// <summary>
        /// The name array is kept by reference, and all four index lists start empty until the
        /// caller assigns the displayed lists. The service checks at the end grey out the tab whose
        /// search service is missing and select the other tab.
        /// </summary>
        public ColumnSettings(string[] all)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            try
            {
                allColumns = all;
                
                displayedColumnIndexesLAN = new System.Collections.ArrayList();
                displayedColumnIndexesWAN = new System.Collections.ArrayList();

                tempDisplayedColumnIndexesLAN = new System.Collections.ArrayList();
                tempDisplayedColumnIndexesWAN = new System.Collections.ArrayList();
            }
            catch (Exception ex)
            {

            }

            CCServices ccServs = CCServices.GetClearCaseServices;

            // A missing LAN service returns before the WAN check, so when both services are
            // missing only tab 0 is disabled.
            if (ccServs.GetLANSearchService == null)
            {
                tcColumnSettings.SelectedIndex = 1;
                this.lblAvailableColumns1.Enabled= false;
                this.lblDisplayedColumns1.Enabled= false;
                this.lbAvailableColumns1.Enabled= false;
                this.lbDisplayedColumns1.Enabled = false;
                this.btnAdd1.Enabled = false;
                this.btnRemove1.Enabled = false;
                this.btnAddAll1.Enabled = false;
                this.btnRemoveAll1.Enabled = false;
                this.btnMoveUp1.Enabled = false;
                this.btnMoveDown1.Enabled = false;
                return;
            }
        
            if (ccServs.GetWANSearchService == null)
            {
                tcColumnSettings.SelectedIndex = 0;
                this.lblAvailableColumns2.Enabled= false;
                this.lblDisplayedColumns2.Enabled= false;
                this.lbAvailableColumns2.Enabled= false;
                this.lbDisplayedColumns2.Enabled = false;
                this.btnAdd2.Enabled = false;
                this.btnRemove2.Enabled = false;
                this.btnAddAll2.Enabled = false;
                this.btnRemoveAll2.Enabled = false;
                this.btnMoveUp2.Enabled = false;
                this.btnMoveDown2.Enabled = false;
            }
        }

        /// <summary>
        /// Item n of each displayed box is the column at position n of its list, which is what lets
        /// Remove and Move use SelectedIndex directly as a list position. Clearing the items also
        /// drops the current selection, so callers set SelectedIndex again afterwards.
        /// </summary>
        public void updateDisplayedColumnsListBox()
        {
            lbDisplayedColumns1.Items.Clear();
            lbDisplayedColumns2.Items.Clear();
           
            foreach (int i in displayedColumnIndexesLAN)
            {
                // An index of -1 or one past the end of allColumns throws here, so every stored
                // index must come from getIndexOfAllColumns on a name that exists.
                lbDisplayedColumns1.Items.Add(allColumns[i]);
            }

            foreach (int i in displayedColumnIndexesWAN)
            {
                lbDisplayedColumns2.Items.Add(allColumns[i]);
            }
        }

        /// <summary>
        /// Each available box is rebuilt as the set of columns its tab does not display yet, so a
        /// column is never offered and displayed at the same time.
        /// </summary>
        public void updateAvailableColumnsListBox()
        {
            lbAvailableColumns1.Items.Clear();
            lbAvailableColumns2.Items.Clear();
            
            //LAN Search View 
            for (int i = 0; i < allColumns.Length; i++)
            {
                if (!displayedColumnIndexesLAN.Contains(i))
                {
                    // lbAvailableColumns1 is Sorted in the designer, so the box shows these names
                    // alphabetically, not in index order.
                    lbAvailableColumns1.Items.Add(allColumns[i]);
                }
            }

            //WAN Search View - no activity column
            for (int i = 0; i < 5; i++)
            {
                // The WAN tab offers only indexes 0 to 4 of allColumns and skips the one equal to
                // CCListView.ACTIVITY, so allColumns needs at least five entries; with a WAN list
                // of [0, 1], the box gets 2, 3 and 4 minus whichever equals ACTIVITY.
                if (i == CCListView.ACTIVITY)
                    continue;
                if (!displayedColumnIndexesWAN.Contains(i))
                {
                    lbAvailableColumns2.Items.Add(allColumns[i]);
                }
            }
        }

        //Tab 1 - Dynamic Snapshot View
        private void btnOK1_Click(object sender, System.EventArgs e)
        {
            // The form is hidden rather than disposed, so the caller can still read the edited
            // lists and show the same instance again.
            DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Hide();
        }

        private void btnCancel1_Click(object sender, System.EventArgs e)
        {
            // Cancel acts on both tabs: Clear followed by Add refills the lists the caller handed
            // in, rather than swapping in the snapshot objects, so the caller's references see the
            // restored order.
            try            {
                displayedColumnIndexesLAN.Clear();
                
                foreach (int i in tempDisplayedColumnIndexesLAN)
                {
                    displayedColumnIndexesLAN.Add(i);
                }

                displayedColumnIndexesWAN.Clear();

                foreach (int i in tempDisplayedColumnIndexesWAN)
                {
                    displayedColumnIndexesWAN.Add(i);
                }

                DialogResult = System.Windows.Forms.DialogResult.Cancel;
                this.Hide();
            }
            catch (Exception xe)
            {

            }
        }

        private void btnMoveUp1_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Swaps the selected entry with the one above it: with [a, b, c] and c selected
                // (2), b is taken out of 1 and inserted at 2, giving [a, c, b]. Position 1 never
                // gets here because the selection handler disables Move Up there, so position 0
                // stays in place.
                int index = lbDisplayedColumns1.SelectedIndex;
                int item = (int)displayedColumnIndexesLAN[index-1];
                displayedColumnIndexesLAN.RemoveAt(index-1);
                displayedColumnIndexesLAN.Insert(index,item);
                updateDisplayedColumnsListBox();
                // Setting SelectedIndex raises SelectedIndexChanged, which applies the button
                // rules for the moved entry's new position.
                lbDisplayedColumns1.SelectedIndex = index -1; 
            }
            catch (Exception xe)
            {

            }
        }

        private void btnMoveDown1_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Swaps the selected entry with the one below it: with [a, b, c] and b selected
                // (1), c is taken out of 2 and inserted at 1, giving [a, c, b], and the selection
                // follows b to 2.
                int index = lbDisplayedColumns1.SelectedIndex;
                int item = (int)displayedColumnIndexesLAN[index+1];
                displayedColumnIndexesLAN.RemoveAt(index+1);
                displayedColumnIndexesLAN.Insert(index,item);
                updateDisplayedColumnsListBox();
                lbDisplayedColumns1.SelectedIndex = index + 1; 
            }
            catch (Exception xe)
            {

            }
        }

        /// <summary>
        /// Sets Move Up, Move Down and Remove from the selected position. Position 0 allows none of
        /// them, position 1 cannot move up, and the last position cannot move down. With four
        /// entries: 1 gives down and remove, 2 gives all three, 3 gives up and remove.
        /// </summary>
        private void lbDisplayedColumns1_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            //Enable switching up/down buttons
            //Enable Remove button
            if (lbDisplayedColumns1.SelectedIndex == -1)
            {
                btnMoveUp1.Enabled = false;
                btnMoveDown1.Enabled = false;
                btnRemove1.Enabled = false;
                return;
            }

            //Click on cm_file 
            //cm_element - cannot delete
            //cm_file - cannot move up
            if (lbDisplayedColumns1.SelectedIndex == 0)
            {
                btnMoveUp1.Enabled = false;
                btnMoveDown1.Enabled = false;
                btnRemove1.Enabled = false;
                return;
            }
            
            //Displayed columns list has items more than 2 - cm_elem and cm_file
            if (lbDisplayedColumns1.SelectedIndex == displayedColumnIndexesLAN.Count-1)
            {
                //Click on last item 
                if (lbDisplayedColumns1.SelectedIndex == 1) //-- only 2 items - cm_elem, cm_file
                {
                    // With exactly two entries the last one is also position 1, and moving it up
                    // would displace the pinned first entry.
                    btnMoveUp1.Enabled = false;
                }
                else
                {
                    btnMoveUp1.Enabled = true;
                }
           
                // Count of the index list is compared with the box position; the two match because
                // the box is always rebuilt from that list.
                btnMoveDown1.Enabled = false;
                btnRemove1.Enabled = true;
                return;
                
            }
            
            if (lbDisplayedColumns1.SelectedIndex == 1)
            {
                //Click on element next to cm_element, cm_file - cannot move up, can move down and delete
                btnMoveUp1.Enabled = false;
                btnMoveDown1.Enabled = true;
                btnRemove1.Enabled = true;  //-- happens for transition from 2 to 3 items in ListBox
                return;
            }
            //Click on something else
            btnMoveUp1.Enabled = true;
            // A middle entry (neither 0, 1 nor last) may move either way or be removed.
            btnMoveDown1.Enabled = true;
            btnRemove1.Enabled = true;
        }

        private void lbDisplayedColumns1_VisibleChanged(object sender, System.EventArgs e)
        {
            //Reset on entry
            lbAvailableColumns1.SelectedIndex = -1;
            // Clearing both selections whenever the box is shown or hidden, such as on a tab
            // switch, fires SelectedIndexChanged and so turns off every selection-dependent
            // button.
            lbDisplayedColumns1.SelectedIndex = -1;
        }

        /// <summary>
        /// Runs on each display of the form: it resets buttons, rebuilds all four boxes, decides
        /// Add All and Remove All from the counts, snapshots the lists for Cancel, and finally
        /// repeats the service checks. The checks must come last, because the count checks above
        /// can re-enable Add All and Remove All on a tab that has to stay disabled.
        /// </summary>
        private void ColumnSettings_Shown(object sender, System.EventArgs e)
        {
            //Reset the buttons 
            btnAdd1.Enabled = false;
            btnRemove1.Enabled = false;
            btnRemoveAll1.Enabled = false;
            btnMoveUp1.Enabled = false;
            btnMoveDown1.Enabled = false;
            
            btnAdd2.Enabled = false;
            btnRemove2.Enabled = false;
            btnRemoveAll2.Enabled = false;
            btnMoveUp2.Enabled = false;
            btnMoveDown2.Enabled = false;

            try
            {   
                // The rebuild must come before the count checks below, which read the list boxes,
                // not the index lists.
                updateAvailableColumnsListBox();
                updateDisplayedColumnsListBox();

                    //Reset the ListBoxes
               if (lbAvailableColumns1.Items.Count > 0)
               {
                    btnAddAll1.Enabled = true;
               }
               else
               {
                    btnAddAll1.Enabled = false;
               }

               // More than one item is required because the first displayed entry cannot be
               // removed, so a single item leaves nothing for Remove All to do.
               if (lbDisplayedColumns1.Items.Count > 1)
               {
                    btnRemoveAll1.Enabled = true;
               }
               else
               {
                    btnRemoveAll1.Enabled = false;
               }

               if (lbAvailableColumns2.Items.Count > 0)
                {
                    btnAddAll2.Enabled = true;
                }
               else
                {
                    btnAddAll2.Enabled = false;
                }

                if (lbDisplayedColumns2.Items.Count > 1)
                {
                    btnRemoveAll2.Enabled = true;
                }
                else
                {
                    btnRemoveAll2.Enabled = false;
                }
                

                //Copy for Cancel operation
                tempDisplayedColumnIndexesLAN.Clear();
                // The snapshot is taken here, not in the property setters, so Cancel returns to
                // the state the form opened with each time.
                foreach (int i in displayedColumnIndexesLAN)
                {
                    tempDisplayedColumnIndexesLAN.Add(i);
                }

                tempDisplayedColumnIndexesWAN.Clear();
                foreach (int i in displayedColumnIndexesWAN)
                {
                    tempDisplayedColumnIndexesWAN.Add(i);
                }

            }
            catch (Exception xe)
            {
                
            }

            CCServices ccServs = CCServices.GetClearCaseServices;

            if (ccServs.GetLANSearchService == null)
            {
                tcColumnSettings.SelectedIndex = 1;
                this.lblAvailableColumns1.Enabled= false;
                this.lblDisplayedColumns1.Enabled= false;
                this.lbAvailableColumns1.Enabled= false;
                this.lbDisplayedColumns1.Enabled = false;
                this.btnAdd1.Enabled = false;
                this.btnRemove1.Enabled = false;
                this.btnAddAll1.Enabled = false;
                this.btnRemoveAll1.Enabled = false;
                this.btnMoveUp1.Enabled = false;
                this.btnMoveDown1.Enabled = false;
                return;
            }
        
            if (ccServs.GetWANSearchService == null)
            {
                tcColumnSettings.SelectedIndex = 0;
                this.lblAvailableColumns2.Enabled= false;
                this.lblDisplayedColumns2.Enabled= false;
                this.lbAvailableColumns2.Enabled= false;
                this.lbDisplayedColumns2.Enabled = false;
                this.btnAdd2.Enabled = false;
                this.btnRemove2.Enabled = false;
                this.btnAddAll2.Enabled = false;
                this.btnRemoveAll2.Enabled = false;
                this.btnMoveUp2.Enabled = false;
                this.btnMoveDown2.Enabled = false;
            }
        }

        private void lbAvailableColumns1_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            //Enable Add
            if (lbAvailableColumns1.SelectedIndex == -1)
            {
                // Add is enabled only while an available column is selected; rebuilding the box
                // clears the selection and thus turns Add off again.
                btnAdd1.Enabled = false;
                return;
            }

            btnAdd1.Enabled = true;
        }

        private void btnAdd1_Click(object sender, System.EventArgs e)
        {
            if (lbAvailableColumns1.SelectedIndex == -1)
                return;

            try
            {
                // Because the box is sorted, its position says nothing about allColumns, so the
                // name is read and turned back into an index.
                string strCol = (string)lbAvailableColumns1.Items[lbAvailableColumns1.SelectedIndex];

                // New columns always go to the end of the displayed order.
                displayedColumnIndexesLAN.Add(getIndexOfAllColumns(strCol));
                updateAvailableColumnsListBox();
                updateDisplayedColumnsListBox();
                // Selecting the new last entry runs the selection handler, which enables Move Up
                // unless it is at position 1.
                lbDisplayedColumns1.SelectedIndex = lbDisplayedColumns1.Items.Count - 1;
            }
            catch (Exception xe)
            {

            }
           
            //Reset buttons
            btnAdd1.Enabled = false;
            // Add stays off after the rebuild because the selection was cleared, and Add All is
            // turned off only once nothing is left to add.
            if (lbAvailableColumns1.Items.Count == 0)
            {
                btnAddAll1.Enabled = false;
            }

            btnRemove1.Enabled = true;
            btnRemoveAll1.Enabled = true;
        }

        /// <summary>
        /// Linear search by exact, case-sensitive string equality that returns the first match, or
        /// -1 when no name matches. Callers only pass names taken from the available boxes, which
        /// are built from allColumns, so a match is found.
        /// </summary>
        private int getIndexOfAllColumns(string str)
        {
            for (int i = 0; i < allColumns.Length; i++)
            {
                if (allColumns[i].Equals(str))
                {
                    return i;
                }
            }

            return -1;
        }

        private void btnRemove1_Click(object sender, System.EventArgs e)
        {
            if (lbDisplayedColumns1.SelectedIndex == -1)
                return;

            try
            {
                // The name is saved before removal so the same column can be selected again in the
                // available box after the rebuild.
                string strCol = (string)lbDisplayedColumns1.Items[lbDisplayedColumns1.SelectedIndex];

                // Removes by box position, which equals list position; position 0 is protected
                // only because the selection handler keeps this button disabled there.
                displayedColumnIndexesLAN.RemoveAt(lbDisplayedColumns1.SelectedIndex);
                updateAvailableColumnsListBox();
                updateDisplayedColumnsListBox();
                // IndexOf finds the column's new place in the sorted box, and selecting it enables
                // Add for an immediate undo.
                lbAvailableColumns1.SelectedIndex = lbAvailableColumns1.Items.IndexOf(strCol);
            }
            catch (Exception xe)
            {

            }

            btnRemove1.Enabled = false;
            btnMoveUp1.Enabled = false;
            btnMoveDown1.Enabled = false;
            // One remaining item is the pinned first entry, so Remove All has nothing left to
            // remove.
            if (lbDisplayedColumns1.Items.Count == 1)
            {
                btnRemoveAll1.Enabled = false;
            }
            btnAdd1.Enabled = true;
            btnAddAll1.Enabled = true;
        }

        private void btnAddAll1_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Each pass takes the current first item and removes it from the box, so the loop
                // ends when the box is empty. In the sorted LAN box the new columns are appended
                // alphabetically.
                while(lbAvailableColumns1.Items.Count > 0)
                {
                    //-- Always move the 1st item
                    string str = (string)lbAvailableColumns1.Items[0];
                    displayedColumnIndexesLAN.Add(getIndexOfAllColumns(str));
                    lbAvailableColumns1.Items.RemoveAt(0);
                }

                updateAvailableColumnsListBox();
                updateDisplayedColumnsListBox();

                // Selecting position 0 runs the selection handler, which leaves Move and Remove
                // disabled for the pinned entry.
                lbDisplayedColumns1.SelectedIndex = 0;
            }
            catch (System.Exception xe)
            {

            }

            btnAdd1.Enabled = false;
            btnAddAll1.Enabled = false;
            btnRemoveAll1.Enabled = true;
        }

        private void btnRemoveAll1_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Removing position 1 again and again empties everything after the pinned first
                // entry; with [a, b, c] it goes [a, c] and then [a].
                while (displayedColumnIndexesLAN.Count > 1)
                {
                    //-- Always remove the 2nd item
                    displayedColumnIndexesLAN.RemoveAt(1);
                }

                updateAvailableColumnsListBox();
                updateDisplayedColumnsListBox();
                // Selecting the first available column enables Add through its selection handler.
                lbAvailableColumns1.SelectedIndex = 0;
            }
            catch (System.Exception xe)
            {

            }

            btnRemove1.Enabled = false;
            btnRemoveAll1.Enabled = false;
            btnMoveUp1.Enabled = false;
            btnMoveDown1.Enabled = false;
            btnAdd1.Enabled = true;
            btnAddAll1.Enabled = true;
        }

        //Tab 2 - Web View

        private void btnMoveUp2_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Same swap as the LAN tab's Move Up, applied to the WAN list; with [a, b, c] and
                // c selected, the result is [a, c, b].
                int index = lbDisplayedColumns2.SelectedIndex;
                int item = (int)displayedColumnIndexesWAN[index-1];
                displayedColumnIndexesWAN.RemoveAt(index-1);
                displayedColumnIndexesWAN.Insert(index,item);
                updateDisplayedColumnsListBox();
                lbDisplayedColumns2.SelectedIndex = index -1; 
            }
            catch (Exception xe)
            {

            }
        }

        private void btnMoveDown2_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Same swap as the LAN tab's Move Down; with [a, b, c] and b selected, the result
                // is [a, c, b].
                int index = lbDisplayedColumns2.SelectedIndex;
                int item = (int)displayedColumnIndexesWAN[index+1];
                displayedColumnIndexesWAN.RemoveAt(index+1);
                displayedColumnIndexesWAN.Insert(index,item);
                updateDisplayedColumnsListBox();
                lbDisplayedColumns2.SelectedIndex = index + 1; 
            }
            catch (Exception xe)
            {

            }
        }

        /// <summary>
        /// Uses the same position rules as the LAN handler, checked against the WAN list count:
        /// position 0 is locked, position 1 cannot move up, and the last position cannot move down.
        /// </summary>
        private void lbDisplayedColumns2_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            //Enable switching up/down buttons
            //Enable Remove button
            if (lbDisplayedColumns2.SelectedIndex == -1)
            {
                btnMoveUp2.Enabled = false;
                btnMoveDown2.Enabled = false;
                btnRemove2.Enabled = false;
                return;
            }

            //Click on producttype 
            if (lbDisplayedColumns2.SelectedIndex == 0)
            {
                btnMoveUp2.Enabled = false;
                btnMoveDown2.Enabled = false;
                btnRemove2.Enabled = false;
                return;
            }
            
            //Displayed columns list has items more than 2 - producttype and elementname
            if (lbDisplayedColumns2.SelectedIndex == displayedColumnIndexesWAN.Count-1)
            {
                //Click on last item 
                if (lbDisplayedColumns2.SelectedIndex == 1) //-- only 2 items - producttype, elementname
                {
                    // With two entries the last one is at position 1, and moving it up would
                    // displace the pinned first entry.
                    btnMoveUp2.Enabled = false;
                }
                else
                {
                    btnMoveUp2.Enabled = true;
                }
           
                btnMoveDown2.Enabled = false;
                btnRemove2.Enabled = true;
                return;
                
            }
            
            if (lbDisplayedColumns2.SelectedIndex == 1)
            {
                //Click on element next to producttype, elementname - cannot move up, can move down and delete
                btnMoveUp2.Enabled = false;
                btnMoveDown2.Enabled = true;
                btnRemove2.Enabled = true;  //-- happens for transition from 2 to 3 items in ListBox
                return;
            }
            //Click on something else
            btnMoveUp2.Enabled = true;
            btnMoveDown2.Enabled = true;
            btnRemove2.Enabled = true;
        }

        private void lbDisplayedColumns2_VisibleChanged(object sender, System.EventArgs e)
        {
            //Reset on entry
            lbAvailableColumns2.SelectedIndex = -1;
            // Clears both WAN selections whenever the box is shown or hidden, so the
            // selection-dependent buttons start disabled.
            lbDisplayedColumns2.SelectedIndex = -1;
        }

        private void lbAvailableColumns2_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            //Enable Add
            if (lbAvailableColumns2.SelectedIndex == -1)
            {
                btnAdd2.Enabled = false;
                return;
            }

            btnAdd2.Enabled = true;
        }

        private void btnAdd2_Click(object sender, System.EventArgs e)
        {
            if (lbAvailableColumns2.SelectedIndex == -1)
                return;

            try
            {
                // lbAvailableColumns2 is not sorted, but the name is still mapped through
                // getIndexOfAllColumns, so the code does not depend on box order.
                string strCol = (string)lbAvailableColumns2.Items[lbAvailableColumns2.SelectedIndex];

                displayedColumnIndexesWAN.Add(getIndexOfAllColumns(strCol));
                updateAvailableColumnsListBox();
                updateDisplayedColumnsListBox();
                // The new column is at the end of the list, so the last box entry is selected and
                // the selection handler sets the buttons for it.
                lbDisplayedColumns2.SelectedIndex = lbDisplayedColumns2.Items.Count - 1;
            }
            catch (Exception xe)
            {

            }
           
            //Reset buttons
            btnAdd2.Enabled = false;
            if (lbAvailableColumns2.Items.Count == 0)
            {
                btnAddAll2.Enabled = false;
            }

            btnRemove2.Enabled = true;
            btnRemoveAll2.Enabled = true;
        }

        private void btnRemove2_Click(object sender, System.EventArgs e)
        {
            if (lbDisplayedColumns2.SelectedIndex == -1)
                return;

            try
            {
                // The name is kept so the same column can be selected again in the available box
                // once it reappears there.
                string strCol = (string)lbDisplayedColumns2.Items[lbDisplayedColumns2.SelectedIndex];

                displayedColumnIndexesWAN.RemoveAt(lbDisplayedColumns2.SelectedIndex);
                updateAvailableColumnsListBox();
                updateDisplayedColumnsListBox();
                // The column reappears in the available box only if it lies in the WAN range 0 to
                // 4 and is not ACTIVITY; otherwise IndexOf returns -1 and nothing is selected.
                lbAvailableColumns2.SelectedIndex = lbAvailableColumns2.Items.IndexOf(strCol);
            }
            catch (Exception xe)
            {

            }

            btnRemove2.Enabled = false;
            btnMoveUp2.Enabled = false;
            btnMoveDown2.Enabled = false;
            if (lbDisplayedColumns2.Items.Count == 1)
            {
                btnRemoveAll2.Enabled = false;
            }
            btnAdd2.Enabled = true;
            btnAddAll2.Enabled = true;
        }

        private void btnAddAll2_Click(object sender, System.EventArgs e)
        {
            try
            {
                // The WAN available box keeps index order, so Add All appends the offered columns
                // in ascending index order.
                while(lbAvailableColumns2.Items.Count > 0)
                {
                    //-- Always move the 1st item
                    string str = (string)lbAvailableColumns2.Items[0];
                    displayedColumnIndexesWAN.Add(getIndexOfAllColumns(str));
                    lbAvailableColumns2.Items.RemoveAt(0);
                }

                updateAvailableColumnsListBox();
                updateDisplayedColumnsListBox();

                lbDisplayedColumns2.SelectedIndex = 0;
            }
            catch (System.Exception xe)
            {

            }

            btnAdd2.Enabled = false;
            btnAddAll2.Enabled = false;
            btnRemoveAll2.Enabled = true;
        }

        private void btnRemoveAll2_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Removes everything after the pinned first entry, the same way as the LAN
                // version.
                while (displayedColumnIndexesWAN.Count > 1)
                {
                    //-- Always remove the 2nd item
                    displayedColumnIndexesWAN.RemoveAt(1);
                }

                updateAvailableColumnsListBox();
                updateDisplayedColumnsListBox();
                lbAvailableColumns2.SelectedIndex = 0;
            }
            catch (System.Exception xe)
            {

            }

            btnRemove2.Enabled = false;
            btnRemoveAll2.Enabled = false;
            btnMoveUp2.Enabled = false;
            btnMoveDown2.Enabled = false;
            btnAdd2.Enabled = true;
            btnAddAll2.Enabled = true;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // The components container is disposed only on an explicit Dispose; base.Dispose runs
            // in both cases and releases the form's controls.
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
		
        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ColumnSettings));
            this.tcColumnSettings = new System.Windows.Forms.TabControl();
            this.DynSnapViewTab = new System.Windows.Forms.TabPage();
            this.lblDisplayedColumns1 = new System.Windows.Forms.Label();
            this.lblAvailableColumns1 = new System.Windows.Forms.Label();
            this.btnMoveDown1 = new System.Windows.Forms.Button();
            this.btnMoveUp1 = new System.Windows.Forms.Button();
            this.btnRemoveAll1 = new System.Windows.Forms.Button();
            this.btnAddAll1 = new System.Windows.Forms.Button();
            this.btnRemove1 = new System.Windows.Forms.Button();
            this.btnAdd1 = new System.Windows.Forms.Button();
            this.lbDisplayedColumns1 = new System.Windows.Forms.ListBox();
            this.lbAvailableColumns1 = new System.Windows.Forms.ListBox();
            this.WebViewTab = new System.Windows.Forms.TabPage();
            this.lblDisplayedColumns2 = new System.Windows.Forms.Label();
            this.lblAvailableColumns2 = new System.Windows.Forms.Label();
            this.btnMoveDown2 = new System.Windows.Forms.Button();
            this.btnMoveUp2 = new System.Windows.Forms.Button();
            this.btnRemoveAll2 = new System.Windows.Forms.Button();
            this.btnAddAll2 = new System.Windows.Forms.Button();
            this.btnRemove2 = new System.Windows.Forms.Button();
            this.btnAdd2 = new System.Windows.Forms.Button();
            this.lbDisplayedColumns2 = new System.Windows.Forms.ListBox();
            this.lbAvailableColumns2 = new System.Windows.Forms.ListBox();
            this.btnCancel1 = new System.Windows.Forms.Button();
            this.btnOK1 = new System.Windows.Forms.Button();
            this.tcColumnSettings.SuspendLayout();
            this.DynSnapViewTab.SuspendLayout();
            this.WebViewTab.SuspendLayout();
            this.SuspendLayout();
            // 
            // tcColumnSettings
            // 
            this.tcColumnSettings.AccessibleDescription = null;
            this.tcColumnSettings.AccessibleName = null;
            resources.ApplyResources(this.tcColumnSettings, "tcColumnSettings");
            this.tcColumnSettings.BackgroundImage = null;
            this.tcColumnSettings.Controls.Add(this.DynSnapViewTab);
            this.tcColumnSettings.Controls.Add(this.WebViewTab);
            this.tcColumnSettings.Font = null;
            this.tcColumnSettings.Name = "tcColumnSettings";
            this.tcColumnSettings.SelectedIndex = 0;
            // 
            // DynSnapViewTab
            // 
            this.DynSnapViewTab.AccessibleDescription = null;
            this.DynSnapViewTab.AccessibleName = null;
            resources.ApplyResources(this.DynSnapViewTab, "DynSnapViewTab");
            this.DynSnapViewTab.BackgroundImage = null;
            this.DynSnapViewTab.Controls.Add(this.lblDisplayedColumns1);
            this.DynSnapViewTab.Controls.Add(this.lblAvailableColumns1);
            this.DynSnapViewTab.Controls.Add(this.btnMoveDown1);
            this.DynSnapViewTab.Controls.Add(this.btnMoveUp1);
            this.DynSnapViewTab.Controls.Add(this.btnRemoveAll1);
            this.DynSnapViewTab.Controls.Add(this.btnAddAll1);
            this.DynSnapViewTab.Controls.Add(this.btnRemove1);
            this.DynSnapViewTab.Controls.Add(this.btnAdd1);
            this.DynSnapViewTab.Controls.Add(this.lbDisplayedColumns1);
            this.DynSnapViewTab.Controls.Add(this.lbAvailableColumns1);
            this.DynSnapViewTab.Font = null;
            this.DynSnapViewTab.Name = "DynSnapViewTab";
            this.DynSnapViewTab.UseVisualStyleBackColor = true;
            // 
            // lblDisplayedColumns1
            // 
            this.lblDisplayedColumns1.AccessibleDescription = null;
            this.lblDisplayedColumns1.AccessibleName = null;
            resources.ApplyResources(this.lblDisplayedColumns1, "lblDisplayedColumns1");
            this.lblDisplayedColumns1.Font = null;
            this.lblDisplayedColumns1.Name = "lblDisplayedColumns1";
            // 
            // lblAvailableColumns1
            // 
            this.lblAvailableColumns1.AccessibleDescription = null;
            this.lblAvailableColumns1.AccessibleName = null;
            resources.ApplyResources(this.lblAvailableColumns1, "lblAvailableColumns1");
            this.lblAvailableColumns1.Font = null;
            this.lblAvailableColumns1.Name = "lblAvailableColumns1";
            // 
            // btnMoveDown1
            // 
            this.btnMoveDown1.AccessibleDescription = null;
            this.btnMoveDown1.AccessibleName = null;
            resources.ApplyResources(this.btnMoveDown1, "btnMoveDown1");
            this.btnMoveDown1.BackgroundImage = null;
            this.btnMoveDown1.Font = null;
            this.btnMoveDown1.Name = "btnMoveDown1";
            this.btnMoveDown1.UseVisualStyleBackColor = true;
            this.btnMoveDown1.Click += new System.EventHandler(this.btnMoveDown1_Click);
            // 
            // btnMoveUp1
            // 
            this.btnMoveUp1.AccessibleDescription = null;
            this.btnMoveUp1.AccessibleName = null;
            resources.ApplyResources(this.btnMoveUp1, "btnMoveUp1");
            this.btnMoveUp1.BackgroundImage = null;
            this.btnMoveUp1.Font = null;
            this.btnMoveUp1.Name = "btnMoveUp1";
            this.btnMoveUp1.UseVisualStyleBackColor = true;
            this.btnMoveUp1.Click += new System.EventHandler(this.btnMoveUp1_Click);
            // 
            // btnRemoveAll1
            // 
            this.btnRemoveAll1.AccessibleDescription = null;
            this.btnRemoveAll1.AccessibleName = null;
            resources.ApplyResources(this.btnRemoveAll1, "btnRemoveAll1");
            this.btnRemoveAll1.BackgroundImage = null;
            this.btnRemoveAll1.Font = null;
            this.btnRemoveAll1.Name = "btnRemoveAll1";
            this.btnRemoveAll1.UseVisualStyleBackColor = true;
            this.btnRemoveAll1.Click += new System.EventHandler(this.btnRemoveAll1_Click);
            // 
            // btnAddAll1
            // 
            this.btnAddAll1.AccessibleDescription = null;
            this.btnAddAll1.AccessibleName = null;
            resources.ApplyResources(this.btnAddAll1, "btnAddAll1");
            this.btnAddAll1.BackgroundImage = null;
            this.btnAddAll1.Font = null;
            this.btnAddAll1.Name = "btnAddAll1";
            this.btnAddAll1.UseVisualStyleBackColor = true;
            this.btnAddAll1.Click += new System.EventHandler(this.btnAddAll1_Click);
            // 
            // btnRemove1
            // 
            this.btnRemove1.AccessibleDescription = null;
            this.btnRemove1.AccessibleName = null;
            resources.ApplyResources(this.btnRemove1, "btnRemove1");
            this.btnRemove1.BackgroundImage = null;
            this.btnRemove1.Font = null;
            this.btnRemove1.Name = "btnRemove1";
            this.btnRemove1.UseVisualStyleBackColor = true;
            this.btnRemove1.Click += new System.EventHandler(this.btnRemove1_Click);
            // 
            // btnAdd1
            // 
            this.btnAdd1.AccessibleDescription = null;
            this.btnAdd1.AccessibleName = null;
            resources.ApplyResources(this.btnAdd1, "btnAdd1");
            this.btnAdd1.BackgroundImage = null;
            this.btnAdd1.Font = null;
            this.btnAdd1.Name = "btnAdd1";
            this.btnAdd1.UseVisualStyleBackColor = true;
            this.btnAdd1.Click += new System.EventHandler(this.btnAdd1_Click);
            // 
            // lbDisplayedColumns1
            // 
            this.lbDisplayedColumns1.AccessibleDescription = null;
            this.lbDisplayedColumns1.AccessibleName = null;
            resources.ApplyResources(this.lbDisplayedColumns1, "lbDisplayedColumns1");
            this.lbDisplayedColumns1.BackgroundImage = null;
            this.lbDisplayedColumns1.Font = null;
            this.lbDisplayedColumns1.FormattingEnabled = true;
            this.lbDisplayedColumns1.Name = "lbDisplayedColumns1";
            this.lbDisplayedColumns1.SelectedIndexChanged += new System.EventHandler(this.lbDisplayedColumns1_SelectedIndexChanged);
            this.lbDisplayedColumns1.VisibleChanged += new System.EventHandler(this.lbDisplayedColumns1_VisibleChanged);
            // 
            // lbAvailableColumns1
            // 
            this.lbAvailableColumns1.AccessibleDescription = null;
            this.lbAvailableColumns1.AccessibleName = null;
            resources.ApplyResources(this.lbAvailableColumns1, "lbAvailableColumns1");
            this.lbAvailableColumns1.BackgroundImage = null;
            this.lbAvailableColumns1.Font = null;
            this.lbAvailableColumns1.FormattingEnabled = true;
            this.lbAvailableColumns1.Name = "lbAvailableColumns1";
            this.lbAvailableColumns1.Sorted = true;
            this.lbAvailableColumns1.SelectedIndexChanged += new System.EventHandler(this.lbAvailableColumns1_SelectedIndexChanged);
            // 
            // WebViewTab
            // 
            this.WebViewTab.AccessibleDescription = null;
            this.WebViewTab.AccessibleName = null;
            resources.ApplyResources(this.WebViewTab, "WebViewTab");
            this.WebViewTab.BackgroundImage = null;
            this.WebViewTab.Controls.Add(this.lblDisplayedColumns2);
            this.WebViewTab.Controls.Add(this.lblAvailableColumns2);
            this.WebViewTab.Controls.Add(this.btnMoveDown2);
            this.WebViewTab.Controls.Add(this.btnMoveUp2);
            this.WebViewTab.Controls.Add(this.btnRemoveAll2);
            this.WebViewTab.Controls.Add(this.btnAddAll2);
            this.WebViewTab.Controls.Add(this.btnRemove2);
            this.WebViewTab.Controls.Add(this.btnAdd2);
            this.WebViewTab.Controls.Add(this.lbDisplayedColumns2);
            this.WebViewTab.Controls.Add(this.lbAvailableColumns2);
            this.WebViewTab.Font = null;
            this.WebViewTab.Name = "WebViewTab";
            this.WebViewTab.UseVisualStyleBackColor = true;
            // 
            // lblDisplayedColumns2
            // 
            this.lblDisplayedColumns2.AccessibleDescription = null;
            this.lblDisplayedColumns2.AccessibleName = null;
            resources.ApplyResources(this.lblDisplayedColumns2, "lblDisplayedColumns2");
            this.lblDisplayedColumns2.Font = null;
            this.lblDisplayedColumns2.Name = "lblDisplayedColumns2";
            // 
            // lblAvailableColumns2
            // 
            this.lblAvailableColumns2.AccessibleDescription = null;
            this.lblAvailableColumns2.AccessibleName = null;
            resources.ApplyResources(this.lblAvailableColumns2, "lblAvailableColumns2");
            this.lblAvailableColumns2.Font = null;
            this.lblAvailableColumns2.Name = "lblAvailableColumns2";
            // 
            // btnMoveDown2
            // 
            this.btnMoveDown2.AccessibleDescription = null;
            this.btnMoveDown2.AccessibleName = null;
            resources.ApplyResources(this.btnMoveDown2, "btnMoveDown2");
            this.btnMoveDown2.BackgroundImage = null;
            this.btnMoveDown2.Font = null;
            this.btnMoveDown2.Name = "btnMoveDown2";
            this.btnMoveDown2.UseVisualStyleBackColor = true;
            this.btnMoveDown2.Click += new System.EventHandler(this.btnMoveDown2_Click);
            // 
            // btnMoveUp2
            // 
            this.btnMoveUp2.AccessibleDescription = null;
            this.btnMoveUp2.AccessibleName = null;
            resources.ApplyResources(this.btnMoveUp2, "btnMoveUp2");
            this.btnMoveUp2.BackgroundImage = null;
            this.btnMoveUp2.Font = null;
            this.btnMoveUp2.Name = "btnMoveUp2";
            this.btnMoveUp2.UseVisualStyleBackColor = true;
            this.btnMoveUp2.Click += new System.EventHandler(this.btnMoveUp2_Click);
            // 
            // btnRemoveAll2
            // 
            this.btnRemoveAll2.AccessibleDescription = null;
            this.btnRemoveAll2.AccessibleName = null;
            resources.ApplyResources(this.btnRemoveAll2, "btnRemoveAll2");
            this.btnRemoveAll2.BackgroundImage = null;
            this.btnRemoveAll2.Font = null;
            this.btnRemoveAll2.Name = "btnRemoveAll2";
            this.btnRemoveAll2.UseVisualStyleBackColor = true;
            this.btnRemoveAll2.Click += new System.EventHandler(this.btnRemoveAll2_Click);
            // 
            // btnAddAll2
            // 
            this.btnAddAll2.AccessibleDescription = null;
            this.btnAddAll2.AccessibleName = null;
            resources.ApplyResources(this.btnAddAll2, "btnAddAll2");
            this.btnAddAll2.BackgroundImage = null;
            this.btnAddAll2.Font = null;
            this.btnAddAll2.Name = "btnAddAll2";
            this.btnAddAll2.UseVisualStyleBackColor = true;
            this.btnAddAll2.Click += new System.EventHandler(this.btnAddAll2_Click);
            // 
            // btnRemove2
            // 
            this.btnRemove2.AccessibleDescription = null;
            this.btnRemove2.AccessibleName = null;
            resources.ApplyResources(this.btnRemove2, "btnRemove2");
            this.btnRemove2.BackgroundImage = null;
            this.btnRemove2.Font = null;
            this.btnRemove2.Name = "btnRemove2";
            this.btnRemove2.UseVisualStyleBackColor = true;
            this.btnRemove2.Click += new System.EventHandler(this.btnRemove2_Click);
            // 
            // btnAdd2
            // 
            this.btnAdd2.AccessibleDescription = null;
            this.btnAdd2.AccessibleName = null;
            resources.ApplyResources(this.btnAdd2, "btnAdd2");
            this.btnAdd2.BackgroundImage = null;
            this.btnAdd2.Font = null;
            this.btnAdd2.Name = "btnAdd2";
            this.btnAdd2.UseVisualStyleBackColor = true;
            this.btnAdd2.Click += new System.EventHandler(this.btnAdd2_Click);
            // 
            // lbDisplayedColumns2
            // 
            this.lbDisplayedColumns2.AccessibleDescription = null;
            this.lbDisplayedColumns2.AccessibleName = null;
            resources.ApplyResources(this.lbDisplayedColumns2, "lbDisplayedColumns2");
            this.lbDisplayedColumns2.BackgroundImage = null;
            this.lbDisplayedColumns2.Font = null;
            this.lbDisplayedColumns2.FormattingEnabled = true;
            this.lbDisplayedColumns2.Name = "lbDisplayedColumns2";
            this.lbDisplayedColumns2.SelectedIndexChanged += new System.EventHandler(this.lbDisplayedColumns2_SelectedIndexChanged);
            this.lbDisplayedColumns2.VisibleChanged += new System.EventHandler(this.lbDisplayedColumns2_VisibleChanged);
            // 
            // lbAvailableColumns2
            // 
            this.lbAvailableColumns2.AccessibleDescription = null;
            this.lbAvailableColumns2.AccessibleName = null;
            resources.ApplyResources(this.lbAvailableColumns2, "lbAvailableColumns2");
            this.lbAvailableColumns2.BackgroundImage = null;
            this.lbAvailableColumns2.Font = null;
            this.lbAvailableColumns2.FormattingEnabled = true;
            this.lbAvailableColumns2.Name = "lbAvailableColumns2";
            this.lbAvailableColumns2.SelectedIndexChanged += new System.EventHandler(this.lbAvailableColumns2_SelectedIndexChanged);
            // 
            // btnCancel1
            // 
            this.btnCancel1.AccessibleDescription = null;
            this.btnCancel1.AccessibleName = null;
            resources.ApplyResources(this.btnCancel1, "btnCancel1");
            this.btnCancel1.BackgroundImage = null;
            this.btnCancel1.Font = null;
            this.btnCancel1.Name = "btnCancel1";
            this.btnCancel1.UseVisualStyleBackColor = true;
            this.btnCancel1.Click += new System.EventHandler(this.btnCancel1_Click);
            // 
            // btnOK1
            // 
            this.btnOK1.AccessibleDescription = null;
            this.btnOK1.AccessibleName = null;
            resources.ApplyResources(this.btnOK1, "btnOK1");
            this.btnOK1.BackgroundImage = null;
            this.btnOK1.Font = null;
            this.btnOK1.Name = "btnOK1";
            this.btnOK1.UseVisualStyleBackColor = true;
            this.btnOK1.Click += new System.EventHandler(this.btnOK1_Click);
            // 
            // ColumnSettings
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.btnCancel1);
            this.Controls.Add(this.btnOK1);
            this.Controls.Add(this.tcColumnSettings);
            this.Font = null;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Icon = null;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ColumnSettings";
            this.ShowIcon = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.TopMost = true;
            this.Shown += new System.EventHandler(this.ColumnSettings_Shown);
            this.tcColumnSettings.ResumeLayout(false);
            this.DynSnapViewTab.ResumeLayout(false);
            this.WebViewTab.ResumeLayout(false);
            this.WebViewTab.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Page 0 holds the LAN controls with suffix 1 and page 1 holds the WAN controls with
        /// suffix 2; SelectedTab and the service checks rely on this order.
        /// </summary>
        private System.Windows.Forms.TabControl tcColumnSettings;
        private System.Windows.Forms.TabPage DynSnapViewTab;
        private System.Windows.Forms.TabPage WebViewTab;
        private System.Windows.Forms.Button btnMoveDown1;
        private System.Windows.Forms.Button btnMoveUp1;
        private System.Windows.Forms.Button btnRemoveAll1;
        private System.Windows.Forms.Button btnAddAll1;
        private System.Windows.Forms.Button btnRemove1;
        private System.Windows.Forms.Button btnAdd1;
        private System.Windows.Forms.ListBox lbDisplayedColumns1;
        /// <summary>
        /// Sorted in the designer, so every lookup from this box goes by column name, not by
        /// position.
        /// </summary>
        private System.Windows.Forms.ListBox lbAvailableColumns1;
        private System.Windows.Forms.Button btnMoveDown2;
        private System.Windows.Forms.Button btnMoveUp2;
        private System.Windows.Forms.Button btnRemoveAll2;
        private System.Windows.Forms.Button btnAddAll2;
        private System.Windows.Forms.Button btnRemove2;
        private System.Windows.Forms.Button btnAdd2;
        private System.Windows.Forms.ListBox lbDisplayedColumns2;
        /// <summary>
        /// Not sorted, so it keeps the ascending index order produced by
        /// updateAvailableColumnsListBox.
        /// </summary>
        private System.Windows.Forms.ListBox lbAvailableColumns2;
        private System.Windows.Forms.Label lblDisplayedColumns1;
        private System.Windows.Forms.Label lblAvailableColumns1;
        private System.Windows.Forms.Label lblDisplayedColumns2;
        private System.Windows.Forms.Label lblAvailableColumns2;
        /// <summary>
        /// OK and Cancel sit on the form outside the tab pages, so each acts on both tabs at once.
        /// </summary>
        private System.Windows.Forms.Button btnCancel1;
        private System.Windows.Forms.Button btnOK1;

    }
}
