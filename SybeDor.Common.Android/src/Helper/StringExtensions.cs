/*
 * Parses HTML into styled text; from API 24 it passes ModeLegacy, matching the older
 * single-argument overload.
 */
using Android.OS;
using Android.Text;

namespace SybeDor.Common.Android.Helper
{
    public static class StringExtensions
    {
        public static ISpanned? FromHtml(this string? htmlString)
        {
            return Build.VERSION.SdkInt >= BuildVersionCodes.N ? Html.FromHtml(htmlString, FromHtmlOptions.ModeLegacy) : Html.FromHtml(htmlString);
        }
    }
}
