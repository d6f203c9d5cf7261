/*
 * Serves the client configuration as JSON on the "config" route. The query's path picks a
 * sub-section of ClientConfig, and culture, "de" by default, fills each "{culture}" placeholder in
 * the values.
 */
using System;
using System.Globalization;
using Microsoft.AspNetCore.Mvc;

namespace AzureClientConfig.Controllers
{
    public class ConfigController : Controller
    {
        private readonly ClientConfigurationBuilder _clientConfig;

        public ConfigController(ClientConfigurationBuilder clientConfig)
        {
            _clientConfig = clientConfig;
        }

        [HttpGet()]
        [Produces("application/json")]
        public JsonResult Index([FromQuery] string path, [FromQuery] string culture = "de")
        {
            try
            {
                new CultureInfo(culture);    
            }
            catch (Exception)
            {
            }
            

            var result = _clientConfig.BuildJson(path, culture);

            return Json(result);
        }
    }
}
