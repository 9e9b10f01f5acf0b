/*
 * The device's screen print, in place of the display: one line per visible view that has an id or
 * text (id name, type, text / hint / checked state / progress), list rows expanded under their list
 * as the adapters give them now, dialogs last. It also keeps what a touch can reach: views by id
 * name or text, tabs, navigation items, dialog buttons and items, and which list row a view is in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Google.Android.Material.BottomNavigation;
using Google.Android.Material.Tabs;

namespace Android.Device
{
    /// <summary>
    /// Take reads DeviceState.Top and writes the screen through Walk and Describe, which also fill
    /// Entries and the view-to-row map that Find and RowOf read later. Each Snapshot therefore
    /// stands for one moment, and a fresh Take is needed after the screen changes. Walk skips any
    /// view that is not Visible, together with its subtree, and a list's adapter rows take the
    /// place of its children in the print. When a dialog is open, the activity's entries are
    /// cleared before the dialog's are added, so Find can then reach only the dialog's items,
    /// buttons and content.
    /// </summary>
    internal sealed class Snapshot
    {
        internal sealed class Entry
        {
            public string Id;
            public string Text;
            public View View;
            public Action Tap;
        }

        private readonly StringBuilder _text = new StringBuilder();
        private readonly Dictionary<View, Row> _rows = new Dictionary<View, Row>();
        internal readonly List<Entry> Entries = new List<Entry>();

        public string Text => _text.ToString().TrimEnd();

        public Row RowOf(View view) => _rows.GetValueOrDefault(view);

        public static string Name(View view) => DeviceState.IdName(view.Id) ?? view.GetType().Name;

        public static IEnumerable<View> Descendants(View view)
        {
            yield return view;
            if (view is ViewGroup group)
                foreach (var child in group.Children.ToList())
                    foreach (var inner in Descendants(child))
                        yield return inner;
        }

        public static Snapshot Take()
        {
            var snapshot = new Snapshot();
            var top = DeviceState.Top;
            if (top == null)
            {
                snapshot.Line(0, "== (no activity: the app is closed)");
                return snapshot;
            }
            if (top is ViewerActivity viewer)
            {
                snapshot.Line(0, "== Viewer");
                foreach (var line in viewer.Lines())
                    snapshot.Line(1, line);
                return snapshot;
            }
            var toolbar = Descendants(top.Content).OfType<AndroidX.AppCompat.Widget.Toolbar>().FirstOrDefault(Shown);
            var title = toolbar?.Title ?? top.Title;
            snapshot.Line(0, $"== {top.GetType().Name}" + (string.IsNullOrEmpty(title) ? "" : " " + Quote(title)));
            snapshot.Walk(top.Content, 1);
            if (top.Dialogs.Count > 0)
                snapshot.Entries.Clear();
            foreach (var dialog in top.Dialogs.ToList())
                snapshot.Dialog(dialog);
            return snapshot;
        }

        /// <summary>The entry a `tap` names: an id name, else a text (exact, then in any case, then the one text that holds it).</summary>
        public Entry Find(string target)
        {
            var contains = Entries.Where(e => e.Text?.Contains(target, StringComparison.OrdinalIgnoreCase) == true).ToList();
            return Entries.FirstOrDefault(e => e.Id == target)
                   ?? Entries.FirstOrDefault(e => e.Text == target)
                   ?? Entries.FirstOrDefault(e => string.Equals(e.Text, target, StringComparison.OrdinalIgnoreCase))
                   ?? (contains.Count == 1 ? contains[0] : null);
        }

        private static bool Shown(View view)
        {
            for (var v = view; v != null; v = v.Parent as View)
                if (v.Visibility != ViewStates.Visible) return false;
            return true;
        }

        private static string Quote(string text) => "\"" + text.Replace("\n", "\\n") + "\"";

        private void Line(int depth, string text) => _text.Append(' ', depth * 2).Append(text).Append('\n');

        private void Walk(View view, int depth)
        {
            if (view.Visibility != ViewStates.Visible) return;
            var line = Describe(view);
            if (line != null)
            {
                Line(depth, line);
                depth++;
            }
            var rows = view is AdapterView || view is RecyclerView ? view.Rows() : null;
            foreach (var row in rows ?? new List<Row>())
            {
                _rows[row.View ?? view] = row;
                Line(depth, row.Label);
                if (row.View != null) Walk(row.View, depth + 1);
            }
            if (view is ViewGroup group && rows == null)
                foreach (var child in group.Children.ToList())
                    Walk(child, depth);
        }

        private string Describe(View view)
        {
            var id = DeviceState.IdName(view.Id);
            var parts = new List<string>();
            string text = null;
            switch (view)
            {
                case CompoundButton button:
                    parts.Add(button.Checked ? "[x]" : "[ ]");
                    text = button.Text;
                    if (text.Length > 0) parts.Add(Quote(text));
                    break;
                case EditText edit:
                    text = edit.Text;
                    parts.Add(Quote(text));
                    if (!string.IsNullOrEmpty(edit.Hint)) parts.Add("hint " + Quote(edit.Hint));
                    break;
                case TextView label:
                    text = label.Text;
                    if (text.Length > 0) parts.Add(Quote(text));
                    break;
                case SeekBar bar:
                    parts.Add($"{bar.Progress}/{bar.Max}");
                    break;
                case TabLayout tabs:
                    foreach (var tab in tabs.Tabs.ToList())
                        Entries.Add(new Entry { Text = tab.Text, Tap = tab.Select });
                    parts.Add(string.Join(" | ", tabs.Tabs.Select((t, i) => $"[{i}]{(t.IsSelected ? "*" : "")} {t.Text}")));
                    break;
                case BottomNavigationView navigation:
                    foreach (var item in navigation.Items.Items.ToList())
                        Entries.Add(new Entry { Text = item.Title, Tap = () => navigation.Select(item) });
                    parts.Add(string.Join(" | ", navigation.Items.Items.Select((item, i) =>
                        $"[{i}]{(item.IsChecked ? "*" : "")} {item.Title}" + (navigation.Badges.TryGetValue(item.ItemId, out var badge) && badge.Visible ? $" ({badge.Number})" : ""))));
                    break;
                case AndroidX.AppCompat.Widget.Toolbar toolbar when !string.IsNullOrEmpty(toolbar.Title):
                    parts.Add(Quote(toolbar.Title));
                    break;
                case WebView web:
                    parts.Add(web.Url ?? "(blank)");
                    if (!string.IsNullOrEmpty(web.Title)) parts.Add(Quote(web.Title));
                    if (!string.IsNullOrEmpty(web.PageText)) parts.Add(Quote(web.PageText.Length > 200 ? web.PageText.Substring(0, 200) + "..." : web.PageText));
                    break;
            }
            if (!view.Enabled) parts.Add("(disabled)");
            if (id == null && parts.Count == 0 && !(view is AdapterView || view is RecyclerView))
                return null;
            Entries.Add(new Entry { Id = id, Text = text, View = view });
            return $"{id ?? "-"} {view.GetType().Name}" + (parts.Count > 0 ? " " + string.Join(" ", parts) : "");
        }

        private void Dialog(Dialog dialog)
        {
            Line(1, "-- dialog" + (string.IsNullOrEmpty(dialog.TitleText) ? "" : " " + Quote(dialog.TitleText)));
            if (!string.IsNullOrEmpty(dialog.MessageText))
                Line(2, Quote(dialog.MessageText));
            for (var i = 0; dialog.Items != null && i < dialog.Items.Length; i++)
            {
                var which = i;
                Line(2, $"[{i}] {dialog.Items[i]}");
                Entries.Add(new Entry { Text = dialog.Items[i], Tap = () => Choose(dialog, dialog.ItemsHandler, which) });
            }
            if (dialog.Buttons.Count > 0)
                Line(2, string.Join(" ", dialog.Buttons.Select(b => $"[{b.Label}]")));
            foreach (var (which, label, handler) in dialog.Buttons.ToList())
                Entries.Add(new Entry { Text = label, Tap = () => Choose(dialog, handler, which) });
            if (dialog.ContentView != null)
                Walk(dialog.ContentView, 2);
        }

        /// <summary>A button or item of an alert: its listener runs, then the dialog closes.</summary>
        private static void Choose(Dialog dialog, EventHandler<DialogClickEventArgs> handler, int which)
        {
            handler?.Invoke(dialog, new DialogClickEventArgs(which));
            dialog.Dismiss();
        }
    }
}
