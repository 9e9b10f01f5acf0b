/*
 * Test set-up shared by the Core tests: the secure storage stand-in keeps its file in a fresh
 * temporary folder, tests that touch that storage or the thread culture run one at a time in the
 * "Device storage" collection, and UseCulture sets a culture for one test and puts it back.
 */
using System;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using Xunit;

namespace SybeDor.Tests.Core
{
    internal static class DeviceStorage
    {
        public const string Collection = "Device storage";

        [ModuleInitializer]
        internal static void UseTemporaryDeviceFolder()
        {
            var folder = Path.Combine(Path.GetTempPath(), "sybedor-tests-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("SYBEDOR_DEVICE_DIR", folder);
            AppDomain.CurrentDomain.ProcessExit += (s, e) =>
            {
                if (Directory.Exists(folder))
                    Directory.Delete(folder, true);
            };
        }

        public static IDisposable UseCulture(string name)
        {
            var (culture, uiCulture) = (CultureInfo.CurrentCulture, CultureInfo.CurrentUICulture);
            CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = new CultureInfo(name);
            return new Restore(() => (CultureInfo.CurrentCulture, CultureInfo.CurrentUICulture) = (culture, uiCulture));
        }

        private sealed class Restore : IDisposable
        {
            private readonly Action _action;
            public Restore(Action action) => _action = action;
            public void Dispose() => _action();
        }
    }

    [CollectionDefinition(DeviceStorage.Collection, DisableParallelization = true)]
    public class DeviceStorageCollection
    {
    }
}
