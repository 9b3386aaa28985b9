/*
 * Wraps the shared ClearCase COM services to classify the view that holds a path, run a search for
 * checked-out, hijacked or view-private items, and turn the cached results into list rows. Each
 * view check asks GetViewInfo about the path and compares the returned view type; web and dynamic
 * web types count as WAN. executeSearch clears the shared cache list, runs the WAN search service
 * for web views or the LAN one for dynamic, snapshot and automatic views, and stores the new list
 * and view type back on CCServices. importToIList and isWorkingDisconnected then read that stored
 * list, so a search has to run before them. Most methods swallow exceptions and answer false or an
 * empty string.
 */
using System;
using System.IO;
using System.Windows.Forms;
using CcVsiInterfaces.Interop;
using CcVsiSearchDefs.Interop;



namespace CCToolWindow
{
	/// <summary>
	/// This class serves as an interface to the ccsearch DLLs.
	/// </summary>
	public class CCSearch
	{
		/// <summary>
		/// This returns the view root of the view containing a given path.
		/// </summary>
		/// <param name="searchPath">The specified path.</param>
		/// <returns>The view root.</returns>
		public string getViewRoot(string searchPath)
		{
			CCServices ccServices = CCServices.GetClearCaseServices;
			IClearCase clearCaseSvc=ccServices.GetClearCaseSvc;
			int hr;
			VSI_VIEW_INFO viewInfo = new VSI_VIEW_INFO();
			string bstrViewRoot = "";

			try
			{
					// Unlike the view-type checks below, this asks with the view request kind, and
					// the answer comes back in bstrViewRoot.
					viewInfo.nRequestKind = (int) CC_REQUEST_KIND.CC_REQUEST_IS_VIEW;
					clearCaseSvc.GetViewInfo(searchPath, ref viewInfo, out hr);
				bstrViewRoot = viewInfo.bstrViewRoot;
				// A null root becomes an empty string, so callers such as isWorkingDisconnected
				// can compare against "" without a null check; a thrown exception also leaves "".
				if(bstrViewRoot == null)
					bstrViewRoot = "";
			}
			catch(Exception ex) {}
			return bstrViewRoot;
		}

		/// <summary>
		/// This returns whether the given path is a non-ClearCase view.
		/// </summary>
		/// <param name="searchPath">The specified path.</param>
		/// <returns>True, if the given path is not a ClearCase view, false otherwise.</returns>
		public bool isNonView(string searchPath)
		{
			CCServices ccServices = CCServices.GetClearCaseServices;
			IClearCase clearCaseSvc=ccServices.GetClearCaseSvc;			
			int hr;
			VSI_VIEW_INFO viewInfo = new VSI_VIEW_INFO();
			try
			{
					viewInfo.nRequestKind = (int) CC_REQUEST_KIND.CC_REQUEST_IS_ELEMENT;
					clearCaseSvc.GetViewInfo(searchPath, ref viewInfo, out hr);
				// Both the non-view and the invalid type count as outside a view; if the call
				// throws, the method answers false, as if the path were inside a view.
				if(viewInfo.eViewType == VSI_VIEW_TYPE.VSI_VIEW_TYPE_NONVIEW || viewInfo.eViewType == VSI_VIEW_TYPE.VSI_VIEW_TYPE_INVALID)
					return true;
				return false;
			}
			catch(Exception ex) {}
			return false;
		}

		/// <summary>
		/// This returns if the given path is a dynamic view
		/// </summary>
		/// <param name="searchPath">The specified path</param>
		/// <returns>true if the given path is a dynamic view</returns>
		public bool isInsideDynamicView(string searchPath)
		{
			CCServices ccServices = CCServices.GetClearCaseServices;
			IClearCase clearCaseSvc=ccServices.GetClearCaseSvc;			
			int hr;
			VSI_VIEW_INFO viewInfo = new VSI_VIEW_INFO();
			try
			{
				viewInfo.nRequestKind = (int) CC_REQUEST_KIND.CC_REQUEST_IS_ELEMENT;
				clearCaseSvc.GetViewInfo(searchPath, ref viewInfo, out hr);
				// Only the plain dynamic type matches; a dynamic web view is treated as WAN by
				// isWanView, not as dynamic.
				if(viewInfo.eViewType == VSI_VIEW_TYPE.VSI_VIEW_TYPE_DYNAMIC)
					return true;
				return false;
			}
			catch(Exception ex) {}
			return false;
		}

		/// <summary>
		/// This returns whether the given path is an automatic view
		/// </summary>
		/// <param name="searchPath">The specified path</param>
		/// <returns>true if the given path is an automatic view</returns>
		public bool isInsideAutomaticView(string searchPath)
		{
			CCServices ccServices = CCServices.GetClearCaseServices;
			IClearCase clearCaseSvc=ccServices.GetClearCaseSvc;			
			int hr;
			VSI_VIEW_INFO viewInfo = new VSI_VIEW_INFO();
			try
			{
				viewInfo.nRequestKind = (int) CC_REQUEST_KIND.CC_REQUEST_IS_ELEMENT;
				clearCaseSvc.GetViewInfo(searchPath, ref viewInfo, out hr);
				if(viewInfo.eViewType == VSI_VIEW_TYPE.VSI_VIEW_TYPE_AUTOMATIC)
					return true;
				return false;
			}
			catch(Exception ex) {}
			return false;
		}

		/// <summary>
		/// This returns whether the given path is a snapshot view
		/// </summary>
		/// <param name="searchPath">The specified path</param>
		/// <returns>true if the given path is a snapshot view</returns>
		public bool isInsideSnaphotView(string searchPath)
		{
			CCServices ccServices = CCServices.GetClearCaseServices;
			IClearCase clearCaseSvc=ccServices.GetClearCaseSvc;			
			int hr;
			VSI_VIEW_INFO viewInfo = new VSI_VIEW_INFO();
			try
			{
				viewInfo.nRequestKind = (int) CC_REQUEST_KIND.CC_REQUEST_IS_ELEMENT;
				clearCaseSvc.GetViewInfo(searchPath, ref viewInfo, out hr);
				// Only the snapshot type matches; any other type, or an exception, gives false.
				if(viewInfo.eViewType == VSI_VIEW_TYPE.VSI_VIEW_TYPE_SNAPSHOT)
					return true;
				return false;
			}
			catch(Exception ex) {}
			return false;
		}

		/// <summary>
		/// This returns whether the given path is a WAN view
		/// </summary>
		/// <param name="searchPath">The specified path</param>
		/// <returns>true if the given path is a wan view</returns>
		public bool isInsideWANView(string searchPath)
		{
			CCServices ccServices = CCServices.GetClearCaseServices;
			IClearCase clearCaseSvc=ccServices.GetClearCaseSvc;			
			int hr;
			VSI_VIEW_INFO viewInfo = new VSI_VIEW_INFO();
			try
			{
				viewInfo.nRequestKind = (int) CC_REQUEST_KIND.CC_REQUEST_IS_ELEMENT;
				clearCaseSvc.GetViewInfo(searchPath, ref viewInfo, out hr);
				// The WAN decision is left to isWanView, so web and dynamic web views both
				// qualify.
				if(isWanView(viewInfo.eViewType))
					return true;
				return false;
			}
			catch(Exception ex) {}
			return false;
		}
		
		
		/// <summary>
		/// This returns whether we are in disconnectedmode
		/// </summary>
		/// <returns>true if disconnected mode</returns>
		public bool isWorkingDisconnected()
		{
			CCServices ccServices = CCServices.GetClearCaseServices;
			// Reads the list left by the last executeSearch, and only its first element is used as
			// a sample path for the whole result set.
			CcCacheElemList ccCacheElemList=ccServices.CacheElemList;			
			ICcWanUtilsOps pWanUtilsOps = ccServices.GetCTWANUtilsOps;
			//get the first element of the results list(or last search)
			CcCacheElem elem;
			uint pos=0;
			ccCacheElemList.GetHeadPosition(out pos);
			// A head position of 0 means the list is empty, so there is nothing to judge by and
			// the answer is false.
			if(pos!=0)
			{
				ccCacheElemList.GetNext(ref pos, out elem);
				if(elem!=null)
				{
					string path="";
					elem.GetPathname(out path);
					// An empty path, or a path outside a WAN view, gives false before the WAN
					// utilities are asked.
					if(path.Equals("") || !(isInsideWANView(path)))//do this only in case of wan views
						return false;
					try
					{
						// If the WAN utilities are unavailable, control falls through to the final
						// return false.
						if(pWanUtilsOps!=null)
						{
							bool isDisconnected=false;
							string viewRoot="";
							viewRoot = getViewRoot(path);
							// An empty view root skips the query, and isDisconnected keeps its
							// default of false.
							if(!viewRoot.Equals(""))
								pWanUtilsOps.IsWorkingDisconnected(viewRoot, out isDisconnected);
							return isDisconnected;
						}
					}
					catch(Exception ex) {}
				}
			}
			return false;
		}

		/// <summary>
		/// Search enum for file type criteria
		/// </summary>
		public enum VSI_SEARCH_TYPE {
			/// <summary>
			/// Values are distinct bits, so they can be OR'd into the int searchType passed to
			/// executeSearch; for example, checked-out plus hijacked gives 0x0001 | 0x0002 = 3.
			/// </summary>
			SEARCH_CHECKEDOUT = 0x0001,
			SEARCH_HIJACKED = 0x0002,
			SEARCH_VIEW_PRIVATE = 0x0004, };

		/// <summary>
		/// Search enum for folder criteria
		/// </summary>
		public enum VSI_SEARCH_FOLDERS {
			/// <summary>
			/// Also distinct bits, combined into the folderOptions int that is passed through to
			/// SetAdditionalFolders.
			/// </summary>
			SEARCH_NO_SUBFOLDERS = 0x0001,
			SEARCH_SUBFOLDERS = 0x0002,
			SEARCH_ALL_FOLDERS = 0x0004,
			SEARCH_ALL_VOBS = 0x0008, };

		/// <summary>
		/// Search enum for advanced options
		/// </summary>
		public enum VSI_SEARCH_ADVANCED {
			/// <summary>
			/// Distinct bits for the advanced options word of the search criteria.
			/// </summary>
			SEARCH_OTHER_USERS = 0x0001,
			SEARCH_OTHER_VIEWS = 0x0002,
			SEARCH_OTHER_REPLICAS = 0x0004,};

		/// <summary>
		/// This performs the search with the given criteria, and caches the result
		/// </summary>
		/// <param name="searchPath">The path of the element from where to search from</param>
		/// <param name="searchType">This specifies the file type criteria that we want</param>
		/// <param name="folderOptions">This specifies the recursion criteria</param>
		/// <param name="advancedOptions">This specifies the replica options</param>
		/// <returns>true if successfully executed</returns>
		public bool executeSearch(string searchPath, int searchType, int folderOptions, int advancedOptions)
		{
			CCServices ccServices = CCServices.GetClearCaseServices;
			IClearCase clearCaseSvc=ccServices.GetClearCaseSvc;
			CcCacheElemList ccCacheElemList=ccServices.CacheElemList;
			
			CcSearchCriteria searchCriteria=new CcSearchCriteriaClass();
			int hr;
			VSI_VIEW_INFO viewInfo = new VSI_VIEW_INFO();
			try
			{
				// The shared list is emptied first, so an unsupported view type or a failure
				// leaves no stale results from an earlier search.
				if(ccCacheElemList!=null)
					ccCacheElemList.RemoveAll();
				// The path is trimmed before it goes into the criteria and into the view lookup,
				// so leading or trailing spaces don't change the view found.
				searchPath=searchPath.Trim();
				searchCriteria.SetSearchType(searchType);
				searchCriteria.SetAdvancedOptions(advancedOptions);
				searchCriteria.SetAdditionalFolders(folderOptions);
				searchCriteria.SetSearchPath(searchPath);
				viewInfo.nRequestKind = (int) CC_REQUEST_KIND.CC_REQUEST_IS_ELEMENT;
				
				//Check if search on WAN or LAN
				clearCaseSvc.GetViewInfo(searchPath, ref viewInfo, out hr);
				// The view type of the search path chooses the service: web types use the WAN
				// search, dynamic, snapshot and automatic use the LAN search, and any other type,
				// or a view whose search service is missing, returns false.
				if(isWanView(viewInfo.eViewType))
				{					
					ICcSearch ccSearch = ccServices.GetWANSearchService;
					if(null!=ccSearch)
					{
						CcVsiSearchDefs.Interop.ICcCacheElemList searchResults;
						ccSearch.Search(searchCriteria,out searchResults);
						// The search hands back its list through the search-defs interface, so it
						// is cast to the services' cache type before it replaces the shared list.
						ccCacheElemList = (CcCacheElemList)searchResults;
						ccServices.CacheElemList = ccCacheElemList;
						// The view type is stored next to the list because importToIList reads it
						// later to decide whether to show a reserved or unreserved suffix.
						ccServices.ViewType = viewInfo.eViewType;
						return true;
					}
				}//WAN ends
				else if (viewInfo.eViewType == VSI_VIEW_TYPE.VSI_VIEW_TYPE_DYNAMIC ||
					viewInfo.eViewType == VSI_VIEW_TYPE.VSI_VIEW_TYPE_SNAPSHOT ||
					viewInfo.eViewType == VSI_VIEW_TYPE.VSI_VIEW_TYPE_AUTOMATIC)
				{					
					ICcSearch ccSearch = ccServices.GetLANSearchService;
					if(null!=ccServices.GetLANSearchService)
					{
						CcVsiSearchDefs.Interop.ICcCacheElemList searchResults;
						ccSearch.Search(searchCriteria,out searchResults);						
						ccCacheElemList = (CcCacheElemList)searchResults;
						ccServices.CacheElemList = ccCacheElemList;
						ccServices.ViewType = viewInfo.eViewType;
						return true;
					}
				}//LAN part ends
				else
					return false;
			}
			catch(Exception ex) {}
			// Reached when the view's search service is missing or an exception was caught; whatever
			// was cleared or stored before stays as it is.
			return false;
		}

		/// <summary>
		/// Imports the cache element results into IListResults
		/// </summary>
		/// <param name="iListResults">The IList to contain the search results</param>		
		private void importToIList(System.Collections.IList iListResults)
		{
			CCServices ccServices = CCServices.GetClearCaseServices;
			IClearCase clearCaseSvc=ccServices.GetClearCaseSvc;
			CcCacheElem pEl;
			int hr;
			uint iPos;
			String nodePath, nodeType, nodeState;
			String hijacked, unAvailable;
			String viewPrivateFile, viewPrivateDir;
			String checkedout, reserved, unreserved;
			String directoryElementKind, fileElementKind;
			String activity;
			String tag,predURN,replicaName;

			String coUser,coTime,coComment;
			bool isElement,isCheckedOut,isHijacked,isUcmView;


			// Column labels come from the CCToolWindow.CCListView resources, so the type and state
			// text follows the list view's localisation.
			System.Resources.ResourceManager mgr=new System.Resources.ResourceManager("CCToolWindow.CCListView",GetType().Assembly);
			directoryElementKind=mgr.GetString("CCS_DIRECTORY_ELEMENT_KIND");
			fileElementKind=mgr.GetString("CCS_FILE_ELMENT_KIND");
			hijacked = mgr.GetString("CCS_HIJACKED_STATE");
			checkedout = mgr.GetString("CCS_CHECKEDOUT_STATE");
			reserved = mgr.GetString("CCS_RESERVED_STATE");
			unreserved = mgr.GetString("CCS_UNRESERVED_STATE");
			viewPrivateDir = mgr.GetString("CCS_VIEWPRIVATE_DIRECTORY");
			viewPrivateFile = mgr.GetString("CCS_VIEWPRIVATE_FILE");
			unAvailable = mgr.GetString("CCS_VIEWPRIVATE_STATE");

			int nCount;

			ccServices.CacheElemList.GetCount(out nCount);
			ccServices.CacheElemList.GetHeadPosition(out iPos);
			// Walks exactly nCount items, and GetNext moves iPos forward on each pass; the count
			// and the head position are both read from the same shared list.
			for(int i=0;i<nCount;i++)
			{
				// Every field is reset for each item so that values from the previous row don't
				// carry over, for example into view-private rows that set only a type and a state.
				nodePath = "";
				nodeType = "";
				nodeState = "";
				tag = "";
				predURN = "";
				replicaName = "";
				coUser = "";
				coTime = "";
				coComment = "";
				activity = "";
				isElement=false;
				isCheckedOut=false;
				isHijacked=false;
				isUcmView=false;

				ccServices.CacheElemList.GetNext(ref iPos, out pEl);
				pEl.GetPathname(out nodePath);
				pEl.IsElement(out isElement, out hr);
				if (isElement)
				{
					if (Directory.Exists(nodePath))					
						nodeType = directoryElementKind;
					else
						nodeType = fileElementKind;

					pEl.IsCheckedOut(out isCheckedOut, out  hr);
					if (isCheckedOut == true)
					{
						pEl.GetCoComment(out coComment, out hr);
						pEl.GetCoTime(out coTime, out hr);
						pEl.GetCoUser(out coUser, out hr);
						// WAN rows show only the checked-out label; LAN rows append the reserved
						// or unreserved label to it by string concatenation.
						if(isWanView(ccServices.ViewType))
							nodeState = checkedout;
						else
						{
							bool isRes;
							pEl.IsReserved(out isRes, out hr);
							if(isRes)
								nodeState = checkedout + reserved;
							else
								nodeState = checkedout + unreserved;
						}
					}
					else
					{	
						pEl.IsHijacked(out isHijacked, out hr);
						// Hijacking is asked about only when the element is not checked out;
						// otherwise the state stays empty.
						if (isHijacked == true)
							nodeState = hijacked;
					}					
					pEl.IsUcmView(out isUcmView, out hr);
					// The activity is fetched only in UCM views; in other views that column stays
					// empty.
					if(isUcmView)
						pEl.GetActivity(out activity, out hr);
					pEl.GetPredIdstr(out predURN, out hr);
					pEl.GetMasterReplica(out replicaName, out hr);
				}
				else
				{
					if (Directory.Exists(nodePath))					
						nodeType = viewPrivateDir;
					else
						nodeType = viewPrivateFile;
					
					// Items that are not elements are view-private, so they get the unavailable
					// state and keep empty version and checkout columns.
					nodeState = unAvailable;
				}
				pEl.GetViewTag(out tag, out hr);				
				// The column order is fixed: path, type, state, activity, tag, checkout time,
				// predecessor, comment, replica, user.
				String[] nodeDetails ={
										nodePath,
										nodeType, 
										nodeState, 										
										activity,
										tag,
										coTime,
										predURN,
										coComment,
										replicaName,
										coUser
										  };				
				System.Collections.ArrayList tempElem = new System.Collections.ArrayList(nodeDetails);

				iListResults.Add(tempElem);
				// The row object's IUnknown pointer is passed to Watch with the shared listener
				// cookie; the cast goes through int, so the pointer value must fit in 32 bits.
				uint pUnk = (uint)(int) System.Runtime.InteropServices.Marshal.GetIUnknownForObject(tempElem);
				pEl.Watch(ccServices.ListenerCookie, pUnk);
			}
		}

		/// <summary>
		/// Gets whether the ClearCase "Use CTE" preference is set
		/// </summary>
		public bool isUseCTEPreferenceSet()
		{
			CCServices ccServices = CCServices.GetClearCaseServices;
			IClearCase clearCaseSvc=ccServices.GetClearCaseSvc;
			bool bUseCTE=false;
			try
			{
				clearCaseSvc.GetUseCTEPreference(out bUseCTE);
			}
			catch(Exception ex){}
			// False is also the answer when the preference query throws.
			return bUseCTE;
		}

		/// <summary>
		/// Determines whether the give view type is a WAN view
		/// </summary>
		/// <param name="eViewType">The specified view</param>
		/// <returns>True if the specified view is a WAN view, false otherwise</returns>
		public bool isWanView(VSI_VIEW_TYPE eViewType)
		{
			// Only the web and dynamic web types count as WAN; every other type, including
			// invalid, is false.
			if(eViewType == VSI_VIEW_TYPE.VSI_VIEW_TYPE_WEB ||
				eViewType == VSI_VIEW_TYPE.VSI_VIEW_TYPE_DYNAMIC_WEB)
				return true;
			else
				return false;
		}
	}
}
