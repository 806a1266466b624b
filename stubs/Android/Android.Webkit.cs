// Stands in for Android.Webkit: a WebView that holds the pages loaded (no rendering), its settings and its client.
using System.Collections.Generic;
using Android.Content;
using Android.Views;

namespace Android.Webkit
{
    public class WebSettings : Java.Lang.Object
    {
        public bool JavaScriptEnabled { get; set; }
    }

    public class WebViewClient : Java.Lang.Object
    {
    }

    public class WebView : View
    {
        readonly List<string> history = new List<string>();

        public WebView(Context context) : base(context)
        {
        }

        public WebSettings Settings { get; } = new WebSettings();
        public WebViewClient Client { get; private set; }
        public string Url => history.Count == 0 ? null : history[history.Count - 1];

        public void SetWebViewClient(WebViewClient client) => Client = client;

        public void LoadUrl(string url) => history.Add(url);

        public bool CanGoBack() => history.Count > 1;

        public void GoBack() => history.RemoveAt(history.Count - 1);
    }
}
