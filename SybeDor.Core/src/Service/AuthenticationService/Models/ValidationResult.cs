/*
 * Result of the platform token exchange. LoginToBravitixApiServer sets the tokens only together
 * with Success true.
 */
namespace SybeDor.Core.Service.AuthenticationService.Models
{
    public class ValidationResult
    {
        public bool Success { get; set; }
        public string AccessToken { get; set; }
        public string RefreshToken { get; set; }
    }
}
