/*
 * Shows one employee's timetable for a chosen weekday at a school passed in the arguments. On
 * start it takes the server time, falling back to the device clock, picks the current day, moves a
 * weekend day to a Monday, and loads the timetable for that date. As an IDayPickerListener it
 * reacts to day selections. It requests data again only when the new day has a different week
 * number; otherwise it finds the day in the list already loaded. The list adapter is created once
 * and afterwards only receives a new day to show.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SybeDor.Common.Android.Common;
using SybeDor.Core.Data.Dto.TimeTable;
using SybeDor.Core.Helper;
using SybeDor.Core.Interface;
using SybeDor.Core.Models;
using SybeDor.EmployeeApp.Core.Interfaces;
using SybeDor.EmployeeApp.Core.Model;
using SybeDor.EmployeeApp.Droid.Adapter;
using SybeDor.EmployeeApp.Droid.Interfaces;
using SybeDor.EmployeeApp.Droid.IoC;

namespace SybeDor.EmployeeApp.Droid.Fragments
{
    public class TimeTableFragment : BravitixMobileBaseFragment, IDayPickerListener
    {
        private TextView _tvSchoolName;
        private TextView _tvParticipantName;
        private RecyclerView _lvTimeTableList;
        private TimeTableAdapter _timeTableListAdapter;
        private SchoolViewModel _schoolModel;
        /// <summary>
        /// These are the entries returned by the last GetData call. Each one is matched to the
        /// shown date by its Day value.
        /// </summary>
        private List<TimeTableDto> _timeTable;
        private DateTime _selectedDate;
        /// <summary>
        /// Holds the server time as last fetched. It is also handed to the adapter when the adapter
        /// is first created.
        /// </summary>
        private DateTime _serverDateTime;

        public IEmployeeTimeTableService TimeTableService { get; set; }
        public ISessionService SessionService { get; set; }
        public TimeTableFragment()
        {
            TimeTableService = TinyIocFactory.Resolve<IEmployeeTimeTableService>();
            SessionService = TinyIocFactory.Resolve<ISessionService>();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.view_timetable, container, false);

            InitToolbar(view);

            SetupView(view);

            return view;
        }

        public override async void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);

            await SetData();
        }

        protected override void SetupView(View view)
        {
            base.SetupView(view);

            // The fragment must be created with the SelectedSchool argument, because it is read
            // here without a fallback. The header shows the first and last name joined by a space.
            _schoolModel = JsonConvert.DeserializeObject<SchoolViewModel>(Arguments.GetString(IntentName.SelectedSchool));

            _tvParticipantName = view.FindViewById<TextView>(Resource.Id.tvParticipantName);
            _tvParticipantName.Text = _schoolModel.EmployeeFirstName + " " + _schoolModel.EmployeeLastName;

            _tvSchoolName = view.FindViewById<TextView>(Resource.Id.tvSchoolName);
            _tvSchoolName.Text = _schoolModel.SchoolName;

            _lvTimeTableList = view.FindViewById<RecyclerView>(Resource.Id.listview);
        }

        private async Task SetData()
        {
            // The server time must be fetched first, because the starting day is derived from it.
            await GetServerDateTime();

            _selectedDate = DayPickerHelper.GetCurrentDay(_serverDateTime).Date;

            if (DayPickerHelper.IsWeekend(_selectedDate))
            {
                _selectedDate = DayPickerHelper.GetMonday(_selectedDate, true);
            }

            await GetData(_selectedDate);

            // Days are compared by their date part. When no entry matches, the method receives
            // null.
            UpdateTimeTableForSelectedDay(_timeTable?.FirstOrDefault(x => x.Day == _selectedDate));
        }

        private async Task GetData(DateTime selectedDaySelectedDateTime)
        {
            ToggleProgressBar(true);

            _timeTable = await this.ExecuteWithExceptionHandlingAsync(async () =>
            {
                return await TimeTableService.GetEmployeeTimeTable(_schoolModel.SchoolId, selectedDaySelectedDateTime.Date);
            });

            // A null result is treated as an empty list. Sessions missing a start or an end time
            // are dropped, so a day with three sessions, one of them without an end time, shows
            // two.
            foreach (var timeTable in _timeTable ?? new List<TimeTableDto>())
            {
                timeTable.TimeTableDayModel = timeTable.TimeTableDayModel?
                    .Where(x => x.SessionEndTime != null && x.SessionStartTime != null).ToList();
            }

            ToggleProgressBar(false);
        }

        private async Task GetServerDateTime()
        {
            ToggleProgressBar(true);

            _serverDateTime = await this.ExecuteWithExceptionHandlingAsync(async () =>
            {
                return await SessionService.GetServerDateTime();
            });
            // A default(DateTime) result means no usable server time, so the device's local time
            // is used instead.
            if (_serverDateTime == new DateTime())
            {
                _serverDateTime = DateTime.Now;
            }

            ToggleProgressBar(false);
        }

        public async void OnDaySelected(DayPickerModel selectedDay)
        {
            await GetServerDateTime();

            // This check compares against the previous _selectedDate, so the field is updated only
            // after it. For example, picking Wednesday after Monday of the same week sends no new
            // timetable request.
            if (DateTimeHelper.GetWeekNumber(_selectedDate) != DateTimeHelper.GetWeekNumber(selectedDay.SelectedDateTime.Date))
            {
                await GetData(selectedDay.SelectedDateTime.Date);
            }

            _selectedDate = selectedDay.SelectedDateTime.Date;

            var timeTable = _timeTable?.FirstOrDefault(x => x.Day == _selectedDate);

            UpdateTimeTableForSelectedDay(timeTable);
        }

        private void UpdateTimeTableForSelectedDay(TimeTableDto timeTable)
        {
            // There are three cases. With nothing to show and no adapter yet, the list stays
            // empty. An existing adapter receives the day, which may be null, and redraws.
            // Otherwise the adapter and the layout manager are created once here.
            if (timeTable == null && _timeTableListAdapter == null)
            {
                return;
            }

            if (_timeTableListAdapter != null)
            {
                _timeTableListAdapter.TimeTableForSelectedDay = timeTable;
                _timeTableListAdapter.NotifyDataSetChanged();

                return;
            }

            _timeTableListAdapter = new TimeTableAdapter(Activity, timeTable, _serverDateTime);
            _lvTimeTableList.SetLayoutManager(new LinearLayoutManager(Activity, LinearLayoutManager.Vertical, false));
            _lvTimeTableList.SetAdapter(_timeTableListAdapter);
        }
    }
}
