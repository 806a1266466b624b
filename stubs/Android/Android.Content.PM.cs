// Stands in for Android.Content.PM: the PackageManager reads the app's manifest; permissions come from the device's granted set.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Android.App;

namespace Android.Content.PM
{
    public enum Permission
    {
        Denied = -1,
        Granted = 0,
    }

    [Flags]
    public enum PackageInfoFlags
    {
        Activities = 0x1,
        MatchDefaultOnly = 0x10000,
    }

    public enum ScreenOrientation
    {
        Unspecified = -1,
        Landscape = 0,
        Portrait = 1,
    }

    [Flags]
    public enum ConfigChanges
    {
        Orientation = 0x80,
        KeyboardHidden = 0x20,
        ScreenSize = 0x400,
    }

    public class PackageInfo : Java.Lang.Object
    {
        public string PackageName { get; set; }
        public string VersionName { get; set; }
    }

    public class ResolveInfo : Java.Lang.Object
    {
    }

    public class PackageManager : Java.Lang.Object
    {
        static (string Path, XDocument Doc) manifest;
        static readonly XNamespace android = "http://schemas.android.com/apk/res/android";

        public static XDocument Manifest => manifest.Path == Host.ManifestPath ? manifest.Doc : (manifest = (Host.ManifestPath, XDocument.Load(Host.ManifestPath))).Doc;

        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            var root = Manifest.Root;
            return new PackageInfo { PackageName = (string)root.Attribute("package"), VersionName = (string)root.Attribute(android + "versionName") };
        }

        public IList<PackageInfo> GetInstalledPackages(PackageInfoFlags flags) =>
            Host.InstalledPackages.Select(p => new PackageInfo { PackageName = p }).ToList();

        public IList<ResolveInfo> QueryIntentActivities(Intent intent, PackageInfoFlags flags)
        {
            var list = new List<ResolveInfo>();
            if (intent.Component == null || Host.InstalledPackages.Contains(intent.Component.PackageName))
                list.Add(new ResolveInfo());
            return list;
        }

        public Permission CheckPermission(string permName, string pkgName)
        {
            lock (Host.GrantedPermissions)
                return Host.GrantedPermissions.Contains(permName) ? Permission.Granted : Permission.Denied;
        }
    }
}
