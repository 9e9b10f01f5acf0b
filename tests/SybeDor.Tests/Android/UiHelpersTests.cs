/*
 * Helpers of the shared Android library: a mandatory field's label and a drawable made a bitmap.
 */
using Android.Graphics;
using Android.Graphics.Drawables;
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
        public void MarkAsMandatoryStarsTheTextAndSaysSoToScreenReaders()
        {
            var textView = new TextView(TestDevice.Start());

            textView.MarkAsMandatory("Comment", global::Android.Resource.Color.Black);

            // The label gets a leading star, while screen readers hear the mandatory word in its
            // place.
            Assert.Equal("*Comment", textView.Text);
            Assert.Equal($"{AppResources.Common_Mandatory} Comment", textView.ContentDescription);
        }

        [Fact]
        public void DrawableToBitmapKeepsABitmapAndMakesOneOtherwise()
        {
            var bitmap = Bitmap.CreateBitmap(4, 3, Bitmap.Config.Argb8888);

            // A bitmap drawable hands back its own bitmap instance.
            Assert.Same(bitmap, CastHelper.DrawableToBitmap(new BitmapDrawable(null, bitmap)));
            // A colour drawable has no size of its own, so the bitmap made from it is 1 by 1.
            var made = CastHelper.DrawableToBitmap(new ColorDrawable(Color.White));
            Assert.Equal((1, 1), (made.Width, made.Height));
        }
    }
}
