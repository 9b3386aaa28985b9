/*
 * Drives the search tool window end to end with xUnit facts. Most facts build a view folder with
 * Fixture, open the window in a disposable Gui, and run searches, selections and clicks. They then
 * assert on the rows, columns, clipboard, dialogs and host output that result. Each Gui is
 * disposed at the end of its using block, so anything that must outlast a session, such as
 * settings in Job13, is handed by folder to a new Gui. Row tools only act after a search, since
 * the rows come from the last search. Job15 alone skips the window: it installs host services and
 * calls CCSearch directly.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CCToolWindow;
using CcVsiInterfaces.Interop;
using Xunit;

namespace SearchTool.Tests
{
    /// <summary>One short test for each job of ../shared/JOBS.md, through the program's own classes.</summary>
    public class JobTests
    {
        [Fact]
        public void Job01_OpenTheToolWindow()
        {
            // With no search run, the window must already show its caption, the Go text, a
            // toolstrip tooltip and the six default columns in this order; the split area must
            // start at or below the toolstrip's bottom, so the toolstrip never covers it.
            using (Gui gui = new Gui())
            {
                Assert.Equal("Version Control Search", gui.Pane.Caption);
                Assert.Equal("&Go", gui.Control.getGoButton().Text);
                Assert.Equal("Check in", gui.Tool("tsbCheckIn").ToolTipText);
                Assert.Equal(new[] { "Name", "Kind", "State", "Activity", "View", "When" },
                    gui.List.Columns.Cast<ColumnHeader>().Select(c => c.Text).ToArray());
                Assert.True(gui.Find<SplitContainer>("splitContainer1").Top >= gui.Find<ToolStrip>("toolStrip1").Bottom);
            }
        }

        [Fact]
        public void Job02_SearchAFolderOfAView()
        {
            string view = Fixture.SnapshotView();
            using (Gui gui = new Gui())
            {
                // The view-private box and the hijacked tick are set before the search, because
                // the rows listed depend on the options in force when the search runs.
                gui.Find<CheckBox>("cbViewPrivateFiles").Checked = true;
                gui.TickHijacked(view);
                gui.Search(view);
                Assert.Equal(new[] { "co.c", "hj.c", "vp.txt" }, gui.Names());
                // gui.Column(n) reads column n of every row; with the default order from Job01,
                // indexes 1, 2, 4 and 5 are Kind, State, View and When.
                Assert.Equal(new[] { "file element", "file element", "view-private file" }, gui.Column(1));
                Assert.Equal(new[] { "checked out (reserved)", "hijacked", "view-private" }, gui.Column(2));
                Assert.Equal("t_view", gui.Column(4)[0]);
                Assert.Equal("2026-12-01 10:00", gui.Column(5)[0]);

                // Folders that carry other attributes too (a leading dot makes them hidden) are folders
                string dirs = Fixture.MakeView("kind = snapshot; [.cfg]; checkout = reserved", ".cfg/", ".vs/");
                // .cfg has a record in the spec and is listed as a directory element, while .vs
                // has none and is listed as a view-private directory; the leading dot makes both
                // hidden, yet neither may be taken for a file.
                gui.Search(dirs);
                Assert.Equal(new[] { "directory element", "view-private directory" }, gui.Column(1));

                // Files gone before the rows are made (an element, a view-private file) still get their rows
                gui.Search(view);
                File.Delete(Path.Combine(view, "src", "hj.c"));
                File.Delete(Path.Combine(view, "src", "vp.txt"));
                // Rebuilds the rows from the last search with the Name and Kind columns at indexes
                // 0 and 1, after two of the three files were deleted; all three rows must still be
                // made.
                gui.List.createListViewItems(new[] { "Name", "Kind" }, new System.Collections.ArrayList { 0, 1 });
                Assert.Equal(new[] { "co.c", "hj.c", "vp.txt" }, gui.Names());
            }
        }

        [Fact]
        public void Job03_RefusalsOfFoldersThatCannotBeSearched()
        {
            using (Gui gui = new Gui())
            {
                // A path that doesn't exist and an existing folder outside any view each give
                // exactly one dialog, whose text Fixture.Dialogs returns, and neither fills the
                // list.
                string missing = Path.Combine(Fixture.TempDir(), "missing");
                var shown = Fixture.Dialogs(() => gui.Search(missing));
                Assert.Contains("This folder does not exist: \"" + missing + "\"", Assert.Single(shown));
                shown = Fixture.Dialogs(() => gui.Search(Fixture.TempDir()));
                Assert.Contains("This folder is not inside a view.", Assert.Single(shown));
                Assert.Empty(gui.List.Items);
                // Emptying the folder text must disable Go; WaitFor polls, so the check doesn't
                // depend on when the enabled state is updated.
                gui.Control.getSearchFolderComboBox().Text = "";
                Fixture.WaitFor(() => !gui.Control.getGoButton().Enabled);
            }
        }

        [Fact]
        public void Job04_SearchFolderDropDownEntries()
        {
            string view = Fixture.SnapshotView();
            string solution = Path.Combine(view, "src", "App.sln");
            // The solution names one project at lib\App.csproj, relative to the solution's folder,
            // so <Current Project> must resolve to src/lib.
            File.WriteAllText(solution, "Project(\"{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}\") = \"App\", \"lib\\App.csproj\", \"{1}\"\n");
            using (Gui gui = new Gui())
            {
                // Choose picks the drop-down entry with this solution open and returns the folder
                // it sets: the solution's own folder, the project's folder, or the view root.
                Assert.Equal(Path.Combine(view, "src"), gui.Choose("<Current Solution>", solution));
                Assert.Equal(Path.Combine(view, "src", "lib"), gui.Choose("<Current Project>", solution));
                Assert.Equal(view, gui.Choose("<Current View>", solution));
            }
        }

        [Fact]
        public void Job05_ElementOperationsOnSelectedRows()
        {
            string view = Fixture.SnapshotView();
            using (Gui gui = new Gui())
            {
                gui.Search(view);
                gui.Select("co.c");
                // Checking in the only row removes it from the list, and the view record moves
                // co.c one version up: /main/3 becomes the predecessor of /main/4.
                gui.Click(gui.Tool("tsbCheckIn"));
                Assert.Empty(gui.List.Items);
                string record = File.ReadAllText(Path.Combine(view, ".ccview"));
                Assert.Contains("[src/co.c]\nversion = /main/4\npredecessor = /main/3\n", record);
            }
        }

        [Fact]
        public void Job06_OneElementToolsHandedToTheHost()
        {
            string view = Fixture.SnapshotView();
            using (Gui gui = new Gui())
            {
                gui.Search(view);
                gui.Select("co.c");
                string output = Fixture.HostOutput(() =>
                {
                    // The four one-element tools are clicked in this order, and the host must
                    // write one line for each in the same order.
                    foreach (string tool in new[] { "tsbHistory", "tsbCompare", "tsbVTree", "tsbProperties" })
                    {
                        gui.Click(gui.Tool(tool));
                    }
                });
                string co = Path.Combine(view, "src", "co.c");
                // Each line names the operation, the full path, the version and predecessor (both
                // /main/3 before any check-in), the view tag and the view root.
                Assert.Equal(new[] { "History", "Compare with previous", "Version tree", "Properties" }.Select(
                    op => "[host LAN] " + op + ": " + co + " version /main/3, predecessor /main/3, view t_view at " + view),
                    output.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries));
            }
        }

        [Fact]
        public void Job07_CopyPathnameAndCopy()
        {
            string view = Fixture.SnapshotView();
            using (Gui gui = new Gui())
            {
                gui.Find<CheckBox>("cbViewPrivateFiles").Checked = true;
                gui.Search(view);
                gui.Select("co.c", "vp.txt");
                // Row text is the full path here, because the leaf-name toggle is still off.
                string[] paths = gui.List.SelectedItems.Cast<ListViewItem>().Select(item => item.Text).ToArray();
                gui.Click(gui.Menu("tsmiCopyPN"));
                // With two rows, each path is followed by a semicolon, the last one too;
                // CopyPathnameOfOneRowIsBare expects none for a single row.
                Assert.Equal(paths[0] + ";" + paths[1] + ";", Clipboard.GetText());
                gui.Click(gui.Menu("tsmiCopy"));
                // Copy puts the same paths, in the same order, on the clipboard as a file-drop
                // list.
                Assert.Equal(paths, (string[])Clipboard.GetData(DataFormats.FileDrop));
            }
        }

        [Fact]
        public void Job08_LeafNameToggle()
        {
            string view = Fixture.SnapshotView();
            using (Gui gui = new Gui())
            {
                gui.Search(view);
                // The first click shows leaf names and the second brings back the full paths.
                gui.Click(gui.Tool("tsbLeafname"));
                Assert.Equal("co.c", gui.List.Items[0].Text);
                gui.Click(gui.Tool("tsbLeafname"));
                Assert.Equal(Path.Combine(view, "src", "co.c"), gui.List.Items[0].Text);
            }
            // A view-private file gone before the toggle leaves the rows after it toggled too
            view = Fixture.MakeView("kind = snapshot; [b.c]; checkout = reserved", "a.txt", "b.c");
            using (Gui gui = new Gui())
            {
                gui.Find<CheckBox>("cbViewPrivateFiles").Checked = true;
                gui.Search(view);
                File.Delete(Path.Combine(view, "a.txt"));
                gui.Click(gui.Tool("tsbLeafname"));
                Assert.Equal(new[] { "a.txt", "b.c" }, gui.Column(0));
            }
        }

        [Fact]
        public void Job09_ColumnSettingsDialog()
        {
            string view = Fixture.SnapshotView();
            using (Gui gui = new Gui())
            {
                gui.Search(view);
                // AddColumn adds User as the seventh column, index 6, after the six defaults, and
                // fills it for the existing rows.
                gui.AddColumn("User");
                Assert.Equal("User", gui.List.Columns[6].Text);
                Assert.Equal("alice", gui.List.Items[0].SubItems[6].Text);
            }
        }

        [Fact]
        public void Job10_ReorderAndSortColumns()
        {
            string view = Fixture.SnapshotView();
            using (Gui gui = new Gui())
            {
                gui.Find<CheckBox>("cbViewPrivateFiles").Checked = true;
                gui.Search(view);
                // Fixture.Raise calls the named handler on the list; moving column 1 to position 2
                // swaps Kind and State, and the checks wait until the control is enabled again.
                Fixture.Raise(gui.List, "OnColumnReordered", new ColumnReorderedEventArgs(1, 2, gui.List.Columns[1]));
                Fixture.WaitFor(() => gui.Control.Enabled);
                Assert.Equal(new[] { "Name", "State", "Kind" }, gui.List.Columns.Cast<ColumnHeader>().Take(3).Select(c => c.Text));
                // Row 1 is vp.txt, and its third column now holds Kind.
                Assert.Equal("view-private file", gui.List.Items[1].SubItems[2].Text);
                // The first click on column 1, now State, sorts ascending; the second sorts
                // descending, since "checked out (reserved)" sorts before "view-private".
                Fixture.Raise(gui.List, "OnColumnClick", new ColumnClickEventArgs(1));
                Assert.Equal(new[] { "checked out (reserved)", "view-private" }, gui.Column(1));
                Fixture.Raise(gui.List, "OnColumnClick", new ColumnClickEventArgs(1));
                Assert.Equal(new[] { "view-private", "checked out (reserved)" }, gui.Column(1));
            }
        }

        [Fact]
        public void Job11_ShowAndHideSearchOptions()
        {
            using (Gui gui = new Gui())
            {
                SplitContainer split = gui.Find<SplitContainer>("splitContainer1");
                // The toolbar button hides the options panel and the menu item shows it again;
                // btnX hides it and also unchecks the menu item, so the check mark follows the
                // panel.
                gui.Click(gui.Tool("tsbSearchOptions"));
                Assert.True(split.Panel1Collapsed);
                gui.Click(gui.List.ContextMenuStrip.Items["tsmiSearchOptions"]);
                Assert.False(split.Panel1Collapsed);
                gui.Find<Button>("btnX").PerformClick();
                Assert.True(split.Panel1Collapsed);
                Assert.False(((ToolStripMenuItem)gui.List.ContextMenuStrip.Items["tsmiSearchOptions"]).Checked);
            }
        }

        [Fact]
        public void Job12_ToolStripFollowsTheSelection()
        {
            string view = Fixture.SnapshotView();
            using (Gui gui = new Gui())
            {
                gui.Find<CheckBox>("cbViewPrivateFiles").Checked = true;
                gui.Search(view);
                // A reserved checkout enables check-in and unreserve but neither reserve nor add
                // to source control; a view-private file gets the reverse and no history.
                gui.Select("co.c");
                Assert.True(gui.Tool("tsbCheckIn").Enabled);
                Assert.True(gui.Tool("tsbUnreserve").Enabled);
                Assert.False(gui.Tool("tsbReserve").Enabled);
                Assert.False(gui.Tool("tsbAddToSC").Enabled);
                gui.Select("vp.txt");
                Assert.True(gui.Tool("tsbAddToSC").Enabled);
                Assert.False(gui.Tool("tsbCheckIn").Enabled);
                Assert.False(gui.Tool("tsbHistory").Enabled);
            }
        }

        [Fact]
        public void Job13_SettingsKeptBetweenSessions()
        {
            string view = Fixture.SnapshotView();
            string settings = Fixture.TempDir();
            // The same settings folder is passed to both sessions, so the second one reads what
            // the first wrote when it was disposed.
            using (Gui gui = new Gui(settings))
            {
                gui.Find<CheckBox>("cbViewPrivateFiles").Checked = true;
                gui.Find<RadioButton>("rbNo").Checked = true;
                gui.Search(view);
                gui.Click(gui.Tool("tsbLeafname"));
            }
            // A line that can't be read gives that file's defaults and leaves the other files read
            File.AppendAllText(Directory.GetFiles(settings, "DisplayedIndexesLAN.dat", SearchOption.AllDirectories)[0], "x\n");
            // Only the displayed-index file with the unreadable line falls back, to its six
            // default columns; the view-private box, the folder option, leaf names and recent
            // folders still come from the other files.
            using (Gui gui = new Gui(settings))
            {
                Assert.Equal(6, gui.List.Columns.Count);
                Assert.True(gui.Find<CheckBox>("cbViewPrivateFiles").Checked);
                Assert.True(gui.Find<RadioButton>("rbNo").Checked);
                Assert.True(gui.List.Leafname);
                // The folder last searched heads the recent-folder entries.
                Assert.Equal(view, gui.Control.getSearchFolderComboBox().Items[0]);
            }
            // Where no settings can be kept, the window opens with the defaults
            using (Gui gui = new Gui("/dev/null/settings"))
            {
                // Settings can't be kept under a path below a non-folder, so only the four fixed
                // entries and the Subfolders option, the defaults, are shown.
                Assert.Equal(4, gui.Control.getSearchFolderComboBox().Items.Count);
                Assert.True(gui.Find<RadioButton>("rbSubfolders").Checked);
            }
        }

        [Fact]
        public void Job14_HostNotificationsReachTheRows()
        {
            string view = Fixture.MakeView("kind = snapshot; [a.c]; checkout = reserved; [b.c]; checkout = reserved", "a.c", "b.c");
            using (Gui gui = new Gui())
            {
                gui.Search(view);
                // Renaming and deleting files in the view must reach the rows without a new
                // search: the moved row shows its new path and the deleted row goes; WaitFor
                // allows for the notifications to arrive later.
                File.Move(Path.Combine(view, "a.c"), Path.Combine(view, "renamed.c"));
                Fixture.WaitFor(() => gui.List.Items[0].Text == Path.Combine(view, "renamed.c"));
                File.Delete(Path.Combine(view, "b.c"));
                Fixture.WaitFor(() => gui.List.Items.Count == 1);
            }
        }

        [Fact]
        public void Job15_ServicesComeFromTheHostByQueryService()
        {
            string view = Fixture.SnapshotView("web");
            // Services are installed through CcHostServiceProvider over Fixture.Host before
            // CCSearch is made, and the web view must then pass the WAN check and the search call.
            CCServices.GetClearCaseServices.setClearCaseServices(new CcHost.CcHostServiceProvider(Fixture.Host));
            CCToolWindow.CCSearch search = new CCToolWindow.CCSearch();
            Assert.True(search.isInsideWANView(view));
            Assert.True(search.executeSearch(view, 1, 2, 0));
        }
    }
}
