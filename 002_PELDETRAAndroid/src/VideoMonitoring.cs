/*
 * Lists the camera groups linked to the current user's account, then the cameras of a chosen
 * group, and plays the chosen camera's stream address in a VideoView. OnCreate queries the groups
 * through DoWebService.GetSqlDataSet, fills the first list and starts a background polling thread.
 * Tapping a group runs a second query and fills the second list, and tapping a camera sets the
 * stream and raises a flag. The polling thread watches that flag to show a progress bar until the
 * video starts. Tapping the video toggles between a portrait layout and full-screen landscape, and
 * OnDestroy stops the polling loop and playback.
 */
using System;
using System.Collections.Generic;
using System.Data;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Media;
using Android.Net;
using Android.Graphics;
using System.Threading;
using Android.Content.PM;
using Newtonsoft.Json;
using Android.Webkit;

namespace APP_WebServers
{
    [Activity(Label = "视频监控", Theme = "@style/AppTheme.NoActionBar", ConfigurationChanges = global::Android.Content.PM.ConfigChanges.ScreenSize | global::Android.Content.PM.ConfigChanges.Orientation | global::Android.Content.PM.ConfigChanges.KeyboardHidden)]
    public class VideoMonitoring : global::Android.App.Activity, global::Android.Views.View.IOnTouchListener, MediaPlayer.IOnErrorListener
    {
        /// <summary>
        /// Receives the status text from GetSqlDataSet; the exact text "没有错误!" is treated as
        /// success and anything else as a failure message.
        /// </summary>
        private String Error;
        private String strsql;
        /// <summary>
        /// One row buffer for both lists; it is cleared and refilled before each adapter is built.
        /// </summary>
        private List<String> Records = new List<string>();

        /// <summary>
        /// Row i of this table matches row i of lvCameraGroup_T, so a click position indexes
        /// straight into it.
        /// </summary>
        private DataTable DT_CameraGroup;
        /// <summary>
        /// Stays unassigned until a group has been clicked and its query has succeeded; row i
        /// matches row i of lvCameraList_T.
        /// </summary>
        private DataTable DT_CameraList;
        private DataSet Ds;

        private ListView lvCameraGroup_T;
        private ListView lvCameraList_T;
        private ArrayAdapter<String> _adapter;

        private TextView tvLabel;

        /// <summary>
        /// Static, so it is shared across instances of the activity; it is assigned in OnCreate.
        /// </summary>
        private static VideoView myVideoView;
        private MediaController mc;

        private LinearLayout LL1;
        private LinearLayout LL2;

        private ImageView ivTopPic;


        /// <summary>
        /// Holds either "PORT_SCREEN" or "LAND_SCREEN"; OnTouch compares against these exact
        /// strings to choose the toggle direction.
        /// </summary>
        private String screenState = "PORT_SCREEN";

        /// <summary>
        /// Holds the polling thread that runs SafetyInspection.
        /// </summary>
        public static Thread thListenFingerprint = null;
        /// <summary>
        /// Set true when playback is requested; while it is true the polling thread shows the
        /// progress bar, and it clears the flag once the video plays.
        /// </summary>
        public static bool thListenSignFingerprint = false;
        /// <summary>
        /// Volatile so that the polling thread sees the write made by OnDestroy and leaves its
        /// loop.
        /// </summary>
        private volatile bool isClosing = false;
        public static int SenseSeparate = 1000;    //SenseSeparate:身份证指纹采集间隔为1000ms
        private ProgressBar pbLoadWait_ProgressBar;

        #region 类的初始化
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.VideoMonitoring);

            tvLabel = FindViewById<TextView>(Resource.Id.textView_TopLabel);
            tvLabel.Text = "视频监控";

            lvCameraGroup_T = (ListView)FindViewById(Resource.Id.lvCameraGroup);
            // Both lists get click handlers before any data is loaded; the handlers index into the
            // DataTables by click position.
            lvCameraGroup_T.ItemClick += LvCameraGroup_T_ItemClick;
            lvCameraList_T = (ListView)FindViewById(Resource.Id.lvCameraList);
            lvCameraList_T.ItemClick += LvCameraList_T_ItemClick;

            //查询数据
            strsql = string.Format("SELECT   RemoteMonitoring_Group.ID, CAST(Department.cDepName AS varchar(255)) \r\n" +
                                                    "                                                    + '-' + CAST(RemoteMonitoring_Group.GroupName AS varchar(255)) AS GroupName\r\n" +
                                                    "                                    FROM      RemoteMonitoring_Group INNER JOIN\r\n" +
                                                    "                                                    RemoteMonitoring_Group_Users ON RemoteMonitoring_Group.ID = RemoteMonitoring_Group_Users.ID INNER JOIN\r\n" +
                                                    "                                                    Department ON RemoteMonitoring_Group.cDepCode = Department.cDepCode INNER JOIN\r\n" +
                                                    "                                                    tb_MyUser ON RemoteMonitoring_Group_Users.MyUser_isid = tb_MyUser.isid\r\n" +
                                                    "                                    WHERE   (tb_MyUser.Account = N'{0}')\r\n" +
                                                    "                                    ORDER BY RemoteMonitoring_Group.cDepCode"
                                                     , (DoWebService.CurrentUser.Account ?? "").Replace("'", "''"));
            // The account is embedded inside an N'...' literal, so its single quotes are doubled,
            // and a null account becomes an empty string.
            Ds = DoWebService.GetSqlDataSet(DoWebService.CurrentUser, strsql, out Error);
            // On failure the alert is shown and the rest of the setup is skipped, including the
            // video view, the layouts and the polling thread.
            if (Error != "没有错误!")
            {
                ShowAlert(String.Format("{0}", Error), "提示");
                return;
            }
            DT_CameraGroup = Ds.Tables[0];

            //取得数据
            Records.Clear();
            for (int i = 0; i < DT_CameraGroup.Rows.Count; i++)
            {
                // Each row shows a one-based index and the group name, passed through
                // CEncoder.GetFixedLength_PadRight with widths 2 and 15 and a space as the pad
                // character.
                Records.Add(string.Format("  {0} {1}"
                                          , CEncoder.GetFixedLength_PadRight((i + 1).ToString(), 2, ' ', false)
                                          , CEncoder.GetFixedLength_PadRight(DT_CameraGroup.Rows[i]["GroupName"].ToString(), 15, ' ', false)));
            }
            _adapter = new ArrayAdapter<String>(this, Resource.Layout.RowItem, Records);
            lvCameraGroup_T.Adapter = _adapter;
            

            myVideoView = FindViewById<VideoView>(Resource.Id.videoView);
            mc = new MediaController(this);
            mc.Visibility = ViewStates.Gone;
            myVideoView.SetMediaController(mc);
            // Registering this activity as both touch and error listener routes video taps to
            // OnTouch and playback failures to OnError.
            myVideoView.SetOnTouchListener(this);
            myVideoView.SetOnErrorListener(this);

            LL1 = FindViewById<LinearLayout>(Resource.Id.linearLayoutMain1);
            LL2 = FindViewById<LinearLayout>(Resource.Id.linearLayoutMain2);
            ivTopPic = FindViewById<ImageView>(Resource.Id.imageView_TopPic);
            pbLoadWait_ProgressBar = FindViewById<ProgressBar>(Resource.Id.progressBar_LoadWait);

            //加载线程
            thListenFingerprint = new Thread(SafetyInspection);
            // The thread loops until isClosing is set in OnDestroy.
            thListenFingerprint.Start();
        }

        /// <summary>
        /// A tap on the video toggles the layout: from landscape it returns to portrait, and from
        /// any other state it goes to landscape.
        /// </summary>
        public bool OnTouch(View v, MotionEvent e)
        {
            switch (v.Id)
            {
                case Resource.Id.videoView:
                    if (screenState == "LAND_SCREEN")
                        convertToPortScreen();
                    else if (screenState == "PORT_SCREEN")
                        convertToLandScreen();
                    break;

                default:
                    break;
            }
            // The value returned is whatever the activity's own OnTouchEvent reports for this
            // event.
            return base.OnTouchEvent(e); ;
        }

        /// <summary>
        /// 切换为横屏
        /// </summary>
        private void convertToLandScreen()
        {
            // 因为是全屏，所以需要设置Window的flag
            this.Window.AddFlags(global::Android.Views.WindowManagerFlags.Fullscreen);

            // Requesting landscape locks the orientation; with ConfigurationChanges declared on
            // the activity, the activity is not recreated, so the fields and the playing stream
            // are kept.
            this.RequestedOrientation = ScreenOrientation.Landscape;

            IWindowManager windowManager = this.GetSystemService(global::Android.Content.Context.WindowService).JavaCast<IWindowManager>();
            Display display = windowManager.DefaultDisplay;
            Point outPoint = new Point();

            // On API 17 and later, GetRealSize reports the full display including system
            // decoration areas, and older versions fall back to GetSize.
            if ((int)Build.VERSION.SdkInt >= 17)
            {
                display.GetRealSize(outPoint);
            }
            else
            {
                display.GetSize(outPoint);
            }
            int height = outPoint.Y;
            int width = outPoint.X;

            // The cast requires the video view's parent to be a RelativeLayout; the existing
            // params are resized to the measured display size.
            global::Android.Widget.RelativeLayout.LayoutParams noFullScreen = (global::Android.Widget.RelativeLayout.LayoutParams)myVideoView.LayoutParameters;
            noFullScreen.Height = height;
            noFullScreen.Width = width;
            myVideoView.LayoutParameters = noFullScreen;

            screenState = "LAND_SCREEN";

            // Hiding both list panels and the top picture leaves only the video on screen.
            LL1.Visibility = ViewStates.Gone;
            LL2.Visibility = ViewStates.Gone;
            ivTopPic.Visibility = ViewStates.Gone;
        }

        /// <summary>
        /// 切换为竖屏
        /// </summary>
        private void convertToPortScreen()
        {
            this.Window.ClearFlags(global::Android.Views.WindowManagerFlags.Fullscreen);
            RequestedOrientation = ScreenOrientation.Portrait;

            // Fresh params replace the full-screen size: full width and a fixed 220 dp height
            // converted to pixels.
            global::Android.Widget.RelativeLayout.LayoutParams noFullScreen = new global::Android.Widget.RelativeLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, dip2px(this, 220));
            myVideoView.LayoutParameters = noFullScreen;


            screenState = "PORT_SCREEN";

            LL1.Visibility = ViewStates.Visible;
            LL2.Visibility = ViewStates.Visible;
            // Restores the panels hidden by convertToLandScreen.
            ivTopPic.Visibility = ViewStates.Visible;
        }
        //DP转像素
        public static int dip2px(Context context, float dpValue)
        {
            // Adding 0.5 before the int cast rounds positive values to the nearest pixel; for
            // example, 220 dp at a density of 2.625 gives 577.5 + 0.5 = 578.
            float scale = context.Resources.DisplayMetrics.Density;
            return (int)(dpValue * scale + 0.5f);
        }

        #region 自定义视图对话框
        /// <summary>
        /// Shows a one-button dialog built from a custom layout; the cancel button is hidden and
        /// the confirm button dismisses the dialog.
        /// </summary>
        public void ShowAlert(String message, String Title)
        {
            var view = LayoutInflater.Inflate(Resource.Layout.CustomerAlertDialogView, null);
            var alertDialog = new global::Android.App.AlertDialog.Builder(this).Create();
            var btnCancel = (Button)view.FindViewById(Resource.Id.btnCancel);  //取消按钮的Id
            var btnQueDing = (Button)view.FindViewById(Resource.Id.btnQueDing);  //确定按钮的
            var tvTitle = (TextView)view.FindViewById(Resource.Id.textViewTitle);
            var tvContent = (TextView)view.FindViewById(Resource.Id.textViewContent);
            tvTitle.Text = Title;
            tvContent.Text = message;
            btnQueDing.Click += (s, e) =>
            {
                alertDialog.Dismiss();
            };
            btnCancel.Visibility = ViewStates.Gone;
            alertDialog.SetView(view);
            // Showing through RunOnUiThread lets this method be called from a non-UI thread.
            RunOnUiThread(new Action(() =>
            {
                alertDialog.Show();
                // Clearing the window background leaves only the inflated layout's own background,
                // and the dim amount is set to 0.4.
                alertDialog.Window.SetBackgroundDrawable(null);
                alertDialog.Window.SetDimAmount(0.4f);

            }));

        }
        #endregion

        /// <summary>
        /// 播放点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LvCameraList_T_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // An empty camera table means there is nothing to play.
            if (DT_CameraList.Rows.Count == 0)
            {
                return;
            }

            // Any current stream is stopped first, so switching cameras never plays two streams at
            // once.
            myVideoView.StopPlayback();
            // A blank address ends the click with a toast, and nothing is played.
            if (string.IsNullOrEmpty(DT_CameraList.Rows[e.Position]["BroadcastAddress"].ToString().Trim()))
            {
                Toast.MakeText(this, String.Format("没有配置监控设备，请与学工管理员联系。"), ToastLength.Long).Show();
                return;
            }

            global::Android.Net.Uri content_url = global::Android.Net.Uri.Parse(DT_CameraList.Rows[e.Position]["BroadcastAddress"].ToString().Trim());

            //在UI线程中设置播放地址
            RunOnUiThread(new Action(() =>
            {
                myVideoView.SetVideoURI(content_url);

            }));


            myVideoView.Start();
            // Raising the flag makes the polling thread show the progress bar until IsPlaying
            // becomes true.
            thListenSignFingerprint = true;

        }

        /// <summary>
        /// 播放指示
        /// </summary>
        private void SafetyInspection()
        {
            // Trace: after a click, each 500 ms tick shows the progress bar while the video is not
            // playing; on the first tick where it plays, the flag is cleared and the bar hidden,
            // and the loop then idles until the next click.
            while (!isClosing)
            {
                if (thListenSignFingerprint)
                {
                    if (myVideoView.IsPlaying == false)
                    {
                        RunOnUiThread(new Action(() =>
                        {
                            pbLoadWait_ProgressBar.Visibility = ViewStates.Visible;
                        }));
                    }
                    else
                    {
                        thListenSignFingerprint = false;
                        RunOnUiThread(new Action(() =>
                        {
                            pbLoadWait_ProgressBar.Visibility = ViewStates.Gone;
                        }));
                    }

                }


                // A 500 ms poll interval sets how quickly the progress bar reacts to playback
                // state.
                System.Threading.Thread.Sleep(500);
            }
        }

        private void LvCameraGroup_T_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            if (DT_CameraGroup.Rows.Count == 0)
            {
                return;
            }

            // Parsing the ID as a long means only a number is placed into the SQL text; a
            // non-numeric ID ends the click with no query.
            string ID = DT_CameraGroup.Rows[e.Position]["ID"].ToString();
            long groupId;
            if (!long.TryParse(ID, out groupId))
            {
                return;
            }

            //查询数据
            strsql = string.Format("SELECT  RemoteMonitoring_Group_Cameras.ID, RemoteMonitoring_Group_Cameras.CameraCode, RemoteMonitoring_Camera.Name as CameraName, \r\n" +
                                                "                                                    RemoteMonitoring_Camera.Address, RemoteMonitoring_Camera.DT, RemoteMonitoring_Camera.SN, RemoteMonitoring_Camera.RC, RemoteMonitoring_Camera.Registered_Tel, RemoteMonitoring_Camera.BroadcastAddress\r\n" +
                                                "                                    FROM      RemoteMonitoring_Group_Cameras INNER JOIN\r\n" +
                                                "                                                    RemoteMonitoring_Camera ON \r\n" +
                                                "                                                    RemoteMonitoring_Group_Cameras.CameraCode = RemoteMonitoring_Camera.CameraCode INNER JOIN\r\n" +
                                                "                                                    RemoteMonitoring_Group ON RemoteMonitoring_Group_Cameras.ID = RemoteMonitoring_Group.ID\r\n" +
                                                "                                    WHERE   (RemoteMonitoring_Group_Cameras.ID = {0})\r\n" +
                                                "                                    ORDER BY RemoteMonitoring_Group.cDepCode, RemoteMonitoring_Camera.Sort"
                                                 , groupId);
            // Every group click replaces Ds and DT_CameraList with the new group's cameras.
            Ds = DoWebService.GetSqlDataSet(DoWebService.CurrentUser, strsql, out Error);
            if (Error != "没有错误!")
            {
                // Failures show a toast here rather than the dialog used in OnCreate.
                Toast.MakeText(this, String.Format("查询操作失败，请查检网络连接！:\\n{0}", Error), ToastLength.Long).Show();
                return;
            }
            DT_CameraList = Ds.Tables[0];

            //取得数据
            Records.Clear();
            for (int i = 0; i < DT_CameraList.Rows.Count; i++)
            {
                // Same row format as the group list, using CameraName; row i matches row i of
                // DT_CameraList.
                Records.Add(string.Format("  {0} {1}"
                                          , CEncoder.GetFixedLength_PadRight((i + 1).ToString(), 2, ' ', false)
                                          , CEncoder.GetFixedLength_PadRight(DT_CameraList.Rows[i]["CameraName"].ToString(), 15, ' ', false)));
            }
            // A new adapter is built for each group, so the list shows only the latest query.
            _adapter = new ArrayAdapter<String>(this, Resource.Layout.RowItem, Records);
            lvCameraList_T.Adapter = _adapter;
        }

        protected override void OnDestroy()
        {
            // Clearing the flag and setting isClosing ends the polling loop within one 500 ms
            // tick.
            thListenSignFingerprint = false;
            isClosing = true;
            // The null check covers an OnCreate that returned early before the video view was
            // found.
            myVideoView?.StopPlayback();
            base.OnDestroy();
        }
        /// <summary>
        /// Stops playback and shows a toast chosen by the error kind.
        /// </summary>
        public bool OnError(MediaPlayer mp, [GeneratedEnum] MediaError what, int extra)
        {
            myVideoView.StopPlayback();

            switch (what)
            {
                case MediaError.ServerDied:
                    //what:媒体服务器挂掉了。此时，程序必须释放MediaPlayer 对象，并重新new 一个新的。

                    Toast.MakeText(this, String.Format("媒体服务器挂掉了。此时，程序必须释放MediaPlayer 对象，并重新new 一个新的。，请重试。"), ToastLength.Long).Show();
                    break;

                case MediaError.TimedOut:
                    //what:一些操作使用了过长的时间，也就是超时了，通常是超过了3-5 秒。

                    Toast.MakeText(this, String.Format("一些操作使用了过长的时间，也就是超时了，通常是超过了3-5秒，请重试。"), ToastLength.Long).Show();
                    break;

                case MediaError.Io:
                    //what: 问题定义：文件不存在或错误，或网络不可访问错误。   extra: 系统错误代码。

                    Toast.MakeText(this, String.Format("文件不存在或错误，或网络不可访问错误，请重试。"), ToastLength.Long).Show();
                    break;

                case  MediaError.Malformed:
                    //extra: what : 问题定义：流不符合有关标准或文件的编码规范。  extra: 包含在这个文件媒体类型，更具体的错误。

                    Toast.MakeText(this, String.Format("流不符合有关标准或文件的编码规范，请重试。"), ToastLength.Long).Show();
                    break;

                case MediaError.Unknown:
                    Toast.MakeText(this, String.Format("未知错误，请重试。"), ToastLength.Long).Show();
                    break;

                case MediaError.Unsupported:
                    Toast.MakeText(this, String.Format("比特流符合相关编码标准或文件的规格，但媒体框架不支持此功能，请重试。"), ToastLength.Long).Show();
                    break;

                default:
                    Toast.MakeText(this, String.Format("其他错误，请重试。"), ToastLength.Long).Show();
                    break;
            }

            // Returning true marks the error as handled, so VideoView shows no error dialog of its
            // own and does not report completion.
            return true;
        }

        #endregion
    }
}
