// Stands in for Android.Support.V4.Content: FileProvider hands out content URIs for files under the device's storage.
using System.IO;
using System.Linq;
using Android.App;
using Android.Content;

namespace Android.Support.V4.Content
{
    public class FileProvider : Java.Lang.Object
    {
        public static Android.Net.Uri GetUriForFile(Context context, string authority, Java.IO.File file)
        {
            if (!Android.Content.PM.PackageManager.Manifest.Descendants("provider").Any(p => (string)p.Attribute((System.Xml.Linq.XNamespace)"http://schemas.android.com/apk/res/android" + "authorities") == authority))
                throw new System.ArgumentException("Couldn't find meta-data for provider with authority " + authority);
            var relative = Path.GetRelativePath(Path.GetFullPath(Host.StorageRoot), file.AbsolutePath);
            return Android.Net.Uri.Parse("content://" + authority + "/external/" + string.Join("/", relative.Split('/').Select(System.Uri.EscapeDataString)));
        }

        internal static string PathOf(Android.Net.Uri uri) => Path.Combine(Host.StorageRoot, string.Join("/", uri.PathSegments.Skip(1)));
    }
}
