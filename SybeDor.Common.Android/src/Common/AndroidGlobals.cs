/*
 * Shared, writable badge offsets; any code can change them at runtime.
 */
namespace SybeDor.Common.Android.Common
{
    public static class AndroidGlobals
    {
        public static int BadgeHorizontalOffset = -10;
        public static int BadgeVerticalOffset = 15;
    }
}
