/*
 * Declares the HTTP operations a mobile client uses against the Bravitix API: raw GET and POST
 * calls, a GET without authorization, login with an external token and session id, access token
 * refresh with extra parameters, and typed parsing of responses.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace SybeDor.Core.Interface
{
    public interface IBravitixMobileClientConnection
    {
        Task<HttpResponseMessage> GetRawResponse(string url);
        Task<HttpResponseMessage> GetRawResponse(string url, Dictionary<string, string> parameters);
        Task<HttpResponseMessage> LoginToBravitixApiServer(string externalToken, System.Guid sessionId, string grantType, string clientSecret);
        Task<HttpResponseMessage> PostRawResponse(string url, string model);
        Task<HttpResponseMessage> RefreshBravitixApiAccessTokenWithClaimUpdate(Dictionary<string, string> additionalParameters);
        /// <summary>
        /// Returns a plain string, not a task, so it is synchronous, unlike every other member
        /// here.
        /// </summary>
        string GetBravitixWebApiAuthorizationValue(string clientSecret, string clientId);
        Task<HttpResponseMessage> SendGetWithoutAuthorization(string url);
        Task<T> ParseJsonResponse<T>(HttpResponseMessage response, string errorMessage);
    }
}
