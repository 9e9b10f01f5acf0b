/*
 * Full-screen message with one action button, chosen by an enumInformationViewActivityType read
 * from the intent. BindData picks the title, body and button text for the type, and BtnOnClick
 * uses the same switch to pick the action: log out, retry after a network check, check for a newer
 * app version, or return to MainActivity. The click handler is attached only while the activity is
 * resumed.
 */
using System;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Xamarin.Essentials;
using SybeDor.Common.Android.Common;
using SybeDor.Core.Data.AppData;
using SybeDor.EmployeeApp.Droid.IoC;
using SybeDor.Translations;

namespace SybeDor.EmployeeApp.Droid.Activities
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class InformationViewActivity : BravitixEmployeeBaseActivity
    {
        TextView _messageTitle;
        TextView _messageBody;
        Button _button;
        /// <summary>
        /// Read once in OnCreate; BindData and BtnOnClick both switch on it, so the two switches
        /// have to stay in step.
        /// </summary>
        enumInformationViewActivityType _activityType;

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.activity_information_view_state);
            // A missing extra falls back to SomethingWentWrong, which the default branches handle.
            _activityType = (enumInformationViewActivityType)Intent.GetIntExtra(IntentName.InformationActivityType, (int)enumInformationViewActivityType.SomethingWentWrong);
            SetupViews();
            BindData();
        }

        void SetupViews()
        {
            _messageTitle = FindViewById<TextView>(Resource.Id.information_textview_title);
            _messageBody = FindViewById<TextView>(Resource.Id.information_textview_body);
            _button = FindViewById<Button>(Resource.Id.information_button);
            _progressBar = FindViewById<LinearLayout>(Resource.Id.information_layout_progressbar);
            // Hidden at start; only CheckForVersion shows it.
            _progressBar.Visibility = ViewStates.Gone;
        }

        void BindData()
        {
            switch (_activityType)
            {
                case enumInformationViewActivityType.LogonDenied:
                    // The stored municipality name is formatted into the access-denied message.
                    var municipality = StorageService.GetStorageValue(Globals.BravitixAppSelectedMunicipalityName);
                    SetValues(AppResources.Common_Sorry, string.Format(AppResources.Common_AccessDeniedMessageForEmployee, municipality), AppResources.Common_Logout);
                    break;
                case enumInformationViewActivityType.NoNetwork:
                    SetValues(AppResources.Common_NoConnectionTitle, AppResources.Common_NoConnectionMessage, AppResources.Common_TryAgain);
                    break;
                case enumInformationViewActivityType.ForceUpdate:
                    SetValues(AppResources.Common_NewAppVersion, AppResources.Common_UpdateNeeded, AppResources.Common_Continue);
                    break;
                // Any other type, including SomethingWentWrong, gets the generic error text and a
                // retry button.
                default:
                    SetValues(AppResources.Error_popup_text, AppResources.Error_TryAgainLater, AppResources.Common_TryAgain);
                    break;
            }
        }

        void BtnOnClick(object sender, EventArgs e)
        {
            switch (_activityType)
            {
                case enumInformationViewActivityType.LogonDenied:
                    LogoutBtnOnClick();
                    break;
                case enumInformationViewActivityType.NoNetwork:
                    NoNetworkConnectionBtnClick();
                    break;
                case enumInformationViewActivityType.ForceUpdate:
                    CheckForVersion();
                    break;
                default:
                    SomethingWentWrongBtnClick();
                    break;
            }
        }

        void SetValues(string title, string body, string btnText)
        {
            _messageTitle.Text = title;
            _messageBody.Text = body;
            _button.Text = btnText;
        }

        protected override void OnResume()
        {
            base.OnResume();

            // Attached here and removed in OnPause, so each resume adds exactly one handler and no
            // clicks are handled while paused.
            BindEvents();
        }

        void BindEvents()
        {
            _button.Click += BtnOnClick;
        }

        protected override void OnPause()
        {
            base.OnPause();
            UnbindEvents();
        }

        void UnbindEvents()
        {
            _button.Click -= BtnOnClick;
        }

        async void LogoutBtnOnClick()
        {
            // LogOut comes from the base activity; this screen finishes only after it completes.
            await LogOut(false);
            Finish();
        }

        void NoNetworkConnectionBtnClick()
        {
            // Without internet access the tap does nothing and the message stays on screen.
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                return;
            }

            LoadMainActivity();
        }

        void LoadMainActivity()
        {
            Intent intent = new Intent(this, typeof(MainActivity));
            // SingleTop reuses MainActivity if it is already on top of the stack; this activity is
            // not finished here.
            intent.AddFlags(ActivityFlags.SingleTop);
            StartActivity(intent);
        }

        void SomethingWentWrongBtnClick()
        {
            LoadMainActivity();
        }

        async void CheckForVersion()
        {
            // The button is disabled and the progress bar brought to the front while the version
            // request runs; both are restored before the next activity starts.
            _button.Enabled = false;
            _progressBar.BringToFront();
            _progressBar.Visibility = ViewStates.Visible;

            Intent intent;
            var mobileAppData = await ExecuteWithExceptionHandlingAsync(() => MobileUserService.GetMobileAppVersion(SybeDor.Core.Enums.enumMobileAppVersion.EmployeeAndroid));
            if (mobileAppData != null)
            {
                // Only major and minor are compared. For example, a store version 2.5 against
                // installed 2.4.9 opens the store, while 2.4 against 2.4.9 is not greater and
                // continues to SchoolsActivity.
                if (new Version(mobileAppData.Item1, mobileAppData.Item2) > new Version(AppInfo.Version.Major, AppInfo.Version.Minor))
                {
                    try
                    {
                        intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("market://details?id=" + PackageName));
                    }
                    catch (ActivityNotFoundException)
                    {
                        intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("http://play.google.com/store/apps/details?id=" + PackageName));
                    }

                    ////In I open App Store with this button I want to go away from this app so there is no reason to have this activity in backstack
                    intent.AddFlags(ActivityFlags.NewTask);
                }
                else
                {
                    intent = new Intent(this, typeof(SchoolsActivity));
                }
            }
            else
            {
                // A failed or null version lookup is treated like an up-to-date app and continues
                // to SchoolsActivity.
                intent = new Intent(this, typeof(SchoolsActivity));
            }

            _progressBar.Visibility = ViewStates.Gone;
            _button.Enabled = true;

            StartActivity(intent);
        }
    }
}
