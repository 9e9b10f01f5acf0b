namespace SybeDor.Translations {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class AppResources_nb_NO {
        
        private static System.Resources.ResourceManager resourceMan;
        
        private static System.Globalization.CultureInfo resourceCulture;
        
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal AppResources_nb_NO() {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public static System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(null, resourceMan)) {
                    System.Resources.ResourceManager temp = new System.Resources.ResourceManager("SybeDor.Translations.AppResources.nb-NO", typeof(AppResources_nb_NO).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public static System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string Common_AccessDeniedMessage {
            get {
                return ResourceManager.GetString("Common_AccessDeniedMessage", resourceCulture);
            }
        }

        public static string Common_Back {
            get {
                return ResourceManager.GetString("Common_Back", resourceCulture);
            }
        }

        public static string Common_Cancel {
            get {
                return ResourceManager.GetString("Common_Cancel", resourceCulture);
            }
        }
        
        public static string Common_Continue {
            get {
                return ResourceManager.GetString("Common_Continue", resourceCulture);
            }
        }
        
        public static string Common_ConversationWith {
            get {
                return ResourceManager.GetString("Common_ConversationWith", resourceCulture);
            }
        }
        
        public static string Common_Delete {
            get {
                return ResourceManager.GetString("Common_Delete", resourceCulture);
            }
        }
        
        public static string Common_Email {
            get {
                return ResourceManager.GetString("Common_Email", resourceCulture);
            }
        }
        
        public static string Common_Language {
            get {
                return ResourceManager.GetString("Common_Language", resourceCulture);
            }
        }
        
        public static string Common_Logout {
            get {
                return ResourceManager.GetString("Common_Logout", resourceCulture);
            }
        }
        
        public static string Common_NoConnectionMessage {
            get {
                return ResourceManager.GetString("Common_NoConnectionMessage", resourceCulture);
            }
        }
        
        public static string Common_NoConnectionTitle {
            get {
                return ResourceManager.GetString("Common_NoConnectionTitle", resourceCulture);
            }
        }
        
        public static string Common_OtherMessages {
            get {
                return ResourceManager.GetString("Common_OtherMessages", resourceCulture);
            }
        }
        
        public static string Common_PhoneNumber {
            get {
                return ResourceManager.GetString("Common_PhoneNumber", resourceCulture);
            }
        }
        
        public static string Common_Select {
            get {
                return ResourceManager.GetString("Common_Select", resourceCulture);
            }
        }
        
        public static string Common_Settings {
            get {
                return ResourceManager.GetString("Common_Settings", resourceCulture);
            }
        }
        
        public static string Common_Sorry {
            get {
                return ResourceManager.GetString("Common_Sorry", resourceCulture);
            }
        }
        
        public static string Common_Success {
            get {
                return ResourceManager.GetString("Common_Success", resourceCulture);
            }
        }
        
        public static string Common_PleaseTryAgain {
            get {
                return ResourceManager.GetString("Common_PleaseTryAgain", resourceCulture);
            }
        }
        
        public static string Common_PlaceholderSensitiveInformation {
            get {
                return ResourceManager.GetString("Common_PlaceholderSensitiveInformation", resourceCulture);
            }
        }
        
        public static string Conversation_SendErrorAlertHeader {
            get {
                return ResourceManager.GetString("Conversation_SendErrorAlertHeader", resourceCulture);
            }
        }
        
        public static string Conversation_SendErrorAlertText {
            get {
                return ResourceManager.GetString("Conversation_SendErrorAlertText", resourceCulture);
            }
        }
        
        public static string Language_English {
            get {
                return ResourceManager.GetString("Language_English", resourceCulture);
            }
        }
        
        public static string Language_Norwegian {
            get {
                return ResourceManager.GetString("Language_Norwegian", resourceCulture);
            }
        }
        
        public static string Login_CancelLogOut {
            get {
                return ResourceManager.GetString("Login_CancelLogOut", resourceCulture);
            }
        }

        public static string Login_ChooseMunicipalityText {
            get {
                return ResourceManager.GetString("Login_ChooseMunicipalityText", resourceCulture);
            }
        }
        
        public static string Message_All {
            get {
                return ResourceManager.GetString("Message_All", resourceCulture);
            }
        }
        
        public static string Message_Seen {
            get {
                return ResourceManager.GetString("Message_Seen", resourceCulture);
            }
        }
        
        public static string Message_SendTo {
            get {
                return ResourceManager.GetString("Message_SendTo", resourceCulture);
            }
        }
        
        public static string Message_Title {
            get {
                return ResourceManager.GetString("Message_Title", resourceCulture);
            }
        }
        
        public static string Message_Unseen {
            get {
                return ResourceManager.GetString("Message_Unseen", resourceCulture);
            }
        }
        
        public static string Pincode_AddNew {
            get {
                return ResourceManager.GetString("Pincode_AddNew", resourceCulture);
            }
        }
        
        public static string Pincode_ChangedSuccessfully {
            get {
                return ResourceManager.GetString("Pincode_ChangedSuccessfully", resourceCulture);
            }
        }
        
        public static string Pincode_ConfirmNew {
            get {
                return ResourceManager.GetString("Pincode_ConfirmNew", resourceCulture);
            }
        }
        
        public static string Pincode_NotSame {
            get {
                return ResourceManager.GetString("Pincode_NotSame", resourceCulture);
            }
        }
        
        public static string Pincode_OldPasswordEntered {
            get {
                return ResourceManager.GetString("Pincode_OldPasswordEntered", resourceCulture);
            }
        }
        
        public static string Pincode_TypeCurrent {
            get {
                return ResourceManager.GetString("Pincode_TypeCurrent", resourceCulture);
            }
        }
        
        public static string Pincode_Wrong {
            get {
                return ResourceManager.GetString("Pincode_Wrong", resourceCulture);
            }
        }
        
        public static string Receivers_Title {
            get {
                return ResourceManager.GetString("Receivers_Title", resourceCulture);
            }
        }
        
        public static string Settings_ChangePinCode {
            get {
                return ResourceManager.GetString("Settings_ChangePinCode", resourceCulture);
            }
        }
        
        public static string Settings_LoginWithTouchID {
            get {
                return ResourceManager.GetString("Settings_LoginWithTouchID", resourceCulture);
            }
        }
        
        public static string Settings_SelectLanguage {
            get {
                return ResourceManager.GetString("Settings_SelectLanguage", resourceCulture);
            }
        }
        
        public static string Common_Done {
            get {
                return ResourceManager.GetString("Common_Done", resourceCulture);
            }
        }
        
        public static string Common_Error {
            get {
                return ResourceManager.GetString("Common_Error", resourceCulture);
            }
        }
        
        public static string Error_popup_text {
            get {
                return ResourceManager.GetString("Error_popup_text", resourceCulture);
            }
        }
        
        public static string Common_LogoutResetPassCode {
            get {
                return ResourceManager.GetString("Common_LogoutResetPassCode", resourceCulture);
            }
        }
        
        public static string Conversation_ErrorIllegalCharacters {
            get {
                return ResourceManager.GetString("Conversation_ErrorIllegalCharacters", resourceCulture);
            }
        }
        
        public static string Common_Messages {
            get {
                return ResourceManager.GetString("Common_Messages", resourceCulture);
            }
        }
        
        public static string Common_ReportAbsence {
            get {
                return ResourceManager.GetString("Common_ReportAbsence", resourceCulture);
            }
        }
        
        public static string Common_Timetable {
            get {
                return ResourceManager.GetString("Common_Timetable", resourceCulture);
            }
        }
        
        public static string Common_Week {
            get {
                return ResourceManager.GetString("Common_Week", resourceCulture);
            }
        }
        
        public static string Absence_WholeDay {
            get {
                return ResourceManager.GetString("Absence_WholeDay", resourceCulture);
            }
        }
        
        public static string Common_From {
            get {
                return ResourceManager.GetString("Common_From", resourceCulture);
            }
        }
        
        public static string Common_Note {
            get {
                return ResourceManager.GetString("Common_Note", resourceCulture);
            }
        }
        
        public static string Common_Send {
            get {
                return ResourceManager.GetString("Common_Send", resourceCulture);
            }
        }
        
        public static string Common_To {
            get {
                return ResourceManager.GetString("Common_To", resourceCulture);
            }
        }
        
        public static string Absence_EditAbsence {
            get {
                return ResourceManager.GetString("Absence_EditAbsence", resourceCulture);
            }
        }
        
        public static string Common_Delivered {
            get {
                return ResourceManager.GetString("Common_Delivered", resourceCulture);
            }
        }
        
        public static string Common_Read {
            get {
                return ResourceManager.GetString("Common_Read", resourceCulture);
            }
        }
        
        public static string Common_Status {
            get {
                return ResourceManager.GetString("Common_Status", resourceCulture);
            }
        }

        public static string Absence_MinutesAbsent {
            get {
                return ResourceManager.GetString("Absence_MinutesAbsent", resourceCulture);
            }
        }
        
        public static string Absence_NoAbsence {
            get {
                return ResourceManager.GetString("Absence_NoAbsence", resourceCulture);
            }
        }
        
        public static string Absence_PopupIllegalTime {
            get {
                return ResourceManager.GetString("Absence_PopupIllegalTime", resourceCulture);
            }
        }
        
        public static string Common_ChooseTime {
            get {
                return ResourceManager.GetString("Common_ChooseTime", resourceCulture);
            }
        }
        
        public static string Common_Session {
            get {
                return ResourceManager.GetString("Common_Session", resourceCulture);
            }
        }
        
        public static string Absence_ErrorTimeOutOfRange {
            get {
                return ResourceManager.GetString("Absence_ErrorTimeOutOfRange", resourceCulture);
            }
        }
        
        public static string Absence_TooShortAbsence {
            get {
                return ResourceManager.GetString("Absence_TooShortAbsence", resourceCulture);
            }
        }
        
        public static string Common_NoComment {
            get {
                return ResourceManager.GetString("Common_NoComment", resourceCulture);
            }
        }
        
        public static string Absence_Day {
            get {
                return ResourceManager.GetString("Absence_Day", resourceCulture);
            }
        }
        
        public static string Absence_Hour {
            get {
                return ResourceManager.GetString("Absence_Hour", resourceCulture);
            }
        }
        
        public static string Common_SchoolEnds {
            get {
                return ResourceManager.GetString("Common_SchoolEnds", resourceCulture);
            }
        }
        
        public static string Common_SchoolStarts {
            get {
                return ResourceManager.GetString("Common_SchoolStarts", resourceCulture);
            }
        }

        public static string Absence_AddedBySchool {
            get {
                return ResourceManager.GetString("Absence_AddedBySchool", resourceCulture);
            }
        }
        
        public static string Absence_TimePassed {
            get {
                return ResourceManager.GetString("Absence_TimePassed", resourceCulture);
            }
        }
        
        public static string Common_LastEditedBy {
            get {
                return ResourceManager.GetString("Common_LastEditedBy", resourceCulture);
            }
        }
        
        public static string Absence_OutsideSchoolYear {
            get {
                return ResourceManager.GetString("Absence_OutsideSchoolYear", resourceCulture);
            }
        }
        
        public static string Pincode_AttemptsLeft {
            get {
                return ResourceManager.GetString("Pincode_AttemptsLeft", resourceCulture);
            }
        }
        
        public static string Pincode_LastTry {
            get {
                return ResourceManager.GetString("Pincode_LastTry", resourceCulture);
            }
        }
        
        public static string Common_DayOff {
            get {
                return ResourceManager.GetString("Common_DayOff", resourceCulture);
            }
        }
        
        public static string Common_Room {
            get {
                return ResourceManager.GetString("Common_Room", resourceCulture);
            }
        }
        
        public static string Common_No {
            get {
                return ResourceManager.GetString("Common_No", resourceCulture);
            }
        }
        
        public static string Common_SchoolDayForPupils {
            get {
                return ResourceManager.GetString("Common_SchoolDayForPupils", resourceCulture);
            }
        }
        
        public static string Common_SfoOpen {
            get {
                return ResourceManager.GetString("Common_SfoOpen", resourceCulture);
            }
        }
        
        public static string Common_Yes {
            get {
                return ResourceManager.GetString("Common_Yes", resourceCulture);
            }
        }
        
        public static string Common_Info {
            get {
                return ResourceManager.GetString("Common_Info", resourceCulture);
            }
        }

        public static string Main_MunicipalitiesInfo {
            get {
                return ResourceManager.GetString("Main_MunicipalitiesInfo", resourceCulture);
            }
        }
        
        public static string Common_DoNotUseForLeaveApplication {
            get {
                return ResourceManager.GetString("Common_DoNotUseForLeaveApplication", resourceCulture);
            }
        }
        
        public static string Common_TryAgain {
            get {
                return ResourceManager.GetString("Common_TryAgain", resourceCulture);
            }
        }
        
        public static string Error_MaintenanceText {
            get {
                return ResourceManager.GetString("Error_MaintenanceText", resourceCulture);
            }
        }
        
        public static string TouchId_EnterPasCode {
            get {
                return ResourceManager.GetString("TouchId_EnterPasCode", resourceCulture);
            }
        }
        
        public static string TouchId_ScanYourFinger {
            get {
                return ResourceManager.GetString("TouchId_ScanYourFinger", resourceCulture);
            }
        }
        
        public static string TouchId_UseTouchId {
            get {
                return ResourceManager.GetString("TouchId_UseTouchId", resourceCulture);
            }
        }
        
        public static string TouchId_PincodeOrTouchId {
            get {
                return ResourceManager.GetString("TouchId_PincodeOrTouchId", resourceCulture);
            }
        }
        
        public static string Error_TryAgainLater {
            get {
                return ResourceManager.GetString("Error_TryAgainLater", resourceCulture);
            }
        }
        
        public static string TouchId_NotCovered {
            get {
                return ResourceManager.GetString("TouchId_NotCovered", resourceCulture);
            }
        }
        
        public static string TouchId_NotRecognized {
            get {
                return ResourceManager.GetString("TouchId_NotRecognized", resourceCulture);
            }
        }
        
        public static string TouchId_TooManyAttempts {
            get {
                return ResourceManager.GetString("TouchId_TooManyAttempts", resourceCulture);
            }
        }
        
        public static string Common_YesThanks {
            get {
                return ResourceManager.GetString("Common_YesThanks", resourceCulture);
            }
        }
        
        public static string TouchId_FastAndEasy {
            get {
                return ResourceManager.GetString("TouchId_FastAndEasy", resourceCulture);
            }
        }
        
        public static string TouchId_NextTimeLoginWithTouchId {
            get {
                return ResourceManager.GetString("TouchId_NextTimeLoginWithTouchId", resourceCulture);
            }
        }
        
        public static string Common_Sfo {
            get {
                return ResourceManager.GetString("Common_Sfo", resourceCulture);
            }
        }
        
        public static string Sfo_CommentParent {
            get {
                return ResourceManager.GetString("Sfo_CommentParent", resourceCulture);
            }
        }
        
        public static string Sfo_CommentSfo {
            get {
                return ResourceManager.GetString("Sfo_CommentSfo", resourceCulture);
            }
        }
        
        public static string Sfo_EditChosenDay {
            get {
                return ResourceManager.GetString("Sfo_EditChosenDay", resourceCulture);
            }
        }
        
        public static string Sfo_EditRepeating {
            get {
                return ResourceManager.GetString("Sfo_EditRepeating", resourceCulture);
            }
        }
        
        public static string Sfo_Presence {
            get {
                return ResourceManager.GetString("Sfo_Presence", resourceCulture);
            }
        }
        
        public static string Sfo_Stay {
            get {
                return ResourceManager.GetString("Sfo_Stay", resourceCulture);
            }
        }
        
        public static string Sfo_NoActiveSfoStay {
            get {
                return ResourceManager.GetString("Sfo_NoActiveSfoStay", resourceCulture);
            }
        }
        
        public static string Sfo_NoActiveSfoStayButExistsInFuture {
            get {
                return ResourceManager.GetString("Sfo_NoActiveSfoStayButExistsInFuture", resourceCulture);
            }
        }
        
        public static string Common_AddNew {
            get {
                return ResourceManager.GetString("Common_AddNew", resourceCulture);
            }
        }
        
        public static string Common_AddValidComment {
            get {
                return ResourceManager.GetString("Common_AddValidComment", resourceCulture);
            }
        }
        
        public static string Common_Edit {
            get {
                return ResourceManager.GetString("Common_Edit", resourceCulture);
            }
        }
        
        public static string Common_Save {
            get {
                return ResourceManager.GetString("Common_Save", resourceCulture);
            }
        }
        
        public static string Common_ChooseDate {
            get {
                return ResourceManager.GetString("Common_ChooseDate", resourceCulture);
            }
        }
        
        public static string Sfo_DeleteCommentMessage {
            get {
                return ResourceManager.GetString("Sfo_DeleteCommentMessage", resourceCulture);
            }
        }
        
        public static string Sfo_AddNewRepeatingComment {
            get {
                return ResourceManager.GetString("Sfo_AddNewRepeatingComment", resourceCulture);
            }
        }
        
        public static string Sfo_RepeatingCommentEditViewHeader {
            get {
                return ResourceManager.GetString("Sfo_RepeatingCommentEditViewHeader", resourceCulture);
            }
        }
        
        public static string Sfo_ValidationDateOverlapsCurrentComment {
            get {
                return ResourceManager.GetString("Sfo_ValidationDateOverlapsCurrentComment", resourceCulture);
            }
        }
        
        public static string Sfo_ValidationDateOverlapsExistingComment {
            get {
                return ResourceManager.GetString("Sfo_ValidationDateOverlapsExistingComment", resourceCulture);
            }
        }
        
        public static string Sfo_ValidationFromDateNotSelected {
            get {
                return ResourceManager.GetString("Sfo_ValidationFromDateNotSelected", resourceCulture);
            }
        }
        
        public static string Sfo_ValidationNoComment {
            get {
                return ResourceManager.GetString("Sfo_ValidationNoComment", resourceCulture);
            }
        }
        
        public static string Sfo_ValidationNoEndDateOnExistingComment {
            get {
                return ResourceManager.GetString("Sfo_ValidationNoEndDateOnExistingComment", resourceCulture);
            }
        }
        
        public static string Sfo_ValidationEndDateNotSetOnActiveComment {
            get {
                return ResourceManager.GetString("Sfo_ValidationEndDateNotSetOnActiveComment", resourceCulture);
            }
        }
        
        public static string Common_NotSet {
            get {
                return ResourceManager.GetString("Common_NotSet", resourceCulture);
            }
        }
        
        public static string SfoPresence_InAfternoon {
            get {
                return ResourceManager.GetString("SfoPresence_InAfternoon", resourceCulture);
            }
        }
        
        public static string SfoPresence_InMorning {
            get {
                return ResourceManager.GetString("SfoPresence_InMorning", resourceCulture);
            }
        }
        
        public static string SfoPresence_NoPresencePlanned {
            get {
                return ResourceManager.GetString("SfoPresence_NoPresencePlanned", resourceCulture);
            }
        }
        
        public static string SfoPresence_NotArrivedSfo {
            get {
                return ResourceManager.GetString("SfoPresence_NotArrivedSfo", resourceCulture);
            }
        }
        
        public static string SfoPresence_OutAfternoon {
            get {
                return ResourceManager.GetString("SfoPresence_OutAfternoon", resourceCulture);
            }
        }
        
        public static string SfoPresence_PlannedCheckIn {
            get {
                return ResourceManager.GetString("SfoPresence_PlannedCheckIn", resourceCulture);
            }
        }
        
        public static string SfoPresence_PlannedCheckOut {
            get {
                return ResourceManager.GetString("SfoPresence_PlannedCheckOut", resourceCulture);
            }
        }
        
        public static string SfoPresence_PupilInSfo {
            get {
                return ResourceManager.GetString("SfoPresence_PupilInSfo", resourceCulture);
            }
        }
        
        public static string SfoPresence_WalksHomeAlone {
            get {
                return ResourceManager.GetString("SfoPresence_WalksHomeAlone", resourceCulture);
            }
        }
        
        public static string Absence_ChooseReason {
            get {
                return ResourceManager.GetString("Absence_ChooseReason", resourceCulture);
            }
        }
        
        public static string Absence_AddReason {
            get {
                return ResourceManager.GetString("Absence_AddReason", resourceCulture);
            }
        }
        
        public static string Common_NewAppVersion {
            get {
                return ResourceManager.GetString("Common_NewAppVersion", resourceCulture);
            }
        }
        
        public static string Common_UpdateNeeded {
            get {
                return ResourceManager.GetString("Common_UpdateNeeded", resourceCulture);
            }
        }
        
        public static string Common_Pupil {
            get {
                return ResourceManager.GetString("Common_Pupil", resourceCulture);
            }
        }
        
        public static string EmployeeApp_Notifications {
            get {
                return ResourceManager.GetString("EmployeeApp_Notifications", resourceCulture);
            }
        }
        
        public static string Conversation_ConcerningPupil {
            get {
                return ResourceManager.GetString("Conversation_ConcerningPupil", resourceCulture);
            }
        }
        
        public static string Absence_AbsenceCode {
            get {
                return ResourceManager.GetString("Absence_AbsenceCode", resourceCulture);
            }
        }
        
        public static string Common_AccessDeniedMessageForEmployee {
            get {
                return ResourceManager.GetString("Common_AccessDeniedMessageForEmployee", resourceCulture);
            }
        }
    }
}
