using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ArrangeV3.OneDrive;
using ArrangeV3.OneDrive.Authentications;
using Microsoft.AspNetCore.Builder;
using Xunit;

namespace Arrange.Tests.Cloud
{
    /// <summary>The cloud stand-in on a free loopback port, paging two items at a time, files in a temp folder.</summary>
    public sealed class CloudFixture : IDisposable
    {
        readonly WebApplication _server;

        public CloudFixture()
        {
            Folder = Path.Combine(Path.GetTempPath(), "arrange-cloud-" + Guid.NewGuid().ToString("N"));
            _server = Arrange.CloudServer.CloudServer.Start(Folder, 0, pageSize: 2);
            Environment.SetEnvironmentVariable("ARRANGE_CLOUD_URL", _server.Urls.First());
        }

        public string Folder { get; }

        public static string AccountName =>
            string.IsNullOrEmpty(Environment.GetEnvironmentVariable("ARRANGE_ACCOUNT_NAME")) ? "user@example.com" : Environment.GetEnvironmentVariable("ARRANGE_ACCOUNT_NAME");

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("ARRANGE_CLOUD_URL", null);
            _server.StopAsync().GetAwaiter().GetResult();
            ((IDisposable)_server).Dispose();
            Directory.Delete(Folder, true);
        }
    }

    /// <summary>An auth host that hands out a fresh code per call, as a sign-in page would.</summary>
    public sealed class CodeHost : IAuthHost
    {
        public int Calls;

        public Task<string> GetAuthCodeAsync(string scope)
        {
            Calls++;
            return Task.FromResult(Guid.NewGuid().ToString("N"));
        }
    }
}
