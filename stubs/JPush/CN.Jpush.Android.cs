// Stands in for the JPush client SDK (CN.Jpush.Android.Api / .Service): init through JCore, alias kept in the push cloud, pushes polled from this device's inbox and handed to the app's receiver on the UI thread.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading;
using Android.App;
using Android.Content;
using CN.Jiguang.Api;
using CN.Jpush.Android.Service;
using Jiguang.JPush;

namespace CN.Jpush.Android.Api
{
    public class JPushMessage : Java.Lang.Object
    {
        public int Sequence { get; set; }
        public int ErrorCode { get; set; }
        public string Alias { get; set; }

        public override string ToString() => $"JPushMessage{{alias='{Alias}', errorCode={ErrorCode}, sequence={Sequence}}}";
    }

    public class NotificationMessage : Java.Lang.Object
    {
        public string MsgId { get; set; }
        public string NotificationTitle { get; set; }
        public string NotificationContent { get; set; }
        public string NotificationExtras { get; set; }

        public override string ToString() =>
            $"NotificationMessage{{msgId='{MsgId}', notificationContent='{NotificationContent}', notificationTitle='{NotificationTitle}', notificationExtras='{NotificationExtras}'}}";
    }

    public class CustomMessage : Java.Lang.Object
    {
        public string MessageId { get; set; }
        public string Title { get; set; }
        public string Message { get; set; }
        public string Extra { get; set; }

        public override string ToString() => $"CustomMessage{{messageId='{MessageId}', extra='{Extra}', message='{Message}', title='{Title}'}}";
    }

    public class CmdMessage : Java.Lang.Object
    {
    }

    public static class JPushInterface
    {
        static readonly Regex validAlias = new Regex(@"^[\w@!#$&*+=.|]+$");

        public static void SetDebugMode(bool debug) => JCoreManager.DebugMode = debug;

        public static void Init(Context context)
        {
            JCoreManager.Init(context);
            JPushDevice.Start(context.ApplicationContext);
        }

        public static void SetAlias(Context context, int sequence, string alias)
        {
            int error = !validAlias.IsMatch(alias ?? "") ? 6003 : Encoding.UTF8.GetByteCount(alias) > 40 ? 6004 : 0;
            if (error == 0)
                PushCloud.SetAlias(JPushDevice.Register(context), alias);
            AliasResult(context, new JPushMessage { Sequence = sequence, Alias = alias, ErrorCode = error });
        }

        public static void DeleteAlias(Context context, int sequence)
        {
            PushCloud.SetAlias(JPushDevice.Register(context), null);
            AliasResult(context, new JPushMessage { Sequence = sequence });
        }

        public static void GetAlias(Context context, int sequence) =>
            AliasResult(context, new JPushMessage { Sequence = sequence, Alias = PushCloud.GetAlias(JPushDevice.Register(context)) });

        static void AliasResult(Context context, JPushMessage message) =>
            JPushDevice.ToReceiver(r => r.OnAliasOperatorResult(context.ApplicationContext, message));
    }

    // The device's side of the push SDK: its registration, the notifications in its status bar, and the inbox poller.
    public static class JPushDevice
    {
        static Context context;
        static Thread poller;
        static Type receiverType;

        public static string RegistrationId { get; private set; }
        public static string Alias => RegistrationId == null ? null : PushCloud.GetAlias(RegistrationId);
        public static List<NotificationMessage> Notifications { get; } = new List<NotificationMessage>();

        public static void OpenNotification(NotificationMessage message)
        {
            lock (Notifications)
                Notifications.Remove(message);
            ToReceiver(r => r.OnNotifyMessageOpened(context, message));
        }

        public static void DismissNotification(NotificationMessage message)
        {
            lock (Notifications)
                Notifications.Remove(message);
            ToReceiver(r => r.OnNotifyMessageDismiss(context, message));
        }

        // The registration id lives in the device's storage, so a device keeps its id and alias across runs.
        internal static string Register(Context from)
        {
            context ??= from.ApplicationContext;
            string file = Path.Combine(Host.StorageRoot, "jpush", "registration_id");
            if (!File.Exists(file))
            {
                string id = Guid.NewGuid().ToString("N").Substring(0, 19);
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                File.WriteAllText(file, id);
                ToReceiver(r => r.OnRegister(context, id));
            }
            RegistrationId = File.ReadAllText(file);
            Directory.CreateDirectory(PushCloud.DeviceFolder(RegistrationId));
            return RegistrationId;
        }

        internal static void Start(Context from)
        {
            context = from;
            Register(from);
            ToReceiver(r => r.OnConnected(context, true));
            ToReceiver(r => r.OnNotificationSettingsCheck(context, Host.NotificationsEnabled, 0));
            if (poller != null)
                return;
            poller = new Thread(Poll) { IsBackground = true, Name = "JPush" };
            poller.Start();
        }

        static void Poll()
        {
            while (true)
            {
                List<PushItem> items;
                try
                {
                    items = PushCloud.Collect(RegistrationId);
                }
                catch (IOException)
                {
                    items = new List<PushItem>();
                }
                foreach (var item in items)
                {
                    string extras = item.Extras == null ? null : JsonSerializer.Serialize(item.Extras, PushCloud.Json);
                    if (item.Type == "message")
                        ToReceiver(r => r.OnMessage(context, new CustomMessage { MessageId = item.MsgId, Title = item.Title, Message = item.Content, Extra = extras }));
                    else if (Host.NotificationsEnabled)
                    {
                        var message = new NotificationMessage { MsgId = item.MsgId, NotificationTitle = item.Title, NotificationContent = item.Content, NotificationExtras = extras };
                        lock (Notifications)
                            Notifications.Add(message);
                        ToReceiver(r => r.OnNotifyMessageArrived(context, message));
                    }
                }
                Thread.Sleep(200);
            }
        }

        // As Android does for the receiver the manifest declares ([BroadcastReceiver]): a new instance of the app's receiver per delivery, on the UI thread, after the caller returns.
        internal static void ToReceiver(Action<JPushMessageReceiver> deliver)
        {
            receiverType ??= AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => !a.IsDynamic && a.GetReferencedAssemblies().Any(n => n.Name == typeof(JPushMessageReceiver).Assembly.GetName().Name))
                .SelectMany(a => a.GetTypes())
                .FirstOrDefault(t => t.IsSubclassOf(typeof(JPushMessageReceiver)) && t.IsDefined(typeof(BroadcastReceiverAttribute), false));
            if (receiverType != null)
                Host.PostDelayed(() => deliver((JPushMessageReceiver)Activator.CreateInstance(receiverType)), 0);
        }
    }
}

namespace CN.Jpush.Android.Service
{
    using CN.Jpush.Android.Api;

    public class JCommonService : global::Android.App.Service
    {
    }

    public abstract class JPushMessageReceiver : BroadcastReceiver
    {
        // The SDK's own broadcasts never travel as intents here: JPushDevice calls the methods below directly.
        public override void OnReceive(Context context, Intent intent)
        {
        }

        public virtual void OnRegister(Context context, string registrationId)
        {
        }

        public virtual void OnConnected(Context context, bool isConnected)
        {
        }

        public virtual void OnMessage(Context context, CustomMessage customMessage)
        {
        }

        public virtual void OnNotifyMessageArrived(Context context, NotificationMessage message)
        {
        }

        public virtual void OnNotifyMessageOpened(Context context, NotificationMessage message)
        {
        }

        public virtual void OnNotifyMessageDismiss(Context context, NotificationMessage message)
        {
        }

        public virtual void OnMultiActionClicked(Context context, Intent intent)
        {
        }

        public virtual void OnCommandResult(Context context, CmdMessage cmdMessage)
        {
        }

        public virtual void OnTagOperatorResult(Context context, JPushMessage jPushMessage)
        {
        }

        public virtual void OnCheckTagOperatorResult(Context context, JPushMessage jPushMessage)
        {
        }

        public virtual void OnAliasOperatorResult(Context context, JPushMessage jPushMessage)
        {
        }

        public virtual void OnMobileNumberOperatorResult(Context context, JPushMessage jPushMessage)
        {
        }

        public virtual void OnNotificationSettingsCheck(Context context, bool isOn, int source)
        {
        }
    }
}
