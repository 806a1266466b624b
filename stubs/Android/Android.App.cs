// Stands in for Android.App: Activity (lifecycle driven by the host's stack), Application, Service, dialogs the device can press, manifest attributes.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.App
{
    public enum Result
    {
        Canceled = 0,
        Ok = -1,
    }

    public enum Importance
    {
        Foreground = 100,
        Background = 400,
    }

    public class Application : ContextWrapper
    {
        public Application()
        {
        }

        public Application(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public virtual void OnCreate()
        {
        }
    }

    public class Service : ContextWrapper
    {
    }

    public class Activity : ContextWrapper
    {
        internal Activity Caller;
        internal int RequestCode = -1;
        internal Result ResultCode = Result.Canceled;
        internal Intent ResultData;
        internal bool Creating;
        Window window;
        bool backTracked;

        public Activity()
        {
        }

        public Activity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public Intent Intent { get; set; }
        public bool IsFinishing { get; internal set; }
        public string Title { get; set; }
        public ScreenOrientation RequestedOrientation { get; set; } = ScreenOrientation.Unspecified;
        public Application Application => Host.Application;
        public Window Window => window ??= new Window(this);
        public IWindowManager WindowManager => Android.Views.WindowManager.Instance;
        public LayoutInflater LayoutInflater => LayoutInflater.From(this);

        public void SetContentView(int layoutResID) => SetContentView(LayoutInflater.From(this).Inflate(layoutResID, null));

        public void SetContentView(View view) => Window.SetContentView(view);

        public View FindViewById(int id) => Window.FindViewById(id);

        public bool RequestWindowFeature(WindowFeatures featureId) => true;

        public virtual bool OnTouchEvent(MotionEvent e) => false;

        public T FindViewById<T>(int id) where T : View => (T)Window.FindViewById(id);

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnRestart()
        {
        }

        protected virtual void OnResume()
        {
        }

        protected virtual void OnPause()
        {
        }

        protected virtual void OnStop()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
        }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
        }

        public virtual void OnBackPressed() => Finish();

        // As on a phone, the back key reaches OnBackPressed only when the base OnKeyDown tracked it.
        public virtual bool OnKeyDown(Keycode keyCode, KeyEvent e)
        {
            if (keyCode != Keycode.Back)
                return false;
            backTracked = true;
            return true;
        }

        internal void Create()
        {
            Title ??= (GetType().GetCustomAttributes(typeof(ActivityAttribute), false).FirstOrDefault() as ActivityAttribute)?.Label;
            Creating = true;
            try
            {
                OnCreate(null);
            }
            finally
            {
                Creating = false;
            }
        }

        internal void Start() => OnStart();

        internal void Restart()
        {
            OnRestart();
            OnStart();
        }

        internal void PressBack()
        {
            backTracked = false;
            if (OnKeyDown(Keycode.Back, new KeyEvent(KeyEventActions.Down, Keycode.Back)) && backTracked)
                OnBackPressed();
        }

        internal void Resume() => OnResume();
        internal void Pause() => OnPause();
        internal void Stop() => OnStop();
        internal void Destroy() => OnDestroy();
        internal void ActivityResult(int requestCode, Result resultCode, Intent data) => OnActivityResult(requestCode, resultCode, data);

        public void RunOnUiThread(Action action) => Host.Post(action);

        public virtual void Finish() => Host.Finish(this);

        public void SetResult(Result resultCode) => SetResult(resultCode, null);

        public void SetResult(Result resultCode, Intent data)
        {
            ResultCode = resultCode;
            ResultData = data;
        }

        public override void StartActivity(Intent intent) => Host.StartActivity(this, intent);

        public virtual void StartActivityForResult(Intent intent, int requestCode) => Host.StartActivity(this, intent, requestCode);

        // The device answers each permission not yet granted; the result comes back on the UI thread as from the system dialog.
        public void RequestPermissions(string[] permissions, int requestCode)
        {
            var results = permissions.Select(p =>
            {
                lock (Host.GrantedPermissions)
                    if (Host.GrantedPermissions.Contains(p))
                        return Permission.Granted;
                if (!Host.PermissionAnswer(p))
                    return Permission.Denied;
                lock (Host.GrantedPermissions)
                    Host.GrantedPermissions.Add(p);
                return Permission.Granted;
            }).ToArray();
            Host.Enqueue(() => OnRequestPermissionsResult(requestCode, permissions, results), 0);
        }
    }

    public class ActivityManager : Java.Lang.Object
    {
        public IList<RunningAppProcessInfo> RunningAppProcesses =>
            new List<RunningAppProcessInfo> { new RunningAppProcessInfo { Pid = Process.MyPid(), Importance = CurrentImportance } };

        static Importance CurrentImportance => Host.Activities.Count > 0 ? Importance.Foreground : Importance.Background;

        public static void GetMyMemoryState(RunningAppProcessInfo outState)
        {
            outState.Pid = Process.MyPid();
            outState.Importance = CurrentImportance;
        }

        public class RunningAppProcessInfo : Java.Lang.Object
        {
            public int Pid { get; set; }
            public Importance Importance { get; set; }
        }
    }

    public class Dialog : Java.Lang.Object, IDialogInterface
    {
        Window window;

        public Dialog(Context context)
        {
            Context = context;
        }

        public Context Context { get; }
        public bool Cancelable { get; private set; } = true;
        public bool IsShowing { get; private set; }
        public Window Window => window ??= new Window(Context);

        public void SetContentView(View view) => Window.SetContentView(view);

        public View FindViewById(int id) => Window.FindViewById(id);

        public void SetCancelable(bool flag) => Cancelable = flag;

        public virtual void Show()
        {
            if (IsShowing)
                return;
            IsShowing = true;
            lock (Host.Dialogs)
                Host.Dialogs.Add(this);
        }

        public virtual void Dismiss()
        {
            IsShowing = false;
            lock (Host.Dialogs)
                Host.Dialogs.Remove(this);
        }

        public virtual void Cancel() => Dismiss();
    }

    public class AlertDialog : Dialog
    {
        public AlertDialog(Context context) : base(context)
        {
        }

        public string Title { get; private set; }
        public string Message { get; private set; }
        public int IconId { get; private set; }
        public View View { get; private set; }
        public Dictionary<DialogButtonType, (string Text, EventHandler<DialogClickEventArgs> Handler)> Buttons { get; } = new Dictionary<DialogButtonType, (string, EventHandler<DialogClickEventArgs>)>();

        public void SetView(View view)
        {
            View = view;
            SetContentView(view);
        }

        // The device presses a button: its handler runs, then the dialog closes as on a phone.
        public void Press(DialogButtonType which)
        {
            Buttons[which].Handler?.Invoke(this, new DialogClickEventArgs((int)which));
            Dismiss();
        }

        public class Builder : Java.Lang.Object
        {
            readonly AlertDialog dialog;

            public Builder(Context context)
            {
                dialog = new AlertDialog(context);
            }

            public Builder SetTitle(string title)
            {
                dialog.Title = title;
                return this;
            }

            public Builder SetMessage(string message)
            {
                dialog.Message = message;
                return this;
            }

            public Builder SetIcon(int iconId)
            {
                dialog.IconId = iconId;
                return this;
            }

            public Builder SetView(View view)
            {
                dialog.SetView(view);
                return this;
            }

            public Builder SetCancelable(bool cancelable)
            {
                dialog.SetCancelable(cancelable);
                return this;
            }

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) => SetButton(DialogButtonType.Positive, text, handler);

            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) => SetButton(DialogButtonType.Negative, text, handler);

            public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler) => SetButton(DialogButtonType.Neutral, text, handler);

            Builder SetButton(DialogButtonType which, string text, EventHandler<DialogClickEventArgs> handler)
            {
                dialog.Buttons[which] = (text, handler);
                return this;
            }

            public AlertDialog Create() => dialog;

            public AlertDialog Show()
            {
                dialog.Show();
                return dialog;
            }
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ApplicationAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
        public string Name { get; set; }
    }
}
