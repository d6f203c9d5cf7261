/*
 * Builds the application configuration from appsettings.json in the working directory, with
 * environment variables added afterwards so they override file values. CreateConfiguration counts
 * the "Local" environment as development and passes that flag and the environment name on to
 * CreateConfigurationBuilder.
 */
using System.IO;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Configuration;

namespace AzureClientConfig
{
    public static class HostingEnvironmentExtensions
    {
        public static IConfiguration CreateConfiguration<TStartup>(this IHostingEnvironment env) where TStartup : class
        {
            var isDevelopment = env.IsDevelopment() || env.IsEnvironment("Local");
            var environmentName = env.EnvironmentName;
            var builder = CreateConfigurationBuilder<TStartup>(isDevelopment, environmentName);
            return builder.Build();
        }

        public static IConfigurationBuilder CreateConfigurationBuilder<TStartup>(bool isDevelopment, string environmentName = "Development") where TStartup : class
        {
            var builder = new ConfigurationBuilder()
                .SetBasePath(Directory.GetCurrentDirectory())
                .AddJsonFile("appsettings.json");

            return builder.AddEnvironmentVariables();
        }
    }
}
