/*
 * Stand-in for Microsoft.AppCenter, .Analytics and .Crashes: no service to send to, so the
 * started services are noted and each tracked error is written with its properties to stderr.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        public static void Start(string appSecret, params Type[] services)
        {
            Console.Error.WriteLine("[AppCenter] started: " + string.Join(", ", services.Select(s => s.Name)));
        }
    }
}

namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics { }
}

namespace Microsoft.AppCenter.Crashes
{
    public static class Crashes
    {
        public static void TrackError(Exception exception, IDictionary<string, string> properties = null)
        {
            Console.Error.WriteLine($"[AppCenter] error: {exception.GetType().FullName}: {exception.Message}");
            foreach (var property in properties ?? new Dictionary<string, string>())
                Console.Error.WriteLine($"[AppCenter]   {property.Key} = {property.Value}");
        }
    }
}
