/*
 * The employee app's jobs of issue 5, each through the app's own activities on the stand-in device
 * against the school API stand-in: start, sign-in with a new PIN, the PIN at start, the school list,
 * the settings tab, the information screens, a sign-in again after a logout and the return from the
 * background. The app's language
 * is Norwegian until changed, so the screens are checked in Norwegian.
 */
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Xunit;

namespace SybeDor.Tests.App
{
    /// <summary>
    /// Each test starts the app either as a new install or again on its kept data, then checks
    /// screens and stored values in Norwegian. The fixture gives each test a fresh server and
    /// device folder.
    /// </summary>
    [Collection("App")]
    public class AppJobTests : AppFixture
    {
        [Fact]
        public void StartOpensLoginWithoutTokensAndThePinScreenWithThem()
        {
            // A wiped device has no tokens, so start opens the login screen. After SignIn, the
            // kept tokens lead to the PIN screen instead.
            Assert.StartsWith("== LoginActivity", Start(true));

            SignIn();

            Assert.StartsWith("== PassCodeActivity", Start(false));
        }

        [Fact]
        public void SignInChoosesAMunicipalitySignsInThroughIdPortenAndSetsANewPin()
        {
            var login = Start(true);
            Assert.Contains("\"Bergen\"", login);
            Assert.Contains("\"Tromso\"", login);

            // A link of another scheme on the sign-in page, and a dropped token exchange, leave the app on that page.
            Reply = ("authorize", 302, "sms:12345678");
            // The authorize request is redirected to a link of another scheme, which must not take
            // the app off the sign-in page.
            Assert.StartsWith("== IdPortenWebViewActivity", Do("tap login_button"));
            // Status 0 drops the connection during the token exchange.
            Reply = ("idporten-oidc-provider/token", 0, "");
            Assert.StartsWith("== IdPortenWebViewActivity", Do("back", "tap login_button"));
            Reply = null;
            Do("back");

            Do("pick login_spinner_municipality 0", "tap login_button");
            // The first PIN entry chooses the PIN and the second confirms it.
            Assert.Contains("\"Velg ny PIN-kode\"", Until("== PassCodeActivity"));
            Assert.Contains("\"Bekreft ny PIN-kode\"", Pin("123456"));

            // A confirmation that differs shows the mismatch and starts over at choosing.
            var mismatch = Pin("111111");
            Assert.Contains("\"PIN-kodene er ikke like.\"", mismatch);
            Assert.Contains("\"Velg ny PIN-kode\"", mismatch);

            Pin("123456");
            Pin("123456");
            Assert.StartsWith("== SchoolsActivity", Until("== SchoolsActivity"));
            // The municipality picked at index 0 is the one stored.
            Assert.Contains("\"Bravitix-AppSelectedMunicipalityName\": \"Bergen\"", Storage());
        }

        [Fact]
        public void PinAtStartOpensTheSchoolsCountsWrongTriesAndTheFifthSignsOut()
        {
            SignIn();
            Start(false);
            // One wrong PIN at start leaves four tries, so there are five in all.
            Assert.Contains("\"Feil PIN-kode. 4 forsøk igjen.\"", Pin("999999"));
            Assert.StartsWith("== SchoolsActivity", Pin("123456"));

            // A new start counts from five again. The fourth wrong entry warns that it is the
            // last, and the fifth signs out.
            Start(false);
            Pin("999999");
            Pin("999999");
            Pin("999999");
            Assert.Contains("\"Feil PIN-kode. Dette er siste forsøk.\"", Pin("999999"));
            Pin("999999");

            // Sign-out ends on a background thread, hence Until. The stored PIN is then empty.
            Assert.StartsWith("== LoginActivity", Until("== LoginActivity"));
            Assert.Contains("\"UserPassCode\": \"\"", Storage());
        }

        [Fact]
        public void SchoolListShowsUnreadCountsAndATapOpensTheTabsForThatSchool()
        {
            // The start data has 5 unread at Fjellheim and 2 at Sjoside.
            var schools = SignIn();
            // Each school's name is directly followed by its unread count.
            Assert.Matches("tvSchool TextView \"Fjellheim skole\"\\s+tvMessageCounter TextView \"5\"", schools);
            Assert.Matches("tvSchool TextView \"Sjoside skole\"\\s+tvMessageCounter TextView \"2\"", schools);

            var tabs = Do("tap Sjoside skole");

            // Tapping a school opens its tabs on messages, marked selected and labelled with that
            // school's unread count, and stores the school's id.
            Assert.StartsWith("== BottomNavigationActivity \"Meldinger\"", tabs);
            Assert.Contains("navigation BottomNavigationView [0]* Meldinger (2) | [1] Absence | [2] Innstillinger", tabs);
            Assert.Contains("\"SelectedSchool\": \"5a1e0000-0000-4000-8000-000000000002\"", Storage());
        }

        [Fact]
        public async Task SettingsShowsTheEmployeeChangesThePinTurnsOnTheFingerprintAndLogsOut()
        {
            SignIn();
            var settings = Do("tap Fjellheim skole", "tap Innstillinger");
            Assert.Contains("\"kari.nordmann@fjellheim.example\"", settings);
            Assert.Contains("\"+4791234567\"", settings);

            Do("tap Endre PIN-kode");
            Pin("123456");
            // The current PIN, then the new PIN, then the new one again.
            Pin("654321");
            Assert.Contains("\"PIN-koden er endret.\"", Pin("654321"));
            Do("tap OK");
            // The switch turns the fingerprint on, so the next start accepts a finger as well as
            // the PIN.
            Assert.Contains("notification_switch Switch [x]", Do("tap notification_switch"));

            Start(false);
            Assert.Contains("\"Fingeravtrykket ble ikke gjenkjent. Prøv igjen.\"", Do("finger wrong"));
            // The old PIN is now wrong and costs a try.
            Assert.Contains("\"Feil PIN-kode. 4 forsøk igjen.\"", Pin("123456"));
            Assert.StartsWith("== SchoolsActivity", Do("finger ok"));

            // The token is read before logout, which empties it in storage, so the server check
            // below can still use it.
            var accessToken = (string)JObject.Parse(Storage())["BravitixAccessToken"];
            var english = Do("tap Fjellheim skole", "tap Innstillinger", "tap Språk", "tap Engelsk");
            Assert.Contains("Toolbar Toolbar \"Settings\"", english);
            // Changing the language renames the toolbar and the bar items at once, with settings
            // still selected.
            Assert.Matches(@"navigation BottomNavigationView \[0\] Messages.*\[2\] Timetable \| \[3\]\* Settings", english);
            Do("tap btnLogout");
            Assert.StartsWith("== LoginActivity", Until("== LoginActivity"));
            Assert.Contains("\"BravitixAccessToken\": \"\"", Storage());

            // The API session that the app had is ended on the server too.
            using var http = new HttpClient();
            http.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);
            var check = await http.GetAsync(ServerUrl + "/webapi/Session/CheckIfAuthorized");
            Assert.Equal(HttpStatusCode.Unauthorized, check.StatusCode);
        }

        [Fact]
        public void InformationScreensNoNetworkServerFaultAccessDeniedForceUpdate()
        {
            SignIn();
            Do("network off");
            // With the network off, coming back from the background shows the no-connection
            // screen, and trying again stays there until the network returns.
            Assert.Contains("\"Ingen forbindelse\"", Do("home 1"));
            Assert.Contains("\"Ingen forbindelse\"", Do("tap Prøv igjen"));
            Do("network on");
            Assert.StartsWith("== PassCodeActivity", Do("tap Prøv igjen"));

            // Every path holds the empty text, so every request fails. The reply is cleared once
            // the start screen has been reached.
            Reply = ("", 500, "");
            var fault = Start(false);
            Reply = null;
            Assert.StartsWith("== InformationViewActivity", fault);
            Assert.Contains("information_button Button \"Prøv igjen\"", fault);
            Assert.StartsWith("== PassCodeActivity", Do("tap Prøv igjen"));

            // Version 0.5 on the server is older than the app's 1.0; 9.0 is newer.
            Reply = ("GetAppVersionByType", 200, "{\"Item1\":0,\"Item2\":5}");
            // An older server version lets the PIN lead to the school list.
            Assert.StartsWith("== SchoolsActivity", Pin("123456"));
            Reply = ("GetAppVersionByType", 200, "{\"Item1\":9,\"Item2\":0}");
            Start(false);
            // A newer server version stops on an information screen whose button opens the store
            // page. With the older version set again, coming back and continuing reaches the
            // schools.
            Assert.Contains("information_button Button \"Fortsett\"", Pin("123456"));
            Assert.Contains("market://details?id=com.galbemex.vfsmobileemployeeapp", Do("tap Fortsett"));
            Reply = ("GetAppVersionByType", 200, "{\"Item1\":0,\"Item2\":5}");
            Do("back");
            Assert.StartsWith("== SchoolsActivity", Do("tap Fortsett"));

            Start(true);
            Do("pick login_spinner_municipality 1", "tap login_button");
            // The second municipality refuses this employee, and logging out from that screen
            // returns to login.
            Assert.Contains("\"Du har ikke tilgang som ansatt i Tromso.\"", Until("== InformationViewActivity"));
            Do("tap Logg ut");
            Assert.StartsWith("== LoginActivity", Until("== LoginActivity"));
        }

        [Fact]
        public void SignInAgainAfterALogoutAndBackFromTheLoginScreenLeavesTheApp()
        {
            SignIn();
            Do("tap Fjellheim skole", "tap Innstillinger", "tap btnLogout");
            Until("== LoginActivity");
            Do("tap login_button");
            Until("== PassCodeActivity");
            // After a logout, one entry of the old PIN reaches the schools, so the PIN is kept and
            // not set anew.
            Assert.StartsWith("== SchoolsActivity", Pin("123456"));

            Do("tap Fjellheim skole", "tap Innstillinger", "tap btnLogout");
            Until("== LoginActivity");
            // Back from the login screen closes the app rather than returning to earlier screens.
            Assert.StartsWith("== (no activity: the app is closed)", Do("back"));
        }

        [Fact]
        public void BackFromTheBackgroundAsksForThePinAfterThirtySeconds()
        {
            SignIn();

            // Reading home's number as seconds away, as the test's name implies, 2 returns to the
            // same screen while 31 asks for the PIN.
            Assert.StartsWith("== SchoolsActivity", Do("home 2"));
            Assert.StartsWith("== PassCodeActivity", Do("home 31"));
        }
    }
}
