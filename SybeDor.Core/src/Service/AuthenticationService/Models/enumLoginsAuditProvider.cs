/*
 * Login providers for auditing; explicit values keep each member's number fixed even if members
 * are reordered.
 */
namespace SybeDor.Core.Service.AuthenticationService.Models
{
    public enum enumLoginsAuditProvider
    {
        UserName = 0,
        Feide = 1,
        IdPorten = 2,
        MobileIdPorten = 3,
        MobilePin = 4,
        GalbemexConnect = 5,
        MobileBiometrics = 6
    }
}
