using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using SybeDor.Common.Android.Extensions;
using SybeDor.Common.Android.Helper;
using SybeDor.Translations;
using Xunit;

namespace SybeDor.Tests.Android
{
    [Collection("Device")]
    public class UiHelpersTests
    {
        [Fact]
        public void MarkAsMandatory_stars_the_text_and_says_so_to_screen_readers()
        {
            var textView = new TextView(TestDevice.Start());

            textView.MarkAsMandatory("Comment", global::Android.Resource.Color.Black);

            Assert.Equal("*Comment", textView.Text);
            Assert.Equal($"{AppResources.Common_Mandatory} Comment", textView.ContentDescription);
        }

        [Fact]
        public void FromHtml_and_UiHelper_give_text_visibility_and_pixels()
        {
            TestDevice.Start();

            Assert.Equal("Hi & bye", "<b>Hi</b> &amp; bye".FromHtml().ToString());
            Assert.Equal(ViewStates.Visible, UiHelper.GetViewVisibilityState(true));
            Assert.Equal(ViewStates.Gone, UiHelper.GetViewVisibilityState(false));
            Assert.Equal(20, UiHelper.ConvertDpToPx(10));
        }

        [Fact]
        public void DrawableToBitmap_keeps_a_bitmap_and_makes_one_otherwise()
        {
            var bitmap = Bitmap.CreateBitmap(4, 3, Bitmap.Config.Argb8888);

            Assert.Same(bitmap, CastHelper.DrawableToBitmap(new BitmapDrawable(null, bitmap)));
            var made = CastHelper.DrawableToBitmap(new ColorDrawable(Color.White));
            Assert.Equal((1, 1), (made.Width, made.Height));
        }
    }
}
