/*
 * Checks how the ClientConfig section reaches clients: over HTTP at /config, where an optional
 * path query picks a subsection, and through ClientConfigurationBuilder.Build with ToJsString. In
 * both, the {culture} and {Culture} placeholders take the requested culture, and each value is
 * escaped for its output format.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.Configuration;
using Xunit;

namespace AzureClientConfig.Tests
{
    [Collection("Service")]
    public class ConfigTests
    {
        private const string Settings = @"{
            ""AzureClientConfig"": { ""Apps"": [] },
            ""ClientConfig"": {
                ""apiUrl"": ""https://api.example/{culture}"",
                ""web"": { ""i18n"": ""/i18n/{Culture}.json"", ""title"": ""Shop"" }
            }
        }";

        [Fact]
        public void ConfigAnswersTheSettingsForTheCultureAndPath()
        {
            // The value holds a quote and a backslash so that both JSON escapes are checked. The
            // double underscore maps it to ClientConfig:web:title, and the expected output shows
            // it overriding Shop.
            Environment.SetEnvironmentVariable("ClientConfig__web__title", @"Store ""C:\shop""");
            try
            {
                using var service = new ServiceHost(Settings);

                Assert.Equal(
                    "{\"apiUrl\":\"https://api.example/en\",\"web\":{\"i18n\":\"/i18n/en.json\",\"title\":\"Store \\\"C:\\\\shop\\\"\"}}",
                    service.Client.GetStringAsync("/config?culture=en").Result);
                Assert.Equal(
                    "{\"i18n\":\"/i18n/fr.json\",\"title\":\"Store \\\"C:\\\\shop\\\"\"}",
                    service.Client.GetStringAsync("/config?path=web&culture=fr").Result);
            }
            finally
            {
                // Environment variables are process-wide, so the override is cleared even when an
                // assertion fails.
                Environment.SetEnvironmentVariable("ClientConfig__web__title", null);
            }
        }

        [Fact]
        public void ToJsStringWritesAnObjectLiteralWithTheEscapedCulture()
        {
            var configuration = new ConfigurationBuilder()
                .AddInMemoryCollection(new Dictionary<string, string>
                {
                    ["ClientConfig:apiUrl"] = "https://api.example/{culture}",
                    ["ClientConfig:web:i18n"] = "/i18n/{Culture}.json",
                    ["ClientConfig:web:title"] = @"C:\shop",
                })
                .Build();

            var items = new ClientConfigurationBuilder(configuration).Build(null, "e'n").Select(s => s.ToJsString());

            Assert.Equal(
                new[] { @"apiUrl:'https://api.example/e\u0027n'", @"web:{i18n:'/i18n/e\u0027n.json',title:'C:\\shop'}" },
                items);
        }
    }
}
