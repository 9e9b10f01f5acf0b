/*
 * Opens ID-Porten login or logout pages either in a Chrome Custom Tab or in the app's own
 * IdPortenWebViewActivity. Login and Logout route the same way and differ only in the URL the
 * caller passes. Neither waits for a result.
 */
using Android.App;
using Android.Content;
using Android.Net;
using AndroidX.Browser.CustomTabs;
using SybeDor.Common.Android.Common;
using SybeDor.Core.Interface;
using SybeDor.Core.Security.IdPorten.Models;
using SybeDor.EmployeeApp.Droid.Activities;

namespace SybeDor.EmployeeApp.Droid.Security
{
    public class IdPortenPresenter
    {
        private readonly IIdPortenOAuth2 _authenticator;
        private readonly IdPortenAdditionalParameters _parameters;

        public IdPortenPresenter(
            IIdPortenOAuth2 authenticator,
            IdPortenAdditionalParameters parameters)
        {
            _authenticator = authenticator;
            _parameters = parameters;
        }

        #region Public methods
        /// <summary>
        /// Request authentication to ID-Porten. The authentication will be completed at the complete authentication intent filter
        /// </summary>
        /// <param name="activity">Activity</param>
        /// <param name="useCustomTabs">True if you want to use tabs instead of webview. Defafult is false</param>
        public void Login(Activity activity, string url, bool useCustomTabs = false)
        {
            // Both branches start an activity and return at once; the caller's activity serves
            // only as the launching context.
            if (useCustomTabs)
            {
                CallCustomTabsForUrl(url, activity);
            }
            else
            {
                CallWebViewForUrl(url, activity);
            }
        }

        /// <summary>
        /// Request logout from ID-Porten.
        /// </summary>
        /// <param name="activity">Activity</param>
        /// <param name="useCustomTabs">True if you want to use tabs instead of webview. Defafult is false</param>
        public void Logout(Activity activity, string url, bool useCustomTabs = false)
        {
            if (useCustomTabs)
            {
                CallCustomTabsForUrl(url, activity);
            }
            else
            {
                CallWebViewForUrl(url, activity);
            }
        }
        #endregion

        #region Private methods
        private void CallCustomTabsForUrl(string url, Activity activity)
        {
            // This is Android.Net.Uri, not System.Uri, because LaunchUrl takes the Android type.
            var uri = Uri.Parse(url);

            var customTabsActivityManager = new CustomTabsActivityManager(activity);

            // When this is null the intent is left implicit and Android chooses the handler.
            var packageName = CustomTabsHelper.GetPackageNameToUse(activity);

            // Initialize a CustomTabsIntent by using it's Builder. You may set several other
            // properties like EnableUrlBarHiding, ShowActionButton etc. using this Builder.
            // Here the default configuration is used.
            var customTabsIntent = new CustomTabsIntent.Builder(customTabsActivityManager.Session).Build();

            // Call CustomTabsIntent.intent.setPackage(packageName) to create an explicit Intent.
            // It's currently a workaround for a bug in Chrome that causes crashes if tries to handle
            // a custom tabs Intent using a resolver.
            if (packageName != null)
            {
                customTabsIntent.Intent.SetPackage(packageName);
            }

            // Update currently running instance instead of creating a new instance
            customTabsIntent.Intent.AddFlags(GetActivityFlags());
            CustomTabsHelper.AddKeepAliveExtra(activity, customTabsIntent.Intent);

            customTabsIntent.LaunchUrl(activity, uri);
        }

        private void CallWebViewForUrl(string url, Activity activity)
        {
            var intent = new Intent(activity, typeof(IdPortenWebViewActivity));
            // The target activity must read the URL under this exact extra key.
            intent.PutExtra(IntentName.IdPortenUrl, url);
            activity.StartActivity(intent);
        }

        private ActivityFlags GetActivityFlags()
        {
            // NoHistory keeps the page out of the back stack once it is left. ClearTop with
            // SingleTop brings back an existing instance and clears what is above it, and NewTask
            // lets it start in its own task.
            return ActivityFlags.NoHistory
                | ActivityFlags.SingleTop
                | ActivityFlags.NewTask
                | ActivityFlags.ClearTop;
        }
        #endregion
    }
}
