/*
 * Checks that a plain file under RootPath is served at its relative URL, with a public
 * Cache-Control instead of the start page's no-store.
 */
using Xunit;

namespace AzureClientConfig.Tests
{
    [Collection("Service")]
    public class StaticFilesTests
    {
        [Fact]
        public void HtmlFileUnderRootPathIsServedWithCacheControl()
        {
            var settings = "{ \"AzureClientConfig\": { \"RootPath\": \"site\", \"Apps\": [] } }";
            using var service = new ServiceHost(settings, ("site/page.html", "<p>page</p>"));

            var response = service.Client.GetAsync("/page.html").Result;

            Assert.Equal("<p>page</p>", response.Content.ReadAsStringAsync().Result);
            // max-age=600 lets caches keep the file for 600 seconds, which is ten minutes.
            Assert.Equal("public,max-age=600", response.Headers.NonValidated["Cache-Control"].ToString());
        }
    }
}
