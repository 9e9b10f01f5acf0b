/*
 * The employee app's jobs of issue 5, each through the app's own activities on the stand-in device
 * against the school API stand-in: start, sign-in with a new PIN, the PIN at start, the school list,
 * the settings tab, the information screens and the return from the background. The app's language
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
    [Collection("App")]
    public class AppJobTests
    {
        private readonly AppFixture _app;

        public AppJobTests(AppFixture app) => _app = app;

        [Fact]
        public void Start_OpensLoginWithoutTokens_AndThePinScreenWithThem()
        {
            Assert.StartsWith("== LoginActivity", _app.Start(true));

            _app.SignIn();

            Assert.StartsWith("== PassCodeActivity", _app.Start(false));
        }

        [Fact]
        public void SignIn_ChoosesAMunicipality_SignsInThroughIdPorten_AndSetsANewPin()
        {
            var login = _app.Start(true);
            Assert.Contains("\"Bergen\"", login);
            Assert.Contains("\"Tromso\"", login);

            _app.Do("pick login_spinner_municipality 0", "tap login_button");
            Assert.Contains("\"Velg ny PIN-kode\"", _app.Until("== PassCodeActivity"));
            Assert.Contains("\"Bekreft ny PIN-kode\"", _app.Pin("123456"));

            var mismatch = _app.Pin("111111");
            Assert.Contains("\"PIN-kodene er ikke like.\"", mismatch);
            Assert.Contains("\"Velg ny PIN-kode\"", mismatch);

            _app.Pin("123456");
            _app.Pin("123456");
            Assert.StartsWith("== SchoolsActivity", _app.Until("== SchoolsActivity"));
            Assert.Contains("\"Bravitix-AppSelectedMunicipalityName\": \"Bergen\"", _app.Storage());
        }

        [Fact]
        public void PinAtStart_OpensTheSchools_CountsWrongTries_AndTheFifthSignsOut()
        {
            _app.SignIn();
            _app.Start(false);
            Assert.Contains("\"Feil PIN-kode. 4 forsøk igjen.\"", _app.Pin("999999"));
            Assert.StartsWith("== SchoolsActivity", _app.Pin("123456"));

            _app.Start(false);
            _app.Pin("999999");
            _app.Pin("999999");
            _app.Pin("999999");
            Assert.Contains("\"Feil PIN-kode. Dette er siste forsøk.\"", _app.Pin("999999"));
            _app.Pin("999999");

            Assert.StartsWith("== LoginActivity", _app.Until("== LoginActivity"));
            Assert.Contains("\"UserPassCode\": \"\"", _app.Storage());
        }

        [Fact]
        public void SchoolList_ShowsUnreadCounts_AndATapOpensTheTabsForThatSchool()
        {
            // The start data has 5 unread at Fjellheim and 2 at Sjoside.
            var schools = _app.SignIn();
            Assert.Matches("tvSchool TextView \"Fjellheim skole\"\\s+tvMessageCounter TextView \"5\"", schools);
            Assert.Matches("tvSchool TextView \"Sjoside skole\"\\s+tvMessageCounter TextView \"2\"", schools);

            var tabs = _app.Do("tap Sjoside skole");

            Assert.StartsWith("== BottomNavigationActivity \"Meldinger\"", tabs);
            Assert.Contains("navigation BottomNavigationView [0]* Meldinger (2) | [1] Absence | [2] Innstillinger", tabs);
            Assert.Contains("\"SelectedSchool\": \"5a1e0000-0000-4000-8000-000000000002\"", _app.Storage());
        }

        [Fact]
        public async Task Settings_ShowsTheEmployee_ChangesThePin_TurnsOnTheFingerprint_AndLogsOut()
        {
            _app.SignIn();
            var settings = _app.Do("tap Fjellheim skole", "tap Innstillinger");
            Assert.Contains("\"kari.nordmann@fjellheim.example\"", settings);
            Assert.Contains("\"+4791234567\"", settings);

            _app.Do("tap Endre PIN-kode");
            _app.Pin("123456");
            _app.Pin("654321");
            Assert.Contains("\"PIN-koden er endret.\"", _app.Pin("654321"));
            _app.Do("tap OK");
            Assert.Contains("notification_switch Switch [x]", _app.Do("tap notification_switch"));

            _app.Start(false);
            Assert.Contains("\"Fingeravtrykket ble ikke gjenkjent. Prøv igjen.\"", _app.Do("finger wrong"));
            Assert.Contains("\"Feil PIN-kode. 4 forsøk igjen.\"", _app.Pin("123456"));
            Assert.StartsWith("== SchoolsActivity", _app.Do("finger ok"));

            var accessToken = (string)JObject.Parse(_app.Storage())["BravitixAccessToken"];
            var english = _app.Do("tap Fjellheim skole", "tap Innstillinger", "tap Språk", "tap Engelsk");
            Assert.Contains("Toolbar Toolbar \"Settings\"", english);
            Assert.Matches(@"navigation BottomNavigationView \[0\] Messages.*\[3\]\* Settings", english);
            _app.Do("tap btnLogout");
            Assert.StartsWith("== LoginActivity", _app.Until("== LoginActivity"));
            Assert.Contains("\"BravitixAccessToken\": \"\"", _app.Storage());

            // The API session that the app had is ended on the server too.
            using var http = new HttpClient();
            http.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);
            var check = await http.GetAsync(_app.ServerUrl + "/webapi/Session/CheckIfAuthorized");
            Assert.Equal(HttpStatusCode.Unauthorized, check.StatusCode);
        }

        [Fact]
        public void InformationScreens_NoNetwork_ServerFault_AccessDenied_ForceUpdate()
        {
            _app.SignIn();
            _app.Do("network off");
            Assert.Contains("\"Ingen forbindelse\"", _app.Do("home 1"));
            Assert.Contains("\"Ingen forbindelse\"", _app.Do("tap Prøv igjen"));
            _app.Do("network on");
            Assert.StartsWith("== PassCodeActivity", _app.Do("tap Prøv igjen"));

            _app.Reply = (500, "");
            var fault = _app.Start(false);
            _app.Reply = null;
            Assert.StartsWith("== InformationViewActivity", fault);
            Assert.Contains("information_button Button \"Prøv igjen\"", fault);
            Assert.StartsWith("== PassCodeActivity", _app.Do("tap Prøv igjen"));

            _app.Reply = (200, "{\"Item1\":9,\"Item2\":0}");
            Assert.Contains("information_button Button \"Fortsett\"", _app.Pin("123456"));
            Assert.Contains("market://details?id=com.galbemex.vfsmobileemployeeapp", _app.Do("tap Fortsett"));
            _app.Reply = null;
            _app.Do("back");
            Assert.StartsWith("== SchoolsActivity", _app.Do("tap Fortsett"));

            _app.Start(true);
            _app.Do("pick login_spinner_municipality 1", "tap login_button");
            Assert.Contains("\"Du har ikke tilgang som ansatt i Tromso.\"", _app.Until("== InformationViewActivity"));
            _app.Do("tap Logg ut");
            Assert.StartsWith("== LoginActivity", _app.Until("== LoginActivity"));
        }

        [Fact]
        public void BackFromTheBackground_AsksForThePinAfterThirtySeconds()
        {
            _app.SignIn();

            Assert.StartsWith("== SchoolsActivity", _app.Do("home 2"));
            Assert.StartsWith("== PassCodeActivity", _app.Do("home 31"));
        }
    }
}
