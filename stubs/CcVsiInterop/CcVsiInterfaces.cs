/*
 * STAND-IN: the interop types of the version-control host's Visual Studio integration
 * (CcVsiInterfaces.Interop). Nobody serves them, so this file holds the members the project calls,
 * with the signatures its callers use. The host behind them is stubs/CcHost.
 */
using System.Collections.Generic;

namespace CcVsiInterfaces.Interop
{
    /// <summary>The kind of view that holds a path. The callers name one kind in several ways.</summary>
    public enum VSI_VIEW_TYPE
    {
        VSI_VIEW_TYPE_NONVIEW = 0,
        VSI_VIEW_TYPE_DYNAMIC = 1,
        VIEW_TYPE_BASIC = 1,
        VSI_VIEW_TYPE_ATRH_DYN = 1,
        VSI_VIEW_TYPE_SNAPSHOT = 2,
        VIEW_TYPE_SNAPSHOT = 2,
        VSI_VIEW_TYPE_ATRH_SNAP = 2,
        VSI_VIEW_TYPE_WEB = 3,
        VIEW_TYPE_WAN = 3,
        VSI_VIEW_TYPE_SNAPWV = 3,
        VSI_VIEW_TYPE_DYNAMIC_WEB = 4,
        VIEW_TYPE_WEBVIEW = 4,
        VSI_VIEW_TYPE_WDWV = 4,
        VSI_VIEW_TYPE_AUTOMATIC = 5,
        VSI_VIEW_TYPE_INVALID = 6,
    }

    public enum CC_REQUEST_KIND
    {
        CC_REQUEST_IS_ELEMENT = 1,
        CC_REQUEST_IS_VIEW = 2,
    }

    /// <summary>Column numbers, equal to CCListView's column constants.</summary>
    public enum VSI_COLUMNINDEX
    {
        WARNING_STATE = 2,
        UCM_ACTIVITY = 3,
        CO_TIME = 5,
        PREDECESSOR_ID = 6,
        CO_COMMENT = 7,
        MASTER_REPLICA = 8,
        CO_USER = 9,
    }

    public enum VSI_PROPOBJ_TYPE
    {
        VSI_PROPOBJ_FILE = 1,
    }

    /// <summary>The kinds of state change a cache listener asks for.</summary>
    public enum ccFlags : uint
    {
        VSI_EV_CCFILE = 0x01,
        VSI_EV_UCMFILE = 0x02,
        VSI_EV_SNAPSHOTMOD = 0x04,
        VSI_EV_INDIRECTMOD = 0x08,
        VSI_EV_DIRECTMOD = 0x10,
    }

    public struct VSI_VIEW_INFO
    {
        public int nRequestKind;
        public VSI_VIEW_TYPE eViewType;
        public string bstrViewRoot;
    }

    public interface IClearCase
    {
        void GetViewInfo(string path, ref VSI_VIEW_INFO viewInfo, out int hr);
        void GetUseCTEPreference(out bool useCte);
    }

    public interface ICcCacheElem
    {
        void GetPathname(out string pathname);
        void IsElement(out bool isElement, out int hr);
        void IsCheckedOut(out bool isCheckedOut, out int hr);
        void IsHijacked(out bool isHijacked, out int hr);
        void IsReserved(out bool isReserved, out int hr);
        void IsUcmView(out bool isUcmView, out int hr);
        void GetViewType(out VSI_VIEW_TYPE viewType, out int hr);
        void GetCoComment(out string comment, out int hr);
        void GetCoTime(out string time, out int hr);
        void GetCoUser(out string user, out int hr);
        void GetActivity(out string activity, out int hr);
        void GetPredIdstr(out string predecessor, out int hr);
        void GetMasterReplica(out string replica, out int hr);
        void GetViewTag(out string tag, out int hr);
        void Watch(uint listenerCookie, uint watchCookie);
        void Unwatch(uint watchCookie);
    }

    public interface CcCacheElem : ICcCacheElem
    {
    }

    public interface ICcCacheElemList
    {
        void AddTail(CcCacheElem elem);
        void RemoveAll();
        void GetCount(out int count);
        void GetHeadPosition(out uint pos);
        void GetNext(ref uint pos, out CcCacheElem elem);
        void RemoveAt(uint pos);
    }

    public interface CcCacheElemList : ICcCacheElemList
    {
    }

    /// <summary>
    /// A list of cache elements walked by position: a position is a 32-bit key of one entry, 0
    /// before the head and after the last; removing an entry leaves the other positions valid.
    /// </summary>
    public class CcCacheElemListClass : CcCacheElemList, CcVsiSearchDefs.Interop.ICcCacheElemList
    {
        private readonly List<uint> positions = new List<uint>();
        private readonly Dictionary<uint, CcCacheElem> elements = new Dictionary<uint, CcCacheElem>();
        private uint lastPosition;

        public void AddTail(CcCacheElem elem)
        {
            positions.Add(++lastPosition);
            elements[lastPosition] = elem;
        }

        public void RemoveAll()
        {
            positions.Clear();
            elements.Clear();
        }

        public void GetCount(out int count)
        {
            count = positions.Count;
        }

        public void GetHeadPosition(out uint pos)
        {
            pos = positions.Count > 0 ? positions[0] : 0;
        }

        public void GetNext(ref uint pos, out CcCacheElem elem)
        {
            elem = elements[pos];
            int index = positions.IndexOf(pos) + 1;
            pos = index < positions.Count ? positions[index] : 0;
        }

        public void RemoveAt(uint pos)
        {
            positions.Remove(pos);
            elements.Remove(pos);
        }
    }

    public interface ICcStateChangeEvents
    {
        void ElementUpdate(uint WCookie, CcCacheElem pCacheElem);
        void ElementRmname(uint WCookie, CcCacheElem pCacheElem);
        void ElementRename(uint WCookie, CcCacheElem pCacheElem, string bstrNewName);
    }

    public interface CcStateChangeEvents : ICcStateChangeEvents
    {
    }

    public interface ICcCache
    {
        void RegisterListener(ICcStateChangeEvents listener, uint flags, out uint cookie);
    }

    public interface ICcElementOps
    {
        void Mkelem(VSI_VIEW_TYPE viewType, CcCacheElemList elems, bool keepCheckedOut);
        void Checkin(VSI_VIEW_TYPE viewType, CcCacheElemList elems, bool keepCheckedOut);
        void Checkout(VSI_VIEW_TYPE viewType, CcCacheElemList elems, bool unreserved);
        void UndoCheckout(VSI_VIEW_TYPE viewType, CcCacheElemList elems, bool keepCopy);
        void UndoHijack(VSI_VIEW_TYPE viewType, CcCacheElemList elems);
        void Reserve(VSI_VIEW_TYPE viewType, CcCacheElemList elems);
        void Unreserve(VSI_VIEW_TYPE viewType, CcCacheElemList elems);
    }

    public interface ICcBaseOps
    {
        void History(string pathname);
        void VersionTree(string pathname);
        void ComparePrevious(string pathname);
        void DescribeObject(string viewRoot, VSI_PROPOBJ_TYPE objectType, string pathname);
        void GetViewInfo(string path, ref VSI_VIEW_INFO viewInfo, out int hr);
    }

    public interface ICcWanUtilsOps
    {
        void IsWorkingDisconnected(string viewRoot, out bool isDisconnected);
    }
}
