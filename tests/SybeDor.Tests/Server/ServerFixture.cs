/*
 * Starts the school API and ID-porten stand-in (stubs/SchoolApi) in this process on a free loopback
 * port for each test of the "Server" collection, points SYBEDOR_SERVER at it and keeps the device's
 * storage in a temp folder (SYBEDOR_DEVICE_DIR). Tokens live a few seconds, so the app's
 * refresh-and-retry runs. SignIn goes the way the app signs in: ID-porten in the login web view,
 * the API token exchange, the municipality, then a school. The collection runs alone, since the
 * storage and the two settings are shared by the whole process. Its test classes derive from this
 * class, so each test has a server of its own, whose data Db gives.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using SybeDor.Core.Helper;
using SybeDor.Core.Security.IdPorten;
using SybeDor.Core.Security.IdPorten.Models;
using SybeDor.Core.Service.AuthenticationService;
using SybeDor.Core.Service.StorageService;
using SybeDor.EmployeeApp.Core.IdPorten;
using Xunit;

namespace SybeDor.Tests.Server
{
    [CollectionDefinition("Server", DisableParallelization = true)]
    public class ServerCollection
    {
    }

    public class ServerFixture : IAsyncLifetime
    {
        public const int TokenLifetimeSeconds = 3;
        public const string DeviceUserPid = "01017012345";
        public static readonly Guid Fjellheim = Guid.Parse("5a1e0000-0000-4000-8000-000000000001");
        public static readonly Guid Sjoside = Guid.Parse("5a1e0000-0000-4000-8000-000000000002");
        public static readonly Guid ClassGroup = Guid.Parse("6a0e0000-0000-4000-8000-000000000001");

        private const string DeviceDirSetting = "SYBEDOR_DEVICE_DIR";
        private WebApplication _server;
        private string _deviceDir, _oldServer, _oldDeviceDir;

        public StorageService Storage { get; } = new StorageService();
        public BravitixMobileClientConnectionEmployeeApp Connection { get; private set; }
        public AuthenticationService Authentication { get; private set; }
        public SchoolApi.Db Db => _server.Services.GetRequiredService<SchoolApi.Db>();

        public async Task InitializeAsync()
        {
            _oldServer = Environment.GetEnvironmentVariable(ServerAddressHandler.ServerSetting);
            _oldDeviceDir = Environment.GetEnvironmentVariable(DeviceDirSetting);
            _deviceDir = Directory.CreateTempSubdirectory("sybedor-server-tests").FullName;
            Environment.SetEnvironmentVariable(DeviceDirSetting, _deviceDir);

            _server = SchoolApi.Server.Build(new[] { "--urls", "http://127.0.0.1:0", "--tokenLifetimeSeconds", TokenLifetimeSeconds.ToString() });
            await _server.StartAsync();
            Environment.SetEnvironmentVariable(ServerAddressHandler.ServerSetting, _server.Urls.First());

            Connection = new BravitixMobileClientConnectionEmployeeApp(Storage, new BravitixMobileHttpClient());
            Authentication = new AuthenticationService(Connection, Storage);
        }

        public async Task DisposeAsync()
        {
            await _server.DisposeAsync();
            Environment.SetEnvironmentVariable(ServerAddressHandler.ServerSetting, _oldServer);
            Environment.SetEnvironmentVariable(DeviceDirSetting, _oldDeviceDir);
            Directory.Delete(_deviceDir, true);
        }

        /// <summary>
        /// Opens a page as the login web view does: a redirect is not followed but handed back, as
        /// the web view hands it to its client.
        /// </summary>
        public static async Task<HttpResponseMessage> WebViewLoad(string url)
        {
            using var http = new HttpClient(new ServerAddressHandler());
            return await http.GetAsync(url);
        }

        /// <summary>ID-porten's sign-in page; gives the address it sends the app back to.</summary>
        public async Task<Uri> Authorize() => (await WebViewLoad(IdPortenCredentials.GetIdPortenFullAuthenticationUrl(
            null, IdPortenEmployeeAppCredentials.ClientId, IdPortenEmployeeAppCredentials.ReturnUri))).Headers.Location;

        /// <summary>Hands a page address to the app's ID-porten client and waits for its last event.</summary>
        public static async Task<(IdPortenAuthenticationCompletedEventArgs Tokens, IdPortenUserInfoRetrievedEventArgs User, IdPortenErrorEventArgs Error)> PageLoading(Uri page)
        {
            IdPortenAuthenticationCompletedEventArgs tokens = null;
            var end = new TaskCompletionSource<EventArgs>();
            var client = new IdPortenOAuth2EmployeeApp(new ServerAddressHandler());
            client.AuthenticationCompleted += (s, e) => tokens = e;
            client.UserInfoRetrieved += (s, e) => end.TrySetResult(e);
            client.Error += (s, e) => end.TrySetResult(e);
            client.OnPageLoading(page);
            var last = await end.Task.WaitAsync(TimeSpan.FromSeconds(30));
            return (tokens, last as IdPortenUserInfoRetrievedEventArgs, last as IdPortenErrorEventArgs);
        }

        public async Task SignIn(Guid? school = null, string municipality = "Bergen")
        {
            var (tokens, _, _) = await PageLoading(await Authorize());
            var login = await Authentication.LoginToBravitixApiServer(tokens.AccessToken, Guid.NewGuid(),
                AppData.BravitixMobileApiEmployees.Secret, AppData.BravitixMobileApiEmployees.ClientId);
            Storage.SetStorageValue(AppData.Globals.BravitixApiAccessTokenName, login.AccessToken);
            Storage.SetStorageValue(AppData.Globals.BravitixApiRefreshTokenName, login.RefreshToken);
            Storage.SetStorageValue(AppData.Globals.IdPortenIdToken, tokens.IdToken);
            Storage.SetStorageValue(AppData.Globals.BravitixAppSelectedMunicipalityName, municipality);
            await Authentication.UpdateAccessTokenAfterMunicipalitySelect(municipality);
            Storage.SetStorageValue(AppData.Globals.SelectedSchoolId, (school ?? Fjellheim).ToString());
        }
    }
}
