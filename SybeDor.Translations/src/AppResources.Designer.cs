namespace SybeDor.Translations {
    /// <summary>
    ///   En strongly-typed ressursklasse for å slå opp lokaliserte strenger osv.
    /// </summary>
    // Denne klassen ble automatisk generert av StronglyTypedResourceBuilder
    // -klassen via et verktøy som Resources.Designer.cs. For å legge til eller fjerne et medlem, redigerer du .ResX-filen og kjører deretter ResGen
    // på nytt med /str alternativet, eller gjenoppretter Visual Studio-prosjektet.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class AppResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal AppResources() {
        }
        
        /// <summary>
        ///   Returnerer ressursbehandlingsprogrammet for den fellesbufrede klassen.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SybeDor.Translations.AppResources", typeof(AppResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overstyr gjeldende trådens CurrentUICulture-egenskap for alle
        ///   ressurs-oppslag som bruker denne strongly typed ressursklassen.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        public static string Absence_AbsenceCode {
            get {
                return ResourceManager.GetString("Absence_AbsenceCode", resourceCulture);
            }
        }

        public static string Absence_AbsenceEdit {
            get {
                return ResourceManager.GetString("Absence_AbsenceEdit", resourceCulture);
            }
        }
        
        public static string Absence_AbsenceType {
            get {
                return ResourceManager.GetString("Absence_AbsenceType", resourceCulture);
            }
        }
        
        public static string Absence_AddedBySchool {
            get {
                return ResourceManager.GetString("Absence_AddedBySchool", resourceCulture);
            }
        }
        
        public static string Absence_AddNewAbsence {
            get {
                return ResourceManager.GetString("Absence_AddNewAbsence", resourceCulture);
            }
        }
        
        public static string Absence_AddReason {
            get {
                return ResourceManager.GetString("Absence_AddReason", resourceCulture);
            }
        }
        
        public static string Absence_ChooseReason {
            get {
                return ResourceManager.GetString("Absence_ChooseReason", resourceCulture);
            }
        }
        
        public static string Absence_Day {
            get {
                return ResourceManager.GetString("Absence_Day", resourceCulture);
            }
        }
        
        public static string Absence_DeleteAbsence {
            get {
                return ResourceManager.GetString("Absence_DeleteAbsence", resourceCulture);
            }
        }
        
        public static string Absence_Documented {
            get {
                return ResourceManager.GetString("Absence_Documented", resourceCulture);
            }
        }
        
        public static string Absence_EditAbsence {
            get {
                return ResourceManager.GetString("Absence_EditAbsence", resourceCulture);
            }
        }
        
        public static string Absence_ErrorTimeOutOfRange {
            get {
                return ResourceManager.GetString("Absence_ErrorTimeOutOfRange", resourceCulture);
            }
        }
        
        public static string Absence_Hour {
            get {
                return ResourceManager.GetString("Absence_Hour", resourceCulture);
            }
        }
        
        public static string Absence_MarkAsAbsent {
            get {
                return ResourceManager.GetString("Absence_MarkAsAbsent", resourceCulture);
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
        
        public static string Absence_NotDocumented {
            get {
                return ResourceManager.GetString("Absence_NotDocumented", resourceCulture);
            }
        }
        
        public static string Absence_NotUseForLeaveApplication {
            get {
                return ResourceManager.GetString("Absence_NotUseForLeaveApplication", resourceCulture);
            }
        }
        
        public static string Absence_OutsideSchoolYear {
            get {
                return ResourceManager.GetString("Absence_OutsideSchoolYear", resourceCulture);
            }
        }
        
        public static string Absence_PopupIllegalTime {
            get {
                return ResourceManager.GetString("Absence_PopupIllegalTime", resourceCulture);
            }
        }
        
        public static string Absence_Session {
            get {
                return ResourceManager.GetString("Absence_Session", resourceCulture);
            }
        }
        
        public static string Absence_SpecialDayOverridesRepeatingWarning {
            get {
                return ResourceManager.GetString("Absence_SpecialDayOverridesRepeatingWarning", resourceCulture);
            }
        }
        
        public static string Absence_TimePassed {
            get {
                return ResourceManager.GetString("Absence_TimePassed", resourceCulture);
            }
        }
        
        public static string Absence_TooShortAbsence {
            get {
                return ResourceManager.GetString("Absence_TooShortAbsence", resourceCulture);
            }
        }
        
        public static string Absence_WholeDay {
            get {
                return ResourceManager.GetString("Absence_WholeDay", resourceCulture);
            }
        }
        
        public static string AddMunicipality {
            get {
                return ResourceManager.GetString("AddMunicipality", resourceCulture);
            }
        }
        
        public static string Common_Absence {
            get {
                return ResourceManager.GetString("Common_Absence", resourceCulture);
            }
        }
        
        public static string Common_AccessDeniedMessage {
            get {
                return ResourceManager.GetString("Common_AccessDeniedMessage", resourceCulture);
            }
        }
        
        public static string Common_AccessDeniedMessageForEmployee {
            get {
                return ResourceManager.GetString("Common_AccessDeniedMessageForEmployee", resourceCulture);
            }
        }
        
        public static string Common_Add {
            get {
                return ResourceManager.GetString("Common_Add", resourceCulture);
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
        
        public static string Common_All {
            get {
                return ResourceManager.GetString("Common_All", resourceCulture);
            }
        }
        
        public static string Common_Attachment {
            get {
                return ResourceManager.GetString("Common_Attachment", resourceCulture);
            }
        }
        
        public static string Common_Attachments {
            get {
                return ResourceManager.GetString("Common_Attachments", resourceCulture);
            }
        }
        
        public static string Common_Autumn {
            get {
                return ResourceManager.GetString("Common_Autumn", resourceCulture);
            }
        }
        
        public static string Common_Back {
            get {
                return ResourceManager.GetString("Common_Back", resourceCulture);
            }
        }
        
        public static string Common_Behaviour {
            get {
                return ResourceManager.GetString("Common_Behaviour", resourceCulture);
            }
        }
        
        public static string Common_Cancel {
            get {
                return ResourceManager.GetString("Common_Cancel", resourceCulture);
            }
        }
        
        public static string Common_ChooseDate {
            get {
                return ResourceManager.GetString("Common_ChooseDate", resourceCulture);
            }
        }
        
        public static string Common_ChooseGroup {
            get {
                return ResourceManager.GetString("Common_ChooseGroup", resourceCulture);
            }
        }
        
        public static string Common_ChooseReceivers {
            get {
                return ResourceManager.GetString("Common_ChooseReceivers", resourceCulture);
            }
        }
        
        public static string Common_ChooseTime {
            get {
                return ResourceManager.GetString("Common_ChooseTime", resourceCulture);
            }
        }
        
        public static string Common_Close {
            get {
                return ResourceManager.GetString("Common_Close", resourceCulture);
            }
        }
        
        public static string Common_Collapsed {
            get {
                return ResourceManager.GetString("Common_Collapsed", resourceCulture);
            }
        }
        
        public static string Common_Comment {
            get {
                return ResourceManager.GetString("Common_Comment", resourceCulture);
            }
        }
        
        public static string Common_Comments {
            get {
                return ResourceManager.GetString("Common_Comments", resourceCulture);
            }
        }
        
        public static string Common_Confirm {
            get {
                return ResourceManager.GetString("Common_Confirm", resourceCulture);
            }
        }
        
        public static string Common_Consents {
            get {
                return ResourceManager.GetString("Common_Consents", resourceCulture);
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
        
        public static string Common_CreateNewMessage {
            get {
                return ResourceManager.GetString("Common_CreateNewMessage", resourceCulture);
            }
        }
        
        public static string Common_Day {
            get {
                return ResourceManager.GetString("Common_Day", resourceCulture);
            }
        }
        
        public static string Common_DayOff {
            get {
                return ResourceManager.GetString("Common_DayOff", resourceCulture);
            }
        }
        
        public static string Common_Days {
            get {
                return ResourceManager.GetString("Common_Days", resourceCulture);
            }
        }
        
        public static string Common_Delete {
            get {
                return ResourceManager.GetString("Common_Delete", resourceCulture);
            }
        }
        
        public static string Common_DeleteAll {
            get {
                return ResourceManager.GetString("Common_DeleteAll", resourceCulture);
            }
        }
        
        public static string Common_DeleteConfirmationMessage {
            get {
                return ResourceManager.GetString("Common_DeleteConfirmationMessage", resourceCulture);
            }
        }
        
        public static string Common_Delivered {
            get {
                return ResourceManager.GetString("Common_Delivered", resourceCulture);
            }
        }
        
        public static string Common_Done {
            get {
                return ResourceManager.GetString("Common_Done", resourceCulture);
            }
        }
        
        public static string Common_DoNotUseForLeaveApplication {
            get {
                return ResourceManager.GetString("Common_DoNotUseForLeaveApplication", resourceCulture);
            }
        }
        
        public static string Common_DoubleTapToChange {
            get {
                return ResourceManager.GetString("Common_DoubleTapToChange", resourceCulture);
            }
        }
        
        public static string Common_DoubleTapToCollapse {
            get {
                return ResourceManager.GetString("Common_DoubleTapToCollapse", resourceCulture);
            }
        }
        
        public static string Common_DoubleTapToExpand {
            get {
                return ResourceManager.GetString("Common_DoubleTapToExpand", resourceCulture);
            }
        }
        
        public static string Common_DropdownMenu {
            get {
                return ResourceManager.GetString("Common_DropdownMenu", resourceCulture);
            }
        }
        
        public static string Common_Edit {
            get {
                return ResourceManager.GetString("Common_Edit", resourceCulture);
            }
        }
        
        public static string Common_Email {
            get {
                return ResourceManager.GetString("Common_Email", resourceCulture);
            }
        }
        
        public static string Common_Error {
            get {
                return ResourceManager.GetString("Common_Error", resourceCulture);
            }
        }
        
        public static string Common_Evaluation {
            get {
                return ResourceManager.GetString("Common_Evaluation", resourceCulture);
            }
        }
        
        public static string Common_Evaluations {
            get {
                return ResourceManager.GetString("Common_Evaluations", resourceCulture);
            }
        }
        
        public static string Common_Expanded {
            get {
                return ResourceManager.GetString("Common_Expanded", resourceCulture);
            }
        }
        
        public static string Common_From {
            get {
                return ResourceManager.GetString("Common_From", resourceCulture);
            }
        }
        
        public static string Common_Grades {
            get {
                return ResourceManager.GetString("Common_Grades", resourceCulture);
            }
        }
        
        public static string Common_Group {
            get {
                return ResourceManager.GetString("Common_Group", resourceCulture);
            }
        }
        
        public static string Common_HasAComment {
            get {
                return ResourceManager.GetString("Common_HasAComment", resourceCulture);
            }
        }
        
        public static string Common_Hour {
            get {
                return ResourceManager.GetString("Common_Hour", resourceCulture);
            }
        }
        
        public static string Common_Hours {
            get {
                return ResourceManager.GetString("Common_Hours", resourceCulture);
            }
        }
        
        public static string Common_Info {
            get {
                return ResourceManager.GetString("Common_Info", resourceCulture);
            }
        }
        
        public static string Common_Information {
            get {
                return ResourceManager.GetString("Common_Information", resourceCulture);
            }
        }
        
        public static string Common_Language {
            get {
                return ResourceManager.GetString("Common_Language", resourceCulture);
            }
        }
        
        public static string Common_LastEditedBy {
            get {
                return ResourceManager.GetString("Common_LastEditedBy", resourceCulture);
            }
        }
        
        public static string Common_LastModifiedBy {
            get {
                return ResourceManager.GetString("Common_LastModifiedBy", resourceCulture);
            }
        }
        
        public static string Common_Level {
            get {
                return ResourceManager.GetString("Common_Level", resourceCulture);
            }
        }
        
        public static string Common_Login {
            get {
                return ResourceManager.GetString("Common_Login", resourceCulture);
            }
        }
        
        public static string Common_Logout {
            get {
                return ResourceManager.GetString("Common_Logout", resourceCulture);
            }
        }
        
        public static string Common_LogoutResetPassCode {
            get {
                return ResourceManager.GetString("Common_LogoutResetPassCode", resourceCulture);
            }
        }
        
        public static string Common_Mandatory {
            get {
                return ResourceManager.GetString("Common_Mandatory", resourceCulture);
            }
        }
        
        public static string Common_Message {
            get {
                return ResourceManager.GetString("Common_Message", resourceCulture);
            }
        }
        
        public static string Common_MessageFrom {
            get {
                return ResourceManager.GetString("Common_MessageFrom", resourceCulture);
            }
        }
        
        public static string Common_Messages {
            get {
                return ResourceManager.GetString("Common_Messages", resourceCulture);
            }
        }
        
        public static string Common_MinutesAbsent {
            get {
                return ResourceManager.GetString("Common_MinutesAbsent", resourceCulture);
            }
        }
        
        public static string Common_ModifiedAt {
            get {
                return ResourceManager.GetString("Common_ModifiedAt", resourceCulture);
            }
        }
        
        public static string Common_More {
            get {
                return ResourceManager.GetString("Common_More", resourceCulture);
            }
        }
        
        public static string Common_MoreInfo {
            get {
                return ResourceManager.GetString("Common_MoreInfo", resourceCulture);
            }
        }
        
        public static string Common_MyChildrenAndSchools {
            get {
                return ResourceManager.GetString("Common_MyChildrenAndSchools", resourceCulture);
            }
        }
        
        public static string Common_NewAppVersion {
            get {
                return ResourceManager.GetString("Common_NewAppVersion", resourceCulture);
            }
        }
        
        public static string Common_NextSchoolYear {
            get {
                return ResourceManager.GetString("Common_NextSchoolYear", resourceCulture);
            }
        }
        
        public static string Common_NextWeek {
            get {
                return ResourceManager.GetString("Common_NextWeek", resourceCulture);
            }
        }
        
        public static string Common_No {
            get {
                return ResourceManager.GetString("Common_No", resourceCulture);
            }
        }
        
        public static string Common_NoComment {
            get {
                return ResourceManager.GetString("Common_NoComment", resourceCulture);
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
        
        public static string Common_Note {
            get {
                return ResourceManager.GetString("Common_Note", resourceCulture);
            }
        }
        
        public static string Common_Notifications {
            get {
                return ResourceManager.GetString("Common_Notifications", resourceCulture);
            }
        }
        
        public static string Common_NotSet {
            get {
                return ResourceManager.GetString("Common_NotSet", resourceCulture);
            }
        }
        
        public static string Common_OffSwitchFor {
            get {
                return ResourceManager.GetString("Common_OffSwitchFor", resourceCulture);
            }
        }
        
        public static string Common_OK {
            get {
                return ResourceManager.GetString("Common_OK", resourceCulture);
            }
        }
        
        public static string Common_OnSwitchFor {
            get {
                return ResourceManager.GetString("Common_OnSwitchFor", resourceCulture);
            }
        }
        
        public static string Common_Order {
            get {
                return ResourceManager.GetString("Common_Order", resourceCulture);
            }
        }
        
        public static string Common_Organizations {
            get {
                return ResourceManager.GetString("Common_Organizations", resourceCulture);
            }
        }
        
        public static string Common_OtherMessages {
            get {
                return ResourceManager.GetString("Common_OtherMessages", resourceCulture);
            }
        }
        
        public static string Common_Passcode {
            get {
                return ResourceManager.GetString("Common_Passcode", resourceCulture);
            }
        }
        
        public static string Common_PhoneNumber {
            get {
                return ResourceManager.GetString("Common_PhoneNumber", resourceCulture);
            }
        }
        
        public static string Common_PlaceholderSensitiveInformation {
            get {
                return ResourceManager.GetString("Common_PlaceholderSensitiveInformation", resourceCulture);
            }
        }

        public static string Common_PleaseTryAgain {
            get {
                return ResourceManager.GetString("Common_PleaseTryAgain", resourceCulture);
            }
        }
        
        public static string Common_Present {
            get {
                return ResourceManager.GetString("Common_Present", resourceCulture);
            }
        }
        
        public static string Common_PreviousSchoolYear {
            get {
                return ResourceManager.GetString("Common_PreviousSchoolYear", resourceCulture);
            }
        }
        
        public static string Common_PreviousWeek {
            get {
                return ResourceManager.GetString("Common_PreviousWeek", resourceCulture);
            }
        }
        
        public static string Common_Pupil {
            get {
                return ResourceManager.GetString("Common_Pupil", resourceCulture);
            }
        }
        
        public static string Common_Read {
            get {
                return ResourceManager.GetString("Common_Read", resourceCulture);
            }
        }
        
        public static string Common_Receivers {
            get {
                return ResourceManager.GetString("Common_Receivers", resourceCulture);
            }
        }
        
        public static string Common_ReportAbsence {
            get {
                return ResourceManager.GetString("Common_ReportAbsence", resourceCulture);
            }
        }
        
        public static string Common_Room {
            get {
                return ResourceManager.GetString("Common_Room", resourceCulture);
            }
        }
        
        public static string Common_Save {
            get {
                return ResourceManager.GetString("Common_Save", resourceCulture);
            }
        }
        
        public static string Common_SchoolDayForPupils {
            get {
                return ResourceManager.GetString("Common_SchoolDayForPupils", resourceCulture);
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
        
        public static string Common_Select {
            get {
                return ResourceManager.GetString("Common_Select", resourceCulture);
            }
        }
        
        public static string Common_Send {
            get {
                return ResourceManager.GetString("Common_Send", resourceCulture);
            }
        }
        
        public static string Common_Session {
            get {
                return ResourceManager.GetString("Common_Session", resourceCulture);
            }
        }
        
        public static string Common_Settings {
            get {
                return ResourceManager.GetString("Common_Settings", resourceCulture);
            }
        }
        
        public static string Common_Sfo {
            get {
                return ResourceManager.GetString("Common_Sfo", resourceCulture);
            }
        }
        
        public static string Common_SfoOpen {
            get {
                return ResourceManager.GetString("Common_SfoOpen", resourceCulture);
            }
        }
        
        public static string Common_Sorry {
            get {
                return ResourceManager.GetString("Common_Sorry", resourceCulture);
            }
        }
        
        public static string Common_Spring {
            get {
                return ResourceManager.GetString("Common_Spring", resourceCulture);
            }
        }
        
        public static string Common_Status {
            get {
                return ResourceManager.GetString("Common_Status", resourceCulture);
            }
        }
        
        public static string Common_Success {
            get {
                return ResourceManager.GetString("Common_Success", resourceCulture);
            }
        }
        
        public static string Common_Timetable {
            get {
                return ResourceManager.GetString("Common_Timetable", resourceCulture);
            }
        }
        
        public static string Common_To {
            get {
                return ResourceManager.GetString("Common_To", resourceCulture);
            }
        }
        
        public static string Common_TryAgain {
            get {
                return ResourceManager.GetString("Common_TryAgain", resourceCulture);
            }
        }
        
        public static string Common_UpdateNeeded {
            get {
                return ResourceManager.GetString("Common_UpdateNeeded", resourceCulture);
            }
        }
        
        public static string Common_Week {
            get {
                return ResourceManager.GetString("Common_Week", resourceCulture);
            }
        }
        
        public static string Common_WholeGroup {
            get {
                return ResourceManager.GetString("Common_WholeGroup", resourceCulture);
            }
        }
        
        public static string Common_Yes {
            get {
                return ResourceManager.GetString("Common_Yes", resourceCulture);
            }
        }
        
        public static string Common_YesThanks {
            get {
                return ResourceManager.GetString("Common_YesThanks", resourceCulture);
            }
        }
        
        public static string Consents_Consent {
            get {
                return ResourceManager.GetString("Consents_Consent", resourceCulture);
            }
        }
        
        public static string Consents_DocumentAndNotificationWillBeSentAccordingToTheSchoolsSetup {
            get {
                return ResourceManager.GetString("Consents_DocumentAndNotificationWillBeSentAccordingToTheSchoolsSetup", resourceCulture);
            }
        }
        
        public static string Consents_General {
            get {
                return ResourceManager.GetString("Consents_General", resourceCulture);
            }
        }
        
        public static string Consents_GeneralConsent {
            get {
                return ResourceManager.GetString("Consents_GeneralConsent", resourceCulture);
            }
        }
        
        public static string Consents_GeneralConsentAgreeText {
            get {
                return ResourceManager.GetString("Consents_GeneralConsentAgreeText", resourceCulture);
            }
        }
        
        public static string Consents_GeneralConsentIsNotAccepted {
            get {
                return ResourceManager.GetString("Consents_GeneralConsentIsNotAccepted", resourceCulture);
            }
        }
        
        public static string Consents_GeneralInfoText {
            get {
                return ResourceManager.GetString("Consents_GeneralInfoText", resourceCulture);
            }
        }
        
        public static string Consents_NoIDoNotConsent {
            get {
                return ResourceManager.GetString("Consents_NoIDoNotConsent", resourceCulture);
            }
        }
        
        public static string Consents_NotReplied {
            get {
                return ResourceManager.GetString("Consents_NotReplied", resourceCulture);
            }
        }
        
        public static string Consents_PleaseMakeAChoice {
            get {
                return ResourceManager.GetString("Consents_PleaseMakeAChoice", resourceCulture);
            }
        }
        
        public static string Consents_Replied {
            get {
                return ResourceManager.GetString("Consents_Replied", resourceCulture);
            }
        }
        
        public static string Consents_YesIGiveConsent {
            get {
                return ResourceManager.GetString("Consents_YesIGiveConsent", resourceCulture);
            }
        }
        
        public static string Consents_YouHaveNoRepliedConsents {
            get {
                return ResourceManager.GetString("Consents_YouHaveNoRepliedConsents", resourceCulture);
            }
        }
        
        public static string Consents_YouHaveNoUnrepliedConsents {
            get {
                return ResourceManager.GetString("Consents_YouHaveNoUnrepliedConsents", resourceCulture);
            }
        }
        
        public static string Conversation_ConcerningPupil {
            get {
                return ResourceManager.GetString("Conversation_ConcerningPupil", resourceCulture);
            }
        }
        
        public static string Conversation_ErrorIllegalCharacters {
            get {
                return ResourceManager.GetString("Conversation_ErrorIllegalCharacters", resourceCulture);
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
        
        public static string EmployeeApp_Notifications {
            get {
                return ResourceManager.GetString("EmployeeApp_Notifications", resourceCulture);
            }
        }
        
        public static string Error_AttachmentCannotBeOpened {
            get {
                return ResourceManager.GetString("Error_AttachmentCannotBeOpened", resourceCulture);
            }
        }
        
        public static string Error_MaintenanceText {
            get {
                return ResourceManager.GetString("Error_MaintenanceText", resourceCulture);
            }
        }
        
        public static string Error_popup_text {
            get {
                return ResourceManager.GetString("Error_popup_text", resourceCulture);
            }
        }
        
        public static string Error_TryAgainLater {
            get {
                return ResourceManager.GetString("Error_TryAgainLater", resourceCulture);
            }
        }
        
        public static string Evaluations_FormativeAssessment {
            get {
                return ResourceManager.GetString("Evaluations_FormativeAssessment", resourceCulture);
            }
        }
        
        public static string Evaluations_HalfYearEvaluation {
            get {
                return ResourceManager.GetString("Evaluations_HalfYearEvaluation", resourceCulture);
            }
        }
        
        public static string Evaluations_NotPublished {
            get {
                return ResourceManager.GetString("Evaluations_NotPublished", resourceCulture);
            }
        }
        
        public static string Evaluations_NotRead {
            get {
                return ResourceManager.GetString("Evaluations_NotRead", resourceCulture);
            }
        }
        
        public static string Grade_Fair {
            get {
                return ResourceManager.GetString("Grade_Fair", resourceCulture);
            }
        }
        
        public static string Grade_Good {
            get {
                return ResourceManager.GetString("Grade_Good", resourceCulture);
            }
        }
        
        public static string Grade_Poor {
            get {
                return ResourceManager.GetString("Grade_Poor", resourceCulture);
            }
        }
        
        public static string Grades_Exam {
            get {
                return ResourceManager.GetString("Grades_Exam", resourceCulture);
            }
        }
        
        public static string Grades_ExamFull {
            get {
                return ResourceManager.GetString("Grades_ExamFull", resourceCulture);
            }
        }
        
        public static string Grades_Exempt {
            get {
                return ResourceManager.GetString("Grades_Exempt", resourceCulture);
            }
        }
        
        public static string Grades_Fair {
            get {
                return ResourceManager.GetString("Grades_Fair", resourceCulture);
            }
        }
        
        public static string Grades_Final {
            get {
                return ResourceManager.GetString("Grades_Final", resourceCulture);
            }
        }
        
        public static string Grades_FinalExam {
            get {
                return ResourceManager.GetString("Grades_FinalExam", resourceCulture);
            }
        }
        
        public static string Grades_FinalFull {
            get {
                return ResourceManager.GetString("Grades_FinalFull", resourceCulture);
            }
        }
        
        public static string Grades_Good {
            get {
                return ResourceManager.GetString("Grades_Good", resourceCulture);
            }
        }
        
        public static string Grades_Level10SpringInfo {
            get {
                return ResourceManager.GetString("Grades_Level10SpringInfo", resourceCulture);
            }
        }
        
        public static string Grades_NoBasisForAssessment {
            get {
                return ResourceManager.GetString("Grades_NoBasisForAssessment", resourceCulture);
            }
        }
        
        public static string Grades_NotSet {
            get {
                return ResourceManager.GetString("Grades_NotSet", resourceCulture);
            }
        }
        
        public static string Grades_Oral {
            get {
                return ResourceManager.GetString("Grades_Oral", resourceCulture);
            }
        }
        
        public static string Grades_OralShort {
            get {
                return ResourceManager.GetString("Grades_OralShort", resourceCulture);
            }
        }
        
        public static string Grades_Participated {
            get {
                return ResourceManager.GetString("Grades_Participated", resourceCulture);
            }
        }
        
        public static string Grades_Poor {
            get {
                return ResourceManager.GetString("Grades_Poor", resourceCulture);
            }
        }
        
        public static string Grades_Written {
            get {
                return ResourceManager.GetString("Grades_Written", resourceCulture);
            }
        }
        
        public static string Grades_WrittenShort {
            get {
                return ResourceManager.GetString("Grades_WrittenShort", resourceCulture);
            }
        }

        public static string GroupConversation_MessageWasSent {
            get {
                return ResourceManager.GetString("GroupConversation_MessageWasSent", resourceCulture);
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

        public static string Main_MunicipalitiesInfo {
            get {
                return ResourceManager.GetString("Main_MunicipalitiesInfo", resourceCulture);
            }
        }
        
        public static string Message_AddReceivers {
            get {
                return ResourceManager.GetString("Message_AddReceivers", resourceCulture);
            }
        }
        
        public static string Message_All {
            get {
                return ResourceManager.GetString("Message_All", resourceCulture);
            }
        }
        
        public static string Message_NewMessage {
            get {
                return ResourceManager.GetString("Message_NewMessage", resourceCulture);
            }
        }
        
        public static string Message_Receivers {
            get {
                return ResourceManager.GetString("Message_Receivers", resourceCulture);
            }
        }
        
        public static string Message_Seen {
            get {
                return ResourceManager.GetString("Message_Seen", resourceCulture);
            }
        }
        
        public static string Message_SendGroupMessagePerPupil {
            get {
                return ResourceManager.GetString("Message_SendGroupMessagePerPupil", resourceCulture);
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
        
        public static string Message_UnseenMessages {
            get {
                return ResourceManager.GetString("Message_UnseenMessages", resourceCulture);
            }
        }
        
        public static string Messages_ChooseOneEmployee {
            get {
                return ResourceManager.GetString("Messages_ChooseOneEmployee", resourceCulture);
            }
        }
        
        public static string Messages_Conversation {
            get {
                return ResourceManager.GetString("Messages_Conversation", resourceCulture);
            }
        }
        
        public static string Messages_CouldntOpenFile {
            get {
                return ResourceManager.GetString("Messages_CouldntOpenFile", resourceCulture);
            }
        }
        
        public static string Messages_GroupConversation {
            get {
                return ResourceManager.GetString("Messages_GroupConversation", resourceCulture);
            }
        }
        
        public static string Messages_GroupMessages {
            get {
                return ResourceManager.GetString("Messages_GroupMessages", resourceCulture);
            }
        }
        
        public static string NewMessage_AddGroup {
            get {
                return ResourceManager.GetString("NewMessage_AddGroup", resourceCulture);
            }
        }
        
        public static string NewMessage_Pupils {
            get {
                return ResourceManager.GetString("NewMessage_Pupils", resourceCulture);
            }
        }
        
        public static string NewMessage_ReceiversWithoutApp {
            get {
                return ResourceManager.GetString("NewMessage_ReceiversWithoutApp", resourceCulture);
            }
        }
        
        public static string NewMessage_Sms {
            get {
                return ResourceManager.GetString("NewMessage_Sms", resourceCulture);
            }
        }
        
        public static string NewMessage_TooManyGroups {
            get {
                return ResourceManager.GetString("NewMessage_TooManyGroups", resourceCulture);
            }
        }
        
        public static string NewMessage_TotalReceivers {
            get {
                return ResourceManager.GetString("NewMessage_TotalReceivers", resourceCulture);
            }
        }
        
        public static string NewMessage_WebOnly {
            get {
                return ResourceManager.GetString("NewMessage_WebOnly", resourceCulture);
            }
        }
        
        public static string Pincode_AddNew {
            get {
                return ResourceManager.GetString("Pincode_AddNew", resourceCulture);
            }
        }
        
        public static string Pincode_AttemptsLeft {
            get {
                return ResourceManager.GetString("Pincode_AttemptsLeft", resourceCulture);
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
        
        public static string Pincode_LastTry {
            get {
                return ResourceManager.GetString("Pincode_LastTry", resourceCulture);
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
        
        public static string Role_Employee {
            get {
                return ResourceManager.GetString("Role_Employee", resourceCulture);
            }
        }
        
        public static string Role_Parent {
            get {
                return ResourceManager.GetString("Role_Parent", resourceCulture);
            }
        }
        
        public static string Role_Pupil {
            get {
                return ResourceManager.GetString("Role_Pupil", resourceCulture);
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
        
        public static string Sfo_AddForMoreDays {
            get {
                return ResourceManager.GetString("Sfo_AddForMoreDays", resourceCulture);
            }
        }
        
        public static string Sfo_AddNewRepeatingComment {
            get {
                return ResourceManager.GetString("Sfo_AddNewRepeatingComment", resourceCulture);
            }
        }
        
        public static string Sfo_AddRepeatingCommentPickUpMessage {
            get {
                return ResourceManager.GetString("Sfo_AddRepeatingCommentPickUpMessage", resourceCulture);
            }
        }
        
        public static string Sfo_ChooseWeekdaysAndDuration {
            get {
                return ResourceManager.GetString("Sfo_ChooseWeekdaysAndDuration", resourceCulture);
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
        
        public static string Sfo_DeleteCommentMessage {
            get {
                return ResourceManager.GetString("Sfo_DeleteCommentMessage", resourceCulture);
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
        
        public static string Sfo_Presence {
            get {
                return ResourceManager.GetString("Sfo_Presence", resourceCulture);
            }
        }
        
        public static string Sfo_RepeatingCommentEditViewHeader {
            get {
                return ResourceManager.GetString("Sfo_RepeatingCommentEditViewHeader", resourceCulture);
            }
        }
        
        public static string Sfo_SeeRepeatingCommentForSameDay {
            get {
                return ResourceManager.GetString("Sfo_SeeRepeatingCommentForSameDay", resourceCulture);
            }
        }
        
        public static string Sfo_Stay {
            get {
                return ResourceManager.GetString("Sfo_Stay", resourceCulture);
            }
        }
        
        public static string Sfo_TheCommentWillReplaceOtherComments {
            get {
                return ResourceManager.GetString("Sfo_TheCommentWillReplaceOtherComments", resourceCulture);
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
        
        public static string Sfo_ValidationEndDateNotSetOnActiveComment {
            get {
                return ResourceManager.GetString("Sfo_ValidationEndDateNotSetOnActiveComment", resourceCulture);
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
        
        public static string TouchId_EnterPasCode {
            get {
                return ResourceManager.GetString("TouchId_EnterPasCode", resourceCulture);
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
        
        public static string TouchId_PincodeOrTouchId {
            get {
                return ResourceManager.GetString("TouchId_PincodeOrTouchId", resourceCulture);
            }
        }
        
        public static string TouchId_ScanYourFinger {
            get {
                return ResourceManager.GetString("TouchId_ScanYourFinger", resourceCulture);
            }
        }
        
        public static string TouchId_TooManyAttempts {
            get {
                return ResourceManager.GetString("TouchId_TooManyAttempts", resourceCulture);
            }
        }
        
        public static string TouchId_UseTouchId {
            get {
                return ResourceManager.GetString("TouchId_UseTouchId", resourceCulture);
            }
        }
    }
}
