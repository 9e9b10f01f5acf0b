/*
 * Starts the app process: it selects Android Keystore-backed secure storage, starts App Center
 * analytics and crash reporting, and registers services and activities in the container. It then
 * creates the ID-Porten authenticator, stores it where activities can reach it, and applies the
 * saved app language. OnTrimMemory later records when the UI went to the background, using the
 * storage service that OnCreate registered, so it relies on OnCreate having run first.
 */
namespace SybeDor.EmployeeApp.Droid
{
    using System;
    using Android.App;
    using Android.Content;
    using IoC;
    using Plugin.SecureStorage;
    using Microsoft.AppCenter;
    using Microsoft.AppCenter.Analytics;
    using Microsoft.AppCenter.Crashes;
    using Security;
    using SybeDor.Core.Data.AppData;
    using SybeDor.Core.Helper;
    using SybeDor.Core.Interface;
    using SybeDor.EmployeeApp.Core.IdPorten;

    [Application]
    public class BravitixEmployeeDroidApplication : Application
    {
        public BravitixEmployeeDroidApplication(IntPtr handle, Android.Runtime.JniHandleOwnership ownerShip)
            : base(handle, ownerShip)
        {
        }

        public override void OnTrimMemory(TrimMemory level)
        {
            base.OnTrimMemory(level);

            // UiHidden fires when the app's UI is no longer visible. The time is saved as a
            // current-culture string, so any reader must parse it with the same culture.
            if (level == TrimMemory.UiHidden || level == TrimMemory.Complete)
            {
                var storageService = TinyIocFactory.Resolve<IStorageService>();

                storageService.SetStorageValue(Globals.EnteredToBackgroundTimeAndroid, DateTime.Now.ToString(System.Globalization.CultureInfo.CurrentCulture));
            }
        }

        /// <summary>
        /// Called when app is starting
        /// </summary>
        public override void OnCreate()
        {
            // Set before anything touches secure storage, because later steps resolve the storage
            // service.
            SecureStorageImplementation.StorageType = StorageTypes.AndroidKeyStore;

            base.OnCreate();

            AppCenter.Start(
                "<appcenter-app-secret>",
                typeof(Analytics),
                typeof(Crashes));

            ComponentRegistration.Register(this);

            // Get the authenticator
            var authenticator = TinyIocFactory.Resolve<IIdPortenAuthenticator>().GetAuthenticator();

            // Set the authenticator in a static class which is accessible fronm all activities
            AuthenticatorState.Authenticator = (IdPortenOAuth2EmployeeApp)authenticator;

            var storageService = TinyIocFactory.Resolve<IStorageService>();
            LanguageHelper.SetAppLanguage(storageService);
        }
    }
}
