// Stands in for Mono.Android's Android.Webkit. A WebView is a renderer that draws nothing: it records the URLs,
// scripts and JavaScript interfaces it was given and calls its client back on the main thread (page started, a
// load error for a missing local file, page finished), as the platform's WebView does.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Host;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Android.Webkit
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class JavascriptInterfaceAttribute : Attribute { }

    public interface IValueCallback
    {
        void OnReceiveValue(Java.Lang.Object value);
    }

    public interface IWebResourceRequest
    {
        Android.Net.Uri Url { get; }
        bool IsForMainFrame { get; }
    }

    public class WebResourceError : Java.Lang.Object
    {
        internal WebResourceError(int errorCode, string description) { ErrorCode = errorCode; Description = description; }
        public int ErrorCode { get; }
        public string Description { get; }
    }

    public class WebResourceResponse : Java.Lang.Object { }

    public class WebChromeClient : Java.Lang.Object { }

    public class WebViewClient : Java.Lang.Object
    {
        public virtual bool ShouldOverrideUrlLoading(WebView view, string url) => false;
        public virtual void OnPageStarted(WebView view, string url, Bitmap favicon) { }
        public virtual void OnPageFinished(WebView view, string url) { }
        public virtual void OnLoadResource(WebView view, string url) { }
        public virtual void OnReceivedError(WebView view, IWebResourceRequest request, WebResourceError error) { }
        public virtual void OnReceivedHttpError(WebView view, IWebResourceRequest request, WebResourceResponse errorResponse) { }
        public virtual void OnScaleChanged(WebView view, float oldScale, float newScale) { }
    }

    public class WebSettings : Java.Lang.Object
    {
        public bool JavaScriptEnabled { get; set; }
        public bool DomStorageEnabled { get; set; }
        public bool AllowUniversalAccessFromFileURLs { get; set; }
        public bool BuiltInZoomControls { get; set; }
        public bool DisplayZoomControls { get; set; } = true;
        public bool UseWideViewPort { get; set; }
        public bool LoadWithOverviewMode { get; set; }
        public ZoomDensity DefaultZoom { get; set; } = ZoomDensity.Medium;

        public enum ZoomDensity { Far = 0, Medium = 1, Close = 2 }
    }

    public class WebView : AbsoluteLayout
    {
        private WebViewClient client;
        private float scale = 1f;

        public WebView(Context context) : base(context) { }
        public WebView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public WebSettings Settings { get; } = new WebSettings();
        public string Url { get; private set; }
        public float Scale => scale;
        public WebChromeClient ChromeClient { get; private set; }
        public bool Destroyed { get; private set; }

        /// <summary>Everything given to LoadUrl, in order.</summary>
        public List<string> LoadedUrls { get; } = new List<string>();
        /// <summary>Scripts run through EvaluateJavascript or javascript: URLs.</summary>
        public List<string> Scripts { get; } = new List<string>();
        /// <summary>Objects the page's script may call, by name.</summary>
        public Dictionary<string, Java.Lang.Object> JavascriptInterfaces { get; } = new Dictionary<string, Java.Lang.Object>();

        public static void SetWebContentsDebuggingEnabled(bool enabled) { }

        public void SetWebViewClient(WebViewClient client) => this.client = client;
        public void SetWebChromeClient(WebChromeClient client) => ChromeClient = client;
        public void AddJavascriptInterface(Java.Lang.Object @object, string name) => JavascriptInterfaces[name] = @object;

        /// <summary>
        /// Loads a page: the client hears OnPageStarted, then OnReceivedError when a file:// page (or an
        /// android_asset one) is missing, then OnPageFinished, on the main thread. A javascript: URL is a script.
        /// </summary>
        public void LoadUrl(string url)
        {
            LoadedUrls.Add(url);
            if (url != null && url.StartsWith("javascript:", StringComparison.Ordinal))
            {
                Scripts.Add(url.Substring("javascript:".Length));
                return;
            }
            Url = url;
            var c = client;
            AndroidHost.Loop.Post(_ =>
            {
                if (Destroyed || Url != url) return;
                c?.OnPageStarted(this, url, null);
                var missing = MissingLocalFile(url);
                if (missing != null) c?.OnReceivedError(this, new Request(Android.Net.Uri.Parse(url)), new WebResourceError(-1, "net::ERR_FILE_NOT_FOUND " + missing));
                c?.OnPageFinished(this, url);
            }, null);
        }

        /// <summary>
        /// The extra headers are dropped, while Android's WebView sends them with the request.
        /// </summary>
        public void LoadUrl(string url, IDictionary<string, string> additionalHttpHeaders) => LoadUrl(url);

        private static string MissingLocalFile(string url)
        {
            const string asset = "file:///android_asset/";
            if (url == null) return "";
            if (url.StartsWith(asset, StringComparison.Ordinal))
            {
                try { ResourceStore.AssetPath(Uri.UnescapeDataString(url.Substring(asset.Length).Split('#', '?')[0])); return null; }
                catch (System.IO.FileNotFoundException) { return url; }
            }
            if (url.StartsWith("file://", StringComparison.Ordinal))
            {
                var path = Uri.UnescapeDataString(new Uri(url).AbsolutePath);
                return System.IO.File.Exists(path) ? null : url;
            }
            return null;
        }

        /// <summary>Records the script; the callback gets "null" (no script engine here) on the main thread.</summary>
        public void EvaluateJavascript(string script, IValueCallback resultCallback)
        {
            Scripts.Add(script);
            if (resultCallback != null) AndroidHost.Loop.Post(_ => resultCallback.OnReceiveValue(new Java.Lang.String("null")), null);
        }

        /// <summary>
        /// Any factor is accepted and true is returned, whereas Android's WebView throws for a
        /// factor outside 0.01 to 100.
        /// </summary>
        public bool ZoomBy(float zoomFactor)
        {
            var old = scale;
            scale *= zoomFactor;
            var c = client;
            AndroidHost.Loop.Post(_ => c?.OnScaleChanged(this, old, scale), null);
            return true;
        }

        /// <summary>
        /// Empty here, while Android's WebView pauses and resumes the page's processing.
        /// </summary>
        public void OnPause() { }
        public void OnResume() { }
        public void Destroy() { Destroyed = true; }

        public virtual ActionMode StartActionMode(ActionMode.ICallback callback) => null;
        public virtual ActionMode StartActionMode(ActionMode.ICallback callback, [Android.Runtime.GeneratedEnum] ActionModeType type) => null;

        private sealed class Request : Java.Lang.Object, IWebResourceRequest
        {
            public Request(Android.Net.Uri url) { Url = url; }
            public Android.Net.Uri Url { get; }
            public bool IsForMainFrame => true;
        }
    }
}
