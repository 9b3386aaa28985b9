/*
 * STAND-IN for the version-control host: one cache element, a file or folder of a view. Every
 * answer is read from the view's record at the time it is asked; a path the record does not list
 * is view-private.
 */
using System.Collections.Generic;
using CcVsiInterfaces.Interop;

namespace CcHost
{
    public class CcHostElem : CcCacheElem
    {
        private readonly Host host;

        /// <summary>The watches on this element: listener cookie and watch cookie.</summary>
        internal readonly List<KeyValuePair<uint, uint>> Watches = new List<KeyValuePair<uint, uint>>();

        internal CcHostElem(Host host, string path)
        {
            this.host = host;
            Path = path;
            root = ViewRecord.FindRoot(path);
        }

        // The view root, found once: a path keeps its view, renamed or not.
        private readonly string root;

        public string Path { get; internal set; }

        internal ViewRecord View
        {
            get { return host.ViewAt(root); }
        }

        /// <summary>The element's section of the record, null for a view-private item.</summary>
        internal Dictionary<string, string> Record
        {
            get
            {
                ViewRecord view = View;
                Dictionary<string, string> record = null;
                if (view != null)
                {
                    view.Elements.TryGetValue(view.Relative(Path), out record);
                }
                return record;
            }
        }

        private string field(string key)
        {
            return ViewRecord.Get(Record, key);
        }

        public void GetPathname(out string pathname) { pathname = Path; }
        public void IsElement(out bool isElement, out int hr) { isElement = Record != null; hr = 0; }
        public void IsCheckedOut(out bool isCheckedOut, out int hr) { isCheckedOut = field("checkout").Length > 0; hr = 0; }
        public void IsHijacked(out bool isHijacked, out int hr) { isHijacked = ViewRecord.IsYes(Record, "hijacked"); hr = 0; }
        public void IsReserved(out bool isReserved, out int hr) { isReserved = field("checkout") == "reserved"; hr = 0; }
        public void IsUcmView(out bool isUcmView, out int hr) { isUcmView = ViewRecord.IsYes(View.View, "ucm"); hr = 0; }
        public void GetViewType(out VSI_VIEW_TYPE viewType, out int hr) { viewType = View.ViewType; hr = 0; }
        public void GetCoComment(out string comment, out int hr) { comment = field("comment"); hr = 0; }
        public void GetCoTime(out string time, out int hr) { time = field("time"); hr = 0; }
        public void GetCoUser(out string user, out int hr) { user = field("user"); hr = 0; }
        public void GetActivity(out string activity, out int hr) { activity = field("activity"); hr = 0; }
        public void GetPredIdstr(out string predecessor, out int hr) { predecessor = field("predecessor"); hr = 0; }
        public void GetMasterReplica(out string replica, out int hr) { replica = field("replica"); hr = 0; }
        public void GetViewTag(out string tag, out int hr) { tag = ViewRecord.Get(View.View, "tag"); hr = 0; }

        public void Watch(uint listenerCookie, uint watchCookie)
        {
            Watches.Add(new KeyValuePair<uint, uint>(listenerCookie, watchCookie));
            host.WatchFolders(View.Root);
        }

        public void Unwatch(uint watchCookie)
        {
            Watches.RemoveAll(watch => watch.Value == watchCookie);
        }
    }
}
