/*
 * Handles callbacks from the JPush SDK base class. Custom messages are rebroadcast under the
 * "My_GPS_BroadcastReceiver" action. An opened notification either starts the Message activity or
 * is rebroadcast under "My_BroadcastReceiver", depending on whether this process's pid appears
 * among the running app processes. Before each rebroadcast, the matching Guide receiver held in a
 * field is registered on the callback's context so the broadcast has a listener. Tag, alias,
 * tag-check and mobile-number results go to the TagAliasOperatorHelper singleton and then to the
 * base class, while the remaining callbacks only log.
 */
using System;

using Android.App;
using Android.Content;
using Android.Util;
using Android.OS;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

namespace APP_WebServers//请开发者注意包名
{
    /// <summary>
    /// The Name argument sets the Java class name this receiver is registered under in the
    /// generated manifest, independent of the C# namespace.
    /// </summary>
    [BroadcastReceiver(Name = "taldefen.XST.PushMessageReceiver")]
    public class PushMessageReceiver : CN.Jpush.Android.Service.JPushMessageReceiver
    {
        private const string TAG = "PushMessageReceiver";

        /// <summary>
        /// Each PushMessageReceiver object holds one instance of each Guide receiver. They are
        /// passed to context.RegisterReceiver before the broadcasts that target them, and
        /// GPS_receiver is unregistered again when a custom message's extras fail to parse.
        /// </summary>
        private Guide.MySampleBroadcastReceiver receiver = new Guide.MySampleBroadcastReceiver();
        private Guide.My_GPS_SampleBroadcastReceiver GPS_receiver = new Guide.My_GPS_SampleBroadcastReceiver();
        /// <summary>
        /// 收到消息
        /// </summary>
        public override void OnMessage(Context context,CN.Jpush.Android.Api.CustomMessage customMessage)
        {
            Log.Error(TAG, "[onMessage] " + customMessage);
            // The broadcast, including the extras check, is built in processCustomMessage.
            processCustomMessage(context, customMessage);
        }

        /// <summary>
        /// 准备打开推送消息
        /// </summary>
        public override void OnNotifyMessageOpened(Context context, CN.Jpush.Android.Api.NotificationMessage message)
        {
            Log.Error(TAG, "[onNotifyMessageOpened] " + message);
            // Any exception from either branch is caught and discarded, so the callback returns
            // normally.
            try
            {
                // The current process id is passed in, so the branch depends on whether that pid
                // is listed in ActivityManager.RunningAppProcesses; both branches copy the title
                // and content under the same two extra keys.
                if (isProcessExist(context, Process.MyPid()))
                {
                    Intent msgIntent = new Intent(context, typeof(Message));
                    msgIntent.PutExtra("cn.jpush.android.NOTIFICATION_CONTENT_TITLE", message.NotificationTitle);
                    msgIntent.PutExtra("cn.jpush.android.ALERT", message.NotificationContent);
                    // NewTask is required because the activity is started from a receiver's
                    // context rather than an activity; ClearTop removes activities stacked above
                    // an existing Message instance.
                    msgIntent.SetFlags(ActivityFlags.NewTask | ActivityFlags.ClearTop);
                    context.StartActivity(msgIntent);
                }
                else
                {
                    // Registering first gives the broadcast sent below a listener for the
                    // My_BroadcastReceiver action.
                    context.RegisterReceiver(receiver, new IntentFilter("My_BroadcastReceiver"));

                    Intent msgIntent = new Intent("My_BroadcastReceiver");
                    msgIntent.SetFlags(ActivityFlags.NewTask | ActivityFlags.ClearTop);
                    msgIntent.PutExtra("cn.jpush.android.NOTIFICATION_CONTENT_TITLE", message.NotificationTitle);
                    msgIntent.PutExtra("cn.jpush.android.ALERT", message.NotificationContent);
                    context.SendBroadcast(msgIntent);

                }
            }
            catch(Exception) { }
        }

        /// <summary>    
        /// 判断进程是否存在    
        /// </summary>    
        /// <param name="context"></param>   
        /// <param name="pid"></param>    
        /// <returns></returns>    
        public static bool isProcessExist(Context context, int pid)
        {
            // Returns false when the activity service is unavailable; otherwise it returns true on
            // the first running process whose pid matches, e.g. an entry with pid 1234 ends the
            // loop when 1234 is asked for.
            Android.App.ActivityManager am = (Android.App.ActivityManager)context.GetSystemService(Context.ActivityService);
            if (am != null)
            {
                foreach (Android.App.ActivityManager.RunningAppProcessInfo info in am.RunningAppProcesses)
                {
                    if (info.Pid == pid)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 本地通知及 Notification action 的监听
        /// </summary>
        public override void OnMultiActionClicked(Context context, Intent intent)
        {
            Log.Error(TAG, "[onMultiActionClicked] 用户点击了通知栏按钮");

            // A missing key yields null, which ends the handler after a debug log.
            string nActionExtra = intent.Extras.GetString("cn.jpush.android.NOTIFIACATION_ACTION_EXTRA");

            if (null == nActionExtra)
            {
                Log.Debug(TAG, "ACTION_NOTIFICATION_CLICK_ACTION nActionExtra is null");
                return;
            }
            // The three known values are only logged; any other string is logged as undefined.
            if (nActionExtra.Equals("my_extra1"))
            {
                Log.Error(TAG, "[onMultiActionClicked] 用户点击通知栏按钮一");
            }
            else if (nActionExtra.Equals("my_extra2"))
            {
                Log.Error(TAG, "[onMultiActionClicked] 用户点击通知栏按钮二");
            }
            else if (nActionExtra.Equals("my_extra3"))
            {
                Log.Error(TAG, "[onMultiActionClicked] 用户点击通知栏按钮三");
            }
            else
            {
                Log.Error(TAG, "[onMultiActionClicked] 用户点击通知栏按钮未定义");
            }
        }

        /// <summary>
        /// 到达时
        /// </summary>
        public override void OnNotifyMessageArrived(Context context, CN.Jpush.Android.Api.NotificationMessage message)
        {
            Log.Error(TAG, "[onNotifyMessageArrived] " + message);
        }

        /// <summary>
        /// 与Notification :setDeleteIntent 相关
        /// </summary>
        public override void OnNotifyMessageDismiss(Context context, CN.Jpush.Android.Api.NotificationMessage message)
        {
            Log.Error(TAG, "[onNotifyMessageDismiss] " + message);
        }

        /// <summary>
        /// 注册ID
        /// </summary>
        public override void OnRegister(Context context, string registrationId)
        {
            Log.Error(TAG, "[onRegister] " + registrationId);
        }

        /// <summary>
        /// 长连接状态（受网络切换、登陆和网络断开影响）
        /// </summary>
        public override void OnConnected(Context context, bool isConnected)
        {
            Log.Error(TAG, "[onConnected] " + isConnected);
        }

        /// <summary>
        /// 命令结果
        /// </summary>
        public override void OnCommandResult(Context context, CN.Jpush.Android.Api.CmdMessage cmdMessage)
        {
            Log.Error(TAG, "[onCommandResult] " + cmdMessage);
        }

        /// <summary>
        /// 成功，将调用
        /// </summary>
        public override void OnTagOperatorResult(Context context, CN.Jpush.Android.Api.JPushMessage jPushMessage)
        {
            // Each of the four result callbacks hands the message to the TagAliasOperatorHelper
            // singleton first and then lets the base implementation run.
            TagAliasOperatorHelper.Instance.onTagOperatorResult(context, jPushMessage);
            base.OnTagOperatorResult(context, jPushMessage);
        }

        /// <summary>
        /// 失败，将调用
        /// </summary>
        public override void OnCheckTagOperatorResult(Context context, CN.Jpush.Android.Api.JPushMessage jPushMessage)
        {
            TagAliasOperatorHelper.Instance.onCheckTagOperatorResult(context, jPushMessage);
            base.OnCheckTagOperatorResult(context, jPushMessage);
        }

        /// <summary>
        /// 成功，将调用
        /// </summary>
        public override void OnAliasOperatorResult(Context context, CN.Jpush.Android.Api.JPushMessage jPushMessage)
        {
            TagAliasOperatorHelper.Instance.onAliasOperatorResult(context, jPushMessage);
            base.OnAliasOperatorResult(context, jPushMessage);
        }

        /// <summary>
        /// 成功，将调用
        /// </summary>
        public override void OnMobileNumberOperatorResult(Context context, CN.Jpush.Android.Api.JPushMessage jPushMessage)
        {
            TagAliasOperatorHelper.Instance.onMobileNumberOperatorResult(context, jPushMessage);
            base.OnMobileNumberOperatorResult(context, jPushMessage);
        }

        //send msg to My_GPS_SampleBroadcastReceiver
        private void processCustomMessage(Context context, CN.Jpush.Android.Api.CustomMessage customMessage)
        {
            // Registers GPS_receiver for the action used below, so the broadcast built here has a
            // listener.
            context.RegisterReceiver(GPS_receiver, new IntentFilter("My_GPS_BroadcastReceiver"));

            var msgIntent = new Intent("My_GPS_BroadcastReceiver");
            string message = customMessage.Message;
            string extras = customMessage.Extra;

            msgIntent.SetFlags(ActivityFlags.NewTask | ActivityFlags.ClearTop);
            // The text body always goes under "message"; extras are added only after the check
            // below.
            msgIntent.PutExtra("message", message);

            // Non-empty extras must parse as a JSON object. For {"id":1} the raw string, not the
            // parsed object, is attached under "extras". For plain text such as abc the parse
            // throws, GPS_receiver is unregistered and nothing is broadcast. Empty extras skip the
            // check, and the message-only intent is sent.
            if (!ExampleUtil.isEmpty(extras))
            {
                try
                {
                    JObject extraJson = JObject.Parse(extras);
                    if (null != extraJson)
                    {
                        msgIntent.PutExtra("extras", extras);
                    }
                }
                catch (JsonException)
                {
                    context.UnregisterReceiver(GPS_receiver);
                    return;
                }
            }
            context.SendBroadcast(msgIntent);
        }

    public override void OnNotificationSettingsCheck(Context context, bool isOn, int source)
        {
            // Base handling runs before the switch state and its source value are logged.
            base.OnNotificationSettingsCheck(context, isOn, source);

            Log.Error(TAG, "[onNotificationSettingsCheck] isOn:" + isOn + ",source:" + source);
        }
    }
}
