/*
 * Stands in for the school's web API and ID-porten: builds the server. One request is served at a
 * time, so the in-memory data needs no further locking. Every /webapi call other than the token
 * endpoint and the municipality lists needs a bearer access token that this server issued and that
 * has not expired (else 401); a call under /webapi/{municipality}/ also needs a token made for that
 * municipality (else 403). ID-porten lives under /idporten-oidc-provider/. Replies are written with
 * Newtonsoft.Json in the shapes of the app's DTOs (property names as the DTOs spell them).
 */
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SchoolApi
{
    public static class Server
    {
        /// <summary>
        /// Builds the server from the arguments (--urls; --tokenLifetimeSeconds N overrides the
        /// lifetime in data.json) and the data.json beside the program. Its Db is one of the app's
        /// services, for a test in the same process to read.
        /// </summary>
        public static WebApplication Build(string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
            var db = Db.Load(Path.Combine(AppContext.BaseDirectory, "data.json"));
            builder.Services.AddSingleton(db);
            var app = builder.Build();
            db.TokenLifetimeSeconds = app.Configuration.GetValue("tokenLifetimeSeconds", db.TokenLifetimeSeconds);
            var gate = new SemaphoreSlim(1);

            app.Use(async (context, next) =>
            {
                await gate.WaitAsync();
                try
                {
                    var segments = (context.Request.Path.Value ?? "").Trim('/').Split('/');
                    if (segments.Length > 2 && segments[0].Equals("webapi", StringComparison.OrdinalIgnoreCase)
                        && !segments[1].Equals("Municipality", StringComparison.OrdinalIgnoreCase))
                    {
                        var access = FindAccess(db, context.Request);
                        if (access == null)
                            throw new Fail(401);
                        if (segments.Length > 3 && !string.Equals(segments[1], access.Municipality, StringComparison.OrdinalIgnoreCase))
                            throw new Fail(403);
                        context.Items[typeof(Access)] = access;
                    }
                    await next();
                }
                catch (Fail fail)
                {
                    context.Response.StatusCode = fail.Status;
                }
                finally
                {
                    gate.Release();
                }
            });

            MapIdPorten(app, db);
            MapToken(app, db);
            MapSession(app, db);
            Api.Map(app, db);
            return app;
        }

        public static IResult Json(object value) => Results.Text(JsonConvert.SerializeObject(value), "application/json");

        public static async Task<JToken> Body(HttpRequest request)
        {
            using var reader = new StreamReader(request.Body);
            try { return JToken.Parse(await reader.ReadToEndAsync()); }
            catch (JsonReaderException) { throw new Fail(400); }
        }

        public static Access Me(HttpContext context) => (Access)context.Items[typeof(Access)];

        private static string Bearer(HttpRequest request)
        {
            var header = request.Headers.Authorization.ToString();
            return header.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) ? header.Substring(7).Trim() : null;
        }

        private static Access FindAccess(Db db, HttpRequest request)
        {
            var token = Bearer(request);
            return token != null && db.AccessTokens.TryGetValue(token, out var access) && access.Expires > DateTime.Now
                   && !access.Grant.Revoked ? access : null;
        }

        /// <summary>The id and secret of a Basic header, checked against a list of clients; null when they don't match.</summary>
        private static Client BasicClient(HttpRequest request, List<Client> clients)
        {
            var header = request.Headers.Authorization.ToString();
            if (!header.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase))
                return null;
            string pair;
            try { pair = Encoding.UTF8.GetString(Convert.FromBase64String(header.Substring(6).Trim())); }
            catch (FormatException) { return null; }
            var colon = pair.IndexOf(':');
            return colon < 0 ? null : clients.FirstOrDefault(c => c.Id == pair.Substring(0, colon) && c.Secret == pair.Substring(colon + 1));
        }

        private static IResult Error(int status, string error) => Results.Json(new { error }, statusCode: status);

        /// <summary>
        /// ID-porten: authorize signs in the device's user at once and sends the code to the
        /// redirect address; token trades the code (once, for the same client and redirect
        /// address); userinfo answers for a live access token; endsession ends the session of the
        /// id token, so its access tokens stop working, and goes back to the app.
        /// </summary>
        private static void MapIdPorten(WebApplication app, Db db)
        {
            const string root = "/idporten-oidc-provider";
            app.MapGet(root + "/authorize", (HttpContext c) =>
            {
                var q = c.Request.Query;
                string clientId = q["client_id"], redirect = q["redirect_uri"];
                if (db.IdPortenClients.All(x => x.Id != clientId) || string.IsNullOrEmpty(redirect))
                    return Error(400, "invalid_client");
                if (q["response_type"] != "code")
                    return Error(400, "unsupported_response_type");
                var person = db.People.FirstOrDefault(p => p.Pid == db.DeviceUser) ?? throw new Fail(500);
                var code = Db.NewToken();
                db.IdPortenCodes[code] = new IdPortenToken
                {
                    Person = person, Session = Db.NewToken(), Client = clientId, RedirectUri = redirect, Expires = DateTime.Now.AddMinutes(5)
                };
                return Results.Redirect($"{redirect}?code={Uri.EscapeDataString(code)}&state={Uri.EscapeDataString(q["state"].ToString())}");
            });

            app.MapPost(root + "/token", async (HttpContext c) =>
            {
                var client = BasicClient(c.Request, db.IdPortenClients);
                var form = await c.Request.ReadFormAsync();
                if (client == null || form["client_id"] != client.Id)
                    return Error(401, "invalid_client");
                if (form["grant_type"] != "authorization_code")
                    return Error(400, "unsupported_grant_type");
                if (!db.IdPortenCodes.Remove(form["code"].ToString(), out var grant) || grant.Expires < DateTime.Now
                    || grant.Client != client.Id || grant.RedirectUri != form["redirect_uri"])
                    return Error(400, "invalid_grant");
                string accessToken = Db.NewToken(), idToken = Db.NewToken();
                grant.Expires = DateTime.Now.AddSeconds(db.TokenLifetimeSeconds);
                db.IdPortenAccess[accessToken] = grant;
                db.IdPortenIdTokens[idToken] = grant;
                return Json(new { access_token = accessToken, id_token = idToken, token_type = "Bearer", expires_in = db.TokenLifetimeSeconds, scope = "openid profile" });
            });

            app.MapGet(root + "/userinfo", (HttpContext c) =>
            {
                var token = IdPortenAccess(db, Bearer(c.Request));
                return token == null ? Error(401, "invalid_token")
                    : Json(new { sub = token.Person.Guid.ToString(), pid = token.Person.Pid, locale = token.Person.Locale });
            });

            app.MapGet(root + "/endsession", (HttpContext c) =>
            {
                var q = c.Request.Query;
                if (!db.IdPortenIdTokens.Remove(q["id_token_hint"].ToString(), out var ended))
                    return Error(400, "invalid_request");
                foreach (var key in db.IdPortenAccess.Where(x => x.Value.Session == ended.Session).Select(x => x.Key).ToList())
                    db.IdPortenAccess.Remove(key);
                string back = q["post_logout_redirect_uri"];
                return string.IsNullOrEmpty(back) ? Results.Text("Logged out") : Results.Redirect(back);
            });
        }

        private static IdPortenToken IdPortenAccess(Db db, string token) =>
            token != null && db.IdPortenAccess.TryGetValue(token, out var t) && t.Expires > DateTime.Now ? t : null;

        /// <summary>
        /// The API's token endpoint. grant_type=idporten trades a live ID-porten access token for an
        /// API grant of that person; grant_type=refresh_token gives a new access token for the
        /// grant, and with a municipality field moves the grant to that municipality when the
        /// person works there (employee clients) or has a child at school there (parent clients),
        /// else 401 access_denied. A bad client is 401, a bad or revoked grant 400.
        /// </summary>
        private static void MapToken(WebApplication app, Db db)
        {
            app.MapPost("/webapi/token", async (HttpContext c) =>
            {
                var client = BasicClient(c.Request, db.Clients);
                var form = await c.Request.ReadFormAsync();
                if (client == null)
                    return Error(401, "invalid_client");
                Grant grant;
                switch (form["grant_type"].ToString())
                {
                    case "idporten":
                        var external = IdPortenAccess(db, form["access_token"]);
                        if (external == null)
                            return Error(400, "invalid_grant");
                        Guid.TryParse(form["session_Id"].ToString(), out var sessionId);
                        grant = new Grant { Refresh = Db.NewToken(), Person = external.Person, App = client.App, SessionId = sessionId };
                        db.Grants[grant.Refresh] = grant;
                        break;
                    case "refresh_token":
                        if (!db.Grants.TryGetValue(form["refresh_token"].ToString(), out grant) || grant.Revoked || grant.App != client.App)
                            return Error(400, "invalid_grant");
                        if (form.ContainsKey("municipality"))
                        {
                            var municipality = db.MunicipalityNamed(form["municipality"]);
                            if (municipality == null)
                                return Error(400, "invalid_request");
                            var id = grant.Person.Id;
                            var allowed = client.App == "employee"
                                ? municipality.EmployeeApp && db.SchoolsIn(municipality.Name).Any(s => s.Employees.Contains(id))
                                : municipality.ParentApp && db.SchoolsIn(municipality.Name).Any(s => db.IsParentIn(s, id));
                            if (!allowed)
                                return Error(401, "access_denied");
                            grant.Municipality = municipality.Name;
                        }
                        break;
                    default:
                        return Error(400, "unsupported_grant_type");
                }
                var access = new Access { Token = Db.NewToken(), Grant = grant, Municipality = grant.Municipality, Expires = DateTime.Now.AddSeconds(db.TokenLifetimeSeconds) };
                db.AccessTokens[access.Token] = access;
                return Json(new { access_token = access.Token, refresh_token = grant.Refresh, token_type = "bearer", expires_in = db.TokenLifetimeSeconds });
            });
        }

        /// <summary>
        /// The calls that need no municipality: the municipality lists (name to number, no token),
        /// and under Session the token check, logout, the session-start note, the server time (as
        /// DateTime ticks) and the newest app version of a kind.
        /// </summary>
        private static void MapSession(WebApplication app, Db db)
        {
            app.MapGet("/webapi/Municipality/GetMunicipalities", () =>
                Json(db.Municipalities.Where(m => m.ParentApp).ToDictionary(m => m.Name, m => m.Number)));
            app.MapGet("/webapi/Municipality/GetMunicipalitiesForEmployeeApp", () =>
                Json(db.Municipalities.Where(m => m.EmployeeApp).ToDictionary(m => m.Name, m => m.Number)));

            app.MapGet("/webapi/Session/CheckIfAuthorized", () => Json(true));

            app.MapPost("/webapi/Session/Logout", async (HttpContext c) =>
            {
                var me = Me(c);
                var body = await Body(c.Request);
                if (!db.Grants.TryGetValue((string)body["RefreshTokenId"] ?? "", out var grant) || grant.Person != me.Grant.Person)
                    throw new Fail(400);
                grant.Revoked = true;
                foreach (var key in db.AccessTokens.Where(x => x.Value.Grant == grant).Select(x => x.Key).ToList())
                    db.AccessTokens.Remove(key);
                me.Grant.Person.DeviceTokens.Remove(((string)body["FirebaseTokenId"])?.Trim() ?? "");
                return Json(true);
            });

            app.MapGet("/webapi/Session/SessionBegins", (HttpContext c) =>
            {
                string type = c.Request.Query["type"];
                if (string.IsNullOrEmpty(type))
                    throw new Fail(400);
                Me(c).Grant.Person.SessionsBegun.Add($"{DateTime.Now:O} {type}");
                return Json(true);
            });

            app.MapGet("/webapi/Session/GetServerDateTime", () => Json(DateTime.Now.Ticks));

            app.MapGet("/webapi/Session/GetAppVersionByType", (HttpContext c) =>
                db.AppVersions.TryGetValue(c.Request.Query["type"].ToString(), out var v) ? Json(new { Item1 = v[0], Item2 = v[1] }) : throw new Fail(400));
        }
    }
}
