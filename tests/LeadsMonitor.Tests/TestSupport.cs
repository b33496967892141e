using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LeadsMonitor.Tests
{
    /// <summary>
    /// The program's real folders, which every test sets up for itself, and waiting on the program.
    /// </summary>
    static class TestSupport
    {
        /// <summary>
        /// NAPERVILLE's ORI, the agency the tests upload for.
        /// </summary>
        public const string Naperville = "IL0221400";
        public static readonly string ConfigFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), ApplicationConstant.configFolder);
        public static readonly string EventLog = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "LeadsFileMonitor", "eventLogs.txt");
        public static readonly string ProgramVersion = typeof(LeadsMonitorForm).Assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>().InformationalVersion;

        static TestSupport()
        {
            // What the installer and Windows give the program.
            Directory.CreateDirectory(ConfigFolder);
            Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Downloads"));
        }

        /// <summary>
        /// Removes the saved settings, statuses, machine details and the uploadedFiles store.
        /// </summary>
        public static void ClearSavedState()
        {
            foreach (string file in Directory.GetFiles(ConfigFolder, "*.txt"))
            {
                File.Delete(file);
            }
            if (Directory.Exists(Path.Combine(ConfigFolder, "uploadedFiles")))
            {
                Directory.Delete(Path.Combine(ConfigFolder, "uploadedFiles"), true);
            }
        }

        public static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "leads-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// Pumps the window messages while waiting, so that the program's Invoke calls go through.
        /// </summary>
        public static bool WaitUntil(Func<bool> condition, int seconds)
        {
            DateTime deadline = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                if (DateTime.Now > deadline)
                {
                    return false;
                }
                Application.DoEvents();
                Thread.Sleep(100);
            }
            return true;
        }

        public static string ReadEventLog()
        {
            try
            {
                return File.ReadAllText(EventLog);
            }
            catch (IOException)
            {
                return "";
            }
        }
    }

    /// <summary>
    /// The agency web service stand-in as its own process on a free loopback port, with the
    /// program pointed at it.
    /// </summary>
    sealed class WebService : IDisposable
    {
        public readonly string KeysFile = Path.GetTempFileName();
        public readonly string ReceivedFolder = TestSupport.NewFolder();
        private readonly Process process;

        public WebService(string keys, string version = "", string exeFile = "")
        {
            File.WriteAllText(KeysFile, keys);
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LeadsWebService.exe");
            process = Process.Start(new ProcessStartInfo("mono", string.Format("\"{0}\" {1} \"{2}\" \"{3}\" \"{4}\" \"{5}\"", exe, port, KeysFile, ReceivedFolder, version, exeFile)) { UseShellExecute = false });
            Url = "http://127.0.0.1:" + port + "/eCitationAppAPI/";
            ApplicationConstant.webServiceURL = Url;
            Assert.True(TestSupport.WaitUntil(() => canConnect(port), 20), "the web service stand-in did not start");
        }

        public string Url { get; private set; }

        /// <summary>
        /// The received file's content, or null when the service has not received it.
        /// </summary>
        public string Received(string agencyORI, string fileName)
        {
            string path = Path.Combine(ReceivedFolder, agencyORI, fileName);
            try
            {
                return File.Exists(path) ? File.ReadAllText(path) : null;
            }
            catch (IOException)
            {
                return null;
            }
        }

        public void Dispose()
        {
            process.Kill();
            process.WaitForExit();
        }

        private static bool canConnect(int port)
        {
            try
            {
                using (TcpClient client = new TcpClient())
                {
                    client.Connect(IPAddress.Loopback, port);
                    return true;
                }
            }
            catch (SocketException)
            {
                return false;
            }
        }
    }
}
