/*
 * Starts the SignServer app in-process on a free loopback port and hands tests a config that
 * points at it, so every test class in the "server" collection shares one running server. The
 * fixture starts the app in its constructor, reads the bound port from the app's URL, and stops
 * the app on disposal.
 */
using System;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using ralmelia.API;
using Xunit;

namespace tests
{
    public class TestConfig : ISsApiSdkConfig
    {
        private readonly int _port;

        public TestConfig(int port)
        {
            _port = port;
        }

        public string GetScheme()
        {
            return "http";
        }

        public string GetBasePath()
        {
            return "127.0.0.1";
        }

        public int GetPort()
        {
            return _port;
        }
    }

    /// <summary>
    /// The stand-in server of stubs/SignServer, started in-process once for every test class of
    /// the "server" collection.
    /// </summary>
    public class ServerFixture : IDisposable
    {
        private readonly WebApplication _app;

        public ServerFixture()
        {
            // Port 0 asks the OS for any free port, so the real port is known only after the app
            // has started.
            _app = SignServer.Program.BuildApp(new[] { "--urls", "http://127.0.0.1:0", "--certs", "signer1,signer2" });
            _app.StartAsync().GetAwaiter().GetResult();
            Config = new TestConfig(new Uri(_app.Urls.First()).Port);
        }

        public ISsApiSdkConfig Config { get; }

        public void Dispose()
        {
            _app.StopAsync().GetAwaiter().GetResult();
        }
    }

    [CollectionDefinition("server")]
    public class ServerCollection : ICollectionFixture<ServerFixture>
    {
    }
}
