/*
 * Extension that reports true when the string contains any '<' or '>' character.
 */
using System.Text.RegularExpressions;

namespace SybeDor.Core.Helper
{
    public static class VerificationHelper
    {
        public static bool HasHtmlTags(this string value)
        {
            return Regex.IsMatch(value, "[<>]");
        }
    }
}
