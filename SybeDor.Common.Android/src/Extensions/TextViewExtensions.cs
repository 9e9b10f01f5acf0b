/*
 * Marks a label as mandatory with a colored leading asterisk and a spoken description.
 */
using Android.Graphics;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using SybeDor.Translations;

namespace SybeDor.Common.Android.Extensions
{
    public static class TextViewExtensions
    {
        public static void MarkAsMandatory(this TextView textView, string text, int color)
        {
            var spannableStringBuilder = new SpannableStringBuilder($"*{text}");
            // Span 0 to 1 covers only the asterisk, and color is a resource id resolved through
            // the view's context. ExclusiveExclusive keeps inserted text from taking the color.
            spannableStringBuilder.SetSpan(new ForegroundColorSpan(new Color(textView.Context.GetColor(color))), 0, 1, SpanTypes.ExclusiveExclusive);
            textView.SetText(spannableStringBuilder, TextView.BufferType.Spannable);
            // The description replaces the asterisk with the localized mandatory word for
            // accessibility.
            textView.ContentDescription = $"{AppResources.Common_Mandatory} {text}";
        }
    }
}
