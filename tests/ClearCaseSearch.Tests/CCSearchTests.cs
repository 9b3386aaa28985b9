using CCToolWindow;
using CcVsiInterfaces.Interop;
using Xunit;

namespace ClearCaseSearch.Tests
{
    public class CCSearchTests
    {
        [Fact]
        public void WebKindsAreWanViews()
        {
            CCSearch search = new CCSearch();
            Assert.True(search.isWanView(VSI_VIEW_TYPE.VSI_VIEW_TYPE_WEB));
            Assert.True(search.isWanView(VSI_VIEW_TYPE.VSI_VIEW_TYPE_DYNAMIC_WEB));
            Assert.False(search.isWanView(VSI_VIEW_TYPE.VSI_VIEW_TYPE_SNAPSHOT));
        }
    }
}
