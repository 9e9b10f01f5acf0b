/*
 * Reads a public property named Instance by reflection and casts it to T, and renders any Drawable
 * into a Bitmap.
 */
using System.Reflection;
using Android.Graphics;
using Android.Graphics.Drawables;

namespace SybeDor.Common.Android.Helper
{
    public static class CastHelper
    {
        public static T? GetInstance<T>(object objectToCast) where T : class
        {
            // The result is null when objectToCast is null, has no such property, or the value is
            // not a T.
            var instanceProperty = objectToCast?.GetType().GetProperty("Instance");
            return instanceProperty?.GetValue(objectToCast, null) as T;
        }
        public static Bitmap? DrawableToBitmap(Drawable drawable)
        {
            Bitmap? bitmap;

            // The drawable's own bitmap is returned as is, so changes to it show in the drawable.
            if (drawable is BitmapDrawable bitmapDrawable && bitmapDrawable.Bitmap != null)
            {
                return bitmapDrawable.Bitmap;
            }

            // Drawables without an intrinsic size report non-positive values, such as -1 for a
            // color drawable, so a 1x1 bitmap keeps CreateBitmap valid.
            if (drawable.IntrinsicWidth <= 0 || drawable.IntrinsicHeight <= 0)
            {
                bitmap = Bitmap.CreateBitmap(1, 1, Bitmap.Config.Argb8888);
            }
            else
            {
                bitmap = Bitmap.CreateBitmap(drawable.IntrinsicWidth, drawable.IntrinsicHeight, Bitmap.Config.Argb8888);
            }

            Canvas canvas = new Canvas(bitmap);
            drawable.SetBounds(0, 0, canvas.Width, canvas.Height);
            drawable.Draw(canvas);
            return bitmap;
        }
    }
}
