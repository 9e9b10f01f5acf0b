/*
 * Token endpoint reply, named to match its snake_case JSON fields. RevokeAccessToken reads only
 * access_token.
 */
namespace SybeDor.Core.Data.AppData
{
    public class AuthenticationData
    {
        public string access_token { get; set; }
        public string refresh_token { get; set; }
        public string token_type { get; set; }
        public int expires_in { get; set; }
    }
}
