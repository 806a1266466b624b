// Stands in for Android.OS: Bundle, Build, Environment (the device's storage root), Process (ends the run through the host), Vibrator, PowerManager.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;

namespace Android.OS
{
    public class Bundle : Java.Lang.Object
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        internal void Put(string key, object value) => values[key] = value;

        public object Get(string key) => values.GetValueOrDefault(key);

        public ICollection<string> KeySet() => values.Keys;

        public string GetString(string key) => values.GetValueOrDefault(key)?.ToString();

        public string[] GetStringArray(string key) => values.GetValueOrDefault(key) as string[];

        internal static string Show(object value) => value is string[] a ? "[" + string.Join(", ", a) + "]" : value?.ToString();
    }

    public enum BuildVersionCodes
    {
        Kitkat = 19,
        M = 23,
        N = 24,
        O = 26,
        P = 28,
    }

    public static class Build
    {
        public static string Manufacturer { get; set; } = "Google";

        public static class VERSION
        {
            public static BuildVersionCodes SdkInt { get; set; } = BuildVersionCodes.P;
        }
    }

    public static class Environment
    {
        public const string MediaMounted = "mounted";
        public const string DirectoryPictures = "Pictures";

        public static string ExternalStorageState => MediaMounted;

        public static Java.IO.File ExternalStorageDirectory => new Java.IO.File(Host.StorageRoot);

        public static Java.IO.File GetExternalStoragePublicDirectory(string type) => new Java.IO.File(System.IO.Path.Combine(Host.StorageRoot, type));

    }

    public static class Process
    {
        public static int MyPid() => System.Environment.ProcessId;

        public static void KillProcess(int pid) => Host.Kill();
    }

    public static class SystemClock
    {
        public static long CurrentThreadTimeMillis() => System.Environment.TickCount64;
    }

    public class VibrationEffect : Java.Lang.Object
    {
        public const int DefaultAmplitude = -1;

        public long Milliseconds { get; private set; }

        public static VibrationEffect CreateOneShot(long milliseconds, int amplitude) => new VibrationEffect { Milliseconds = milliseconds };
    }

    public class Vibrator : Java.Lang.Object
    {
        public void Vibrate(VibrationEffect vibe)
        {
            lock (Host.Vibrations)
                Host.Vibrations.Add(vibe.Milliseconds);
        }
    }

    public class PowerManager : Java.Lang.Object
    {
        public static HashSet<string> IgnoredPackages = new HashSet<string>();

        public bool IsIgnoringBatteryOptimizations(string packageName) => IgnoredPackages.Contains(packageName);
    }
}
