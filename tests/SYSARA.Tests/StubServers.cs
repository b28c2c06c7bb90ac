using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SYSARA.Tests
{
    // Starts the stubs/ servers on free 127.0.0.1 ports for the test class and stops them after.
    public sealed class StubServers : IDisposable
    {
        private readonly List<Process> _servers = new();
        public static readonly string StubsDir = FindStubsDir();
        public string LicenseUrl { get; }
        public string UpdateUrl { get; }

        public StubServers()
        {
            LicenseUrl = Start("license_server.py");
            UpdateUrl = Start("update_server.py");
        }

        // On Linux, %LocalAppData% (settings, saved licence, the cleaner's Local/Temp) becomes a fresh folder.
        [ModuleInitializer]
        internal static void IsolateAppData() =>
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Directory.CreateTempSubdirectory("sysara-data").FullName);

        public static int ClosedPort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private static string FindStubsDir()
        {
            for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
            {
                string stubs = Path.Combine(dir.FullName, "stubs");
                if (File.Exists(Path.Combine(stubs, "license_server.py"))) return stubs;
            }
            throw new DirectoryNotFoundException("stubs/ not found above " + AppContext.BaseDirectory);
        }

        private string Start(string script)
        {
            var server = Process.Start(new ProcessStartInfo("python3") { ArgumentList = { Path.Combine(StubsDir, script), "0" }, RedirectStandardOutput = true })!;
            _servers.Add(server);
            return "http://127.0.0.1:" + int.Parse(server.StandardOutput.ReadLine() ?? throw new InvalidOperationException(script + " did not start"));
        }

        public void Dispose()
        {
            foreach (var server in _servers)
            {
                server.Kill();
                server.Dispose();
            }
        }
    }
}
