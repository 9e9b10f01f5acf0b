/*
 * Addresses and text checks: UriExtension's query string, VerificationHelper's tag check, the
 * ID-porten sign-in and sign-out URLs, and the BravitixMobileApi* builders, whose municipality root
 * is read from storage at each call.
 */
using System;
using System.Collections.Generic;
using SybeDor.Core.Extensions;
using SybeDor.Core.Helper;
using SybeDor.Core.Security.IdPorten;
using SybeDor.Core.Service.StorageService;
using SybeDor.EmployeeApp.Core.IdPorten;
using Xunit;

namespace SybeDor.Tests.Core
{
    [Collection(DeviceStorage.Collection)]
    public class AddressTests
    {
        /// <summary>
        /// Expected start of every built URL; the stored municipality name and a slash follow it,
        /// and then the builder's path.
        /// </summary>
        private const string Root = "https://school-api.example/webapi/";
        /// <summary>
        /// xUnit makes a new instance for each test case, but every StorageService writes to the
        /// one device storage file, so values set here stay visible to the other tests in the
        /// collection.
        /// </summary>
        private readonly StorageService _storage = new StorageService();

        [Theory]
        [InlineData("https://host.example/api/items/", "https://host.example/api/items?a=1&b=2", true)]
        [InlineData("https://host.example/api/items/", "https://host.example/api/items", false)]
        public void AddParametersTrimsTheSlashAndAppendsTheQuery(string address, string expected, bool withParameters)
        {
            // The second case passes an empty dictionary rather than null, which checks that
            // having no pairs still trims the trailing slash and adds no question mark.
            var parameters = withParameters ? new Dictionary<string, string> { { "a", "1" }, { "b", "2" } } : new Dictionary<string, string>();
            Assert.Equal(expected, new Uri(address).AddParameters(parameters).ToString());
        }

        [Theory]
        [InlineData("3 > 2", true)]
        [InlineData("Hello, see you at 9:00 & bring books", false)]
        public void HtmlTagsAreAnAngleBracket(string text, bool hasTags)
        {
            // The first case holds only a lone '>' and still counts as having tags, so the check
            // expects a bare angle bracket to be enough.
            Assert.Equal(hasTags, text.HasHtmlTags());
        }

        [Fact]
        public void SignInUrlAsksForACodeWithAFreshState()
        {
            // A null first argument leaves out the on-behalf-of part, so the URL ends right after
            // the state value.
            var url = IdPortenCredentials.GetIdPortenFullAuthenticationUrl(null,
                IdPortenEmployeeAppCredentials.ClientId, IdPortenEmployeeAppCredentials.ReturnUri);
            var prefix = "https://oidc.difi.no/idporten-oidc-provider/authorize?client_id=<client-id>" +
                         "&redirect_uri=com.example.employeeapp:/idportenredirect&response_type=code&scope=openid&state=";
            Assert.StartsWith(prefix, url);
            // Everything after the fixed prefix must parse as a Guid, so the state can be nothing
            // but that value.
            Assert.True(Guid.TryParse(url.Substring(prefix.Length), out _));
            Assert.NotEqual(url, IdPortenCredentials.GetIdPortenFullAuthenticationUrl(null, "<client-id>", "com.example.employeeapp"));

            // The expected suffix is built from GetOnBehalfOfValue itself, so this pins where the
            // parameter goes but not how the number is encoded.
            Assert.EndsWith("&onbehalfof=" + IdPortenCredentials.GetOnBehalfOfValue("123456789"),
                IdPortenCredentials.GetIdPortenFullAuthenticationUrl("123456789", "id", "app"));
        }

        [Fact]
        public void SignOutUrlCarriesTheIdTokenAndTheLogoutRedirect()
        {
            // The token hint comes first and the logout redirect second, and that redirect uses a
            // different path from the sign-in redirect.
            Assert.Equal("https://oidc.difi.no/idporten-oidc-provider/endsession?id_token_hint=token123" +
                         "&post_logout_redirect_uri=com.example.employeeapp:/idportenlogoutredirect",
                IdPortenCredentials.GetIdPortenFullLogoutUrl("token123", IdPortenEmployeeAppCredentials.ReturnUri));
        }

        /// <summary>
        /// Each row pairs a builder with the path it must put after the municipality; the casts
        /// give the lambdas a delegate type so they can go into object arrays.
        /// </summary>
        public static IEnumerable<object[]> Builders()
        {
            yield return new object[] { (Func<StorageService, string>)(s => AppData.BravitixMobileApi.GetCurrentUserUrl(s)), "User/GetCurrentUserDetails" };
            // GetUrl takes the path constant as an argument, while the other three builders hold
            // their paths themselves.
            yield return new object[] { (Func<StorageService, string>)(s => AppData.BravitixMobileApi.GetUrl(s, AppData.BravitixMobileApiEmployees.GetEmployeeSchoolsList)), "EmployeeSchool/GetAllSchools" };
            yield return new object[] { (Func<StorageService, string>)(s => AppData.BravitixMobileApiEmployees.GetEmployeeGroups(s)), "EmployeeGroups/GetEmployeeGroupsV2" };
            yield return new object[] { (Func<StorageService, string>)(s => AppData.BravitixMobileApiParents.GetAbsenceUrl(s)), "Absence/GetAbsence" };
        }

        [Theory]
        [MemberData(nameof(Builders))]
        public void BuildersJoinThePathToTheStoredMunicipality(Func<StorageService, string> builder, string path)
        {
            _storage.SetStorageValue(AppData.Globals.BravitixAppSelectedMunicipalityName, "oslo");
            Assert.Equal(Root + "oslo/" + path, builder(_storage));
            // Changing the stored name between calls proves that each call reads the root again
            // instead of keeping the first value.
            _storage.SetStorageValue(AppData.Globals.BravitixAppSelectedMunicipalityName, "bergen");
            Assert.Equal(Root + "bergen/" + path, builder(_storage));
        }
    }
}
