using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Support.V4.View;
using Com.Baidu.Location;
using Newtonsoft.Json.Linq;

namespace APP_WebServers
{
    /// <summary>
    /// 启动页：安全检测，取账套、登录部门和角色，检查新版本，然后进入登录界面
    /// </summary>
    [Activity(Label = "学生通", MainLauncher = true, Icon = "@drawable/logico", Theme = "@style/AppTheme.NoActionBar", NoHistory = true)]
    public class Guide : Activity, ViewPager.IOnPageChangeListener
    {
        #region 全局变量
        public static DataTable DT_DataSetID;               //账套：DataSetID, DataSetName, DBName
        public static DataTable DT_LoginDepCode;            //教职工登录部门：cDepCode, cDepName
        public static DataTable DT_CurrentRole;             //登录角色（参数112）：Name, Value(1学生 2教职工 3家长), Value1(菜单 M1,M2...)
        public static DataTable DT_College_Role;            //系部学生干部角色（参数40），登录时取得
        public static DataTable DT_Classes_Role;            //班级学生干部角色（参数41），登录时取得
        public static string CurrentRole;                   //当前角色 1学生 2教职工 3家长
        public static string Menu;                          //当前登录者的菜单 M1,M2...
        public static bool IsSVN = false;                   //不安全的网络环境（VPN或代理），为真时拒绝一切服务调用
        public static string FTP_User;                      //FTP账户（参数120），第一次上传时取得
        public static string FTP_Pass;
        public static Thread thListenFingerprint;           //安全检测子线程
        public static bool thListenSignFingerprint = true;  //安全检测子线程继续运行的标志，置假即结束
        public static int SenseSeparate = 3000;             //安全检测间隔（毫秒）
        public static bool LookPhoto_Exit = false;          //看图页面已由用户退出
        public static Vibrator vibrator;                    //振动器
        public static Jiguang.JPush.JPushClient client;     //极光推送服务端（参数122），查看学生信息时取得
        public static int Command_waiting_time = 10000;     //推送定位指令后等待位置上报的时间（毫秒）
        public static string Message_Student_isid;          //登录学生的 isid、住宿地址ID、住宿地址名
        public static string Message_Student_ResidentialAddress;
        public static string Message_Student_ResidentialAddressName;
        public static string AttendClassStatusRecordRoleType;   //课堂考勤记载角色：1班级 2系部 3班级或系部 4教师
        public static string DailyDutyStatusRecordRoleType;     //日常值周记载角色：1班级 2系部
        public static string Person_College_Role_Permissions_Dormitory; //学生干部的寝室权限 0-6
        #endregion

        string Error;
        string[] Values;    //传给登录界面：{"0"} 无新版本；{"1", 下载提示} 有新版本
        ViewPager viewpage;
        LinearLayout point;
        TextView guideText;
        int[] GuideImages = { Resource.Drawable.GuideFirst, Resource.Drawable.GuideSecond, Resource.Drawable.GuideThree };

        protected override void OnCreate(Bundle savedInstanceState)
        {
            this.RequestWindowFeature(WindowFeatures.NoTitle);
            base.OnCreate(savedInstanceState);

            vibrator = (Vibrator)GetSystemService(VibratorService);

            //VPN或WIFI代理：拒绝服务
            if (SafetyInspection.isVpnUsed(this) || SafetyInspection.isWifiProxy(this))
            {
                IsSVN = true;
                thListenSignFingerprint = false;
                thListenFingerprint = new Thread(() => { });   //检测已结束，Login_Error_Info 等它结束后退出
                thListenFingerprint.Start();
                StartActivity(new Intent(this, typeof(Login_Error_Info)));
                Finish();
                return;
            }

            if (!LoadLoginData())
            {
                ExitShowAlert(Error, "提示");
                return;
            }

            Values = CheckVersion();

            //新版本第一次运行时显示引导页
            if (GetLocalInfo("isFirstUse") == "是")
            {
                ShowGuide();
                return;
            }
            GoMain();
        }

        /// <summary>
        /// 取账套、登录角色、登录部门
        /// </summary>
        private bool LoadLoginData()
        {
            DT_DataSetID = DoWebService.GetSystemDataSet(out Error);
            if (DT_DataSetID == null)
            {
                return false;
            }
            if (DT_DataSetID.Rows.Count == 0)
            {
                Error = "没有账套信息，请与系统管理员联系！";
                return false;
            }
            //上次登录的账套，没有则取第一个
            DataRow DR = DT_DataSetID.Rows[0];
            string Local_DataSetID = GetLocalInfo("DataSetID");
            foreach (DataRow Row in DT_DataSetID.Rows)
            {
                if (Row["DataSetID"].ToString() == Local_DataSetID)
                {
                    DR = Row;
                }
            }
            DoWebService.CurrentUser.DBName = DR["DBName"].ToString();
            DoWebService.CurrentUser.DataSetID = DR["DataSetID"].ToString();
            DoWebService.CurrentUser.DataSetName = DR["DataSetName"].ToString();

            DT_CurrentRole = DoWebService.GetSystemParameters(DoWebService.CurrentUser, "112", null, out Error);
            if (DT_CurrentRole == null)
            {
                return false;
            }
            if (DT_CurrentRole.Rows.Count == 0)
            {
                Error = "没有配置登录角色，请与系统管理员联系！";
                return false;
            }

            DT_LoginDepCode = CommonLogic.GetCollege_Dep(DoWebService.CurrentUser, out Error);
            if (DT_LoginDepCode == null)
            {
                return false;
            }
            if (DT_LoginDepCode.Rows.Count == 0)
            {
                Error = "没有可登录的部门，请与系统管理员联系！";
                return false;
            }
            return true;
        }

        /// <summary>
        /// 下载服务器上的版本文件（&lt;update&gt;&lt;version&gt;2.1&lt;/version&gt;&lt;/update&gt;），与当前版本比较
        /// </summary>
        private string[] CheckVersion()
        {
            try
            {
                string CurrentVersionName = PackageManager.GetPackageInfo(PackageName, PackageInfoFlags.Activities).VersionName;
                byte[] Bytes = Task.Run(() => CEncoder.GetBytesFromUrl(CommonParameters.urlToDownload_Xml)).Result;
                Directory.CreateDirectory(CommonParameters.LocalLogindirPath);
                File.WriteAllBytes(CommonParameters.LocalUpdatefilePath_Xml, Bytes);
                XmlDocument Doc = new XmlDocument();
                Doc.Load(CommonParameters.LocalUpdatefilePath_Xml);
                string Version = Doc.SelectSingleNode("update/version").InnerText.Trim();
                if (Convert.ToDouble(Version) > Convert.ToDouble(CurrentVersionName))
                {
                    return new string[] { "1", string.Format("正在下载学生通{0}，请稍候……", Version) };
                }
            }
            catch
            {
                //版本文件取不到时照常登录
            }
            return new string[] { "0" };
        }

        private void GoMain()
        {
            Intent intent = new Intent(this, typeof(MainActivity));
            intent.PutExtra("Values", Values);
            StartActivity(intent);
            Finish();
        }

        #region 引导页
        private void ShowGuide()
        {
            SetContentView(Resource.Layout.Guide);
            viewpage = FindViewById<ViewPager>(Resource.Id.viewpage);
            point = FindViewById<LinearLayout>(Resource.Id.point);
            guideText = FindViewById<TextView>(Resource.Id.guideText);

            List<View> list = new List<View>();
            int size = Resources.GetDimensionPixelSize(Resource.Dimension.point_small);
            for (int i = 0; i < GuideImages.Length; i++)
            {
                ImageView iv = new ImageView(this);
                iv.SetImageResource(GuideImages[i]);
                iv.SetScaleType(ImageView.ScaleType.FitXy);
                list.Add(iv);

                LinearLayout.LayoutParams ps_point = new LinearLayout.LayoutParams(size, size);
                ps_point.SetMargins(i == 0 ? 0 : 10, 0, 0, 0);
                ImageView dot = new ImageView(this);
                dot.LayoutParameters = ps_point;
                dot.SetBackgroundResource(i == 0 ? Resource.Drawable.point_focused : Resource.Drawable.point_shape);
                point.AddView(dot);
            }
            viewpage.Adapter = new GuideAdapter(list);
            viewpage.AddOnPageChangeListener(this);

            guideText.Text = "跳过";
            guideText.Click += delegate
            {
                SaveLocalInfo("isFirstUse", "否");
                GoMain();
            };
        }

        public void OnPageSelected(int position)
        {
            for (int i = 0; i < point.ChildCount; i++)
            {
                point.GetChildAt(i).SetBackgroundResource(i == position ? Resource.Drawable.point_focused : Resource.Drawable.point_shape);
            }
            guideText.Text = position == GuideImages.Length - 1 ? "立即体验" : "跳过";
        }

        public void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels)
        {
        }

        public void OnPageScrollStateChanged(int state)
        {
        }
        #endregion

        /// <summary>
        /// 取不到登录所需的数据：提示后退出
        /// </summary>
        private void ExitShowAlert(string message, string Title)
        {
            new AlertDialog.Builder(this)
                .SetTitle(Title)
                .SetMessage(message)
                .SetCancelable(false)
                .SetPositiveButton("确定", delegate
                {
                    Android.OS.Process.KillProcess(Android.OS.Process.MyPid());
                })
                .Show();
        }

        private string GetLocalInfo(string key)
        {
            return GetSharedPreferences(key, FileCreationMode.Private).GetString(key, "空值");
        }

        private void SaveLocalInfo(string key, string value)
        {
            ISharedPreferencesEditor editor = GetSharedPreferences(key, FileCreationMode.Private).Edit();
            editor.PutString(key, value);
            editor.Commit();
        }

        /// <summary>
        /// 程序未运行时点开通知：打开通知页面
        /// </summary>
        public class MySampleBroadcastReceiver : BroadcastReceiver
        {
            public override void OnReceive(Context context, Intent intent)
            {
                context.UnregisterReceiver(this);
                Intent msgIntent = new Intent(context, typeof(Message));
                msgIntent.PutExtra("cn.jpush.android.NOTIFICATION_CONTENT_TITLE", intent.GetStringExtra("cn.jpush.android.NOTIFICATION_CONTENT_TITLE"));
                msgIntent.PutExtra("cn.jpush.android.ALERT", intent.GetStringExtra("cn.jpush.android.ALERT"));
                msgIntent.SetFlags(ActivityFlags.NewTask | ActivityFlags.ClearTop);
                context.StartActivity(msgIntent);
            }
        }

        /// <summary>
        /// 收到定位指令（自定义消息 "GPS"，附加 {"学号": ...}）：定位本机，像位置上报一样写入 tb_Person.PositionReport
        /// </summary>
        public class My_GPS_SampleBroadcastReceiver : BroadcastReceiver, IBDLocationListener
        {
            private LocationClient mLocationClient;

            public override void OnReceive(Context context, Intent intent)
            {
                context.UnregisterReceiver(this);
                if (intent.GetStringExtra("message") != "GPS")
                {
                    return;
                }
                //只回应发给本机登录学生的指令
                JObject extras = JObject.Parse(intent.GetStringExtra("extras") ?? "{}");
                if (CurrentRole != "1" || (string)extras["学号"] != DoWebService.CurrentUser.Account)
                {
                    return;
                }
                if (context.PackageManager.CheckPermission(Android.Manifest.Permission.AccessFineLocation, context.PackageName) != Permission.Granted)
                {
                    return;
                }
                LocationClientOption option = new LocationClientOption();
                option.SetLocationMode(LocationClientOption.LocationMode.HightAccuracy);
                option.CoorType = "bd09ll";
                option.SetIsNeedAddress(true);
                option.OpenGps = true;
                option.SetIsNeedLocationDescribe(true);
                option.SetIsNeedLocationPoiList(true);
                mLocationClient = new LocationClient(context.ApplicationContext);
                mLocationClient.LocOption = option;
                mLocationClient.RegisterLocationListener(this);
                mLocationClient.Start();
            }

            public void OnConnectHotSpotMessage(string connectWifiMac, int hotSpotState)
            {
            }

            public void OnReceiveLocation(BDLocation location)
            {
                mLocationClient.Stop();
                //61 GPS定位，161 网络定位，66 离线定位；其余为定位失败
                if (location.LocType != 61 && location.LocType != 161 && location.LocType != 66)
                {
                    return;
                }
                StringBuilder sb = new StringBuilder();
                sb.Append("时间: ").Append(location.Time);
                sb.Append("\n代码: ").Append(location.LocType);
                sb.Append("\n纬度: ").Append(location.Latitude);
                sb.Append("\n经度: ").Append(location.Longitude);
                sb.Append("\n半径: ").Append(location.Radius);
                if (location.LocType == 61)
                {
                    sb.Append("\nspeed : ").Append(location.Speed);
                    sb.Append("\nsatellite : ").Append(location.SatelliteNumber);
                    sb.Append("\nheight : ").Append(location.Altitude);
                    sb.Append("\ndirection : ").Append(location.Direction);
                    sb.Append("\naddr : ").Append(location.AddrStr);
                    sb.Append("\n定位类型: GPS定位成功");
                }
                else if (location.LocType == 161)
                {
                    sb.Append("\n地址: ").Append(location.AddrStr);
                    sb.Append("\n运营商: ").Append(location.Operators);
                    sb.Append("\n定位类型: 网络定位成功");
                }
                else
                {
                    sb.Append("\ndescribe : 离线定位成功，离线定位结果也是有效的");
                }
                sb.Append("\n位置描述: ").Append(location.LocationDescribe);
                if (location.PoiList != null)
                {
                    sb.Append("\npoilist size = : ").Append(location.PoiList.Count);
                    foreach (Poi p in location.PoiList)
                    {
                        sb.Append("\npoi= : ").Append(p.Id + " " + p.Name + " " + p.Rank);
                    }
                }
                string Error;
                string strsql = string.Format(@"UPDATE  tb_Person
                                    SET    PositionReport = '{1}'
                                    WHERE   (isid = {0})", DoWebService.CurrentUser.isid, sb.ToString().Replace("'", "''"));
                DoWebService.ExecSqlCommandExt(DoWebService.CurrentUser, new string[] { strsql }, out Error);
            }
        }
    }
}
