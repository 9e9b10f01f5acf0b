/*
 * Thrown when a token refresh fails, or when a parsed response has status 401.
 */
using System;

namespace SybeDor.Core.Data.Exceptions
{
    public class BravitixWebApiCustomException : Exception
    {
        public BravitixWebApiCustomException(string message) : base(message)
        {
        }

        public BravitixWebApiCustomException()
        {
        }
    }
}
