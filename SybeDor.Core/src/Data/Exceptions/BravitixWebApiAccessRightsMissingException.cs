/*
 * An exception with an optional message, meant for missing access rights on the web API.
 */
using System;

namespace SybeDor.Core.Data.Exceptions
{
    public class BravitixWebApiAccessRightsMissingException : Exception
    {
        public BravitixWebApiAccessRightsMissingException(string message) : base(message)
        {
        }

        public BravitixWebApiAccessRightsMissingException()
        {
        }
    }
}
