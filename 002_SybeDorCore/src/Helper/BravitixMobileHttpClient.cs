/*
 * An HttpClient whose requests time out after one minute instead of the default 100 seconds.
 */
using System;
using System.Net.Http;

namespace SybeDor.Core.Helper
{
    public class BravitixMobileHttpClient : HttpClient
    {
        public BravitixMobileHttpClient()
        {
            Timeout = TimeSpan.FromMinutes(1);
        }
    }
}
