/*
 * Maps a bool to Visible or Gone, where Gone also frees layout space, and converts dp to pixels.
 */
using Android.App;
using Android.Util;
using Android.Views;

namespace SybeDor.Common.Android.Helper
{
    public class UiHelper
    {
        public static ViewStates GetViewVisibilityState(bool isVisible)
        {
            return isVisible ? ViewStates.Visible : ViewStates.Gone;
        }

        public static int ConvertDpToPx(int dp)
        {
            var displayMetrics = Application.Context.Resources.DisplayMetrics;
            // DensityDpi over the default 160 gives the scale: 10 dp at 480 dpi is 30 px, and at
            // 420 dpi 26.25 rounds to 26.
            return (int)System.Math.Round(dp * ((float)displayMetrics.DensityDpi / (int)DisplayMetricsDensity.Default));
        }
    }
}
