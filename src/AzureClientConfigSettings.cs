/*
 * Settings classes bound by Startup from the "AzureClientConfig" section; they tell
 * RedirectController which HTML file each route and culture serves.
 */
using System.Collections.Generic;

namespace AzureClientConfig
{
    public class AzureClientConfigSettings
    {
        public string RootPath { get; set; }
        public string DefaultRoute { get; set; }
        public IEnumerable<AzureClientConfigSettingsApp> Apps { get; set; }
    }

    public class AzureClientConfigSettingsApp
    {
        public string Route { get; set; }
        public string Path { get; set; }
        public IEnumerable<AzureClientConfigSettingsCulture> SupportedCultures { get; set; }
    }

    public class AzureClientConfigSettingsCulture
    {
        public string Culture { get; set; }
        /// <summary>
        /// RedirectController falls back to the first culture with this flag set when the request
        /// names no supported culture.
        /// </summary>
        public bool IsDefault { get; set; }
        public string Path { get; set; }
    }
}
