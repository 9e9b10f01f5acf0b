/*
 * Stand-in for Mono.Android's Android.Webkit (WebView and its client) and
 * Xamarin.Android.Net.AndroidClientHandler: the device's network. Both send requests for the
 * school web API's and ID-porten's hosts to SYBEDOR_SERVER when it is set, fail while the
 * device's network is off, and count as work the device waits for.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Android.Device;

namespace Android.Webkit
{
    public class WebSettings : Java.Lang.Object
    {
        /// <summary>
        /// Never read: scripts are stripped from the page text and never run, whatever this is set
        /// to; Android turns JavaScript on with it.
        /// </summary>
        public bool JavaScriptEnabled { get; set; }
    }

    public interface IWebResourceRequest
    {
        Android.Net.Uri Url { get; }
    }

    public class WebResourceError : Java.Lang.Object
    {
        internal WebResourceError(string description) { Description = description; }

        public string Description { get; }
    }

    public class WebResourceResponse : Java.Lang.Object
    {
        internal WebResourceResponse(int statusCode) { StatusCode = statusCode; }

        public int StatusCode { get; }
    }

    /// <summary>
    /// Only these callbacks exist; OnPageStarted, which Android calls as each page begins, is never
    /// raised.
    /// </summary>
    public class WebViewClient : Java.Lang.Object
    {
        public virtual void OnPageFinished(WebView view, string url) { }
        public virtual bool ShouldOverrideUrlLoading(WebView view, IWebResourceRequest request) => ShouldOverrideUrlLoading(view, request.Url.ToString());
        public virtual bool ShouldOverrideUrlLoading(WebView view, string url) => false;
        public virtual void OnReceivedError(WebView view, IWebResourceRequest request, WebResourceError error) { }
        public virtual void OnReceivedHttpError(WebView view, IWebResourceRequest request, WebResourceResponse errorResponse) { }
    }

    public class WebView : Android.Views.View
    {
        private static readonly HttpClient Http = new HttpClient(new SocketsHttpHandler { AllowAutoRedirect = false, CookieContainer = new CookieContainer() });
        private WebViewClient _client = new WebViewClient();
        private int _load;

        public WebView(Android.Content.Context context) : base(context) { }

        public WebSettings Settings { get; } = new WebSettings();
        public string Url { get; private set; }
        public string Title { get; private set; }
        /// <summary>The text of the page shown, or the error in its place.</summary>
        internal string PageText;

        public void SetWebViewClient(WebViewClient client) => _client = client ?? new WebViewClient();

        /// <summary>Fetches the page, following redirects through the client's ShouldOverrideUrlLoading.</summary>
        public async void LoadUrl(string url)
        {
            var load = ++_load;
            DeviceState.BeginWork();
            try
            {
                for (var current = url; current != null;)
                {
                    Url = current;
                    var request = new Request(Android.Net.Uri.Parse(current));
                    HttpResponseMessage response;
                    try
                    {
                        if (!DeviceState.NetworkOn)
                            throw new HttpRequestException("net::ERR_INTERNET_DISCONNECTED");
                        response = await Http.GetAsync(DeviceState.ServerAddress(new Uri(current)));
                    }
                    catch (Exception e) when (e is HttpRequestException || e is UriFormatException)
                    {
                        if (load != _load) return;
                        PageText = e.Message;
                        _client.OnReceivedError(this, request, new WebResourceError(e.Message));
                        return;
                    }
                    if (load != _load) return;
                    var status = (int)response.StatusCode;
                    if (status >= 300 && status < 400 && response.Headers.Location != null)
                    {
                        var next = new Uri(new Uri(current), response.Headers.Location).ToString();
                        if (_client.ShouldOverrideUrlLoading(this, new Request(Android.Net.Uri.Parse(next))) || load != _load)
                            return;
                        current = next;
                        continue;
                    }
                    var page = await response.Content.ReadAsStringAsync();
                    if (load != _load) return;
                    Title = Regex.Match(page, "<title>(.*?)</title>", RegexOptions.Singleline | RegexOptions.IgnoreCase).Groups[1].Value.Trim();
                    PageText = Android.Text.Html.FromHtml(Regex.Replace(page, "<(head|script|style)[^>]*>.*?</\\1>", "", RegexOptions.Singleline | RegexOptions.IgnoreCase)).ToString().Trim();
                    if (status >= 400)
                        _client.OnReceivedHttpError(this, request, new WebResourceResponse(status));
                    _client.OnPageFinished(this, current);
                    current = null;
                }
            }
            finally
            {
                DeviceState.EndWork();
            }
        }

        private sealed class Request : IWebResourceRequest
        {
            public Request(Android.Net.Uri url) { Url = url; }
            public Android.Net.Uri Url { get; }
        }
    }
}

namespace Xamarin.Android.Net
{
    public class AndroidClientHandler : HttpClientHandler
    {
        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            if (!DeviceState.NetworkOn)
                throw new HttpRequestException("Unable to resolve host \"" + request.RequestUri?.Host + "\": no network");
            request.RequestUri = DeviceState.ServerAddress(request.RequestUri);
            DeviceState.BeginWork();
            try
            {
                return await base.SendAsync(request, cancellationToken);
            }
            finally
            {
                DeviceState.EndWork();
            }
        }
    }
}
