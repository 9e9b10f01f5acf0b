/*
 * A settings screen with two lists and a logout button. After the view is inflated and the
 * handlers are bound, OnActivityCreated blocks touches, loads the current user and builds both
 * lists. The common list offers a PIN change and, when the device supports it, a fingerprint login
 * switch. The user list shows the language, email and phone. Each row carries its own click
 * action, which the ItemClick handlers look up by position and invoke. The loaded user is kept so
 * that a language change can rebuild the labels without another request.
 */
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using AndroidX.Core.Hardware.Fingerprint;
using AndroidX.Fragment.App;
using Microsoft.AppCenter.Crashes;
using SybeDor.Common.Android.Common;
using SybeDor.Core.Data.AppData;
using SybeDor.Core.Enums;
using SybeDor.EmployeeApp.Core.Enums;
using SybeDor.EmployeeApp.Droid.Adapter;
using SybeDor.EmployeeApp.Droid.Models;
using SybeDor.Core.Data.Dto;
using SybeDor.Core.Interface;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using SybeDor.EmployeeApp.Droid.IoC;
using Android.App;
using SybeDor.EmployeeApp.Droid.Activities;
using AndroidX.AppCompat.Widget;

namespace SybeDor.EmployeeApp.Droid.Fragments
{
    public class SettingsFragment: BravitixMobileBaseFragment
    {
        public IUserService UserService { get; set; }

        public SettingsFragment()
        {
            // The service is taken from the container at construction, and the public setter lets
            // it be replaced afterwards.
            UserService = TinyIocFactory.Resolve<IUserService>();
        }

        private ListView _settingsCommonListView;
        private ListView _settingsUserListView;
        private Button _logoutBtn;
        private LinearLayout _progressBar;
        /// <summary>
        /// GetData sets this, and the language dialog reads it again when it rebinds the lists.
        /// </summary>
        private PersonDto _employee;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.view_settings, container, false);

            InitToolbar(view, true, Translations.AppResources.Common_Settings);

            SetupViews(view);

            BindEvents();

            return view;
        }

        /// <summary>
        /// Because the method is async void, the lifecycle does not wait for loading. The window
        /// ignores touches until the data is bound or the failure is reported.
        /// </summary>
        public override async void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);

            Activity?.Window?.AddFlags(WindowManagerFlags.NotTouchable);

            ShowProgressBar();

            try
            {
                await GetData();
            }
            catch (Exception exception)
            {
                // Any exception that escapes GetData is reported to App Center, keyed by the
                // fragment name and method, with the full exception text as the value. The screen
                // is still unlocked below.
                Crashes.TrackError(exception, new Dictionary<string, string> { { $"{nameof(SettingsFragment)}-OnActivityCreated-GetData", exception.ToString() } });
            }

            HideProgressBar();

            Activity?.Window?.ClearFlags(WindowManagerFlags.NotTouchable);
        }

        private void SetupViews(View view)
        {
            _settingsCommonListView = view.FindViewById<ListView>(Resource.Id.lvSettingsCommon);
            _settingsUserListView = view.FindViewById<ListView>(Resource.Id.lvSettingsUserInfo);
            _logoutBtn = view.FindViewById<Button>(Resource.Id.btnLogout);
            _progressBar = view.FindViewById<LinearLayout>(Resource.Id.progressBar);
        }

        private void BindEvents()
        {
            _settingsUserListView.ItemClick += SettingsUserListViewOnItemClick;
            _settingsCommonListView.ItemClick += SettingsCommonListViewOnItemClick;
            _logoutBtn.Click += LogoutBtnOnClick;
        }

        /// <summary>
        /// BindData rebuilds this list on every call, so the fingerprint row follows the current
        /// device state and the stored setting.
        /// </summary>
        private List<SettingsCellViewModel> GetCommonSettings()
        {
            var commonSettingsList = new List<SettingsCellViewModel>
            {
                new SettingsCellViewModel(Translations.AppResources.Settings_ChangePinCode,
                    null,
                    true,
                    true,
                    PassCodeChangeOnClickAction)
            };

            FingerprintManagerCompat manager = FingerprintManagerCompat.From(Activity);

            KeyguardManager keyguardManager = (KeyguardManager)Activity?.GetSystemService(Context.KeyguardService);
            // Without a keyguard manager, only the PIN row is returned.
            if (keyguardManager == null) return commonSettingsList;

            var permissionResult = ContextCompat.CheckSelfPermission(Activity, Android.Manifest.Permission.UseFingerprint);

            // All four conditions must hold: a secure lock screen, fingerprint hardware, at least
            // one enrolled fingerprint and a granted fingerprint permission. Otherwise the switch
            // row is left out.
            if (keyguardManager.IsKeyguardSecure && manager.IsHardwareDetected && manager.HasEnrolledFingerprints && permissionResult.Equals(Permission.Granted))
            {
                // A missing stored value counts as Globals.False, so the switch starts unchecked.
                var isCheckedTouchId = (StorageService.GetStorageValue(Globals.TouchIdEnabled) ?? Globals.False) == Globals.True;

                commonSettingsList.Add(new SettingsCellViewModel(Translations.AppResources.Settings_LoginWithTouchID,
                    null,
                    false,
                    true,
                    TouchIdChangeOnClickAction,
                    isCheckedTouchId));
            }

            return commonSettingsList;
        }

        private void LanguageChangeOnClickAction(object sender, EventArgs eventArgs)
        {
            var dialog = new AlertDialog.Builder(Activity);

            var languages = new Dictionary<string, string>
            {
                { Globals.LanguageEnglish, Translations.AppResources.Language_English },
                { Globals.LanguageNorwegian, Translations.AppResources.Language_Norwegian }
            };

            // e.Which indexes the pairs of the same unchanged dictionary, whose order matches its
            // Values. For example, tapping the second entry (Which = 1) stores
            // Globals.LanguageNorwegian.
            dialog.SetItems(languages.Values.ToArray(), (s, e) =>
            {
                var language = languages.ToArray()[e.Which];
                StorageService.SetStorageValue(Globals.MobileAppLanguage, language.Key);

                // The language is applied first so that the toolbar, the lists and the menu titles
                // below pick up the new translations.
                SybeDor.Core.Helper.LanguageHelper.SetAppLanguage(StorageService);

                InitToolbar(View, true, Translations.AppResources.Common_Settings);
                BindData(_employee);

                // The cast requires this fragment to be hosted by BottomNavigationActivity.
                // FindItem returns null for items missing from the menu, so the absence and
                // timetable titles are only set where those tabs exist.
                var activity = (BottomNavigationActivity)Activity;
                activity.Menu.FindItem(MenuItems.MessageTabId).SetTitle(Translations.AppResources.Common_Messages);
                activity.Menu.FindItem(MenuItems.ProfilleTabId).SetTitle(Translations.AppResources.Common_Settings);
                activity.Menu.FindItem(MenuItems.AbsenceTabId)?.SetTitle(Translations.AppResources.Common_Absence);
                activity.Menu.FindItem(MenuItems.TimeTableTabId)?.SetTitle(Translations.AppResources.Common_Timetable);
            });

            dialog.SetTitle(Translations.AppResources.Settings_SelectLanguage);
            dialog.SetNegativeButton(Translations.AppResources.Common_Cancel, (s, e) => { });

            dialog.Show();
        }

        private void TouchIdChangeOnClickAction(object sender, EventArgs eventArgs)
        {
            // Only a switch change carries CheckedChangeEventArgs. A plain row tap routed here
            // through the common list's ItemClick carries ItemClickEventArgs and is ignored.
            if (!(eventArgs is CompoundButton.CheckedChangeEventArgs changeEventArgs)) return;

            StorageService.SetStorageValue(Globals.TouchIdEnabled, changeEventArgs.IsChecked ? Globals.True : Globals.False);
        }

        private void SettingsUserListViewOnItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            var item = _settingsUserListView.GetItemAtPosition(e.Position) as SettingsCellViewModel;
            // When a row has no action, tapping it does nothing.
            item?.OnClickAction?.Invoke(sender, e);
        }

        private void SettingsCommonListViewOnItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            var item = _settingsCommonListView.GetItemAtPosition(e.Position) as SettingsCellViewModel;
            item?.OnClickAction?.Invoke(sender, e);
        }

        private void PassCodeChangeOnClickAction(object sender, EventArgs e)
        {
            var intent = new Intent(Activity, typeof(PassCodeActivity));

            intent.PutExtra(IntentName.PassCodeStatus, (int)enumPassCodeViewStatus.Change);
            // ClearTop with SingleTop reuses an existing PassCodeActivity instead of stacking a
            // new one and closes any activities above it.
            intent.AddFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
            StartActivity(intent);
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            // Results are forwarded to Xamarin.Essentials so that permission requests made through
            // it can complete.
            Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);

            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        private async void LogoutBtnOnClick(object sender, EventArgs e)
        {
            await LogOut(false, false);
            // After logout, FinishAffinity closes this activity and those below it in the same
            // task.
            Activity.FinishAffinity();
        }

        private async Task GetData()
        {
            _employee = await this.ExecuteWithExceptionHandlingAsync(async () =>
            {
                return await UserService.GetCurrentUser();
            });

            // BindData runs even when the result is null; the email and phone rows are then built
            // with null values.
            BindData(_employee);
        }

        private void BindData(PersonDto employee)
        {
            _logoutBtn.Text = Translations.AppResources.Common_Logout;

            // Any stored value other than Globals.LanguageNorwegian, including none, shows
            // English.
            var language = StorageService.GetStorageValue(Globals.MobileAppLanguage) == Globals.LanguageNorwegian ? Translations.AppResources.Language_Norwegian : Translations.AppResources.Language_English;

            var commonSettings = GetCommonSettings();

            _settingsCommonListView.Adapter = new SettingsAdapter(Activity, commonSettings);

            _settingsUserListView.Adapter = new SettingsAdapter(Activity,
                new List<SettingsCellViewModel>
                {
                    new SettingsCellViewModel(language, Translations.AppResources.Common_Language, true, false, LanguageChangeOnClickAction),
                    new SettingsCellViewModel(employee?.Email, Translations.AppResources.Common_Email),
                    new SettingsCellViewModel(employee?.MobilePhoneNumber, Translations.AppResources.Common_PhoneNumber)
                });
        }

        private void HideProgressBar()
        {
            _progressBar.Visibility = ViewStates.Gone;
            // This clears the same flag that OnActivityCreated and ShowProgressBar set, so the
            // screen becomes usable as soon as loading ends.
            Activity?.Window?.ClearFlags(WindowManagerFlags.NotTouchable);
        }

        private void ShowProgressBar()
        {
            Activity?.Window?.AddFlags(WindowManagerFlags.NotTouchable);
            _progressBar.Visibility = ViewStates.Visible;
        }
    }
}
