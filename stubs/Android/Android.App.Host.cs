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
        public static bool NotificationsEnabled = true;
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

        // The device pumps the UI thread: runs what is due, in order.
        public static int RunPending()
        {
            UiThread ??= Thread.CurrentThread;
            int count = 0;
            while (true)
            {
                Action next = null;
                lock (queue)
                {
                    int i = queue.FindIndex(q => q.Due <= DateTime.Now);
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
            InstalledPackages.Clear();
            NotificationsEnabled = true;
            lock (queue)
                queue.Clear();
            waitingActivity = null;
            waitingRequest = -1;
            Application = null;
            Killed = false;
            UiThread = Thread.CurrentThread;
        }

        // Starts the app as the launcher does: its Application class, then the activity marked MainLauncher (or the one given).
        public static Activity Launch(Assembly app, Type main = null)
        {
            UiThread = Thread.CurrentThread;
            ResourceClass ??= app.GetTypes().FirstOrDefault(t => t.Name == "Resource" && t.GetNestedType("Layout") != null);
            var appType = app.GetTypes().FirstOrDefault(t => typeof(Application).IsAssignableFrom(t) && t.GetCustomAttribute<ApplicationAttribute>() != null);
            Application = appType == null ? new Application() : (Application)Activator.CreateInstance(appType, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null,
                new object[] { IntPtr.Zero, Android.Runtime.JniHandleOwnership.DoNotTransfer }, null);
            Application.OnCreate();
            main ??= app.GetTypes().First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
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
            int clear = (intent.Flags & ActivityFlags.ClearTop) != 0 ? Activities.FindIndex(a => a.GetType() == intent.ComponentType) : -1;
            if (clear >= 0)
                foreach (var a in Activities.Skip(clear).Reverse().Skip(1).ToList())
                {
                    Activities.Remove(a);
                    a.IsFinishing = true;
                    a.Destroy();
                }
            var prev = Top;
            var next = (Activity)Activator.CreateInstance(intent.ComponentType);
            next.Intent = intent;
            next.Caller = requestCode >= 0 ? caller : null;
            next.RequestCode = requestCode;
            prev?.Pause();
            Activities.Add(next);
            next.Create();
            if (next.IsFinishing && Activities.Remove(next))
                next.Destroy();
            if (Top == next)
            {
                next.Start();
                next.Resume();
            }
            if (prev == null)
                return;
            if (Top == prev)
            {
                if (next.Caller == prev)
                    prev.ActivityResult(next.RequestCode, next.ResultCode, next.ResultData);
                prev.Resume();
                return;
            }
            prev.Stop();
            if (prev.IsFinishing || clear >= 0 || prev.GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true)
            {
                Activities.Remove(prev);
                prev.IsFinishing = true;
                prev.Destroy();
            }
        }

        public static void Finish(Activity a)
        {
            if (!IsUiThread)
            {
                Enqueue(() => Finish(a), 0);
                return;
            }
            if (a.IsFinishing)
                return;
            a.IsFinishing = true;
            if (!Activities.Contains(a) || a.Creating)
                return;
            bool wasTop = a == Top;
            if (wasTop)
                a.Pause();
            Activities.Remove(a);
            if (wasTop && Top != null)
                Resume(Top, a);
            else if (a.Caller != null)
                a.Caller.ActivityResult(a.RequestCode, a.ResultCode, a.ResultData);
            if (wasTop)
                a.Stop();
            a.Destroy();
        }

        static void Resume(Activity a, Activity from)
        {
            a.Restart();
            if (from.Caller == a)
                a.ActivityResult(from.RequestCode, from.ResultCode, from.ResultData);
            a.Resume();
        }

        // The back key: an outside app asked for a result (dialer, camera...) returns Canceled first, then an open dialog is cancelled, else the top activity gets the key.
        public static void Back()
        {
            if (waitingActivity != null)
            {
                DeliverResult(Result.Canceled, null);
                return;
            }
            Dialog dialog;
            lock (Dialogs)
                dialog = Dialogs.LastOrDefault();
            if (dialog != null)
            {
                if (dialog.Cancelable)
                    dialog.Cancel();
                return;
            }
            Top?.PressBack();
        }

        // An outside app (camera, crop, gallery...) answers the activity that asked it for a result.
        public static void DeliverResult(Result result, Intent data)
        {
            var a = waitingActivity;
            waitingActivity = null;
            a?.ActivityResult(waitingRequest, result, data);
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
