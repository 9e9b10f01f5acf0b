/*
 * Hosts a group list fragment and, once the fragment reports a chosen group, moves on to
 * GroupReceiversActivity. The fragment's arguments are copied from the launching intent.
 */
using Android.Content;
using Android.OS;
using AndroidX.AppCompat.App;
using Newtonsoft.Json;
using SybeDor.Common.Android.Common;
using SybeDor.EmployeeApp.Core.Model;
using SybeDor.EmployeeApp.Droid.Fragments;
using SybeDor.EmployeeApp.Droid.Interfaces;
using SybeDor.Translations;

namespace SybeDor.EmployeeApp.Droid.Activities
{
    [Android.App.Activity(Label = "GroupSelectionActivity", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class GroupSelectionActivity : BravitixEmployeeBaseActivity, IOnGroupSelectedListener
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_group_info);

            SetFragment<GroupListFragment>(Resource.Id.container, GetArgsBundle());
        }

        /// <summary>
        /// The participant extra is passed on under the SelectedSchool key; the selected group ids
        /// keep their own key.
        /// </summary>
        private Bundle GetArgsBundle()
        {
            var args = new Bundle();
            args.PutString(IntentName.SelectedSchool, Intent.Extras.GetString(IntentName.SelectedParticipant));
            args.PutString(IntentName.SelectedGroupsIds, Intent.Extras.GetString(IntentName.SelectedGroupsIds));
            return args;
        }

        /// <summary>
        /// Called by the fragment through IOnGroupSelectedListener. ForwardResult makes
        /// GroupReceiversActivity return its result to this activity's caller, which is why this
        /// activity can finish right after starting it. The group and its count travel as JSON
        /// strings.
        /// </summary>
        public void OnGroupSelected(GroupSelectionViewModel selectedGroup, int groupsCount)
        {
            var intent = new Intent(this, typeof(GroupReceiversActivity));
            intent.AddFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
            intent.AddFlags(ActivityFlags.ForwardResult);
            intent.PutExtra(IntentName.SelectedGroup, JsonConvert.SerializeObject(selectedGroup));
            intent.PutExtra(IntentName.GroupsCount, JsonConvert.SerializeObject(groupsCount));
            this.StartActivity(intent);
            this.Finish();
        }
    }
}
