/*
 * Builds the addresses of the school service's endpoints. Addresses needed before a municipality
 * is known (token, session, server time, app version, municipality lists) are fixed absolute
 * strings. Everything else is a relative path that the builders join onto the service root plus
 * the municipality name read from storage. The parent and employee classes derive from this class
 * to reuse that join, so every per-municipality address depends on the selection having been
 * stored first.
 */
using SybeDor.Core.Interface;

namespace SybeDor.Core.Data.AppData
{
    /// <summary>
    /// Different URL's with sessions / authentication logic 
    /// </summary>
    public class BravitixMobileApi
    {
        #region Public fields

        public const string BaseUrl = "https://school-api.example/webapi";
        public const string MunicipalityKeyword = "municipality";
        public const string TokenUrl = "https://school-api.example/webapi/token";
        public const string IdPortenGrantType = "idporten";
        public const string CheckIfAuthorizedUrl = "https://school-api.example/webapi/Session/CheckIfAuthorized";
        public const string LogoutUrl = "https://school-api.example/webapi/Session/Logout";
        public const string SessionBeginsUrl = "https://school-api.example/webapi/Session/SessionBegins";
        public const string GetMunicipalitiesForParentAppUrl = "https://school-api.example/webapi/Municipality/GetMunicipalities";
        public const string GetMunicipalitiesForEmployeeAppUrl = "https://school-api.example/webapi/Municipality/GetMunicipalitiesForEmployeeApp";
        protected const string _currentUserUrl = "User/GetCurrentUserDetails";
        private const string _getUserSettingsUrl = "User/GetCurrentUserSettings";
        public const string ServerDateTimeUrl = "https://school-api.example/webapi/Session/GetServerDateTime"; // GET: Возвращает серверное время в IsoFormat 
        public const string GetMobileAppVersionByTypeUrl = "https://school-api.example/webapi/Session/GetAppVersionByType"; // POST: Получить версию приложения по типу enumMobileAppVersion

        #endregion Public fields

        #region Protected methods

        /// <summary>
        /// Reads the stored municipality name on every call, so a new selection changes every later
        /// address. With a stored name of abc, GetCurrentUserUrl returns the root followed by
        /// /abc/User/GetCurrentUserDetails. A null value is interpolated as nothing, which leaves
        /// an empty segment.
        /// </summary>
        protected static string GetBaseUrlWithCutomer(IStorageService storageService)
        {
            return $"{BaseUrl}/{storageService.GetStorageValue(Globals.BravitixAppSelectedMunicipalityName)}";
        }

        #endregion Protected methods

        #region Public properties

        public static string GetUserSettingsUrl(IStorageService storageService)
        {
            return $"{GetBaseUrlWithCutomer(storageService)}/{_getUserSettingsUrl}";
        }
        public static string GetCurrentUserUrl(IStorageService storageService)
        {
            return $"{GetBaseUrlWithCutomer(storageService)}/{_currentUserUrl}";
        }
        public static string GetAttachmentContentUrl(IStorageService storageService)
        {
            return $"{GetBaseUrlWithCutomer(storageService)}/MobileAppFile/GetAttachment";
        }

        /// <summary>
        /// The path is appended after a slash, so it must be relative and have no leading slash; a
        /// leading slash would give a double slash.
        /// </summary>
        public static string GetUrl(IStorageService storageService, string url)
        {
            return $"{GetBaseUrlWithCutomer(storageService)}/{url}";
        }

        #endregion Public properties
    }
}
