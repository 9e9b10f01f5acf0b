/*
 * Holds the return address, client id and client secret this app uses to sign in.
 */
namespace SybeDor.EmployeeApp.Core.IdPorten
{
    public class IdPortenEmployeeAppCredentials
    {
        public const string ReturnUri = "com.example.employeeapp";
        public const string ClientId = "<client-id>";
        public const string Secret = "<client-secret>";
    }
}
