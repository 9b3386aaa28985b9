using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CCToolWindow;
using Vsip.ClearCaseSearch;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SearchTool.Tests
{
    /// <summary>The stand-in host, handed to CCServices as VsPkg.Initialize does, and views made on disk.</summary>
    public static class Fixture
    {
        public static readonly CcHost.Host Host = new CcHost.Host();

        static Fixture()
        {
            CCServices.GetClearCaseServices.setClearCaseServices(new CcHost.CcHostServiceProvider(Host));
        }

        public static string TempDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "ccsearch-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>A view: a folder with the record and the files (folders end in '/') given.</summary>
        public static string MakeView(string record, params string[] files)
        {
            string root = TempDir();
            File.WriteAllText(Path.Combine(root, ".ccview"), record.Replace("; ", "\n"));
            foreach (string file in files)
            {
                string path = Path.Combine(root, file);
                if (file.EndsWith("/"))
                {
                    Directory.CreateDirectory(path);
                }
                else
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(path));
                    File.WriteAllText(path, file);
                }
            }
            return root;
        }

        /// <summary>A snapshot view: src/co.c checked out reserved, src/hj.c hijacked, src/plain.c checked in, src/vp.txt view-private.</summary>
        public static string SnapshotView(string kind = "snapshot")
        {
            return MakeView("kind = " + kind + "; tag = t_view; [src]; version = /main/1; " +
                "[src/co.c]; version = /main/3; predecessor = /main/3; checkout = reserved; user = alice; time = 2026-12-01 10:00; comment = fix; replica = site1; " +
                "[src/hj.c]; version = /main/2; hijacked = yes; [src/plain.c]; version = /main/5",
                "src/co.c", "src/hj.c", "src/plain.c", "src/vp.txt");
        }

        /// <summary>The column settings dialog over six columns, filled as the GUI fills it and shown (the host's services handed in first).</summary>
        public static ColumnSettings ShowColumnSettings(ArrayList lan, ArrayList wan)
        {
            ColumnSettings settings = new ColumnSettings(new[] { "Name", "Kind", "State", "Activity", "View", "When" });
            settings.DisplayedColumnIndexesLAN = lan;
            settings.DisplayedColumnIndexesWAN = wan;
            settings.updateAvailableColumnsListBox();
            settings.updateDisplayedColumnsListBox();
            settings.Show();
            Application.DoEvents();
            return settings;
        }

        /// <summary>Runs action, closing each message box or dialog it opens; gives their title and texts.</summary>
        public static List<string> Dialogs(Action action, Action<Form> answer = null)
        {
            List<string> seen = new List<string>();
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToArray())
                {
                    seen.Add(form.Text + "|" + string.Join("|", form.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance)
                        .Where(field => field.FieldType == typeof(string)).Select(field => field.GetValue(form))));
                    if (answer != null)
                    {
                        answer(form);
                    }
                    else
                    {
                        form.Close();
                    }
                }
            };
            timer.Start();
            action();
            timer.Stop();
            return seen;
        }

        /// <summary>What the stand-in host prints while action runs.</summary>
        public static string HostOutput(Action action)
        {
            StringWriter output = new StringWriter();
            TextWriter standard = Console.Out;
            Console.SetOut(output);
            action();
            Console.SetOut(standard);
            return output.ToString();
        }

        /// <summary>Raises a control's event as the control itself does, through its protected On... method.</summary>
        public static void Raise(Control control, string onEvent, EventArgs e)
        {
            control.GetType().GetMethod(onEvent, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { e });
        }

        public static void WaitFor(Func<bool> condition)
        {
            DateTime deadline = DateTime.Now.AddSeconds(20);
            while (!condition())
            {
                Assert.True(DateTime.Now < deadline, "timed out");
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }
    }

    /// <summary>The real tool window pane and its GUI, shown in a form, with its own settings store.</summary>
    public sealed class Gui : IDisposable
    {
        public readonly CCSearchToolWindow Pane;
        public readonly CCSearchToolGUI Control;
        private readonly Form form = new Form();
        private readonly Dictionary<string, Control> controls = new Dictionary<string, Control>();

        public Gui(string settingsHome = null)
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", settingsHome ?? Fixture.TempDir());
            // As on the program's UI thread: work posted back (background workers, host notifications) runs here.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            Pane = new CCSearchToolWindow();
            Control = (CCSearchToolGUI)Pane.Window;
            Control.Dock = DockStyle.Fill;
            form.Controls.Add(Control);
            collect(Control);
            form.Show();
            Application.DoEvents();
        }

        public CCListView List { get { return Control.getResultListView(); } }

        /// <summary>A control of the GUI by name, from the tree as it was built (the GUI's threads change it while tests run).</summary>
        public T Find<T>(string name) where T : Control
        {
            return (T)controls[name];
        }

        private void collect(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                controls[child.Name] = child;
                collect(child);
            }
        }

        public ToolStripItem Tool(string name)
        {
            return Find<ToolStrip>("toolStrip1").Items[name];
        }

        public void Search(string folder)
        {
            Control.getSearchFolderComboBox().Text = folder;
            Fixture.WaitFor(() => Control.getGoButton().Enabled);
            Control.getGoButton().PerformClick();
            Fixture.WaitFor(() => Control.Enabled);
        }

        public ToolStripItem Menu(string name)
        {
            return List.ContextMenuStrip.Items[name];
        }

        /// <summary>Selects the rows whose names end with the given texts, as a user's clicks do.</summary>
        public void Select(params string[] names)
        {
            foreach (ListViewItem item in List.Items)
            {
                item.Selected = names.Any(name => item.Text.EndsWith(name));
            }
            Application.DoEvents();
        }

        /// <summary>Clicks a tool strip button or menu item and waits for the list work it starts.</summary>
        public void Click(ToolStripItem item)
        {
            item.PerformClick();
            Fixture.WaitFor(() => Control.Enabled);
        }

        /// <summary>The leaf names of the rows.</summary>
        public string[] Names()
        {
            return Column(0).Select(Path.GetFileName).ToArray();
        }

        /// <summary>Puts a folder in the combo and ticks Hijacked once the GUI enables it there.</summary>
        public void TickHijacked(string folder)
        {
            Control.getSearchFolderComboBox().Text = folder;
            Fixture.WaitFor(() => Find<CheckBox>("cbHijackedFiles").Enabled);
            Find<CheckBox>("cbHijackedFiles").Checked = true;
        }

        /// <summary>Chooses a special entry of the search-folder drop-down, with the host's automation object of a solution.</summary>
        public string Choose(string entry, string solution)
        {
            Control.Site = new VsHost.Program.HostSite(Control, VsHost.Program.CreateDte(solution));
            ComboBox combo = Control.getSearchFolderComboBox();
            combo.SelectedItem = entry;
            Fixture.Raise(combo, "OnSelectionChangeCommitted", EventArgs.Empty);
            return combo.Text;
        }

        /// <summary>Adds a column on the LAN tab of the column settings dialog, then OK.</summary>
        public void AddColumn(string column)
        {
            Fixture.Dialogs(() => Click(Tool("tsbColumnSettings")), dialog =>
            {
                ((ListBox)dialog.Controls.Find("lbAvailableColumns1", true)[0]).SelectedItem = column;
                ((Button)dialog.Controls.Find("btnAdd1", true)[0]).PerformClick();
                ((Button)dialog.Controls.Find("btnOK1", true)[0]).PerformClick();
            });
        }

        public string[] Column(int displayed)
        {
            string[] texts = new string[List.Items.Count];
            for (int i = 0; i < texts.Length; i++)
            {
                texts[i] = List.Items[i].SubItems[displayed].Text;
            }
            return texts;
        }

        public void Dispose()
        {
            form.Close();
            form.Dispose();
        }
    }
}
