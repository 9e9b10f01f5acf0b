/*
 * The launcher. It opens the screen that ChangeRootViewController picks (the login screen, the
 * PIN screen or the information screen) and finishes, so back never returns to it.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;

namespace SybeDor.EmployeeApp.Droid.Activities
{
    [Activity(MainLauncher = true, ScreenOrientation = ScreenOrientation.Portrait)]
    public class MainActivity : BravitixEmployeeBaseActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            StartActivity(ChangeRootViewController(this, StorageService, AuthenticationService));
            Finish();
        }
    }
}
