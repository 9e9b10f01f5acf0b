/*
 * Stand-in for Mono.Android's Android.Graphics (colours, bitmaps, canvas, typefaces, drawables),
 * Android.Text and Android.Text.Style. Colours, sizes and spans are kept as values; the device
 * draws nothing, so drawing calls leave no pixels.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Text.RegularExpressions;
using Android.Graphics;

namespace Android.Graphics
{
    /// <summary>
    /// Colours are packed ARGB ints that print as #AARRGGBB. Drawables report the sizes and colours
    /// set on them, and a spannable keeps each span with its range. Nothing here renders.
    /// </summary>
    public struct Color
    {
        public Color(int argb) { Argb = argb; }

        public int Argb { get; }

        public int ToArgb() => Argb;

        public static Color Black => new Color(unchecked((int)0xFF000000));
        public static Color White => new Color(unchecked((int)0xFFFFFFFF));
        public static Color Transparent => new Color(0);

        public override string ToString() => $"#{Argb:X8}";
    }

    public enum TypefaceStyle { Normal = 0, Bold = 1, Italic = 2, BoldItalic = 3 }

    public class Typeface : Java.Lang.Object
    {
        private Typeface(TypefaceStyle style) { Style = style; }

        public TypefaceStyle Style { get; }
        public static Typeface Default { get; } = new Typeface(TypefaceStyle.Normal);
        public static Typeface DefaultBold { get; } = new Typeface(TypefaceStyle.Bold);
    }

    public class Bitmap : Java.Lang.Object
    {
        private Bitmap(int width, int height) { Width = width; Height = height; }

        public int Width { get; }
        public int Height { get; }

        public static Bitmap CreateBitmap(int width, int height, Config config) =>
            width > 0 && height > 0 ? new Bitmap(width, height) : throw new ArgumentException("width and height must be > 0");

        public sealed class Config : Java.Lang.Object
        {
            private Config() { }
            public static Config Argb8888 { get; } = new Config();
        }
    }

    public class Canvas : Java.Lang.Object
    {
        public Canvas(Bitmap bitmap) { Width = bitmap.Width; Height = bitmap.Height; }

        public int Width { get; }
        public int Height { get; }

        /// <summary>The device draws nothing.</summary>
        public void DrawRect(float left, float top, float right, float bottom, Paint paint) { }
    }

    public class PorterDuff : Java.Lang.Object
    {
        public enum Mode { Clear = 0, Src = 1, SrcIn = 5, Multiply = 13 }
    }

    public class Xfermode : Java.Lang.Object { }

    public class PorterDuffXfermode : Xfermode
    {
        public PorterDuffXfermode(PorterDuff.Mode mode) { Mode = mode; }
        public PorterDuff.Mode Mode { get; }
    }

    public class Paint : Java.Lang.Object
    {
        public Xfermode Xfermode { get; private set; }

        public Xfermode SetXfermode(Xfermode xfermode) => Xfermode = xfermode;
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable : Java.Lang.Object
    {
        public virtual int IntrinsicWidth => -1;
        public virtual int IntrinsicHeight => -1;
        public (int Left, int Top, int Right, int Bottom) Bounds { get; private set; }

        public void SetBounds(int left, int top, int right, int bottom) => Bounds = (left, top, right, bottom);

        /// <summary>Each drawable the device hands out is already its own copy.</summary>
        public Drawable Mutate() => this;

        /// <summary>The device draws nothing.</summary>
        public virtual void Draw(Canvas canvas) { }
    }

    /// <summary>A shape drawable of the app (a &lt;shape&gt; XML): its colour and its &lt;size&gt;.</summary>
    public class GradientDrawable : Drawable
    {
        private readonly int _width, _height;

        internal GradientDrawable(string name, int width, int height)
        {
            Name = name;
            _width = width;
            _height = height;
        }

        internal string Name { get; }
        public Color? Color { get; private set; }
        public override int IntrinsicWidth => _width;
        public override int IntrinsicHeight => _height;

        public void SetColor(int argb) => Color = new Color(argb);
    }

    public class ColorDrawable : Drawable
    {
        public ColorDrawable() { }
        public ColorDrawable(Color color) { Color = color; }

        public Color Color { get; set; }
    }

    public class BitmapDrawable : Drawable
    {
        /// <summary>
        /// The resources argument is ignored.
        /// </summary>
        public BitmapDrawable(Android.Content.Res.Resources res, Bitmap bitmap) { Bitmap = bitmap; }

        public Bitmap Bitmap { get; }
        public override int IntrinsicWidth => Bitmap?.Width ?? -1;
        public override int IntrinsicHeight => Bitmap?.Height ?? -1;
    }
}

namespace Android.Text
{
    public static class TextUtils
    {
        public enum TruncateAt { Start = 0, Middle = 1, End = 2, Marquee = 3 }
    }

    [Flags]
    public enum SpanTypes { InclusiveExclusive = 17, InclusiveInclusive = 18, ExclusiveExclusive = 33, ExclusiveInclusive = 34 }

    [Flags]
    public enum FromHtmlOptions { ModeLegacy = 0, ModeCompact = 63 }

    public interface ISpanned : Java.Lang.ICharSequence { }

    public interface ISpannable : ISpanned
    {
        void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags);
    }

    public class SpannableString : Java.Lang.Object, ISpannable
    {
        private readonly string _text;
        internal readonly List<(Java.Lang.Object What, int Start, int End)> Spans = new List<(Java.Lang.Object, int, int)>();

        public SpannableString(string text) { _text = text ?? string.Empty; }

        public void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags)
        {
            if (start < 0 || end > _text.Length || start > end)
                throw new IndexOutOfRangeException($"span {start}..{end} outside text of length {_text.Length}");
            // The flags are not kept, and a bad range throws IndexOutOfRangeException where
            // Android throws Java's IndexOutOfBoundsException.
            Spans.Add((what, start, end));
        }

        public override string ToString() => _text;
        public IEnumerator<char> GetEnumerator() => _text.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class SpannableStringBuilder : SpannableString
    {
        public SpannableStringBuilder(string text) : base(text) { }
    }

    public static class Html
    {
        public static ISpanned FromHtml(string source) => FromHtml(source, FromHtmlOptions.ModeLegacy);

        /// <summary>The text of the HTML: tags dropped, line and paragraph breaks kept, entities decoded.</summary>
        public static ISpanned FromHtml(string source, FromHtmlOptions flags)
        {
            var text = Regex.Replace(source ?? string.Empty, @"<br\s*/?>", "\n", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"</p\s*>", "\n\n", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, "<[^>]*>", string.Empty);
            // The flags are ignored and no spans are made. In Android, compact mode ends
            // paragraphs with one line break rather than two, and tags such as <b> become style
            // spans. Here every mode gives the same plain text.
            return new SpannableString(WebUtility.HtmlDecode(text).TrimEnd('\n'));
        }
    }

    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(IEnumerable<char> text, int start, int before, int after)
        {
            Text = text;
            Start = start;
            BeforeCount = before;
            AfterCount = after;
        }

        public IEnumerable<char> Text { get; }
        public int Start { get; }
        public int BeforeCount { get; }
        public int AfterCount { get; }
    }
}

namespace Android.Text.Style
{
    public class ForegroundColorSpan : Java.Lang.Object
    {
        public ForegroundColorSpan(Color color) { ForegroundColor = color.ToArgb(); }
        public int ForegroundColor { get; }
    }

    public class StyleSpan : Java.Lang.Object
    {
        public StyleSpan(TypefaceStyle style) { Style = style; }
        public TypefaceStyle Style { get; }
    }
}
