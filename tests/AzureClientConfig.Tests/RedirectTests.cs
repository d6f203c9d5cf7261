/*
 * Checks how a request path picks an app and a culture, and which index.html under RootPath is
 * served. It covers the DefaultRoute, the fallback to the IsDefault culture, the 404 when no app
 * or file matches, and the empty 500 body.
 */
using System.Net;
using Xunit;

namespace AzureClientConfig.Tests
{
    [Collection("Service")]
    public class RedirectTests
    {
        private const string Settings = @"{
            ""AzureClientConfig"": {
                ""RootPath"": ""site"",
                ""DefaultRoute"": ""/shop/en"",
                ""Apps"": [
                    {
                        ""Route"": ""/shop/{culture}"",
                        ""Path"": ""shop/{culture}/index.html"",
                        ""SupportedCultures"": [
                            { ""Culture"": ""de"", ""IsDefault"": true, ""Path"": ""de"" },
                            { ""Culture"": ""en"", ""Path"": ""en"" }
                        ]
                    },
                    { ""Route"": ""/admin"", ""Path"": ""admin/index.html"" }
                ]
            }
        }";

        [Fact]
        public void StartPageFollowsTheAppAndCultureOfThePath()
        {
            using var service = new ServiceHost(Settings,
                ("site/shop/de/index.html", "de"),
                ("site/shop/en/index.html", "en"),
                ("site/admin/index.html", "admin"));

            // The start page is sent with no-store,no-cache, so browsers do not reuse a stored
            // copy.
            var response = service.Client.GetAsync("/shop/en").Result;
            Assert.Equal("en", response.Content.ReadAsStringAsync().Result);
            Assert.Equal("no-store,no-cache", response.Headers.NonValidated["Cache-Control"].ToString());

            // fr is not among SupportedCultures, so the IsDefault culture de is served. The root
            // path / goes to DefaultRoute /shop/en, and /admin/users still falls under the /admin
            // route.
            Assert.Equal("de", service.Client.GetStringAsync("/shop/fr").Result);
            Assert.Equal("en", service.Client.GetStringAsync("/").Result);
            Assert.Equal("admin", service.Client.GetStringAsync("/admin/users").Result);
            // With two apps, a path that matches no Route gets 404.
            Assert.Equal(HttpStatusCode.NotFound, service.Client.GetAsync("/blog").Result.StatusCode);
        }

        [Fact]
        public void OneAppTakesEveryPathAndAMissingFileGivesNotFound()
        {
            // Removing the admin entry along with its leading comma keeps the JSON valid and
            // leaves shop as the only app.
            var settings = Settings.Replace(@",
                    { ""Route"": ""/admin"", ""Path"": ""admin/index.html"" }", "");
            using var service = new ServiceHost(settings, ("site/shop/de/index.html", "de"));

            Assert.Equal("de", service.Client.GetStringAsync("/blog/de").Result);
            // en is a supported culture, but its file was never written, so the response is 404.
            Assert.Equal(HttpStatusCode.NotFound, service.Client.GetAsync("/shop/en").Result.StatusCode);
        }

        [Fact]
        public void AnErrorOutsideDevelopmentShowsNoDetails()
        {
            // Without an IsDefault culture an unsupported one cannot be served.
            using var service = new ServiceHost(Settings.Replace(@"""IsDefault"": true, ", ""),
                ("site/shop/de/index.html", "de"));

            // Outside Development the failure comes back as a bare 500 with an empty body.
            var response = service.Client.GetAsync("/shop/fr").Result;
            Assert.Equal(HttpStatusCode.InternalServerError, response.StatusCode);
            Assert.Empty(response.Content.ReadAsStringAsync().Result);
        }
    }
}
