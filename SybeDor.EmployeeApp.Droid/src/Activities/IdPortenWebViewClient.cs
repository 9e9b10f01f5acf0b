/*
 * Web view client for the IdPorten login page. It keeps http and https navigation inside the web
 * view and hands any other scheme, such as the app's redirect scheme, to IdPortenSchemeInterceptor
 * by explicit intent. An HTTP 400 sends the user back to the login screen and clears stored
 * authentication data.
 */
using System.Globalization;
using Android.App;
using Android.Content;
using Android.Net;
using Android.Webkit;
using Android.Widget;
using SybeDor.Core.Interface;
using SybeDor.EmployeeApp.Droid.IoC;
using SybeDor.EmployeeApp.Droid.Security;

namespace SybeDor.EmployeeApp.Droid.Activities
{
    public class IdPortenWebViewClient : WebViewClient
    {
        /// <summary>
        /// Activity used to start the interceptor and the login screen; the progress bar is shown
        /// on construction and hidden on each finished page.
        /// </summary>
        private readonly Activity _activity;
        private readonly LinearLayout _progressBar;

        public IdPortenWebViewClient(Activity activity, LinearLayout progressBar)
        {
            _activity = activity;
            _progressBar = progressBar;
            _progressBar.Visibility = Android.Views.ViewStates.Visible;
        }

        public override void OnPageFinished(WebView view, string url)
        {
            base.OnPageFinished(view, url);
            _progressBar.Visibility = Android.Views.ViewStates.Gone;
        }

        public override bool ShouldOverrideUrlLoading(WebView view, IWebResourceRequest request)
        {
            return this.ProcessUrl(view, request.Url);
        }

        public override bool ShouldOverrideUrlLoading(WebView view, string url)
        {
            // String overload used on platform versions that do not call the request-based
            // overload; it parses the URL and shares the same routing.
            return this.ProcessUrl(view, Uri.Parse(url));
        }

        private bool ProcessUrl(WebView webView, Uri uri)
        {
            if (uri.Scheme.ToLower(CultureInfo.InvariantCulture) == "http" || uri.Scheme.ToLower(CultureInfo.InvariantCulture) == "https")
            {
                webView.LoadUrl(uri.ToString());
                return false;
            }

            var interceptor = new Intent(string.Empty, uri, _activity, typeof(IdPortenSchemeInterceptor));
            _activity.StartActivity(interceptor);
            return true;
        }

        public override void OnReceivedError(WebView view, IWebResourceRequest request, WebResourceError error)
        {
            base.OnReceivedError(view, request, error);
        }

        public override void OnReceivedHttpError(WebView view, IWebResourceRequest request, WebResourceResponse errorResponse)
        {
            base.OnReceivedHttpError(view, request, errorResponse);

            // Any 400 response triggers this, including one for a sub-resource rather than the
            // main page. The login activity is started before the stored authentication data is
            // removed.
            if(errorResponse.StatusCode == 400)
            {
                var intent = new Intent(_activity, typeof(LoginActivity));
                _activity.StartActivity(intent);
                TinyIocFactory.Resolve<IAuthenticationService>().RemoveAuthenticationData();
            }
        }
    }
}
