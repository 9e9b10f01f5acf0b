/*
 * Lists the pupils of one group for one date and lets an employee open or register their absence.
 * The school and group arrive as JSON fragment arguments. Each load asks IEmployeeAbsenceService
 * for the group's members on _selectedDate, sorts them by last then first name, and splits them
 * into four lists, one per tab. The RecyclerView switches between a plain list adapter and a
 * selection adapter that hold the same list. Selection mode swaps the activity's bottom navigation
 * for a mark-as-absent bar. Opening a row or marking several pupils starts another activity, and
 * an Ok result, like a day chosen in the day picker, reloads the data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Google.Android.Material.BottomNavigation;
using Google.Android.Material.Tabs;
using Newtonsoft.Json;
using SybeDor.Common.Android.Common;
using SybeDor.Core.Helper;
using SybeDor.Core.Models;
using SybeDor.EmployeeApp.Core.Data.Dto;
using SybeDor.EmployeeApp.Core.Enums;
using SybeDor.EmployeeApp.Core.Interfaces;
using SybeDor.EmployeeApp.Core.Model;
using SybeDor.EmployeeApp.Droid.Activities;
using SybeDor.EmployeeApp.Droid.Adapter;
using SybeDor.EmployeeApp.Droid.Interfaces;
using SybeDor.EmployeeApp.Droid.IoC;
using SybeDor.Translations;

namespace SybeDor.EmployeeApp.Droid.Fragments
{
    /// <summary>
    /// Implements IDayPickerListener so a day picker nested in this fragment can report the chosen
    /// day through OnDaySelected.
    /// </summary>
    public class AbsenceGroupFragment : BravitixMobileBaseFragment, IDayPickerListener
    {
        /// <summary>
        /// Both are read once in SetData from the fragment arguments; _selectedGroup supplies the
        /// GroupId for every service call.
        /// </summary>
        private SchoolViewModel _employeeInfo;
        private GroupSelectionViewModel _selectedGroup;
        private TextView _headerEmployeeNameTxtView;
        private TextView _headerInfoTxtView;
        private TabLayout _tabLayout;
        private TextView _enableSelect;
        private TextView _cancelSelect;
        private RecyclerView _recyclerView;
        private AbsencePupilsListAdapter _listAdapter;
        private AbsencePupilsSelectListAdapter _selectListAdapter;
        private Button _markAsAbsentButton;
        private LinearLayout _progressBar;
        private BottomNavigationView _bottomNavigation;
        /// <summary>
        /// Holds the mark-as-absent button; it is visible only in selection mode, where it takes
        /// the place of _bottomNavigation.
        /// </summary>
        private FrameLayout _bottomBar;
        private TabLayout.Tab _allTab;
        private TabLayout.Tab _dayAbsenceTab;
        private TabLayout.Tab _timeAbsenceTab;
        private TabLayout.Tab _presentTab;
        private readonly IEmployeeAbsenceService _employeeAbsenceService;
        /// <summary>
        /// These are four separate lists, each with its own AbsencePupilViewModel instances, and
        /// they are rebuilt on every load: everyone, then pupils with Day, Hour or no absence.
        /// </summary>
        private List<AbsencePupilViewModel> _all = new List<AbsencePupilViewModel>();
        private List<AbsencePupilViewModel> _dayAbsence = new List<AbsencePupilViewModel>();
        private List<AbsencePupilViewModel> _timeAbsence = new List<AbsencePupilViewModel>();
        private List<AbsencePupilViewModel> _present = new List<AbsencePupilViewModel>();
        /// <summary>
        /// Sent to the service and passed to the started activities; it starts as the helper's
        /// current day and changes only in OnDaySelected.
        /// </summary>
        private DateTime _selectedDate = DayPickerHelper.GetCurrentDay();

        public AbsenceGroupFragment()
        {
            // Resolved from the container at construction, so the service must be registered
            // before the fragment is created.
            _employeeAbsenceService = TinyIocFactory.Resolve<IEmployeeAbsenceService>();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.fragment_absence_group, container, false);

            base.OnCreate(savedInstanceState);
            
            InitToolbar(view);
            // SetupViews must run first: it finds the widgets and creates the adapters that
            // SetupTabs, SetData and BindEvents all use.
            SetupViews(view);
            SetupTabs();
            SetData();
            BindEvents();

            return view;
        }

        public override async void OnResume()
        {
            _progressBar.Visibility = ViewStates.Visible;
            base.OnResume();
            // Loads on every resume, not only on creation, so returning to the fragment shows
            // current absences.
            await GetAbsenceGroupMembers();
            // GetAbsenceGroupMembers points both adapters at _all, so the list of the selected tab
            // has to be put back afterwards.
            SetDataBySelectedTab((int)_tabLayout.GetTabAt(_tabLayout.SelectedTabPosition).Tag);
            _progressBar.Visibility = ViewStates.Gone;
        }

        public override async void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // Any Ok result triggers the reload whatever the request code; both launchers in this
            // class use code 0.
            if (resultCode != (int)Result.Ok)
            {
                return;
            }
            
            await GetAbsenceGroupMembers();
            SetDataBySelectedTab((int)_tabLayout.GetTabAt(_tabLayout.SelectedTabPosition).Tag);
            // Leaves selection mode so the reloaded list starts with nothing ticked.
            CancelSelect();
        }

        private void SetData()
        {
            // Both keys must be present as JSON; a missing school only blanks the name, but a
            // missing group leaves _selectedGroup null and GroupName below throws.
            _employeeInfo = JsonConvert.DeserializeObject<SchoolViewModel>(Arguments.GetString(IntentName.SelectedSchool));
            _selectedGroup =
                JsonConvert.DeserializeObject<GroupSelectionViewModel>(Arguments.GetString(IntentName.SelectedGroup));

            _headerEmployeeNameTxtView.Text = $"{_employeeInfo?.EmployeeFirstName} {_employeeInfo?.EmployeeLastName}";
            _headerInfoTxtView.Text = _selectedGroup.GroupName;

            _enableSelect.Text = AppResources.Common_Select;
            _cancelSelect.Text = AppResources.Common_Cancel;
            _markAsAbsentButton.Text = AppResources.Absence_MarkAsAbsent;
        }
        
        private void SetupViews(View view)
        {
            _progressBar = view.FindViewById<LinearLayout>(Resource.Id.coordinator_spinner);
            _headerEmployeeNameTxtView = view.FindViewById<TextView>(Resource.Id.headerEmployeeName);
            _headerInfoTxtView = view.FindViewById<TextView>(Resource.Id.headerInfo);
            _tabLayout = view.FindViewById<TabLayout>(Resource.Id.absenceStatusTabLayout);
            _enableSelect = view.FindViewById<TextView>(Resource.Id.enableSelect);
            _cancelSelect = view.FindViewById<TextView>(Resource.Id.cancelSelect);
            _markAsAbsentButton = view.FindViewById<Button>(Resource.Id.markAsAbsentButton);
            // The bottom navigation belongs to the hosting activity, not to this fragment's view,
            // so it is looked up on Activity.
            _bottomNavigation = Activity.FindViewById<BottomNavigationView>(Resource.Id.navigation);
            _bottomBar = view.FindViewById<FrameLayout>(Resource.Id.bottomBar);
            _bottomBar.Visibility = ViewStates.Gone;

            _recyclerView = view.FindViewById<RecyclerView>(Resource.Id.absencePupilsListRecyclerView);
            _recyclerView.HasFixedSize = true;
            _recyclerView.SetLayoutManager(new LinearLayoutManager(Activity));
            _listAdapter = new AbsencePupilsListAdapter();
            _selectListAdapter = new AbsencePupilsSelectListAdapter();
            _recyclerView.SetAdapter(_listAdapter);
        }

        private void SetupTabs()
        {
            // Each tab's tag holds its AbsenceTabs id, which is read back as an int to pick the
            // list to show.
            _tabLayout.AddTab(_allTab = _tabLayout.NewTab().SetTag(AbsenceTabs.AllTabId));
            _tabLayout.AddTab(_dayAbsenceTab = _tabLayout.NewTab().SetTag(AbsenceTabs.DayTabId));
            _tabLayout.AddTab(_timeAbsenceTab = _tabLayout.NewTab().SetTag(AbsenceTabs.HourTabId));
            _tabLayout.AddTab(_presentTab = _tabLayout.NewTab().SetTag(AbsenceTabs.PresentTabId));

            // Counts are left off until the first load, while the lists are still empty.
            UpdateTabsText(false);
        }

        private void UpdateTabsText(bool includeNumbers)
        {
            // With includeNumbers true and 5 pupils in _all, the All tab shows its label followed
            // by (5); with false it shows the label only.
            _allTab.SetText(AppResources.Common_All + " " + (includeNumbers ? $" ({_all.Count})" : ""));
            _dayAbsenceTab.SetText(AppResources.Common_Day + " " + (includeNumbers ? $" ({_dayAbsence.Count})" : ""));
            _timeAbsenceTab.SetText(AppResources.Common_Hour + " " + (includeNumbers ? $" ({_timeAbsence.Count})" : ""));
            _presentTab.SetText(AppResources.Common_Present + " " + (includeNumbers ? $" ({_present.Count})" : ""));
        }
        
        private void BindEvents()
        {
            _enableSelect.Click += OnClickEnableSelect;
            _cancelSelect.Click += (s, a) => CancelSelect();
            _tabLayout.TabSelected += OnTabSelected;
            // Row taps are wired only on the plain adapter; in selection mode a tap goes to the
            // selection adapter instead.
            _listAdapter.OnClickRowHandler = OnClickRow;
            _markAsAbsentButton.Click += OnClickMarkAsAbsent;
        }

        private void OnTabSelected(object sender, TabLayout.TabSelectedEventArgs e)
        {
            // Selection is dropped on a tab change, so ticked pupils never carry over into a
            // different list.
            CancelSelect();
            SetDataBySelectedTab((int)e.Tab.Tag);
        }

        private void SetDataBySelectedTab(int tag)
        {
            switch (tag)
            {
                case AbsenceTabs.DayTabId:
                    SetPupilsListToAdapters(_dayAbsence);
                    break;
                case AbsenceTabs.HourTabId:
                    SetPupilsListToAdapters(_timeAbsence);
                    break;
                case AbsenceTabs.PresentTabId:
                    SetPupilsListToAdapters(_present);
                    break;
                // Any unknown tag falls back to the full list.
                case AbsenceTabs.AllTabId: default:
                    SetPupilsListToAdapters(_all);
                    break;
            }
        }

        private void SetPupilsListToAdapters(List<AbsencePupilViewModel> pupils)
        {
            // Both adapters get the same list object, so IsSelected flags set through the
            // selection adapter are the ones CancelSelect and OnClickMarkAsAbsent see.
            _listAdapter.Pupils = pupils;
            _selectListAdapter.Pupils = pupils;
        }
        
        private void OnClickEnableSelect(object sender, EventArgs e)
        {
            _recyclerView.SetAdapter(_selectListAdapter);
            _enableSelect.Visibility = ViewStates.Gone;
            _cancelSelect.Visibility = ViewStates.Visible;
            _bottomNavigation.Visibility = ViewStates.Gone;
            _bottomBar.Visibility = ViewStates.Visible;
        }

        public async void OnDaySelected(DayPickerModel selectedDay)
        {
            // Leaves selection mode first, because the ticked pupils belong to the previous date.
            CancelSelect();
            _selectedDate = selectedDay.SelectedDateTime.Date;
            await GetAbsenceGroupMembers();
            SetDataBySelectedTab((int)_tabLayout.GetTabAt(_tabLayout.SelectedTabPosition).Tag);
        }

        private async Task GetAbsenceGroupMembers()
        {
            ProgressBarVisibility(true);
            // The service call is awaited once; the ordered query is then enumerated for each list
            // below, so every list keeps the last-name, first-name order.
            var pupils = (await _employeeAbsenceService.GetAbsenceGroupMembers(_selectedGroup.GroupId, _selectedDate))
                .OrderBy(x => x.LastName)
                .ThenBy(x => x.FirstName);
            
            _all = pupils.Select(x => new AbsencePupilViewModel(x)).ToList();
            // Each filter builds new view models, so a pupil in _dayAbsence is a different object
            // from the same pupil in _all.
            _dayAbsence = pupils.Where(x => x.AbsenceType == Core.Enums.enumAbsenceType.Day).Select(x => new AbsencePupilViewModel(x)).ToList();
            _timeAbsence = pupils.Where(x => x.AbsenceType == Core.Enums.enumAbsenceType.Hour).Select(x => new AbsencePupilViewModel(x)).ToList();
            _present = pupils.Where(x => x.AbsenceType == Core.Enums.enumAbsenceType.None).Select(x => new AbsencePupilViewModel(x)).ToList();
            // Resets both adapters to _all; every caller then runs SetDataBySelectedTab to show
            // the active tab's list.
            _listAdapter.Pupils = _all;
            _selectListAdapter.Pupils = _all;
            UpdateTabsText(true);
            ProgressBarVisibility(false);
        }

        private void ProgressBarVisibility(bool showProgressBar)
        {
            if (showProgressBar)
            {
                // NotTouchable blocks all input to the window until the else branch clears it;
                // with no activity or window, both steps do nothing.
                Activity?.Window?.AddFlags(WindowManagerFlags.NotTouchable);
                _progressBar.Visibility = ViewStates.Visible;
            }
            else
            {
                _progressBar.Visibility = ViewStates.Gone;
                Activity?.Window?.ClearFlags(WindowManagerFlags.NotTouchable);
            }
        }
        
        private void CancelSelect()
        {
            _recyclerView.SetAdapter(_listAdapter);
            _cancelSelect.Visibility = ViewStates.Gone;
            _enableSelect.Visibility = ViewStates.Visible;
            _bottomNavigation.Visibility = ViewStates.Visible;
            _bottomBar.Visibility = ViewStates.Gone;
            // Clears flags through the list the selection adapter also holds, so the next
            // selection starts empty.
            _listAdapter.Pupils.ForEach(x => x.IsSelected = false);
        }
        
        private void OnClickRow(AbsencePupilViewModel pupil)
        {
            // Pupils with no absence go to registration; pupils absent by day or hour go to
            // editing.
            var intentClassType =
                pupil.AbsenceType == Core.Enums.enumAbsenceType.None ? typeof(AbsenceRegistrationActivity) : typeof(AbsenceEditActivity);

            var intent = new Intent(Activity, intentClassType);
            // The pupil is wrapped in a one-item list so the single and multi paths use the same
            // SelectedPupils format.
            intent.PutExtra(IntentName.SelectedPupils, JsonConvert.SerializeObject(new List<AbsencePupilViewModel>(){pupil}));
            intent.PutExtra(IntentName.SelectedDay, JsonConvert.SerializeObject(_selectedDate));
            intent.AddFlags(ActivityFlags.ClearTop);
            StartActivityForResult(intent, 0);
        }

        private void OnClickMarkAsAbsent(object sender, EventArgs e)
        {
            var intent = new Intent(Activity, typeof(AbsenceMultiRegistrationActivity));
            // Reads flags only from the active tab's list held by the selection adapter.
            var pupilsSelected = _selectListAdapter.Pupils.Where(x => x.IsSelected == true).ToList();

            // With no pupil ticked, the button does nothing and no activity starts.
            if (!pupilsSelected.Any())
            {
                return;
            }
                
            intent.PutExtra(IntentName.SelectedPupils, JsonConvert.SerializeObject(pupilsSelected));
            intent.PutExtra(IntentName.SelectedDay, JsonConvert.SerializeObject(_selectedDate));
            intent.AddFlags(ActivityFlags.ClearTop);
            StartActivityForResult(intent, 0);
        }
    }
}
