/*
 * Sets the client id and secret that the base connection uses in its Basic header when the
 * employee app refreshes or updates tokens.
 */
using SybeDor.Core.Interface;

namespace SybeDor.Core.Helper
{
    public class BravitixMobileClientConnectionEmployeeApp : BravitixMobileClientConnection
    {
        public BravitixMobileClientConnectionEmployeeApp(IStorageService storageService, BravitixMobileHttpClient httpClient)
            : base(storageService, httpClient)
        {
            ClientId = AppData.BravitixMobileApiEmployees.ClientId;
            SecretId = AppData.BravitixMobileApiEmployees.Secret;
        }
    }
}
