/*
 * Holds the IdPorten OpenID Connect endpoints and request values, and builds the sign-in and
 * sign-out URLs from them. Redirect URIs join the app's return scheme to a fixed path with a
 * colon. The authorize URL asks for an authorization code, and the logout URL carries the id token
 * as a hint.
 */
namespace SybeDor.Core.Security.IdPorten
{
    public class IdPortenCredentials
    {
        public const string AuthorizeEndpoint = "https://oidc.difi.no/idporten-oidc-provider/authorize";
        public const string AccessTokenEndpoint = "https://oidc.difi.no/idporten-oidc-provider/token";
        public const string EndSessionEndpoint = "https://oidc.difi.no/idporten-oidc-provider/endsession";
        public const string UserInfoEndpoint = "https://oidc.difi.no/idporten-oidc-provider/userinfo";

        public const string LoginDataPath = "/idportenredirect";
        public const string LogoutDataPath = "/idportenlogoutredirect";

        public const string OpenIdScope = "openid";
        public const string ProfileScope = "profile";

        public const string CodeResponseType = "code";

        public const string AuthorizationCodeGrantType = "authorization_code";

        /// <summary>
        /// For example, a returnUri of app.scheme gives app.scheme:/idportenredirect.
        /// </summary>
        public static string FullReturnUri(string returnUri) => returnUri + ":" + LoginDataPath;
        public static string FullLogoutReturnUri(string returnUri) => returnUri + ":" + LogoutDataPath;

        public static string GetOnBehalfOfValue(string orgNr) => "vismaflytskole-" + orgNr;



        /// <summary>
        /// Builds an authorization-code request for the openid scope, with a fresh random GUID as
        /// state on each call that is not kept here. A non-empty onBehalfOf is turned into the
        /// onbehalfof parameter by GetOnBehalfOfValue, and an empty or null one leaves that
        /// parameter out.
        /// </summary>
        public static string GetIdPortenFullAuthenticationUrl(string onBehalfOf, string clientId, string returnUrl)
        {
            var url = AuthorizeEndpoint +
                               $"?client_id={clientId}" +
                               $"&redirect_uri={FullReturnUri(returnUrl)}" +
                               $"&response_type={CodeResponseType}" +
                               $"&scope={OpenIdScope}" +
                               $"&state={System.Guid.NewGuid()}";

            if (!string.IsNullOrEmpty(onBehalfOf))
            {
                url += $"&onbehalfof=" + GetOnBehalfOfValue(onBehalfOf);
            }

            return url;

        }
        /// <summary>
        /// Sends the stored id token as id_token_hint so the provider ends that session, and the
        /// user is returned to the logout redirect path.
        /// </summary>
        public static string GetIdPortenFullLogoutUrl(string idPortenIdToken, string returnUri)
        {
            return EndSessionEndpoint + $"?id_token_hint={idPortenIdToken}" + $"&post_logout_redirect_uri={FullLogoutReturnUri(returnUri)}";
        }
    }
}
