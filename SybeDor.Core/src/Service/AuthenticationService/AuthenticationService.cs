/*
 * Manages the app's session with the platform API around an IdPorten sign-in. An external access
 * token is exchanged for platform access and refresh tokens. Whether the user counts as signed in
 * depends on both stored tokens plus a server check, and logout is done separately against
 * IdPorten and the platform. After a municipality is chosen, the access token is refreshed with
 * that municipality as a claim and stored, and an unexpected failure there clears all stored
 * authentication data.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using SybeDor.Core.Data;
using SybeDor.Core.Data.Exceptions;
using SybeDor.Core.Interface;
using SybeDor.Core.Security.IdPorten.Models;
using SybeDor.Core.Service.AuthenticationService.Models;
using Newtonsoft.Json;

namespace SybeDor.Core.Service.AuthenticationService
{
    public class AuthenticationService : IAuthenticationService
    {
        private readonly IBravitixMobileClientConnection _clientConnection;
        private readonly IStorageService _storageService;

        public AuthenticationService(IBravitixMobileClientConnection clientConnection, IStorageService storageService)
        {
            _clientConnection = clientConnection;
            _storageService = storageService;
        }

        /// <summary>
        /// Exchanges the IdPorten access token for platform tokens, using an authorization header
        /// built from the client credentials, with the provider fixed to idporten. A failed status
        /// or a null body leaves Success false and both tokens null. The tokens are returned to the
        /// caller, not stored here.
        /// </summary>
        public async Task<ValidationResult> LoginToBravitixApiServer(string externalAccessToken, Guid sessionId, string clientSecret, string clientId)
        {
            var authHeaderValue = _clientConnection.GetBravitixWebApiAuthorizationValue(clientSecret, clientId);
            var returnData = new ValidationResult();

            var rawResponse = await _clientConnection.LoginToBravitixApiServer(externalAccessToken, sessionId, AppData.BravitixMobileApi.IdPortenGrantType, authHeaderValue);
            if (rawResponse.IsSuccessStatusCode)
            {
                var responseObject = JsonConvert.DeserializeObject<AppData.AuthenticationData>(await rawResponse.Content.ReadAsStringAsync());
                if (responseObject != null)
                {
                    returnData.Success = true;
                    returnData.AccessToken = responseObject.access_token;
                    returnData.RefreshToken = responseObject.refresh_token;
                }
            }

            return returnData;
        }

        /// <summary>
        /// The user counts as signed in only when both tokens are non-empty in storage and the
        /// server confirms. After RemoveAuthenticationData writes empty strings, this returns false
        /// without a network call.
        /// </summary>
        public bool CheckIfUserIsAuthenticated()
        {
            var accessToken = _storageService.GetStorageValue(AppData.Globals.BravitixApiAccessTokenName);
            var refreshToken = _storageService.GetStorageValue(AppData.Globals.BravitixApiRefreshTokenName);

            if (!string.IsNullOrEmpty(accessToken) && !string.IsNullOrEmpty(refreshToken))
            {
                // The async check blocks the caller on a thread-pool task. An exception thrown
                // inside it reaches the caller wrapped in an AggregateException.
                var task = System.Threading.Tasks.Task.Run(IsUserAuthorized);
                task.Wait();
                return task.Result;
            }
            return false;
        }

        /// <summary>
        /// A 500 or 400 throws the custom exception. Any other failure, such as 401 or 403, returns
        /// false, so only those two codes are treated as a server fault rather than a lost
        /// authorization.
        /// </summary>
        private async Task<bool> IsUserAuthorized()
        {
            var rawResponse = await _clientConnection.GetRawResponse(AppData.BravitixMobileApi.CheckIfAuthorizedUrl);
            if (rawResponse.IsSuccessStatusCode)
            {
                return true;
            }
            else if (rawResponse.StatusCode == HttpStatusCode.InternalServerError || rawResponse.StatusCode == HttpStatusCode.BadRequest)
            {
                throw new BravitixWebApiCustomException();
            }

            return false;
        }

        /// <summary>
        /// Calls the prebuilt IdPorten end-session URL and reports whether it answered with a
        /// success status or with its redirect back to the app. Nothing in local storage is changed.
        /// </summary>
        public async Task<bool> LogoutFromIdPorten(IdPortenAdditionalParameters parameters)
        {
            var idPortenRawResponse = await _clientConnection.GetRawResponse(parameters.IdPortenFullLogoutUrl);
            return idPortenRawResponse.IsSuccessStatusCode || idPortenRawResponse.StatusCode == HttpStatusCode.Redirect;
        }

        public async Task<bool> LogoutFromBravitixApiServer(string firebaseToken)
        {
            // An empty or null device token is replaced by a single space, so that field is never
            // empty in the body. The refresh token is read from storage and may be null or empty.
            var model = new LogOutModel
            {
                RefreshTokenId = _storageService.GetStorageValue(AppData.Globals.BravitixApiRefreshTokenName),
                FirebaseTokenId = string.IsNullOrEmpty(firebaseToken) ? " " : firebaseToken
            };

            var rawResponse = await _clientConnection.PostRawResponse(AppData.BravitixMobileApi.LogoutUrl, JsonConvert.SerializeObject(model));
            return rawResponse.IsSuccessStatusCode;
        }

        /// <summary>
        /// Overwrites the tokens, the IdPorten id token, the selected municipality name and number,
        /// and the selected school with empty strings rather than deleting the keys. The stored
        /// list of selected municipalities is left as it is.
        /// </summary>
        public void RemoveAuthenticationData()
        {
            _storageService.SetStorageValue(AppData.Globals.BravitixApiAccessTokenName, string.Empty);
            _storageService.SetStorageValue(AppData.Globals.BravitixApiRefreshTokenName, string.Empty);
            _storageService.SetStorageValue(AppData.Globals.IdPortenIdToken, string.Empty);
            _storageService.SetStorageValue(AppData.Globals.BravitixAppSelectedMunicipalityName, string.Empty);
            _storageService.SetStorageValue(AppData.Globals.BravitixAppSelectedMunicipalityNumber, string.Empty);
            _storageService.SetStorageValue(AppData.Globals.SelectedSchoolId, string.Empty);
        }

        /// <summary>
        /// Requests a new access token that carries the chosen municipality as a claim. A success
        /// with a parsable body stores the new access token and returns true. A success with a null
        /// body throws the access-rights exception with the body text, and a 401 throws it without.
        /// Any other failure clears all authentication data and then throws the custom exception.
        /// </summary>
        public async Task<bool> UpdateAccessTokenAfterMunicipalitySelect(string municipalityName)
        {
            var changeMunicipalityBodyContent = new Dictionary<string, string>
            {
                {AppData.BravitixMobileApi.MunicipalityKeyword, municipalityName},
            };

            var rawResponse = await _clientConnection.RefreshBravitixApiAccessTokenWithClaimUpdate(changeMunicipalityBodyContent);
            if (rawResponse.IsSuccessStatusCode)
            {
                var responseString = await rawResponse.Content.ReadAsStringAsync();
                var auth = JsonConvert.DeserializeObject<AppData.AuthenticationData>(responseString);
                if (auth != null)
                {
                    // Only the access token is replaced, and the stored refresh token stays as it
                    // was.
                    _storageService.SetStorageValue(AppData.Globals.BravitixApiAccessTokenName, auth.access_token);
                    return true;
                }

                throw new BravitixWebApiAccessRightsMissingException(responseString);
            }
            else if (rawResponse.StatusCode == HttpStatusCode.Unauthorized)
            {
                throw new BravitixWebApiAccessRightsMissingException();
            }

            RemoveAuthenticationData();
            throw new BravitixWebApiCustomException();

        }
    }
}
