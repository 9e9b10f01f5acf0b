/*
 * Base activity for the employee screens. The constructor fills its service properties through the
 * IoC container. OnPause stores the time the app went to the background, and OnResume reads and
 * clears it. If the app was away longer than Globals.MaxSecondsInBackground,
 * ChangeRootViewController sends the user to the login, information or passcode screen. It also
 * offers helpers for logout, guarded async calls, municipality selection, toolbar setup and
 * fragment navigation.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Firebase.Iid;
using Microsoft.AppCenter.Crashes;
using SybeDor.Common.Android.Common;
using SybeDor.Common.Android.Helper;
using SybeDor.Core.Data.AppData;
using SybeDor.Core.Data.Exceptions;
using SybeDor.Core.Interface;
using SybeDor.Core.Security.IdPorten;
using SybeDor.Core.Security.IdPorten.Models;
using SybeDor.EmployeeApp.Core;
using SybeDor.EmployeeApp.Droid.Helper;
using SybeDor.EmployeeApp.Droid.Security;
using SybeDor.Translations;

namespace SybeDor.EmployeeApp.Droid.Activities
{
    public abstract class BravitixEmployeeBaseActivity : AndroidX.AppCompat.App.AppCompatActivity
    {
        /// <summary>
        /// Filled by TinyIocFactory.BuildUp in the constructor; the lifecycle methods use these
        /// services without null checks.
        /// </summary>
        public IStorageService StorageService { get; set; }
        public IAuthenticationService AuthenticationService { get; set; }
        public IUserService MobileUserService { get; set; }
        /// <summary>
        /// Optional. When a subclass assigns it, the generic error branch of
        /// ExecuteWithExceptionHandlingAsync hides it; when null, hiding is skipped.
        /// </summary>
        protected LinearLayout _progressBar { get; set; }

        protected BravitixEmployeeBaseActivity() =>
            EmployeeApp.Droid.IoC.TinyIocFactory.BuildUp(this);


        protected override void OnResume()
        {
            base.OnResume();
            // Removes the Secure flag that OnPause set; while that flag is on, Android blocks
            // screenshots and blanks the recent-apps preview.
            this.Window.ClearFlags(WindowManagerFlags.Secure);
            GetInitialActivity();
        }

        protected override void OnPause()
        {
            base.OnPause();
            this.Window.AddFlags(WindowManagerFlags.Secure);
            // The timestamp is written in the current culture, and ChangeViewController reads it
            // back with Convert.ToDateTime, which also uses the current culture.
            StorageService.SetStorageValue(Globals.EnteredToBackgroundTimeAndroid, DateTime.Now.ToString(CultureInfo.CurrentCulture));
        }

        private void GetInitialActivity()
        {
            // When offline, IsNetworkAvailable has already opened the no-network screen; the
            // stored timestamp is kept for a later resume.
            if (!IsNetworkAvailable())
                return;

            var storageValue = StorageService.GetStorageValue(Globals.EnteredToBackgroundTimeAndroid);
            if (string.IsNullOrEmpty(storageValue))
                return;

            // Cleared before evaluation so each pause is judged once. A second resume with no
            // pause in between finds it empty and does nothing.
            StorageService.SetStorageValue(Globals.EnteredToBackgroundTimeAndroid, string.Empty);
            ChangeViewController(storageValue);
            return;
        }

        private void ChangeViewController(string timeInBackground)
        {
            if (!string.IsNullOrEmpty(timeInBackground))
            {
                DateTime parsedTimeInBackground = Convert.ToDateTime(timeInBackground);
                // Example with a limit of 300: paused at 10:00:00 and resumed at 10:04:00 gives
                // 240 ≤ 300, so the user stays; resumed at 10:06:00 gives 360, so the root screen
                // is rebuilt.
                if ((DateTime.Now - parsedTimeInBackground).TotalSeconds <= Globals.MaxSecondsInBackground)
                    return;

                var intentActivity = ChangeRootViewController(this, StorageService, AuthenticationService);
                if(intentActivity != null)
                    StartActivity(intentActivity); 
            }
        }

        protected void SendSessionBegins() => MobileUserService.UserSessionBegins(Globals.EmployeeAndroid);


        /// <summary>
        /// Reports a session start, then picks the next screen. A custom API error leads to the
        /// information view. An AggregateException holding an unauthorized error clears the auth
        /// data and leads to login; any other aggregate leads to the information view. Any other
        /// exception, or an unauthenticated user, leads to login. Otherwise PassCodeHelper decides.
        /// The caller starts the returned intent.
        /// </summary>
        protected Intent ChangeRootViewController(Context context, IStorageService storageService, IAuthenticationService authenticationService)
        {
            SendSessionBegins();

            bool userIsAuthenticated;
            try { userIsAuthenticated = authenticationService.CheckIfUserIsAuthenticated(); }
            catch (BravitixWebApiCustomException ex)
            {
                var parameters = new Dictionary<string, string>
                {
                    { "BravitixMobileBaseActivity - BravitixWebApiCustomException", ex.ToString() }
                };
                Crashes.TrackError(ex, parameters);
                return new Intent(context, typeof(InformationViewActivity));
            }
            catch (AggregateException ageEx)
            {
                var parameters = new Dictionary<string, string>
                {
                    { "BravitixMobileBaseActivity - AggregateException", ageEx.ToString() }
                };
                Crashes.TrackError(ageEx, parameters);

                // Flatten unwraps nested aggregates, so an unauthorized exception at any depth is
                // found; the first match returns.
                foreach (var ex in ageEx.Flatten().InnerExceptions)
                {
                    if (ex is BravitixWebApiUnauthorizedException)
                    {
                        authenticationService.RemoveAuthenticationData();
                        return new Intent(context, typeof(LoginActivity)); 
                    }
                }
                return new Intent(context, typeof(InformationViewActivity));
            }
            catch (Exception ex)
            {
                var parameters = new Dictionary<string, string>
                {
                    { "BravitixMobileBaseActivity - ChangeRootViewController", ex.ToString() }
                };
                Crashes.TrackError(ex, parameters);
                return new Intent(context, typeof(LoginActivity));
            }

            if (!userIsAuthenticated)
                return new Intent(context, typeof(LoginActivity));

            return PassCodeHelper.GetPassCodeActivity(new Intent(context, typeof(PassCodeActivity)), storageService);
        }


        /// <summary>
        /// Always tells the API server to log out, passing the Firebase token, which is null when
        /// there is no instance. With no stored ID token, or with logoutWithoutIdPorten set, it
        /// clears local auth data and opens login. Otherwise it hands logout to the ID-porten
        /// presenter. deletePassCode is honoured only in that second branch.
        /// </summary>
        protected async Task LogOut(bool deletePassCode = false, bool logoutWithoutIdPorten = false)
        {
            string idToken = StorageService.GetStorageValue(Globals.IdPortenIdToken);
            var idPortenAdditionalParameters = new IdPortenAdditionalParameters()
            {
                IdPortenIdToken = idToken,
                IdPortenFullLogoutUrl = IdPortenCredentials.GetIdPortenFullLogoutUrl(idToken, "com.galbemex.vfsmobileemployeeapp")
            };

            var presenter = new IdPortenPresenter(AuthenticatorState.Authenticator, idPortenAdditionalParameters);
            await AuthenticationService.LogoutFromBravitixApiServer(FirebaseInstanceId.Instance?.Token);

            if (string.IsNullOrEmpty(idToken) | logoutWithoutIdPorten)
            {
                AuthenticationService.RemoveAuthenticationData();
                var intent = new Intent(this, typeof(LoginActivity));
                // ClearTask together with NewTask empties the task first, so Back cannot return to
                // the logged-in screens.
                intent.AddFlags(ActivityFlags.ClearTask | ActivityFlags.NewTask);
                StartActivity(intent);
            }
            else
            {
                presenter.Logout(this, IdPortenCredentials.GetIdPortenFullLogoutUrl(idToken, "com.galbemex.vfsmobileemployeeapp"), false);

                if (deletePassCode)
                {
                    StorageService.SetStorageValue(Globals.UserPassCode, string.Empty);
                }
            }
        }

        /// <summary>
        /// Awaits the delegate and returns its result. On any failure it returns default(T) (null,
        /// false or 0), so callers must treat that value as failure. Custom API errors open the
        /// SomethingWentWrong screen without a crash report. Missing access rights are tracked and
        /// open LogonDenied. Anything else is tracked and shown in an alert.
        /// </summary>
        protected async Task<T> ExecuteWithExceptionHandlingAsync<T>(Func<Task<T>> runthis)
        {
            try
            {
                return await runthis();
            }
            catch (BravitixWebApiCustomException)
            {
                Intent infoViewIntent = InformationViewHelper.GetInformationViewIntentByType(this, enumInformationViewActivityType.SomethingWentWrong);
                StartActivity(infoViewIntent);
                return default(T);
            }
            catch (BravitixWebApiAccessRightsMissingException wae)
            {
                var parameters = new Dictionary<string, string>
                {
                    { "Type", "Handled in BravitixMobileBaseActivity"}
                };
                Crashes.TrackError(wae, parameters);

                Intent infoViewIntent = InformationViewHelper.GetInformationViewIntentByType(this, enumInformationViewActivityType.LogonDenied);
                StartActivity(infoViewIntent);
                return default(T);
            }
            catch (Exception ex)
            {
                var parameters = new Dictionary<string, string>
                {
                    { "Type", "Handled in BravitixMobileBaseActivity"}
                };
                Crashes.TrackError(ex, parameters);

                AlertHelper.CreateDefaultAlertController(this, AppResources.Common_Error, AppResources.Error_popup_text, null);
                // Only this branch hides the progress bar, because the other two branches move to
                // another screen.
                HideProgressBar();
                return default(T);
            }
        }

        private void HideProgressBar()
        {
            if(_progressBar != null)
            _progressBar.Visibility = ViewStates.Gone;
        }

        protected async Task UpdateMunicipality(string municipalityName, string municipalityNumber)
        {
            StorageService.SetStorageValue(Globals.BravitixAppSelectedMunicipalityName, municipalityName);
            StorageService.SetStorageValue(Globals.BravitixAppSelectedMunicipalityNumber, municipalityNumber);

            // The name is read back from storage and sent to the token refresh; the call's bool
            // result is discarded, and failures are handled by the wrapper.
            var selectedMunicipality = StorageService.GetStorageValue(Globals.BravitixAppSelectedMunicipalityName);
            await ExecuteWithExceptionHandlingAsync<bool>(() => AuthenticationService.UpdateAccessTokenAfterMunicipalitySelect(selectedMunicipality));
        }

        bool IsNetworkAvailable()
        {
            // Any access level other than full Internet, including local-only or constrained,
            // counts as offline.
            if (Xamarin.Essentials.Connectivity.NetworkAccess != Xamarin.Essentials.NetworkAccess.Internet)
            {
                var noNetworkParam = Intent?.Extras?.GetBoolean(IntentName.NoNetworkConnectionActivityOpened);
                // A missing Intent, missing Extras or a false flag opens the no-network screen.
                // When the extra is true, the method returns true even without network, so the
                // no-network screen does not open itself again.
                if (noNetworkParam == null || !(bool)noNetworkParam)
                {
                    Intent infoViewIntent = InformationViewHelper.GetInformationViewIntentByType(this, enumInformationViewActivityType.NoNetwork);
                    StartActivity(infoViewIntent);
                    return false;
                }
            }
            return true;
        }

        protected void InitToolbar(string title = null, bool hideNewMsgButton = true)
        {
            // The toolbar is optional, but when hideNewMsgButton is true the layout must contain
            // new_msg_button. Invisible keeps the button's layout space.
            AndroidX.AppCompat.Widget.Toolbar _toolbar = FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolbar);

            if (hideNewMsgButton)
                FindViewById<ImageButton>(Resource.Id.new_msg_button).Visibility = ViewStates.Invisible;
            
            if (_toolbar != null)
            {
                SetSupportActionBar(_toolbar);
                SupportActionBar.SetDisplayHomeAsUpEnabled(true);
                SupportActionBar.Title = title ?? string.Empty;
            }
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item.ItemId == Android.Resource.Id.Home)
            {
                // Sends the toolbar Up arrow through OnBackPressed so it follows the same
                // back-stack rule.
                OnBackPressed();
                return true;
            }
            return base.OnOptionsItemSelected(item);
        }

        public override void OnBackPressed()
        {
            // With one entry left, the activity is finished instead of popping its last fragment
            // and leaving an empty container.
            if (SupportFragmentManager.BackStackEntryCount == 1)
            {
                Finish();
            }
            else
                base.OnBackPressed();
        }

        /// <summary>
        /// Creates the fragment through its parameterless constructor and replaces the container's
        /// content. Example: with the stack [root A, B, C], SetFragment&lt;D&gt; as root pops A
        /// through C inclusive and pushes D under root_fragment, leaving [root D]. Non-root entries
        /// are pushed untagged; with addToBackStack false, the replace is not recorded.
        /// </summary>
        protected void SetFragment<TFragment>(int resourceToReplace, Bundle args = null, string tag = null, 
            bool asRoot = true, bool addToBackStack = true) where TFragment : Fragments.BravitixMobileBaseFragment
        {
            try
            {
                var rootTag = "root_fragment";
                var fragment = Activator.CreateInstance<TFragment>();
                if (fragment == null || SupportFragmentManager == null) return;

                if (asRoot)
                {
                    SupportFragmentManager.PopBackStack(rootTag, AndroidX.Fragment.App.FragmentManager.PopBackStackInclusive);
                }
                fragment.Arguments = args;
                var transaction = SupportFragmentManager.BeginTransaction();

                if (addToBackStack)
                {
                    transaction.AddToBackStack(asRoot ? rootTag : null);
                }
                transaction?.Replace(resourceToReplace, fragment, tag).Commit();
            }
            catch (Exception ex)
            {
                var parameters = new Dictionary<string, string>
                {
                    { "BravitixMobileBaseActivity - SetFragment", ex.ToString() }
                };
                Crashes.TrackError(ex, parameters);
                // After tracking, the original exception is replaced by a new Exception with no
                // message.
                throw new Exception();
            }
        }

    }

    /// <summary>
    /// Chooses which information screen InformationViewHelper builds.
    /// </summary>
    public enum enumInformationViewActivityType
    {
        SomethingWentWrong,
        LogonDenied,
        NoNetwork,
        ForceUpdate,
    }
}
