/*
 * Stand-in for Mono.Android's Android.Widget: text, buttons, images, layouts, progress, lists and
 * their adapters. Each keeps its state as plain values and raises its events; lists ask their
 * adapter for the item views whenever the device prints or touches the screen (Rows).
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Android.Content;
using Android.Device;
using Android.Graphics;
using Android.Text;
using Android.Views;

namespace Android.Widget
{
    public class TextView : View
    {
        public enum BufferType { Normal = 0, Spannable = 1, Editable = 2 }

        private string _text = string.Empty;

        public TextView(Context context) : base(context) { }

        public string Text
        {
            get => _text;
            set => SetText(value == null ? null : new Java.Lang.String(value), BufferType.Normal);
        }

        public Java.Lang.ICharSequence TextFormatted { get; private set; }
        public TextUtils.TruncateAt Ellipsize { get; set; }
        public float TextSize { get; set; } = 14;
        public int MaxLines { get; private set; } = int.MaxValue;
        /// <summary>The line height in pixels on the device's screen (2 pixels a point, 1.2 lines).</summary>
        public int LineHeight => (int)Math.Round(TextSize * 2 * 1.2);

        public void SetMaxLines(int maxLines) => MaxLines = maxLines;
        public string Hint { get; set; }
        public Typeface Typeface { get; private set; }
        public TypefaceStyle TypefaceStyle { get; private set; }
        internal Color? TextColor;

        public event EventHandler<TextChangedEventArgs> TextChanged;

        public void SetText(Java.Lang.ICharSequence text, BufferType type)
        {
            var value = text?.ToString() ?? string.Empty;
            TextFormatted = text;
            // Setting text equal to the current text raises no TextChanged here, while Android's
            // TextView notifies its watchers on every SetText.
            if (value == _text) return;
            var before = _text.Length;
            _text = value;
            TextChanged?.Invoke(this, new TextChangedEventArgs(value, 0, before, value.Length));
        }

        public void SetTextColor(Color color) => TextColor = color;

        public void SetTypeface(Typeface tf, TypefaceStyle style)
        {
            Typeface = tf;
            TypefaceStyle = style;
        }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context) { }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context) { }
    }

    public class CompoundButton : Button
    {
        private bool _checked;

        public CompoundButton(Context context) : base(context) { }

        public bool Checked
        {
            get => _checked;
            set
            {
                if (_checked == value) return;
                _checked = value;
                CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value));
            }
        }

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        internal bool HasCheckedChange => CheckedChange != null;

        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(bool isChecked) { IsChecked = isChecked; }
            public bool IsChecked { get; }
        }
    }

    public class CheckBox : CompoundButton
    {
        public CheckBox(Context context) : base(context) { }
    }

    public class Switch : CompoundButton
    {
        public Switch(Context context) : base(context) { }
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context) { }

        internal Color? ColorFilter;

        public Android.Graphics.Drawables.Drawable Drawable { get; private set; }

        public void SetImageResource(int resId) => Drawable = DeviceState.Drawable(resId);
        public void SetImageDrawable(Android.Graphics.Drawables.Drawable drawable) => Drawable = drawable;
        /// <summary>
        /// The mode is ignored and only the colour is kept; Android blends the colour by the given
        /// PorterDuff mode.
        /// </summary>
        public void SetColorFilter(Color color, PorterDuff.Mode mode) => ColorFilter = color;
    }

    public class ImageButton : ImageView
    {
        public ImageButton(Context context) : base(context) { }
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context) { }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context) { }
    }

    public enum LayoutRules { LeftOf = 0, RightOf = 1, Above = 2, Below = 3, AlignBottom = 8, AlignParentRight = 11 }

    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context) : base(context) { }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }

            public Dictionary<LayoutRules, int> Rules { get; } = new Dictionary<LayoutRules, int>();

            public void AddRule(LayoutRules verb) => Rules[verb] = -1;
            public void AddRule(LayoutRules verb, int subject) => Rules[verb] = subject;
        }
    }

    public class ScrollView : FrameLayout
    {
        public ScrollView(Context context) : base(context) { }
    }

    public class ProgressBar : View
    {
        private int _progress;

        public ProgressBar(Context context) : base(context) { }

        /// <summary>
        /// Changing Max does not clamp Progress here; Android's ProgressBar lowers Progress to fit
        /// a smaller new Max.
        /// </summary>
        public int Max { get; set; } = 100;

        public int Progress
        {
            get => _progress;
            set
            {
                var progress = Math.Clamp(value, 0, Max);
                if (progress == _progress) return;
                _progress = progress;
                OnProgressChanged(false);
            }
        }

        internal virtual void OnProgressChanged(bool fromUser) { }
    }

    public class SeekBar : ProgressBar
    {
        public SeekBar(Context context) : base(context) { }

        public event EventHandler<ProgressChangedEventArgs> ProgressChanged;

        private bool _fromUser;

        /// <summary>The user drags the bar to a value.</summary>
        internal void Seek(int value)
        {
            _fromUser = true;
            try { Progress = value; }
            finally { _fromUser = false; }
        }

        internal override void OnProgressChanged(bool fromUser) =>
            ProgressChanged?.Invoke(this, new ProgressChangedEventArgs(this, Progress, _fromUser || fromUser));

        public class ProgressChangedEventArgs : EventArgs
        {
            public ProgressChangedEventArgs(SeekBar seekBar, int progress, bool fromUser)
            {
                SeekBar = seekBar;
                Progress = progress;
                FromUser = fromUser;
            }

            public SeekBar SeekBar { get; }
            public int Progress { get; }
            public bool FromUser { get; }
        }
    }

    public abstract class AdapterView : ViewGroup
    {
        private BaseAdapter _adapter;
        private readonly Dictionary<int, View> _views = new Dictionary<int, View>();

        protected AdapterView(Context context) : base(context) { }

        public BaseAdapter Adapter
        {
            get => _adapter;
            set
            {
                if (_adapter != null) _adapter.Changed -= _views.Clear;
                _adapter = value;
                _views.Clear();
                if (_adapter != null) _adapter.Changed += _views.Clear;
                OnAdapterSet();
            }
        }

        public int SelectedItemPosition { get; protected set; } = -1;

        public event EventHandler<ItemClickEventArgs> ItemClick;
        public event EventHandler<ItemSelectedEventArgs> ItemSelected;

        public Java.Lang.Object GetItemAtPosition(int position) => _adapter?.GetItem(position);

        internal virtual void OnAdapterSet() { }

        /// <summary>The item view at a position, asked of the adapter (given back its last view to reuse).</summary>
        internal View ItemView(int position, bool dropDown)
        {
            _views.TryGetValue(position, out var old);
            var view = dropDown ? _adapter.GetDropDownView(position, old, this) : _adapter.GetView(position, old, this);
            if (view != null)
            {
                view.Parent = this;
                _views[position] = view;
            }
            return view;
        }

        internal override List<Row> Rows()
        {
            var rows = new List<Row>();
            for (var i = 0; _adapter != null && i < _adapter.Count; i++)
            {
                var position = i;
                rows.Add(new Row($"[{i}]", ItemView(i, false), () => PerformItemClick(position)));
            }
            return rows;
        }

        /// <summary>
        /// The id passed is the position, since this BaseAdapter has no GetItemId; Android passes
        /// the adapter's item id for that position.
        /// </summary>
        internal void PerformItemClick(int position) =>
            ItemClick?.Invoke(this, new ItemClickEventArgs(this, _views.GetValueOrDefault(position), position, position));

        internal void PerformItemSelected(int position) =>
            ItemSelected?.Invoke(this, new ItemSelectedEventArgs(this, _views.GetValueOrDefault(position), position, position));

        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(AdapterView parent, View view, int position, long id)
            {
                Parent = parent;
                View = view;
                Position = position;
                Id = id;
            }

            public AdapterView Parent { get; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }

        public class ItemSelectedEventArgs : ItemClickEventArgs
        {
            public ItemSelectedEventArgs(AdapterView parent, View view, int position, long id) : base(parent, view, position, id) { }
        }
    }

    public class ListView : AdapterView
    {
        public ListView(Context context) : base(context) { }
    }

    public class GridView : AdapterView
    {
        public GridView(Context context) : base(context) { }
    }

    public class Spinner : AdapterView
    {
        public Spinner(Context context) : base(context) { }

        public void SetSelection(int position)
        {
            if (position == SelectedItemPosition) return;
            SelectedItemPosition = position;
            // ItemSelected is raised at once inside SetSelection; Android delivers it later, after
            // the spinner is laid out.
            PerformItemSelected(position);
        }

        /// <summary>As on Android, a spinner with items selects the first once it is laid out.</summary>
        internal override void OnAdapterSet()
        {
            SelectedItemPosition = -1;
            if (Adapter?.Count > 0)
                DeviceState.Post(() => { if (SelectedItemPosition < 0 && Adapter?.Count > 0) SetSelection(0); });
        }

        internal override List<Row> Rows()
        {
            var rows = new List<Row>();
            for (var i = 0; Adapter != null && i < Adapter.Count; i++)
            {
                var position = i;
                var mark = i == SelectedItemPosition ? "*" : "";
                rows.Add(new Row($"[{i}]{mark}", ItemView(i, true), () => SetSelection(position)));
            }
            return rows;
        }
    }

    public class ExpandableListView : ListView
    {
        private BaseExpandableListAdapter _adapter;
        private readonly HashSet<int> _expanded = new HashSet<int>();

        public ExpandableListView(Context context) : base(context) { }

        public void SetAdapter(BaseExpandableListAdapter adapter)
        {
            _adapter = adapter;
            _expanded.Clear();
            adapter.Changed += () => _expanded.RemoveWhere(g => g >= adapter.GroupCount);
        }


        internal override List<Row> Rows()
        {
            var rows = new List<Row>();
            for (var g = 0; _adapter != null && g < _adapter.GroupCount; g++)
            {
                var group = g;
                var expanded = _expanded.Contains(g);
                // Group and child views are asked for with a null convertView each time, so none
                // are reused; Android hands back a recycled view.
                var view = _adapter.GetGroupView(g, expanded, null, this);
                view.Parent = this;
                // A group touch only toggles expansion; Android first raises GroupClick and then
                // GroupExpand or GroupCollapse.
                rows.Add(new Row($"[{g}]", view, () => ClickGroup(group)));
                for (var c = 0; expanded && c < _adapter.GetChildrenCount(g); c++)
                {
                    var child = _adapter.GetChildView(g, c, c == _adapter.GetChildrenCount(g) - 1, null, this);
                    child.Parent = this;
                    // Child rows take no touch; Android raises ChildClick for them.
                    rows.Add(new Row($"  [{g}.{c}]", child, null));
                }
            }
            return rows;
        }

        /// <summary>A touch on a group row opens it, or closes it when open.</summary>
        private void ClickGroup(int group)
        {
            if (!_expanded.Remove(group))
                _expanded.Add(group);
        }
    }

    /// <summary>
    /// Has no GetItemId or HasStableIds, both of which Android's BaseAdapter offers for item ids.
    /// </summary>
    public abstract class BaseAdapter : Java.Lang.Object
    {
        public abstract int Count { get; }
        public abstract Java.Lang.Object GetItem(int position);
        public abstract View GetView(int position, View convertView, ViewGroup parent);
        public virtual View GetDropDownView(int position, View convertView, ViewGroup parent) => GetView(position, convertView, parent);

        /// <summary>Lists ask for their item views each time the screen is printed; a change drops the views kept for reuse.</summary>
        public void NotifyDataSetChanged() => Changed?.Invoke();

        internal event Action Changed;
    }

    public class ArrayAdapter : BaseAdapter
    {
        private readonly int _resource;
        private readonly Func<int, object> _item;
        private readonly Func<int> _count;

        private protected ArrayAdapter(Context context, int resource, Func<int, object> item, Func<int> count)
        {
            Context = context;
            _resource = resource;
            _item = item;
            _count = count;
        }

        public Context Context { get; }
        public override int Count => _count();
        public override Java.Lang.Object GetItem(int position) => _item(position) as Java.Lang.Object ?? (Java.Lang.Object)_item(position)?.ToString();

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var view = convertView ?? LayoutInflater.From(Context).Inflate(_resource, parent, false);
            // A layout with no Text1 view ends in a NullReferenceException here; Android's
            // ArrayAdapter throws IllegalStateException saying the resource must be a TextView.
            var text = view as TextView ?? view.FindViewById<TextView>(Android.Resource.Id.Text1);
            text.Text = _item(position)?.ToString();
            return view;
        }
    }

    public class ArrayAdapter<T> : ArrayAdapter
    {
        private readonly IList<T> _objects;

        public ArrayAdapter(Context context, int textViewResourceId, IList<T> objects)
            : base(context, textViewResourceId, i => objects[i], () => objects.Count) { _objects = objects; }

        public ArrayAdapter(Context context, int textViewResourceId, T[] objects)
            : this(context, textViewResourceId, (IList<T>)objects) { }

        public new T GetItem(int position) => _objects[position];
    }

    public abstract class BaseExpandableListAdapter : Java.Lang.Object
    {
        public abstract int GroupCount { get; }
        public abstract bool HasStableIds { get; }
        public abstract int GetChildrenCount(int groupPosition);
        public abstract Java.Lang.Object GetGroup(int groupPosition);
        public abstract Java.Lang.Object GetChild(int groupPosition, int childPosition);
        public abstract long GetGroupId(int groupPosition);
        public abstract long GetChildId(int groupPosition, int childPosition);
        public abstract View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent);
        public abstract View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent);
        public abstract bool IsChildSelectable(int groupPosition, int childPosition);

        /// <summary>The list asks for its group and child views each time the screen is printed; groups gone are no longer expanded.</summary>
        public void NotifyDataSetChanged() => Changed?.Invoke();

        internal event Action Changed;
    }
}
