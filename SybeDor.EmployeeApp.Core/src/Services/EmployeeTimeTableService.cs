/*
 * Fetches the employee's timetable for a school and a date. It sends both as query parameters,
 * deserializes the JSON list with Newtonsoft, and throws HttpRequestException when the status
 * fails or the body deserializes to null.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using SybeDor.Core.Data;
using SybeDor.Core.Data.Dto.TimeTable;
using SybeDor.Core.Interface;
using SybeDor.EmployeeApp.Core.Interfaces;

namespace SybeDor.EmployeeApp.Core.Services
{    
    public class EmployeeTimeTableService : IEmployeeTimeTableService
    {
        private readonly IBravitixMobileClientConnection _clientConnection;
        private readonly IStorageService _storageService;

        public EmployeeTimeTableService(IBravitixMobileClientConnection clientConnection, IStorageService storageService)
        {
            _clientConnection = clientConnection;
            _storageService = storageService;
        }

        public async Task<List<TimeTableDto>> GetEmployeeTimeTable(Guid schoolId, DateTime date)
        {
            var parameters = new Dictionary<string, string>()
            {
                { "schoolId", schoolId.ToString() },
                { "date", date.ToString(CultureInfo.InvariantCulture)}
            };

            var response = await _clientConnection.GetRawResponse(AppData.BravitixMobileApiEmployees.GetEmployeeTimeTable(_storageService), parameters);
            if (response.IsSuccessStatusCode)
            {
                var result = JsonConvert.DeserializeObject<List<TimeTableDto>>(await response.Content.ReadAsStringAsync());
                // A success status whose body is JSON null falls through to the throw, so the
                // message then shows a success code such as "200 OK".
                if (result != null)
                {
                    return result;
                }
            }
            throw new HttpRequestException($"Exception in EmployeeTimeTableService - GetEmployeeTimeTable: {(int)response.StatusCode} {response.StatusCode}");
        }
    }
}
