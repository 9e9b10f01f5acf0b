/*
 * Runs the registration flow for several pupils at once, using its own layout set before
 * base.OnCreate, and labels the selection as the group text followed by the pupil count, e.g.
 * "(3)".
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using SybeDor.Translations;

namespace SybeDor.EmployeeApp.Droid.Activities
{
    [Activity(WindowSoftInputMode = Android.Views.SoftInput.AdjustPan,
        ScreenOrientation = ScreenOrientation.Portrait)]
    public class AbsenceMultiRegistrationActivity : AbsenceRegistrationActivity
    {
        protected override string SelectedPupilText => string.Format("{0} ({1})", AppResources.Common_Group, Pupils.Count);

        protected override void OnCreate(Bundle savedInstanceState)
        {
            SetContentView(Resource.Layout.EmployeeAbsenceMultiRegistrationLayout);
            base.OnCreate(savedInstanceState);
        }
    }
}
