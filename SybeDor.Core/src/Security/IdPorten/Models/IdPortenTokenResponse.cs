/*
 * Shape of the IdPorten token reply. Newtonsoft matches names case-insensitively, so access_token
 * fills Access_token, and Expires_in is in seconds.
 */
namespace SybeDor.Core.Security.IdPorten.Models
{
    public sealed class IdPortenTokenResponse
    {
        public string Access_token { get; set; }
        public string Id_token { get; set; }
        public string Token_type { get; set; }
        public int Expires_in { get; set; }
        public string Refresh_token { get; set; }
        public string Scope { get; set; }
    }
}
