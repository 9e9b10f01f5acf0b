/*
 * Handles VIEW intents with the scheme declared in the intent filter, and explicit intents from
 * IdPortenWebViewClient, by looking at the URI. The login path goes to the shared authenticator.
 * The logout path clears authentication data and restarts at the login screen. URIs whose scheme
 * matches Globals.MailTo or Globals.Tel open a send-to or dial intent, and anything else is
 * reported through App Center Crashes. The activity has no UI and finishes at the end of OnCreate
 * in every branch.
 */
using System;
using Android.App;
using Android.Content;
using Android.Net;
using AndroidX.AppCompat.App;
using Microsoft.AppCenter.Crashes;
using SybeDor.Core.Data.AppData;
using SybeDor.Core.Interface;
using SybeDor.Core.Security.IdPorten;
using SybeDor.EmployeeApp.Droid.IoC;
using SybeDor.EmployeeApp.Droid.Security;
using SybeDor.Translations;

namespace SybeDor.EmployeeApp.Droid.Activities
{
    [Activity(Label = "Login with IdPorten")]
    [IntentFilter(
        actions: new[] { Android.Content.Intent.ActionView },
        Categories = new[]
        {
            Android.Content.Intent.CategoryDefault,
            Android.Content.Intent.CategoryBrowsable,
        },
        DataScheme = "com.galbemex.vfsmobileemployeeapp"
    )]
    public class IdPortenSchemeInterceptor : AppCompatActivity
    {
        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            string path = Intent.Data.Path;

            if (path == IdPortenCredentials.LoginDataPath)
            {
                ProceedLogin();
            }
            else if (path == IdPortenCredentials.LogoutDataPath)
            {
                ProceedLogout();
            }
            else
            {
                // Path matching comes first; the scheme is checked only for paths that are neither
                // login nor logout, lower-cased with the current culture.
                var scheme = Intent.Data.Scheme;

                if (scheme.ToLower() == Globals.MailTo)
                {
                    ProcessEmail(Intent.Data);
                }
                else if (scheme.ToLower() == Globals.Tel)
                {
                    ProcessPhoneCall(Intent.Data);
                }
                else
                {
                    Crashes.TrackError(new Exception("Unknown IdPorten data path provided: " + Intent.Data.ToString()));
                }
            }

            Finish();
        }

        private void ProceedLogin()
        {
            // The Android URI is converted to a System.Uri and passed to the authenticator held in
            // AuthenticatorState, which processes the redirect.
            var uri = new System.Uri(Intent.Data.ToString());
            AuthenticatorState.Authenticator.OnPageLoading(uri);
        }

        private void ProceedLogout()
        {
            var authService = TinyIocFactory.Resolve<IAuthenticationService>();
            //Remove old data and redirect to the login page
            authService.RemoveAuthenticationData();
            var intent = new Intent(this, typeof(LoginActivity));
            // NewTask|ClearTask empties the task so the login screen is its only activity. NewTask
            // is also required because the start goes through the application context, not an
            // activity.
            intent.AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask);
            Application.Context.StartActivity(intent);
        }

        private void ProcessEmail(Android.Net.Uri emailUri)
        {
            var intent = new Intent(Android.Content.Intent.ActionSendto, emailUri);

            StartActivity(intent);
        }


        private void ProcessPhoneCall(Android.Net.Uri phoneNumberUri)
        {
            var intent = new Intent(Android.Content.Intent.ActionDial, phoneNumberUri);

            StartActivity(intent);
        }
    }
}
