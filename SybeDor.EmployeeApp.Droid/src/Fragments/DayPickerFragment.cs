/*
 * Shows one week of days in a grid, moves it a week back or forward, and reports the chosen day to
 * listeners. _listOfDays is created once in SetupViews and refilled in place by
 * DayPickerHelper.UpdateListOfDays, so DaysAdapter keeps pointing at the same list. Every
 * selection change goes through UpdateSelectedDay. It leaves one day selected, redraws the grid
 * and updates the week and month labels. It then calls OnDaySelected on the host activity and the
 * parent fragment, whichever of them implement IDayPickerListener.
 */
using System.Collections.Generic;
using System.Linq;
using Android.OS;
using Android.Views;
using Android.Widget;
using SybeDor.Core.Helper;
using SybeDor.Core.Models;
using SybeDor.EmployeeApp.Droid.Adapter;
using SybeDor.EmployeeApp.Droid.Interfaces;
using SybeDor.Translations;
using DayPickerHelper = SybeDor.Core.Helper.DayPickerHelper;

namespace SybeDor.EmployeeApp.Droid.Fragments
{

    public class DayPickerFragment : BravitixMobileBaseFragment
    {
        private TextView _tvWeekNum;
        private TextView _tvMonthYears;
        private GridView _gridOfDays;
        private DaysAdapter _daysAdapter;
        private ImageButton _imgBtnPrevious;
        private ImageButton _imgBtnNext;
        /// <summary>
        /// Holds zero, one or two listeners, depending on which of the activity and parent fragment
        /// implement the interface.
        /// </summary>
        private List<IDayPickerListener> _listeners = new List<IDayPickerListener>();
        /// <summary>
        /// Anchor day of the shown week; the week buttons shift it by seven days.
        /// </summary>
        private System.DateTime _currentWeekDay;
        private List<DayPickerModel> _listOfDays;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.fragment_day_picker, container, false);
            SetupViews(view);
            SetData();
            BindEvents();
            return view;
        }

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);
            // Cleared first so a re-created activity does not leave the old listeners notified
            // twice.
            _listeners.Clear();
            if (Activity is IDayPickerListener activityListener)
            {
                _listeners.Add(activityListener);
            }

            if (ParentFragment is IDayPickerListener listener)
            {
                _listeners.Add(listener);
            }
        }

        private void SetupViews(View view)
        {
            _imgBtnPrevious = view.FindViewById<ImageButton>(Resource.Id.imgBtnPrevious);
            _imgBtnNext = view.FindViewById<ImageButton>(Resource.Id.imgBtnNext);
            _tvWeekNum = view.FindViewById<TextView>(Resource.Id.tvWeekNum);
            _tvMonthYears = view.FindViewById<TextView>(Resource.Id.tvMonthYears);
            _gridOfDays = view.FindViewById<GridView>(Resource.Id.gridOfDays);
            _currentWeekDay = DayPickerHelper.GetCurrentDay();

            UpdateLabelsBySelectedDate(_currentWeekDay);
            // The adapter gets this same list object, which the week buttons later refill rather
            // than replace.
            _listOfDays = DayPickerHelper.CreateListOfDays(_currentWeekDay);
            _daysAdapter = new DaysAdapter(Activity, _listOfDays);
            _gridOfDays.Adapter = _daysAdapter;
            
        }

        private void SetData()
        {
            _currentWeekDay = DayPickerHelper.GetCurrentDay();
            UpdateLabelsBySelectedDate(_currentWeekDay);
        }

        private void BindEvents()
        {
            _imgBtnNext.Click += ImgBtnNextOnClick;
            _imgBtnPrevious.Click += ImgBtnPreviousOnClick;
            _gridOfDays.ItemClick += GridOfDaysOnItemClick;
        }

        private void ImgBtnPreviousOnClick(object sender, System.EventArgs e)
        {
            _currentWeekDay = _currentWeekDay.AddDays(-7);
            SybeDor.Core.Helper.DayPickerHelper.UpdateListOfDays(_currentWeekDay, _listOfDays);
            // Going back selects the last day of the refilled list, going forward the first, and
            // either choice is sent to the listeners.
            var selectedDay = _listOfDays.Last();
            UpdateSelectedDay(selectedDay);
        }

        private void ImgBtnNextOnClick(object sender, System.EventArgs e)
        {
            _currentWeekDay = _currentWeekDay.AddDays(7);
            SybeDor.Core.Helper.DayPickerHelper.UpdateListOfDays(_currentWeekDay, _listOfDays);
            var selectedDay = _listOfDays.First();
            UpdateSelectedDay(selectedDay);
        }

        private void GridOfDaysOnItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            var clickedItem = _listOfDays[e.Position];
            // Tapping the day that is already selected sends no event.
            if (clickedItem.Selected)
            {
                return;
            }
            UpdateSelectedDay(clickedItem);
        }

        private void UpdateLabelsBySelectedDate(System.DateTime selectedDay)
        {
            _tvMonthYears.Text = DayPickerHelper.GetYearMonthLabel(selectedDay);
            _tvWeekNum.Text = DayPickerHelper.GetWeekNumberLabel(AppResources.Common_Week, selectedDay);
        }

        private void UpdateSelectedDay(DayPickerModel clickedItem)
        {
            DeselectDays();
            clickedItem.Selected = true;
            // The models were changed in place, so the grid must be told to redraw or it keeps
            // showing the old selection.
            _daysAdapter.NotifyDataSetChanged();
            UpdateLabelsBySelectedDate(clickedItem.SelectedDateTime);
            _listeners.ForEach(x => x.OnDaySelected(clickedItem)); //Notify all listeners about day selected event.
        }

        private void DeselectDays()
        {
            foreach (var day in _listOfDays)
            {
                day.Selected = false;
            }
        }
    }
}
