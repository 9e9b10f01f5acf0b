/*
 * Values carried alongside an IdPorten session. LogoutFromIdPorten reads only
 * IdPortenFullLogoutUrl.
 */
namespace SybeDor.Core.Security.IdPorten.Models
{
    public class IdPortenAdditionalParameters
    {
        public string OnBehalfOf { get; set; }
        public string IdPortenIdToken { get; set; }
        public string IdPortenFullLogoutUrl { get; set; }
    }
}
