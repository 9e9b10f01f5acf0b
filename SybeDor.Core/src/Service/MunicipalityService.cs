/*
 * Loads the municipalities a user can choose from, with one list for the parent app and one for
 * the employee app. Both methods use the connection's GET without authorization and parse the JSON
 * body into a dictionary from string to string. A success whose body parses to null yields an
 * empty dictionary, and a failed status throws with the numeric and named code.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using SybeDor.Core.Interface;

namespace SybeDor.Core.Service
{
    public class MunicipalityService : IMunicipalityService
    {
        private readonly IBravitixMobileClientConnection _clientConnection;

        public MunicipalityService(IBravitixMobileClientConnection clientConnection)
        {
            _clientConnection = clientConnection;
        }

        public async Task<Dictionary<string, string>> GetMunicipalitiesForParentApp()
        {
            // Starts as an empty dictionary, so a success response whose body deserializes to null
            // still returns an empty dictionary rather than null.
            var returnList = new Dictionary<string, string>();
            var rawResponse = await _clientConnection.SendGetWithoutAuthorization(AppData.BravitixMobileApi.GetMunicipalitiesForParentAppUrl);

            if (rawResponse.IsSuccessStatusCode)
            {
                // Keys and values are used exactly as the server sends them; a body that is not a
                // JSON object of strings makes Newtonsoft throw here.
                var result = JsonConvert.DeserializeObject<Dictionary<string, string>>(await rawResponse.Content.ReadAsStringAsync());
                if (result != null)
                {
                    returnList = result;
                }
            }
            else
            {
                // The message names the service, the method and the status, e.g. 503
                // ServiceUnavailable.
                throw new HttpRequestException(
                    $"Exception in {nameof(MunicipalityService)} - {nameof(GetMunicipalitiesForParentApp)}: " + $"{(int)rawResponse.StatusCode} {rawResponse.StatusCode}");

            }

            return returnList;
        }
        
        /// <summary>
        /// Follows the same flow as the parent list but against the employee endpoint. The two
        /// methods differ only in the URL and in the method name used in the exception message.
        /// </summary>
        public async Task<Dictionary<string, string>> GetMunicipalitiesForEmployeeApp()
        {
            var returnList = new Dictionary<string, string>();
            var rawResponse = await _clientConnection.SendGetWithoutAuthorization(AppData.BravitixMobileApi.GetMunicipalitiesForEmployeeAppUrl);

            if (rawResponse.IsSuccessStatusCode)
            {
                var result = JsonConvert.DeserializeObject<Dictionary<string, string>>(await rawResponse.Content.ReadAsStringAsync());
                if (result != null)
                {
                    returnList = result;
                }
            }
            else
            {
                throw new HttpRequestException(
                    $"Exception in {nameof(MunicipalityService)} - {nameof(GetMunicipalitiesForEmployeeApp)}: " + $"{(int)rawResponse.StatusCode} {rawResponse.StatusCode}");

            }

            return returnList;
        }
    }
}
