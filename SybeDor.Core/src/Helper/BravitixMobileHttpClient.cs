/*
 * An HttpClient whose requests time out after one minute instead of the default 100 seconds. It
 * sends through ServerAddressHandler, which follows the setting SYBEDOR_SERVER.
 */
using System;
using System.Net.Http;

namespace SybeDor.Core.Helper
{
    public class BravitixMobileHttpClient : HttpClient
    {
        public BravitixMobileHttpClient() : base(new ServerAddressHandler())
        {
            Timeout = TimeSpan.FromMinutes(1);
        }
    }
}
