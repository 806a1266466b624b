// Stand-in for the phone itself: the device's side of the Android stand-in (UI thread queue, activity stack, outside apps).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.Content;

namespace Android.App
{
    public static class Host
    {
        public static Application Application;
        public static List<Activity> Activities = new List<Activity>();
        public static Activity Top => Activities.Count == 0 ? null : Activities[Activities.Count - 1];
        public static List<string> Toasts = new List<string>();
        public static List<Dialog> Dialogs = new List<Dialog>();
        public static List<Intent> OutsideIntents = new List<Intent>();
        public static List<long> Vibrations = new List<long>();
        public static string StorageRoot = Path.Combine(AppContext.BaseDirectory, "storage");
        public static string ResourcesRoot = Path.Combine(AppContext.BaseDirectory, "Resources");
        public static string ManifestPath = Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml");
        public static Type ResourceClass;
        public static Func<string, bool> PermissionAnswer = p => true;
        public static HashSet<string> GrantedPermissions = new HashSet<string>();
        public static List<string> InstalledPackages = new List<string>();
        public static Action<int> Exit = code => System.Environment.Exit(code);
        public static bool Killed;
        public static Thread UiThread;
        public static bool IsUiThread => UiThread == null || Thread.CurrentThread == UiThread;

        static Activity waitingActivity;
        static int waitingRequest = -1;
        static readonly List<(DateTime Due, Action Run)> queue = new List<(DateTime, Action)>();

        public static void Post(Action a)
        {
            if (IsUiThread)
                a();
            else
                Enqueue(a, 0);
        }

        public static void PostDelayed(Action a, long ms) => Enqueue(a, ms);

        public static void Enqueue(Action a, long ms)
        {
            lock (queue)
                queue.Add((DateTime.Now.AddMilliseconds(ms), a));
        }

        public static bool HasPending
        {
            get { lock (queue) return queue.Count > 0; }
        }

        // Runs what is due on the UI thread; skipDelays also runs delayed work before its time.
        public static int RunPending(bool skipDelays = false)
        {
            UiThread ??= Thread.CurrentThread;
            int count = 0;
            while (true)
            {
                Action next = null;
                lock (queue)
                {
                    int i = queue.FindIndex(q => skipDelays || q.Due <= DateTime.Now);
                    if (i >= 0)
                    {
                        next = queue[i].Run;
                        queue.RemoveAt(i);
                    }
                }
                if (next == null || Killed)
                    return count;
                next();
                count++;
            }
        }

        public static void Reset()
        {
            Activities.Clear();
            Toasts.Clear();
            Dialogs.Clear();
            OutsideIntents.Clear();
            Vibrations.Clear();
            GrantedPermissions.Clear();
            lock (queue)
                queue.Clear();
            waitingActivity = null;
            waitingRequest = -1;
            Application = null;
            Killed = false;
            UiThread = Thread.CurrentThread;
        }

        // Starts the app as the launcher does: its Application class, then the activity marked MainLauncher.
        public static Activity Launch(Assembly app)
        {
            UiThread = Thread.CurrentThread;
            ResourceClass ??= app.GetTypes().FirstOrDefault(t => t.Name == "Resource" && t.GetNestedType("Layout") != null);
            var appType = app.GetTypes().FirstOrDefault(t => typeof(Application).IsAssignableFrom(t) && t.GetCustomAttribute<ApplicationAttribute>() != null);
            Application = appType == null ? new Application() : (Application)Activator.CreateInstance(appType, IntPtr.Zero, Android.Runtime.JniHandleOwnership.DoNotTransfer);
            Application.OnCreate();
            var main = app.GetTypes().First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            StartActivity(Application, new Intent(Application, main));
            return Top;
        }

        public static void StartActivity(Context from, Intent intent, int requestCode = -1)
        {
            if (!IsUiThread)
            {
                Enqueue(() => StartActivity(from, intent, requestCode), 0);
                return;
            }
            var caller = from as Activity;
            if (intent.ComponentType == null || !typeof(Activity).IsAssignableFrom(intent.ComponentType))
            {
                OutsideIntents.Add(intent);
                if (requestCode >= 0)
                {
                    waitingActivity = caller;
                    waitingRequest = requestCode;
                }
                return;
            }
            var prev = Top;
            var next = (Activity)Activator.CreateInstance(intent.ComponentType);
            next.Intent = intent;
            next.Caller = requestCode >= 0 ? caller : null;
            next.RequestCode = requestCode;
            prev?.OnPause();
            Activities.Add(next);
            next.OnCreate(null);
            if (next.IsFinishing)
            {
                Activities.Remove(next);
                next.OnDestroy();
                if (prev != null && Top == prev)
                    Resume(prev, next);
                return;
            }
            next.OnStart();
            next.OnPostCreate(null);
            next.OnResume();
            if (prev == null)
                return;
            prev.OnStop();
            if (prev.GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true && !prev.IsFinishing)
            {
                Activities.Remove(prev);
                prev.OnDestroy();
            }
        }

        public static void Finish(Activity a)
        {
            a.IsFinishing = true;
            if (!Activities.Contains(a) || a.Creating)
                return;
            bool wasTop = a == Top;
            if (wasTop)
                a.OnPause();
            Activities.Remove(a);
            if (wasTop && Top != null)
                Resume(Top, a);
            else if (a.Caller != null)
                a.Caller.OnActivityResult(a.RequestCode, a.ResultCode, a.ResultData);
            if (wasTop)
                a.OnStop();
            a.OnDestroy();
        }

        static void Resume(Activity a, Activity from)
        {
            a.OnRestart();
            a.OnStart();
            if (from.Caller == a)
                a.OnActivityResult(from.RequestCode, from.ResultCode, from.ResultData);
            a.OnResume();
        }

        // The back key: an open dialog is cancelled first, else the top activity gets the key.
        public static void Back()
        {
            var dialog = Dialogs.LastOrDefault();
            if (dialog != null)
            {
                if (dialog.Cancelable)
                    dialog.Cancel();
                return;
            }
            var top = Top;
            if (top == null)
                return;
            if (!top.OnKeyDown(Android.Views.Keycode.Back, new Android.Views.KeyEvent(Android.Views.KeyEventActions.Down, Android.Views.Keycode.Back)))
                top.OnBackPressed();
        }

        // An outside app (camera, crop, gallery...) answers the activity that asked it for a result.
        public static void DeliverResult(Result result, Intent data)
        {
            var a = waitingActivity;
            waitingActivity = null;
            a?.OnActivityResult(waitingRequest, result, data);
        }

        // Resource ids <-> names through the app's Resource class (kind = nested class name: "Layout", "Id", "String"...).
        public static string ResourceName(string kind, int id) =>
            ResourceClass?.GetNestedType(kind)?.GetFields().FirstOrDefault(f => f.FieldType == typeof(int) && (int)f.GetValue(null) == id)?.Name;

        public static int ResourceId(string kind, string name) =>
            (int)(ResourceClass?.GetNestedType(kind)?.GetField(name)?.GetValue(null) ?? 0);

        public static void Kill()
        {
            Killed = true;
            Exit(0);
        }
    }
}
