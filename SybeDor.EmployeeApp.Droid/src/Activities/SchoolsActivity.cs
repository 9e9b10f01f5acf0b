/*
 * The school list, with each school's unread messages, notifications and group messages added up.
 * It is loaded on every resume, so the counts follow what was read. A tap stores the school as the
 * selected one and opens the main tabs for it and the signed-in employee.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;
using SybeDor.Common.Android.Common;
using SybeDor.Core.Data.AppData;
using SybeDor.EmployeeApp.Core.Interfaces;
using SybeDor.EmployeeApp.Core.Model;
using SybeDor.EmployeeApp.Droid.Adapter;
using SybeDor.Translations;

namespace SybeDor.EmployeeApp.Droid.Activities
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class SchoolsActivity : BravitixEmployeeBaseActivity
    {
        public ISchoolService SchoolService { get; set; }

        ListView _schoolsListView;
        List<SchoolModel> _schools;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.activity_schools);
            InitToolbar(AppResources.Common_Organizations);
            _schoolsListView = FindViewById<ListView>(Resource.Id.schools_listview);
            _schoolsListView.ItemClick += SchoolsListViewOnItemClick;
            // _progressBar is a field of the base activity; it is looked up here because OnCreate
            // runs before OnResume, which shows and hides it on every load.
            _progressBar = FindViewById<LinearLayout>(Resource.Id.schools_layout_progressbar);
        }

        protected override async void OnResume()
        {
            base.OnResume();

            _progressBar.Visibility = ViewStates.Visible;
            // A null result leaves the adapter from the previous resume in place, so the counts on
            // screen stay as they were.
            var schools = await ExecuteWithExceptionHandlingAsync(() => SchoolService.GetSchools());
            _progressBar.Visibility = ViewStates.Gone;
            if (schools == null)
                return;

            _schools = schools;
            // A fresh adapter on each resume replaces the old one, and _schools is swapped in the
            // same step, so a tap's position always indexes the list the adapter shows.
            _schoolsListView.Adapter = new SchoolListAdapter(this, _schools);
        }

        async void SchoolsListViewOnItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            var school = _schools[e.Position];
            // The school id is stored before the user is fetched, so it stays selected even when
            // the lookup gives null and no screen opens.
            StorageService.SetStorageValue(Globals.SelectedSchoolId, school.Id.ToString());

            var employee = await ExecuteWithExceptionHandlingAsync(() => MobileUserService.GetCurrentUser());
            if (employee == null)
                return;

            var intent = new Intent(this, typeof(BottomNavigationActivity));
            // The school and the employee travel together as one JSON string, since PutExtra takes
            // strings, not these model objects.
            intent.PutExtra(IntentName.SelectedSchool, JsonConvert.SerializeObject(new SchoolViewModel(school, employee)));
            StartActivity(intent);
        }
    }
}
