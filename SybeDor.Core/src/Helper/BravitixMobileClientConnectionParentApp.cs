/*
 * Sets the client id and secret that the base connection uses in its Basic header when the parent
 * app refreshes or updates tokens.
 */
using SybeDor.Core.Interface;

namespace SybeDor.Core.Helper
{
    public class BravitixMobileClientConnectionParentApp : BravitixMobileClientConnection
    {
        public BravitixMobileClientConnectionParentApp(IStorageService storageService, BravitixMobileHttpClient httpClient)
            : base(storageService, httpClient)
        {
            ClientId = AppData.BravitixMobileApiParents.ClientId;
            SecretId = AppData.BravitixMobileApiParents.Secret;
        }
    }
}
