/*
 * Wraps the platform API calls about the signed-in user: profile, login bookkeeping, device token
 * registration, access checks, settings, session start, app version and employee menu settings.
 * Every call goes through the shared client connection. URLs come from AppData helpers that take
 * the storage service, and some request values, such as login type and selected school, are read
 * from secure storage at call time. Fetch methods parse JSON on success and throw on failure,
 * while update methods only report whether the status was successful.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using SybeDor.Core.Data;
using SybeDor.Core.Data.Dto;
using SybeDor.Core.Data.Exceptions;
using SybeDor.Core.Enums;
using SybeDor.Core.Interface;
using SybeDor.Core.Service.AuthenticationService.Models;
using Newtonsoft.Json;

namespace SybeDor.Core.Service.UserService
{
    public class UserService : IUserService
    {
        private readonly IBravitixMobileClientConnection _clientConnection;
        private readonly IStorageService _storageService;

        public UserService(IBravitixMobileClientConnection clientConnection, IStorageService storageService)
        {
            _clientConnection = clientConnection;
            _storageService = storageService;
        }

        /// <summary>
        /// Returns the current user's profile. A 401 becomes the access-rights exception and any
        /// other failure an HttpRequestException. A success whose body parses to null also throws,
        /// so the caller gets either a non-null object or an exception.
        /// </summary>
        public async Task<PersonDto> GetCurrentUser()
        {
            PersonDto personDto;
            var rawResponse = await _clientConnection.GetRawResponse(AppData.BravitixMobileApi.GetCurrentUserUrl(_storageService));

            if (rawResponse.IsSuccessStatusCode)
            {
                personDto = JsonConvert.DeserializeObject<PersonDto>(await rawResponse.Content.ReadAsStringAsync());
            }
            else
            {
                if (rawResponse.StatusCode == HttpStatusCode.Unauthorized)
                {
                    throw new BravitixWebApiAccessRightsMissingException();
                }

                // Statuses other than 401, e.g. 500, end up here with the code and its name in the
                // message.
                throw new HttpRequestException($"Exception in {nameof(UserService)} - GetCurrentParent: " +
                                               $"{(int)rawResponse.StatusCode} {rawResponse.StatusCode.ToString()}");
            }

            if (personDto == null)
            {
                throw new Exception("User service - GetCurrentParent exception - currentUser null");
            }

            return personDto;
        }

        public async Task<bool?> UpdateLoginInfo(string deviceType, enumAppType appType)
        {
            // The login type is read from secure storage when the call is made, so it reflects
            // whatever was last stored under that key; a missing key gives null.
            var model = new LogInInfoModel
            {
                OsType = deviceType,
                LoginType = _storageService.GetStorageValue(AppData.Globals.LoginType),
                UseLoginType = true

            };

            var getUrl = string.Empty;
            // The app type chooses between the parents and the employees login-info endpoint.
            switch (appType)
            {
                case enumAppType.ParentApp: getUrl = AppData.BravitixMobileApiParents.UpdateParentLoginInfoUrl(_storageService); break;
                case enumAppType.EmployeeApp: getUrl = AppData.BravitixMobileApiEmployees.UpdateEmployeeLoginInfoUrl(_storageService); break;
            }
            var rawResponse = await _clientConnection.PostRawResponse(getUrl, JsonConvert.SerializeObject(model));

            // Returns true for any 2xx status and false otherwise, and the body is not read. The
            // nullable result is never null here.
            return rawResponse.IsSuccessStatusCode;
        }

        public async Task<bool?> UpdateParentDeviceToken(string firebaseToken)
        {
            var url = AppData.BravitixMobileApiParents.UpdateParentDeviceToken(_storageService);
            // The token is serialized as a JSON string, so a token abc is sent as "abc" with the
            // quotes, and a null token is sent as null.
            var rawResponse = await _clientConnection.PostRawResponse(url, JsonConvert.SerializeObject(firebaseToken));

            return rawResponse.IsSuccessStatusCode;
        }

        /// <summary>
        /// Works like the parent variant but posts to the employee device-token endpoint.
        /// </summary>
        public async Task<bool?> UpdateEmployeeDeviceToken(string firebaseToken)
        {
            var url = AppData.BravitixMobileApiEmployees.UpdateEmployeeDeviceToken(_storageService);
            var rawResponse = await _clientConnection.PostRawResponse(url, JsonConvert.SerializeObject(firebaseToken));

            return rawResponse.IsSuccessStatusCode;
        }



        /// <summary>
        /// Asks whether the signed-in parent may log in, and the body is a JSON boolean. A 401
        /// throws the access-rights exception and every other failure throws the custom exception.
        /// A false result therefore means the server answered successfully but refused access.
        /// </summary>
        public async Task<bool?> GetParentAccess()
        {
            var getUrl = AppData.BravitixMobileApiParents.GetParentAccessToLoginUrl(_storageService);
            var rawResponse = await _clientConnection.GetRawResponse(getUrl);
            if (rawResponse.IsSuccessStatusCode)
            {
                return JsonConvert.DeserializeObject<bool>(await rawResponse.Content.ReadAsStringAsync());
            }
            else if (rawResponse.StatusCode == HttpStatusCode.Unauthorized)
            {
                throw new BravitixWebApiAccessRightsMissingException();
            }
            else
            {
                throw new BravitixWebApiCustomException();
            }
        }

        /// <summary>
        /// Employee counterpart of GetParentAccess, with the same status handling.
        /// </summary>
        public async Task<bool?> GetEmployeeAccess()
        {
            var getUrl = AppData.BravitixMobileApiEmployees.GetEmployeeAccessToLoginUrl(_storageService);
            var rawResponse = await _clientConnection.GetRawResponse(getUrl);
            if (rawResponse.IsSuccessStatusCode)
            {
                return JsonConvert.DeserializeObject<bool>(await rawResponse.Content.ReadAsStringAsync());
            }
            else if (rawResponse.StatusCode == HttpStatusCode.Unauthorized)
            {
                throw new BravitixWebApiAccessRightsMissingException();
            }
            else
            {
                throw new BravitixWebApiCustomException();
            }

        }

        /// <summary>
        /// Settings are requested for one pupil, whose id is sent as a query parameter. If the body
        /// is JSON null, the returned DTO is null.
        /// </summary>
        public async Task<SettingsDto> GetUserSettings(int pupilId)
        {
            var param = new Dictionary<string, string>
            {
                { "pupilId", pupilId.ToString() },
            };

            var rawResponse = await _clientConnection.GetRawResponse(AppData.BravitixMobileApi.GetUserSettingsUrl(_storageService), param);
            if (rawResponse.IsSuccessStatusCode)
            {
                return JsonConvert.DeserializeObject<SettingsDto>(await rawResponse.Content.ReadAsStringAsync());
            }
            throw new HttpRequestException($"Exception in {nameof(UserService)} - {nameof(GetUserSettings)}: {(int)rawResponse.StatusCode} {rawResponse.StatusCode.ToString()}");
        }

        /// <summary>
        /// Tells the server that a session of the given type has started. The type string is passed
        /// through unchanged, and the result is only whether the status was 2xx.
        /// </summary>
        public async Task<bool?> UserSessionBegins(string type)
        {
            var parameters = new Dictionary<string, string>
            {
                { "type", type }
            };

            var rawResponse = await _clientConnection.GetRawResponse(AppData.BravitixMobileApi.SessionBeginsUrl, parameters);

            return rawResponse.IsSuccessStatusCode;
        }

        /// <summary>
        /// The enum is sent by its member name. The body is parsed as a Tuple, which Newtonsoft
        /// reads from an object such as {"Item1":2,"Item2":5}.
        /// </summary>
        public async Task<Tuple<int, int>> GetMobileAppVersion(enumMobileAppVersion type)
        {
            var parameters = new Dictionary<string, string>
            {
                { "type", type.ToString() }
            };

            var rawResponse = await _clientConnection.GetRawResponse(AppData.BravitixMobileApi.GetMobileAppVersionByTypeUrl, parameters);

            if (rawResponse.IsSuccessStatusCode)
            {
                return JsonConvert.DeserializeObject<Tuple<int, int>>(await rawResponse.Content.ReadAsStringAsync());
            }
            throw new HttpRequestException($"Exception in {nameof(UserService)} - {nameof(GetMobileAppVersion)}: {(int)rawResponse.StatusCode} {rawResponse.StatusCode.ToString()}");
        }

        public async Task<EmployeeMenuSettingsDto> GetEmployeeMenuSettings()
        {
            // The school id is the text stored when a school was selected. If nothing was stored
            // it is null, and that null goes into the parameters.
            var schoolId = _storageService.GetStorageValue(AppData.Globals.SelectedSchoolId);
            var parameters = new Dictionary<string, string>
            {
                { "schoolId", schoolId }
            };

            var rawResponse = await _clientConnection.GetRawResponse(AppData.BravitixMobileApiEmployees.GetEmployeeMenuSettings(_storageService), parameters);

            if (rawResponse.IsSuccessStatusCode)
            {
                return JsonConvert.DeserializeObject<EmployeeMenuSettingsDto>(await rawResponse.Content.ReadAsStringAsync());
            }
            throw new HttpRequestException($"Exception in {nameof(UserService)} - {nameof(GetEmployeeMenuSettings)}: {(int)rawResponse.StatusCode} {rawResponse.StatusCode.ToString()}");
        }
    }
}
