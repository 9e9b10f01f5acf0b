/*
 * Reads the server's current time through the client connection. The body is read before the
 * status is checked. On success it is parsed as a JSON integer and turned into a DateTime, and any
 * other status throws with the numeric and named code.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using SybeDor.Core.Interface;
using Newtonsoft.Json;

namespace SybeDor.Core.Service
{
    public class SessionService : ISessionService
    {

        private readonly IBravitixMobileClientConnection _clientConnection;

        public SessionService(IBravitixMobileClientConnection clientConnection)
        {
            _clientConnection = clientConnection;
        }

        public async Task<DateTime> GetServerDateTime()
        {
            var response = await _clientConnection.GetRawResponse(AppData.BravitixMobileApi.ServerDateTimeUrl);
            var result = await response.Content.ReadAsStringAsync();

            if (response.IsSuccessStatusCode)
            {
                var returnDate = JsonConvert.DeserializeObject<Int64>(result);

                // The integer is taken as a DateTime tick count of 100-nanosecond units. The
                // result has Kind Unspecified, so no time zone is attached, and a value outside
                // the tick range throws ArgumentOutOfRangeException.
                return new DateTime(returnDate);
            }

            throw new HttpRequestException($"Exception in {nameof(SessionService)} - {nameof(GetServerDateTime)}: " + 
                                           $"{(int)response.StatusCode} {response.StatusCode.ToString()}");
        }
    }
}
