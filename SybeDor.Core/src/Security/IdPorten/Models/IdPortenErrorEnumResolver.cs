/*
 * Turns an IdPorten error kind into a fixed English description, so for example
 * AuthenticationFailed gives Authentication failed.
 */
using SybeDor.Core.Enums;

namespace SybeDor.Core.Security.IdPorten.Models
{
    public static class IdPortenErrorEnumResolver
    {
        public static string ResolveError(enumIdPortenErrorType errorType)
        {
            switch (errorType)
            {
                case enumIdPortenErrorType.AccessTokenRetrievalFailed:
                    return "Access token retrieval failed";
                case enumIdPortenErrorType.AuthenticationCodeParseFailed:
                    return "Authentication code parse failed";
                case enumIdPortenErrorType.AuthenticationFailed:
                    return "Authentication failed";
                case enumIdPortenErrorType.UserInfoRetrievalFailed:
                    return "User info retrieval failed";
                // Any value not listed, including an integer cast to the enum, returns Unknown
                // type instead of throwing.
                default:
                    return "Unknown type";
            }
        }
    }
}
