/*
 * Jobs 1 to 3 against the server: the municipality lists, the ID-porten sign-in through the app's
 * ID-porten client, and the API session (token exchange, municipality, access, refresh, logout).
 */
using System;
using System.Threading.Tasks;
using SybeDor.Core.Data.Exceptions;
using SybeDor.Core.Security.IdPorten;
using SybeDor.Core.Security.IdPorten.Models;
using SybeDor.Core.Service;
using SybeDor.Core.Service.UserService;
using SybeDor.EmployeeApp.Core.IdPorten;
using Xunit;

namespace SybeDor.Tests.Server
{
    [Collection("Server")]
    public class SignInTests : ServerFixture
    {
        [Fact]
        public async Task MunicipalitiesAreListedPerApp()
        {
            // No SignIn: the municipality lists can be read without a session.
            var service = new MunicipalityService(Connection);

            var employee = await service.GetMunicipalitiesForEmployeeApp();
            var parent = await service.GetMunicipalitiesForParentApp();

            // The keys are compared in order, and the two apps get different lists.
            Assert.Equal(new[] { "Bergen", "Tromso" }, employee.Keys);
            // Each value is a municipality code kept as a string.
            Assert.Equal("4601", employee["Bergen"]);
            Assert.Equal(new[] { "Bergen", "Oslo" }, parent.Keys);
        }

        [Fact]
        public async Task IdPortenSignInGivesTokensAndPidAndTradesACodeOnce()
        {
            // Authorize gives the redirect's Location header, which carries the code that
            // ID-porten sends back to the app.
            var redirect = await Authorize();

            var (tokens, user, error) = await ServerFixture.PageLoading(redirect);
            // Loading the same redirect again reuses a code already traded, so only an error event
            // comes back.
            var (_, _, replayed) = await ServerFixture.PageLoading(redirect);

            Assert.Null(error);
            Assert.True(tokens.Success);
            Assert.False(string.IsNullOrEmpty(tokens.AccessToken) || string.IsNullOrEmpty(tokens.IdToken));
            Assert.Equal(ServerFixture.DeviceUserPid, user.Nin);
            Assert.Equal(enumIdPortenErrorType.AccessTokenRetrievalFailed, replayed.ErrorType);
        }

        [Fact]
        public async Task RedirectWithoutCodeRaisesError()
        {
            // This return address has an error parameter but no code.
            var page = new Uri(IdPortenCredentials.FullReturnUri(IdPortenEmployeeAppCredentials.ReturnUri) + "?error=access_denied&state=1");

            var (tokens, _, error) = await ServerFixture.PageLoading(page);

            // AuthenticationCompleted never fires here, so the captured tokens stay null.
            Assert.Null(tokens);
            Assert.Equal(enumIdPortenErrorType.AuthenticationCodeParseFailed, error.ErrorType);
        }

        [Fact]
        public async Task SignedInUserIsCheckedAndLoggedOut()
        {
            await SignIn();
            var auth = Authentication;

            Assert.True(auth.CheckIfUserIsAuthenticated());
            Assert.True(await new UserService(Connection, Storage).GetEmployeeAccess());
            // Logs out of the API session while the tokens still sit in storage.
            Assert.True(await auth.LogoutFromBravitixApiServer(null));

            // After logout the check throws an AggregateException. Flatten unwraps any nesting, so
            // the unauthorized exception is found inside it.
            var refused = Assert.Throws<AggregateException>(() => auth.CheckIfUserIsAuthenticated());
            Assert.IsType<BravitixWebApiUnauthorizedException>(refused.Flatten().InnerException);
            auth.RemoveAuthenticationData();
            // Once the stored data is removed, the same check returns false instead of throwing.
            Assert.False(auth.CheckIfUserIsAuthenticated());
        }

        [Fact]
        public async Task ExpiredAccessTokenIsRefreshedAndTheCallRetried()
        {
            await SignIn();
            var before = Storage.GetStorageValue(AppData.Globals.BravitixApiAccessTokenName);
            // Waiting half a second past the token's lifetime makes sure the stored access token
            // has expired before the next call.
            await Task.Delay(TimeSpan.FromSeconds(ServerFixture.TokenLifetimeSeconds + 0.5));

            var user = await new UserService(Connection, Storage).GetCurrentUser();

            Assert.Equal("Kari", user.FirstName);
            Assert.NotEqual(before, Storage.GetStorageValue(AppData.Globals.BravitixApiAccessTokenName));
        }

        [Fact]
        public async Task RefusedRefreshThrowsUnauthorized()
        {
            await SignIn();
            // With both tokens unknown, the refresh fails and the call ends in the unauthorized
            // exception instead of retrying.
            Storage.SetStorageValue(AppData.Globals.BravitixApiAccessTokenName, "unknown");
            Storage.SetStorageValue(AppData.Globals.BravitixApiRefreshTokenName, "unknown");

            await Assert.ThrowsAsync<BravitixWebApiUnauthorizedException>(() => new UserService(Connection, Storage).GetEmployeeAccess());
        }

        [Theory]
        [InlineData("Tromso", typeof(BravitixWebApiAccessRightsMissingException))] // works at no school there
        [InlineData("Atlantis", typeof(BravitixWebApiCustomException))] // no such municipality
        public async Task MunicipalityWithoutAccessIsRefused(string municipality, Type expected)
        {
            await SignIn();

            // Record.ExceptionAsync returns the thrown exception or null. Assert.IsType then
            // requires the exact type, not a subclass.
            var error = await Record.ExceptionAsync(() => Authentication.UpdateAccessTokenAfterMunicipalitySelect(municipality));

            Assert.IsType(expected, error);
        }

        [Fact]
        public async Task IdPortenLogoutEndsItsSession()
        {
            // Only ID-porten tokens are taken here, with no API session.
            var (tokens, _, _) = await ServerFixture.PageLoading(await Authorize());

            // ID-porten answers with a redirect into the app's scheme, which the Core leaves to the app.
            Assert.True(await Authentication.LogoutFromIdPorten(new IdPortenAdditionalParameters
            {
                IdPortenFullLogoutUrl = IdPortenCredentials.GetIdPortenFullLogoutUrl(tokens.IdToken, IdPortenEmployeeAppCredentials.ReturnUri)
            }));
            // After the ID-porten logout, trading the same access token with the API fails.
            var exchange = await Authentication.LoginToBravitixApiServer(tokens.AccessToken, Guid.NewGuid(),
                AppData.BravitixMobileApiEmployees.Secret, AppData.BravitixMobileApiEmployees.ClientId);

            Assert.False(exchange.Success);
        }
    }
}
