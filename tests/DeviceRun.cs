using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using Android.App;
using XST.Device;
using Xunit;

namespace XST.Tests
{
    // The file servers of stubs/fileservers.sh, started once for the device tests on their own ports.
    public sealed class FileServers : IDisposable
    {
        public static readonly string Repo = FindRepo();
        public static readonly string Files = Path.Combine(Path.GetTempPath(), "xst-tests-files-" + Environment.ProcessId);
        public static readonly string Https = "127.0.0.1:" + (Environment.GetEnvironmentVariable("XST_HTTPS_PORT") ?? "18443");
        public static readonly string Ftp = "127.0.0.1:" + (Environment.GetEnvironmentVariable("XST_FTP_PORT") ?? "12121");

        public FileServers()
        {
            Environment.SetEnvironmentVariable("XST_FILES", Files);
            Environment.SetEnvironmentVariable("XST_HTTPS_PORT", Https.Split(':')[1]);
            Environment.SetEnvironmentVariable("XST_FTP_PORT", Ftp.Split(':')[1]);
            Environment.SetEnvironmentVariable("XST_TRUST_CERT", (Environment.GetEnvironmentVariable("TMPDIR") ?? "/tmp") + "/xst-fileservers-" + Https.Split(':')[1] + "/cert.pem");
            Directory.CreateDirectory(Files);
            Run("python3", $"stubs/sample.py {Files}.db {Files}");
            Run("bash", "stubs/fileservers.sh start");
        }

        public void Dispose() => Run("bash", "stubs/fileservers.sh stop");

        static void Run(string program, string args)
        {
            using var p = Process.Start(new ProcessStartInfo(program, args) { WorkingDirectory = Repo, RedirectStandardOutput = true, RedirectStandardError = true });
            p.StandardOutput.ReadToEnd();
            p.WaitForExit();
        }

        static string FindRepo()
        {
            var dir = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "XST.slnx")))
                dir = Path.GetDirectoryName(dir);
            return dir;
        }
    }

    [CollectionDefinition("phone", DisableParallelization = true)]
    public class PhoneCollection : ICollectionFixture<FileServers> { }

    // One run of the app on the console device: fresh database with the sample rows, fresh device storage.
    public sealed class DeviceRun
    {
        public readonly Phone Phone = new Phone(new StringReader(""), TextWriter.Null, false);
        public string Storage;
        public bool Allow = true;

        public DeviceRun(bool freshData = true, string storage = null)
        {
            CommonParametersPointAtTheTestServers();
            if (freshData)
            {
                TestDb.Fresh();
                foreach (var sample in Directory.GetFiles(Path.Combine(FileServers.Repo, "stubs/Server"), "sample*.sql").OrderBy(f => !f.EndsWith("/sample.sql")).ThenBy(f => f, StringComparer.Ordinal))
                    TestDb.Exec(File.ReadAllText(sample));
            }
            Storage = storage ?? Path.Combine(Path.GetTempPath(), "xst-tests-device-" + Guid.NewGuid().ToString("N"));
        }

        static void CommonParametersPointAtTheTestServers()
        {
            CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = new CultureInfo("zh-CN");
            APP_WebServers.CommonParameters.httpServerIP = FileServers.Https;
            APP_WebServers.CommonParameters.ftpServerIP = FileServers.Ftp;
            APP_WebServers.CommonParameters.httpServerUri = "https://" + FileServers.Https + "/seltefen/SELTEFEN_XST/{0}";
            APP_WebServers.CommonParameters.urlToDownload_Xml = "https://" + FileServers.Https + "/DownLoad/SELTEFEN_Update/SELTEFEN_Android_Version.xml";
            APP_WebServers.CommonParameters.urlToDownload_Apk = "https://" + FileServers.Https + "/DownLoad/SELTEFEN_Update/taldefen.XST-Signed.apk";
        }

        public string Start()
        {
            Host.Reset();
            Host.StorageRoot = Storage;
            Directory.CreateDirectory(Storage);
            Host.ResourceClass = typeof(APP_WebServers.Resource);
            Host.PermissionAnswer = p => Allow;
            Host.Exit = code => { };
            Host.Launch(typeof(APP_WebServers.Resource).Assembly);
            Host.RunPending();
            return Phone.Screen();
        }

        // Runs device commands one a line, as typed; returns the screen after the last.
        public string Do(params string[] commands)
        {
            foreach (var c in commands)
            {
                Phone.Do(c);
                Host.RunPending();
            }
            return Phone.Screen();
        }

        // Pumps the UI queue until the condition holds (background work done), at most ten seconds.
        public string Until(Func<bool> done)
        {
            var end = DateTime.Now.AddSeconds(10);
            while (!done() && DateTime.Now < end)
            {
                Host.RunPending();
                System.Threading.Thread.Sleep(20);
            }
            Host.RunPending();
            return Phone.Screen();
        }

        // Logs in with the sample password, closes the menu's prompt about background services and opens a menu entry.
        public static DeviceRun Open(string role, string account, string menu, params string[] sql)
        {
            var run = new DeviceRun();
            TestDb.Exec(sql);
            run.Start();
            run.LogIn(role, account, "123456");
            if (Host.Dialogs.Count > 0)
                run.Do("button 取消");
            run.Do("tap " + menu, "wait 800");
            return run;
        }

        // The number n of the row "[n] ..." of a screen's list that shows all the given texts.
        public static string Row(string screen, string list, params string[] texts)
        {
            var lines = screen.Split('\n');
            int at = Array.FindIndex(lines, l => l.TrimStart().StartsWith(list + " ListView"));
            int indent = lines[at].Length - lines[at].TrimStart().Length;
            var row = lines.Skip(at + 1).TakeWhile(l => l.Length - l.TrimStart().Length > indent).FirstOrDefault(l => l.TrimStart().StartsWith("[") && texts.All(l.Contains)) ?? throw new Exception(screen);
            return row.TrimStart().Substring(1, row.TrimStart().IndexOf(']') - 1);
        }

        public string LogIn(string role, string account, string password)
        {
            System.Threading.Thread.Sleep(600);   // the app takes a tap within 500 ms of the last as a double click
            Do($"pick spRole_T {role}", $"type tboxID_I {account}", $"type tboxPass_I {password}", "tap btnLogin_C");
            return Until(() => Host.Top is not APP_WebServers.MainActivity || Host.Dialogs.Count > 0);
        }
    }
}
