// Stands in for Java.Net: URL and its connection, fetched for real over HTTP(S) with HttpClient; the device's network interfaces (tun0 while its VPN is on).
using System.IO;
using System.Linq;
using System.Net.Http;

namespace Java.Net
{
    public class URL : Java.Lang.Object
    {
        readonly System.Uri uri;

        public URL(string spec)
        {
            uri = new System.Uri(spec);
        }

        public URLConnection OpenConnection() => new HttpURLConnection(uri);
    }

    public abstract class URLConnection : Java.Lang.Object
    {
        // The device trusts the certificate of the run's file server (setting XST_TRUST_CERT, a PEM file) besides the usual ones.
        static readonly string trusted = System.Environment.GetEnvironmentVariable("XST_TRUST_CERT");
        static readonly HttpClient client = new HttpClient(new HttpClientHandler
        {
            ServerCertificateCustomValidationCallback = (request, cert, chain, errors) => errors == System.Net.Security.SslPolicyErrors.None ||
                trusted != null && File.Exists(trusted) && cert.RawData.SequenceEqual(System.Security.Cryptography.X509Certificates.X509Certificate2.CreateFromPem(File.ReadAllText(trusted)).RawData)
        });
        readonly System.Uri uri;
        protected HttpResponseMessage response;

        protected URLConnection(System.Uri uri)
        {
            this.uri = uri;
        }

        public virtual void Connect()
        {
            if (response != null)
                return;
            response = client.GetAsync(uri, HttpCompletionOption.ResponseHeadersRead).GetAwaiter().GetResult();
            response.EnsureSuccessStatusCode();
        }

        public virtual Stream InputStream
        {
            get
            {
                Connect();
                return response.Content.ReadAsStream();
            }
        }

        public virtual int ContentLength
        {
            get
            {
                Connect();
                return (int)(response.Content.Headers.ContentLength ?? -1);
            }
        }
    }

    public class HttpURLConnection : URLConnection
    {
        protected internal HttpURLConnection(System.Uri uri) : base(uri)
        {
        }

        public virtual void Disconnect() => response?.Dispose();
    }

    public class NetworkInterface : Java.Lang.Object
    {
        public static bool VpnOn;

        NetworkInterface(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public bool IsUp => true;

        public static Java.Util.IEnumeration NetworkInterfaces
        {
            get
            {
                var names = VpnOn ? new[] { "lo", "wlan0", "tun0" } : new[] { "lo", "wlan0" };
                return new Java.Util.Enumeration(names.Select(n => new NetworkInterface(n)));
            }
        }
    }
}
