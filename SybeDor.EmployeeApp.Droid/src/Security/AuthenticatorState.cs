/*
 * Process-wide static slot for the authenticator that the base activity's LogOut passes to its
 * presenter.
 */
using SybeDor.EmployeeApp.Core.IdPorten;

namespace SybeDor.EmployeeApp.Droid.Security
{
    public static class AuthenticatorState
    {
        public static IdPortenOAuth2EmployeeApp Authenticator;
    }
}
