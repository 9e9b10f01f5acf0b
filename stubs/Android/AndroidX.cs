/*
 * Stand-in for the AndroidX bindings (Xamarin.AndroidX.*): AppCompat (activity, action bar,
 * toolbar, dialog fragment), Fragment (activity, fragments, their manager and transactions),
 * RecyclerView (adapter, view holders, layout manager, ItemTouchHelper), Core (ContextCompat,
 * FileProvider, FingerprintManagerCompat) and Browser.CustomTabs. Transactions run on the device's
 * UI thread after the current message, as on Android.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Device;
using Android.OS;
using Android.Views;
using AndroidX.Fragment.App;

namespace AndroidX.AppCompat.App
{
    public class AppCompatActivity : FragmentActivity
    {
        public ActionBar SupportActionBar { get; private set; }

        public void SetSupportActionBar(AndroidX.AppCompat.Widget.Toolbar toolbar) =>
            SupportActionBar = toolbar == null ? null : new ActionBar(toolbar);
    }

    public class ActionBar : Java.Lang.Object
    {
        private readonly AndroidX.AppCompat.Widget.Toolbar _toolbar;

        internal ActionBar(AndroidX.AppCompat.Widget.Toolbar toolbar) { _toolbar = toolbar; }

        public string Title { get => _toolbar.Title; set => _toolbar.Title = value; }
        public bool DisplayHomeAsUp { get; private set; }

        /// <summary>
        /// Only records the flag; unlike AppCompat, no up arrow appears on any toolbar.
        /// </summary>
        public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp) => DisplayHomeAsUp = showHomeAsUp;
    }

    public class AppCompatDialogFragment : DialogFragment { }
}

namespace AndroidX.AppCompat.Widget
{
    public class Toolbar : ViewGroup
    {
        public Toolbar(Context context) : base(context) { }

        public string Title { get; set; }
    }
}

namespace AndroidX.Fragment.App
{
    public class FragmentActivity : Activity
    {
        public FragmentManager SupportFragmentManager => FragmentHost ??= new FragmentManager(this, null);

        /// <summary>Pops the fragment back stack first; with none left the activity finishes.</summary>
        public override void OnBackPressed()
        {
            if (SupportFragmentManager.BackStackEntryCount > 0)
                SupportFragmentManager.PopBackStack();
            else
                Finish();
        }

        internal override void PerformCreate()
        {
            base.PerformCreate();
            SupportFragmentManager.MoveAll(FragmentManager.StateStarted);
        }
    }

    public class Fragment : Java.Lang.Object
    {
        private FragmentManager _children;
        internal int State;
        internal int ContainerId;
        internal FragmentManager Manager;

        public FragmentActivity Activity { get; internal set; }
        public Context Context => Activity;
        public Bundle Arguments { get; set; }
        public Fragment ParentFragment { get; internal set; }
        public int Id { get; internal set; }
        public string Tag { get; internal set; }
        public View View { get; internal set; }
        public FragmentManager FragmentManager => Manager;
        public FragmentManager ChildFragmentManager => _children ??= new FragmentManager(Activity, this);
        internal FragmentManager ChildrenIfAny => _children;

        public virtual void OnCreate(Bundle savedInstanceState) { }
        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;
        public virtual void OnActivityCreated(Bundle savedInstanceState) { }
        public virtual void OnStart() { }
        public virtual void OnResume() { }
        public virtual void OnPause() { }
        public virtual void OnStop() { }
        public virtual void OnDestroy() { }
        public virtual void OnActivityResult(int requestCode, int resultCode, Intent data) { }
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [Android.Runtime.GeneratedEnum] Permission[] grantResults) { }

        public void StartActivity(Intent intent) => Activity.StartActivity(intent);

        public void StartActivityForResult(Intent intent, int requestCode) => DeviceState.StartActivity(intent, Activity, this, requestCode);
    }

    public class DialogFragment : Fragment
    {
        internal Dialog ShownDialog;

        public void Show(FragmentManager manager, string tag) => manager.BeginTransaction().Add(this, tag).Commit();

        public void Dismiss()
        {
            var dialog = ShownDialog;
            ShownDialog = null;
            dialog?.Dismiss();
        }
    }

    /// <summary>The fragments of an activity (or the children of a fragment), their states and back stack.</summary>
    public class FragmentManager : Java.Lang.Object
    {
        public const int PopBackStackInclusive = 1;
        internal const int StateNone = 0, StateViewCreated = 1, StateStarted = 2, StateResumed = 3;

        private readonly FragmentActivity _host;
        private readonly Fragment _parent;
        internal readonly List<Fragment> Added = new List<Fragment>();
        private readonly List<(string Name, List<(int Container, Fragment Added, List<Fragment> Removed)> Ops)> _backStack =
            new List<(string, List<(int, Fragment, List<Fragment>)>)>();

        internal FragmentManager(FragmentActivity host, Fragment parent)
        {
            _host = host;
            _parent = parent;
        }

        public int BackStackEntryCount => _backStack.Count;

        public IList<Fragment> Fragments => Added.ToList();

        public FragmentTransaction BeginTransaction() => new FragmentTransaction(this);

        public void PopBackStack() => DeviceState.Post(() => Pop(null, 0));

        public void PopBackStack(string name, int flags) => DeviceState.Post(() => Pop(name, flags));

        private int TargetState => _parent?.State ?? (_host.Resumed ? StateResumed : StateStarted);

        private void Pop(string name, int flags)
        {
            var index = name == null ? _backStack.Count - 1 : _backStack.FindLastIndex(e => e.Name == name);
            if (index < 0) return;
            if (name != null && (flags & PopBackStackInclusive) == 0) index++;
            while (_backStack.Count > index)
            {
                var entry = _backStack[^1];
                _backStack.RemoveAt(_backStack.Count - 1);
                foreach (var (container, added, removed) in Enumerable.Reverse(entry.Ops))
                {
                    if (added != null) Remove(added);
                    foreach (var fragment in removed) Add(container, fragment, fragment.Tag);
                }
            }
        }

        internal void Execute(List<(char Kind, int Container, Fragment Fragment, string Tag)> ops, bool addToBackStack, string name)
        {
            var record = new List<(int, Fragment, List<Fragment>)>();
            foreach (var (kind, container, fragment, tag) in ops)
            {
                var removed = new List<Fragment>();
                if (kind == 'r')
                    removed.AddRange(Added.Where(f => f.ContainerId == container && f != fragment));
                if (kind == 'd')
                    removed.Add(fragment);
                removed.ForEach(Remove);
                if (kind != 'd')
                    Add(container, fragment, tag);
                record.Add((container, kind == 'd' ? null : fragment, removed));
            }
            if (addToBackStack)
                _backStack.Add((name, record));
        }

        /// <summary>Adds a fragment and brings it to the state of its host.</summary>
        internal void Add(int container, Fragment fragment, string tag)
        {
            fragment.Manager = this;
            fragment.Activity = _host;
            fragment.ParentFragment = _parent;
            fragment.ContainerId = container;
            fragment.Id = container;
            fragment.Tag = tag;
            Added.Add(fragment);
            // Fragments here always get null saved state in OnCreate, OnCreateView and
            // OnActivityCreated, whereas Android passes the saved bundle when it recreates a
            // fragment.
            fragment.OnCreate(null);
            var containerView = container == 0 ? null
                : (_parent?.View?.FindViewById<ViewGroup>(container) ?? _host.FindViewById<ViewGroup>(container))
                  ?? throw new ArgumentException($"No view found for id {DeviceState.IdName(container)} for fragment {fragment.GetType().Name}");
            CreateView(fragment, containerView);
            if (fragment is DialogFragment dialogFragment)
            {
                var dialog = new Dialog(_host) { ContentView = fragment.View };
                dialog.Dismissed = () => { dialogFragment.ShownDialog = null; if (fragment.Manager == this) Remove(fragment); };
                dialogFragment.ShownDialog = dialog;
                dialog.Show();
            }
            Move(fragment, TargetState);
        }

        /// <summary>Makes a fragment's view: from a transaction, or for a &lt;fragment&gt; tag while its parent layout inflates.</summary>
        internal void CreateView(Fragment fragment, ViewGroup container)
        {
            var view = fragment.OnCreateView(new LayoutInflater(_host, fragment), container, null);
            fragment.View = view;
            if (view != null)
                container?.AddView(view);
            fragment.State = StateViewCreated;
        }

        internal void AddInflated(Fragment fragment, int id)
        {
            fragment.Manager = this;
            fragment.Activity = _host;
            fragment.ParentFragment = _parent;
            fragment.Id = id;
            Added.Add(fragment);
            fragment.OnCreate(null);
        }

        internal void Remove(Fragment fragment)
        {
            Move(fragment, StateNone);
            Added.Remove(fragment);
            fragment.Manager = null;
            (fragment as DialogFragment)?.Dismiss();
        }

        internal void MoveAll(int state)
        {
            foreach (var fragment in Added.ToList())
                Move(fragment, state);
        }

        private static void Move(Fragment fragment, int state)
        {
            if (fragment.State == StateViewCreated && state >= StateStarted)
            {
                fragment.OnActivityCreated(null);
                fragment.OnStart();
                fragment.State = StateStarted;
            }
            if (fragment.State == StateStarted && state == StateResumed)
            {
                fragment.OnResume();
                fragment.State = StateResumed;
            }
            if (fragment.State == StateResumed && state < StateResumed)
            {
                fragment.OnPause();
                fragment.State = StateStarted;
            }
            fragment.ChildrenIfAny?.MoveAll(state);
            if (fragment.State >= StateStarted && state < StateStarted)
            {
                fragment.OnStop();
                fragment.State = StateViewCreated;
            }
            if (fragment.State == StateViewCreated && state == StateNone)
            {
                (fragment.View?.Parent as ViewGroup)?.RemoveView(fragment.View);
                fragment.View = null;
                // This stub has no OnDestroyView; the view is just detached from its parent before
                // OnDestroy, while AndroidX calls OnDestroyView first.
                fragment.OnDestroy();
                fragment.State = StateNone;
            }
        }
    }

    public class FragmentTransaction : Java.Lang.Object
    {
        private readonly FragmentManager _manager;
        private readonly List<(char, int, Fragment, string)> _ops = new List<(char, int, Fragment, string)>();
        private bool _addToBackStack;
        private string _name;

        internal FragmentTransaction(FragmentManager manager) { _manager = manager; }

        public FragmentTransaction Add(int containerViewId, Fragment fragment, string tag = null) { _ops.Add(('a', containerViewId, fragment, tag)); return this; }
        public FragmentTransaction Add(Fragment fragment, string tag) => Add(0, fragment, tag);
        public FragmentTransaction Replace(int containerViewId, Fragment fragment, string tag = null) { _ops.Add(('r', containerViewId, fragment, tag)); return this; }
        public FragmentTransaction Remove(Fragment fragment) { _ops.Add(('d', fragment.ContainerId, fragment, fragment.Tag)); return this; }

        public FragmentTransaction AddToBackStack(string name)
        {
            _addToBackStack = true;
            _name = name;
            return this;
        }

        public int Commit()
        {
            DeviceState.Post(() => _manager.Execute(_ops, _addToBackStack, _name));
            return _addToBackStack ? _manager.BackStackEntryCount : -1;
        }

    }
}

namespace AndroidX.RecyclerView.Widget
{
    public class RecyclerView : ViewGroup
    {
        private Adapter _adapter;
        private readonly List<ViewHolder> _holders = new List<ViewHolder>();
        internal ItemTouchHelper TouchHelper;

        public RecyclerView(Context context) : base(context) { }

        public bool HasFixedSize { get; set; }

        public void SetAdapter(Adapter adapter)
        {
            _adapter = adapter;
            _holders.Clear();
        }

        public void SetLayoutManager(LayoutManager layout)
        {
            _layout = layout;
            if (layout != null) layout.Recycler = this;
        }

        public const int ScrollStateIdle = 0;
        public const int Horizontal = 0;
        public const int Vertical = 1;

        /// <summary>The device shows every row at once, so a list is always at its end.</summary>
        public bool CanScrollVertically(int direction) => false;

        private LayoutManager _layout;

        public void AddOnScrollListener(OnScrollListener listener) => ScrollListeners.Add(listener);

        internal readonly List<OnScrollListener> ScrollListeners = new List<OnScrollListener>();

        /// <summary>The rows as the adapter binds them now: a holder per position, made once per view type.</summary>
        internal override List<Android.Device.Row> Rows()
        {
            var rows = new List<Android.Device.Row>();
            var count = _adapter?.ItemCount ?? 0;
            if (_holders.Count > count)
                _holders.RemoveRange(count, _holders.Count - count);
            for (var i = 0; i < count; i++)
            {
                var type = _adapter.GetItemViewType(i);
                if (i >= _holders.Count || _holders[i].ItemViewType != type)
                {
                    var holder = _adapter.OnCreateViewHolder(this, type);
                    holder.ItemViewType = type;
                    holder.ItemView.Parent = this;
                    if (i < _holders.Count) _holders[i] = holder; else _holders.Add(holder);
                }
                _holders[i].LayoutPosition = i;
                _adapter.OnBindViewHolder(_holders[i], i);
                rows.Add(new Android.Device.Row($"[{i}]", _holders[i].ItemView, null));
            }
            return rows;
        }

        internal ViewHolder HolderAt(int position)
        {
            Rows();
            return position >= 0 && position < _holders.Count ? _holders[position] : null;
        }

        public abstract class Adapter : Java.Lang.Object
        {
            public abstract int ItemCount { get; }
            public abstract ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);
            public abstract void OnBindViewHolder(ViewHolder holder, int position);
            public virtual int GetItemViewType(int position) => 0;

            /// <summary>The list binds its rows each time the screen is printed, so a change shows at the next print.</summary>
            public void NotifyDataSetChanged() => Changes++;
            public void NotifyItemChanged(int position) => Changes++;

            internal int Changes;
        }

        public abstract class ViewHolder : Java.Lang.Object
        {
            protected ViewHolder(View itemView) { ItemView = itemView ?? throw new ArgumentNullException(nameof(itemView)); }
            protected ViewHolder(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) { }

            public View ItemView { get; }
            public int LayoutPosition { get; internal set; } = -1;
            public int ItemViewType { get; internal set; }
        }

        public abstract class LayoutManager : Java.Lang.Object
        {
            internal RecyclerView Recycler;

            public int ItemCount => Recycler?._adapter?.ItemCount ?? 0;

            /// <summary>Every row is laid out on the device's screen.</summary>
            public int ChildCount => ItemCount;
        }

        public abstract class OnScrollListener : Java.Lang.Object
        {
            public virtual void OnScrolled(RecyclerView recyclerView, int dx, int dy) { }
            public virtual void OnScrollStateChanged(RecyclerView recyclerView, int newState) { }
        }

        public abstract class ItemDecoration : Java.Lang.Object { }
    }

    public class LinearLayoutManager : RecyclerView.LayoutManager
    {
        public const int Horizontal = 0;
        public const int Vertical = 1;

        public LinearLayoutManager(Context context) : this(context, Vertical, false) { }

        public LinearLayoutManager(Context context, int orientation, bool reverseLayout)
        {
            Orientation = orientation;
            ReverseLayout = reverseLayout;
        }

        public int Orientation { get; set; }
        public bool ReverseLayout { get; set; }

        public int FindLastVisibleItemPosition() => ItemCount - 1;
    }

    public class ItemTouchHelper : RecyclerView.ItemDecoration
    {
        public const int Left = 4;

        internal readonly Callback TouchCallback;

        public ItemTouchHelper(Callback callback) { TouchCallback = callback; }

        public void AttachToRecyclerView(RecyclerView recyclerView)
        {
            // A null list is ignored, so the helper stays set on the earlier list; AndroidX
            // detaches it from that list instead.
            if (recyclerView != null)
                recyclerView.TouchHelper = this;
        }

        public abstract class Callback : Java.Lang.Object
        {
            public abstract int GetMovementFlags(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder);
            public abstract bool OnMove(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder, RecyclerView.ViewHolder target);
            public abstract void OnSwiped(RecyclerView.ViewHolder viewHolder, int direction);

            /// <summary>The device draws nothing.</summary>
            public virtual void OnChildDraw(Android.Graphics.Canvas c, RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder, float dX, float dY, int actionState, bool isCurrentlyActive) { }

            /// <summary>The device draws nothing.</summary>
            public virtual void OnChildDrawOver(Android.Graphics.Canvas c, RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder, float dX, float dY, int actionState, bool isCurrentlyActive) { }

            /// <summary>
            /// Differs from AndroidX, which puts swipe|drag in the idle byte, swipe in the second
            /// byte and drag in the third. For drag 0 and swipe 4, AndroidX gives 0x404 and this
            /// stub gives 0x40400.
            /// </summary>
            public static int MakeMovementFlags(int dragFlags, int swipeFlags) => (swipeFlags << 8) | dragFlags | (swipeFlags | dragFlags) << 16;
        }
    }
}

namespace AndroidX.Core.Content
{
    public static class ContextCompat
    {
        public static int GetColor(Context context, int id) => context.GetColor(id);

        /// <summary>
        /// The context is ignored; the drawable comes from the device state, not from the context's
        /// resources.
        /// </summary>
        public static Android.Graphics.Drawables.Drawable GetDrawable(Context context, int id) => DeviceState.Drawable(id);

        public static Permission CheckSelfPermission(Context context, string permission) => context.PackageManager.CheckPermission(permission, context.PackageName);
    }

    public class FileProvider : Java.Lang.Object
    {
        /// <summary>
        /// The URI is built from the authority and the file name only, without the provider's
        /// configured paths, which AndroidX uses to map the file.
        /// </summary>
        public static Android.Net.Uri GetUriForFile(Context context, string authority, Java.IO.File file) =>
            Android.Net.Uri.Parse($"content://{authority}/files/{System.IO.Path.GetFileName(file.Path)}");
    }
}

namespace AndroidX.Core.Hardware.Fingerprint
{
    /// <summary>The device's sensor with one enrolled finger; a scan waits for the `finger` command.</summary>
    public class FingerprintManagerCompat : Java.Lang.Object
    {
        private FingerprintManagerCompat() { }

        /// <summary>
        /// The context is ignored and both checks below are fixed at true, whereas AndroidX asks
        /// the device for the sensor and enrolled prints.
        /// </summary>
        public static FingerprintManagerCompat From(Context context) => new FingerprintManagerCompat();

        public bool IsHardwareDetected => true;
        public bool HasEnrolledFingerprints => true;

        public void Authenticate(CryptoObject crypto, int flags, CancellationSignal cancel, AuthenticationCallback callback, Handler handler)
        {
            // Flags and handler are ignored; the scan only records the crypto object and callback,
            // where AndroidX would start the sensor.
            DeviceState.Fingerprint = (crypto, callback);
            if (cancel != null)
                cancel.CancelEvent += (s, e) =>
                {
                    if (DeviceState.Fingerprint?.Callback != callback) return;
                    DeviceState.Fingerprint = null;
                    callback.OnAuthenticationError(5, new Java.Lang.String("Fingerprint operation canceled."));
                };
        }

        public class CryptoObject : Java.Lang.Object
        {
            public CryptoObject(Javax.Crypto.Cipher cipher) { Cipher = cipher; }
            public Javax.Crypto.Cipher Cipher { get; }
        }

        public class AuthenticationResult : Java.Lang.Object
        {
            internal AuthenticationResult(CryptoObject crypto) { CryptoObject = crypto; }
            public CryptoObject CryptoObject { get; }
        }

        public abstract class AuthenticationCallback : Java.Lang.Object
        {
            public virtual void OnAuthenticationSucceeded(AuthenticationResult result) { }
            public virtual void OnAuthenticationFailed() { }
            public virtual void OnAuthenticationError(int errMsgId, Java.Lang.ICharSequence errString) { }
            public virtual void OnAuthenticationHelp(int helpMsgId, Java.Lang.ICharSequence helpString) { }
        }
    }
}

namespace AndroidX.Browser.CustomTabs
{
    public class CustomTabsSession : Java.Lang.Object { }

    public class CustomTabsActivityManager : Java.Lang.Object
    {
        public CustomTabsActivityManager(Activity activity) { }

        public CustomTabsSession Session { get; } = new CustomTabsSession();
    }

    public class CustomTabsIntent : Java.Lang.Object
    {
        private CustomTabsIntent() { }

        public Intent Intent { get; } = new Intent(Intent.ActionView);

        public void LaunchUrl(Context context, Android.Net.Uri url)
        {
            Intent.Data = url;
            context.StartActivity(Intent);
        }

        public class Builder : Java.Lang.Object
        {
            public Builder(CustomTabsSession session) { }

            public CustomTabsIntent Build() => new CustomTabsIntent();
        }
    }

    /// <summary>Finds the browser that serves custom tabs; the device has none, so pages open as plain views.</summary>
    public static class CustomTabsHelper
    {
        private const string KeepAliveExtra = "android.support.customtabs.extra.KEEP_ALIVE";

        public static string GetPackageNameToUse(Context context) => null;

        public static void AddKeepAliveExtra(Context context, Intent intent) => intent.PutExtra(KeepAliveExtra, context.PackageName);
    }
}
