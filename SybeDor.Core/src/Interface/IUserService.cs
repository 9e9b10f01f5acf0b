/*
 * Declares asynchronous user operations: reading the current person, pupil settings and employee
 * menu settings, recording login and session start, updating device tokens, and checking parent or
 * employee access.
 */
using System;
using System.Threading.Tasks;
using SybeDor.Core.Data.Dto;
using SybeDor.Core.Enums;


namespace SybeDor.Core.Interface
{
    public interface IUserService
    {
        Task<PersonDto> GetCurrentUser();
        Task<bool?> UpdateLoginInfo(string deviceType, enumAppType appType);

        Task<bool?> GetParentAccess();

        Task<bool?> UpdateParentDeviceToken(string firebaseToken);
        Task<bool?> UpdateEmployeeDeviceToken(string firebaseToken);
        Task<SettingsDto> GetUserSettings(int pupilId);
        Task<bool?> UserSessionBegins(string type);
        Task<bool?> GetEmployeeAccess();

        /// <summary>
        /// The version comes back as a pair of integers, chosen by the version type passed in.
        /// </summary>
        Task<Tuple<int, int>> GetMobileAppVersion(enumMobileAppVersion type);
        Task<EmployeeMenuSettingsDto> GetEmployeeMenuSettings();
    }
}
