/*
 * Lets the user pick message receivers inside one group and hands the choice back as an activity
 * result. OnCreate finds the views, reads the group and any earlier receiver list from JSON intent
 * extras, and hooks the switch and Done button. OnResume then loads members from the group service
 * when no list was passed, binds the expandable list adapter and fills the counters. The adapter
 * and the whole-group switch edit the shared _receivers list in place, and each change runs
 * UpdateNumbers to redraw the list and the totals.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using SybeDor.Common.Android.Common;
using SybeDor.EmployeeApp.Droid.Adapter;
using SybeDor.EmployeeApp.Core.Data.Dto;
using SybeDor.EmployeeApp.Core.Interfaces;
using SybeDor.EmployeeApp.Core.Model;
using SybeDor.Translations;

namespace SybeDor.EmployeeApp.Droid.Activities
{
    [Activity(Label = "GroupReceiversActivity", ScreenOrientation = ScreenOrientation.Portrait)]
    public class GroupReceiversActivity : BravitixEmployeeBaseActivity
    {
        /// <summary>
        /// Group read from the intent as JSON; Done writes SelectedReceiversCount into it before
        /// sending it back.
        /// </summary>
        GroupSelectionViewModel _selectedGroup;
        TextView _headerGroupName;
        TextView _headerInfoTxtView;
        /// <summary>
        /// Top-level receivers, each with its own Parents list. It stays null until SetData finds a
        /// passed list or GetGroupMembers loads one or falls back to an empty list.
        /// </summary>
        List<GroupReceiverViewModel> _receivers;
        ExpandableListView _receiversListView;
        TextView _pupilCountTxtView;
        TextView _totalReceiversCountTxtView;
        Switch _wholeGroupSwitch;
        TextView _wholeGroupTxtView;
        GroupReceiversAdapter _adapter;
        Button _btnDone;

        public IEmployeeGroupService EmployeeGroupService { get; set; }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_group_receivers);

            InitToolbar(null, true);
            SetupViews();
            // SetData writes into header views, so it must run after SetupViews; handlers are
            // attached only once the data is in place.
            SetData();
            BindEvents();
        }

        private void BindEvents()
        {
            _wholeGroupSwitch.CheckedChange += WholeGroupSwitchOnClick;
            _btnDone.Click += BtnDoneOnClick;
        }

        private void BtnDoneOnClick(object sender, EventArgs e)
        {
            // Counts selected parents across all receivers, plus selected receivers that have no
            // parents. A receiver with parents counts only through its parents. Example: one
            // receiver with two parents, one of them selected, plus two selected parentless
            // receivers gives 1 + 2 = 3.
            var totalReceivers = _receivers.SelectMany(x => x.Parents).Count(x => x.IsSelected) + _receivers.Count(x => !x.Parents.Any() && x.IsSelected);
            // With nothing selected the tap does nothing and the activity stays open.
            if (totalReceivers == 0)
            {
                return;
            }

            _selectedGroup.SelectedReceiversCount = totalReceivers;
            Intent intent = new Intent(this, typeof(NewGroupMessageActivity));
            intent.AddFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
            // The full receiver list, selections included, goes back so that a later visit can
            // restore it through SetData.
            intent.PutExtra(IntentName.SelectedGroup, JsonConvert.SerializeObject(_selectedGroup));
            intent.PutExtra(IntentName.SelectedReceivers, JsonConvert.SerializeObject(_receivers));

            // The group count is passed on only when the launching intent carried one; it is
            // parsed to an int and serialized again.
            var intentExtras = Intent.Extras.GetString(IntentName.GroupsCount);
            if (!string.IsNullOrEmpty(intentExtras))
            {
                var groupsCount = JsonConvert.DeserializeObject<int>(intentExtras);
                intent.PutExtra(IntentName.GroupsCount, JsonConvert.SerializeObject(groupsCount));
            }

            // The intent is delivered as the result, not started. Because GroupSelectionActivity
            // sets ForwardResult, the result reaches the activity that started that one.
            SetResult(Result.Ok, intent);
            Finish();
        }

        private void WholeGroupSwitchOnClick(object sender, EventArgs e)
        {
            // The switch state is copied to every parent and to every receiver whose role is not
            // Pupil; receivers with role Pupil keep their own flag.
            var isChecked = ((Switch)sender).Checked;
            foreach (var parent in _receivers.SelectMany(x => x.Parents))
            {
                parent.IsSelected = isChecked;
            }

            foreach (var pupil in _receivers.Where(x => x.MemberRole != enumGroupMemberRole.Pupil))
            {
                pupil.IsSelected = isChecked;
            }

            UpdateNumbers();
        }

        private void SetData()
        {
            // An empty or missing receivers extra leaves _receivers null, so OnResume fetches the
            // members from the service.
            _selectedGroup = JsonConvert.DeserializeObject<GroupSelectionViewModel>(Intent.Extras.GetString(IntentName.SelectedGroup));

            var intentExtras = Intent.Extras.GetString(IntentName.SelectedReceivers);
            if (!string.IsNullOrEmpty(intentExtras))
            {
                _receivers = JsonConvert.DeserializeObject<List<GroupReceiverViewModel>>(intentExtras);
            }

            _headerGroupName.Text = _selectedGroup.GroupName;
            _headerInfoTxtView.Text = AppResources.Common_ChooseReceivers;
            _wholeGroupTxtView.Text = AppResources.Common_WholeGroup.ToUpper();
            _btnDone.Text = AppResources.Common_Done;
        }

        protected override async void OnResume()
        {
            base.OnResume();
            // Touch is blocked and the progress bar shown while members load; both are undone once
            // the counts are written.
            Window?.AddFlags(WindowManagerFlags.NotTouchable);
            _progressBar.Visibility = ViewStates.Visible;
            await GetGroupMembers();
            // Total is selected parents plus selected receivers whose role is not Pupil; for
            // example, 4 selected parents and 1 such receiver show 5. Unlike
            // SetTotalReceiversCount, this text is not upper-cased.
            var totalParents = _receivers.SelectMany(x => x.Parents).Count(x => x.IsSelected);
            var totalPupils = _receivers.Count(x => x.IsSelected && x.MemberRole != enumGroupMemberRole.Pupil);
            _totalReceiversCountTxtView.Text = string.Format(AppResources.NewMessage_TotalReceivers, totalPupils + totalParents);
            // The pupil count shows only when every receiver has role Pupil, which also holds for
            // an empty list; otherwise the text is cleared.
            _pupilCountTxtView.Text = _receivers.All(x => x.MemberRole == enumGroupMemberRole.Pupil) ? string.Format(AppResources.NewMessage_Pupils, _receivers.Count).ToUpper() : "";
            _progressBar.Visibility = ViewStates.Gone;
            Window?.ClearFlags(WindowManagerFlags.NotTouchable);
        }

        /// <summary>
        /// Fetches only when no list came in the intent, so a returned selection survives each
        /// resume. A null service result leaves an empty list. A new adapter is built on each call,
        /// with UpdateNumbers as its change callback.
        /// </summary>
        async System.Threading.Tasks.Task GetGroupMembers()
        {
            if (_receivers is null)
            {
                var result = await ExecuteWithExceptionHandlingAsync(() => EmployeeGroupService.GetGroupMembersForGroupMessage(_selectedGroup.GroupId));
                if (result is not null)
                {
                    _receivers = GroupReceiverViewModel.MapToViewModels(result);
                }
            }

            _receivers ??= new List<GroupReceiverViewModel>();
            _adapter = new GroupReceiversAdapter(this, _receivers, this.UpdateNumbers);
            _receiversListView.SetAdapter(_adapter);
            SetWholeGroupSwitchValue();
        }

        private void SetupViews()
        {
            _progressBar = FindViewById<LinearLayout>(Resource.Id.group_receivers_layout_progressbar);
            _headerGroupName = FindViewById<TextView>(Resource.Id.textView_headerGroupName);
            _headerInfoTxtView = FindViewById<TextView>(Resource.Id.textView_headerText);
            _receiversListView = FindViewById<ExpandableListView>(Resource.Id.group_receivers_listview);
            _pupilCountTxtView = FindViewById<TextView>(Resource.Id.textView_totalPupils);
            _totalReceiversCountTxtView = FindViewById<TextView>(Resource.Id.textView_totalReceivers);
            _wholeGroupSwitch = FindViewById<Switch>(Resource.Id.wholeGroupSwitch);
            _wholeGroupTxtView = FindViewById<TextView>(Resource.Id.textView_wholeGroup);
            _btnDone = FindViewById<Button>(Resource.Id.button_done);
        }

        /// <summary>
        /// Recounts the total as in OnResume, but upper-cased. The handler is detached while the
        /// switch is set, so reflecting the current selection does not fire WholeGroupSwitchOnClick
        /// and overwrite every item.
        /// </summary>
        private void SetTotalReceiversCount()
        {
            var totalParents = _receivers.SelectMany(x => x.Parents).Count(x => x.IsSelected);
            var totalPupils = _receivers.Count(x => x.IsSelected && x.MemberRole != enumGroupMemberRole.Pupil);
            _totalReceiversCountTxtView.Text = string.Format(AppResources.NewMessage_TotalReceivers, totalPupils + totalParents).ToUpper();
            _wholeGroupSwitch.CheckedChange -= WholeGroupSwitchOnClick;
            SetWholeGroupSwitchValue();
            _wholeGroupSwitch.CheckedChange += WholeGroupSwitchOnClick;
        }

        private void SetWholeGroupSwitchValue()
        {
            // The switch is on only when every parent and every receiver whose role is not Pupil
            // is selected. All is true on an empty set, so a group with neither kind shows the
            // switch on.
            var allparentsSelected = _receivers.SelectMany(x => x.Parents).All(x => x.IsSelected);
            var allPupilsSelected = _receivers.Where(x => x.MemberRole != enumGroupMemberRole.Pupil).All(x => x.IsSelected);
            _wholeGroupSwitch.Checked = allparentsSelected && allPupilsSelected;
        }

        /// <summary>
        /// Passed to the adapter as its change callback and also called by the switch handler: it
        /// redraws the list, then recomputes the totals and the switch.
        /// </summary>
        private void UpdateNumbers()
        {
            _adapter.NotifyDataSetChanged();
            SetTotalReceiversCount();
        }
    }
}
