/*
 * Shows a fixed warning screen after a failed login and, when its image is tapped or Back is
 * pressed, stops the fingerprint listening thread held in Guide and then kills the app's own
 * process; Logger passes tagged messages to Android.Util.Log, one level per method.
 */
using System;
using System.Runtime;
using System.Diagnostics;


using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Icu.Text;
using Android.Util;

using DSoft.Datatypes;
using DSoft.Datatypes.Grid;
using DSoft.Datatypes.Grid.Data;
using DSoft.UI;

using Android.Support.V7.App;

namespace APP_WebServers
{
    /// <summary>
    /// Each method maps one letter to a log priority: i is info, v verbose, d debug, w warn and e
    /// error.
    /// </summary>
    public class Logger
    {
        private const bool LOG_ENABLE = true;

        public static void i(string tag, string msg)
        {
            Android.Util.Log.Info(tag, msg);
        }

        public static void v(string tag, string msg)
        {
            Android.Util.Log.Verbose(tag, msg);
        }

        public static void d(string tag, string msg)
        {
            Android.Util.Log.Debug(tag, msg);
        }

        public static void w(string tag, string msg)
        {
            Android.Util.Log.Warn(tag, msg);
        }

        public static void e(string tag, string msg)
        {
            Android.Util.Log.Error(tag, msg);
        }
    }

    [Activity(Label = "学生通", Theme = "@style/AppTheme.NoActionBar")]
    public class Login_Error_Info : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView (Resource.Layout.Login_Error_Info);

            FindViewById<TextView> (Resource.Id.Login_Error_Info_textView1).Text = "您当前可能处于不安全的网络环境中，请切换网络或机器重启。";
            FindViewById<ImageView> (Resource.Id.Login_Error_Info_imageView1).Click += Login_Error_Info_Button_Click;
        }

        void Login_Error_Info_Button_Click (object sender, EventArgs e)
        {
            // The flag is cleared before Join, and Join blocks the UI thread until
            // Guide.thListenFingerprint ends, so the process is killed only after that thread has
            // finished.
            Guide.thListenSignFingerprint = false;
            Guide.thListenFingerprint.Join();
            Android.OS.Process.KillProcess(Android.OS.Process.MyPid()); 
        }

        //重写返回按键
        public override bool OnKeyDown (Keycode keyCode, KeyEvent e)
        {
            // Only the Down action of Back exits; other keys, and the Up action of Back, go on to
            // the base handling.
            if (keyCode == Keycode.Back && e.Action == KeyEventActions.Down)
            {
                Guide.thListenSignFingerprint = false;
                Guide.thListenFingerprint.Join();
                Android.OS.Process.KillProcess(Android.OS.Process.MyPid()); 
            }
            return base.OnKeyDown (keyCode, e);
        }
    }
}
