/*
 * STAND-IN for the version-control host, which cannot be had here. It works on real folders: a
 * view is a folder whose root holds a record (ViewRecord); every answer is computed from those
 * folders and that record. Element operations change the record, save it and notify the listener
 * of every watched element they changed; a watched file deleted or renamed on disk is notified too.
 * Notifications reach a listener on the thread that registered it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using CcVsiInterfaces.Interop;

namespace CcHost
{
    public class Host : IClearCase, ICcCache, ICcElementOps, ICcWanUtilsOps
    {
        private class Listener
        {
            public ICcStateChangeEvents Events;
            public SynchronizationContext Context;
            public int ThreadId;
        }

        private readonly object sync = new object();
        private readonly Dictionary<string, ViewRecord> views = new Dictionary<string, ViewRecord>();
        private readonly Dictionary<string, CcHostElem> elems = new Dictionary<string, CcHostElem>();
        private readonly Dictionary<uint, Listener> listeners = new Dictionary<uint, Listener>();
        private readonly Dictionary<string, FileSystemWatcher> watchers = new Dictionary<string, FileSystemWatcher>();
        private uint lastListenerCookie;
        private string createdPath;
        private DateTime createdTime;

        public Host()
        {
            LanSearch = new CcHostSearch(this, false);
            WanSearch = new CcHostSearch(this, true);
            LanBaseOps = new CcHostBaseOps(this, "LAN");
            WanBaseOps = new CcHostBaseOps(this, "WAN");
        }

        public CcHostSearch LanSearch { get; private set; }
        public CcHostSearch WanSearch { get; private set; }
        public CcHostBaseOps LanBaseOps { get; private set; }
        public CcHostBaseOps WanBaseOps { get; private set; }

        /// <summary>The host's "use CTE" preference; false unless set.</summary>
        public bool UseCTEPreference { get; set; }

        /// <summary>The record of the view holding path; null outside any view.</summary>
        internal ViewRecord ViewOf(string path)
        {
            return ViewAt(ViewRecord.FindRoot(path));
        }

        /// <summary>The record of the view at root, read again when its file has changed; null for no root.</summary>
        internal ViewRecord ViewAt(string root)
        {
            if (root == null)
            {
                return null;
            }
            lock (sync)
            {
                ViewRecord view;
                if (!views.TryGetValue(root, out view) ||
                    view.LoadedWriteTime != File.GetLastWriteTimeUtc(Path.Combine(root, ViewRecord.FileName)))
                {
                    views[root] = view = ViewRecord.Load(root);
                }
                return view;
            }
        }

        /// <summary>The one element object of a path, so that the same item always compares equal.</summary>
        internal CcHostElem ElemOf(string path)
        {
            string fullPath = Path.GetFullPath(path);
            lock (sync)
            {
                CcHostElem elem;
                if (!elems.TryGetValue(fullPath, out elem))
                {
                    elems[fullPath] = elem = new CcHostElem(this, fullPath);
                }
                return elem;
            }
        }

        public void GetViewInfo(string path, ref VSI_VIEW_INFO viewInfo, out int hr)
        {
            ViewRecord view = ViewOf(path);
            viewInfo.eViewType = view == null ? VSI_VIEW_TYPE.VSI_VIEW_TYPE_NONVIEW : view.ViewType;
            viewInfo.bstrViewRoot = view == null ? null : view.Root;
            hr = 0;
        }

        public void GetUseCTEPreference(out bool useCte)
        {
            useCte = UseCTEPreference;
        }

        public void IsWorkingDisconnected(string viewRoot, out bool isDisconnected)
        {
            ViewRecord view = ViewOf(viewRoot);
            isDisconnected = view != null && ViewRecord.IsYes(view.View, "disconnected");
        }

        public void RegisterListener(ICcStateChangeEvents listener, uint flags, out uint cookie)
        {
            lock (sync)
            {
                cookie = ++lastListenerCookie;
                listeners[cookie] = new Listener
                {
                    Events = listener,
                    Context = SynchronizationContext.Current,
                    ThreadId = Thread.CurrentThread.ManagedThreadId
                };
            }
        }

        public void Mkelem(VSI_VIEW_TYPE viewType, CcCacheElemList elems, bool keepCheckedOut)
        {
            change(elems, (elem, view, record) =>
            {
                if (record != null)
                {
                    return false;
                }
                record = new Dictionary<string, string> { { "version", "/main/0" } };
                view.Elements[view.Relative(elem.Path)] = record;
                checkOut(record, "reserved");
                return true;
            });
        }

        public void Checkin(VSI_VIEW_TYPE viewType, CcCacheElemList elems, bool keepCheckedOut)
        {
            change(elems, (elem, view, record) =>
            {
                if (ViewRecord.Get(record, "checkout").Length == 0)
                {
                    return false;
                }
                string version = ViewRecord.Get(record, "version");
                record["predecessor"] = version;
                record["version"] = step(version, 1);
                foreach (string key in new[] { "checkout", "user", "time", "comment", "hijacked" })
                {
                    record.Remove(key);
                }
                return true;
            });
        }

        public void Checkout(VSI_VIEW_TYPE viewType, CcCacheElemList elems, bool unreserved)
        {
            change(elems, (elem, view, record) =>
            {
                if (record == null || ViewRecord.Get(record, "checkout").Length > 0)
                {
                    return false;
                }
                record.Remove("hijacked");
                checkOut(record, view.IsWan ? "unreserved" : "reserved");
                return true;
            });
        }

        public void UndoCheckout(VSI_VIEW_TYPE viewType, CcCacheElemList elems, bool keepCopy)
        {
            change(elems, (elem, view, record) =>
            {
                if (ViewRecord.Get(record, "checkout").Length == 0)
                {
                    return false;
                }
                foreach (string key in new[] { "checkout", "user", "time", "comment" })
                {
                    record.Remove(key);
                }
                record["predecessor"] = step(ViewRecord.Get(record, "version"), -1);
                return true;
            });
        }

        public void UndoHijack(VSI_VIEW_TYPE viewType, CcCacheElemList elems)
        {
            change(elems, (elem, view, record) => record != null && record.Remove("hijacked"));
        }

        public void Reserve(VSI_VIEW_TYPE viewType, CcCacheElemList elems)
        {
            change(elems, (elem, view, record) => setCheckout(record, "unreserved", "reserved"));
        }

        public void Unreserve(VSI_VIEW_TYPE viewType, CcCacheElemList elems)
        {
            change(elems, (elem, view, record) => setCheckout(record, "reserved", "unreserved"));
        }

        private static bool setCheckout(Dictionary<string, string> record, string from, string to)
        {
            if (ViewRecord.Get(record, "checkout") != from)
            {
                return false;
            }
            record["checkout"] = to;
            return true;
        }

        private static void checkOut(Dictionary<string, string> record, string kind)
        {
            record["checkout"] = kind;
            record["predecessor"] = ViewRecord.Get(record, "version");
            record["user"] = Environment.UserName;
            record["time"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm");
        }

        /// <summary>A version id moved on (or back) along its branch: /main/3 and 1 give /main/4.</summary>
        private static string step(string version, int by)
        {
            int slash = version.LastIndexOf('/');
            int number;
            if (!int.TryParse(version.Substring(slash + 1), out number))
            {
                return version;
            }
            return version.Substring(0, slash + 1) + Math.Max(0, number + by);
        }

        /// <summary>Applies one change to each element of the list, saves the changed records and notifies their watchers.</summary>
        private void change(CcCacheElemList list, Func<CcHostElem, ViewRecord, Dictionary<string, string>, bool> apply)
        {
            List<CcHostElem> changed = new List<CcHostElem>();
            HashSet<ViewRecord> changedViews = new HashSet<ViewRecord>();
            int count;
            uint pos;
            list.GetCount(out count);
            list.GetHeadPosition(out pos);
            for (int i = 0; i < count; i++)
            {
                CcCacheElem item;
                list.GetNext(ref pos, out item);
                CcHostElem elem = (CcHostElem)item;
                ViewRecord view = elem.View;
                if (view != null && apply(elem, view, elem.Record))
                {
                    changed.Add(elem);
                    changedViews.Add(view);
                }
            }
            foreach (ViewRecord view in changedViews)
            {
                view.Save();
            }
            foreach (CcHostElem elem in changed)
            {
                notify(elem, (events, cookie) => events.ElementUpdate(cookie, elem));
            }
        }

        private void notify(CcHostElem elem, Action<ICcStateChangeEvents, uint> call)
        {
            foreach (KeyValuePair<uint, uint> watch in elem.Watches.ToArray())
            {
                Listener listener;
                lock (sync)
                {
                    if (!listeners.TryGetValue(watch.Key, out listener))
                    {
                        continue;
                    }
                }
                uint cookie = watch.Value;
                if (listener.Context == null || listener.ThreadId == Thread.CurrentThread.ManagedThreadId)
                {
                    call(listener.Events, cookie);
                }
                else
                {
                    listener.Context.Post(state => call(listener.Events, cookie), null);
                }
            }
        }

        /// <summary>Watches a view's folders on disk, so that deleted and renamed elements are notified.</summary>
        internal void WatchFolders(string root)
        {
            lock (sync)
            {
                if (watchers.ContainsKey(root))
                {
                    return;
                }
                FileSystemWatcher watcher = new FileSystemWatcher(root);
                watcher.IncludeSubdirectories = true;
                watcher.NotifyFilter = NotifyFilters.FileName | NotifyFilters.DirectoryName;
                watcher.Created += onCreated;
                watcher.Deleted += onDeleted;
                watcher.Renamed += onRenamed;
                watcher.EnableRaisingEvents = true;
                watchers[root] = watcher;
            }
        }

        private CcHostElem watchedElem(string path)
        {
            CcHostElem elem;
            lock (sync)
            {
                elems.TryGetValue(path, out elem);
            }
            return elem != null && elem.Watches.Count > 0 ? elem : null;
        }

        private void onCreated(object sender, FileSystemEventArgs e)
        {
            lock (sync)
            {
                createdPath = e.FullPath;
                createdTime = DateTime.UtcNow;
            }
        }

        /// <summary>
        /// Mono's watcher reports a rename as a creation and a deletion: a watched element deleted
        /// within half a second of a creation, before or after, was renamed to the created path.
        /// </summary>
        private void onDeleted(object sender, FileSystemEventArgs e)
        {
            CcHostElem elem = watchedElem(e.FullPath);
            if (elem == null)
            {
                return;
            }
            DateTime deleted = DateTime.UtcNow;
            Task.Delay(500).ContinueWith(task =>
            {
                string newPath;
                lock (sync)
                {
                    newPath = createdPath != null && Math.Abs((createdTime - deleted).TotalMilliseconds) < 500 ? createdPath : null;
                    createdPath = newPath == null ? createdPath : null;
                }
                if (newPath != null)
                {
                    renamed(elem, e.FullPath, newPath);
                }
                else
                {
                    notify(elem, (events, cookie) => events.ElementRmname(cookie, elem));
                }
            });
        }

        private void onRenamed(object sender, RenamedEventArgs e)
        {
            CcHostElem elem = watchedElem(e.OldFullPath);
            if (elem != null)
            {
                renamed(elem, e.OldFullPath, e.FullPath);
            }
        }

        private void renamed(CcHostElem elem, string oldPath, string newPath)
        {
            // The element keeps its record under the new name.
            ViewRecord view = elem.View;
            Dictionary<string, string> record = elem.Record;
            lock (sync)
            {
                elems.Remove(oldPath);
                elem.Path = newPath;
                elems[newPath] = elem;
            }
            if (record != null)
            {
                view.Elements.Remove(view.Relative(oldPath));
                view.Elements[view.Relative(newPath)] = record;
                view.Save();
            }
            notify(elem, (events, cookie) => events.ElementRename(cookie, elem, newPath));
        }
    }
}
