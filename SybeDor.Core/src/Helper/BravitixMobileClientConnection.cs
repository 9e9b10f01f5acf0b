/*
 * Sends requests to the school web API with two headers read from storage on every send: the
 * bearer access token and the app language. The public GET and POST calls retry once on a 401.
 * RevokeAccessToken posts the stored refresh token to the token endpoint with a Basic header built
 * from ClientId and SecretId and stores the new access token, and the request is then rebuilt and
 * sent again. The token calls return raw responses, and ParseJsonResponse turns a response into an
 * object or an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using SybeDor.Core.Data.AppData;
using SybeDor.Core.Data.Exceptions;
using SybeDor.Core.Extensions;
using SybeDor.Core.Interface;

namespace SybeDor.Core.Helper
{
    public class BravitixMobileClientConnection : IBravitixMobileClientConnection
    {
        private readonly IStorageService _storageService;
        private readonly BravitixMobileHttpClient _httpClient;
        /// <summary>
        /// These are null in this class. The parent and employee subclasses set them in their
        /// constructors, and every refresh builds its Basic header from them.
        /// </summary>
        protected string ClientId;
        protected string SecretId;
        private const string BEARER_AUTH_TYPE = "Bearer";
        private const string BASIC_AUTH_TYPE = "Basic";
        private const string REFRESH_TOKEN_GRANT_TYPE = "refresh_token";

        public BravitixMobileClientConnection(IStorageService storageService, BravitixMobileHttpClient httpClient)
        {
            _storageService = storageService;
            _httpClient = httpClient;
        }

        /// <summary>
        /// The retry happens only once. If RevokeAccessToken succeeds but the server still answers
        /// 401, that response is returned, and ParseJsonResponse then throws
        /// BravitixWebApiCustomException for it.
        /// </summary>
        public async Task<HttpResponseMessage> GetRawResponse(string url, Dictionary<string, string> parameters)
        {
            var response = await SendGetRawResponse(url, parameters);

            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                await RevokeAccessToken();
                return await SendGetRawResponse(url, parameters);
            }

            return response;
        }

        /// <summary>
        /// A success status deserializes the body as JSON into T. Any other status discards the
        /// body and throws: BravitixWebApiCustomException for 401, and HttpRequestException carrying
        /// errorMessage otherwise.
        /// </summary>
        public async Task<T> ParseJsonResponse<T>(HttpResponseMessage response, string errorMessage)
        {
            T jsonResponse;
            if (response.IsSuccessStatusCode)
            {
                jsonResponse =
                    JsonConvert.DeserializeObject<T>(await response.Content.ReadAsStringAsync());
            }
            else
            {
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                    throw new BravitixWebApiCustomException();

                throw new HttpRequestException(errorMessage);
            }

            return jsonResponse;
        }

        /// <summary>
        /// A new HttpRequestMessage is built on every call because HttpClient will not send the
        /// same message twice. That is why the retry calls this method again instead of resending.
        /// </summary>
        private async Task<HttpResponseMessage> SendGetRawResponse(string url, Dictionary<string, string> parameters)
        {
            var uri = new Uri(url);
            uri = uri.AddParameters(parameters);

            var message = new HttpRequestMessage(HttpMethod.Get, uri);
            // The token is read at send time, so the retry after a refresh carries the newly
            // stored token.
            message.Headers.Authorization =
                new AuthenticationHeaderValue(BEARER_AUTH_TYPE,
                    _storageService.GetStorageValue(Globals.BravitixApiAccessTokenName));
            message.Headers.Add(Globals.BravitixAppLanguageHeaderName,
                _storageService.GetStorageValue(Globals.MobileAppLanguage));

            return await _httpClient.SendAsync(message);
        }

        public async Task<HttpResponseMessage> GetRawResponse(string url)
        {
            var response = await SendGetRawResponse(url);

            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                await RevokeAccessToken();
                return await SendGetRawResponse(url);
            }

            return response;
        }

        private async Task<HttpResponseMessage> SendGetRawResponse(string url)
        {
            var message = new HttpRequestMessage(HttpMethod.Get, url);
            message.Headers.Authorization =
                new AuthenticationHeaderValue(BEARER_AUTH_TYPE,
                    _storageService.GetStorageValue(Globals.BravitixApiAccessTokenName));
            message.Headers.Add(Globals.BravitixAppLanguageHeaderName,
                _storageService.GetStorageValue(Globals.MobileAppLanguage));

            return await _httpClient.SendAsync(message);
        }

        /// <summary>
        /// The JSON string is wrapped in fresh content on each send, since content belongs to a
        /// single request message.
        /// </summary>
        public async Task<HttpResponseMessage> PostRawResponse(string url, string model)
        {
            var response = await SendPostRawResponse(url, model);

            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                await RevokeAccessToken();
                return await SendPostRawResponse(url, model);
            }

            return response;
        }

        /// <summary>
        /// Posts the stored refresh token with a Basic header built from ClientId and SecretId. On
        /// success only the new access_token is stored. A reply that deserializes to null stores
        /// nothing, and the retry then reuses the old token. A 401 or 400 from the token endpoint
        /// throws BravitixWebApiUnauthorizedException, and any other failure throws
        /// BravitixWebApiCustomException, so callers of the GET and POST methods must expect these
        /// exceptions instead of a response.
        /// </summary>
        private async Task RevokeAccessToken()
        {
            var refreshToken = _storageService.GetStorageValue(Globals.BravitixApiRefreshTokenName);
            var authorizationHeader = GetBravitixWebApiAuthorizationValue(SecretId, ClientId);
            var response = await RefreshBravitixApiAccessToken(authorizationHeader, refreshToken, ClientId);
            if (response.IsSuccessStatusCode)
            {
                var authData =
                    JsonConvert.DeserializeObject<AuthenticationData>(await response.Content.ReadAsStringAsync());
                if (authData != null)
                {
                    _storageService.SetStorageValue(Globals.BravitixApiAccessTokenName, authData.access_token);
                }
            }
            else
            {
                if (response.StatusCode == HttpStatusCode.Unauthorized ||
                    response.StatusCode == HttpStatusCode.BadRequest)
                {
                    throw new BravitixWebApiUnauthorizedException();
                }

                throw new BravitixWebApiCustomException();
            }
        }

        /// <summary>
        /// Joins the id and secret as id:secret and Base64-encodes the UTF-8 bytes, which is the
        /// Basic credential format. For id a and secret b, the string encoded is a:b. Note that the
        /// parameters take the secret first.
        /// </summary>
        public string GetBravitixWebApiAuthorizationValue(string clientSecret, string clientId)
        {
            var tokenUserPass = $"{clientId}:{clientSecret}";
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(tokenUserPass));
        }

        /// <summary>
        /// This method is public and has no 401 retry, unlike PostRawResponse. A null model sends
        /// the POST with no body.
        /// </summary>
        public async Task<HttpResponseMessage> SendPostRawResponse(string url, string model)
        {
            StringContent jsonContent = null;
            if (model != null)
                jsonContent = new StringContent(model, Encoding.UTF8, "application/json");

            var message = new HttpRequestMessage(HttpMethod.Post, url);
            message.Headers.Authorization =
                new AuthenticationHeaderValue(BEARER_AUTH_TYPE,
                    _storageService.GetStorageValue(Globals.BravitixApiAccessTokenName));
            message.Headers.Add(Globals.BravitixAppLanguageHeaderName,
                _storageService.GetStorageValue(Globals.MobileAppLanguage));
            message.Content = jsonContent;

            return await _httpClient.SendAsync(message);
        }

        /// <summary>
        /// Exchanges an external token for API tokens using a form-encoded body. clientSecret goes
        /// into the Basic header unchanged, so it must already be the Base64 value from
        /// GetBravitixWebApiAuthorizationValue. Nothing is stored here; the caller reads the reply.
        /// </summary>
        public async Task<HttpResponseMessage> LoginToBravitixApiServer(string externalToken, Guid sessionId,
            string grantType, string clientSecret)
        {
            var body = new Dictionary<string, string>
            {
                {"grant_type", grantType},
                {"access_token", externalToken},
                {"session_Id", sessionId.ToString()}
            };

            var message = new HttpRequestMessage(HttpMethod.Post, BravitixMobileApi.TokenUrl)
            {
                Content = new FormUrlEncodedContent(body)
            };
            message.Headers.Authorization =
                new AuthenticationHeaderValue(BASIC_AUTH_TYPE, clientSecret);

            return await _httpClient.SendAsync(message);
        }

        /// <summary>
        /// clientSecret here is the encoded Basic value, as RevokeAccessToken passes it.
        /// </summary>
        private async Task<HttpResponseMessage> RefreshBravitixApiAccessToken(string clientSecret, string refreshToken,
            string clientId)
        {
            var body = new Dictionary<string, string>
            {
                {"grant_type", REFRESH_TOKEN_GRANT_TYPE},
                {REFRESH_TOKEN_GRANT_TYPE, refreshToken},
                {"client_id", clientId}
            };

            var message = new HttpRequestMessage(HttpMethod.Post, BravitixMobileApi.TokenUrl)
            {
                Content = new FormUrlEncodedContent(body)
            };
            message.Headers.Authorization =
                new AuthenticationHeaderValue(BASIC_AUTH_TYPE, clientSecret);

            return await _httpClient.SendAsync(message);
        }

        /// <summary>
        /// Works like the refresh in RevokeAccessToken, but adds the caller's form fields, sends no
        /// client_id and leaves the reply unstored for the caller.
        /// </summary>
        public async Task<HttpResponseMessage> RefreshBravitixApiAccessTokenWithClaimUpdate(
            Dictionary<string, string> additionalParameters)
        {
            var body = new Dictionary<string, string>
            {
                {"grant_type", REFRESH_TOKEN_GRANT_TYPE},
                {REFRESH_TOKEN_GRANT_TYPE, _storageService.GetStorageValue(Globals.BravitixApiRefreshTokenName)},
            };

            var clientSecret = GetBravitixWebApiAuthorizationValue(SecretId, ClientId);

            //Combines the two dictionaries
            IEnumerable<KeyValuePair<string, string>> combinedDictionary = body.Union(additionalParameters);

            // Union drops only identical key-value pairs, so a key present in both dictionaries
            // with different values is posted twice.
            var message = new HttpRequestMessage(HttpMethod.Post, BravitixMobileApi.TokenUrl)
            {
                Content = new FormUrlEncodedContent(combinedDictionary)
            };
            message.Headers.Authorization =
                new AuthenticationHeaderValue(BASIC_AUTH_TYPE, clientSecret);

            return await _httpClient.SendAsync(message);
        }

        /// <summary>
        /// Sends a plain GET with no token, no language header and no retry.
        /// </summary>
        public async Task<HttpResponseMessage> SendGetWithoutAuthorization(string url)
        {
            var uri = new Uri(url);
            var message = new HttpRequestMessage(HttpMethod.Get, uri);

            return await _httpClient.SendAsync(message);
        }
    }
}
