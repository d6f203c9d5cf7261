/*
 * Reads the "ClientConfig" configuration section, optionally narrowed to a sub-path, into
 * ClientConfigValue trees for one culture. BuildItem recurses into each section that has no value.
 * BuildJson joins the top-level members into one object string and parses it with Json.NET.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.Configuration;
using Newtonsoft.Json;

namespace AzureClientConfig
{
    public class ClientConfigurationBuilder
    {
        private readonly IConfiguration _configuration;

        public ClientConfigurationBuilder(IConfiguration configuration)
        {
            _configuration = configuration;
        }

        /// <summary>
        /// A section with a null Value becomes a parent whose children are built with the same
        /// culture, and a section holding a value becomes a leaf.
        /// </summary>
        private ClientConfigValue BuildItem(IConfigurationSection section, string culture)
        {
            var item = new ClientConfigValue(section.Key, section.Value, culture);

            if (section.Value == null)
            {
                item.AddChildren(section.GetChildren().Select(s => BuildItem(s, culture)));
            }

            return item;
        }

        public IEnumerable<ClientConfigValue> Build(string rootPath, string culture)
        {
            var configurationSectionKey = "ClientConfig";

            // rootPath uses the configuration ':' separator, e.g. "admin" reads
            // "ClientConfig:admin"; null or empty reads the whole section.
            if (!string.IsNullOrEmpty(rootPath))
            {
                configurationSectionKey += $":{rootPath}";
            }

            return _configuration
                .GetSection(configurationSectionKey)
                .GetChildren()
                .Select(s => BuildItem(s, culture));
        }

        public object BuildJson(string rootPath, string culture)
        {
            var items = Build(rootPath, culture).Select(s => s.ToJsonString());
            var jsonString = "{" + string.Join(",", items) + "}";
            return JsonConvert.DeserializeObject(jsonString);
        }
    }
}
