/*
 * Constant fragment tags; a fragment added under one of these is found again only by the same
 * string.
 */
namespace SybeDor.Common.Android.Common
{
    public static class FragmentTag
    {
        public const string ReportAbsenceFragment = "reportAbsenceFragment";
        public const string TimePickerFragment = "TimePickerFragment";
        public const string ConsentsFragment = "ConsentsFragment";
        public const string MoreMenuFragment = "MoreMenuFragment";
    }
}
