/*
 * Jobs 4 and 5 against the server: the user's calls and the server time.
 */
using System;
using System.Threading.Tasks;
using Newtonsoft.Json;
using SybeDor.Core.Enums;
using SybeDor.Core.Service;
using SybeDor.Core.Service.UserService;
using SybeDor.EmployeeApp.Core.Services;
using Xunit;

namespace SybeDor.Tests.Server
{
    [Collection("Server")]
    public class UserTests : ServerFixture
    {
        [Fact]
        public async Task UserCallsAnswerForTheSignedInEmployee()
        {
            await SignIn();
            var users = new UserService(Connection, Storage);

            var me = await users.GetCurrentUser();
            // Db.Person reads the server's own record, so the updates below can be checked there
            // directly.
            var kari = Db.Person(1);
            Storage.SetStorageValue(AppData.Globals.LoginType, "pin");
            await users.UpdateLoginInfo(AppData.Globals.Android, enumAppType.EmployeeApp);
            await users.UpdateLoginInfo(AppData.Globals.Ios, enumAppType.ParentApp);
            await users.UpdateEmployeeDeviceToken("employee-device");
            await users.UpdateParentDeviceToken("parent-device");
            await users.UserSessionBegins(AppData.Globals.EmployeeAndroid);

            Assert.Equal(("Kari", "Nordmann", Guid.Parse("9e000000-0000-4000-8000-000000000001")), (me.FirstName, me.LastName, me.Id));
            // The record is compared as serialized JSON, so the property order and the letter case
            // matter.
            Assert.Equal("{\"employee\":{\"OsType\":\"Android\",\"LoginType\":\"pin\",\"UseLoginType\":true}," +
                         "\"parent\":{\"OsType\":\"iOS\",\"LoginType\":\"pin\",\"UseLoginType\":true}}", JsonConvert.SerializeObject(kari.LoginInfo));
            Assert.Equal(new[] { "employee-device", "parent-device" }, kari.DeviceTokens);
            // Each entry that SessionsBegun records ends with the label of the app that began the
            // session.
            Assert.EndsWith(" Employee Android", Assert.Single(kari.SessionsBegun));
            Assert.False(await users.GetParentAccess()); // she has no child at school in Bergen
            // Adding employee 1 to pupil 10's parents in the server data gives the same user
            // parent access on the next call.
            Db.Person(10).Parents.Add(1); // now Emma's parent too
            Assert.True(await users.GetParentAccess());
            Assert.True((await users.GetUserSettings(10)).IsConsentsAvailable);
            Assert.Equal(Tuple.Create(1, 0), await users.GetMobileAppVersion(enumMobileAppVersion.EmployeeAndroid));
            Assert.True((await users.GetEmployeeMenuSettings()).IsTimeTableAvailable);
            // Switching the stored school changes the menu settings, and the timetable is expected
            // to be off at the second school.
            Storage.SetStorageValue(AppData.Globals.SelectedSchoolId, ServerFixture.Sjoside.ToString());
            Assert.False((await users.GetEmployeeMenuSettings()).IsTimeTableAvailable);
        }

        [Fact]
        public async Task ServerTimeIsNow()
        {
            await SignIn();

            var session = await new SessionService(Connection).GetServerDateTime();
            var school = await new SchoolService(Connection, Storage).GetServerDateTime();

            // The range runs from one minute before now up to now, which works because the server
            // shares this process's clock.
            Assert.InRange(session, DateTime.Now.AddMinutes(-1), DateTime.Now);
            // The school call comes second, so its time must be no earlier than the session's.
            Assert.InRange(school, session, DateTime.Now);
        }
    }
}
