/*
 * The device's layout inflater, in place of Android's: builds views from the app's
 * Resources/layout/*.xml beside its assembly. A tag names a view class (framework short names,
 * or the full name of an AndroidX, Material, bubble-view or app class in any case); android:id
 * "@+id/x" must be a field of the app's Resource.Id, "@android:id/x" one of Android.Resource.Id;
 * text and hint are literal or @string/x; <include> and <fragment android:name=...> are followed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;

namespace Android.Device
{
    /// <summary>
    /// Inflate finds the layout's XML file and passes its root to Build, which walks the child
    /// elements and creates each view by reflection. Types come from a table that ViewType builds
    /// from the framework and app assemblies, and rebuilds whenever DeviceState.App changes.
    /// Fragments are added through the owner's child manager, or else the activity's manager. Apply
    /// then sets ids and a few common attributes. Layout parameters, styles and most attributes are
    /// never read, unlike Android's inflater, which turns them into LayoutParams and styled values.
    /// </summary>
    internal static class Layouts
    {
        internal static readonly XNamespace A = "http://schemas.android.com/apk/res/android";
        internal static readonly XNamespace App = "http://schemas.android.com/apk/res-auto";
        private static Dictionary<string, Type> _types;
        private static Assembly _typesOf;

        public static View Inflate(string layout, Context context, Fragment owner)
        {
            var path = DeviceState.ResourcePath("layout", layout + ".xml");
            if (!System.IO.File.Exists(path))
                throw new InvalidOperationException($"layout {layout}: no file {path}");
            return Build(XDocument.Load(path).Root, context, owner, layout);
        }

        internal static int Pixels(string dimension)
        {
            var number = new string((dimension ?? string.Empty).TakeWhile(c => char.IsDigit(c) || c == '.').ToArray());
            // Units other than px are multiplied by a fixed factor of 2, unlike Android, which
            // scales dp and sp by the display's density. For example, "16dp" gives 32 and "16px"
            // gives 16. A value with no leading digits, such as "wrap_content", gives -1.
            return number.Length == 0 ? -1 : (int)Math.Round(double.Parse(number, System.Globalization.CultureInfo.InvariantCulture) * (dimension.EndsWith("px") ? 1 : 2));
        }

        private static View Build(XElement element, Context context, Fragment owner, string layout)
        {
            var tag = element.Name.LocalName;
            View view;
            if (tag == "include")
            {
                view = Inflate(Reference((string)element.Attribute("layout"), "@layout/", layout), context, owner);
            }
            else if (tag == "fragment" || tag.EndsWith(".FragmentContainerView") && element.Attribute(A + "name") != null)
            {
                view = Fragment(element, context, owner, layout);
            }
            else
            {
                // A <merge> becomes a FrameLayout holding its children, unlike Android's inflater,
                // which adds them straight to the given root and refuses a merge that has no root.
                var type = ViewType(tag == "merge" ? "FrameLayout" : tag) ?? throw new InvalidOperationException($"layout {layout}: no view class for <{tag}>");
                view = (View)Activator.CreateInstance(type, context);
                if (view is ViewGroup group)
                    foreach (var child in element.Elements().Where(e => e.Name.LocalName != "requestFocus"))
                        group.AddView(Build(child, context, owner, layout));
            }
            Apply(view, element, layout);
            return view;
        }

        private static View Fragment(XElement element, Context context, Fragment owner, string layout)
        {
            var name = (string)element.Attribute(A + "name") ?? (string)element.Attribute("class");
            var type = FindType(name, typeof(Fragment)) ?? throw new InvalidOperationException($"layout {layout}: no fragment class {name}");
            var manager = owner?.ChildFragmentManager ?? (context as FragmentActivity)?.SupportFragmentManager
                ?? throw new InvalidOperationException($"layout {layout}: a <fragment> needs a FragmentActivity");
            var fragment = (Fragment)Activator.CreateInstance(type);
            var id = Id((string)element.Attribute(A + "id"), layout);
            manager.AddInflated(fragment, id);
            manager.CreateView(fragment, null);
            var view = fragment.View ?? throw new InvalidOperationException($"layout {layout}: fragment {name} did not create a view");
            if (view.Id == 0) view.Id = id;
            return view;
        }

        private static void Apply(View view, XElement element, string layout)
        {
            if (element.Attribute(A + "id") is XAttribute id)
                view.Id = Id(id.Value, layout);
            switch ((string)element.Attribute(A + "visibility"))
            {
                case "gone": view.Visibility = ViewStates.Gone; break;
                case "invisible": view.Visibility = ViewStates.Invisible; break;
                case "visible": view.Visibility = ViewStates.Visible; break;
            }
            if ((string)element.Attribute(A + "enabled") == "false")
                view.Enabled = false;
            if ((string)element.Attribute(A + "background") is string background)
                view.Background = Drawable(background);
            if (view is ImageView image && (string)element.Attribute(A + "src") is string src)
                image.SetImageDrawable(Drawable(src));
            if (view is TextView text)
            {
                if (element.Attribute(A + "text") is XAttribute value) text.Text = Text(value.Value);
                if (element.Attribute(A + "hint") is XAttribute hint) text.Hint = Text(hint.Value);
                if (element.Attribute(A + "textColor") is XAttribute color && (color.Value.StartsWith("@color/") || color.Value.StartsWith("#")))
                    text.SetTextColor(new Android.Graphics.Color(DeviceState.ColorValue(color.Value)));
            }
            if (view is CompoundButton button && (string)element.Attribute(A + "checked") == "true")
                button.Checked = true;
            if (view is ProgressBar progress)
            {
                if (element.Attribute(A + "max") is XAttribute max) progress.Max = int.Parse(max.Value);
                if (element.Attribute(A + "progress") is XAttribute at) progress.Progress = int.Parse(at.Value);
            }
            if (view is AndroidX.AppCompat.Widget.Toolbar toolbar && element.Attribute(App + "title") is XAttribute title)
                toolbar.Title = Text(title.Value);
        }

        private static int Id(string value, string layout)
        {
            if (value == null) return 0;
            if (value.StartsWith("@android:id/"))
            {
                var name = value.Substring(12);
                var field = typeof(Android.Resource.Id).GetFields().FirstOrDefault(f => string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase));
                return field != null ? (int)field.GetValue(null) : throw new InvalidOperationException($"layout {layout}: '{value}' is not in Android.Resource.Id");
            }
            var own = value.StartsWith("@+id/") ? value.Substring(5) : value.StartsWith("@id/") ? value.Substring(4)
                : throw new InvalidOperationException($"layout {layout}: '{value}' is no id");
            return DeviceState.IdOf(own, layout);
        }

        private static Android.Graphics.Drawables.Drawable Drawable(string value) =>
            value.StartsWith("@drawable/") ? DeviceState.DrawableNamed(value.Substring(10))
            : value.StartsWith("@color/") || value.StartsWith("#") ? new Android.Graphics.Drawables.ColorDrawable(new Android.Graphics.Color(DeviceState.ColorValue(value)))
            : null;

        private static string Text(string value) => value.StartsWith("@string/") ? DeviceState.StringValue(value.Substring(8)) : value;

        private static string Reference(string value, string prefix, string layout) =>
            value != null && value.StartsWith(prefix) ? value.Substring(prefix.Length) : throw new InvalidOperationException($"layout {layout}: '{value}' is no {prefix}x");

        private static Type ViewType(string tag)
        {
            if (_types == null || _typesOf != DeviceState.App)
            {
                _typesOf = DeviceState.App;
                _types = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
                foreach (var type in typeof(View).Assembly.GetTypes().Concat(DeviceState.App.GetTypes())
                             .Where(t => typeof(View).IsAssignableFrom(t) && !t.IsAbstract && t.IsPublic))
                {
                    _types[type.FullName] = type;
                    if (type.Namespace.StartsWith("Google.")) _types["com." + type.FullName] = type;
                    if (type.Namespace is "Android.Widget" or "Android.Views" or "Android.Webkit") _types[type.Name] = type;
                }
            }
            return _types.GetValueOrDefault(tag);
        }

        private static Type FindType(string name, Type baseType) =>
            DeviceState.App.GetTypes().Concat(baseType.Assembly.GetTypes())
                .FirstOrDefault(t => baseType.IsAssignableFrom(t) && string.Equals(t.FullName, name, StringComparison.OrdinalIgnoreCase));
    }
}
