/*
 * Gives derived fragments shared services and helpers. Storage and authentication services are
 * resolved from the container on construction. On every resume the fragment checks for internet
 * access and opens the no-network information screen, unless the hosting activity's intent marks
 * that screen as already opened. Derived fragments call SetupView to locate the progress overlay,
 * InitToolbar to install the toolbar, and ExecuteWithExceptionHandlingAsync to wrap calls with
 * error reporting and a dialog. LogOut ends the server session and then either returns to login or
 * runs the IdPorten logout.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Fragment.App;
using Firebase.Iid;
using Microsoft.AppCenter.Crashes;
using SybeDor.Common.Android.Common;
using SybeDor.Common.Android.Helper;
using SybeDor.Core.Data.AppData;
using SybeDor.Core.Data.Exceptions;
using SybeDor.Core.Interface;
using SybeDor.Core.Security.IdPorten;
using SybeDor.Core.Security.IdPorten.Models;
using SybeDor.EmployeeApp.Droid.Activities;
using SybeDor.EmployeeApp.Droid.Helper;
using SybeDor.EmployeeApp.Droid.IoC;
using SybeDor.EmployeeApp.Droid.Security;
using SybeDor.Translations;
using Xamarin.Essentials;
using BRAVITIXAndroidResources = SybeDor.EmployeeApp.Droid.Resource.Id;

namespace SybeDor.EmployeeApp.Droid.Fragments
{
    public class BravitixMobileBaseFragment : Fragment
    {
        private const string EmployeeApplicationId = "com.galbemex.vfsmobileemployeeapp";

        private LinearLayout _progressBar;

        public IStorageService StorageService { get; set; }
        public IAuthenticationService AuthenticationService { get; set; }

        public BravitixMobileBaseFragment()
        {
            // Both services are resolved in the constructor, so they must already be registered
            // when any derived fragment is created.
            StorageService = TinyIocFactory.Resolve<IStorageService>();
            AuthenticationService = TinyIocFactory.Resolve<IAuthenticationService>();
        }

        public override void OnResume()
        {
            base.OnResume();
            CheckNetworkConnectivity();
        }

        protected virtual void SetupView(View view)
        {
            // ToggleProgressBar does nothing until this has run, because the field is null before
            // then and the toggle returns early.
            _progressBar = view.FindViewById<LinearLayout>(BRAVITIXAndroidResources.ProgressBar);
        }

        private void CheckNetworkConnectivity()
        {
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                // A missing intent, missing extras or a false flag all count as not opened. Only
                // an explicit true suppresses the screen.
                if (Activity.Intent?.Extras?.GetBoolean(IntentName.NoNetworkConnectionActivityOpened) != true)
                {
                    var intent = InformationViewHelper.GetInformationViewIntentByType(Activity, enumInformationViewActivityType.NoNetwork);
                    StartActivity(intent);
                }
            }
        }

        protected void InitToolbar(View view, bool hideNewMsgButton = true, string title = null)
        {
            var toolbar = view.FindViewById<AndroidX.AppCompat.Widget.Toolbar>(BRAVITIXAndroidResources.Toolbar);
            if (hideNewMsgButton)
            {
                // Invisible keeps the button's space in the toolbar layout, whereas Gone would
                // collapse it.
                view.FindViewById<ImageButton>(BRAVITIXAndroidResources.NewMessageButton).Visibility = ViewStates.Invisible;
            }
            // The cast throws unless the hosting activity is an AppCompatActivity.
            var compatActivity = (AppCompatActivity)Activity;
            if (toolbar != null)
            {
                compatActivity.SetSupportActionBar(toolbar);
                compatActivity.SupportActionBar.SetDisplayHomeAsUpEnabled(true);
                // A null title becomes an empty string, so the activity's default label is not
                // shown.
                compatActivity.SupportActionBar.Title = title ?? string.Empty;
            }
        }

        protected async Task<T> ExecuteWithExceptionHandlingAsync<T>(Func<Task<T>> runthis)
        {
            try
            {
                // The await sits inside the try, so exceptions raised by the running task reach
                // the handlers below, not only those thrown while starting it.
                return await runthis();
            }
            catch (BravitixWebApiCustomException e)
            {
                // API-specific errors are reported and the information screen is opened. The
                // caller receives default(T), which is null for reference types, and has to handle
                // that.
                Crashes.TrackError(e, new Dictionary<string, string>
                {
                    {$"{nameof(BravitixEmployeeBaseActivity)} - {nameof(BravitixWebApiCustomException)}", e.ToString()}
                });
                StartActivity(new Intent(Activity, typeof(InformationViewActivity)));
                return default(T);
            }
            catch (Exception e)
            {
                Crashes.TrackError(e, new Dictionary<string, string>
                {
                    {"Type","Handled in BravitixMobileBaseFragment"},
                });

                // Any other exception is reported and shown in a non-cancelable dialog whose OK
                // button only dismisses it. The caller again receives default(T).
                var builder = new Android.App.AlertDialog.Builder(Activity);
                builder.SetTitle(SybeDor.Translations.AppResources.Common_Sorry);
                builder.SetMessage(AppResources.Error_popup_text);
                builder.SetCancelable(false);
                builder.SetPositiveButton("OK", new EventHandler<DialogClickEventArgs>((o, a) => { }));
                builder.Create().Show();
                return default(T);
            }
        }

        protected async Task LogOut(bool deletePassCode = false, bool logoutWithoutIdPorten = false)
        {
            // The stored id token decides which branch runs below. When it is null or empty, only
            // the local logout path is possible.
            var idToken = StorageService.GetStorageValue(Globals.IdPortenIdToken);
            var additionalParameters = new IdPortenAdditionalParameters
            {
                IdPortenIdToken = idToken,
                IdPortenFullLogoutUrl = IdPortenCredentials.GetIdPortenFullLogoutUrl(idToken, EmployeeApplicationId)
            };
            var presenter = new IdPortenPresenter(AuthenticatorState.Authenticator, additionalParameters);

            // The server session is ended first on both branches, passing the current Firebase
            // token, which may be null.
            await AuthenticationService.LogoutFromBravitixApiServer(FirebaseInstanceId.Instance?.Token);

            // With no id token, or when IdPorten is to be skipped, local authentication data is
            // removed. The login screen then opens as a new task, with the existing back stack
            // cleared.
            if (string.IsNullOrEmpty(idToken) || logoutWithoutIdPorten)
            {
                AuthenticationService.RemoveAuthenticationData();

                var intent = new Intent(Activity, typeof(LoginActivity));
                intent.AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask);
                StartActivity(intent);
            }
            else
            {
                // On the IdPorten branch the presenter performs the logout through the full logout
                // URL. The pass code is reset to an empty value only when deletePassCode is true.
                presenter.Logout(Activity, IdPortenCredentials.GetIdPortenFullLogoutUrl(idToken, EmployeeApplicationId));

                if (deletePassCode)
                {
                    StorageService.SetStorageValue(Globals.UserPassCode, string.Empty);
                }
            }
        }

        protected void ToggleProgressBar(bool show, bool toggleTouch = true)
        {
            if (_progressBar == null)
            {
                return;
            }

            _progressBar.Visibility = UiHelper.GetViewVisibilityState(show);
            if (toggleTouch)
            {
                if (show)
                {
                    // NotTouchable stops the window from receiving touches while the overlay is
                    // shown. Passing toggleTouch as false changes only the overlay's visibility.
                    Activity?.Window?.AddFlags(WindowManagerFlags.NotTouchable);
                }
                else
                {
                    Activity?.Window?.ClearFlags(WindowManagerFlags.NotTouchable);
                }
            }
        }
    }
}
