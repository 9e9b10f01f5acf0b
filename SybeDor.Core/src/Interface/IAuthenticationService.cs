/*
 * Contract for signing in to and out of the school service. It covers logging in with an external
 * access token and client values, checking and clearing stored authentication, refreshing the
 * token after a municipality is picked, and logging out of IdPorten.
 */
using System;
using System.Threading.Tasks;
using SybeDor.Core.Security.IdPorten.Models;
using SybeDor.Core.Service.AuthenticationService.Models;

namespace SybeDor.Core.Interface
{
    public interface IAuthenticationService
    {
        Task<ValidationResult> LoginToBravitixApiServer(string externalAccessToken, Guid sessionId, string clientSecret,
            string clientId);

        bool CheckIfUserIsAuthenticated();

        Task<bool> LogoutFromBravitixApiServer(string firebaseToken);

        void RemoveAuthenticationData();

        Task<bool> UpdateAccessTokenAfterMunicipalitySelect(string municipalityName);

        Task<bool> LogoutFromIdPorten(IdPortenAdditionalParameters parameters);
    }
}
