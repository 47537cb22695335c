/*
 * Test helper: runs RDService.exe under mono-service in a folder of its own, as the README's start
 * does, reads its log, and sends it HTTP requests as a web page's script would.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;

namespace RDService.Tests
{
    /// <summary>
    /// DisableParallelization keeps every test in the "service" collection from running in parallel
    /// with any other test. All of them reach the service on one fixed port.
    /// </summary>
    [CollectionDefinition("service", DisableParallelization = true)]
    public class ServiceCollection
    {
    }

    public class ServiceHost : IDisposable
    {
        /// <summary>
        /// Each host gets its own temp folder, named with a 32-hex-digit GUID, so logs, lock and
        /// update files never mix between hosts.
        /// </summary>
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "rdservice-" + Guid.NewGuid().ToString("N"));
        private Process process;

        public ServiceHost()
        {
            Directory.CreateDirectory(Dir);
            // Copied from the test output folder; File.Copy throws if any of these files is
            // missing there.
            foreach (string file in new[] { "RDService.exe", "RDService.exe.config", "mono-service.exe", "stubs.dll", "BouncyCastle.Crypto.dll",
                "protobuf-net.dll", "uidai_auth_prod.cer", "uidai_auth_preprod.cer", "uidai_auth_stage.cer" })
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file), Path.Combine(Dir, file));
        }

        public string Log
        {
            get
            {
                string folder = Path.Combine(Dir, "NitgenClientService_Log");
                // This joins every log file in name order. It gives "" before the folder exists,
                // so Substring in WaitForLog still works on a fresh host.
                return Directory.Exists(folder) ? string.Concat(Directory.GetFiles(folder).OrderBy(f => f).Select(File.ReadAllText)) : "";
            }
        }

        /// <summary>Waits for text in the log past its first skip characters.</summary>
        public string WaitForLog(string text, int skip = 0)
        {
            // Polls every 100 ms for up to 300 rounds, about 30 s. The skip argument lets Start
            // ignore a listening line left by an earlier run in the same folder.
            for (int i = 0; i < 300 && !Log.Substring(skip).Contains(text); i++)
                Thread.Sleep(100);
            // Asserting after the loop turns a timeout into a test failure that shows the log.
            Assert.Contains(text, Log.Substring(skip));
            return Log;
        }

        public void Start()
        {
            // mono-service runs RDService.exe with the -l lock file and the -d folder, and
            // MONO_IOMAP=all makes Mono map file paths leniently.
            ProcessStartInfo start = new ProcessStartInfo("mono", "mono-service.exe -l:rd.lock -d:" + Dir + " RDService.exe") { WorkingDirectory = Dir, UseShellExecute = false };
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            process = Process.Start(start);
            WaitForLog("RDService listening on port", Log.Length);
        }

        public void Stop()
        {
            // kill sends SIGTERM by default, which lets mono-service stop the service so its
            // OnStop line is logged. The wait of up to 20 s is not checked.
            Process.Start("kill", process.Id.ToString()).WaitForExit();
            process.WaitForExit(20000);
            // Clearing the handle keeps Dispose from stopping the process a second time.
            process = null;
        }

        public void Dispose()
        {
            if (process != null)
                Stop();
            Directory.Delete(Dir, true);
        }

        /// <summary>Sends one request to the started service and gives its whole answer.</summary>
        public static string Request(string method, string body = "", string origin = null)
        {
            // Opens one connection per request to fixed port 11100 on path /rd. ReadToEnd blocks
            // until the service closes the connection.
            using (TcpClient client = new TcpClient("localhost", 11100))
            {
                // Content-Length counts UTF-8 bytes, not characters; the Devanagari text in the
                // demo input takes three bytes per character.
                byte[] content = Encoding.UTF8.GetBytes(body);
                string head = method + " /rd HTTP/1.1\r\nHost: localhost\r\nContent-Length: " + content.Length + "\r\n"
                    + (origin == null ? "" : "Origin: " + origin + "\r\n") + "\r\n";
                NetworkStream stream = client.GetStream();
                stream.Write(Encoding.ASCII.GetBytes(head), 0, head.Length);
                stream.Write(content, 0, content.Length);
                return new StreamReader(stream, Encoding.UTF8).ReadToEnd();
            }
        }
    }
}
