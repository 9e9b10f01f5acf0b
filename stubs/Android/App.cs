/*
 * Stand-in for Mono.Android's Android.App: the application and activity classes with their
 * lifecycle, AlertDialog and the manifest attributes. The device (Android.Device) creates them and
 * calls the lifecycle methods in Android's order on its UI thread.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.PM;
using Android.Device;
using Android.OS;
using Android.Views;

namespace Android.App
{
    /// <summary>
    /// Activities, dialogs and the application only hold state that the device reads and drives
    /// here. Nothing is drawn, and a shown dialog is just an entry in its owner's list. Lifecycle
    /// calls reach the virtual On methods through the internal Perform methods.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Assembly)]
    public sealed class ApplicationAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
        public SoftInput WindowSoftInputMode { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) { Actions = actions; }
        public string[] Actions { get; }
        public string[] Categories { get; set; }
        public string DataScheme { get; set; }
    }

    public enum Result { Canceled = 0, Ok = -1 }

    public enum TrimMemory { RunningModerate = 5, RunningLow = 10, RunningCritical = 15, UiHidden = 20, Background = 40, Moderate = 60, Complete = 80 }

    public class Application : ContextWrapper
    {
        public Application() { }
        /// <summary>
        /// Both arguments are ignored here, while Mono.Android's constructor wraps the given Java
        /// handle.
        /// </summary>
        public Application(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) { }

        /// <summary>The running application of the device.</summary>
        public static Context Context => DeviceState.Application;

        public virtual void OnCreate() { }
        public virtual void OnTrimMemory(TrimMemory level) { }
    }

    public class Activity : ContextWrapper
    {
        internal readonly List<Dialog> Dialogs = new List<Dialog>();
        internal readonly ViewGroup Content;
        internal AndroidX.Fragment.App.FragmentManager FragmentHost;
        internal object ResultTo;
        internal int RequestCode = -1;
        internal Result ResultCode = Result.Canceled;
        internal Intent ResultData;
        internal bool Resumed;
        internal bool Stopped;
        private LayoutInflater _inflater;

        public Activity()
        {
            Content = new FrameLayoutRoot(this);
        }

        public Intent Intent { get; set; }
        public Application Application => DeviceState.Application;
        public Window Window { get; } = new Window();
        public LayoutInflater LayoutInflater => _inflater ??= new LayoutInflater(this, null);
        public bool IsFinishing { get; internal set; }
        public string Title { get; set; }
        public View CurrentFocus => DeviceState.Focus?.Context == this ? DeviceState.Focus : null;

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnRestart() { }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnStop() { }
        protected virtual void OnDestroy() { }
        protected virtual void OnNewIntent(Intent intent) { }
        protected virtual void OnActivityResult(int requestCode, [Android.Runtime.GeneratedEnum] Result resultCode, Intent data) { }
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [Android.Runtime.GeneratedEnum] Permission[] grantResults) { }
        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;

        public virtual void OnBackPressed() => Finish();

        public void SetContentView(int layoutResId)
        {
            Content.RemoveAllViews();
            LayoutInflater.Inflate(layoutResId, Content, true);
        }

        public void SetContentView(View view)
        {
            Content.RemoveAllViews();
            Content.AddView(view);
        }

        public T FindViewById<T>(int id) where T : View => Content.FindViewById<T>(id);

        public View FindViewById(int id) => Content.FindViewById<View>(id);

        public override void StartActivity(Intent intent) => DeviceState.StartActivity(intent, this, null, -1);

        public void StartActivityForResult(Intent intent, int requestCode) => DeviceState.StartActivity(intent, this, this, requestCode);

        public void SetResult(Result resultCode) => SetResult(resultCode, null);

        public void SetResult(Result resultCode, Intent data)
        {
            ResultCode = resultCode;
            ResultData = data;
        }

        public void Finish() => DeviceState.Finish(this);

        public void FinishAffinity() => DeviceState.FinishAffinity(this);

        public void RunOnUiThread(Action action) => DeviceState.Post(action);

        /// <summary>The device grants every permission: the result comes back on the UI thread.</summary>
        public void RequestPermissions(string[] permissions, int requestCode)
        {
            var results = Array.ConvertAll(permissions, _ => Permission.Granted);
            DeviceState.Post(() => OnRequestPermissionsResult(requestCode, permissions, results));
        }

        /// <summary>
        /// The saved state is always null here, so an activity never gets back state after a
        /// recreation as it would on Android.
        /// </summary>
        internal virtual void PerformCreate() => OnCreate(null);
        internal virtual void PerformStart() => OnStart();
        internal void PerformRestart() => OnRestart();
        internal void PerformNewIntent(Intent intent) => OnNewIntent(intent);
        internal void PerformStop() => OnStop();
        internal void PerformDestroy() => OnDestroy();
        internal void PerformActivityResult(int requestCode, Result resultCode, Intent data) => OnActivityResult(requestCode, resultCode, data);

        internal virtual void PerformResume()
        {
            Resumed = true;
            OnResume();
            FragmentHost?.MoveAll(AndroidX.Fragment.App.FragmentManager.StateResumed);
        }

        internal virtual void PerformPause()
        {
            FragmentHost?.MoveAll(AndroidX.Fragment.App.FragmentManager.StateStarted);
            Resumed = false;
            OnPause();
        }

        private sealed class FrameLayoutRoot : ViewGroup
        {
            public FrameLayoutRoot(Context context) : base(context) { }
        }
    }

    public class Dialog : Java.Lang.Object, IDialogInterface
    {
        internal Activity Owner;
        internal string TitleText;
        internal string MessageText;
        internal string[] Items;
        internal EventHandler<DialogClickEventArgs> ItemsHandler;
        internal readonly List<(int Which, string Label, EventHandler<DialogClickEventArgs> Handler)> Buttons = new List<(int, string, EventHandler<DialogClickEventArgs>)>();
        internal View ContentView;
        internal Action Dismissed;

        /// <summary>
        /// A context that is not an activity borrows the device's top activity here, while Android
        /// needs an activity window and fails to show such a dialog.
        /// </summary>
        public Dialog(Context context) { Owner = context as Activity ?? DeviceState.Top; }

        public bool IsShowing { get; private set; }
        public bool Cancelable { get; private set; } = true;

        public void SetCancelable(bool cancelable) => Cancelable = cancelable;

        /// <summary>
        /// Showing only adds the dialog to its owner's list here, and with no owner it does
        /// nothing, where Android puts up a window.
        /// </summary>
        public void Show()
        {
            if (IsShowing || Owner == null) return;
            IsShowing = true;
            Owner.Dialogs.Add(this);
        }

        public void Dismiss()
        {
            if (!IsShowing) return;
            IsShowing = false;
            Owner.Dialogs.Remove(this);
            Dismissed?.Invoke();
        }

        /// <summary>
        /// Cancel only dismisses here, while Android also calls the dialog's cancel listener.
        /// </summary>
        public void Cancel() => Dismiss();
    }

    public class AlertDialog : Dialog
    {
        private AlertDialog(Context context) : base(context) { }

        public class Builder : Java.Lang.Object
        {
            private readonly AlertDialog _dialog;

            public Builder(Context context) { _dialog = new AlertDialog(context); }

            public Builder SetTitle(string title) { _dialog.TitleText = title; return this; }
            public Builder SetTitle(Java.Lang.ICharSequence title) { _dialog.TitleText = title?.ToString(); return this; }
            public Builder SetMessage(string message) { _dialog.MessageText = message; return this; }
            public Builder SetMessage(Java.Lang.ICharSequence message) { _dialog.MessageText = message?.ToString(); return this; }
            public Builder SetCancelable(bool cancelable) { _dialog.SetCancelable(cancelable); return this; }
            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) => Button(-1, text, handler);
            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) => Button(-2, text, handler);

            public Builder SetItems(string[] items, EventHandler<DialogClickEventArgs> handler)
            {
                _dialog.Items = items;
                _dialog.ItemsHandler = handler;
                return this;
            }

            /// <summary>
            /// Every call returns the one dialog the builder holds here, so later builder calls
            /// still change it; Android's builder makes a new dialog on each Create.
            /// </summary>
            public AlertDialog Create() => _dialog;

            public AlertDialog Show()
            {
                _dialog.Show();
                return _dialog;
            }

            private Builder Button(int which, string text, EventHandler<DialogClickEventArgs> handler)
            {
                _dialog.Buttons.RemoveAll(b => b.Which == which);
                _dialog.Buttons.Add((which, text, handler));
                return this;
            }
        }
    }

    public class KeyguardManager : Java.Lang.Object
    {
        /// <summary>The device is locked with a PIN, as fingerprint sign-in needs.</summary>
        public bool IsKeyguardSecure => true;
    }
}

namespace Android.Content
{
    public interface IDialogInterface { void Dismiss(); void Cancel(); }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which) { Which = which; }
        public int Which { get; }
    }
}
