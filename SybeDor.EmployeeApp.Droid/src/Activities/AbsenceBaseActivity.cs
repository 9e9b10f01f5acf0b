/*
 * Base activity for recording a pupil's absence on one chosen day. OnCreate finds the views and
 * reads the day from the intent. Each OnResume fetches the server time and the first pupil's
 * absence information, then builds pickers for documentation, absence type (hour or day) and
 * sessions, plus a spinner of absence codes. Picker fragments report clicks through the
 * IPickerListener callbacks, which update state and the hour-only controls and then call the
 * subclass's UpdateControlsVisibility. Most handlers read CurrentAbsenceState and
 * PupilInformation, which are set only once LoadData has run for a non-empty Pupils list.
 * Subclasses store the documentation and code choices and pass send outcomes to HandleSendResult.
 */
using Android.OS;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SybeDor.Common.Android.Common;
using SybeDor.Core.Enums;
using SybeDor.EmployeeApp.Core.Data.Dto;
using SybeDor.EmployeeApp.Core.Enums;
using SybeDor.EmployeeApp.Core.Helpers;
using SybeDor.EmployeeApp.Core.Interfaces;
using SybeDor.EmployeeApp.Core.Model;
using SybeDor.EmployeeApp.Droid.Adapter;
using SybeDor.EmployeeApp.Droid.Enums;
using SybeDor.EmployeeApp.Droid.Fragments;
using SybeDor.EmployeeApp.Droid.Interfaces;
using SybeDor.EmployeeApp.Droid.Models;
using SybeDor.Common.Android.Helper;
using AppResources = SybeDor.Translations.AppResources;
using CoreEnums = SybeDor.EmployeeApp.Core.Enums;
using SybeDor.Core.Interface;
using Android.Content;
using Newtonsoft.Json;
using Android.App;

namespace SybeDor.EmployeeApp.Droid.Activities
{
    public abstract class AbsenceBaseActivity : BravitixEmployeeBaseActivity, IPickerListener
    {
        /// <summary>
        /// Only the first entry is used to load absence information; with an empty list LoadData
        /// stops before any state is built.
        /// </summary>
        protected List<AbsencePupilViewModel> Pupils = new List<AbsencePupilViewModel>();
        protected TextView SelectedPupilsData;
        protected TextView SelectedDateText;
        protected SeekBar MinutesSlider;
        protected LinearLayout SessionLayout;
        protected LinearLayout MinutesAbsentLayout;
        protected TextView MinutesAbsentNumber;
        protected Spinner AbsenceCodeSpinner;
        protected EditText AbsenceComment;
        protected Button SendAbsence;

        protected abstract CoreEnums.enumAbsenceDocumentation AbsenceDocumentation { get; set; }
        protected abstract AbsenceCodeDto AbsenceCode { get; set; }
        protected List<SessionPickerItemViewModel> SelectedSessions { get; set; } = new List<SessionPickerItemViewModel>();
        protected Models.AbsenceViewModel CurrentAbsenceState { get; set; }
        /// <summary>
        /// Rounds slider progress to the nearest multiple of 5 by adding 2.5, dividing and
        /// truncating: progress 17 gives 19.5 / 5 = 3.9, truncated to 3, so 15 minutes; progress 18
        /// gives 4.1, so 20.
        /// </summary>
        protected int Minutes => (int)((MinutesSlider.Progress + 2.5) / 5) * 5;
        private DateTime _date;

        /// <summary>
        /// The setter keeps the date label in sync, so SelectedDateText must already be found
        /// before the first assignment.
        /// </summary>
        protected DateTime SelectedDate
        {
            get => _date;
            set
            {
                _date = value;
                SelectedDateText.Text = value.ToShortDateString();
            }
        }

        protected PupilAbsenceInformationDto PupilInformation;
        protected DateTime ServerDateTime;

        /// <summary>
        /// Keeps the codes whose CodeType matches the current absence type: Hour maps to the hour
        /// code type, anything else to the day type. It yields null when the information or its
        /// codes are missing, which callers treat as no codes through ?.Any() == true.
        /// </summary>
        private IQueryable<AbsenceCodeDto> AbsenceCodesOfSelectedType => PupilInformation?.AbsenceCodes?.Where(x => x.CodeType == (CurrentAbsenceState.AbsenceType == CoreEnums.enumAbsenceType.Hour ? (int)enumAbsenceCodeType.Hour : (int)enumAbsenceCodeType.Day)).AsQueryable();

        public IEmployeeAbsenceService EmployeeAbsenceService { get; set; }
        public ISessionService SessionService { get; set; }

        /// <summary>
        /// Views are found before BindData because setting SelectedDate writes to SelectedDateText;
        /// events are hooked last, once the spinner exists.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            InitToolbar(null, true);
            SetupViews();
            BindData();
            BindEvents();
        }

        /// <summary>
        /// Runs on every return to the foreground, so server time, pupil information, pickers and
        /// spinner are rebuilt each time.
        /// </summary>
        protected override async void OnResume()
        {
            base.OnResume();
            await LoadData();
        }

        protected abstract void UpdateControlsVisibility();

        protected async Task LoadData()
        {
            _progressBar.Visibility = Android.Views.ViewStates.Visible;
            ServerDateTime = await this.ExecuteWithExceptionHandlingAsync(() => SessionService.GetServerDateTime());

            // A default DateTime from the call is taken as no answer, and the device clock is used
            // instead.
            if (ServerDateTime == default)
            {
                ServerDateTime = DateTime.Now;
            }

            var pupil = Pupils.FirstOrDefault();

            if (pupil == null)
                return;

            // Information is requested for the first pupil only and for the date part of
            // SelectedDate.
            PupilInformation = await this.ExecuteWithExceptionHandlingAsync(() => EmployeeAbsenceService.GetPupilInformation(pupil.Id, SelectedDate.Date));
            // Sessions map a session number to its length, which later becomes the slider maximum;
            // an empty dictionary stands in when nothing came back.
            CurrentAbsenceState = new Models.AbsenceViewModel(PupilInformation?.Sessions ?? new Dictionary<int, int>());

            // SetInitialState reads CurrentAbsenceState, so it must follow the line above.
            SetInitialState();

            _progressBar.Visibility = Android.Views.ViewStates.Gone;
        }

        protected virtual void SetupViews()
        {
            _progressBar = FindViewById<LinearLayout>(Resource.Id.progress_bar);
            SelectedDateText = FindViewById<TextView>(Resource.Id.absence_date);
            SelectedPupilsData = FindViewById<TextView>(Resource.Id.absence_pupils);
            MinutesSlider = FindViewById<SeekBar>(Resource.Id.minutes_slider);
            SessionLayout = FindViewById<LinearLayout>(Resource.Id.session_layout);
            MinutesAbsentLayout = FindViewById<LinearLayout>(Resource.Id.minutes_absent_layout);
            MinutesAbsentNumber = FindViewById<TextView>(Resource.Id.minutes_absent);
            AbsenceCodeSpinner = FindViewById<Spinner>(Resource.Id.absence_code_spinner);
            SendAbsence = FindViewById<Button>(Resource.Id.send_absence);
            AbsenceComment = FindViewById<EditText>(Resource.Id.absence_comment);
            AbsenceComment.Hint = AppResources.Common_PlaceholderSensitiveInformation;

            SendAbsence.Text = AppResources.Common_Save;
            FindViewById<TextView>(Resource.Id.absence_type_title).Text = AppResources.Absence_AbsenceType.ToUpper();
            FindViewById<TextView>(Resource.Id.session_title).Text = AppResources.Absence_Session.ToUpper();
            FindViewById<TextView>(Resource.Id.comment_title).Text = AppResources.Common_Comment.ToUpper();
            FindViewById<TextView>(Resource.Id.minutes_absent_text).Text = AppResources.Common_MinutesAbsent;
        }

        protected virtual void BindData()
        {
            // The day arrives as a JSON string under IntentName.SelectedDay and is deserialized
            // back to a DateTime.
            var selectedDateData = Intent.Extras.GetString(IntentName.SelectedDay);

            SelectedDate = JsonConvert.DeserializeObject<DateTime>(selectedDateData);
        }

        protected virtual void BindEvents()
        {
            // Only the spinner is wired here; picker clicks come through the IPickerListener
            // methods.
            AbsenceCodeSpinner.ItemSelected += AbsenceCodeSpinnerOnItemSelected;
        }

        protected virtual void SetInitialState()
        {
            // The adapter is set here and set again by ShowAbsenceCodes when codes of the selected
            // type exist.
            AbsenceCodeSpinner.Adapter = GetAbsenceCodesAdapter();

            // Each picker is placed in its own container; these container ids are the fragmentId
            // values the listener callbacks compare against.
            SetFragment<PickerFragment>(Resource.Id.absence_documentation_type_layout, GetDocumentationPickerArgs(), null, false, false);
            SetFragment<PickerFragment>(Resource.Id.absence_type_layout, GetAbsenceTypePickerArgs(), null, false, false);
            SetFragment<SessionPickerFragment>(Resource.Id.session_layout, GetSessionPickerArgs(), null, false, false);

            ToggleHourAbsenceControlsVisibility();
            // The spinner is hidden when the pupil has no codes of the current type.
            ShowAbsenceCodes(AbsenceCodesOfSelectedType?.Any() == true);
        }

        protected virtual void AbsenceCodeSpinnerOnItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            var adapter = (AbsenceCodesSpinnerAdapter)AbsenceCodeSpinner.Adapter;
            // Position 0 can be the placeholder code with CodeType -1 that GetAbsenceCodesAdapter
            // inserts when no standard code exists.
            AbsenceCode = adapter.GetValue(e.Position);
        }

        public void OnPickerButtonClicked(int fragmentId, PickerItemViewModel clickedItem,
            List<PickerItemViewModel> selectedItems)
        {
            // Clicks from any other fragment id change no state, but UpdateControlsVisibility
            // below still runs.
            if (fragmentId == Resource.Id.absence_type_layout)
            {
                HandleAbsenceTypePickerClick(clickedItem);
            }
            else if (fragmentId == Resource.Id.absence_documentation_type_layout)
            {
                HandleDocumentationTypePickerClick(clickedItem);
            }

            UpdateControlsVisibility();
        }

        public void OnSessionPickerButtonClicked(int fragmentId, SessionPickerItemViewModel clickedItem,
            List<SessionPickerItemViewModel> selectedItems)
        {
            if (fragmentId == Resource.Id.session_layout)
            {
                HandleSessionPickerClick(selectedItems);
            }

            UpdateControlsVisibility();
        }

        protected virtual void HandleDocumentationTypePickerClick(PickerItemViewModel clickedItem)
        {
            // The value is parsed from its string form; Enum.Parse accepts both the member name
            // and its numeric text, so either form coming back from the picker works.
            AbsenceDocumentation = (CoreEnums.enumAbsenceDocumentation)Enum.Parse(typeof(CoreEnums.enumAbsenceDocumentation), clickedItem.Value.ToString());
        }

        protected virtual void HandleAbsenceTypePickerClick(PickerItemViewModel clickedItem)
        {
            var type = (CoreEnums.enumAbsenceType)Enum.Parse(typeof(CoreEnums.enumAbsenceType), clickedItem.Value.ToString());
            CurrentAbsenceState.AbsenceType = type;

            ToggleHourAbsenceControlsVisibility();
            ShowAbsenceCodes(AbsenceCodesOfSelectedType?.Any() == true);
        }

        protected virtual void HandleSessionPickerClick(List<SessionPickerItemViewModel> selectedItems)
        {
            // The whole selection is stored; the minutes row is shown only when exactly one
            // session is selected.
            SelectedSessions = selectedItems;

            var show = selectedItems.Count == 1;
            MinutesAbsentLayout.Visibility = UiHelper.GetViewVisibilityState(show);

            if (!show) return;

            var session = selectedItems.FirstOrDefault(x => x.IsSelected);

            if (session is null)
                return;

            // Looks the session number up in the pupil's sessions; with no match the default pair
            // has Value 0, which UpdateSlider ignores, leaving the previous range.
            var sessionDictionary = PupilInformation.Sessions.FirstOrDefault(x =>
                x.Key == Convert.ToInt32(session.Value));
            UpdateSlider(sessionDictionary.Value);
        }

        private void UpdateSlider(int sessionLength)
        {
            if (sessionLength == 0)
            {
                return;
            }

            // Max is set before Progress so the progress is not clamped to an older, smaller
            // maximum; starting at the full length means the whole session is absent by default.
            MinutesSlider.Max = sessionLength;
            MinutesSlider.Progress = sessionLength;
        }

        private void ToggleHourAbsenceControlsVisibility()
        {
            var visible = CurrentAbsenceState.AbsenceType == CoreEnums.enumAbsenceType.Hour;
            SessionLayout.Visibility = UiHelper.GetViewVisibilityState(visible);
            // The minutes row needs both the hour type and exactly one selected session.
            MinutesAbsentLayout.Visibility = UiHelper.GetViewVisibilityState(SelectedSessions.Count == 1 & visible);
        }

        private void ShowAbsenceCodes(bool showAbsenceCodes = true)
        {
            AbsenceCodeSpinner.Visibility = UiHelper.GetViewVisibilityState(showAbsenceCodes);

            if (showAbsenceCodes)
            {
                // A fresh adapter is built so the list matches the absence type just chosen.
                AbsenceCodeSpinner.Adapter = GetAbsenceCodesAdapter();
            }
        }

        private AbsenceCodesSpinnerAdapter GetAbsenceCodesAdapter()
        {
            // Day unless the type is Hour, the same mapping AbsenceCodesOfSelectedType uses.
            var absenceType = CurrentAbsenceState.AbsenceType == CoreEnums.enumAbsenceType.Day ? (int)enumAbsenceCodeType.Day : CurrentAbsenceState.AbsenceType == CoreEnums.enumAbsenceType.Hour ? (int)enumAbsenceCodeType.Hour : (int)enumAbsenceCodeType.Day;
            // Standard codes are sorted to the top so one of them is preselected.
            var codesList = PupilInformation?.AbsenceCodes?.Where(x => x.CodeType == absenceType).OrderByDescending(x => x.IsStandard).ToList() ?? new List<AbsenceCodeDto>();

            // Without any standard code, a "choose reason" placeholder is put first so the spinner
            // does not start on a real code.
            if (!codesList.Any(x => x.IsStandard))
            {
                var defaultAbsenceCode = new AbsenceCodeDto()
                {
                    CodeType = -1,
                    IsStandard = true,
                    Name = AppResources.Absence_ChooseReason
                };

                codesList.Insert(0, defaultAbsenceCode);
            }

            return new AbsenceCodesSpinnerAdapter(this, codesList);
        }

        /// <summary>
        /// Builds one picker item per session, in ascending session-number order, titled with the
        /// number itself.
        /// </summary>
        protected virtual List<SessionPickerItemViewModel> GetSessions()
        {
            var sessions = new List<SessionPickerItemViewModel>();

            foreach (var (key, value) in (PupilInformation?.Sessions ?? new Dictionary<int, int>()).OrderBy(x => x.Key))
            {
                sessions.Add(new SessionPickerItemViewModel
                {
                    Title = key.ToString(),
                    Value = key
                });
            }

            return sessions;
        }

        protected virtual Bundle GetSessionPickerArgs()
        {
            var args = new Bundle();
            // Sessions allow multiple selection; both values travel to the fragment as JSON
            // strings in the bundle.
            args.PutString(IntentName.PickerType, JsonConvert.SerializeObject(enumPickerType.Multiple));
            args.PutString(IntentName.SelectGroupItems, JsonConvert.SerializeObject(GetSessions()));

            return args;
        }

        protected Bundle GetDocumentationPickerArgs()
        {
            // Preselects whichever option matches the subclass's current AbsenceDocumentation;
            // anything other than Documented selects Undocumented.
            var isDocumented = AbsenceDocumentation == CoreEnums.enumAbsenceDocumentation.Documented;

            var absenceTypes = new List<PickerItemViewModel>
            {
                new PickerItemViewModel { Title = AppResources.Absence_Documented, Value = CoreEnums.enumAbsenceDocumentation.Documented, IsSelected = isDocumented },
                new PickerItemViewModel { Title = AppResources.Absence_NotDocumented, Value = CoreEnums.enumAbsenceDocumentation.Undocumented, IsSelected = !isDocumented },
            };

            var args = new Bundle();
            args.PutString(IntentName.PickerType, JsonConvert.SerializeObject(enumPickerType.Single));
            args.PutString(IntentName.SelectGroupItems, JsonConvert.SerializeObject(absenceTypes));

            return args;
        }

        private Bundle GetAbsenceTypePickerArgs()
        {
            // Day is preselected unless the current state is Hour.
            var isSelectedAbsenceType = CurrentAbsenceState.AbsenceType == CoreEnums.enumAbsenceType.Hour;

            var absenceTypes = new List<PickerItemViewModel>
            {
                new PickerItemViewModel { Title = AppResources.Absence_Hour, Value = CoreEnums.enumAbsenceType.Hour, IsSelected = isSelectedAbsenceType },
                new PickerItemViewModel { Title = AppResources.Absence_Day, Value = CoreEnums.enumAbsenceType.Day, IsSelected = !isSelectedAbsenceType },
            };

            var args = new Bundle();
            args.PutString(IntentName.PickerType, JsonConvert.SerializeObject(enumPickerType.Single));
            args.PutString(IntentName.SelectGroupItems, JsonConvert.SerializeObject(absenceTypes));

            return args;
        }

        /// <summary>
        /// None means success: the activity returns Result.Ok and closes. The two outside-schedule
        /// statuses show an alert and keep the form open, and any other status does nothing.
        /// </summary>
        protected void HandleSendResult(CoreEnums.enumAbsenceOperationStatus result)
        {
            switch (result)
            {
                case CoreEnums.enumAbsenceOperationStatus.None:
                    SetResult(Result.Ok);
                    Finish();
                    break;

                case CoreEnums.enumAbsenceOperationStatus.OutsideSchoolSchedule:
                    AlertHelper.CreateDefaultAlertController(
                        this,
                        AppResources.Common_Sorry,
                        AppResources.Absence_ErrorTimeOutOfRange,
                        null);
                    break;

                case CoreEnums.enumAbsenceOperationStatus.OutsideSchoolYear:
                    AlertHelper.CreateDefaultAlertController(
                        this,
                        AppResources.Common_Sorry,
                        AppResources.Absence_OutsideSchoolYear,
                        null);
                    break;
            }
        }
    }
}
