/*
 * Holds the employee app's client credentials and the relative paths of the staff endpoints,
 * grouped by feature: messages and notifications, group messaging, menu settings, absence,
 * timetable and conversations. Each public static method joins one path onto the
 * municipality-specific root from the base class, so all of them need the municipality to be
 * stored first. The paths are private and reached only through their builders, except
 * GetEmployeeSchoolsList, which is a public path with no builder. Several builder names differ
 * from the action or version that their path names, so check the constant rather than the method
 * name.
 */
using SybeDor.Core.Interface;

namespace SybeDor.Core.Data.AppData
{
    /// <summary>
    /// URL's for Employee's app
    /// </summary>
    public class BravitixMobileApiEmployees : BravitixMobileApi
    {
        #region Public fields

        /// <summary>
        /// Read as BravitixMobileApiEmployees.ClientId and BravitixMobileApiEmployees.Secret. The parent app
        /// class declares its own pair under the same names, so the class name decides which app's
        /// values are used.
        /// </summary>
        public const string ClientId = "YOUR_EMPLOYEE_CLIENT_ID";
        public const string Secret = "YOUR_EMPLOYEE_CLIENT_SECRET";
        private const string _employeeAccessToLoginUrl = "User/GetEmployeeAccessToLogin";
        private const string _updateEmployeeLoginInformation = "User/UpdateEmployeeLoginInformation"; // POST: Обновить данные для входа (если бэку необходимо обновить токен)


        #region Employee Messages

        /// <summary>
        /// A relative path with no builder method, so a caller has to pass it to GetUrl to get the
        /// full municipality-specific address.
        /// </summary>
        public const string GetEmployeeSchoolsList = "EmployeeSchool/GetAllSchools";
        private const string _sendMessageUrl = "EmployeeParticipants/SendMessage"; /// POST: Отправить сообщение всем получателям
        private const string _sendGroupMessageUrl = "EmployeeParticipants/SendGroupMessage"; // POST: Отптавить сообщение в группе
        private const string _getLatestMessagesUrl = "EmployeeParticipants/GetParentConversationsLastMessages"; // GET: Список всех опубликованных, не удаленных бесед родителя
        private const string _getLatestParticipantsMessagesUrl = "EmployeeParticipants/GetParticipantConversationsLastMessages"; // GET: Получить уведомления получателя
        private const string _getEmployeeGroupsUrl = "EmployeeGroups/GetEmployeeGroupsV2"; // GET: Получить группы учеников
        private const string _getEmployeeGroupMembersUrl = "EmployeeGroups/GetGroupMembersV2"; // GET: Получить участников группы
        private const string _getIfSmsEnabledInSchoolUrl = "EmployeeGroups/IsSmsEnabledInSchool"; // GET: Проверяем включена ли возможность отправки SMS в школе
        private const string _isGroupMessagesEmployeeAppEnabled = "EmployeeGroups/IsGroupMessagesEnabled";  // GET: Функциональность для отправки сообщений доступна в школе?


        #endregion Employee Messages




        #region Menu Visibility-

        private const string _getEmployeeMenuSettings = "User/GetEmployeeSettings"; // GET: Получить настройки меню сотрудника
        #endregion Menu Visibility-

        #region Employee Absence

        private const string _getAbsenceGroupMembersUrl = "EmployeeAbsence/GetGroupMembers"; // GET - Список поставленных отметок о отсутствии
        private const string _getPupilInformationUrl = "EmployeeAbsence/GetPupilInformation"; // GET - Информация о студенте
        private const string _sendDayAbsenceUrl = "EmployeeAbsence/SaveDayAbsence"; // POST - Сообщить об отсутствии (день)
        private const string _sendHourAbsenceUrl = "EmployeeAbsence/SaveHourAbsence"; // POST - Сообщить об отсутствии (час)
        private const string _removeAbsenceUrl = "EmployeeAbsence/RemoveAbsence"; // POST - Удалить отмету об отсутствии

        #endregion Employee Absence

        #region Employee TimeTable

        private const string _getEmployeeTimeTable = "EmployeeTimeTable/GetEmployeeTimeTable"; // GET - Получить список уроков войбаного преподаователя на выбранную дату

        #endregion Employee TimeTable

        #region Group Messages

        private const string _getGroupMessageReceivers = "EmployeeParticipants/GetMessageReceivers"; // GET - Получить возможные получатели для отправки сообщения

        #endregion Group Messages


        #region Conversations

        private const string _getConversationsByOrganizationIdUrl = "EmployeeConversation/GetConversationsByOrganizationId"; // GET - Получить беседы с учреждением
        private const string _getConversationUrl = "EmployeeConversation/GetConversationById"; // GET - Получить беседу по её Id
        private const string _createConversationUrl = "EmployeeConversation/CreateConversation"; // POST - Создать новую беседу
        private const string _replyToConversationUrl = "EmployeeConversation/ReplyToConversation"; // POST - Ответить в беседу

        #endregion Conversations


        #endregion Public fields

        #region Private fields

        /// <summary>
        /// Distinct from _isGroupMessagesEmployeeAppEnabled: this path is under the User controller
        /// and the other is under EmployeeGroups. Each has its own builder.
        /// </summary>
        private const string _areGroupMessagesActivatedInEmployeeApp = "User/AreGroupMessagesActivatedInEmployeeApp";

        #endregion Private fields

        #region Public properties

        #region Login Details

        /// <summary>
        /// Both login builders target User actions under the municipality root. They need the
        /// selected municipality, unlike TokenUrl in the base class, which is absolute.
        /// </summary>
        public static string UpdateEmployeeLoginInfoUrl(IStorageService storageService)
        {
            return $"{GetBaseUrlWithCutomer(storageService)}/{_updateEmployeeLoginInformation}";
        }

        public static string GetEmployeeAccessToLoginUrl(IStorageService storageService)
        {
            return $"{GetBaseUrlWithCutomer(storageService)}/{_employeeAccessToLoginUrl}";
        }

        #endregion Login Details

        #region Employee Notifications

        /// <summary>
        /// The notification builders read static fields declared at the end of the class. Static
        /// field initializers run before the first static method call, so where those fields sit in
        /// the file does not matter.
        /// </summary>
        public static string GetLatestEmployeeNotifications(IStorageService storageService)
        {
            return $"{GetBaseUrlWithCutomer(storageService)}/{_getLatestEmployeeNotifications}";
        }

        public static string MarkNotificationAsRead(IStorageService storageService)
        {
            return $"{GetBaseUrlWithCutomer(storageService)}/{_markNotificationAsRead}";
        }

        /// <summary>
        /// Resolves to the action whose name ends in 2, GetConversationWithParent2, not to an
        /// action without the suffix.
        /// </summary>
        public static string GetConversationWithParent(IStorageService storageService)
        {
            return $"{GetBaseUrlWithCutomer(storageService)}/{_getConversationWithParent}";
        }

        /// <summary>
        /// The employee-to-employee counterpart of GetConversationWithParent, on the same
        /// EmployeeParticipants controller.
        /// </summary>
        public static string GetConversationWithEmployee(IStorageService storageService)
        {
            return $"{GetBaseUrlWithCutomer(storageService)}/{_getConversationWithEmployee}";
        }

        public static string GetNotificationsFromParticipant(IStorageService storageService)
        {
            return $"{GetBaseUrlWithCutomer(storageService)}/{_getNotificationsFromParticipant}";
        }

        #endregion Employee Notifications
        #region Employee Messages    


        /// <summary>
        /// This builder targets SendMessage and SendEmployeeGroupMessageUrl targets
        /// SendGroupMessage. Both actions are on EmployeeParticipants and share the municipality
        /// root.
        /// </summary>
        public static string SendEmployeeMessageUrl(IStorageService storageService)
        {
            return $"{GetBaseUrlWithCutomer(storageService)}/{_sendMessageUrl}";
        }

        public static string GetLatestMessagesUrl(IStorageService storageService)
        {
            return $"{GetBaseUrlWithCutomer(storageService)}/{_getLatestMessagesUrl}";
        }

        public static string GetLatestParticipantsMessagesUrl(IStorageService storageService)
        {
            return $"{GetBaseUrlWithCutomer(storageService)}/{_getLatestParticipantsMessagesUrl}";
        }

        /// <summary>
        /// The parent class uses User/UpdateDeviceToken instead.
        /// </summary>
        public static string UpdateEmployeeDeviceToken(IStorageService storageService)
        {
            return $"{GetBaseUrlWithCutomer(storageService)}/{_updateEmployeeDeviceToken}";
        }

        /// <summary>
        /// This method and GetEmployeeGroupMembers address the V2 actions of EmployeeGroups. Moving
        /// to another version means changing the constants, not these methods.
        /// </summary>
        public static string GetEmployeeGroups(IStorageService storageService)
        {
            return $"{GetBaseUrlWithCutomer(storageService)}/{_getEmployeeGroupsUrl}";
        }
        public static string GetEmployeeGroupMembers(IStorageService storageService)
        {
            return $"{GetBaseUrlWithCutomer(storageService)}/{_getEmployeeGroupMembersUrl}";
        }
        public static string SendEmployeeGroupMessageUrl(IStorageService storageService)
        {
            return $"{GetBaseUrlWithCutomer(storageService)}/{_sendGroupMessageUrl}";
        }
        public static string GetIfSmsEnabledInSchool(IStorageService storageService)
        {
            return $"{GetBaseUrlWithCutomer(storageService)}/{_getIfSmsEnabledInSchoolUrl}";
        }

        public static string IsGroupMessagesInEmployeeAppEnabled(IStorageService storageService)
        {
            return $"{GetBaseUrlWithCutomer(storageService)}/{_isGroupMessagesEmployeeAppEnabled}";
        }

        #endregion Employee Messages

        #region Menu Visibility-

        /// <summary>
        /// Menu settings come from the User controller, not from a feature controller, and use the
        /// same municipality root as every other builder here.
        /// </summary>
        public static string GetEmployeeMenuSettings(IStorageService storageService)
        {
            return $"{GetBaseUrlWithCutomer(storageService)}/{_getEmployeeMenuSettings}";
        }

        #endregion Menu Visibility-

        #region Employee Absence

        /// <summary>
        /// The absence builders target EmployeeAbsence. The parent class keeps private constants
        /// with the same names that point at Absence; because both sets are private, they do not
        /// clash.
        /// </summary>
        public static string GetAbsenceGroupMembers(IStorageService storageService)
        {
            return $"{GetBaseUrlWithCutomer(storageService)}/{_getAbsenceGroupMembersUrl}";
        }

        public static string GetPupilInformation(IStorageService storageService)
        {
            return $"{GetBaseUrlWithCutomer(storageService)}/{_getPupilInformationUrl}";
        }

        /// <summary>
        /// Day absence and hour absence go to separate actions, so the caller picks the builder
        /// according to the kind of absence being reported.
        /// </summary>
        public static string SendDayAbsence(IStorageService storageService)
        {
            return $"{GetBaseUrlWithCutomer(storageService)}/{_sendDayAbsenceUrl}";
        }

        public static string SendHourAbsence(IStorageService storageService)
        {
            return $"{GetBaseUrlWithCutomer(storageService)}/{_sendHourAbsenceUrl}";
        }

        public static string RemoveAbsence(IStorageService storageService)
        {
            return $"{GetBaseUrlWithCutomer(storageService)}/{_removeAbsenceUrl}";
        }

        #endregion Employee Absence

        #region TimeTable

        public static string GetEmployeeTimeTable(IStorageService storageService)
        {
            return $"{GetBaseUrlWithCutomer(storageService)}/{_getEmployeeTimeTable}";
        }

        #endregion TimeTable

        #region Menssage

        /// <summary>
        /// Receivers are fetched from EmployeeParticipants, the same controller that takes
        /// SendGroupMessage, so the receiver list and the send share one root.
        /// </summary>
        public static string GetGroupMessageReceivers(IStorageService storageService)
        {
            return $"{GetBaseUrlWithCutomer(storageService)}/{_getGroupMessageReceivers}";
        }

        #endregion Group Menssage

        #region Group Messages

        /// <summary>
        /// Pairs with IsGroupMessagesInEmployeeAppEnabled but targets the User controller, so the
        /// two methods reach different actions and are not interchangeable.
        /// </summary>
        public static string AreGroupMessagesActivatedInEmployeeAppUrl(IStorageService storageService)
        {
            return $"{GetBaseUrlWithCutomer(storageService)}/{_areGroupMessagesActivatedInEmployeeApp}";
        }

        #endregion Group Messages

        #region Conversations


        /// <summary>
        /// All four conversation builders target EmployeeConversation. The parent class has a
        /// matching set on ParentConversation, and the identically named private constants in the
        /// two classes hold different paths.
        /// </summary>
        public static string GetConversationsByOrganizationIdUrl(IStorageService storageService)
        {
            return $"{GetBaseUrlWithCutomer(storageService)}/{_getConversationsByOrganizationIdUrl}";
        }

        public static string GetConversationUrl(IStorageService storageService)
        {
            return $"{GetBaseUrlWithCutomer(storageService)}/{_getConversationUrl}";
        }

        public static string CreateConversationUrl(IStorageService storageService)
        {
            return $"{GetBaseUrlWithCutomer(storageService)}/{_createConversationUrl}";
        }

        public static string ReplyToConversationUrl(IStorageService storageService)
        {
            return $"{GetBaseUrlWithCutomer(storageService)}/{_replyToConversationUrl}";
        }

        #endregion Conversations

        #endregion Public properties

        #region Private fields

        private static string _updateEmployeeDeviceToken = "User/UpdateEmployeeToken"; // POST: Обновить информацию для отправки PUSH уведомлений конкретному сотруднику
        private static string _getLatestEmployeeNotifications = "EmployeeParticipants/GetNotifications"; // GET: Получить уведомления
        private static string _markNotificationAsRead = "EmployeeParticipants/MarkNotificationAsRead"; // POST: Отметить уведомление как прочитанное
        private static string _getConversationWithParent = "EmployeeParticipants/GetConversationWithParent2"; // POST: Получить историю сообщений с родителем
        private static string _getConversationWithEmployee = "EmployeeParticipants/GetConversationWithEmployee"; // POST: Получить историю сообщений с сотрудником организации
        private static string _getNotificationsFromParticipant = "EmployeeParticipants/GetNotificationsFromParticipant"; // POST: Получить сообщения от участника

        #endregion Private fields
    }
}
