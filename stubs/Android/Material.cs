/*
 * Stand-in for Xamarin.Google.Android.Material (tabs, bottom navigation with badges, bottom sheet)
 * and the bubble-view binding (Com.Github.Library.Bubbleview). Selection raises the same events
 * the real widgets raise.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace Google.Android.Material.Tabs
{
    public class TabLayout : ViewGroup
    {
        internal readonly List<Tab> Tabs = new List<Tab>();
        private Tab _selected;

        public TabLayout(Context context) : base(context) { }

        public int SelectedTabPosition => _selected == null ? -1 : Tabs.IndexOf(_selected);

        public event EventHandler<TabSelectedEventArgs> TabSelected;

        public Tab NewTab() => new Tab(this);

        public Tab GetTabAt(int index) => index >= 0 && index < Tabs.Count ? Tabs[index] : null;

        /// <summary>As on Android, the first tab added is selected.</summary>
        public void AddTab(Tab tab)
        {
            Tabs.Add(tab);
            if (_selected == null)
                Select(tab);
        }

        public void RemoveAllTabs()
        {
            Tabs.Clear();
            _selected = null;
        }

        internal void Select(Tab tab)
        {
            // Selecting the tab that is already selected does nothing here; the Material TabLayout
            // raises TabReselected for it.
            if (tab == _selected) return;
            _selected = tab;
            TabSelected?.Invoke(this, new TabSelectedEventArgs(tab));
        }

        public class Tab : Java.Lang.Object
        {
            private readonly TabLayout _parent;

            internal Tab(TabLayout parent) { _parent = parent; }

            public string Text { get; private set; }
            public Java.Lang.Object Tag { get; private set; }
            public int Position => _parent.Tabs.IndexOf(this);
            public bool IsSelected => _parent._selected == this;

            public Tab SetText(string text) { Text = text; return this; }
            public Tab SetTag(Java.Lang.Object tag) { Tag = tag; return this; }
            public void Select() => _parent.Select(this);
        }

        public class TabSelectedEventArgs : EventArgs
        {
            public TabSelectedEventArgs(Tab tab) { Tab = tab; }
            public Tab Tab { get; }
        }
    }
}

namespace Google.Android.Material.Badge
{
    public class BadgeDrawable : global::Android.Graphics.Drawables.Drawable
    {
        public int Number { get; set; }
        public bool Visible { get; set; } = true;
        public int HorizontalOffset { get; set; }
        public int VerticalOffset { get; set; }
    }
}

namespace Google.Android.Material.BottomNavigation
{
    public class BottomNavigationView : FrameLayout
    {
        internal readonly Menu Items = new Menu();
        internal readonly Dictionary<int, Badge.BadgeDrawable> Badges = new Dictionary<int, Badge.BadgeDrawable>();

        public BottomNavigationView(Context context) : base(context) { }

        /// <summary>
        /// Items can be added without limit here; the Material BottomNavigationView throws once
        /// more than five items are added.
        /// </summary>
        public IMenu Menu => Items;

        public event EventHandler<NavigationItemSelectedEventArgs> NavigationItemSelected;

        public int SelectedItemId
        {
            get => Items.Items.FirstOrDefault(i => i.IsChecked)?.ItemId ?? 0;
            set { if (Items.FindItem(value) is IMenuItem item) Select(item); }
        }

        public Badge.BadgeDrawable GetOrCreateBadge(int menuItemId) =>
            Badges.TryGetValue(menuItemId, out var badge) ? badge : Badges[menuItemId] = new Badge.BadgeDrawable();

        /// <summary>The item is shown selected when the listener handles it.</summary>
        internal void Select(IMenuItem item)
        {
            var args = new NavigationItemSelectedEventArgs(true, item);
            NavigationItemSelected?.Invoke(this, args);
            if (!args.Handled) return;
            foreach (var other in Items.Items)
                other.SetChecked(other == item);
        }

        public class NavigationItemSelectedEventArgs : EventArgs
        {
            public NavigationItemSelectedEventArgs(bool handled, IMenuItem item)
            {
                Handled = handled;
                Item = item;
            }

            public bool Handled { get; set; }
            public IMenuItem Item { get; }
        }
    }
}

namespace Google.Android.Material.BottomSheet
{
    public class BottomSheetDialogFragment : AndroidX.AppCompat.App.AppCompatDialogFragment { }
}

namespace Com.Github.Library.Bubbleview
{
    public class BubbleTextView : TextView
    {
        public BubbleTextView(Context context) : base(context) { }
    }
}
