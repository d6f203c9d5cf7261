/*
 * Serves an app's HTML page for requests reaching the SPA fallback route, marked not to be cached.
 * Index maps the request path, or DefaultRoute for "/", through GetHtmlPath, which picks the app
 * by the first route segment, fills the culture folder when the route has a "{culture}"
 * placeholder, and returns null unless the file exists. A null path yields 404.
 */
using Microsoft.AspNetCore.Mvc;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.Options;

namespace AzureClientConfig.Controllers
{
    public class RedirectController : Controller
    {
        private readonly AzureClientConfigSettings _options;

        public RedirectController(IOptions<AzureClientConfigSettings> options)
        {
            _options = options.Value;
        }

        private string GetHtmlPath(string route)
        {
            var routeSplit = route.Split('/');

            // With zero or one app, that app or null is used whatever the route; otherwise element
            // 1 of each split route, e.g. "admin" from "/admin/{culture}", must equal element 1 of
            // the request.
            var app = _options.Apps.Count() <= 1
                ? _options.Apps.FirstOrDefault()
                : _options.Apps.FirstOrDefault(x => x.Route.Split('/')[1] == routeSplit[1]);

            if (app == null)
            {
                return null;
            }

            var appPath = app.Path;

            if (app.Route.Contains("{culture}")
                && app.SupportedCultures.Any())
            {
                var routeParts = app.Route.Split('/').ToList();
                // Indexes count the leading empty element, so route "/admin/{culture}" gives 2 and
                // request "/admin/en" reads "en"; a request too short for that index goes to the
                // default culture.
                var cultureIndex = routeParts.IndexOf("{culture}");
                var supportedCulture = app.SupportedCultures.FirstOrDefault(x => routeSplit.Length > cultureIndex && x.Culture == routeSplit[cultureIndex]);

                if (supportedCulture == null)
                {
                    supportedCulture = app.SupportedCultures.FirstOrDefault(x => x.IsDefault);
                }

                // E.g. Path "admin/{culture}/index.html" with a culture whose Path is "en-US"
                // becomes "admin/en-US/index.html".
                appPath = appPath.Replace("{culture}", supportedCulture.Path);
            }

            var path = Directory.GetCurrentDirectory();
            var pathList = new List<string> { path };

            if (!string.IsNullOrEmpty(_options.RootPath))
            {
                pathList.Add(_options.RootPath);
            }

            // Splitting on '/' lets Path.Combine join each part with the platform's own separator.
            pathList.AddRange(appPath.Split('/'));
            path = Path.Combine(pathList.ToArray());

            var fileInfo = new FileInfo(path);

            if (fileInfo.Exists == false)
            {
                return null;
            }

            return path;
        }

        [HttpGet()]
        [ResponseCache(Location = ResponseCacheLocation.None, NoStore = true)]
        public IActionResult Index()
        {
            var path = Request.Path.ToString();

            if (path == "/")
            {
                path = _options.DefaultRoute;
            }

            var htmlPath = GetHtmlPath(path);

            if (string.IsNullOrEmpty(htmlPath))
            {
                return NotFound();
            }

            return new PhysicalFileResult(htmlPath, "text/html");
        }
    }
}
