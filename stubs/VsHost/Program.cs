/*
 * STAND-IN for Visual Studio, which cannot be had here. It does the host's part and no more: hands
 * the version-control stand-in's service provider to CCServices (as VsPkg.Initialize does), creates
 * the real CCSearchToolWindow and shows its Window in a form captioned with the pane's caption,
 * sited so that the GUI finds an automation object (EnvDTE.DTE) built from the solution file given
 * on the command line. Usage: VsHost.exe [solution.sln]
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Vsip.ClearCaseSearch;

namespace VsHost
{
    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            CCToolWindow.CCServices.GetClearCaseServices.setClearCaseServices(new CcHost.CcHostServiceProvider(new CcHost.Host()));

            CCSearchToolWindow pane = new CCSearchToolWindow();
            Control gui = (Control)pane.Window;
            gui.Site = new HostSite(gui, CreateDte(args.Length > 0 ? Path.GetFullPath(args[0]) : null));
            gui.Dock = DockStyle.Fill;

            Form form = new Form { Text = pane.Caption, Width = 900, Height = 560 };
            form.Controls.Add(gui);
            form.FormClosing += (sender, e) => gui.Dispose();
            Application.Run(form);
        }

        /// <summary>
        /// The automation object of a solution: Solution.FullName and Count, and the solution's
        /// first project as ActiveSolutionProjects. With no solution, the solution is empty.
        /// </summary>
        public static EnvDTE.DTE CreateDte(string solutionFile)
        {
            List<string> projects = new List<string>();
            if (solutionFile != null)
            {
                // Project("{type}") = "Name", "relative\path.csproj", "{guid}"
                Regex project = new Regex("^Project\\(\"[^\"]*\"\\)\\s*=\\s*\"[^\"]*\",\\s*\"([^\"]*proj)\"");
                foreach (string line in File.ReadAllLines(solutionFile))
                {
                    Match match = project.Match(line);
                    if (match.Success)
                    {
                        string relative = match.Groups[1].Value.Replace('\\', Path.DirectorySeparatorChar);
                        projects.Add(Path.GetFullPath(Path.Combine(Path.GetDirectoryName(solutionFile), relative)));
                    }
                }
            }
            EnvDTE.Solution solution = Automation<EnvDTE.Solution>(name =>
                name == "FullName" ? solutionFile ?? "" : name == "Count" ? (object)projects.Count : null);
            object[] active = projects.Take(1)
                .Select(file => (object)Automation<EnvDTE.Project>(name => name == "FullName" ? file : null)).ToArray();
            return Automation<EnvDTE.DTE>(name =>
                name == "Solution" ? solution : name == "ActiveSolutionProjects" ? (object)active : null);
        }

        private static T Automation<T>(Func<string, object> member)
        {
            return (T)new AutomationProxy(typeof(T), member).GetTransparentProxy();
        }

        /// <summary>Answers an automation interface's properties by name.</summary>
        private class AutomationProxy : RealProxy
        {
            private readonly Func<string, object> member;

            public AutomationProxy(Type type, Func<string, object> member) : base(type)
            {
                this.member = member;
            }

            public override IMessage Invoke(IMessage msg)
            {
                IMethodCallMessage call = (IMethodCallMessage)msg;
                string name = call.MethodName.StartsWith("get_") ? call.MethodName.Substring(4) : call.MethodName;
                return new ReturnMessage(member(name), null, 0, call.LogicalCallContext, call);
            }
        }

        /// <summary>The site of the tool window's control: its services are the host's automation object.</summary>
        public class HostSite : ISite
        {
            private readonly object dte;

            public HostSite(IComponent component, EnvDTE.DTE dte)
            {
                Component = component;
                this.dte = dte;
            }

            public IComponent Component { get; private set; }
            public IContainer Container { get { return null; } }
            public bool DesignMode { get { return false; } }
            public string Name { get; set; }

            public object GetService(Type serviceType)
            {
                return serviceType == typeof(EnvDTE.DTE) ? dte : null;
            }
        }
    }
}
