/*
 * Constant keys for Intent extras, so that the code putting a value into an Intent and the code
 * reading it use the same string. PassCodeHelper in this document writes the pass code status and
 * the first-time flag under two of these keys. A lookup matches the exact string value, not the
 * constant name, so changing a value here changes what every writer and reader sends and expects.
 */
namespace SybeDor.Common.Android.Common
{
    public static class IntentName
    {
        public const string NoNetworkConnectionActivityOpened = "noNetworkConnection";
        public const string UserInput = "userInput";
        /// <summary>
        /// PassCodeHelper puts true here only when no usable pass code is stored; otherwise the
        /// extra is not put at all, so readers need a default of false.
        /// </summary>
        public const string IsFirstTime = "isFirstTime";
        /// <summary>
        /// PassCodeHelper stores the enumPassCodeViewStatus value here cast to int, so readers must
        /// fetch it as an int extra and cast it back.
        /// </summary>
        public const string PassCodeStatus = "passCodeViewStatus";
        public const string SelectedParticipant = "selectedParticipant";
        public const string SelectedMessage = "selectedMessage";
        public const string Email = "email";
        public const string PhoneNumber = "phoneNumber";
        public const string ParticipantId = "participantId";
        public const string MessageReceivers = "receivers";
        /// <summary>
        /// The key string differs from the constant name, so search by the value when tracing where
        /// this extra is read.
        /// </summary>
        public const string UpdateSelectedMunicipality = "municipalityNameUpdateRequired";
        public const string Participant = "participant";
        public const string RegisteredAbsence = "absence";
        public const string SelectedDay = "selectedDay";
        public const string SelectedPupils = "selectedPupils";
        public const string BlankFragmentText = "blankFragmentText";
        public const string IdPortenUrl = "idPortenUrl";
        public const string InformationActivityType = "InformationActivityType";
        public const string SelectedSchool = "selectedSchool";
        public const string PupilSfo = "pupilSfo";
        public const string ServerDateTime = "serverDateTime";
        /// <summary>
        /// The Sfo keys from here on share a prefix in their values, which keeps SfoSelectedDay
        /// apart from SelectedDay.
        /// </summary>
        public const string SfoRepeatingComment = "sfoRepeatingComment";
        public const string SfoDateFrom = "sfoDateFrom";
        public const string SfoDateUntil = "sfoDateUntil";
        public const string SfoRepeatingCommentId = "sfoRepeatingCommentId";
        public const string SfoRepeatingComments = "sfoRepeatingComments";
        public const string SfoPlannedTimeSettings = "sfoPlannedTimeSettings";
        public const string SfoSelectedDay = "sfoSelectedDay";
        public const string SfoAddOrEditChoiceTitle = "sfoAddOrEditChoiceTitle";
        public const string SfoSingleDayCommentExists = "sfoSingleDayCommentExists";
        public const string CalendarEvent = "calendarEvent";
        public const string SelectedNotification = "selectedNotification";
        public const string NotificationsCount = "notificationsCount";
        public const string SelectedGroup = "selectedGroup";
        public const string SelectedReceivers = "selectedReceivers";
        public const string SelectedGroupsIds = "selectedGroupsIds";
        public const string GroupsCount = "groupsCount";
        public const string ReceiversList = "receiversList";
        public const string SelectGroupItems = "selectGroupItems";
        public const string PickerType = "pickerType";
        /// <summary>
        /// The grades keys carry a "grades" prefix in their values, while SchoolYear, Term and
        /// Subject further down use unprefixed values.
        /// </summary>
        public const string GradesSchoolYears = "gradesSchoolYears";
        public const string GradesSelectedTerm = "gradesSelectedTerm";
        public const string GradesSubject = "gradesSubject";
        public const string GradesTermOrFinalComment = "gradesTermOrFinalComment";
        public const string GradesExamComment = "gradesExamComment";
        public const string GroupConversationId = "groupConversationId";
        public const string GroupMessagesActivated = "groupMessagesActivated";
        public const string GroupMessagesCount = "groupMessagesActivated";
        public const string GeneralConsent = "generalConsent";
        public const string ConsentsSelectedTab = "consentsSelectedTab";
        public const string Consent = "consent";
        public const string ConsentId = "consentId";
        public const string SchoolYear = "schoolYear";
        public const string Term = "term";
        public const string Subject = "subject";
        public const string EvaluationType = "evaluationType";
        public const string FormativeAssessmentId = "formativeAssessmentId";
        public const string FormativeAssessmentTitle = "formativeAssessmentTitle";
    }
}
