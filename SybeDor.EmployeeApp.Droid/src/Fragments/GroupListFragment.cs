/*
 * The employee's groups at the selected school (EmployeeGroupService.GetEmployeeGroups), less those
 * whose ids the selectedGroupsIds argument holds. A tap hands the group and the number of the
 * employee's groups to the activity's IOnGroupSelectedListener: the absence tab then shows the
 * group's pupils, the new group message its receivers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.OS;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;
using SybeDor.Common.Android.Common;
using SybeDor.EmployeeApp.Core.Interfaces;
using SybeDor.EmployeeApp.Core.Model;
using SybeDor.EmployeeApp.Droid.Adapter;
using SybeDor.EmployeeApp.Droid.Interfaces;
using SybeDor.EmployeeApp.Droid.IoC;
using SybeDor.Translations;

namespace SybeDor.EmployeeApp.Droid.Fragments
{
    public class GroupListFragment : BravitixMobileBaseFragment
    {
        private ListView _groupsListView;
        private List<GroupSelectionViewModel> _groups = new List<GroupSelectionViewModel>();
        /// <summary>
        /// Number of groups the service returned, counted before the leave-out filter: with 5
        /// groups and 2 of their ids in selectedGroupsIds, the list shows 3 rows but 5 is passed on
        /// a tap.
        /// </summary>
        private int _groupsCount;

        public IEmployeeGroupService EmployeeGroupService { get; set; }

        public GroupListFragment()
        {
            // Android recreates fragments through the parameterless constructor, so the service
            // comes from the TinyIoC container here rather than from a constructor argument.
            EmployeeGroupService = TinyIocFactory.Resolve<IEmployeeGroupService>();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.fragment_group_list, container, false);

            InitToolbar(view, true, AppResources.Common_ChooseGroup);
            SetupView(view);

            _groupsListView = view.FindViewById<ListView>(Resource.Id.groupsListView);
            _groupsListView.ItemClick += OnGroupClick;

            return view;
        }

        /// <summary>
        /// Loading waits for OnActivityCreated, which follows OnCreateView, so _groupsListView is
        /// already set when the adapter is assigned.
        /// </summary>
        public override async void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);

            ToggleProgressBar(true);
            var groups = await ExecuteWithExceptionHandlingAsync(() => EmployeeGroupService.GetEmployeeGroups());
            ToggleProgressBar(false);

            if (groups == null)
            {
                // On null no adapter is set, and _groups stays the empty list it started with.
                return;
            }

            var selectedGroupsIds = Arguments?.GetString(IntentName.SelectedGroupsIds);
            // Arguments may be null, and a missing key also gives null; in either case no group is
            // left out.
            var leaveOut = selectedGroupsIds == null ? new List<Guid>() : JsonConvert.DeserializeObject<List<Guid>>(selectedGroupsIds);

            _groupsCount = groups.Count;
            _groups = GroupSelectionViewModel.MapToViewModels(groups).Where(x => !leaveOut.Contains(x.GroupId)).ToList();
            _groupsListView.Adapter = new GroupsListAdapter(Activity, _groups);
        }

        /// <summary>
        /// The host is reached only through IOnGroupSelectedListener, so a tap does nothing if the
        /// activity does not implement it. _groups[e.Position] matches the row because the adapter
        /// was built from this same filtered list.
        /// </summary>
        private void OnGroupClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            (Activity as IOnGroupSelectedListener)?.OnGroupSelected(_groups[e.Position], _groupsCount);
        }
    }
}
