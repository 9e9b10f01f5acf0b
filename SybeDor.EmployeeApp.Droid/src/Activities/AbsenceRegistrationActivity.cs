/*
 * Registers a new absence for present pupils: the one tapped in the absence list, or those ticked
 * there through AbsenceMultiRegistrationActivity, which brings its own layout and SelectedPupilText.
 * A day absence, or an hour absence for the chosen sessions (the minutes slider when one is chosen,
 * else each whole session), with an absence code and/or a comment, documented or not. Save is shown
 * once a code or a comment is given (and a session for hour absence); the server's answer goes
 * through AbsenceBaseActivity.HandleSendResult.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;
using SybeDor.Common.Android.Common;
using SybeDor.Common.Android.Helper;
using SybeDor.Core.Data.AppData;
using SybeDor.EmployeeApp.Core.Data.Dto;
using SybeDor.EmployeeApp.Core.Enums;
using SybeDor.EmployeeApp.Core.Model;
using SybeDor.EmployeeApp.Droid.Models;
using SybeDor.Translations;

namespace SybeDor.EmployeeApp.Droid.Activities
{
    /// <summary>
    /// Keeps the whole form in one AbsenceItemViewModel; the base activity reads and writes its
    /// documentation and code through the overridden properties, and each change of code or comment
    /// checks again whether Save may show. OnCreate sets the layout before base.OnCreate runs, and
    /// BindData fills Pupils before SelectedPupilText is read. Send turns that state and the
    /// selected sessions into either a SaveDayAbsenceDto or a SaveHourAbsenceDto. It then adds the
    /// school, the pupil ids and the date, and posts the result.
    /// </summary>
    [Activity(WindowSoftInputMode = SoftInput.AdjustPan,
        ScreenOrientation = ScreenOrientation.Portrait)]
    public class AbsenceRegistrationActivity : AbsenceBaseActivity
    {
        /// <summary>
        /// Starts as Undocumented, so a save that never touches the documentation choice sends that
        /// value.
        /// </summary>
        private readonly AbsenceItemViewModel _absence = new AbsenceItemViewModel { Documentation = enumAbsenceDocumentation.Undocumented };

        protected override enumAbsenceDocumentation AbsenceDocumentation
        {
            get => _absence.Documentation;
            set => _absence.Documentation = value;
        }

        /// <summary>
        /// Setting a code checks Save again, because a code alone can make the absence valid.
        /// </summary>
        protected override AbsenceCodeDto AbsenceCode
        {
            get => _absence.AbsenceCode;
            set
            {
                _absence.AbsenceCode = value;
                UpdateControlsVisibility();
            }
        }

        /// <summary>
        /// The first pupil's name, or null when the list is empty.
        /// </summary>
        protected virtual string SelectedPupilText => Pupils.FirstOrDefault()?.FullName;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            // The exact type check lets a subclass set its own layout without this one replacing
            // it.
            if (GetType() == typeof(AbsenceRegistrationActivity))
            {
                SetContentView(Resource.Layout.EmployeeAbsenceRegistrationLayout);
            }

            base.OnCreate(savedInstanceState);
        }

        protected override void SetupViews()
        {
            base.SetupViews();

            FindViewById<TextView>(Resource.Id.txtview_screen_title).Text = AppResources.Absence_AddNewAbsence;
        }

        protected override void BindData()
        {
            base.BindData();

            // Must run before the next line, which reads Pupils through SelectedPupilText.
            Pupils = JsonConvert.DeserializeObject<List<AbsencePupilViewModel>>(Intent.Extras.GetString(IntentName.SelectedPupils));
            SelectedPupilsData.Text = SelectedPupilText;
        }

        protected override void BindEvents()
        {
            base.BindEvents();

            // Only the label follows the slider; Send reads Minutes again when it builds the
            // request.
            MinutesSlider.ProgressChanged += (sender, args) => MinutesAbsentNumber.Text = Minutes.ToString();
            AbsenceComment.TextChanged += (sender, args) =>
            {
                _absence.Comment = AbsenceComment.Text;
                UpdateControlsVisibility();
            };
            SendAbsence.Click += (sender, args) => Send();
        }

        protected override void SetInitialState()
        {
            CurrentAbsenceState.AbsenceType = enumAbsenceType.Day;

            base.SetInitialState();

            // Runs after the type is Day, so Save needs only a valid code or comment at first.
            UpdateControlsVisibility();
        }

        protected override void UpdateControlsVisibility()
        {
            // If CurrentAbsenceState is null, the comparison is false and Save then depends on
            // SelectedSessions alone.
            var ready = _absence.IsValid && (CurrentAbsenceState?.AbsenceType == enumAbsenceType.Day || SelectedSessions.Any());
            SendAbsence.Visibility = UiHelper.GetViewVisibilityState(ready);
        }

        private async void Send()
        {
            // Disabled for the duration of the request, so a second tap cannot post the same
            // absence twice.
            SendAbsence.Enabled = false;

            var dayAbsence = CurrentAbsenceState.AbsenceType == enumAbsenceType.Day;
            // For example, a code named "Sick" with CodeType 5 and the comment "fever" give "Sick.
            // fever". A CodeType of -1, or no code, leaves only the comment.
            var comment = (_absence.AbsenceCode != null && _absence.AbsenceCode.CodeType != -1 ? _absence.AbsenceCode.Name + ". " : "") + _absence.Comment;

            // For hour absence, x.Value is the session number. With one session, the slider's
            // minutes are sent. With sessions 2 and 3, each gets its full length from
            // PupilInformation.Sessions[2] and [3].
            SaveAbsenceDto saveAbsenceDto = dayAbsence
                ? new SaveDayAbsenceDto { DayAbsence = new DayAbsenceDto { Comment = comment, AbsenceDocumentation = AbsenceDocumentation } }
                : new SaveHourAbsenceDto
                {
                    HourAbsences = SelectedSessions.Select(x => new HourAbsenceDto
                    {
                        SessionNumber = Convert.ToInt32(x.Value),
                        MinutesAbsent = SelectedSessions.Count == 1 ? Minutes : PupilInformation.Sessions[Convert.ToInt32(x.Value)],
                        Comment = comment,
                        AbsenceDocumentation = AbsenceDocumentation
                    }).ToList()
                };

            saveAbsenceDto.SchoolId = Guid.Parse(StorageService.GetStorageValue(Globals.SelectedSchoolId));
            saveAbsenceDto.PupilIds = Pupils.Select(x => x.Id).ToList();
            // The date keeps its value but loses its Local or Utc kind before it is serialized.
            saveAbsenceDto.AbsenceDate = DateTime.SpecifyKind(SelectedDate, DateTimeKind.Unspecified);

            var result = await ExecuteWithExceptionHandlingAsync(() => EmployeeAbsenceService.SendAbsence(saveAbsenceDto, dayAbsence));
            HandleSendResult(result);

            SendAbsence.Enabled = true;
        }
    }
}
