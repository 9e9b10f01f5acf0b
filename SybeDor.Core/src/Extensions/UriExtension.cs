/*
 * Appends the parameters as an unencoded query string after trimming a trailing slash. A base
 * ending in items/ with a=1 and b=2 becomes items?a=1&b=2. With no parameters, the address only
 * loses its trailing slash.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SybeDor.Core.Extensions
{
    public static class UriExtension
    {
        public static Uri AddParameters(this Uri value, Dictionary<string, string> parameters)
        {
            var uriString = value.ToString();
            uriString = uriString.TrimEnd('/');
            if (parameters.Any())
                uriString = uriString + '?';

            var parametersString = string.Join("&",
                parameters.Select(x => x.Key + "=" + x.Value));

            return new Uri(uriString + parametersString);
        }
    }
}
