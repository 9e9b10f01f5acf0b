/*
 * Builds the intent for the information screen without starting it. NewTask with ClearTask drops
 * the existing back stack so that screen becomes the task's only activity, and the NoNetwork type
 * also sets a noNetworkConnection flag.
 */
using Android.App;
using Android.Content;
using SybeDor.Common.Android.Common;
using SybeDor.EmployeeApp.Droid.Activities;

namespace SybeDor.EmployeeApp.Droid.Helper
{
    public static class InformationViewHelper
    {
        public static Intent GetInformationViewIntentByType(Activity activity, enumInformationViewActivityType informationViewActivityType)
        {
            var informationActivity = new Intent(activity, typeof(InformationViewActivity));
            informationActivity.AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask);
            informationActivity.PutExtra(IntentName.InformationActivityType, (int)informationViewActivityType);
            if (informationViewActivityType == enumInformationViewActivityType.NoNetwork)
            {
                informationActivity.PutExtra(IntentName.NoNetworkConnectionActivityOpened, true);
            }

            return informationActivity;
        }
    }
}
