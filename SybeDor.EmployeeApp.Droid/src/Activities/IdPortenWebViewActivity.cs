/*
 * Shows the IdPorten URL from the intent extras in a web view with JavaScript enabled.
 * IdPortenWebViewClient hides the progress bar when a page finishes and routes non-http redirects
 * to IdPortenSchemeInterceptor. Permission results go to Xamarin.Essentials first, then to the
 * base handler.
 */
using System;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Widget;
using SybeDor.Common.Android.Common;
using SybeDor.EmployeeApp.Droid.Security;
using SybeDor.EmployeeApp.Droid.IoC;
using SybeDor.Core.Data.AppData;
using Uri = Android.Net.Uri;

namespace SybeDor.EmployeeApp.Droid.Activities
{
    [Android.App.Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class IdPortenWebViewActivity : Android.App.Activity
    {
        Android.Webkit.WebView _webView;

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_idporten_web_view);

            LinearLayout progressBar = FindViewById<LinearLayout>(Resource.Id.idportenWebviewProgressBar);
            var idPortenUrl = Intent.Extras.GetString(IntentName.IdPortenUrl);

            _webView = FindViewById<Android.Webkit.WebView>(Resource.Id.idPortenWebView);
            _webView.Settings.JavaScriptEnabled = true;
            // The client constructor makes the progress bar visible, so it shows from the first
            // load until OnPageFinished.
            _webView.SetWebViewClient(new IdPortenWebViewClient(this, progressBar));
            _webView.SetBackgroundColor(Android.Graphics.Color.Transparent);
            _webView.LoadUrl(idPortenUrl);
        }
    }
}
