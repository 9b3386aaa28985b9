/*
 * STAND-IN for the version-control host: the LAN search (dynamic, snapshot and automatic views) or
 * the WAN search (web and dynamic web views). It walks the view's folders on disk and returns the
 * checked-out, hijacked and view-private items the criteria ask for.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CcVsiInterfaces.Interop;
using CcVsiSearchDefs.Interop;

namespace CcHost
{
    public class CcHostSearch : ICcSearch
    {
        private readonly Host host;
        private readonly bool wan;

        internal CcHostSearch(Host host, bool wan)
        {
            this.host = host;
            this.wan = wan;
        }

        public void Search(CcSearchCriteria criteria, out CcVsiSearchDefs.Interop.ICcCacheElemList results)
        {
            CcSearchCriteriaClass search = (CcSearchCriteriaClass)criteria;
            CcCacheElemListClass list = new CcCacheElemListClass();
            results = list;
            ViewRecord view = host.ViewOf(search.SearchPath);
            if (view == null || view.IsWan != wan)
            {
                return;
            }

            // Folder bits: 1 that folder only, 2 with its subfolders, 4 the whole VOB (a
            // first-level folder of the view) holding it, 8 all VOBs (the whole view).
            string scope = Path.GetFullPath(search.SearchPath);
            int folders = search.AdditionalFolders;
            if ((folders & 8) != 0)
            {
                scope = view.Root;
            }
            else if ((folders & 4) != 0)
            {
                string relative = view.Relative(scope);
                scope = relative.Length == 0 ? view.Root : Path.Combine(view.Root, relative.Split('/')[0]);
            }
            SearchOption depth = (folders & 14) != 0 ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;

            // Search-type bits: 1 checked out, 2 hijacked, 4 view-private.
            int type = search.SearchType;
            foreach (string path in Directory.EnumerateFileSystemEntries(scope, "*", depth).OrderBy(p => p, System.StringComparer.Ordinal))
            {
                if (Path.GetFileName(path) == ViewRecord.FileName)
                {
                    continue;
                }
                Dictionary<string, string> record;
                bool match = view.Elements.TryGetValue(view.Relative(path), out record)
                    ? ((type & 1) != 0 && ViewRecord.Get(record, "checkout").Length > 0) || ((type & 2) != 0 && ViewRecord.IsYes(record, "hijacked"))
                    : (type & 4) != 0;
                if (match)
                {
                    list.AddTail(host.ElemOf(path));
                }
            }
        }
    }
}
