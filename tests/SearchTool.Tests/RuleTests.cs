/*
 * Pins down the rules the jobs rest on: CCSearch's view-kind checks, how folder options narrow or
 * widen a search, state texts and tools for each view kind, how state changes update or drop rows,
 * and the column dialog's buttons and cancel. It also covers selection-driven enabling, settings
 * kept between sessions and a few UI edge cases. The facts share Fixture's view builder and the
 * Gui wrapper with JobTests. The column-settings facts open the dialog directly through
 * Fixture.ShowColumnSettings with LAN and WAN index lists, and read DisplayedColumnIndexesLAN and
 * DisplayedColumnIndexesWAN back.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CCToolWindow;
using Xunit;

namespace SearchTool.Tests
{
    /// <summary>The rules, branches and error paths that the jobs rest on.</summary>
    public class RuleTests
    {
        [Fact]
        public void ViewKindChecksOfCCSearch()
        {
            CCToolWindow.CCSearch search = new CCToolWindow.CCSearch();
            // Each kind gets a view with one folder a. Exactly one check holds per kind, except
            // "dynamic web", which is only WAN, because the WAN check is expected wherever the
            // kind contains web. getViewRoot returns the view root from a subfolder.
            foreach (string kind in new[] { "dynamic", "snapshot", "web", "dynamic web", "automatic", "unknown" })
            {
                string view = Fixture.MakeView("kind = " + kind, "a/");
                string folder = Path.Combine(view, "a");
                Assert.Equal(kind == "dynamic", search.isInsideDynamicView(folder));
                Assert.Equal(kind == "snapshot", search.isInsideSnaphotView(folder));
                Assert.Equal(kind.Contains("web"), search.isInsideWANView(folder));
                Assert.Equal(kind == "automatic", search.isInsideAutomaticView(folder));
                Assert.Equal(kind == "unknown", search.isNonView(folder));
                Assert.Equal(view, search.getViewRoot(folder));
            }
            // A plain temp folder counts as non-view and has an empty root.
            string outside = Fixture.TempDir();
            Assert.True(search.isNonView(outside));
            Assert.Equal("", search.getViewRoot(outside));
        }

        [Fact]
        public void FolderOptionsNarrowOrWidenTheSearch()
        {
            // Four reserved elements in a dynamic view, spread over v1/d, v1/d/sub, v1 and v2;
            // every search starts at v1/d.
            string view = Fixture.MakeView("kind = dynamic; [v1/d/x.c]; checkout = reserved; [v1/d/sub/y.c]; checkout = reserved; " +
                "[v1/z.c]; checkout = reserved; [v2/w.c]; checkout = reserved", "v1/d/x.c", "v1/d/sub/y.c", "v1/z.c", "v2/w.c");
            using (Gui gui = new Gui())
            {
                // Sets the folder option before each search, so each call shows only that option's
                // rows.
                Func<string, string[]> search = option =>
                {
                    gui.Find<RadioButton>(option).Checked = true;
                    gui.Search(Path.Combine(view, "v1", "d"));
                    return gui.Names();
                };
                // No widens nothing and gives only x.c; Subfolders adds sub/y.c; All folders adds
                // v1's z.c; All VOBs adds v2's w.c, with y.c listed ahead of x.c each time.
                Assert.Equal(new[] { "x.c" }, search("rbNo"));
                Assert.Equal(new[] { "y.c", "x.c" }, search("rbSubfolders"));
                Assert.Equal(new[] { "y.c", "x.c", "z.c" }, search("rbAllFolders"));
                Assert.Equal(new[] { "y.c", "x.c", "z.c", "w.c" }, search("rbAllVOBs"));
            }
        }

        [Fact]
        public void HijackedAreSoughtOnlyInSnapshotAndWebViews()
        {
            string snapshot = Fixture.SnapshotView();
            string dynamicView = Fixture.SnapshotView("dynamic");
            string automatic = Fixture.SnapshotView("automatic");
            using (Gui gui = new Gui())
            {
                CheckBox hijacked = gui.Find<CheckBox>("cbHijackedFiles");
                GroupBox folders = gui.Find<GroupBox>("gbAdditionalFolders");
                // With hijacked ticked for a snapshot view, typing an automatic view must disable
                // both the hijacked box and the additional-folders group.
                gui.TickHijacked(snapshot);
                gui.Control.getSearchFolderComboBox().Text = automatic;
                Fixture.WaitFor(() => !folders.Enabled && !hijacked.Enabled);
                // The dynamic view enables the folders group again, but hj.c isn't listed although
                // the tick is set, while the snapshot view does list it.
                gui.Search(dynamicView);
                Assert.True(folders.Enabled);
                Assert.Equal(new[] { "co.c" }, gui.Names());
                gui.Search(snapshot);
                Assert.Equal(new[] { "co.c", "hj.c" }, gui.Names());
            }
        }

        [Fact]
        public void StateTextsOfLanAndWanViews()
        {
            // In the web view, a.c's reserved checkout shows as plain "checked out", and hijacked
            // b.c isn't listed, since the hijacked box was not ticked.
            string web = Fixture.MakeView("kind = web; [a.c]; checkout = reserved; [b.c]; hijacked = yes", "a.c", "b.c");
            string snapshot = Fixture.MakeView("kind = snapshot; [a.c]; checkout = unreserved", "a.c");
            using (Gui gui = new Gui())
            {
                gui.Search(web);
                Assert.Equal(new[] { "checked out" }, gui.Column(2));
                gui.Search(snapshot);
                Assert.Equal(new[] { "checked out (unreserved)" }, gui.Column(2));
            }
        }

        [Fact]
        public void AutomaticViewsUseTheLanSearchAndTools()
        {
            // An automatic view shows the LAN state texts, hands tools to the host tagged LAN, and
            // drops a.c from the rows on check-in.
            string view = Fixture.MakeView("kind = automatic; [a.c]; checkout = reserved; [b.c]; checkout = unreserved", "a.c", "b.c");
            using (Gui gui = new Gui())
            {
                gui.Search(view);
                Assert.Equal(new[] { "checked out (reserved)", "checked out (unreserved)" }, gui.Column(2));
                gui.Select("b.c");
                Assert.StartsWith("[host LAN] History: " + Path.Combine(view, "b.c"), Fixture.HostOutput(() => gui.Click(gui.Tool("tsbHistory"))));
                gui.Select("a.c");
                gui.Click(gui.Tool("tsbCheckIn"));
                Assert.Equal(new[] { "b.c" }, gui.Names());
            }
        }

        [Fact]
        public void StateChangesUpdateOrDropTheRows()
        {
            // a.c is reserved, b.c unreserved, c.c and d.c hijacked, and e.txt has no record, so
            // it is view-private.
            string view = Fixture.MakeView("kind = snapshot; [a.c]; checkout = reserved; [b.c]; checkout = unreserved; " +
                "[c.c]; hijacked = yes; [d.c]; hijacked = yes", "a.c", "b.c", "c.c", "d.c", "e.txt");
            using (Gui gui = new Gui())
            {
                gui.Find<CheckBox>("cbViewPrivateFiles").Checked = true;
                gui.TickHijacked(view);
                gui.Search(view);
                gui.Select("a.c");
                // Undoing a checkout and undoing a hijack drop a.c and c.c; reserving b.c,
                // checking out d.c and adding e.txt keep those rows, each now a reserved checkout.
                gui.Click(gui.Tool("tsbUndoCO"));
                gui.Select("b.c");
                gui.Click(gui.Tool("tsbReserve"));
                gui.Select("c.c");
                gui.Click(gui.Menu("tsmiUndoHJ"));
                gui.Select("d.c");
                gui.Click(gui.Tool("tsbCheckOut"));
                gui.Select("e.txt");
                gui.Click(gui.Tool("tsbAddToSC"));
                Assert.Equal(new[] { "b.c", "d.c", "e.txt" }, gui.Names());
                Assert.Equal(Enumerable.Repeat("checked out (reserved)", 3), gui.Column(2));
                // The rows dropped are gone from the shared list too: a rewrite of the rows keeps each on its element.
                gui.Click(gui.Tool("tsbLeafname"));
                Assert.Equal(new[] { "b.c", "d.c", "e.txt" }, gui.Column(0));
            }
        }

        [Fact]
        public void ColumnSettingsKeepNameFirstAndCancelRestores()
        {
            // The dialog opens with LAN columns 0, 1, 2 and WAN columns 0, 1.
            ColumnSettings settings = Fixture.ShowColumnSettings(new ArrayList { 0, 1, 2 }, new ArrayList { 0, 1 });
            Func<string, Button> button = name => (Button)settings.Controls.Find(name, true)[0];
            ListBox displayed = (ListBox)settings.Controls.Find("lbDisplayedColumns1", true)[0];
            // Name, at index 0, can't be removed or moved, and index 1 can't move up past it, so
            // Name stays first.
            displayed.SelectedIndex = 0;
            Assert.False(button("btnRemove1").Enabled || button("btnMoveUp1").Enabled || button("btnMoveDown1").Enabled);
            displayed.SelectedIndex = 1;
            Assert.False(button("btnMoveUp1").Enabled);
            // Moving index 1 down swaps it with the next entry, giving 0, 2, 1; remove all keeps
            // Name alone, and add all gives all six.
            button("btnMoveDown1").PerformClick();
            Assert.Equal(new ArrayList { 0, 2, 1 }, settings.DisplayedColumnIndexesLAN);
            button("btnRemoveAll1").PerformClick();
            Assert.Equal(new ArrayList { 0 }, settings.DisplayedColumnIndexesLAN);
            button("btnAddAll1").PerformClick();
            Assert.Equal(6, settings.DisplayedColumnIndexesLAN.Count);
            // Tab 1 is the WAN tab, and DoEvents lets the tab change take effect. Adding View,
            // which is index 4, appends it to give 0, 1, 4.
            settings.SelectedTab = 1;
            Application.DoEvents();
            ((ListBox)settings.Controls.Find("lbAvailableColumns2", true)[0]).SelectedItem = "View";
            button("btnAdd2").PerformClick();
            Assert.Equal(new ArrayList { 0, 1, 4 }, settings.DisplayedColumnIndexesWAN);
            // Cancel on either tab restores both lists to what the dialog opened with.
            button("btnCancel1").PerformClick();
            Assert.Equal(new ArrayList { 0, 1, 2 }, settings.DisplayedColumnIndexesLAN);
            Assert.Equal(new ArrayList { 0, 1 }, settings.DisplayedColumnIndexesWAN);
            settings.Dispose();
        }

        [Fact]
        public void ColumnSettingsMoveNothingAfterRemove()
        {
            // Removing index 1 from 0, 1, 2 leaves 0, 2; the moves after it then change nothing,
            // and on the WAN tab moving down after remove all leaves Name alone.
            ColumnSettings settings = Fixture.ShowColumnSettings(new ArrayList { 0, 1, 2 }, new ArrayList { 0, 1, 2 });
            Func<string, Control> control = name => settings.Controls.Find(name, true)[0];
            ((ListBox)control("lbDisplayedColumns1")).SelectedIndex = 1;
            ((Button)control("btnRemove1")).PerformClick();
            ((Button)control("btnMoveDown1")).PerformClick();
            ((Button)control("btnMoveUp1")).PerformClick();
            Assert.Equal(new ArrayList { 0, 2 }, settings.DisplayedColumnIndexesLAN);
            settings.SelectedTab = 1;
            ((ListBox)control("lbDisplayedColumns2")).SelectedIndex = 1;
            ((Button)control("btnRemoveAll2")).PerformClick();
            ((Button)control("btnMoveDown2")).PerformClick();
            Assert.Equal(new ArrayList { 0 }, settings.DisplayedColumnIndexesWAN);
            settings.Dispose();
        }

        [Fact]
        public void ColumnSettingsOpenedAgainShowTheListsAndTabOfNow()
        {
            string snapshot = Fixture.SnapshotView();
            string web = Fixture.MakeView("kind = web; [a.c]; checkout = reserved", "a.c");
            using (Gui gui = new Gui())
            {
                Func<Form, string, Control> control = (dialog, name) => dialog.Controls.Find(name, true)[0];
                gui.Search(snapshot);
                // The remove all cancelled here must not carry over: reopened, the dialog still
                // offers remove all.
                Fixture.Dialogs(() => gui.Click(gui.Tool("tsbColumnSettings")), dialog =>
                {
                    ((Button)control(dialog, "btnRemoveAll1")).PerformClick();
                    ((Button)control(dialog, "btnCancel1")).PerformClick();
                });
                bool removeAll = false;
                Fixture.Dialogs(() => gui.Click(gui.Tool("tsbColumnSettings")), dialog =>
                {
                    removeAll = control(dialog, "btnRemoveAll1").Enabled;
                    ((Button)control(dialog, "btnCancel1")).PerformClick();
                });
                Assert.True(removeAll);
                // After a web-view search, the dialog opens on the WAN tab, so only the second
                // displayed list is visible.
                gui.Search(web);
                bool[] shown = null;
                Fixture.Dialogs(() => gui.Click(gui.Tool("tsbColumnSettings")), dialog =>
                {
                    shown = new[] { control(dialog, "lbDisplayedColumns1").Visible, control(dialog, "lbDisplayedColumns2").Visible };
                    ((Button)control(dialog, "btnCancel1")).PerformClick();
                });
                Assert.Equal(new[] { false, true }, shown);
            }
        }

        [Fact]
        public void SelectionRulesOfToolStripAndMenu()
        {
            string web = Fixture.MakeView("kind = web; [a.c]; checkout = reserved; [b.c]; hijacked = yes", "a.c", "b.c");
            string snapshot = Fixture.SnapshotView();
            string disconnected = Fixture.MakeView("kind = web; disconnected = yes; [a.c]; checkout = reserved", "a.c");
            using (Gui gui = new Gui())
            {
                // In a web view, a checked-out file allows check-in and undo checkout but neither
                // reserve nor unreserve; a hijacked file allows check out and compare.
                gui.TickHijacked(web);
                gui.Search(web);
                gui.Select("a.c");
                Assert.True(gui.Tool("tsbCheckIn").Enabled && gui.Tool("tsbUndoCO").Enabled);
                Assert.False(gui.Tool("tsbReserve").Enabled || gui.Tool("tsbUnreserve").Enabled);
                gui.Select("b.c");
                Assert.True(gui.Tool("tsbCheckOut").Enabled && gui.Tool("tsbCompare").Enabled);

                gui.Search(snapshot);
                gui.Select("hj.c");
                // Compare is off for a hijacked file in a snapshot view until it is selected with
                // UseCTEPreference on; it stays on after the preference is turned off, so the
                // state is set when the row is selected.
                Assert.False(gui.Tool("tsbCompare").Enabled);
                Fixture.Host.UseCTEPreference = true;
                gui.Select("co.c");
                gui.Select("hj.c");
                Fixture.Host.UseCTEPreference = false;
                Assert.True(gui.Tool("tsbCompare").Enabled);
                // With two rows, check-in, unreserve and check out stay on, while history, reserve
                // and add to source control are off.
                gui.Select("co.c", "hj.c");
                Assert.True(gui.Tool("tsbCheckIn").Enabled && gui.Tool("tsbUnreserve").Enabled && gui.Tool("tsbCheckOut").Enabled);
                Assert.False(gui.Tool("tsbHistory").Enabled || gui.Tool("tsbReserve").Enabled || gui.Tool("tsbAddToSC").Enabled);

                // In a disconnected web view, check-in and history are off, the row menu hides
                // check-in and copy pathname is still offered.
                gui.Search(disconnected);
                gui.Select("a.c");
                Assert.False(gui.Tool("tsbCheckIn").Enabled || gui.Tool("tsbHistory").Enabled);
                Assert.False(gui.Menu("tsmiCheckIn").Available);
                Assert.True(gui.Menu("tsmiCopyPN").Available);
            }
        }

        [Fact]
        public void RecentFoldersAndColumnsKeptBetweenSessions()
        {
            string settings = Fixture.TempDir();
            // Five views are searched, then views[1] again, which moves it to the front. Only four
            // recent folders are kept, so views[0] drops out and the four fixed entries follow.
            string[] views = Enumerable.Range(0, 5).Select(i => Fixture.SnapshotView()).ToArray();
            using (Gui gui = new Gui(settings))
            {
                foreach (string view in views)
                {
                    gui.Search(view);
                }
                gui.Search(views[1]);
                gui.AddColumn("User");
                // A column width set by hand must come back in the next session.
                gui.List.Columns[1].Width = 77;
            }
            using (Gui gui = new Gui(settings))
            {
                Assert.Equal(new object[] { views[1], views[4], views[3], views[2], "<Current Project>", "<Current Solution>", "<Current View>", "Browse for folder..." },
                    gui.Control.getSearchFolderComboBox().Items.Cast<object>());
                Assert.Equal("User", gui.List.Columns[6].Text);
                Assert.Equal(77, gui.List.Columns[1].Width);
            }
        }

        [Fact]
        public void CopyPathnameOfOneRowIsBare()
        {
            string view = Fixture.SnapshotView();
            using (Gui gui = new Gui())
            {
                gui.Search(view);
                gui.Select("co.c");
                gui.Click(gui.Menu("tsmiCopyPN"));
                // For a single row, copy pathname gives the bare path with no semicolon.
                Assert.Equal(Path.Combine(view, "src", "co.c"), Clipboard.GetText());
            }
        }

        [Fact]
        public void BrowseCancelledKeepsTheFolderShown()
        {
            string view = Fixture.SnapshotView();
            using (Gui gui = new Gui())
            {
                gui.Search(view);
                ComboBox combo = gui.Control.getSearchFolderComboBox();
                // As under Mono, the entry is chosen while the list is still dropped down.
                combo.DroppedDown = true;
                // The browse dialog opens during the action and is not accepted; the folder text
                // must still be the view, not the browse entry.
                Fixture.Dialogs(() => gui.Choose("Browse for folder...", null));
                Assert.Equal(view, combo.Text);
            }
        }

        [Fact]
        public void TheRowMenuIsChosenWhenTheButtonGoesDown()
        {
            string view = Fixture.SnapshotView();
            using (Gui gui = new Gui())
            {
                gui.Search(view);
                gui.Select("co.c");
                // After the mouse leaves, a right button press alone must already give a row menu
                // that holds the check-in item.
                Fixture.Raise(gui.List, "OnMouseLeave", EventArgs.Empty);
                Fixture.Raise(gui.List, "OnMouseDown", new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0));
                Assert.NotNull(gui.Menu("tsmiCheckIn"));
            }
        }

        [Fact]
        public void DropDownInsideAnAutomaticViewGivesTheViewRoot()
        {
            string view = Fixture.SnapshotView("automatic");
            string solution = Path.Combine(view, "src", "App.sln");
            File.WriteAllText(solution, "Project(\"{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}\") = \"App\", \"App.csproj\", \"{1}\"\n");
            using (Gui gui = new Gui())
            {
                // Inside an automatic view, <Current Solution> gives the view root rather than the
                // solution's folder.
                Assert.Equal(view, gui.Choose("<Current Solution>", solution));
            }
        }
    }
}
