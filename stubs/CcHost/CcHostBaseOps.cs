/*
 * STAND-IN for the version-control host: the LAN or WAN base operations. History, version tree,
 * compare and properties open the host's own windows, which are not rebuilt: each writes one line
 * to standard output naming the operation, the element and what the record holds for it.
 */
using System;
using System.Collections.Generic;
using CcVsiInterfaces.Interop;

namespace CcHost
{
    public class CcHostBaseOps : ICcBaseOps
    {
        private readonly Host host;
        private readonly string name;

        internal CcHostBaseOps(Host host, string name)
        {
            this.host = host;
            this.name = name;
        }

        public void History(string pathname) { report("History", pathname); }
        public void VersionTree(string pathname) { report("Version tree", pathname); }
        public void ComparePrevious(string pathname) { report("Compare with previous", pathname); }
        public void DescribeObject(string viewRoot, VSI_PROPOBJ_TYPE objectType, string pathname) { report("Properties", pathname); }

        public void GetViewInfo(string path, ref VSI_VIEW_INFO viewInfo, out int hr)
        {
            host.GetViewInfo(path, ref viewInfo, out hr);
        }

        private void report(string operation, string pathname)
        {
            ViewRecord view = host.ViewOf(pathname);
            Dictionary<string, string> record = host.ElemOf(pathname).Record;
            Console.WriteLine("[host {0}] {1}: {2} version {3}, predecessor {4}, view {5} at {6}", name, operation, pathname,
                ViewRecord.Get(record, "version"), ViewRecord.Get(record, "predecessor"),
                view == null ? "" : ViewRecord.Get(view.View, "tag"), view == null ? "" : view.Root);
        }
    }
}
