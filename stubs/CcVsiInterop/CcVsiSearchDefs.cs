/*
 * STAND-IN: the interop types of the version-control host's search definitions
 * (CcVsiSearchDefs.Interop). Nobody serves them, so this file holds the members the project calls,
 * with the signatures its callers use. The host behind them is stubs/CcHost.
 */
using CcVsiInterfaces.Interop;

namespace CcVsiSearchDefs.Interop
{
    /// <summary>The list a search hands back; callers cast it to CcVsiInterfaces' CcCacheElemList.</summary>
    public interface ICcCacheElemList
    {
    }

    public interface CcSearchCriteria
    {
        void SetSearchType(int searchType);
        void SetAdvancedOptions(int advancedOptions);
        void SetAdditionalFolders(int folderOptions);
        void SetSearchPath(string searchPath);
    }

    /// <summary>What to search for: the type bits, the folder bits and the path.</summary>
    public class CcSearchCriteriaClass : CcSearchCriteria
    {
        public int SearchType { get; private set; }
        public int AdvancedOptions { get; private set; }
        public int AdditionalFolders { get; private set; }
        public string SearchPath { get; private set; }

        public void SetSearchType(int searchType) { SearchType = searchType; }
        public void SetAdvancedOptions(int advancedOptions) { AdvancedOptions = advancedOptions; }
        public void SetAdditionalFolders(int folderOptions) { AdditionalFolders = folderOptions; }
        public void SetSearchPath(string searchPath) { SearchPath = searchPath; }
    }

    public interface ICcSearch
    {
        void Search(CcSearchCriteria criteria, out ICcCacheElemList results);
    }

    /// <summary>What the host calls to put a folder into the search tool window.</summary>
    public interface ICcSearchToolwin
    {
        void InitializeSearch(string bstrSearchPath, VSI_VIEW_TYPE ViewType);
    }
}
