/*
 * Fills the TinyIoC container at startup: first the service bindings, then every concrete activity
 * type in the app assembly that derives directly from BravitixEmployeeBaseActivity. The attachment
 * service implementation depends on the Android version. The HTTP client is kept as one instance
 * per application lifetime through a custom lifetime provider. Register must run before anything
 * calls TinyIocFactory.Resolve.
 */
using System.Reflection;
using Android.App;
using Android.OS;
using TinyIoC;
using SybeDor.Common.Android.Interfaces;
using SybeDor.Common.Android.Services;
using SybeDor.Core.Helper;
using SybeDor.Core.Interface;
using SybeDor.Core.Service;
using SybeDor.Core.Service.AuthenticationService;
using SybeDor.Core.Service.StorageService;
using SybeDor.Core.Service.UserService;
using SybeDor.EmployeeApp.Core.Interfaces;
using SybeDor.EmployeeApp.Core.Services;
using SybeDor.EmployeeApp.Droid.Activities;
using SybeDor.EmployeeApp.Droid.Security;

namespace SybeDor.EmployeeApp.Droid.IoC
{
    [Application]
    public static class ComponentRegistration
    {
        public static void Register(object mainInstance)
        {
            RegisterServices();
            RegisterActivities(mainInstance);
        }

        private static void RegisterServices()
        {
            TinyIocFactory.RegisterBinding<IUserService, UserService>();
            TinyIocFactory.RegisterBinding<IBravitixMobileClientConnection, BravitixMobileClientConnectionEmployeeApp>();
            TinyIocFactory.RegisterBinding<IMunicipalityService, MunicipalityService>();
            TinyIocFactory.RegisterBinding<IIdPortenAuthenticator, IdPortenAuthenticator>();
            TinyIocFactory.RegisterBinding<IAuthenticationService, AuthenticationService>();
            TinyIocFactory.RegisterBinding<IStorageService, StorageService>();
            TinyIocFactory.RegisterBinding<ISchoolService, SchoolService>();
            TinyIocFactory.RegisterBinding<IEmployeeMessageService, EmployeeMessageService>();
            TinyIocFactory.RegisterBinding<IEmployeeGroupService, EmployeeGroupService>();
            TinyIocFactory.RegisterBinding<IEmployeeAbsenceService, EmployeeAbsenceService>();
            TinyIocFactory.RegisterBinding<ISessionService, SessionService>();
            TinyIocFactory.RegisterBinding<IEmployeeTimeTableService, EmployeeTimeTableService>();
            TinyIocFactory.RegisterBinding<IFileService, FileService>();
            TinyIocFactory.RegisterBinding<IConversationService, ConversationService>();

            // API level 29 is Android 10; devices from that level on get AttachmentServiceApi29.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.Q)
            {
                TinyIocFactory.RegisterBinding<IAttachmentService, AttachmentServiceApi29>();
            }
            else
            {
                TinyIocFactory.RegisterBinding<IAttachmentService, AttachmentService>();
            }

            // The client is first registered as a singleton, then its lifetime is handed to the
            // provider, which keeps the one instance in LocalContext. The string is the message
            // TinyIoC reports if the registration cannot take a custom lifetime.
            TinyIoCContainer.RegisterOptions.ToCustomLifetimeManager(
                TinyIocFactory.RegisterBinding(typeof(BravitixMobileHttpClient)).AsSingleton(),
                new BravitixMobileApplicationLifetimeProvider<BravitixMobileHttpClient>(),
                "Allows only one instance per application lifetime");
        }

        private static void RegisterActivities(object mainInstance)
        {
            // mainInstance only selects the assembly; passing the application object means its own
            // assembly is scanned.
            var types = mainInstance.GetType().Assembly.DefinedTypes;

            foreach (var type in types)
            {
                if (type.IsAbstract)
                {
                    continue;
                }

                // Only direct subclasses match, so an activity that derives from another subclass
                // is not registered. Abstract types are skipped because they cannot be built.
                if (type.BaseType == typeof(BravitixEmployeeBaseActivity))
                {
                    TinyIocFactory.RegisterBinding(type);
                }
            }
        }
    }
}
