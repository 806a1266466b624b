// Stands in for the JCore SDK's Java class cn.jiguang.api.JCoreManager, reached through the JNI stand-in; its state is readable here.
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Java.Interop;

namespace JCore
{
    public record JCoreEvent(string SdkType, int Command, bool Flag, string Action, Bundle Bundle, Java.Lang.Object[] Args);

    [JavaClass("cn/jiguang/api/JCoreManager")]
    public class JCoreState
    {
        const int PermissionRequestCode = 0x4A43;
        static readonly object gate = new object();
        static readonly HashSet<string> registrations = new HashSet<string>();
        static readonly Dictionary<string, string> dispatchActions = new Dictionary<string, string>();
        static readonly List<JCoreEvent> events = new List<JCoreEvent>();
        static readonly List<string> crashes = new List<string>();

        public static bool DebugMode { get; private set; }
        public static bool Inited { get; private set; }
        public static Context AppContext { get; private set; }
        public static bool Connected { get; private set; }
        public static bool LbsEnabled { get; private set; } = true;
        public static Bundle SdkConfigs { get; private set; }
        public static bool CrashHandler { get; private set; }
        public static bool Live { get; private set; }
        public static object AnalysisAction { get; private set; }
        public static bool IsInternal { get; private set; }
        public static bool IsTestEnv { get; private set; }
        public static IReadOnlyCollection<string> Registrations => registrations;
        public static IReadOnlyDictionary<string, string> DispatchActions => dispatchActions;
        public static IReadOnlyList<JCoreEvent> Events => events;
        public static IReadOnlyList<string> Crashes => crashes;

        [JavaMethod("<init>", "()V")]
        public JCoreState()
        {
        }

        static JCoreState()
        {
            AppDomain.CurrentDomain.UnhandledException += (sender, e) => {
                if (CrashHandler)
                    lock (gate)
                        crashes.Add(e.ExceptionObject.ToString());
            };
        }

        [JavaMethod("getDebugMode", "()Z")]
        static bool GetDebugMode() => DebugMode;

        [JavaMethod("setDebugMode", "(Z)V")]
        static void SetDebugMode(bool on) => DebugMode = on;

        [JavaMethod("isInternal", "()Z")]
        static bool GetIsInternal() => IsInternal;

        [JavaMethod("isTestEnv", "()Z")]
        static bool GetIsTestEnv() => IsTestEnv;

        [JavaMethod("init", "(Landroid/content/Context;)V")]
        static void Init(Context context)
        {
            AppContext = context.ApplicationContext ?? context;
            Inited = true;
            Connected = true;
        }

        [JavaMethod("getAppContext", "(Landroid/content/Context;)Landroid/content/Context;")]
        static Context GetAppContext(Context context) => AppContext ?? context?.ApplicationContext ?? context;

        [JavaMethod("register", "(Landroid/content/Context;Ljava/lang/String;)V")]
        static void Register(Context context, string sdk)
        {
            lock (gate)
                registrations.Add(sdk);
            Connected = Inited;
        }

        [JavaMethod("unRegister", "(Landroid/content/Context;)V")]
        static void UnRegister(Context context)
        {
            lock (gate)
                registrations.Clear();
            Connected = false;
        }

        [JavaMethod("getConnectionState", "(Landroid/content/Context;)Z")]
        static bool GetConnectionState(Context context) => Connected;

        [JavaMethod("setLBSEnable", "(Landroid/content/Context;Z)V")]
        static void SetLBSEnable(Context context, bool enable) => LbsEnabled = enable;

        [JavaMethod("setSDKConfigs", "(Landroid/content/Context;Landroid/os/Bundle;)V")]
        static void SetSDKConfigs(Context context, Bundle configs) => SdkConfigs = configs;

        [JavaMethod("initCrashHandler", "(Landroid/content/Context;)V")]
        static void InitCrashHandler(Context context) => CrashHandler = true;

        [JavaMethod("stopCrashHandler", "(Landroid/content/Context;)V")]
        static void StopCrashHandler(Context context) => CrashHandler = false;

        [JavaMethod("changeLiveStatus", "(Z)V")]
        static void ChangeLiveStatus(bool live) => Live = live;

        [JavaMethod("addDispatchAction", "(Ljava/lang/String;Ljava/lang/String;)V")]
        static void AddDispatchAction(string sdkType, string action)
        {
            lock (gate)
                dispatchActions[sdkType] = action;
        }

        [JavaMethod("onEvent", "(Landroid/content/Context;Ljava/lang/String;IZLjava/lang/String;Landroid/os/Bundle;[Ljava/lang/Object;)Ljava/lang/Object;")]
        static Java.Lang.Object OnEvent(Context context, string sdkType, int command, bool flag, string action, Bundle bundle, Java.Lang.Object[] args)
        {
            lock (gate)
                events.Add(new JCoreEvent(sdkType, command, flag, action, bundle, args));
            return null;
        }

        [JavaMethod("onEvent", "(Landroid/content/Context;Ljava/lang/String;ILjava/lang/String;Landroid/os/Bundle;[Ljava/lang/Object;)Ljava/lang/Object;")]
        static Java.Lang.Object OnEvent(Context context, string sdkType, int command, string action, Bundle bundle, Java.Lang.Object[] args)
        {
            return OnEvent(context, sdkType, command, false, action, bundle, args);
        }

        [JavaMethod("requestPermission", "(Landroid/content/Context;)V")]
        static void RequestPermission(Context context)
        {
            if (context is Activity activity)
                activity.RequestPermissions(new[] { "android.permission.READ_PHONE_STATE", "android.permission.WRITE_EXTERNAL_STORAGE" }, PermissionRequestCode);
        }

        [JavaMethod("setAnalysisAction", "(Lcn/jiguang/api/JAnalyticsAction;)V")]
        static void SetAnalysisAction(object action) => AnalysisAction = action;
    }
}
