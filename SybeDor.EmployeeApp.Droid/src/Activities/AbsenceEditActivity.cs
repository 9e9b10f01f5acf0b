/*
 * Edits one pupil's registered absence on a selected date, either as a whole-day absence or as
 * per-session absences. SetCurrentValues copies the registered absences into CurrentAbsenceState,
 * and a clone is kept as the initial state. Later edits to comment, minutes, documentation or code
 * are written to every item in CurrentAbsences, a list that depends on the absence type and on the
 * sessions chosen in the picker. After each edit, UpdateControlsVisibility decides whether Send is
 * shown (something changed and is valid) and which delete button is offered. Send builds a day or
 * hour DTO for the service. Delete calls the service, then either reloads or closes the screen
 * with Result.Ok.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;
using SybeDor.Common.Android.Common;
using SybeDor.Common.Android.Helper;
using SybeDor.EmployeeApp.Core.Data.Dto;
using SybeDor.EmployeeApp.Core.Enums;
using SybeDor.EmployeeApp.Core.Model;
using SybeDor.EmployeeApp.Droid.Enums;
using SybeDor.EmployeeApp.Droid.Fragments;
using SybeDor.EmployeeApp.Droid.Models;
using SybeDor.Translations;
using SybeDor.Core.Data.AppData;

namespace SybeDor.EmployeeApp.Droid.Activities
{
    [Activity(WindowSoftInputMode = SoftInput.AdjustPan,
        ScreenOrientation = ScreenOrientation.Portrait)]
    public class AbsenceEditActivity : AbsenceBaseActivity
    {
        private Button _btnDeleteAbsence;
        private Button _btnDeleteAllAbsence;
        /// <summary>
        /// Snapshot of CurrentAbsenceState taken after the registered values are copied in.
        /// HasChanges comparisons against it decide whether Send is shown, and its AbsenceType
        /// decides which delete buttons are allowed.
        /// </summary>
        private AbsenceViewModel _initialAbsenceState;

        /// <summary>
        /// First of the deserialized pupils. This screen shows and sends data only for this pupil.
        /// It is null when Pupils is empty.
        /// </summary>
        private AbsencePupilViewModel Pupil => Pupils.FirstOrDefault();

        /// <summary>
        /// Items that edits apply to. For Day type this is a one-item list holding DayAbsence. For
        /// Hour type it holds the SessionAbsences entries whose key equals a selected session's
        /// Value converted to int, so selected values 2 and 4 pick keys 2 and 4. A new list is
        /// built on every read.
        /// </summary>
        private List<AbsenceItemViewModel> CurrentAbsences
        {
            get
            {
                if (CurrentAbsenceState.AbsenceType == enumAbsenceType.Day)
                {
                    return new List<AbsenceItemViewModel>
                    {
                        CurrentAbsenceState.DayAbsence
                    };
                }

                // Null rather than an empty list, so the getters below fall back to Undocumented
                // or a null code, and the setters return without writing.
                if (SelectedSessions == null || !SelectedSessions.Any())
                {
                    return null;
                }

                return CurrentAbsenceState.SessionAbsences
                    .Where(x => SelectedSessions.Any(s => x.Key == Convert.ToInt32(s.Value))).Select(x => x.Value)
                    .ToList();
            }
        }

        protected override enumAbsenceDocumentation AbsenceDocumentation
        {
            // Only the first current absence is read, so with several sessions selected the shown
            // value is the first one's, while the setter writes the value to all of them.
            get => CurrentAbsences?.FirstOrDefault()?.Documentation ?? enumAbsenceDocumentation.Undocumented;
            set
            {
                if (CurrentAbsences == null)
                {
                    return;
                }

                foreach (var absence in CurrentAbsences)
                {
                    absence.Documentation = value;
                }
            }
        }

        protected override AbsenceCodeDto AbsenceCode
        {
            get => CurrentAbsences?.FirstOrDefault()?.AbsenceCode;
            set
            {
                if (CurrentAbsences == null)
                {
                    return;
                }

                foreach (var absence in CurrentAbsences)
                {
                    absence.AbsenceCode = value;
                }

                // Refreshed after a code change because the code takes part in validity and in the
                // Send button's visibility.
                UpdateControlsVisibility();
            }
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            // The content view is set first because the FindViewById calls in SetupViews can only
            // find views once a layout is in place.
            SetContentView(Resource.Layout.EmployeeAbsenceEditLayout);
            base.OnCreate(savedInstanceState);
        }

        protected override void SetInitialState()
        {
            // State is filled from the registered absences before cloning, so the snapshot equals
            // the registered data and untouched fields never count as changes.
            SetCurrentValues();
            _initialAbsenceState = CurrentAbsenceState.Clone();

            base.SetInitialState();

            // The comment is prefilled here only for Day type. For Hour type it is filled when
            // sessions are picked, in SetSelectedAbsenceData.
            if (CurrentAbsenceState.AbsenceType == enumAbsenceType.Day)
            {
                AbsenceComment.Text = CurrentAbsences?.FirstOrDefault()?.Comment;
            }

            UpdateControlsVisibility();
        }

        protected override void SetupViews()
        {
            base.SetupViews();

            FindViewById<TextView>(Resource.Id.txtview_screen_title).Text = AppResources.Absence_AbsenceEdit;
            _btnDeleteAbsence = FindViewById<Button>(Resource.Id.btnDeleteAbsence);
            _btnDeleteAbsence.Text = AppResources.Common_Delete;
            _btnDeleteAllAbsence = FindViewById<Button>(Resource.Id.btnDeleteAllAbsence);
            _btnDeleteAllAbsence.Text = AppResources.Common_DeleteAll;
        }

        protected override void BindData()
        {
            base.BindData();

            // The pupil list arrives as JSON in the SelectedPupils intent extra.
            Pupils = JsonConvert.DeserializeObject<List<AbsencePupilViewModel>>(Intent.Extras.GetString(IntentName.SelectedPupils));
            SelectedPupilsData.Text = Pupil?.FullName;
        }

        protected override void BindEvents()
        {
            base.BindEvents();

            _btnDeleteAbsence.Click += OnClickDeleteAbsence;
            _btnDeleteAllAbsence.Click += OnClickDeleteAllAbsence;
            MinutesSlider.ProgressChanged += OnMinutesSliderValueUpdate;
            SendAbsence.Click += (sender, args) => Send();
            AbsenceComment.TextChanged += OnAbsenceCommentChanged;
        }

        /// <summary>
        /// Copies the new text into every current absence, then rechecks whether Send should
        /// appear.
        /// </summary>
        private void OnAbsenceCommentChanged(object sender, TextChangedEventArgs e)
        {
            foreach (var absence in CurrentAbsences)
            {
                absence.Comment = AbsenceComment.Text;
            }

            UpdateControlsVisibility();
        }

        /// <summary>
        /// Mirrors the base class's Minutes value into the label and into every current absence.
        /// </summary>
        private void OnMinutesSliderValueUpdate(object sender, SeekBar.ProgressChangedEventArgs e)
        {
            MinutesAbsentNumber.Text = Minutes.ToString();
            foreach (var absence in CurrentAbsences)
            {
                absence.Minutes = Minutes;
            }

            UpdateControlsVisibility();
        }

        private void OnClickDeleteAbsence(object sender, EventArgs e)
        {
            // Confirming passes true, which deletes only the selected absence.
            AlertHelper.CreateDeleteConfirmationAlertController(this,
                AppResources.Absence_DeleteAbsence,
                AppResources.Common_DeleteConfirmationMessage,
                AppResources.Common_Cancel,
                AppResources.Common_Delete,
                () => OnConfirmDeleteAbsence(true));
        }

        private void OnClickDeleteAllAbsence(object sender, EventArgs e)
        {
            // Same dialog as the single delete, but confirming passes false, so no absence id is
            // sent.
            AlertHelper.CreateDeleteConfirmationAlertController(this,
                AppResources.Absence_DeleteAbsence,
                AppResources.Common_DeleteConfirmationMessage,
                AppResources.Common_Cancel,
                AppResources.Common_DeleteAll,
                () => OnConfirmDeleteAbsence(false));
        }

        /// <summary>
        /// For a single delete in Hour mode, the registered absence matching the first selected
        /// session supplies the id. For example, session 3 selected with a registered absence of
        /// SessionNumber 3 and Id 57 calls RemoveAbsence with 57. For Day mode and for delete-all,
        /// the id stays null.
        /// </summary>
        private async void OnConfirmDeleteAbsence(bool singleAbsence)
        {
            int? absenceId = null;
            if (singleAbsence && CurrentAbsenceState.AbsenceType == enumAbsenceType.Hour)
            {
                var firstSelectedSession = SelectedSessions.FirstOrDefault();
                if (firstSelectedSession == null)
                {
                    // No session is selected, so nothing is deleted.
                    return;
                }
                var selectedSessionNumber = Convert.ToInt32(firstSelectedSession.Value);
                absenceId = PupilInformation.RegisteredAbsences
                    .FirstOrDefault(x => x.SessionNumber == selectedSessionNumber)?.Id;
            }

            var result = await ExecuteWithExceptionHandlingAsync(() => EmployeeAbsenceService.RemoveAbsence(Pupil.Id, SelectedDate, absenceId));
            // singleAbsence is true only when an id was found, so a day delete or an unmatched
            // session goes to the branch that closes the screen.
            HandleDeleteAbsenceResult(result, absenceId != null);
        }

        private async void HandleDeleteAbsenceResult(enumAbsenceOperationStatus result, bool singleAbsence)
        {
            switch (result)
            {
                case enumAbsenceOperationStatus.None:
                    // The count is taken from the data loaded before the delete. A count of 1
                    // therefore means the deleted absence was the only one, and the screen closes.
                    // Otherwise the screen reloads, clears the session selection and hides the
                    // minutes row.
                    if (singleAbsence && PupilInformation.RegisteredAbsences.Count != 1)
                    {
                        await LoadData();
                        SelectedSessions.Clear();
                        MinutesAbsentLayout.Visibility = ViewStates.Gone;
                        UpdateControlsVisibility();

                        return;
                    }

                    // Reports Ok to the launching activity and closes.
                    SetResult(Result.Ok);
                    Finish();
                    return;
                // Error statuses show an alert and leave the screen open; statuses not listed here
                // do nothing.
                case enumAbsenceOperationStatus.OutsideSchoolSchedule:
                    AlertHelper.CreateDefaultAlertController(
                        this,
                        AppResources.Common_Sorry,
                        AppResources.Absence_ErrorTimeOutOfRange);
                    break;
                case enumAbsenceOperationStatus.OutsideSchoolYear:
                    AlertHelper.CreateDefaultAlertController(
                        this,
                        AppResources.Common_Sorry,
                        AppResources.Absence_OutsideSchoolYear);
                    break;
                case enumAbsenceOperationStatus.NoAbsenceFound:
                    AlertHelper.CreateDefaultAlertController(
                        this,
                        AppResources.Common_Sorry,
                        AppResources.Absence_NoAbsence);
                    break;
            }
        }

        protected override void HandleSessionPickerClick(List<SessionPickerItemViewModel> selectedItems)
        {
            SelectedSessions = selectedItems;
            // The minutes row appears only when exactly one session is selected, since the slider
            // edits a single session's minutes.
            MinutesAbsentLayout.Visibility = UiHelper.GetViewVisibilityState(selectedItems.Count == 1);
            SetSelectedAbsenceData();
            UpdateControlsVisibility();
        }

        /// <summary>
        /// Marks sessions that already have a registered absence: yellow when the documentation is
        /// anything other than Undocumented, orange when undocumented. Other sessions keep a null
        /// Indicator, which the visibility and send logic treat as not yet registered.
        /// </summary>
        protected override List<SessionPickerItemViewModel> GetSessions()
        {
            var sessions = base.GetSessions();

            foreach (var session in sessions)
            {
                var absence = PupilInformation.RegisteredAbsences.FirstOrDefault(x => x.SessionNumber == (int)session.Value);
                if (absence != null)
                {
                    var color = absence.AbsenceDocumentation != enumAbsenceDocumentation.Undocumented
                        ? Resource.Color.yellow
                        : Resource.Color.orange;
                    session.Indicator = new SelectGroupItemIndicatorViewModel
                    {
                        Color = color
                    };
                }
            }

            return sessions;
        }

        protected override Bundle GetSessionPickerArgs()
        {
            var args = new Bundle();
            args.PutString(IntentName.PickerType, JsonConvert.SerializeObject(enumPickerType.Hybrid));
            args.PutString(IntentName.SelectGroupItems, JsonConvert.SerializeObject(GetSessions()));
            return args;
        }

        private void SetSelectedAbsenceData()
        {
            // The documentation picker is rebuilt on every selection change, even when nothing is
            // selected.
            SetFragment<PickerFragment>(Resource.Id.absence_documentation_type_layout,
                GetDocumentationPickerArgs());

            if (CurrentAbsences == null)
            {
                return;
            }

            var res = CurrentAbsences.FirstOrDefault();
            AbsenceComment.Text = res?.Comment;

            // The handler is detached while Max and Progress are set, so these programmatic
            // changes do not write minutes back into the absences or re-run the visibility check.
            MinutesSlider.ProgressChanged -= OnMinutesSliderValueUpdate;
            MinutesSlider.Max = res?.SessionLength ?? 0;
            // Falls back from saved minutes to the full session length, then to 0. For example, a
            // 50-minute session with no saved minutes starts at 50.
            MinutesSlider.Progress = res?.Minutes ?? res?.SessionLength ?? 0;
            MinutesSlider.ProgressChanged += OnMinutesSliderValueUpdate;
            MinutesAbsentNumber.Text = Minutes.ToString();
        }

        private void SetCurrentValues()
        {
            // Without registered absences the state keeps its defaults.
            var registeredAbsences = PupilInformation?.RegisteredAbsences;
            if (registeredAbsences == null)
            {
                return;
            }
         
            // Parsed as (DayAbsence ?? true) ? Day : Hour. An empty list gives null, then true,
            // then Day; only a first absence with DayAbsence false gives Hour.
            CurrentAbsenceState.AbsenceType = registeredAbsences.FirstOrDefault()?.DayAbsence ?? true ? enumAbsenceType.Day : enumAbsenceType.Hour;

            foreach (var absence in registeredAbsences)
            {
                var absenceItem = CurrentAbsenceState.DayAbsence;
                if (!absence.DayAbsence)
                {
                    // A null session number maps to key 0.
                    absenceItem = CurrentAbsenceState.SessionAbsences[absence.SessionNumber.GetValueOrDefault()];
                }
                absenceItem.Documentation = absence.AbsenceDocumentation;
                absenceItem.Minutes = absence.MinutesAbsent;
                absenceItem.Comment = absence.Comment;
                // Registered items are all validated in IsReadyToBeSent, whether or not they are
                // selected.
                absenceItem.IsRegistered = true;
            }
        }

        protected override void UpdateControlsVisibility()
        {
            SendAbsence.Visibility = UiHelper.GetViewVisibilityState(IsReadyToBeSent());

            // The comment field is shown for Day type or when at least one session is selected.
            var isSingleAbsence = CurrentAbsenceState.AbsenceType == enumAbsenceType.Day ||
                                  SelectedSessions.Any();
            AbsenceComment.Visibility = UiHelper.GetViewVisibilityState(isSingleAbsence);

            // The initial type is used, so a pupil registered for a whole day always allows
            // deletion.
            var enableDeleteActions = _initialAbsenceState.AbsenceType == enumAbsenceType.Day ||
                                      SelectedSessions.Count == 1;

            // Single delete also needs every selected session to carry an indicator, that is, to
            // be registered already.
            var enableDeleteSingle =
                enableDeleteActions && SelectedSessions.All(x => x.Indicator != null);

            _btnDeleteAbsence.Visibility = UiHelper.GetViewVisibilityState(enableDeleteSingle);

            // Delete-all is offered in Hour mode when zero or two or more sessions are selected,
            // all of them registered. With zero selected, All on the empty list is true, so
            // delete-all shows.
            var enableDeleteAll = !enableDeleteActions &&
                                  SelectedSessions.All(x => x.Indicator != null);
            _btnDeleteAllAbsence.Visibility = UiHelper.GetViewVisibilityState(enableDeleteAll);
        }

        /// <summary>
        /// Day type needs a change against the snapshot and a valid day item. Hour type needs any
        /// change, every registered session item to be valid, and every newly selected session
        /// without an indicator to be valid. Unselected, unregistered sessions are ignored.
        /// </summary>
        private bool IsReadyToBeSent()
        {
            if (CurrentAbsenceState.AbsenceType == enumAbsenceType.Day)
            {
                return CurrentAbsenceState.DayAbsence.HasChanges(_initialAbsenceState.DayAbsence) && CurrentAbsenceState.DayAbsence.IsValid;
            }

            if (CurrentAbsenceState.HasChanges(_initialAbsenceState))
            {
                if (CurrentAbsenceState.SessionAbsences
                    .Where(x => x.Value.IsRegistered)
                    .All(x => x.Value.IsValid) && CurrentAbsenceState.SessionAbsences
                    .Where(x => !x.Value.IsRegistered && SelectedSessions.Any(y => y.Indicator == null && x.Key == Convert.ToInt32(y.Value)))
                    .All(x => x.Value.IsValid))
                {
                    return true;
                }
            }

            return false;
        }

        private async void Send()
        {
            // Disabled while sending to block repeated taps. It is re-enabled on every return path
            // below.
            SendAbsence.Enabled = false;

            SaveAbsenceDto saveAbsenceDto;

            if (CurrentAbsenceState.AbsenceType == enumAbsenceType.Hour)
            {
                var hourAbsenceDto = new SaveHourAbsenceDto();

                foreach (var (key, value) in CurrentAbsenceState.SessionAbsences)
                {
                    // A session is included when it changed, or when it is newly selected without
                    // an indicator, so a new absence is sent even if its fields stayed at their
                    // defaults.
                    if (value.HasChanges(_initialAbsenceState.SessionAbsences[key]) 
                        || SelectedSessions.Any(x => x.Indicator == null && key == Convert.ToInt32(x.Value)))
                    {
                        // One invalid included session aborts the whole send.
                        if (!value.IsValid)
                        {
                            SendAbsence.Enabled = true;
                            return;
                        }

                        hourAbsenceDto.HourAbsences.Add(new HourAbsenceDto
                        {
                            SessionNumber = key,
                            MinutesAbsent = value.Minutes ?? value.SessionLength.GetValueOrDefault(),
                            Comment = ((value.AbsenceCode != null && value.AbsenceCode.CodeType != -1 ? value.AbsenceCode.Name + ". " : "") + value.Comment),
                            AbsenceDocumentation = value.Documentation
                        });
                    }
                }

                saveAbsenceDto = hourAbsenceDto;
            }
            else
            {
                var dayAbsence = CurrentAbsenceState.DayAbsence;

                if (!dayAbsence.IsValid)
                {
                    SendAbsence.Enabled = true;
                    return;
                }

                // The day DTO carries only the comment and documentation; no minutes are sent.
                saveAbsenceDto = new SaveDayAbsenceDto
                {
                    DayAbsence = new DayAbsenceDto
                    {
                        Comment = ((dayAbsence.AbsenceCode != null && dayAbsence.AbsenceCode.CodeType != -1 ? dayAbsence.AbsenceCode.Name + ". " : "") + dayAbsence.Comment),
                        AbsenceDocumentation = dayAbsence.Documentation
                    }
                };
            }

            SetCommonParameters(saveAbsenceDto);

            // The second argument tells the service whether this is a day absence.
            var result = await ExecuteWithExceptionHandlingAsync(() => EmployeeAbsenceService.SendAbsence(saveAbsenceDto, CurrentAbsenceState.AbsenceType == enumAbsenceType.Day));
            HandleSendResult(result);

            SendAbsence.Enabled = true;
        }

        private void SetCommonParameters(SaveAbsenceDto saveAbsenceDto)
        {
            // The stored school id must be a valid Guid string, or Guid.Parse throws a
            // FormatException.
            saveAbsenceDto.SchoolId = Guid.Parse(StorageService.GetStorageValue(Globals.SelectedSchoolId));
            saveAbsenceDto.PupilIds = new List<int> { Pupil.Id };
            // Kind is set to Unspecified so the date is not tagged as local or UTC time.
            saveAbsenceDto.AbsenceDate = DateTime.SpecifyKind(SelectedDate, DateTimeKind.Unspecified);
        }
    }
}
