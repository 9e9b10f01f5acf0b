/*
 * Finishes a national ID login in four steps. It reads the authorization code from the redirect
 * address and trades it for tokens at the provider's token endpoint. If anyone listens for user
 * info, it then fetches that user info with the access token. Results and failures go out only
 * through the three events, raised on a background task that OnPageLoading starts, so callers must
 * subscribe before calling it.
 */
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using SybeDor.Core.Interface;
using SybeDor.Core.Security.IdPorten;
using SybeDor.Core.Security.IdPorten.Models;

namespace SybeDor.EmployeeApp.Core.IdPorten
{
    public class IdPortenOAuth2EmployeeApp : IIdPortenOAuth2
    {
        /// <summary>
        /// Transport for every request; each sign-in wraps it in a new HttpClient that both
        /// requests share.
        /// </summary>
        private readonly HttpMessageHandler _handler;
        private const string BASIC_AUTH_TYPE = "Basic";
        private const string BEARER_AUTH_TYPE = "Bearer";

        public event EventHandler<IdPortenAuthenticationCompletedEventArgs> AuthenticationCompleted;
        public event EventHandler<IdPortenUserInfoRetrievedEventArgs> UserInfoRetrieved;
        public event EventHandler<IdPortenErrorEventArgs> Error;

        public IdPortenOAuth2EmployeeApp(HttpMessageHandler handler)
        {
	        _handler = handler;
        }


        /// <summary>
        /// Takes the text between "code=" and "&amp;state=" in the query. Example: the query
        /// ?code=abc&amp;state=xyz gives abc. A query with no state parameter after the code gives
        /// an empty match and an error event instead. The exchange then runs on a background task,
        /// so this method returns before any event fires; a request that fails on the way (no
        /// network, a timeout) gives an AuthenticationFailed error event.
        /// </summary>
        public void OnPageLoading(Uri url)
        {
            var r = new Regex("(?<=code=)(.*)(?=&state=)");
            var code = r.Match(url.Query).Value;

            if (!string.IsNullOrEmpty(code))
            {
                Task.Run(() => RunAsyncAndRaiseEvents(code)).ContinueWith(t => RaiseErrorEvent(enumIdPortenErrorType.AuthenticationFailed, t.Exception.GetBaseException().Message),
                    TaskContinuationOptions.OnlyOnFaulted);
            }
            else
            {
                RaiseErrorEvent(enumIdPortenErrorType.AuthenticationCodeParseFailed, "Bad code: " + url.Query);
            }
        }

        /// <summary>
        /// Builds the Basic credential as base64 of client id, colon, secret, as HTTP Basic
        /// authentication expects. AuthenticationCompleted is raised before user info is requested,
        /// so listeners get the tokens even if that later call fails.
        /// </summary>
        private async Task RunAsyncAndRaiseEvents(string code)
        {
            var text = IdPortenEmployeeAppCredentials.ClientId + ":" + IdPortenEmployeeAppCredentials.Secret;
            var base64 = Convert.ToBase64String(Encoding.UTF8.GetBytes(text));

            using (var httpClient = new HttpClient(_handler, false))
            {
                var response = await GetAccessToken(httpClient, IdPortenCredentials.AccessTokenEndpoint, code,
                    IdPortenCredentials.AuthorizationCodeGrantType, IdPortenCredentials.FullReturnUri(IdPortenEmployeeAppCredentials.ReturnUri), IdPortenEmployeeAppCredentials.ClientId, base64);

                if (response.IsSuccessStatusCode)
                {

                    var tokenResponse = JsonConvert.DeserializeObject<IdPortenTokenResponse>(await response.Content.ReadAsStringAsync());
                    RaiseAuthenticationCompletedEvent(tokenResponse);

                    // The user info request is skipped entirely when nobody has subscribed to
                    // UserInfoRetrieved.
                    if (UserInfoRetrieved != null)
                    {
                        var dataResponse = await GetUserData(httpClient, IdPortenCredentials.UserInfoEndpoint, tokenResponse.Access_token);

                        if (dataResponse.IsSuccessStatusCode)
                        {
                            var dataModel = JsonConvert.DeserializeObject<IdPortenUserInfo>(await dataResponse.Content.ReadAsStringAsync());
                            RaiseUserInfoRetrievedEvent(dataModel);
                        }
                        else
                        {
                            RaiseErrorEvent(enumIdPortenErrorType.UserInfoRetrievalFailed, $"Response: {dataResponse}");
                        }
                    }
                }
                else
                {
                    // A failed token exchange ends the flow here, and no user info is requested.
                    RaiseErrorEvent(enumIdPortenErrorType.AccessTokenRetrievalFailed, $"Response: {response}");
                }
            }
        }

        /// <summary>
        /// Success is always true because this is only called after a successful token response.
        /// </summary>
        private void RaiseAuthenticationCompletedEvent(IdPortenTokenResponse response)
        {
            AuthenticationCompleted?.Invoke(this, new IdPortenAuthenticationCompletedEventArgs
            {
                Success = true,
                AccessToken = response.Access_token,
                RefreshToken = response.Refresh_token,
                IdToken = response.Id_token
            });
        }

        /// <summary>
        /// Passes the pid claim on as Nin, together with the locale.
        /// </summary>
        private void RaiseUserInfoRetrievedEvent(IdPortenUserInfo response)
        {
            UserInfoRetrieved?.Invoke(this, new IdPortenUserInfoRetrievedEventArgs
            {
                Success = true,
                Nin = response.Pid,
                Locale = response.Locale
            });
        }

        /// <summary>
        /// Does nothing when Error has no subscribers.
        /// </summary>
        private void RaiseErrorEvent(enumIdPortenErrorType errorType, string description)
        {
            Error?.Invoke(this, new IdPortenErrorEventArgs
            {
                ErrorType = errorType,
                Description = description
            });
        }

        /// <summary>
        /// Posts the code as a form with client id, grant type and the redirect address; OAuth2
        /// requires that address to match the one used at login. The secret parameter already holds
        /// the encoded pair for the Basic header.
        /// </summary>
        private async Task<HttpResponseMessage> GetAccessToken(HttpClient httpClient, string url, string code,
                                                               string grantType, string redirectUri, string clientId, string secret)
        {
            var nameValueCollection = new System.Collections.Generic.Dictionary<string, string>
            {
                {"client_id", clientId},
                {"code", code},
                {"grant_type", grantType},
                {"redirect_uri", redirectUri}
            };

            var request = new HttpRequestMessage(HttpMethod.Post, url)
            {
                Content = new FormUrlEncodedContent(nameValueCollection)
            };

            request.Headers.Authorization = new AuthenticationHeaderValue(BASIC_AUTH_TYPE, secret);

            return await httpClient.SendAsync(request);
        }

        /// <summary>
        /// Asks for the user's claims with the access token in a Bearer header.
        /// </summary>
        private async Task<HttpResponseMessage> GetUserData(HttpClient httpClient, string userInfoEndpoint, string accessToken)
        {
            var request = new HttpRequestMessage(HttpMethod.Get, userInfoEndpoint);
            request.Headers.Authorization = new AuthenticationHeaderValue(BEARER_AUTH_TYPE, accessToken);
            return await httpClient.SendAsync(request);
        }
    }
}
