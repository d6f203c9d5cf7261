/*
 * Entry point that builds a web host with the framework's default setup and Startup, then runs it
 * until shutdown.
 */
using Microsoft.AspNetCore;
using Microsoft.AspNetCore.Hosting;

namespace AzureClientConfig
{
    public class Program
    {
        public static void Main(string[] args)
        {
            BuildWebHost(args).Run();
        }

        public static IWebHost BuildWebHost(string[] args) =>
            WebHost.CreateDefaultBuilder(args)
                .UseStartup<Startup>()
                .Build();
    }
}
