/*
 * JSON body posted by AuthenticationService.LogoutFromBravitixApiServer.
 */
namespace SybeDor.Core.Service.AuthenticationService.Models
{
    public class LogOutModel
    {
        public string RefreshTokenId { get; set; }
        public string FirebaseTokenId { get; set; }
    }
}
