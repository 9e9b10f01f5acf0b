/*
 * Bridges ID-Porten login to the app's own API: GetAuthenticator builds an OAuth2 client and
 * subscribes this instance to its completion and error events. On a successful login the ID-Porten
 * access token is exchanged for API tokens. Only when that exchange succeeds are the API access
 * and refresh tokens and the ID-Porten ID token stored and LoginSuccess raised. ID-Porten errors
 * go to App Center as non-fatal errors.
 */
using System;
using Android.App;
using Android.Content;
using Microsoft.AppCenter.Crashes;
using SybeDor.Core.Data.AppData;
using SybeDor.Core.Interface;
using SybeDor.Core.Security.IdPorten.Models;
using SybeDor.EmployeeApp.Core.IdPorten;

namespace SybeDor.EmployeeApp.Droid.Security
{
    public class IdPortenAuthenticator : IIdPortenAuthenticator
    {
        private readonly IAuthenticationService _authenticationService;
        private readonly IStorageService _storageService;

        public event EventHandler LoginSuccess;

        public IdPortenAuthenticator(
            IAuthenticationService authenticationService,
            IStorageService storageService)
        {
            _authenticationService = authenticationService;
            _storageService = storageService;
        }

        public IIdPortenOAuth2 GetAuthenticator()
        {
            // Each call returns a new client wired to this instance's handlers, and the Android
            // client handler makes it use the platform HTTP stack.
            var authenticator = new IdPortenOAuth2EmployeeApp(new Xamarin.Android.Net.AndroidClientHandler());

            authenticator.AuthenticationCompleted += OnAuthenticationCompleted;
            authenticator.Error += OnIdPortenError;
            return authenticator;
        }

        /// <summary>
        /// React to success login to ID-Porten
        /// If the Bravitix token exchange is successful, we have Bravitix access, save tokens in secure storage and raise LoginSuccess event
        /// </summary>
        private async void OnAuthenticationCompleted(object sender, IdPortenAuthenticationCompletedEventArgs e)
        {
            // A failed login or a failed exchange ends silently: nothing is stored and
            // LoginSuccess is not raised.
            if (e.Success)
            {
                var uniqueRequestIdentifier = Guid.NewGuid();
                var exchangeResult = await _authenticationService.LoginToBravitixApiServer(e.AccessToken, uniqueRequestIdentifier, "vfsmobile_app_employee", "employeeApp");
                if (exchangeResult.Success)
                {
                    _storageService.SetStorageValue(Globals.BravitixApiAccessTokenName, exchangeResult.AccessToken);
                    _storageService.SetStorageValue(Globals.BravitixApiRefreshTokenName, exchangeResult.RefreshToken);
                    _storageService.SetStorageValue(Globals.IdPortenIdToken, e.IdToken);

                    // Raised only after all three tokens are written, so handlers can read them at
                    // once; the event args passed are null.
                    LoginSuccess?.Invoke(this, null);
                }
            }
        }

        private void OnIdPortenError(object sender, IdPortenErrorEventArgs e)
        {
            var exception = new Exception("IdPorten error");
            var idPortenError = IdPortenErrorEnumResolver.ResolveError(e.ErrorType);
            // Holds one entry, keyed by the resolved error name, with the description as its
            // value.
            var properties = new System.Collections.Generic.Dictionary<string, string>
            {
                { idPortenError, e.Description }
            };
            Crashes.TrackError(exception, properties);
        }
    }
}
