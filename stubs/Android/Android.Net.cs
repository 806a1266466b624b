// Stands in for Android.Net: Uri, parsed as Android does.
using System.Collections.Generic;
using System.Linq;

namespace Android.Net
{
    public class Uri : Java.Lang.Object
    {
        readonly string text;
        readonly string encodedPath;

        Uri(string uriString)
        {
            text = uriString;
            int colon = uriString.IndexOf(':');
            int stop = uriString.IndexOfAny(new[] { '/', '?', '#' });
            string rest = uriString;
            if (colon > 0 && (stop < 0 || colon < stop)) {
                Scheme = uriString.Substring(0, colon);
                rest = uriString.Substring(colon + 1);
            }
            rest = rest.Split('#')[0];
            if (Scheme != null && !rest.StartsWith("/"))
                return;
            rest = rest.Split('?')[0];
            if (rest.StartsWith("//")) {
                int slash = rest.IndexOf('/', 2);
                Authority = Decode(slash < 0 ? rest.Substring(2) : rest.Substring(2, slash - 2));
                rest = slash < 0 ? "" : rest.Substring(slash);
            }
            encodedPath = rest;
        }

        public string Scheme { get; }

        public string Authority { get; }

        public string Path => encodedPath == null ? null : Decode(encodedPath);

        public IList<string> PathSegments => (encodedPath ?? "").Split('/').Where(s => s.Length > 0).Select(Decode).ToList();

        public string LastPathSegment => PathSegments.LastOrDefault();

        public static Uri Parse(string uriString) => new Uri(uriString);

        public static Uri FromFile(Java.IO.File file) => new Uri("file://" + string.Join("/", file.AbsolutePath.Split('/').Select(System.Uri.EscapeDataString)));

        public static Uri FromParts(string scheme, string ssp, string fragment)
        {
            return new Uri(scheme + ":" + System.Uri.EscapeDataString(ssp) + (fragment == null ? "" : "#" + System.Uri.EscapeDataString(fragment)));
        }

        public static Uri WithAppendedPath(Uri baseUri, string pathSegment) => new Uri(baseUri.text.TrimEnd('/') + "/" + System.Uri.EscapeDataString(pathSegment));

        static string Decode(string s) => System.Uri.UnescapeDataString(s);

        public override string ToString() => text;
    }
}
