/*
 * Stand-in for Mono.Android's Android.Views (View, ViewGroup, LayoutInflater, menus, the window)
 * and Android.Views.InputMethods. Views keep their state and raise their events; nothing is drawn.
 * The inflater reads the app's layout XML (see Android.Device.Layouts).
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Device;
using Android.Graphics;

namespace Android.Views
{
    public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }

    [Flags]
    public enum WindowManagerFlags { NotTouchable = 0x10, Secure = 0x2000 }

    [Flags]
    public enum SoftInput { AdjustResize = 0x10, AdjustPan = 0x20, StateHidden = 0x2 }

    public class Window : Java.Lang.Object
    {
        public WindowManagerFlags Flags { get; private set; }

        public void AddFlags(WindowManagerFlags flags) => Flags |= flags;
        public void ClearFlags(WindowManagerFlags flags) => Flags &= ~flags;
    }

    public interface IViewParent { }

    public class View : Java.Lang.Object
    {
        private sealed class Token : Java.Lang.Object, Android.OS.IBinder { }

        public View(Context context) { Context = context; }

        public Context Context { get; }
        public int Id { get; set; }
        public ViewStates Visibility { get; set; }
        public bool Enabled { get; set; } = true;
        public Java.Lang.Object Tag { get; set; }
        public string ContentDescription { get; set; }
        public IViewParent Parent { get; internal set; }
        public ViewGroup.LayoutParams LayoutParameters { get; set; } = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
        public Android.Graphics.Drawables.Drawable Background { get; set; }
        /// <summary>The device lays every view out at the full width of its screen.</summary>
        public int MeasuredWidth => Android.Content.Res.Resources.System.DisplayMetrics.WidthPixels;
        /// <summary>
        /// Left, Top, Right and Bottom stay 0 because nothing is laid out; Android sets them at
        /// each layout pass.
        /// </summary>
        public int Left { get; }
        public int Top { get; }
        public int Right { get; }
        public int Bottom { get; }
        public Android.OS.IBinder WindowToken { get; } = new Token();
        private static int _nextId;

        public event EventHandler Click;

        internal bool HasClick => Click != null;

        internal void RaiseClick() => Click?.Invoke(this, EventArgs.Empty);

        public T FindViewById<T>(int id) where T : View => (T)Find(id);

        internal virtual View Find(int id) => Id == id && id != 0 ? this : null;

        /// <summary>The item views of a list, asked of its adapter; null for other views.</summary>
        internal virtual List<Row> Rows() => null;

        public static int GenerateViewId() => System.Threading.Interlocked.Increment(ref _nextId);

        public void SetBackgroundColor(Color color) => Background = new Android.Graphics.Drawables.ColorDrawable(color);

        public void SetBackgroundResource(int resid) => Background = DeviceState.Drawable(resid);

        public void BringToFront() => (Parent as ViewGroup)?.MoveToEnd(this);

        /// <summary>
        /// Focus always moves and true is returned; Android returns false for a view that is not
        /// focusable or not shown.
        /// </summary>
        public bool RequestFocus()
        {
            DeviceState.Focus = this;
            return true;
        }
    }

    public class ViewGroup : View, IViewParent
    {
        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public int Width { get; set; }
            public int Height { get; set; }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height) { }

            public int LeftMargin { get; set; }
            public int TopMargin { get; set; }
            public int RightMargin { get; set; }
            public int BottomMargin { get; set; }
        }

        private readonly List<View> _children = new List<View>();

        public ViewGroup(Context context) : base(context) { }

        public int ChildCount => _children.Count;

        /// <summary>
        /// A child that already has a parent is moved here; Android throws IllegalStateException
        /// and requires the child to be removed first.
        /// </summary>
        public void AddView(View child)
        {
            (child.Parent as ViewGroup)?.RemoveView(child);
            _children.Add(child);
            child.Parent = this;
        }

        public void RemoveView(View view)
        {
            if (_children.Remove(view))
                view.Parent = null;
        }

        public void RemoveAllViews()
        {
            foreach (var child in _children)
                child.Parent = null;
            _children.Clear();
        }

        internal void MoveToEnd(View child)
        {
            if (_children.Remove(child))
                _children.Add(child);
        }

        internal IReadOnlyList<View> Children => _children;

        internal override View Find(int id)
        {
            if (base.Find(id) is View self)
                return self;
            foreach (var child in _children)
                if (child.Find(id) is View found)
                    return found;
            return null;
        }
    }

    public class LayoutInflater : Java.Lang.Object
    {
        private readonly Context _context;
        private readonly AndroidX.Fragment.App.Fragment _fragment;

        internal LayoutInflater(Context context, AndroidX.Fragment.App.Fragment fragment)
        {
            _context = context;
            _fragment = fragment;
        }

        public static LayoutInflater From(Context context) => new LayoutInflater(context, null);

        public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            var view = Layouts.Inflate(DeviceState.LayoutName(resource), _context, _fragment);
            // When attachToRoot is false the root is ignored; Android still uses it to make the
            // layout params of the inflated view.
            if (root == null || !attachToRoot)
                return view;
            root.AddView(view);
            return root;
        }
    }

    public interface IMenuItem
    {
        int ItemId { get; }
        string Title { get; }
        bool IsChecked { get; }
        IMenuItem SetTitle(string title);
        IMenuItem SetIcon(int iconRes);
        IMenuItem SetChecked(bool isChecked);
    }

    public interface IMenu
    {
        IMenuItem Add(int groupId, int itemId, int order, string title);
        IMenuItem FindItem(int id);
        IMenuItem GetItem(int index);
        int Size();
        void Clear();
    }

    internal sealed class Menu : IMenu
    {
        internal readonly List<Item> Items = new List<Item>();

        /// <summary>
        /// Group and order are ignored, so items keep the order they were added in; Android sorts
        /// menu items by their order.
        /// </summary>
        public IMenuItem Add(int groupId, int itemId, int order, string title)
        {
            var item = new Item(itemId, title);
            Items.Add(item);
            return item;
        }

        public IMenuItem FindItem(int id) => Items.Find(i => i.ItemId == id);
        public IMenuItem GetItem(int index) => Items[index];
        public int Size() => Items.Count;
        public void Clear() => Items.Clear();

        internal sealed class Item : Java.Lang.Object, IMenuItem
        {
            public Item(int id, string title) { ItemId = id; Title = title; }

            public int ItemId { get; }
            public string Title { get; private set; }
            public bool IsChecked { get; private set; }
            public int Icon { get; private set; }

            public IMenuItem SetTitle(string title) { Title = title; return this; }
            public IMenuItem SetIcon(int iconRes) { Icon = iconRes; return this; }
            public IMenuItem SetChecked(bool isChecked) { IsChecked = isChecked; return this; }
        }
    }
}

namespace Android.Views.InputMethods
{
    public class InputMethodManager : Java.Lang.Object
    {
        /// <summary>The device has no keyboard on screen: hiding it only clears the focus.</summary>
        public bool HideSoftInputFromWindow(Android.OS.IBinder windowToken, int flags)
        {
            if (DeviceState.Focus?.WindowToken == windowToken)
                DeviceState.Focus = null;
            return true;
        }
    }
}
