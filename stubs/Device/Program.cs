// The console device: plays the phone for a run (starts the app, reads commands from standard input, prints the screen).
using System;
using System.Globalization;
using System.IO;
using Android.App;

namespace XST.Device
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Host.StorageRoot = Path.GetFullPath(Environment.GetEnvironmentVariable("XST_STORAGE") ?? Path.Combine("run", "device"));
            Directory.CreateDirectory(Host.StorageRoot);
            Host.ResourcesRoot = Path.Combine(AppContext.BaseDirectory, "Resources");
            Host.ResourceClass = typeof(APP_WebServers.Resource);
            var zh = new CultureInfo("zh-CN");
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = zh;
            CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = zh;

            var phone = new Phone(Console.In, Console.Out, Console.IsInputRedirected);
            Host.Exit = code =>
            {
                Console.Out.WriteLine("(the app ended its process)");
                Console.Out.Flush();
                Environment.Exit(code);
            };
            int exit = 0;
            try
            {
                // Start arguments set the phone's network before the launcher runs: vpn on, proxy <host:port>.
                for (int i = 0; i < args.Length; i += 2)
                    phone.Do(args[i] is "vpn" or "proxy" && i + 1 < args.Length ? args[i] + " " + args[i + 1] : throw new UsageException("start arguments: vpn on, proxy <host:port>"));
                phone.Start(typeof(APP_WebServers.Resource).Assembly);
                phone.Run();
            }
            catch (UsageException e)
            {
                Console.Out.WriteLine("? " + e.Message);
                exit = 2;
            }
            catch (Exception e)
            {
                Console.Out.WriteLine("crash: " + e.GetType().Name + ": " + e.Message);
                Console.Error.WriteLine(e);
                exit = 1;
            }
            // The app's own threads (e.g. its safety check) do not outlive the run.
            Environment.Exit(exit);
            return exit;
        }
    }
}
