/*
 * Fields read from the IdPorten userinfo JSON reply, matched by name.
 */
namespace SybeDor.Core.Security.IdPorten.Models
{
    public sealed class IdPortenUserInfo
    {
        public string Sub { get; set; }
        public string Pid { get; set; }
        public string Locale { get; set; }
    }
}
