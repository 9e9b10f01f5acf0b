/*
 * Stand-in for Xamarin.Essentials' SecureStorage: keeps the values in a JSON file in the device's
 * data folder (SYBEDOR_DEVICE_DIR, else ./device-data), so they last from one start to the next.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Values are kept as plain, unencrypted JSON here, whereas Essentials on Android encrypts them
    /// with a KeyStore key; a blank key also passes here, where Essentials throws
    /// ArgumentNullException.
    /// </summary>
    public static class SecureStorage
    {
        private static readonly object Lock = new object();

        public static string DataDirectory =>
            Environment.GetEnvironmentVariable("SYBEDOR_DEVICE_DIR") is string dir && dir.Length > 0 ? dir : "device-data";

        private static string FilePath => Path.Combine(DataDirectory, "secure-storage.json");

        public static Task<string> GetAsync(string key)
        {
            lock (Lock)
            {
                return Task.FromResult(Read().TryGetValue(key, out var value) ? value : null);
            }
        }

        public static Task SetAsync(string key, string value)
        {
            if (value == null)
                throw new ArgumentNullException(nameof(value));
            lock (Lock)
            {
                var values = Read();
                values[key] = value;
                Write(values);
            }
            return Task.CompletedTask;
        }

        public static bool Remove(string key)
        {
            lock (Lock)
            {
                var values = Read();
                var removed = values.Remove(key);
                if (removed)
                    Write(values);
                return removed;
            }
        }

        private static Dictionary<string, string> Read() =>
            File.Exists(FilePath)
                ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(FilePath)) ?? new Dictionary<string, string>()
                : new Dictionary<string, string>();

        private static void Write(Dictionary<string, string> values)
        {
            Directory.CreateDirectory(DataDirectory);
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(values, Formatting.Indented));
        }
    }
}
