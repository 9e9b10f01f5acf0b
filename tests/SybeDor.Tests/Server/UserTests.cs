/*
 * Jobs 4 and 5 against the server: the user's calls and the server time.
 */
using System;
using System.Threading.Tasks;
using SybeDor.Core.Enums;
using SybeDor.Core.Service;
using SybeDor.Core.Service.UserService;
using SybeDor.EmployeeApp.Core.Services;
using Xunit;

namespace SybeDor.Tests.Server
{
    [Collection("Server")]
    public class UserTests
    {
        private readonly ServerFixture _f;

        public UserTests(ServerFixture fixture) => _f = fixture;

        [Fact]
        public async Task UserCallsAnswerForTheSignedInEmployee()
        {
            await _f.SignIn();
            var users = new UserService(_f.Connection, _f.Storage);

            var me = await users.GetCurrentUser();

            Assert.Equal(("Kari", "Nordmann", Guid.Parse("9e000000-0000-4000-8000-000000000001")), (me.FirstName, me.LastName, me.Id));
            Assert.True(await users.UpdateLoginInfo(AppData.Globals.Android, enumAppType.EmployeeApp));
            Assert.True(await users.UpdateLoginInfo(AppData.Globals.Android, enumAppType.ParentApp));
            Assert.True(await users.UpdateEmployeeDeviceToken("employee-device"));
            Assert.True(await users.UpdateParentDeviceToken("parent-device"));
            Assert.False(await users.GetParentAccess()); // she has no child at school in Bergen
            Assert.True((await users.GetUserSettings(10)).IsConsentsAvailable);
            Assert.True(await users.UserSessionBegins(AppData.Globals.EmployeeAndroid));
            Assert.Equal(Tuple.Create(1, 0), await users.GetMobileAppVersion(enumMobileAppVersion.EmployeeAndroid));
            Assert.True((await users.GetEmployeeMenuSettings()).IsTimeTableAvailable);
            _f.Storage.SetStorageValue(AppData.Globals.SelectedSchoolId, ServerFixture.Sjoside.ToString());
            Assert.False((await users.GetEmployeeMenuSettings()).IsTimeTableAvailable);
        }

        [Fact]
        public async Task ServerTimeIsNow()
        {
            await _f.SignIn();

            var session = await new SessionService(_f.Connection).GetServerDateTime();
            var school = await new SchoolService(_f.Connection, _f.Storage).GetServerDateTime();

            Assert.InRange(session, DateTime.Now.AddMinutes(-1), DateTime.Now);
            Assert.InRange(school, session, DateTime.Now);
        }
    }
}
