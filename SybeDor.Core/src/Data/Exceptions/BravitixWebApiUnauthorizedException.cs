/*
 * Thrown when the token endpoint rejects a refresh with status 401 or 400.
 */
using System;

namespace SybeDor.Core.Data.Exceptions
{
    public class BravitixWebApiUnauthorizedException : Exception
    {
        public BravitixWebApiUnauthorizedException(string message) : base(message)
        {
        }

        public BravitixWebApiUnauthorizedException()
        {
        }
    }
}
