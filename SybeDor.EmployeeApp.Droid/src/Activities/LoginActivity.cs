/*
 * The login screen. The municipalities that use the employee app come from the server into a
 * spinner, and the login button opens ID-Porten for the chosen one. When the authenticator reports
 * a successful login, the municipality is stored and put into the access token, the employee's
 * access is checked, and the PIN screen opens (to set a new PIN when none is stored).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using SybeDor.Common.Android.Helper;
using SybeDor.Core.Data.AppData;
using SybeDor.Core.Interface;
using SybeDor.Core.Security.IdPorten;
using SybeDor.Core.Security.IdPorten.Models;
using SybeDor.EmployeeApp.Core.IdPorten;
using SybeDor.EmployeeApp.Droid.Adapter;
using SybeDor.EmployeeApp.Droid.Helper;
using SybeDor.EmployeeApp.Droid.IoC;
using SybeDor.EmployeeApp.Droid.Security;
using SybeDor.Translations;

namespace SybeDor.EmployeeApp.Droid.Activities
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class LoginActivity : BravitixEmployeeBaseActivity
    {
        public IMunicipalityService MunicipalityService { get; set; }

        Spinner _municipalitySpinner;
        Dictionary<string, string> _municipalities;
        string _selectedMunicipality;
        IIdPortenAuthenticator _idPortenAuthenticator;

        protected override async void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.activity_login);
            FindViewById<TextView>(Resource.Id.login_textview_info).Text = AppResources.Main_MunicipalitiesInfo;
            _municipalitySpinner = FindViewById<Spinner>(Resource.Id.login_spinner_municipality);
            var loginButton = FindViewById<Button>(Resource.Id.login_button);
            loginButton.Text = AppResources.Common_Login;
            loginButton.Click += LoginButtonOnClick;
            _progressBar = FindViewById<LinearLayout>(Resource.Id.login_layout_progressbar);

            // The authenticator is the one whose OAuth2 client the application stored in
            // AuthenticatorState, so it raises LoginSuccess for the web view's login.
            _idPortenAuthenticator = TinyIocFactory.Resolve<IIdPortenAuthenticator>();
            _idPortenAuthenticator.LoginSuccess += OnLoginSuccess;

            _municipalities = await ExecuteWithExceptionHandlingAsync(() => MunicipalityService.GetMunicipalitiesForEmployeeApp());
            _progressBar.Visibility = ViewStates.Gone;
            if (_municipalities != null)
                _municipalitySpinner.Adapter = new MunicipalitySpinnerAdapter(this, _municipalities.Keys.ToList());
        }

        protected override void OnDestroy()
        {
            _idPortenAuthenticator.LoginSuccess -= OnLoginSuccess;
            base.OnDestroy();
        }

        void LoginButtonOnClick(object sender, EventArgs e)
        {
            _selectedMunicipality = ((MunicipalitySpinnerAdapter)_municipalitySpinner.Adapter).GetValue(_municipalitySpinner.SelectedItemPosition);
            var url = IdPortenCredentials.GetIdPortenFullAuthenticationUrl(null, IdPortenEmployeeAppCredentials.ClientId, IdPortenEmployeeAppCredentials.ReturnUri);
            new IdPortenPresenter(AuthenticatorState.Authenticator, new IdPortenAdditionalParameters()).Login(this, url);
        }

        // Raised on a background thread once the API tokens are stored.
        void OnLoginSuccess(object sender, EventArgs e) => RunOnUiThread(async () =>
        {
            var accessToken = StorageService.GetStorageValue(Globals.BravitixApiAccessTokenName);
            await UpdateMunicipality(_selectedMunicipality, _municipalities[_selectedMunicipality]);

            // A token that was not renewed means the update failed and its screen is shown.
            if (StorageService.GetStorageValue(Globals.BravitixApiAccessTokenName) == accessToken)
                return;

            var hasAccess = await ExecuteWithExceptionHandlingAsync(() => MobileUserService.GetEmployeeAccess());
            if (hasAccess == false)
                StartActivity(InformationViewHelper.GetInformationViewIntentByType(this, enumInformationViewActivityType.LogonDenied));
            else if (hasAccess == true)
                StartActivity(PassCodeHelper.GetPassCodeActivity(new Intent(this, typeof(PassCodeActivity)), StorageService));
        });
    }
}
