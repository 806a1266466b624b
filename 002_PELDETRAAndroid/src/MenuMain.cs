/*
 * Builds the app's main menu screen and keeps a background check running while the app is open. On
 * creation it starts one shared background loop, kept on Guide so it starts only once, and fills a
 * scrolling notice with role-filtered rows from a web-service parameter table. It then builds a
 * grid of icon buttons from the comma-separated Guide.Menu list, wiring each button to a click
 * handler by the number after its code's first character. Most handlers just open another
 * activity; a few fetch a URL row from DoWebService and hand it to Internalbrowser. The fields DT,
 * Drs, Error, L and strsql are scratch state shared by several methods, so each call overwrites
 * whatever the previous one left there.
 */
using Android.App;
using Android.Content.PM;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Data;
using Android.Support.V7.App;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Graphics.Drawables;
using Android.Content;
using Android.Support.V4.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Android.Views.InputMethods;

namespace APP_WebServers
{
    /// <summary>
    /// Uses a theme without an action bar; the toolbar from the Main layout is set up by hand in
    /// OnCreate instead.
    /// </summary>
    [Activity(Label = "学生通", Theme = "@style/AppTheme.NoActionBar")]
    public class MenuMain : AppCompatActivity
    {
        /// <summary>
        /// Receives the out-parameter of every DoWebService call in this class except IB_M16_Click;
        /// each caller compares it with the service's no-error text before using the result.
        /// </summary>
        string Error;
        string strsql;
        /// <summary>
        /// Holds the most recent parameter table; OnCreate and the URL handlers each replace it.
        /// </summary>
        DataTable DT;
        /// <summary>
        /// Rows picked out of DT by the latest Select call, shared by OnCreate and the URL
        /// handlers.
        /// </summary>
        DataRow[] Drs;
        /// <summary>
        /// Collects the notice text in OnCreate; each qualifying row appends its text followed by
        /// two spaces.
        /// </summary>
        string EntertainingDiversions = "";
        /// <summary>
        /// Lets btnFeedback force the soft keyboard open when its dialog appears and toggle it
        /// again after a successful submit.
        /// </summary>
        InputMethodManager imm;
        /// <summary>
        /// Kept as a field because the submit click handler runs after btnFeedback has returned and
        /// maps the spinner position back to a row of this table.
        /// </summary>
        DataTable DT_Feedback_Type;
        /// <summary>
        /// Relation, HTML and IsGoBack carry the Value2, Value1 and Value3 columns of the chosen
        /// row into the Values extra for Internalbrowser.
        /// </summary>
        string Relation;
        string HTML;
        string IsGoBack;
        /// <summary>
        /// Batch of SQL statements for ExecSqlCommandExt; each writer clears it first so no earlier
        /// statement is sent again.
        /// </summary>
        List<string> L = new List<string>();
        /// <summary>
        /// Sets up the toolbar, the notice text and the icon grid, then, for role "1" only, runs
        /// the permission prompts and records the login time.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            // The thread reference is static on Guide, so only the first MenuMain to get here
            // starts the loop; later instances leave the running one alone.
            if (Guide.thListenFingerprint == null)
            {
                // 监听指纹
                Guide.thListenFingerprint = new Thread(new ThreadStart(SafetyInspection));
                // SafetyInspection runs on this thread until Guide.thListenSignFingerprint becomes
                // false.
                Guide.thListenFingerprint.Start();
            }
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.Main);
            // Cached for btnFeedback, which toggles the keyboard through it.
            imm = (InputMethodManager)GetSystemService(Context.InputMethodService);
            Android.Widget.Toolbar toolbar = FindViewById<Android.Widget.Toolbar>(Resource.Id.toolbar);
            toolbar.InflateMenu(Resource.Menu.toolbar_menu);     //添加菜单
            // Toolbar_MenuItemClick decides the action from the item's resource id.
            toolbar.MenuItemClick += Toolbar_MenuItemClick;

            //**********************跑马灯*****************
            TextView TV_Note = FindViewById<TextView>(Resource.Id.TV_Note);

            // Loads parameter set "116" for the current user; its Value1, Value2 and Value3
            // columns supply the notice text, expiry and audience.
            DT = DoWebService.GetSystemParameters(DoWebService.CurrentUser, "116", null, out Error);
            // Any text other than the success text stops OnCreate here, so neither the notice nor
            // the icon grid is built and only an alert is shown.
            if (Error != "没有错误!")
            {
                ShowAlert(string.Format("{0}", Error), "提示");
                return;
            }
            //学生
            if (Guide.CurrentRole == "1" || Guide.CurrentRole == "3")
            {
                // Roles "1" and "3" read rows whose Value3 is '1', and role "2" reads rows whose
                // Value3 is '2'; in both cases Value1 must be non-empty.
                Drs = DT.Select(string.Format("Value1 <>'' and Value3 = '1'"));
            }

            if (Guide.CurrentRole == "2")
            {
                Drs = DT.Select(string.Format("Value1 <>'' and Value3 = '2'"));
            }

            // A row counts only if its Value2 parses as a date later than now. Rows that fail to
            // parse fall into the empty catch and are skipped. With two future rows "A" and "B"
            // the text becomes "A  B  ".
            for (int i = 0; i < Drs.Length; i++)
            {
                try
                {
                    if (Convert.ToDateTime(Drs[i]["Value2"].ToString()) > DateTime.Now)
                    {
                        EntertainingDiversions += Drs[i]["Value1"].ToString() + "  ";
                    }
                }
                catch
                {

                }
            }
            // The notice view shows the collected text; if no row qualifies, it shows an empty
            // string.
            TV_Note.Text = EntertainingDiversions;

            //*********************************************
            GridLayout gl = FindViewById<GridLayout>(Resource.Id.gl);
            Android.Content.Res.Resources res1 = Resources;
            // Each grid cell is one fifth of the screen width; on a 1080-pixel-wide screen that is
            // 216.
            int width = (this.Resources.DisplayMetrics.WidthPixels) / 5;

            // The icon takes 80% of the cell, using integer arithmetic: 216 - (216*20)/100 = 216 -
            // 43 = 173 pixels square.
            int width_img = width - ((width * 20) / 100);

            // Each entry must be the exact name of a field in both Resource.Drawable and
            // Resource.String, and everything after its first character must be a number.
            string[] s1 = Guide.Menu.Split(',');


            // An entry is dropped with continue when any lookup below fails, so the grid holds
            // only entries that have an icon, a label and a valid number.
            for (int j = 0; j < s1.Length; j++)
            {
                LinearLayout llayout = new LinearLayout(this);
                llayout.Orientation = Orientation.Vertical;
                llayout.SetGravity(GravityFlags.Center);
                llayout.SetPadding(10, 10, 10, 0);
                // Cell height is the width plus 20%, which leaves room for the label below the
                // icon: 216 + 43 = 259 on the same screen.
                llayout.LayoutParameters = new ViewGroup.LayoutParams(width, width + ((width * 20) / 100));

                ImageButton IB = new ImageButton(this);
                IB.LayoutParameters = new ViewGroup.LayoutParams(width_img, width_img);

                // Background drawn behind every icon; the entry's own image goes on top of it.
                IB.SetBackgroundResource(Resource.Mipmap.IB_BG);

                int resId;
                //如果用反射调用，需try、catch语句
                try
                {
                    //十分重要的一项操作，如果文件不存在，IB.Id == 0，调用IB.setImageResource(0) 会产地app强制关闭问题
                    if (Convert.ToInt32(s1[j].Substring(1)) == 22 && string.IsNullOrEmpty(Guide.Message_Student_ResidentialAddress))
                    {
                        // Entry 22 is dropped whenever Guide.Message_Student_ResidentialAddress is
                        // null or empty, so its button never appears.
                        continue;
                    }
                    // Looked up by reflection on the entry name. A missing field, or a suffix that
                    // isn't a number in the check above, throws inside this try and skips the
                    // entry, so SetImageResource never gets a bad id.
                    resId = (int)typeof(Resource.Drawable).GetField(s1[j]).GetValue(null);
                    IB.SetImageResource(resId);
                }
                catch
                {
                    continue;
                }
                IB.SetScaleType(ImageButton.ScaleType.FitXy);
                // The numeric suffix becomes the view id, which the switch below uses to pick the
                // click handler; for example, a suffix of "7" gets id 7 and IB_M7_Click.
                IB.Id = Convert.ToInt32(s1[j].Substring(1));

                // The icon is added to the cell before the label lookup, but the cell reaches the
                // grid only if that lookup succeeds too.
                llayout.AddView(IB);

                TextView tv = new TextView(this);
                try
                {
                    // The label comes from the string resource with the same name as the entry;
                    // without one, the entry is skipped and the unattached cell is discarded.
                    resId = (int)typeof(Resource.String).GetField(s1[j]).GetValue(null);
                    tv.Text = res1.GetString(resId);
                    tv.SetTextColor(Color.Black);
                }
                catch
                {
                    continue;
                }

                tv.SetSingleLine(true);
                tv.TextSize = (float)11.3;
                tv.Gravity = GravityFlags.Center;


                llayout.AddView(tv);

                // The cell joins the grid in the order it appears in Guide.Menu, so that list sets
                // the on-screen order.
                gl.AddView(llayout);

                // Ids 1 to 31 and 34 to 36 have handlers; any other number still shows an icon and
                // label, but tapping it does nothing.
                switch (IB.Id)
                {
                    case 1:
                        IB.Click += IB_M1_Click;
                        break;
                    case 2:
                        IB.Click += IB_M2_Click;
                        break;
                    case 3:
                        IB.Click += IB_M3_Click;
                        break;
                    case 4:
                        IB.Click += IB_M4_Click;
                        break;
                    case 5:
                        IB.Click += IB_M5_Click;
                        break;
                    case 6:
                        IB.Click += IB_M6_Click;
                        break;
                    case 7:
                        IB.Click += IB_M7_Click;
                        break;
                    case 8:
                        IB.Click += IB_M8_Click;
                        break;
                    case 9:
                        IB.Click += IB_M9_Click;
                        break;
                    case 10:
                        IB.Click += IB_M10_Click;
                        break;
                    case 11:
                        IB.Click += IB_M11_Click;
                        break;
                    case 12:
                        IB.Click += IB_M12_Click;
                        break;
                    case 13:
                        IB.Click += IB_M13_Click;
                        break;
                    case 14:
                        IB.Click += IB_M14_Click;
                        break;
                    case 15:
                        IB.Click += IB_M15_Click;
                        break;
                    case 16:
                        IB.Click += IB_M16_Click;
                        break;
                    case 17:
                        IB.Click += IB_M17_Click;
                        break;
                    case 18:
                        IB.Click += IB_M18_Click;
                        break;
                    case 19:
                        IB.Click += IB_M19_Click;
                        break;
                    case 20:
                        IB.Click += IB_M20_Click;
                        break;
                    case 21:
                        IB.Click += IB_M21_Click;
                        break;
                    case 22:
                        IB.Click += IB_M22_Click;
                        break;
                    case 23:
                        IB.Click += IB_M23_Click;
                        break;
                    case 24:
                        IB.Click += IB_M24_Click;
                        break;
                    case 25:
                        IB.Click += IB_M25_Click;
                        break;
                    case 26:
                        IB.Click += IB_M26_Click;
                        break;
                    case 27:
                        IB.Click += IB_M27_Click;
                        break;
                    case 28:
                        IB.Click += IB_M28_Click;
                        break;
                    case 29:
                        IB.Click += IB_M29_Click;
                        break;
                    case 30:
                        IB.Click += IB_M30_Click;
                        break;
                    case 31:
                        IB.Click += IB_M31_Click;
                        break;
                    case 34:
                        IB.Click += IB_M34_Click;
                        break;
                    case 35:
                        IB.Click += IB_M35_Click;
                        break;
                    case 36:
                        IB.Click += IB_M36_Click;
                        break;
                    default:
                        break;
                }
                ;
            }
            // Only role "1" gets the permission prompts and the login-time update.
            if (Guide.CurrentRole == "1")
            {
                // Shows at most one prompt, for the first unmet requirement.
                CheckAppNecessaryPermissions();
                // Records the login time on the server once per menu creation.
                WriteLoginDate();
            }

        }
        /// <summary>
        /// 提示开启位置服务
        /// </summary>
        /// <param name="message"></param>
        /// <param name="Title"></param>
        public void ConnectionShowAlert(string message, string Title)
        {
            // Uses the same custom layout as ShowAlert but keeps both buttons; the positive one
            // opens Permissions_Setup and closes the dialog, and the negative one only closes it.
            var content = LayoutInflater.Inflate(Resource.Layout.CustomAlertDialog, null);
            // 创建弹窗
            var alertDialog = new Android.App.AlertDialog.Builder(this).Create();

            TextView textView_msg = (TextView)content.FindViewById(Resource.Id.textView_msg);
            TextView textView_title = (TextView)content.FindViewById(Resource.Id.textView_titel);
            Button btn_postive = (Button)content.FindViewById(Resource.Id.btn_postive);
            btn_postive.Text = "去开启";
            Button btn_negative = (Button)content.FindViewById(Resource.Id.btn_negative);
            btn_negative.Text = "取消";

            textView_title.Text = Title;
            textView_msg.Text = message;
            // 确定监听
            btn_postive.Click += (object sender, EventArgs e) =>
            {
                // 找到系统设置界面
                Intent intent = new Intent();
                intent.SetClass(this, typeof(Permissions_Setup));
                StartActivity(intent);
                alertDialog.Dismiss();
            };
            btn_negative.Click += (object sender, EventArgs e) => {
                // 关闭提示
                alertDialog.Dismiss();

            };
            // set一个自定义的布局 <LinearLayout />
            alertDialog.SetView(content);
            // Showing through RunOnUiThread lets callers on any thread use this. Clearing the
            // window background lets the layout's own background show, and the dim amount darkens
            // the screen behind the dialog to 40%.
            RunOnUiThread(() => { alertDialog.Show(); alertDialog.Window.SetBackgroundDrawable(null); alertDialog.Window.SetDimAmount(0.4f); });

        }
        /// <summary>
        /// Checks, in order: exemption from battery optimisation, then coarse and fine location,
        /// then notifications. Only the first failing check produces a dialog. Any exception is
        /// swallowed, so this call can never stop OnCreate.
        /// </summary>
        private void CheckAppNecessaryPermissions()
        {
            try
            {
                bool power = false;
                PowerManager pm = (PowerManager)GetSystemService(Context.PowerService);
                // If the power service isn't available, power stays false and the battery prompt
                // is shown.
                if (pm != null)
                {
                     power = pm.IsIgnoringBatteryOptimizations(this.PackageName);
                }
                if (!power)
                {
                    ConnectionShowAlert("学生通需要一些服务，以便提供全部功能，如接收通知，请留意电池、省电、耗电等相关选项，选择后台[无限制]、[不优化]等。如果此提示经常出现，建议全部授权。", "提  示");
                }
                //检查位置信息权限
                else if (PackageManager.CheckPermission(Android.Manifest.Permission.AccessCoarseLocation, PackageName) != Permission.Granted ||
                PackageManager.CheckPermission(Android.Manifest.Permission.AccessFineLocation, PackageName) != Permission.Granted)
                {
                    ConnectionShowAlert("学生通需要一些服务，以便提供全部功能，如位置服务，请选择允许。", "提  示");
                }
                else if (!NotificationManagerCompat.From(this).AreNotificationsEnabled())
                {
                    ConnectionShowAlert("学生通需要一些服务，以便提供全部功能，请选择允许通知。", "提  示");
                }

            }
            catch
            {
            }
        }


        /// <summary>
        /// A canceled result for request code 1 only shows a toast; other codes and results pass
        /// through to the base class.
        /// </summary>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            if (requestCode == 1 && resultCode == Result.Canceled)
            {
                Toast.MakeText(this, string.Format("需要后台运行权限，方便收到重要通知，请允许授权。"), ToastLength.Long).Show();
            }
        }
        /// <summary>
        /// Sends a one-statement batch that sets the current user's Recent_App_Login_Time to the
        /// database server's GETDATE(), so the time stamp comes from the server clock, not the
        /// phone's. Exceptions are swallowed and Error is not checked, so a failed update stays
        /// silent.
        /// </summary>
        private void WriteLoginDate()
        {
            // Clearing first keeps any statement left from a feedback submit out of this batch.
            L.Clear();
            strsql = string.Format(@"UPDATE  tb_Person
                                    SET         Recent_App_Login_Time = GETDATE()
                                    WHERE   (isid = {0})",
             DoWebService.CurrentUser.isid);

            L.Add(strsql);
            try
            {
                DoWebService.ExecSqlCommandExt(DoWebService.CurrentUser, L.ToArray(), out Error);
            }
            catch
            {

            }
        }

        /// <summary>
        /// For request code 1 with exactly two permissions, the location pair, a toast appears
        /// unless both results are Granted.
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
            //定位权限请求结果
            if (requestCode == 1 && permissions.Length == 2)  //ACCESS_COARSE_LOCATION  ACCESS_FINE_LOCATION
            {
                if (grantResults.Length < 1 || grantResults[0] != Permission.Granted || grantResults[1] != Permission.Granted)
                {
                    Toast.MakeText(this, string.Format("需要定位的权限，方便位置上报和节假日报平安，请允许授权。"), ToastLength.Long).Show();
                }
            }
            // The base class is called in every case, after the toast check.
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        /// <summary>
        /// 检测异测环境
        /// </summary>
        private void SafetyInspection()
        {
            // 退出APP时暂停监听
            while (Guide.thListenSignFingerprint)
            {
                // On each pass, a VPN or a Wi-Fi proxy triggers the foreground check; if neither
                // is active, or the app is in the background, nothing happens and the loop checks
                // again after the sleep.
                if (APP_WebServers.SafetyInspection.isVpnUsed(this) || APP_WebServers.SafetyInspection.isWifiProxy(this))
                {
                    // VPN启用或代理已启动
                    if (!isApplicationInTheBackground())
                    {
                        // APP处于前台弹窗提示 并退出程序
                        Guide.IsSVN = true;
                        // Clearing the flag ends this loop after the current pass, so
                        // Login_Error_Info opens at most once per run of the loop; Guide.IsSVN
                        // records why.
                        Guide.thListenSignFingerprint = false;
                        // Starting an activity has to happen on the UI thread, since this loop
                        // runs on the worker thread.
                        RunOnUiThread(() =>
                        {
                            Intent intent = new Intent();
                            intent.SetClass(this, typeof(Login_Error_Info));
                            this.StartActivity(intent);
                        });
                    }
                }
                // Guide.SenseSeparate sets the pause between checks, so it also sets the longest
                // time before a new VPN or proxy is noticed.
                Thread.Sleep(Guide.SenseSeparate);
            }
        }

        /// <summary>
        /// 判断APP在前台或后台
        /// Importance值
        /// IMPORTANCE_FOREGROUND -- 表示app正在前台运行
        /// IMPORTANCE_CANT_SAVE_STATE -- 可以正常运行
        /// IMPORTANCE_VISIBLE -- 程序在前台不可获取焦点
        /// IMPORTANCE_SERVICE -- 程序在后台服务中运行
        /// IMPORTANCE_BACKGROUND -- 程序在后台中运行
        /// IMPORTANCE_GONE -- 程序未运行
        /// </summary>
        /// <returns></returns>
        private static bool isApplicationInTheBackground()
        {
            // Fills the info for this app's own process.
            var myProcess = new ActivityManager.RunningAppProcessInfo();
            ActivityManager.GetMyMemoryState(myProcess);
            // Any importance other than Foreground, Visible included, counts as background, so the
            // error screen opens only while the app is fully in front.
            return !(myProcess.Importance == Importance.Foreground);
        }

        private void Toolbar_MenuItemClick(object sender, Android.Widget.Toolbar.MenuItemClickEventArgs e)
        {
            // Items are matched by resource id; ids not listed fall to default and do nothing.
            int id = e.Item.ItemId;
            switch (id)
            {
                case Resource.Id.action_library:
                    Intent intent = new Intent(this, typeof(MainActivity));
                    // MainActivity gets a one-element Values extra of "2", and NewTask starts it
                    // as a new task.
                    String[] values = { "2" };
                    intent.PutExtra("Values", values);
                    intent.SetFlags(ActivityFlags.NewTask);
                    this.StartActivity(intent);
                    break;
                case Resource.Id.action_security:
                    Intent intent1 = new Intent();
                    intent1.SetClass(this, typeof(Permissions_Setup));
                    this.StartActivity(intent1);
                    break;
                case Resource.Id.action_search:
                    // The search item opens the feedback dialog rather than a search.
                    btnFeedback();
                    break;
                case Resource.Id.action_about:
                    Intent intent2 = new Intent();
                    intent2.SetClass(this, typeof(About));
                    this.StartActivity(intent2);
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Loads feedback types from parameter set "119" and builds the dialog only after the load
        /// succeeds and returns rows; on error an alert is shown, and on zero rows nothing is
        /// shown.
        /// </summary>
        private void btnFeedback()
        {
            View content;
            ArrayList S = new ArrayList();
            content = LayoutInflater.Inflate(Resource.Layout.CustomFeedback, null);
            Spinner spType = (Spinner)content.FindViewById(Resource.Id.spType);
            DT_Feedback_Type = DoWebService.GetSystemParameters(DoWebService.CurrentUser, "119", null, out Error);
            if (Error != "没有错误!")
            {
                ShowAlert(string.Format("{0}", Error), "提示");
                return;
            }
            if (DT_Feedback_Type.Rows.Count == 0)
            {
                return;
            }
            S.Clear();
            for (int k = 0; k < DT_Feedback_Type.Rows.Count; k++)
            {
                // Names are added in row order, so spinner position k matches row k of
                // DT_Feedback_Type when the submit handler reads its Value column.
                S.Add(DT_Feedback_Type.Rows[k]["Name"].ToString());
            }

            ArrayAdapter adaptertype = new ArrayAdapter(this, Resource.Layout.spinneritem, S);
            adaptertype.SetDropDownViewResource(Resource.Layout.spinnerdownitem);
            spType.Adapter = adaptertype;

            // 创建弹窗
            var alertDialog = new Android.App.AlertDialog.Builder(this).Create();
            Button btn_postive = (Button)content.FindViewById(Resource.Id.btn_submit);
            // Forces the soft keyboard open for typing; the toggle after a successful submit
            // closes it again.
            imm.ToggleSoftInput(ShowFlags.Forced, 0);
            EditText tboxInformation = (EditText)content.FindViewById(Resource.Id.tboxInformation);
            btn_postive.Click += delegate
            {
                // Blank or whitespace-only input shows an alert and leaves the dialog open for
                // another try.
                if (string.IsNullOrEmpty(tboxInformation.Text.Trim()))
                {
                    ShowAlert("没有反馈任何建议。", "提示");
                    return;
                }
                L.Clear();
                // Each single quote in the text is doubled so the N'' Unicode literal keeps its
                // bounds; for example, it's becomes it''s. The type column takes Value from the
                // row at the spinner's position.
                strsql = string.Format(@"INSERT INTO Feedback
                                                        (isid, Role, Information, DataSetID, Type)
                                        VALUES   ('{0}', '{1}', N'{2}', N'{3}', N'{4}')",
                DoWebService.CurrentUser.isid, Guide.CurrentRole, tboxInformation.Text.Trim().Replace("'", "''"), DoWebService.CurrentUser.DataSetID, DT_Feedback_Type.Rows[spType.SelectedItemPosition]["Value"].ToString());

                L.Add(strsql);

                // A return of -1 means failure: the error alert opens and the feedback dialog
                // stays open, so the text isn't lost.
                if (DoWebService.ExecSqlCommandExt(DoWebService.CurrentUser, L.ToArray(), out Error) == -1)
                {
                    ShowAlert(Error, "提示");
                    return;
                }
                // The dialog closes only after the insert succeeds, followed by the keyboard
                // toggle and a thank-you toast.
                RunOnUiThread(() => { alertDialog.Dismiss(); });
                imm.ToggleSoftInput(ShowFlags.Implicit, 0);
                Toast.MakeText(this, "感谢您的反馈意见，谢谢！", ToastLength.Long).Show();
            };
            alertDialog.SetView(content);
            // Shown the same way as the other dialogs: on the UI thread, with a cleared background
            // and 40% dim.
            RunOnUiThread(() => { alertDialog.Show(); alertDialog.Window.SetBackgroundDrawable(null); alertDialog.Window.SetDimAmount(0.4f); });
        }
        /// <summary>
        /// 自定义信息框
        /// </summary>
        public void ShowAlert(string message, string Title)
        {
            // Single-button version of the custom dialog: the negative button is hidden and the
            // positive one only closes it.
            var content = LayoutInflater.Inflate(Resource.Layout.CustomAlertDialog, null);
            // 创建弹窗
            var alertDialog = new Android.App.AlertDialog.Builder(this).Create();
            TextView textView_msg = (TextView)content.FindViewById(Resource.Id.textView_msg);
            TextView textView_title = (TextView)content.FindViewById(Resource.Id.textView_titel);
            Button btn_postive = (Button)content.FindViewById(Resource.Id.btn_postive);
            Button btn_negative = (Button)content.FindViewById(Resource.Id.btn_negative);
            textView_title.Text = Title;
            textView_msg.Text = message;
            // 确定监听
            btn_postive.Click += (object sender, EventArgs e) =>
            {
                alertDialog.Dismiss();
            };
            btn_negative.Visibility = ViewStates.Gone;
            // set一个自定义的布局 <LinearLayout />
            alertDialog.SetView(content);
            // Safe to call from a worker or a click handler, since display always goes through
            // RunOnUiThread.
            RunOnUiThread(() => { alertDialog.Show(); alertDialog.Window.SetBackgroundDrawable(null); alertDialog.Window.SetDimAmount(0.4f); });
        }
        /// <summary>
        /// Simple handlers like this one start their target activity with no extras; only the
        /// icon's id decides which activity opens.
        /// </summary>
        private void IB_M1_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent();
            intent.SetClass(this, typeof(CheckOnWorkAttendance_Maintenance));
            StartActivity(intent);
        }
        private void IB_M2_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent();
            intent.SetClass(this, typeof(StudentCommonlyQualityEvaluation_Maintenance));
            StartActivity(intent);
        }
        /// <summary>
        /// 学生德行等级评定
        /// </summary>
        private void IB_M3_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent();
            intent.SetClass(this, typeof(ConductGradeStudents_Query));
            StartActivity(intent);
        }
        private void IB_M4_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent();
            intent.SetClass(this, typeof(StudentMaintenance));
            StartActivity(intent);
        }
        /// <summary>
        /// 员工管理
        /// </summary>
        private void IB_M35_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent();
            intent.SetClass(this, typeof(WorkerMaintenance));
            StartActivity(intent);
        }
        private void IB_M5_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent();
            intent.SetClass(this, typeof(CheckOnWorkAttendance_Record));
            StartActivity(intent);
        }
        private void IB_M6_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent();
            intent.SetClass(this, typeof(DailyDuty));
            StartActivity(intent);
        }
        /// <summary>
        /// 班级发展情况查询
        /// </summary>
        private void IB_M7_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent();
            intent.SetClass(this, typeof(ClassesCheck_Query));
            StartActivity(intent);
        }
        /// <summary>
        /// 请假请示批复
        /// </summary>
        private void IB_M8_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent();
            intent.SetClass(this, typeof(StudentApplicationReview));
            StartActivity(intent);
        }
        /// <summary>
        /// 课堂动态
        /// </summary>
        private void IB_M9_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent();
            intent.SetClass(this, typeof(ClassroomDynamics));
            StartActivity(intent);
        }
        private void IB_M10_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent();
            intent.SetClass(this, typeof(StudentInformation_Query));
            StartActivity(intent);
        }
        private void IB_M11_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent();
            intent.SetClass(this, typeof(PositionReport));
            StartActivity(intent);
        }
        private void IB_M12_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent();
            intent.SetClass(this, typeof(CurriculumTable));
            StartActivity(intent);
        }
        /// <summary>
        /// 发言飘窗
        /// </summary>
        private void IB_M13_Click(object sender, EventArgs e)
        {
            // ToCallInfo receives a Values extra of five "0" strings.
            Intent intent = new Intent();
            intent.SetClass(this, typeof(ToCallInfo));
            String[] values = { "0", "0", "0", "0", "0" };
            intent.PutExtra("Values", values);
            StartActivity(intent);
        }
        private void IB_M14_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent();
            intent.SetClass(this, typeof(ClassExpense));
            StartActivity(intent);
        }
        private void IB_M15_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent();
            intent.SetClass(this, typeof(ClassAttendance_Query));
            StartActivity(intent);
        }

        /// <summary>
        /// 知汇
        /// </summary>
        private void IB_M16_Click(object sender, EventArgs e)
        {
            // A local error variable is used here instead of the Error field.
            string error;
            // Set "92" holds several URLs told apart by their Value column; this handler wants
            // Value '1'.
            DT = DoWebService.GetSystemParameters(DoWebService.CurrentUser, "92", null, out error);
            if (error != "没有错误!")
            {
                ShowAlert(string.Format("{0}", error), "提示");
                return;
            }
            if (DT.Rows.Count != 0)
            {
                // A table with rows but none for Value '1' gives a toast about the missing URL
                // instead of opening the browser.
                Drs = DT.Select(string.Format("Value='{0}'", "1"));
                if (Drs.Length == 0)
                {
                    Toast.MakeText(this, string.Format("知汇网址没有添加，请联系管理员！"), ToastLength.Long).Show();
                    return;
                }
                // Only the first matching row is used. Internalbrowser gets Values = { "1",
                // Value1, Value2, Value3 }, where the first element names the entry.
                HTML = Drs[0]["Value1"].ToString();
                Relation = Drs[0]["Value2"].ToString();
                IsGoBack = Drs[0]["Value3"].ToString();

                Intent intent = new Intent();
                intent.SetClass(this, typeof(Internalbrowser));
                String[] values = { "1", HTML, Relation, IsGoBack };
                intent.PutExtra("Values", values);
                StartActivity(intent);
            }
            else
            {
                // An empty table gives a toast naming the user's department.
                Toast.MakeText(this, string.Format("{0}的网站没有添加，请联系管理员！", DoWebService.CurrentUser.cDepName), ToastLength.Long).Show();
            }
        }

        /// <summary>
        /// 班级通讯录
        /// </summary>
        private void IB_M17_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent();
            intent.SetClass(this, typeof(AddressBook));
            StartActivity(intent);
        }
        /// <summary>
        /// 教室卫生检查
        /// </summary>
        private void IB_M18_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent();
            intent.SetClass(this, typeof(ClassroomHealthCheck));
            StartActivity(intent);

        }
        private void IB_M19_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent();
            intent.SetClass(this, typeof(EmploymentStatistics));
            StartActivity(intent);
        }
        /// <summary>
        /// 板书检查
        /// </summary>
        private void IB_M20_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent();
            intent.SetClass(this, typeof(BlackboardCheck));
            StartActivity(intent);
        }
        private void IB_M21_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent();
            intent.SetClass(this, typeof(LeagueClass));
            StartActivity(intent);
        }
        /// <summary>
        /// 物业服务
        /// </summary>
        private void IB_M22_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent();
            intent.SetClass(this, typeof(PropertyManagementService));
            StartActivity(intent);
        }
        private void IB_M23_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent();
            intent.SetClass(this, typeof(MaterialReport));
            StartActivity(intent);
        }
        /// <summary>
        /// 成绩查询
        /// </summary>
        private void IB_M24_Click(object sender, EventArgs e)
        {
            // Same flow as IB_M16_Click, but it selects Value '2', passes tag "2" and writes the
            // shared Error field.
            DT = DoWebService.GetSystemParameters(DoWebService.CurrentUser, "92", null, out Error);
            if (Error != "没有错误!")
            {
                ShowAlert(string.Format("{0}", Error), "提示");
                return;
            }
            if (DT.Rows.Count != 0)
            {
                Drs = DT.Select(string.Format("Value='{0}'", "2"));
                if (Drs.Length == 0)
                {
                    Toast.MakeText(this, string.Format("成绩查询网址没有添加，请联系管理员！"), ToastLength.Long).Show();
                    return;
                }
                HTML = Drs[0]["Value1"].ToString();
                Relation = Drs[0]["Value2"].ToString();
                IsGoBack = Drs[0]["Value3"].ToString();

                Intent intent = new Intent();
                intent.SetClass(this, typeof(Internalbrowser));
                String[] values = { "2", HTML, Relation, IsGoBack };
                intent.PutExtra("Values", values);
                StartActivity(intent);
            }
            else
            {
                Toast.MakeText(this, string.Format("{0}的网站没有添加，请联系管理员！", DoWebService.CurrentUser.cDepName), ToastLength.Long).Show();
            }
        }
        private void IB_M25_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent();
            intent.SetClass(this, typeof(DormitoryInformationQuery));
            StartActivity(intent);
        }
        private void IB_M26_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent();
            intent.SetClass(this, typeof(PsychologicalCourseCheck));
            StartActivity(intent);
        }
        /// <summary>
        /// 寝室卫生检查
        /// </summary>
        private void IB_M27_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent();
            intent.SetClass(this, typeof(DormitoryHealthCheck));
            StartActivity(intent);
        }
        private void IB_M28_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent();
            intent.SetClass(this, typeof(VideoMonitoring));
            StartActivity(intent);
        }
        /// <summary>
        /// 部门网站
        /// </summary>
        private void IB_M29_Click(object sender, EventArgs e)
        {
            // Parameter set "93" is filtered by the user's department code, and the first row is
            // used directly with no Value selection.
            DT = DoWebService.GetSystemParameters(DoWebService.CurrentUser, "93", DoWebService.CurrentUser.cDepCode, out Error);
            if (Error != "没有错误!")
            {
                ShowAlert(string.Format("{0}", Error), "提示");
                return;
            }
            if (DT.Rows.Count != 0)
            {
                HTML = DT.Rows[0]["Value1"].ToString();
                Relation = DT.Rows[0]["Value2"].ToString();
                IsGoBack = DT.Rows[0]["Value3"].ToString();

                Intent intent = new Intent();
                intent.SetClass(this, typeof(Internalbrowser));
                // Tag "DepartmentWebsite" takes the place of a number in the first Values element.
                String[] values = { "DepartmentWebsite", HTML, Relation, IsGoBack };
                intent.PutExtra("Values", values);
                StartActivity(intent);
            }
            else
            {
                Toast.MakeText(this, string.Format("{0}的网站没有添加，请联系管理员！", DoWebService.CurrentUser.cDepName), ToastLength.Long).Show();
            }
        }


        /// <summary>
        /// 部门电话
        /// </summary>
        private void IB_M30_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent();
            intent.SetClass(this, typeof(DepartmentOfThePhone));
            StartActivity(intent);
        }

        /// <summary>
        /// 关于
        /// </summary>
        private void IB_M31_Click(object sender, EventArgs e)
        {
            // Opens the same About screen as the toolbar's about item.
            Intent intent = new Intent();
            intent.SetClass(this, typeof(About));
            StartActivity(intent);
        }

        /// <summary>
        ///优秀班级 
        /// </summary>
        private void IB_M34_Click(object sender, EventArgs e)
        {
            // Opens ClassAddressBook.
            Intent intent = new Intent();
            intent.SetClass(this, typeof(ClassAddressBook));
            StartActivity(intent);
        }
        /// <summary>
        /// 企业招聘
        /// </summary>
        private void IB_M36_Click(object sender, EventArgs e)
        {
            // Same flow as IB_M24_Click, with Value '4' and tag "4".
            DT = DoWebService.GetSystemParameters(DoWebService.CurrentUser, "92", null, out Error);
            if (Error != "没有错误!")
            {
                ShowAlert(string.Format("{0}", Error), "提示");
                return;
            }
            if (DT.Rows.Count != 0)
            {
                Drs = DT.Select(string.Format("Value='{0}'", "4"));
                if (Drs.Length == 0)
                {
                    Toast.MakeText(this, string.Format("招聘网址没有添加，请联系管理员！"), ToastLength.Long).Show();
                    return;
                }
                HTML = Drs[0]["Value1"].ToString();
                Relation = Drs[0]["Value2"].ToString();
                IsGoBack = Drs[0]["Value3"].ToString();

                Intent intent = new Intent();
                intent.SetClass(this, typeof(Internalbrowser));
                String[] values = { "4", HTML, Relation, IsGoBack };
                intent.PutExtra("Values", values);
                StartActivity(intent);
            }
            else
            {
                Toast.MakeText(this, string.Format("{0}的网站没有添加，请联系管理员！", DoWebService.CurrentUser.cDepName), ToastLength.Long).Show();
            }
        }
   
        protected override void OnDestroy()
        {
            // Only the base call runs here; the static check thread keeps going until
            // Guide.thListenSignFingerprint becomes false.
            base.OnDestroy();
        }
    }
}
