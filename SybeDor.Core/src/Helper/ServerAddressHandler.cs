/*
 * Sends each request on to the address given by the setting SYBEDOR_SERVER, when it is set, in
 * place of the school web API's and ID-porten's hosts; the path and query stay. Unset, requests go
 * to the hosts they name. A redirect is not followed: ID-porten's logout redirects to the app's own
 * scheme, which is the app's to handle.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace SybeDor.Core.Helper
{
    public class ServerAddressHandler : DelegatingHandler
    {
        public const string ServerSetting = "SYBEDOR_SERVER";
        private static readonly string[] ReplacedHosts = { "school-api.example", "oidc.difi.no" };

        public ServerAddressHandler() : base(new HttpClientHandler { AllowAutoRedirect = false })
        {
        }

        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            request.RequestUri = Redirect(request.RequestUri);
            return base.SendAsync(request, cancellationToken);
        }

        private static Uri Redirect(Uri uri)
        {
            var server = Environment.GetEnvironmentVariable(ServerSetting);
            if (string.IsNullOrEmpty(server) || uri == null || Array.IndexOf(ReplacedHosts, uri.Host) < 0)
                return uri;
            return new Uri(server.TrimEnd('/') + uri.PathAndQuery);
        }
    }
}
