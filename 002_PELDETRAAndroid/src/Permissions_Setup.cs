/*
 * Shows a permission-setup screen that pairs each of six device settings with a status label and a
 * button, and walks the user through the missing ones. OnCreate reads battery-optimization,
 * phone-call, notification and location state to pick which view of each checked pair is visible,
 * then CheckAppAuthorized_Check shows at most one prompt dialog, for the first unmet item. Button
 * handlers either request runtime permissions or open system or maker-specific settings screens.
 * OnActivityResult and OnRequestPermissionsResult update the rows and the Is flags, then rerun the
 * check so the prompts advance one at a time. Two background threads, started on return from
 * settings, poll battery and notification state at a 500 ms default interval until OnDestroy stops
 * and joins them.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Support.V4.App;
using System;
using Android.Net;
using System.Threading;
using Android.Runtime;
using Android.Text;

namespace APP_WebServers
{
    [Activity(Label = "权限设置", Theme = "@style/AppTheme.NoActionBar")]
    public class Permissions_Setup : Activity
    {
        TextView tvLabel;

        /// <summary>
        /// For each row that OnCreate checks, the label is visible when the setting is already in
        /// place and its button is visible when it is not; the two are never shown together.
        /// </summary>
        TextView Battery_optimization_white_list;
        TextView unlimited;
        TextView background_permissions;
        TextView Resident_inform_permissions;
        TextView Call_permissions;
        TextView Location_permissions;

        /// <summary>
        /// Buttons that start the permission request or open the settings screen for the row of the
        /// same name.
        /// </summary>
        Button btBattery_optimization_white_list;
        Button btunlimited;
        Button btbackground_permissions;
        Button btResident_inform_permissions;
        Button btCall_permissions;
        Button btLocation_permissions;

        //是否忽略电池优化
        bool IsBattery_optimization_white_list;
        //是否设置无限制
        bool Isunlimited;
        //是否允许在后台运行
        bool Isbackground_permissions;
        //是否允许常驻通知
        bool IsResident_inform_permissions;
        //是否允许拨打电话
        bool IsCall_permissions;
        //是否允许获取位置
        bool IsLocation_permissions;

        //电池优化
        PowerManager powerManager;
        //消息通知
        NotificationManagerCompat notification;

        /// <summary>
        /// Finds the views, wires the six buttons, and sets the four checked rows from live system
        /// state. It then runs the prompt chain; because every Is flag starts false, the first
        /// unmet item is prompted right away.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.Permissions_Setup);
            tvLabel = FindViewById<TextView>(Resource.Id.tvLabel);
            tvLabel.Text = "权限设置";

            // Reused by CheckAppAuthorized_Check and the polling threads; a null PowerManager is
            // treated everywhere as not exempt from battery optimization.
            powerManager = (PowerManager)GetSystemService(PowerService);
            notification = NotificationManagerCompat.From(this);

            Battery_optimization_white_list = FindViewById<TextView>(Resource.Id.Battery_optimization_white_list);
            unlimited = FindViewById<TextView>(Resource.Id.unlimited);
            background_permissions = FindViewById<TextView>(Resource.Id.background_permissions);
            Resident_inform_permissions = FindViewById<TextView>(Resource.Id.Resident_inform_permissions);
            Call_permissions = FindViewById<TextView>(Resource.Id.Call_permissions);
            Location_permissions = FindViewById<TextView>(Resource.Id.Location_permissions);

            btBattery_optimization_white_list = FindViewById<Button>(Resource.Id.btBattery_optimization_white_list);
            btBattery_optimization_white_list.Click += BtBattery_optimization_white_list_Click;
            btunlimited = FindViewById<Button>(Resource.Id.btunlimited);
            btunlimited.Click += Btunlimited_Click;
            btbackground_permissions = FindViewById<Button>(Resource.Id.btbackground_permissions);
            btbackground_permissions.Click += Btbackground_permissions_Click;
            btResident_inform_permissions = FindViewById<Button>(Resource.Id.btResident_inform_permissions);
            btResident_inform_permissions.Click += BtResident_inform_permissions_Click;
            btCall_permissions = FindViewById<Button>(Resource.Id.btCall_permissions);
            btCall_permissions.Click += BtCall_permissions_Click;
            btLocation_permissions = FindViewById<Button>(Resource.Id.btLocation_permissions);
            btLocation_permissions.Click += BtLocation_permissions_Click;

            try
            {
                bool isIgnoring = false;
                // True means this package is already exempt, so the label replaces the button. If
                // the query throws, both views keep their layout defaults.
                if (powerManager != null)
                {
                    isIgnoring = powerManager.IsIgnoringBatteryOptimizations(PackageName);
                }
                if (!isIgnoring)
                {
                    Battery_optimization_white_list.Visibility = ViewStates.Gone;
                    btBattery_optimization_white_list.Visibility = ViewStates.Visible;
                }
                else
                {
                    Battery_optimization_white_list.Visibility = ViewStates.Visible;
                    btBattery_optimization_white_list.Visibility = ViewStates.Gone;
                }
            }
            catch
            {

            }

            // Phone-call permission is checked only for this initial display; the prompt chain
            // does not include it.
            if (PackageManager.CheckPermission("android.permission.CALL_PHONE", PackageName) != Android.Content.PM.Permission.Granted)
            {
                Call_permissions.Visibility = ViewStates.Gone;
                btCall_permissions.Visibility = ViewStates.Visible;
            }
            else
            {
                Call_permissions.Visibility = ViewStates.Visible;
                btCall_permissions.Visibility = ViewStates.Gone;
            }

            try
            {
                // The notification row follows the app-wide enabled state; an exception leaves the
                // layout defaults.
                if (!notification.AreNotificationsEnabled())
                {
                    Resident_inform_permissions.Visibility = ViewStates.Gone;
                    btResident_inform_permissions.Visibility = ViewStates.Visible;
                }
                else
                {
                    Resident_inform_permissions.Visibility = ViewStates.Visible;
                    btResident_inform_permissions.Visibility = ViewStates.Gone;
                }
            }
            catch
            {

            }

            // Location counts as granted only when both coarse and fine are granted; if either is
            // missing, the request button is shown.
            if (PackageManager.CheckPermission("android.permission.ACCESS_COARSE_LOCATION", PackageName) != Android.Content.PM.Permission.Granted 
                || PackageManager.CheckPermission("android.permission.ACCESS_FINE_LOCATION", PackageName) != Android.Content.PM.Permission.Granted)
            {
                Location_permissions.Visibility = ViewStates.Gone;
                btLocation_permissions.Visibility = ViewStates.Visible;
            }
            else
            {
                Location_permissions.Visibility = ViewStates.Visible;
                btLocation_permissions.Visibility = ViewStates.Gone;
            }
            // Runs last so the prompt sequence starts after every row is set.
            CheckAppAuthorized_Check();
        }
        /// <summary>
        /// Shows one prompt for the first unmet item in a fixed order: battery optimization,
        /// location, notifications, auto-start. If all are met or dismissed, it shows nothing. An
        /// item counts as met when its system state is satisfied or its Is flag is set. Auto-start
        /// has no system check, so only its flag ends it. Cancelling a prompt sets that flag and
        /// calls this method again, which brings up the next prompt.
        /// </summary>
        private void CheckAppAuthorized_Check()
        {
            try
            {
                bool isIgnoring = false;
                if (powerManager != null)
                {
                    isIgnoring = powerManager.IsIgnoringBatteryOptimizations(PackageName);
                }
                // This step is passed by the exemption or by Isunlimited. That flag is set by the
                // cancel button and by a return with activity code 1 or 4. Example: not exempt,
                // location granted, notifications on, no flags set. This prompt (code 4) shows;
                // cancelling sets Isunlimited, and the rerun skips to the auto-start prompt (code
                // 1).
                if (!isIgnoring && !Isunlimited)//电池优化
                {
                   // The last argument chooses both dialog actions in ConnectionShowAlert: 4 opens
                   // the maker power screen, 2 requests location, 3 opens notification settings, 1
                   // opens auto-start. These numbers do not all match the activity request codes
                   // handled in OnActivityResult.
                   ConnectionShowAlert("让学生通在充足的电量下运行，她会更加健康。", "提  示", 4);
                }
                else if ((PackageManager.CheckPermission("android.permission.ACCESS_COARSE_LOCATION", PackageName) != Android.Content.PM.Permission.Granted 
                    || PackageManager.CheckPermission("android.permission.ACCESS_FINE_LOCATION", PackageName) != Android.Content.PM.Permission.Granted)
                    && !IsLocation_permissions)//是否允许获取位置
                {
                    ConnectionShowAlert("请允许学生通获取位置信息，方便位置上报和节假日报平安。", "提  示", 2);
                }
                else if (!notification.AreNotificationsEnabled() && !IsResident_inform_permissions)//允许常驻通知
                {
                    ConnectionShowAlert("开启常驻通知服务，不错过任何重要消息。", "提  示", 3);
                }
                else if (!Isbackground_permissions)//允许在后台运行
                {
                    ConnectionShowAlert("请勾选[学生通]，允许学生通自启动，帮助我们实时收到消息。", "提  示", 1);
                }

            }
            catch
            {

            }
        }
        /// <summary>
        /// Requests coarse and fine location together under code 2; OnRequestPermissionsResult
        /// handles that code only when the reply has two entries.
        /// </summary>
        private void BtLocation_permissions_Click(object sender, EventArgs e)
        {
            string[] _requestPermission = { Android.Manifest.Permission.AccessCoarseLocation, Android.Manifest.Permission.AccessFineLocation };
            RequestPermissions(_requestPermission, 2);
        }
        /// <summary>
        /// Requests phone-call permission under code 1; the reply only updates this row and sets no
        /// prompt flag.
        /// </summary>
        private void BtCall_permissions_Click(object sender, EventArgs e)
        {
            string[] _requestPermission = { Android.Manifest.Permission.CallPhone };
            RequestPermissions(_requestPermission, 1);
        }
        /// <summary>
        /// Opens this app's notification settings; both paths use activity request code 2. On
        /// return, that code starts the notification polling thread and marks the notification
        /// prompt as handled.
        /// </summary>
        private void BtResident_inform_permissions_Click(object sender, EventArgs e)
        {
            // API 26 and later have a per-app notification settings action that takes the package
            // as an extra; earlier versions get the general app details page for this package.
            if ((int)Build.VERSION.SdkInt >= 26)
            {
                Intent localIntent = new Intent("android.settings.APP_NOTIFICATION_SETTINGS");
                localIntent.PutExtra("android.provider.extra.APP_PACKAGE", PackageName);
                StartActivityForResult(localIntent, 2);
            }
            else
            {
                Intent localIntent = new Intent();
                localIntent.SetAction("android.settings.APPLICATION_DETAILS_SETTINGS");
                localIntent.SetData(Android.Net.Uri.FromParts("package", PackageName, null));
                StartActivityForResult(localIntent, 2);
            }
        }
        private void Btbackground_permissions_Click(object sender, EventArgs e)
        {
            SetAutoStart();
        }
        private void Btunlimited_Click(object sender, EventArgs e)
        {
            Setunlimited();
        }
        /// <summary>
        /// Asks the system to exempt this package from battery optimization under activity code 1.
        /// On return, Ok shows the label and Canceled shows the button.
        /// </summary>
        private void BtBattery_optimization_white_list_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent("android.settings.REQUEST_IGNORE_BATTERY_OPTIMIZATIONS");
            Android.Net.Uri uri = Android.Net.Uri.Parse("package:" + PackageName);
            intent.SetData(uri);
            StartActivityForResult(intent, 1);
        }
        /// <summary>
        /// Builds a dialog from a custom layout with a confirm and a cancel button, and requestCode
        /// picks what each button does. Confirm runs the matching handler (1 auto-start, 2
        /// location, 3 notifications, 4 power screen) and dismisses. Cancel sets the matching Is
        /// flag and reruns CheckAppAuthorized_Check, which may open the next dialog, then dismisses
        /// this one. For any other code, both buttons only dismiss.
        /// </summary>
        public void ConnectionShowAlert(string message, string Title, int requestCode)
        {
            var view = LayoutInflater.Inflate(Resource.Layout.CustomDialog_CheckPermission, null);
            var alertDialog = new Android.App.AlertDialog.Builder(this).Create();
            TextView tvMsg = (TextView)view.FindViewById(Resource.Id.tv_exception_message);
            TextView tvTitle = (TextView)view.FindViewById(Resource.Id.tv_excption_title);
            Button _btnSuccess = (Button)view.FindViewById(Resource.Id.btn_exception_success);
            _btnSuccess.Text = "去设置";
            Button _btnMsgClose = (Button)view.FindViewById(Resource.Id.btn_exception_close);
            _btnMsgClose.Text = "取消";
            tvTitle.Text = Title;
            tvMsg.Text = message;
            _btnSuccess.Click += (a, b) =>
            {
                switch (requestCode)
                {
                    case 1:
                        Btbackground_permissions_Click(null, null); break;
                    case 2:
                        BtLocation_permissions_Click(null, null); break;
                    case 3:
                        BtResident_inform_permissions_Click(null, null); break;
                    case 4:
                        Btunlimited_Click(null, null);break;
                }
                alertDialog.Dismiss();
            };
            // The flags live on this activity instance only, so a newly created instance starts
            // with all of them false and prompts again.
            _btnMsgClose.Click += (a, b) =>
            {
                switch (requestCode)
                {
                    case 1:
                        Isbackground_permissions = true; CheckAppAuthorized_Check(); break;
                    case 2:
                        IsLocation_permissions = true; CheckAppAuthorized_Check(); break;
                    case 3:
                        IsResident_inform_permissions = true; CheckAppAuthorized_Check(); break;
                    case 4:
                        Isunlimited = true; CheckAppAuthorized_Check(); break;
                }
                alertDialog.Dismiss();
            };
            alertDialog.SetView(view);
            // Show runs through RunOnUiThread so it happens on the UI thread. A null background
            // drawable leaves only the inflated layout's own look, and 0.4 lightly dims the screen
            // behind it.
            RunOnUiThread(() =>
            {
                alertDialog.Show();
                alertDialog.Window.SetBackgroundDrawable(null);
                alertDialog.Window.SetDimAmount(0.4f);
            });
        }

        /// <summary>
        /// Opens the auto-start management screen for the maker reported by Build.Manufacturer,
        /// using activity code 3; on return, that code sets Isbackground_permissions. The string
        /// comparisons are exact and case-sensitive, so any value that does not match a literal
        /// falls to the last branch, the app details page. Within a branch, a
        /// StartActivityForResult that finds no activity throws, and the catch tries the next
        /// candidate. Where the final catch is empty, nothing opens and no result arrives.
        /// </summary>
        private void SetAutoStart()
        {
            String manufacturer = Build.Manufacturer;
            Intent intent = new Intent();
            if ("Xiaomi".Equals(manufacturer))
            {
                try
                {
                    intent.SetComponent(new Android.Content.ComponentName("com.miui.securitycenter", "com.miui.permcenter.autostart.AutoStartManagementActivity"));
                    StartActivityForResult(intent, 3);
                }
                catch
                {
                }
            }
            else if ("oppo".Equals(manufacturer))
            {
                try
                {
                    intent.SetComponent(new Android.Content.ComponentName("com.coloros.safecenter", "com.coloros.safecenter.permission.startup.StartupAppListActivity"));
                    StartActivityForResult(intent, 3);
                }
                catch
                {
                    // Each nested catch tries another action string, and the chain ends in an
                    // empty catch.
                    try
                    {
                        intent.SetAction("com.coloros.phonemanager");
                        StartActivityForResult(intent, 3);
                    }
                    catch
                    {
                        try
                        {
                            intent.SetAction("com.oppo.safe");
                            StartActivityForResult(intent, 3);
                        }
                        catch
                        {
                            try
                            {
                                intent.SetAction("com.coloros.oppoguardelf");
                                StartActivityForResult(intent, 3);
                            }
                            catch
                            {
                                try
                                {
                                    intent.SetAction("com.coloros.safecenter");
                                    StartActivityForResult(intent, 3);
                                }
                                catch
                                {
                                }
                            }
                        }
                    }
                }
            }
            else if ("vivo".Equals(manufacturer))
            {
                // If the first action fails, the fallback opens the app details page; an exception
                // there is not caught.
                try
                {
                    intent.SetAction("com.iqoo.secure");
                    StartActivityForResult(intent, 3);
                }
                catch
                {
                    intent.SetAction("android.settings.APPLICATION_DETAILS_SETTINGS");
                    intent.SetData(Android.Net.Uri.FromParts("package", PackageName, null));
                    StartActivityForResult(intent, 3);
                }
            }
            else if ("meizu".Equals(manufacturer))
            {
                try
                {
                    intent.SetAction("com.meizu.safe");
                    StartActivityForResult(intent, 3);
                }
                catch
                {
                    intent.SetAction("android.settings.APPLICATION_DETAILS_SETTINGS");
                    intent.SetData(Android.Net.Uri.FromParts("package", PackageName, null));
                    StartActivityForResult(intent, 3);
                }
            }
            else if ("samsung".Equals(manufacturer))
            {
                try
                {
                    intent.SetAction("com.samsung.android.sm_cn");
                    StartActivityForResult(intent, 3);
                }
                catch
                {
                    try
                    {
                        intent.SetAction("com.samsung.android.sm");
                        StartActivityForResult(intent, 3);
                    }
                    catch
                    {
                        intent.SetAction("android.settings.APPLICATION_DETAILS_SETTINGS");
                        intent.SetData(Android.Net.Uri.FromParts("package", PackageName, null));
                        StartActivityForResult(intent, 3);
                    }
                }
            }
            else if ("huawei".Equals(manufacturer) || "honor".Equals(manufacturer))
            {
                // Two component names are tried in turn; if both fail, nothing opens.
                try
                {
                    intent.SetComponent(new Android.Content.ComponentName("com.huawei.systemmanager", "com.huawei.systemmanager.startupmgr.ui.StartupNormalAppListActivity"));
                    StartActivityForResult(intent, 3);
                }
                catch
                {
                    try
                    {
                        intent.SetComponent(new Android.Content.ComponentName("com.huawei.systemmanager", "com.huawei.systemmanager.optimize.bootstart.BootStartActivity"));
                        StartActivityForResult(intent, 3);
                    }
                    catch
                    {
                    }

                }
            }
            else if ("letv".Equals(manufacturer))
            {
                try
                {
                    intent.SetComponent(new Android.Content.ComponentName("com.letv.android.letvsafe", "com.letv.android.letvsafe.AutobootManageActivity"));
                    StartActivityForResult(intent, 3);
                }
                catch
                {
                }
            }
            else if ("smartisanos".Equals(manufacturer))
            {
                try
                {
                    intent.SetAction("com.smartisanos.security");
                    StartActivityForResult(intent, 3);
                }
                catch
                {
                    intent.SetAction("android.settings.APPLICATION_DETAILS_SETTINGS");
                    intent.SetData(Android.Net.Uri.FromParts("package", PackageName, null));
                    StartActivityForResult(intent, 3);
                }
            }
            else
            {
                // Makers without a branch go straight to this app's details page.
                intent.SetAction("android.settings.APPLICATION_DETAILS_SETTINGS");
                intent.SetData(Android.Net.Uri.FromParts("package", PackageName, null));
                StartActivityForResult(intent, 3);
            }
        }

        /// <summary>
        /// Opens a maker-specific power or app-behaviour screen under activity code 4; on return,
        /// that code sets Isunlimited and starts the battery polling thread. The intent's action
        /// starts out as the package name. In the component branches, QueryIntentActivities checks
        /// that the target resolves first; when it does not, nothing opens and no result arrives.
        /// Makers without a branch get the app details page.
        /// </summary>
        private void Setunlimited()
        {
            String manufacturer = Build.Manufacturer;
            Intent intent = new Intent(PackageName);
            if ("Xiaomi".Equals(manufacturer))
            {
                ComponentName comp = new ComponentName("com.miui.powerkeeper", "com.miui.powerkeeper.ui.HiddenAppsConfigActivity");
                intent.SetComponent(comp);
                intent.PutExtra("package_name", PackageName);
                intent.PutExtra("package_label", "学生通");
                // A count of zero means no installed activity matches, so the launch is skipped
                // silently.
                if (PackageManager.QueryIntentActivities(intent, PackageInfoFlags.MatchDefaultOnly).Count > 0)
                {
                    StartActivityForResult(intent, 4);
                }
            }
            else if ("vivo".Equals(manufacturer))
            {
                try
                {
                    ComponentName comp = new ComponentName("com.vivo.abe", "com.vivo.applicationbehaviorengine.ui.ExcessivePowerManagerActivity");
                    intent.SetComponent(comp);
                    if (PackageManager.QueryIntentActivities(intent, PackageInfoFlags.MatchDefaultOnly).Count > 0)
                    {
                        StartActivityForResult(intent, 4);
                    }
                }
                catch
                {
                    try
                    {
                        intent.SetAction("com.iqoo.secure");
                        StartActivityForResult(intent, 4);
                    }
                    catch
                    {
                    }
                }
            }
            else if ("huawei".Equals(manufacturer) || "honor".Equals(manufacturer))
            {
                intent.SetFlags(ActivityFlags.NewTask);

                ComponentName comp = new ComponentName("com.huawei.systemmanager", "com.huawei.powergenie.ui.HsmStartWindow");
                intent.SetComponent(comp);
                if (PackageManager.QueryIntentActivities(intent, PackageInfoFlags.MatchDefaultOnly).Count > 0)
                {
                    StartActivityForResult(intent, 4);
                }

            }
            else
            {
                intent.SetAction("android.settings.APPLICATION_DETAILS_SETTINGS");
                intent.SetData(Android.Net.Uri.FromParts("package", PackageName, null));
                StartActivityForResult(intent, 4);
            }
        }
        /// <summary>
        /// Dispatches on the activity request code: 1 is the battery exemption screen, 2
        /// notification settings, 3 auto-start, and 4 the maker power screen. Each branch sets its
        /// Is flag whatever the resultCode and reruns CheckAppAuthorized_Check, so the prompt chain
        /// moves on even if the user changed nothing.
        /// </summary>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            if (requestCode == 1)
            {
                // Only Ok or Canceled changes the row; any other result code leaves it as it was.
                if (resultCode == Result.Canceled)
                {
                    Battery_optimization_white_list.Visibility = ViewStates.Gone;
                    btBattery_optimization_white_list.Visibility = ViewStates.Visible;
                }
                if (resultCode == Result.Ok)
                {
                    Battery_optimization_white_list.Visibility = ViewStates.Visible;
                    btBattery_optimization_white_list.Visibility = ViewStates.Gone;
                }
                Isunlimited = true;
                CheckAppAuthorized_Check();
            }
            if (requestCode == 2)
            {
                // The null check starts at most one polling thread per activity instance, however
                // many times the user returns.
                if (thListenResident_inform_permissions == null)
                {
                    thListenResident_inform_permissions = new Thread(() => Check_Resident_inform_permissions());
                    thListenResident_inform_permissions.IsBackground = true;
                    thListenResident_inform_permissions.Start();
                }
                 
                IsResident_inform_permissions = true;
                CheckAppAuthorized_Check();
            }
            if (requestCode == 3)
            {
                Isbackground_permissions = true;
                CheckAppAuthorized_Check();
            }
            if (requestCode == 4)
            {
                // As with code 2, only the first return starts this thread, which from then on
                // keeps the battery row in step with the live exemption state.
                if (thListenBattery_optimization_white_list == null)
                {
                    thListenBattery_optimization_white_list = new Thread(() => Check_Battery_optimization_white_list());
                    thListenBattery_optimization_white_list.IsBackground = true;
                    thListenBattery_optimization_white_list.Start();
                }
                Isunlimited = true;
                CheckAppAuthorized_Check();
            }
        }
        /// <summary>
        /// Loop condition for the battery poller; OnDestroy clears it to end the loop.
        /// </summary>
        public bool thListenSignBattery_optimization_white_list = true;
        /// <summary>
        /// Null until the first return with activity code 4; OnDestroy joins it only if it was
        /// started.
        /// </summary>
        public Thread thListenBattery_optimization_white_list;
        /// <summary>
        /// Sleep between battery checks, in milliseconds.
        /// </summary>
        public int SenseSeparateBattery_optimization_white_list = 500;
        /// <summary>
        /// Runs on a background thread. Each interval it rechecks the exemption and posts the
        /// matching visibility through RunOnUiThread, because views may only be changed on the UI
        /// thread. An exception in one pass is ignored and the loop continues.
        /// </summary>
        private void Check_Battery_optimization_white_list()
        {
            while (thListenSignBattery_optimization_white_list)
            {
                try
                {
                    bool isIgnoring = false;
                    if (powerManager != null)
                    {
                        isIgnoring = powerManager.IsIgnoringBatteryOptimizations(PackageName);
                    }
                    if (!isIgnoring)
                    {
                        RunOnUiThread(() =>
                        {
                            Battery_optimization_white_list.Visibility = ViewStates.Gone;
                            btBattery_optimization_white_list.Visibility = ViewStates.Visible;
                        });
                    }
                    else
                    {
                        RunOnUiThread(() =>
                        {
                            Battery_optimization_white_list.Visibility = ViewStates.Visible;
                            btBattery_optimization_white_list.Visibility = ViewStates.Gone;
                        });
                    }
                }
                catch
                {

                }
                Thread.Sleep(SenseSeparateBattery_optimization_white_list);
            }
        }
        /// <summary>
        /// Loop condition for the notification poller; OnDestroy clears it.
        /// </summary>
        public bool thListenSignResident_inform_permissions = true;
        /// <summary>
        /// Null until the first return with activity code 2.
        /// </summary>
        public Thread thListenResident_inform_permissions;
        public int SenseSeparateResident_inform_permissions = 500;
        /// <summary>
        /// Same pattern as the battery poller: every interval it reads the notification state and
        /// posts the row update to the UI thread, and ignores exceptions.
        /// </summary>
        private void Check_Resident_inform_permissions()
        {
            while (thListenSignResident_inform_permissions)
            {
                try
                {
                    if (!notification.AreNotificationsEnabled())
                    {
                        RunOnUiThread(() =>
                        {
                            Resident_inform_permissions.Visibility = ViewStates.Gone;
                            btResident_inform_permissions.Visibility = ViewStates.Visible;
                        });
                    }
                    else
                    {
                        RunOnUiThread(() =>
                        {
                            Resident_inform_permissions.Visibility = ViewStates.Visible;
                            btResident_inform_permissions.Visibility = ViewStates.Gone;
                        });
                    }
                }
                catch
                {

                }
                Thread.Sleep(SenseSeparateResident_inform_permissions);
            }
        }
        /// <summary>
        /// Clears both loop flags, then waits for each started thread. A thread notices the cleared
        /// flag only after its current sleep, so closing can block for up to about one interval.
        /// </summary>
        protected override void OnDestroy()
        {
            thListenSignBattery_optimization_white_list = false;
            if (thListenBattery_optimization_white_list != null)
            {
                thListenBattery_optimization_white_list.Join();
            }
            thListenSignResident_inform_permissions = false;
            if (thListenResident_inform_permissions != null)
            {
                thListenResident_inform_permissions.Join();
            }
            base.OnDestroy();
        }
        /// <summary>
        /// Handles replies to RequestPermissions; a reply with a different entry count than
        /// expected is ignored. Code 1 with one entry is the phone-call request. Code 2 with two
        /// entries is location, shown as granted only if both results are Granted. Only the
        /// location reply sets its Is flag, unconditionally, and reruns the prompt chain, so a
        /// denial still moves the prompts on.
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            if (requestCode == 1 && permissions.Length == 1)
            {
                if (grantResults.Length >= 1 && grantResults[0] == Android.Content.PM.Permission.Granted)
                {
                    Call_permissions.Visibility = ViewStates.Visible;
                    btCall_permissions.Visibility = ViewStates.Gone;
                }
                else
                {
                    Call_permissions.Visibility = ViewStates.Gone;
                    btCall_permissions.Visibility = ViewStates.Visible;
                }
            }
            if (requestCode == 2 && permissions.Length == 2)
            {
                if (grantResults.Length >= 1 && grantResults[0] == Android.Content.PM.Permission.Granted && grantResults[1] == Android.Content.PM.Permission.Granted)
                {
                    Location_permissions.Visibility = ViewStates.Visible;
                    btLocation_permissions.Visibility = ViewStates.Gone;
                }
                else
                {
                    Location_permissions.Visibility = ViewStates.Gone;
                    btLocation_permissions.Visibility = ViewStates.Visible;
                }
                IsLocation_permissions = true;
                CheckAppAuthorized_Check();
            }
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }
    }
}
