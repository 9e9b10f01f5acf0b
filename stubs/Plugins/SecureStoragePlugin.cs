/*
 * Stand-in for Plugin.SecureStorage's Android setting: which store the values go to. The device
 * keeps them in its data folder whichever is chosen (see Xamarin.Essentials.SecureStorage).
 */
namespace Plugin.SecureStorage
{
    public enum StorageTypes { SharedPreferences = 0, AndroidKeyStore = 1, PasswordProtectedFile = 2 }

    public static class SecureStorageImplementation
    {
        public static StorageTypes StorageType { get; set; } = StorageTypes.PasswordProtectedFile;
    }
}
