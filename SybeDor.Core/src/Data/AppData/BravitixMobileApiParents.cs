/*
 * Holds the parent app's client credentials and the relative paths of the parent endpoints:
 * messages, absence, timetable, after-school care, grades, consents, conversations and
 * evaluations. Every public static method joins one private path onto the municipality-specific
 * root from BravitixMobileApi. The selected municipality must therefore be stored before any builder is
 * called, and each call reflects the current selection. Paths and builders are grouped by feature
 * region, though the consent builders sit outside any region and the evaluation paths come after
 * the private fields region. Several features exist in two forms, such as plain and with-unread
 * conversation queries, or single-day and period comments, and each form has its own path and
 * builder.
 */
using System;
using SybeDor.Core.Interface;

namespace SybeDor.Core.Data.AppData
{
    /// <summary>
    /// URL's for Parent's app
    /// </summary>
    public class BravitixMobileApiParents : BravitixMobileApi
    {
        #region Public fields

        /// <summary>
        /// Read as BravitixMobileApiParents.ClientId and BravitixMobileApiParents.Secret. The employee class
        /// has a pair with the same names, so the class name alone decides which app's values are
        /// used.
        /// </summary>
        public const string ClientId = "YOUR_PARENT_CLIENT_ID";
        public const string Secret = "YOUR_PARENT_CLIENT_SECRET";


        /// <summary>
        /// The parent action is named GetUserAccessToLogin, while the employee counterpart is
        /// GetEmployeeAccessToLogin.
        /// </summary>
        private const string _parentAccessToLoginUrl = "User/GetUserAccessToLogin";
        private const string _updateParentLoginInfoUrl = "User/UpdateLoginInformation"; // POST: Обновить данные для входа (если бэку необходимо обновить токен)
        /// <summary>
        /// The parent device token action; the employee class targets UpdateEmployeeToken instead.
        /// </summary>
        private const string _updateUserDeviceToken = "User/UpdateDeviceToken";
        private const string _participantsUrl = "Participant/GetAllParticipants"; // GET: Участники беседы
        private const string _pupilMessageListByPupilIdUrl = "Message/GetMessagesByConcerningPupilId"; // POST: Получить список последних сообщений для беседы по pupilId
        private const string _organizationMessagesUrl = "Message/GetMessagesByOrganizationId"; // POST: Получить список последних сообщений от учреждения
        /// <summary>
        /// The plain variant points at the action ending in 2, while the with-unread variant on the
        /// next line has no such suffix.
        /// </summary>
        private const string _conversationByConcerningPupilAndEmployeeIdsUrl = "Message/GetConversationByConcerningPupilAndEmployeeIds2"; // POST: Получить список всех сообщений отосланных ученикам и сотруднику отправки
        private const string _conversationByConcerningPupilAndEmployeeIdsWithUnreadUrl = "Message/GetConversationByConcerningPupilAndEmployeeIdsWithUnread"; // POST: Получить список всех сообщений отосланных ученикам и сотруднику отправки с отметкой о том, является ли сообщение прочитанным
        private const string _conversationWithOrganizationUrl = "Message/GetConversationByOrganizationId"; // POST: Получить все сообщения в беседе с учреждением по Id учреждения
        private const string _conversationWithOrganizationAndUnreadUrl = "Message/GetConversationByOrganizationIdWithUnread"; // POST: Получить все сообщения в беседе с учреждением по Id учреждения с отметкой о том, является ли сообщение прочитанным
        private const string _sendMessageUrl = "Message/SendMessage"; // POST: Отправить сообщение
        private const string _getReceiversUrl = "Message/GetAvailableMessageReceiversByPupilId"; // POST: Получить доступные для текущего родителя получателей сообщений

        #region Absence

        private const string _getAbsenceUrl = "Absence/GetAbsence"; // POST - Список поставленных отметок о отсутствии
        private const string _getAbsenceCodesUrl = "Absence/GetAbsenceCodes"; // POST - Список доступных Причины отсутствия по SchoolYearId
        private const string _sendDayAbsenceUrl = "Absence/SaveDayAbsence"; // POST - Сообщить об отсутствии (день)
        private const string _sendHourAbsenceUrl = "Absence/SaveHourAbsence"; // POST - Сообщить об отсутствии (час)
        private const string _isHourAbsenceAvailableUrl = "Absence/IsHourAbsenceAvailable"; // POST - Доступен ли часы для сообщения об отсутствии

        #endregion Absence

        #region TimeTable

        private const string _getPupilTimeTableUrl = "TimeTable/GetPupilTimeTable"; // GET - Получить расписание пользователя

        #endregion TimeTable

        #region Sfo

        private const string _getPupilSfoUrl = "PupilSfo/GetPupilSfo"; // GET - Получить данные SFO Pupil
        /// <summary>
        /// There are two save actions: this one for a single special day and
        /// _saveSpecialDayPeriodCommentUrl for a period. Repeating comments have a third save
        /// action of their own.
        /// </summary>
        private const string _saveSfoSpecialDayCommentUrl = "PupilSfo/SaveSpecialDayComment"; // POST - Save Sfo Presence
        private const string _getSfoPresenceRepeatingCommentsUrl = "PupilSfo/GetRepeatingComments"; // GET - Получить комментарии за выбранный день, которые были добавлены для повторений определенных периодов
        private const string _deleteSfoPresenceRepeatingCommentUrl = "PupilSfo/DeleteSfoPresenceRepeatingComment"; // POST - Удалить комментарий о наличии, который был добавлен для повторения
        private const string _saveSfoPresenceRepeatingCommentUrl = "PupilSfo/SaveRepeatingComment"; // POST - Сохранить комментарий о наличии который повторяется

        private const string _saveSpecialDayPeriodCommentUrl = "PupilSfo/SaveSpecialDayCommentForPeriod";// POST - Save Sfo Presence for period

        #endregion Sfo

        #region Grades

        /// <summary>
        /// Grades and evaluations each have a GetPupilSchoolYears action on their own controller,
        /// so the two school year lists come from different endpoints.
        /// </summary>
        private const string _getPupilSchoolYearsForGradesUrl = "Grades/GetPupilSchoolYears"; // GET - Получить список классов по ученику
        private const string _getTermGradesUrl = "Grades/GetTermGrades"; // GET - Получить оценки по SchoolYearId
        private const string _getFinalAndExamGradesUrl = "Grades/GetFinalAndExamGrades"; // GET - Get Final Grades
        private const string _getAbsencesPerLevelUrl = "Grades/GetAbsencesPerLevel"; // GET - Пропуск занятий по ученику
        private const string _getDiplomaAdditionalInfoUrl = "Grades/GetDiplomaAdditionalInfo"; // GET - Дополнительная информация к диплому

        #endregion Grades

        #region Consents

        private const string _getGeneralConsentUrl = "Consent/GetGeneralConsent"; // GET - Получить General Согласия избранного ученика. Список обязательных согласий и не обязательных.
        private const string _saveGeneralConsentUrl = "Consent/SaveConsentGeneralInfo"; // POST - Сохранить согласия General под избранным учеником. 
        private const string _getNotRepliedConsentsUrl = "Consent/GetNotRepliedConsents"; // POST - Получить список не ответных согласий 
        private const string _getNotRepliedConsentsCountUrl = "Consent/GetNotRepliedConsentsCount"; // GET - Получить количество не ответных согласий
        private const string _getRepliedConsentsUrl = "Consent/GetRepliedConsents"; // POST - Получить список ответных согласий
        private const string _setConsentStatusUrl = "Consent/SetConsentStatus"; // POST - обновить изменение согласия

        private const string _getConsentDescriptionUrl = "Consent/GetConsentDescription"; // GET - Получить описание согласия

        #endregion Consents

        #region Conversations

        private const string _getConversationsByConcerningPersonId = "ParentConversation/GetConversationsByConcerningPersonId"; // GET - Получить беседы учреждения
        private const string _getConversationUrl = "ParentConversation/GetConversationById"; // GET - Получить беседу по её Id
        private const string _createConversationUrl = "ParentConversation/CreateConversation"; // POST - Создать новую беседу
        private const string _replyToConversationUrl = "ParentConversation/ReplyToConversation"; // POST - Ответить в беседу

        #endregion Conversations

        #endregion Public fields


        #region Private fields

        /// <summary>
        /// Reached through AreGroupMessagesActivatedInParentApp, which sits in the Conversations
        /// region. The employee class has the matching User action for its own app.
        /// </summary>
        private const string _areGroupMessagesActivatedInParentApp = "User/AreGroupMessagesActivatedInParentApp";
        #endregion Private fields

        #region Evaluations

        private const string _getPupilSchoolYearsForEvaluationsUrl = "Evaluation/GetPupilSchoolYears"; // GET - Получить список классов Term Evaluations по ученику
        private const string _getTermEvaluationsSubjectsUrl = "Evaluation/GetPupilTermSubjects"; // POST - Получить список Term & Subjects по классу
        private const string _getPupilsFormativeAssessmentsUrl = "Evaluation/GetPupilsFormativeAssessments"; // POST - Получить список Formative Assessments по ученику
        private const string _getPupilEvaluationForSubjectUrl = "Evaluation/GetPupilEvaluationForSubject"; // POST - Получить список Term Evaluations по ученику и предмету
        private const string _getHalfYearEvaluationUrl = "Evaluation/GetHalfYearEvaluation"; // POST - Получить список Term Evaluations для Half Year по ученику
        private const string _getFormativeAssessmentDetailsUrl = "Evaluation/GetFormativeAssessmentDetails"; // GET - Получить дополнительную информацию о Formative Assessments 
        private const string _getFormativeAssessmentAttachmentUrl = "Evaluation/GetFormativeAssessmentAttachment"; // GET - Получить атачменты к Formative Assessments 
        private const string _getUnreadEvaluationsCountUrl = "Evaluation/GetUnreadEvaluationsCount"; // GET - Получить количество не просмотренных Term Evaluations и Formative Assessments

        #endregion Evaluations

        #region Public properties

        #region Login Details

        /// <summary>
        /// Both login builders address User actions under the municipality root. TokenUrl in the
        /// base class, by contrast, is absolute and needs no municipality.
        /// </summary>
        public static string UpdateParentLoginInfoUrl(IStorageService storageService)
        {
            return $"{GetBaseUrlWithCutomer(storageService)}/{_updateParentLoginInfoUrl}";
        }

        public static string GetParentAccessToLoginUrl(IStorageService storageService)
        {
            return $"{GetBaseUrlWithCutomer(storageService)}/{_parentAccessToLoginUrl}";
        }

        #endregion Login Details

        public static string UpdateParentDeviceToken(IStorageService storageService)
        {
            return $"{GetBaseUrlWithCutomer(storageService)}/{_updateUserDeviceToken}";
        }

        /// <summary>
        /// Participants come from the Participant controller, while the message lists and sends
        /// below go to Message.
        /// </summary>
        public static string GetParticipants(IStorageService storageService)
        {
            return $"{GetBaseUrlWithCutomer(storageService)}/{_participantsUrl}";
        }

        /// <summary>
        /// Message lists by pupil and by organization are separate Message actions, each with its
        /// own builder.
        /// </summary>
        public static string GetPupilMessageListByPupilIdUrl(IStorageService storageService)
        {
            return $"{GetBaseUrlWithCutomer(storageService)}/{_pupilMessageListByPupilIdUrl}";
        }

        public static string GetOrganizationMessagesUrl(IStorageService storageService)
        {
            return $"{GetBaseUrlWithCutomer(storageService)}/{_organizationMessagesUrl}";
        }

        /// <summary>
        /// The plain pupil-and-employee conversation.
        /// GetConversationByConcerningPupilAndEmployeeIdsWithUnreadUrl reaches a separate action
        /// that adds read state.
        /// </summary>
        public static string GetConversationByConcerningPupilAndEmployeeIdsUrl(IStorageService storageService)
        {
            return $"{GetBaseUrlWithCutomer(storageService)}/{_conversationByConcerningPupilAndEmployeeIdsUrl}";
        }

        /// <summary>
        /// Organization conversations also come in two forms: this plain one and
        /// GetConversationWithOrganizationAndUnreadUrl with read flags.
        /// </summary>
        public static string GetConversationWithOrganizationUrl(IStorageService storageService)
        {
            return $"{GetBaseUrlWithCutomer(storageService)}/{_conversationWithOrganizationUrl}";
        }

        public static string GetConversationWithOrganizationAndUnreadUrl(IStorageService storageService)
        {
            return $"{GetBaseUrlWithCutomer(storageService)}/{_conversationWithOrganizationAndUnreadUrl}";
        }

        /// <summary>
        /// Message/SendMessage is separate from ReplyToConversation in the Conversations region,
        /// which posts to ParentConversation.
        /// </summary>
        public static string SendMessageUrl(IStorageService storageService)
        {
            return $"{GetBaseUrlWithCutomer(storageService)}/{_sendMessageUrl}";
        }

        public static string GetReceiversUrl(IStorageService storageService)
        {
            return $"{GetBaseUrlWithCutomer(storageService)}/{_getReceiversUrl}";
        }

        public static string GetConversationByConcerningPupilAndEmployeeIdsWithUnreadUrl(IStorageService storageService)
        {
            return $"{GetBaseUrlWithCutomer(storageService)}/{_conversationByConcerningPupilAndEmployeeIdsWithUnreadUrl}";
        }

        #region Absences

        /// <summary>
        /// Absence paths use the Absence controller. The employee class has private constants with
        /// the same names that point at EmployeeAbsence; they do not clash because both sets are
        /// private.
        /// </summary>
        public static string GetAbsenceUrl(IStorageService storageService)
        {
            return $"{GetBaseUrlWithCutomer(storageService)}/{_getAbsenceUrl}";
        }

        /// <summary>
        /// Absence codes come from their own action, separate from GetAbsence.
        /// </summary>
        public static string GetAbsenceCodesUrl(IStorageService storageService)
        {
            return $"{GetBaseUrlWithCutomer(storageService)}/{_getAbsenceCodesUrl}";
        }

        public static string SendDayAbsenceUrl(IStorageService storageService)
        {
            return $"{GetBaseUrlWithCutomer(storageService)}/{_sendDayAbsenceUrl}";
        }

        public static string SendHourAbsenceUrl(IStorageService storageService)
        {
            return $"{GetBaseUrlWithCutomer(storageService)}/{_sendHourAbsenceUrl}";
        }

        /// <summary>
        /// Only hour absence has an availability action; day absence has none in this class.
        /// </summary>
        public static string IsHourAbsenceAvailableUrl(IStorageService storageService)
        {
            return $"{GetBaseUrlWithCutomer(storageService)}/{_isHourAbsenceAvailableUrl}";
        }

        #endregion Absences

        #region TimeTable

        /// <summary>
        /// The pupil timetable uses TimeTable, while the employee class uses EmployeeTimeTable.
        /// </summary>
        public static string GetPupilTimeTableUrl(IStorageService storageService)
        {
            return $"{GetBaseUrlWithCutomer(storageService)}/{_getPupilTimeTableUrl}";
        }

        #endregion TimeTable

        #region Sfo

        /// <summary>
        /// All the Sfo builders target PupilSfo. Comments are saved in three forms (single day,
        /// period and repeating), each through its own action, and repeating comments also have get
        /// and delete actions.
        /// </summary>
        public static string GetPupilSfoUrl(IStorageService storageService)
        {
            return $"{GetBaseUrlWithCutomer(storageService)}/{_getPupilSfoUrl}";
        }

        /// <summary>
        /// The only Sfo builder without a Url suffix; it targets SaveSpecialDayCommentForPeriod.
        /// </summary>
        public static string SaveSpecialDayPeriodComment(IStorageService storageService)
        {
            return $"{GetBaseUrlWithCutomer(storageService)}/{_saveSpecialDayPeriodCommentUrl}";
        }

        public static string SaveSfoSpecialDayCommentUrl(IStorageService storageService)
        {
            return $"{GetBaseUrlWithCutomer(storageService)}/{_saveSfoSpecialDayCommentUrl}";
        }

        public static string GetSfoPresenceRepeatingCommentsUrl(IStorageService storageService)
        {
            return $"{GetBaseUrlWithCutomer(storageService)}/{_getSfoPresenceRepeatingCommentsUrl}";
        }

        public static string DeleteSfoPresenceRepeatingCommentUrl(IStorageService storageService)
        {
            return $"{GetBaseUrlWithCutomer(storageService)}/{_deleteSfoPresenceRepeatingCommentUrl}";
        }

        public static string SaveSfoPresenceRepeatingCommentUrl(IStorageService storageService)
        {
            return $"{GetBaseUrlWithCutomer(storageService)}/{_saveSfoPresenceRepeatingCommentUrl}";
        }

        #endregion Sfo

        #region Grades

        /// <summary>
        /// The method name starts with Gets, and the evaluation counterpart
        /// GetsPupilSchoolYearsForEvaluationsUrl follows the same pattern.
        /// </summary>
        public static string GetsPupilSchoolYearsForGradesUrl(IStorageService storageService)
        {
            return $"{GetBaseUrlWithCutomer(storageService)}/{_getPupilSchoolYearsForGradesUrl}";
        }

        /// <summary>
        /// Absences per level and diploma additional info come from Grades, not from the Absence
        /// controller.
        /// </summary>
        public static string GetAbsencesPerLevelUrl(IStorageService storageService)
        {
            return $"{GetBaseUrlWithCutomer(storageService)}/{_getAbsencesPerLevelUrl}";
        }
        public static string GetDiplomaAdditionalInfoUrl(IStorageService storageService)
        {
            return $"{GetBaseUrlWithCutomer(storageService)}/{_getDiplomaAdditionalInfoUrl}";
        }

        /// <summary>
        /// Term grades and final and exam grades come from separate Grades actions.
        /// </summary>
        public static string GetTermGradesUrl(IStorageService storageService)
        {
            return $"{GetBaseUrlWithCutomer(storageService)}/{_getTermGradesUrl}";
        }

        public static string GetFinalAndExamGradesUrl(IStorageService storageService)
        {
            return $"{GetBaseUrlWithCutomer(storageService)}/{_getFinalAndExamGradesUrl}";
        }

        #endregion Grades

        #region Conversations


        /// <summary>
        /// The four conversation builders target ParentConversation and have no Url suffix;
        /// GetConversationById reads _getConversationUrl.
        /// </summary>
        public static string GetConversationsByConcerningPersonId(IStorageService storageService)
        {
            return $"{GetBaseUrlWithCutomer(storageService)}/{_getConversationsByConcerningPersonId}";
        }
        public static string CreateConversation(IStorageService storageService)
        {
            return $"{GetBaseUrlWithCutomer(storageService)}/{_createConversationUrl}";
        }
        public static string ReplyToConversation(IStorageService storageService)
        {
            return $"{GetBaseUrlWithCutomer(storageService)}/{_replyToConversationUrl}";
        }
        public static string GetConversationById(IStorageService storageService)
        {
            return $"{GetBaseUrlWithCutomer(storageService)}/{_getConversationUrl}";
        }

        /// <summary>
        /// Sits in the Conversations region but targets the User controller, through the private
        /// field declared before the evaluation paths.
        /// </summary>
        public static string AreGroupMessagesActivatedInParentApp(IStorageService storageService)
        {
            return $"{GetBaseUrlWithCutomer(storageService)}/{_areGroupMessagesActivatedInParentApp}";
        }

        #endregion Conversations

        /// <summary>
        /// The consent builders sit outside any region, and all of them target the Consent
        /// controller.
        /// </summary>
        public static string GetGeneralConsentUrl(IStorageService storageService)
        {
            return $"{GetBaseUrlWithCutomer(storageService)}/{_getGeneralConsentUrl}";
        }

        public static string SaveGeneralConsentUrl(IStorageService storageService)
        {
            return $"{GetBaseUrlWithCutomer(storageService)}/{_saveGeneralConsentUrl}";
        }

        /// <summary>
        /// Unreplied consents have both a list action and a count action; replied consents have
        /// only a list.
        /// </summary>
        public static string GetNotRepliedConsentsUrl(IStorageService storageService)
        {
            return $"{GetBaseUrlWithCutomer(storageService)}/{_getNotRepliedConsentsUrl}";
        }

        public static string GetNotRepliedConsentsCountUrl(IStorageService storageService)
        {
            return $"{GetBaseUrlWithCutomer(storageService)}/{_getNotRepliedConsentsCountUrl}";
        }

        public static string GetRepliedConsentsUrl(IStorageService storageService)
        {
            return $"{GetBaseUrlWithCutomer(storageService)}/{_getRepliedConsentsUrl}";
        }

        /// <summary>
        /// SetConsentStatusUrl and SaveGeneralConsentUrl reach different actions: this one sets a
        /// consent status, the other saves general consent info.
        /// </summary>
        public static string SetConsentStatusUrl(IStorageService storageService)
        {
            return $"{GetBaseUrlWithCutomer(storageService)}/{_setConsentStatusUrl}";
        }

        public static string GetConsentDescriptionUrl(IStorageService storageService)
        {
            return $"{GetBaseUrlWithCutomer(storageService)}/{_getConsentDescriptionUrl}";
        }

        #region Evaluations

        /// <summary>
        /// The evaluation builders target the Evaluation controller. This method resolves to a
        /// GetPupilSchoolYears action, as the grades builder does, but on a different controller.
        /// </summary>
        public static string GetsPupilSchoolYearsForEvaluationsUrl(IStorageService storageService)
        {
            return $"{GetBaseUrlWithCutomer(storageService)}/{_getPupilSchoolYearsForEvaluationsUrl}";
        }
        /// <summary>
        /// Term subjects, subject evaluations and half-year evaluations are three separate
        /// Evaluation actions.
        /// </summary>
        public static string GetTermEvaluationsSubjectsUrl(IStorageService storageService)
        {
            return $"{GetBaseUrlWithCutomer(storageService)}/{_getTermEvaluationsSubjectsUrl}";
        }
        public static string GetPupilsFormativeAssessmentsUrl(IStorageService storageService)
        {
            return $"{GetBaseUrlWithCutomer(storageService)}/{_getPupilsFormativeAssessmentsUrl}";
        }
        public static string GetPupilEvaluationForSubjectUrl(IStorageService storageService)
        {
            return $"{GetBaseUrlWithCutomer(storageService)}/{_getPupilEvaluationForSubjectUrl}";
        }
        public static string GetHalfYearEvaluationUrl(IStorageService storageService)
        {
            return $"{GetBaseUrlWithCutomer(storageService)}/{_getHalfYearEvaluationUrl}";
        }
        /// <summary>
        /// Details and attachments are separate actions, so a formative assessment's attachment
        /// needs its own request.
        /// </summary>
        public static string GetFormativeAssessmentDetailsUrl(IStorageService storageService)
        {
            return $"{GetBaseUrlWithCutomer(storageService)}/{_getFormativeAssessmentDetailsUrl}";
        }
        public static string GetFormativeAssessmentAttachmentUrl(IStorageService storageService)
        {
            return $"{GetBaseUrlWithCutomer(storageService)}/{_getFormativeAssessmentAttachmentUrl}";
        }
        public static string GetUnreadEvaluationsCountUrl(IStorageService storageService)
        {
            return $"{GetBaseUrlWithCutomer(storageService)}/{_getUnreadEvaluationsCountUrl}";
        }
        #endregion Evaluations

        #endregion Public properties
    }
}
