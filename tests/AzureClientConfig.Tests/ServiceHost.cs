using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Xunit;

namespace AzureClientConfig.Tests
{
    /// <summary>
    /// The service's tests change the working directory, so they run one at a time.
    /// </summary>
    [CollectionDefinition("Service", DisableParallelization = true)]
    public class ServiceCollection
    {
    }

    /// <summary>
    /// Starts the service as Program.Main does, on 127.0.0.1 with a free port, in a new working
    /// directory holding the given appsettings.json and files.
    /// </summary>
    public sealed class ServiceHost : IDisposable
    {
        private readonly string _previousDirectory = Directory.GetCurrentDirectory();
        private readonly string _directory = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private readonly IWebHost _host;

        public ServiceHost(string appSettings, params (string Path, string Content)[] files)
        {
            Directory.CreateDirectory(_directory);
            File.WriteAllText(Path.Combine(_directory, "appsettings.json"), appSettings);
            foreach (var file in files)
            {
                var path = Path.Combine(_directory, file.Path);
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllText(path, file.Content);
            }

            Directory.SetCurrentDirectory(_directory);
            _host = Program.BuildWebHost(new[] { "--urls", "http://127.0.0.1:0" });
            _host.Start();
            var address = _host.ServerFeatures.Get<IServerAddressesFeature>().Addresses.First();
            Client = new HttpClient { BaseAddress = new Uri(address) };
        }

        public HttpClient Client { get; }

        public void Dispose()
        {
            Client.Dispose();
            _host.Dispose();
            Directory.SetCurrentDirectory(_previousDirectory);
            Directory.Delete(_directory, true);
        }
    }
}
