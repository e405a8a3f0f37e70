using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace EnterpriseApplications.Tests.Shared
{
    /// <summary>
    /// A part's web site as its serve.sh serves it: nginx and fastcgi-mono-server4 on two free loopback ports, stopped
    /// when the tests are done.
    /// </summary>
    public abstract class ServedSite : IDisposable
    {
        /// <summary>
        /// The site's page that serve.sh names.
        /// </summary>
        public readonly string Url;
        private readonly string stop;

        protected ServedSite(string part)
        {
            string serveSh = Path.Combine(Path.GetDirectoryName(SourceFile()), "..", "..", part, "serve.sh");
            ProcessStartInfo start = new ProcessStartInfo("bash", "\"" + serveSh + "\" " + FreePorts())
            { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            using (Process serve = Process.Start(start))
            {
                Task<string> errors = serve.StandardError.ReadToEndAsync();
                string[] lines = serve.StandardOutput.ReadToEnd().Split('\n');
                serve.WaitForExit();
                if (serve.ExitCode != 0 || lines.Length < 2 || !lines[1].StartsWith("stop: "))
                    throw new InvalidOperationException("serve.sh did not start the site: " + string.Join("\n", lines) + errors.Result);
                Url = lines[0];
                stop = lines[1].Substring("stop: ".Length);
            }
        }

        public void Dispose()
        {
            Process.Start("bash", "-c \"" + stop + "\"").WaitForExit();
        }

        // The checkout is found from where this file was compiled.
        private static string SourceFile([CallerFilePath] string path = "")
        {
            return path;
        }

        // A free port whose next port is free too: serve.sh puts fastcgi-mono-server4 there.
        private static int FreePorts()
        {
            while (true)
            {
                TcpListener a = new TcpListener(IPAddress.Loopback, 0);
                a.Start();
                int port = ((IPEndPoint)a.LocalEndpoint).Port;
                try
                {
                    TcpListener b = new TcpListener(IPAddress.Loopback, port + 1);
                    b.Start();
                    b.Stop();
                    return port;
                }
                catch (SocketException) { }
                finally { a.Stop(); }
            }
        }
    }
}
