/*
 * Shared constants: culture names, date and time formats, limits, platform labels and the keys
 * under which values are kept in storage or sent as headers. The const values are compiled into
 * callers, while the static string fields are read at run time.
 */
namespace SybeDor.Core.Data.AppData
{
    public static class Globals
    {
        public const string LanguageEnglish = "en-US";
        public const string LanguageNorwegian = "nb-NO";
        /// <summary>
        /// The quoted colon stays literal. An unquoted ':' is replaced by the culture's time
        /// separator.
        /// </summary>
        public const string ConversationDateFormatNorwegian = "ddd, d. MMM, HH':'mm";
        public const string ConversationDateFormatEnglish = "ddd, d MMM, HH:mm";
        public const string ConversationSeparatorDateFormat = "d MMM, yyyy";
        /// <summary>
        /// Standard integer format that pads to two digits, so 5 becomes 05.
        /// </summary>
        public const string TimeFormatTwoNumbers = "D2";
        public const int MaxSecondsInBackground = 30;
        public const int PinCodeDigitsCount = 6;
        /// <summary>
        /// With 5, the fourth failed attempt shows the last-try message, and reaching the fifth
        /// clears the stored count.
        /// </summary>
        public const int MaxPinCodeAttemptsCount = 5;
        public const int MaxTextFieldCharactersCount = 200;
        public const string TouchIdEnabled = "touchId";
        public const string True = "true";
        public const string False = "false";
        public const string ParentIos = "Parent iOS";
        public const string ParentAndroid = "Parent Android";
        public const string EmployeeIos = "Employee iOS";
        public const string EmployeeAndroid = "Employee Android";

        public const string Android = "Android";
        public const string Ios = "iOS";
        public const int MaxPupilLevel = 10;

        /// <summary>
        /// Storage keys that the API connection reads for the bearer header and for the token
        /// refresh.
        /// </summary>
        public static string BravitixApiAccessTokenName = "BravitixAccessToken"; //  used in Authentication
        public static string BravitixApiRefreshTokenName = "BravitixRefreshToken"; //  used in Authentication
        public static string BravitixApiAccessTokenExpirationDate = "BravitixAccessTokenExpiresIn"; // for known expiration date
        public static string IdPortenIdToken = "BravitixIdToken";
        /// <summary>
        /// Storage key for the chosen culture name. LanguageHelper writes nb-NO here when the key
        /// is empty, and the value is sent as the Bravitix-AppLanguage header.
        /// </summary>
        public static string MobileAppLanguage = "MobileAppLanguage";
        public static string BravitixDateFormat = "dd.MM.yyyy HH:mm";
        public static string BravitixDateFormatShort = "dd.MM.yyyy";
        public static string DateWithWeekDayFormat = "dddd, dd MMMM yyyy";
        public static string FullWeekDayInWordsFormat = "dddd";
        public static string UserPassCode = "UserPassCode";
        public static string UserPassCodeEnterAttempts = "UserPassCodeEnterAttempts";
        public static string BravitixAppLanguageHeaderName = "Bravitix-AppLanguage";
        public static string BravitixAppSelectedMunicipalityName = "Bravitix-AppSelectedMunicipalityName";
        public static string BravitixAppSelectedMunicipalityNumber = "Bravitix-AppSelectedMunicipalityNumber";
        public static string BravitixAppSelectedMunicipalitiesList = "Bravitix-AppSelectedMunicipalities";
        public static string LoginType = "BravitixLoginType";
        public static string TimeFormat = "HH':'mm";
        public static string EnteredToBackgroundTimeAndroid = "BravitixEnteredToBackgroundTime";
        public static string MessageListDateFormat = "dd/MM/yyyy";
        /// <summary>
        /// TimeSpan custom formats need literal characters escaped, so the colon is escaped.
        /// </summary>
        public static string TimeSpanFormat = "hh\\:mm";
        public static string MailTo = "mailto";
        public static string Tel = "tel";
        public static string SelectedSchoolId = "SelectedSchool";
    }
}
