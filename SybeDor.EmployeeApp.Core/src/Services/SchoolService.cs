/*
 * Loads the employee's schools sorted by name, and reads the server's clock. Both requests are
 * GETs without parameters, and the client connection parses their JSON replies. The school list
 * becomes an empty list when the parse result is null.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using SybeDor.Core.Data;
using SybeDor.Core.Interface;
using SybeDor.EmployeeApp.Core.Interfaces;
using SybeDor.EmployeeApp.Core.Model;

namespace SybeDor.EmployeeApp.Core.Services
{
    public class SchoolService : ISchoolService
    {
        private IBravitixMobileClientConnection _clientConnection;
        private IStorageService _storageService;

        public SchoolService(IBravitixMobileClientConnection clientConnection,
                             IStorageService storageService)
        {
            _clientConnection = clientConnection;
            _storageService = storageService;
        }

        public async Task<List<SchoolModel>> GetSchools()
        {
            var returnList = new List<SchoolModel>();

            // The URL is built from the storage service and the employee school list path, and no
            // query parameters are sent.
            var response = await _clientConnection.GetRawResponse(AppData.BravitixMobileApi.GetUrl(_storageService, AppData.BravitixMobileApiEmployees.GetEmployeeSchoolsList));

            var schoolModels = await _clientConnection.ParseJsonResponse<List<SchoolModel>>(response, $"Exception in SchoolService - GetSchools: {(int)response.StatusCode} {response.StatusCode}");

            if (schoolModels != null)
            {
                // Sorted by Name using the default string comparer, so the order follows the
                // current culture.
                returnList = schoolModels.OrderBy(s => s.Name).ToList();
            }
            return returnList;
        }

        public async Task<System.DateTime> GetServerDateTime()
        {
            // This URL is a fixed value and does not depend on the storage service.
            var response = await _clientConnection.GetRawResponse(AppData.BravitixMobileApi.ServerDateTimeUrl);
            var timeAsTicks = await _clientConnection.ParseJsonResponse<long>(response, $"Exception in SchoolService - GetServerDateTime: {(int)response.StatusCode} {response.StatusCode}");
            // The reply is taken as a tick count of 100 nanoseconds each, and the resulting
            // DateTime has Kind Unspecified.
            return new System.DateTime(timeAsTicks);
        }
    }
}
