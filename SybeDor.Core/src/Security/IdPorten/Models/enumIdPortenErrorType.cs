/*
 * Names the points where an ID-porten login can fail, from authentication through user info
 * retrieval.
 */
namespace SybeDor.Core.Security.IdPorten.Models
{
    public enum enumIdPortenErrorType
    {
        AuthenticationFailed,
        AuthenticationCodeParseFailed,
        AccessTokenRetrievalFailed,
        UserInfoRetrievalFailed
    }
}
