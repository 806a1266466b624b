/*
 * Shows a screen that takes one device location fix on request, displays it and stores it as text
 * on the signed-in user's record. OnCreate binds the views, creates the location client with this
 * activity as its listener and sets its options. It also offers to open location settings when GPS
 * is off. A button press resets the display, shows a spinner and goes through the runtime
 * permission check, which starts the client directly or after the user grants access. The first
 * fix that arrives in OnReceiveLocation is formatted, shown, written to the database if its type
 * counts as a success, and then the client is stopped.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Com.Baidu.Location;

namespace APP_WebServers {

    [Activity(
        Label = "位置上报",
        Theme = "@style/AppTheme.NoActionBar")]

    public class PositionReport : Activity, IBDLocationListener {
        /// <summary>
        /// Filled by the out parameter of DoWebService.ExecSqlCommandExt and shown in the failure
        /// alert.
        /// </summary>
        private string Error;
        /// <summary>
        /// Batch of SQL statements passed as an array to ExecSqlCommandExt; it is cleared before
        /// each report so only the current UPDATE is sent.
        /// </summary>
        private List<string> L = new List<string>();
        private string strsql;
        /// <summary>
        /// Created once in OnCreate, started through the permission path on each button press, and
        /// stopped after every received fix.
        /// </summary>
        private LocationClient mLocationClient = null;
        private Button btnPositionReport;
        private ProgressBar pbWait;
        private TextView tvContent;
        private TextView tvDate;
        private TextView tvLabel;

        /// <summary>
        /// Wires the views and the location client; no location is requested here, only when the
        /// button is pressed.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState) {
            base.OnCreate(savedInstanceState);
            // Create your application here
            SetContentView(Resource.Layout.positionreport);

            tvLabel = FindViewById<TextView>(Resource.Id.tvLabel);
            tvLabel.Text = "位置上报";

            tvDate = FindViewById<TextView>(Resource.Id.tvDate);
            tvContent = FindViewById<TextView>(Resource.Id.tvContent);
            btnPositionReport = FindViewById<Button>(Resource.Id.btnStep1);
            btnPositionReport.Click += BtnPositionReport_Click;
            pbWait = FindViewById<ProgressBar>(Resource.Id.pbWait);
            //定位服务，获取精准的定位信息
            //Xamarin With Android开发环境下，百度鹰眼轨迹获取实时定位
            mLocationClient = new LocationClient(ApplicationContext);
            // Registering this activity routes every fix to OnReceiveLocation.
            mLocationClient.RegisterLocationListener(this);
            // Only applies options and does not start the client; the GPS provider check that
            // follows shows the settings prompt when GPS is disabled.
            StartLocationService();

            //判断GPS是否正常启动

            if (!((global::Android.Locations.LocationManager)GetSystemService(Context.LocationService)).IsProviderEnabled(global::Android.Locations.LocationManager.GpsProvider)) {
                //弹框提示用户打开
                ConnectionShowAlert(string.Format("开启位置服务，获取精准定位"), "提  示");
            }
        }


        #region 提示窗口

        /// <summary>
        /// 当位置服务未开启时，进行相应的提示
        /// </summary>
        public void ConnectionShowAlert(string message, string Title) {
            // Builds a two-button dialog from custom_dialog: the confirm button opens the system
            // location settings, and cancel shows a toast explaining why location is needed.
            global::Android.Views.View view = LayoutInflater.Inflate(Resource.Layout.custom_dialog, null);
            global::Android.App.AlertDialog alertDialog = new global::Android.App.AlertDialog.Builder(this).Create();
            TextView txt_msg = (TextView)view.FindViewById(Resource.Id.txt_msg);
            TextView txt_title = (TextView)view.FindViewById(Resource.Id.txt_title);
            Button ok = (Button)view.FindViewById(Resource.Id.btn_ok);
            ok.Text = "去开启";
            Button cancel = (Button)view.FindViewById(Resource.Id.btn_cancel);
            cancel.Text = "取消";
            txt_title.Text = Title;
            txt_msg.Text = message;
            ok.Click += (a, b) => {
                //进入系统设置界面。
                Intent intent = new Intent(Android.Provider.Settings.ActionLocationSourceSettings);
                // Request code 0 is passed to the settings screen; the dialog is closed once the
                // screen is launched.
                StartActivityForResult(intent, 0);
                alertDialog.Dismiss();
            };

            cancel.Click += (a, b) => {
                Toast.MakeText(this, string.Format("此功能需要开启位置服务，获取精准定位。"), ToastLength.Long).Show();
                alertDialog.Dismiss();
            };
            alertDialog.SetView(view);
            // Posted to the UI thread; clearing the window background after Show leaves only the
            // inflated layout visible, and dim 0.4 darkens the screen behind it.
            RunOnUiThread(() => {
                alertDialog.Show();
                alertDialog.Window.SetBackgroundDrawable(null);
                alertDialog.Window.SetDimAmount(0.4f);
            });
        }

        #endregion 提示窗口

        #region 启动定位服务

        /// <summary>
        /// Sets high-accuracy mode, bd09ll coordinates, GPS use, address, description and POI
        /// results, then assigns the option object to the client so it applies on the next Start.
        /// </summary>
        private void StartLocationService() {
            LocationClientOption option = new LocationClientOption();
            option.SetLocationMode(LocationClientOption.LocationMode.HightAccuracy);//可选，默认高精度，设置定位模式，高精度，低功耗，仅设备
            option.CoorType = "bd09ll";//可选，默认gcj02，设置返回的定位结果坐标系
            int span = 1000;
            // A 1000 ms span asks for a fix every second, but OnReceiveLocation stops the client
            // after the first result, so each press yields one report.
            option.ScanSpan = span;//可选，默认0，即仅定位一次，设置发起定位请求的间隔需要大于等于1000ms才是有效的
            option.SetIsNeedAddress(true);//可选，设置是否需要地址信息，默认不需要
            option.OpenGps = true;//可选，默认false,设置是否使用gps
            option.LocationNotify = true;//可选，默认false，设置是否当GPS有效时按照1S/1次频率输出GPS结果
            option.SetIsNeedLocationDescribe(true);//可选，默认false，设置是否需要位置语义化结果，可以在BDLocation.getLocationDescribe里得到，结果类似于“在北京天安门附近”
            option.SetIsNeedLocationPoiList(true);//可选，默认false，设置是否需要POI结果，可以在BDLocation.getPoiList里得到
            option.SetIgnoreKillProcess(true);//可选，默认true，定位SDK内部是一个SERVICE，并放到了独立进程，设置是否在stop的时候杀死这个进程，默认不杀死
            option.SetIgnoreCacheException(false);//可选，默认false，设置是否收集CRASH信息，默认收集
            option.EnableSimulateGps = false;//可选，默认false，设置是否需要过滤GPS仿真结果，默认需要
            mLocationClient.LocOption = option;
        }
        #endregion 启动定位服务

        #region 按下“获取位置”按钮
        /// <summary>
        /// Clears the previous result and shows the spinner before the permission check; the
        /// spinner stays visible until a fix arrives or permission is refused.
        /// </summary>
        private void BtnPositionReport_Click(object sender, EventArgs e) {
            tvDate.Text = "定位时间:";
            tvContent.Text = "";
            pbWait.Visibility = ViewStates.Visible;
            CheckAppPermissions();
        }

        #endregion 按下“获取位置”按钮


        #region 判断Android 在6.0及以上版本中是否拥有相关权限
        /// <summary>
        /// Below API level 23 permissions are granted at install, so the client starts at once;
        /// otherwise both coarse and fine location must already be granted, or a request is made.
        /// </summary>
        private void CheckAppPermissions() {
            //判断Android 在6.0及以上版本中是否拥有相关权限
            int versionCode = (int)global::Android.OS.Build.VERSION.SdkInt;    //当前的系统版本
            if (versionCode < 23) {
                //  小于23，启动定位服务
                /*针对于Android6.0 动态权限的处理*/

                mLocationClient.Start();

            } else {
                //检测权限 

                if (PackageManager.CheckPermission(global::Android.Manifest.Permission.AccessCoarseLocation, PackageName) != Permission.Granted
                    || PackageManager.CheckPermission(global::Android.Manifest.Permission.AccessFineLocation, PackageName) != Permission.Granted
                    ) {
                    // 不具备权限，请求权限;  调用OnRequestPermissionsResult方法，根据响应情况判断用户是否授权
                    string[] permissions = new string[] {
                            global::Android.Manifest.Permission.AccessCoarseLocation,
                            global::Android.Manifest.Permission.AccessFineLocation
                            };
                    // Request code 1 must match the check in OnRequestPermissionsResult, and
                    // returning here defers Start to that callback.
                    RequestPermissions(permissions, 1);       //调用OnRequestPermissionsResult方法，根据响应情况判断用户是否授权
                    return;
                } else {
                    //获取授权成功，启动定位服务
                    mLocationClient.Start();
                }
            }
        }

        /// <summary>
        /// Starts the client only when both requested permissions were granted, in the order they
        /// were requested; any other outcome hides the spinner and asks the user to retry.
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults) {
            // Results carrying another request code, or a different permission count, skip
            // straight to the base call.
            if (requestCode == 1 && permissions.Length == 2) {
                if (grantResults.Length >= 1 && grantResults[0] == Permission.Granted && grantResults[1] == Permission.Granted) {
                    //获取授权成功，启动定位服务  
                    mLocationClient.Start();
                } else {
                    /*授权失败显示提示信息，并提供刷新页面功能*/
                    pbWait.Visibility = ViewStates.Invisible;
                    // No location will arrive in this case, so the spinner is hidden here rather
                    // than in OnReceiveLocation.
                    Toast.MakeText(this, string.Format("需要定位的权限，请重试并允许授权。"), ToastLength.Long).Show();
                }
            }
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }
        #endregion 判断Android 在6.0及以上版本中是否拥有相关权限

        #region 百度定位结果

        /// <summary>
        /// Required by IBDLocationListener; hotspot messages are ignored.
        /// </summary>
        public void OnConnectHotSpotMessage(string connectWifiMac, int hotSpotState) {
        }

        /// <summary>
        /// 接收位置信息
        /// </summary>
        public void OnReceiveLocation(BDLocation location) {
            //获取精准的位置信息
            StringBuilder sb = new StringBuilder();
            // Builds the report text: time, type code, latitude, longitude and radius always;
            // extra lines depend on the type code; description and POIs are appended last.
            sb.Append("时间: ");
            sb.Append(location.Time);
            sb.Append("\n代码: ");
            // 第i秒t的定位结果
            sb.Append(location.LocType);// 定位类型
            sb.Append("\n纬度: ");
            sb.Append(location.Latitude);// 获取纬度信息
            sb.Append("\n经度: ");
            sb.Append(location.Longitude);// 获取经度信息
            sb.Append("\n半径: ");
            sb.Append(location.Radius);// 获取定位精准度
            // Per the code's own comments, 61 is GPS, 161 network, 66 offline; 167, 63 and 62 are
            // failures. Any other code adds no type-specific lines.
            if (location.LocType == 61) {
                // GPS定位
                sb.Append("\nspeed : ");
                sb.Append(location.Speed);// 单位：公里每小时
                sb.Append("\nsatellite : ");
                sb.Append(location.SatelliteNumber);// 获取卫星数
                sb.Append("\nheight : ");
                sb.Append(location.Altitude);// 获取海拔高度信息，单位米
                sb.Append("\ndirection : ");
                sb.Append(location.Direction);// 获取方向信息，单位度
                sb.Append("\naddr : ");
                sb.Append(location.AddrStr);// 获取地址信息
                sb.Append("\n定位类型: ");
                sb.Append("GPS定位成功");
            } else if (location.LocType == 161) {
                // 网络定位结果
                sb.Append("\n地址: ");
                sb.Append(location.AddrStr);// 获取地址信息
                sb.Append("\n运营商: ");
                sb.Append(location.Operators);// 获取运营商信息
                sb.Append("\n定位类型: ");
                sb.Append("网络定位成功");
            } else if (location.LocType == 66) // 离线定位结果
              {
                sb.Append("\ndescribe : ");
                sb.Append("离线定位成功，离线定位结果也是有效的");
            } else if (location.LocType == 167) // 服务端网络定位失败
              {
                sb.Append("\ndescribe : ");
                sb.Append("服务端网络定位失败，可以反馈IMEI号和大体定位时间到loc-bugs@baidu.com，会有人追查原因");
            } else if (location.LocType == 63) // 网络不同导致定位失败，请检查网络是否通畅
              {
                sb.Append("\ndescribe : ");
                sb.Append("网络不同导致定位失败，请检查网络是否通畅");
            } else if (location.LocType == 62) // 无法获取有效定位依据导致定位失败，一般是由于手机的原因，处于飞行模式下一般会造成这种结果，可以试着重启手机
              {
                sb.Append("\ndescribe : ");
                sb.Append("无法获取有效定位依据导致定位失败，一般是由于手机的原因，处于飞行模式下一般会造成这种结果，可以试着重启手机");
            }
            sb.Append("\n位置描述: ");
            sb.Append(location.LocationDescribe);// 位置语义化信息
            IList<Poi> list = location.PoiList;// POI数据
            // When there is no POI list, the POI section is left out.
            if (list != null) {
                sb.Append("\npoilist size = : ");
                sb.Append(list.Count.ToString());
                foreach (Poi p in list) {
                    sb.Append("\npoi= : ");
                    sb.Append(p.Id + " " + p.Name + " " + p.Rank);
                }
            }
            // The callback may run off the UI thread, so the view updates are posted; the spinner
            // is hidden for success and failure alike.
            RunOnUiThread(() => {
                tvDate.Text = "定位时间:" + location.Time;
                tvContent.Text = sb.ToString();
                pbWait.Visibility = ViewStates.Invisible;


            });
           
            // Only GPS, network and offline fixes are stored; every other type just shows a
            // failure toast.
            if (location.LocType == 61 || location.LocType == 66 || location.LocType == 161) {
                L.Clear();
                // Placeholder {0} is the user's isid in the WHERE clause and {1} the report text;
                // single quotes are doubled so the text stays one string literal, for example it's
                // becomes it''s.
                strsql = string.Format(@"UPDATE  tb_Person
                                    SET    PositionReport = '{1}'
                                    WHERE   (isid = {0})"
                            , DoWebService.CurrentUser.isid
                            , sb.ToString().Replace("'", "''"));
                L.Add(strsql);
                // A -1 return is treated as failure.
                if (DoWebService.ExecSqlCommandExt(DoWebService.CurrentUser, L.ToArray(), out Error) == -1) {//公共方法库中的方法
                    // Stopped here because the return below skips the Stop at the end.
                    mLocationClient.Stop();                                                                 //停止定位服务
                    // The alert names the account and shows the error text.
                    ShowAlert(string.Format("保存{0}的位置信息失败！: {1}", DoWebService.CurrentUser.AccountName, Error), "提示");
                    return;
                }
                Toast.MakeText(this, "当前位置上报成功", ToastLength.Long).Show();
            } else {
                Toast.MakeText(this, "位置上报失败，请确认位置服务(GPS)已经打开。", ToastLength.Long).Show();
            }
            // Reached after a successful save or a non-stored type, ending the fix stream until
            // the next button press.
            mLocationClient.Stop();                                                                 //停止定位服务
        }
        #endregion 百度定位结果

        #region 显示消息提示
        /// <summary>
        /// 显示消息提示
        /// </summary>
        public void ShowAlert(string message, string Title) {
            // Same dialog layout as ConnectionShowAlert, but with a single button that only closes
            // it.
            global::Android.Views.View view =
            LayoutInflater.Inflate(Resource.Layout.custom_dialog, null);
            global::Android.App.AlertDialog alertDialog =
                new global::Android.App.AlertDialog.Builder(this).Create();
            TextView txt_msg = view.FindViewById<TextView>(Resource.Id.txt_msg);
            TextView txt_title = view.FindViewById<TextView>(Resource.Id.txt_title);
            Button ok = view.FindViewById<Button>(Resource.Id.btn_ok);
            Button cancel = view.FindViewById<Button>(Resource.Id.btn_cancel);
            txt_title.Text = Title;
            txt_msg.Text = message;
            ok.Click += (a, b) => {
                alertDialog.Dismiss();
            };
            // Hiding the cancel button leaves one dismiss action.
            cancel.Visibility = ViewStates.Gone;
            alertDialog.SetView(view);

            RunOnUiThread(() => {
                alertDialog.Show();
                alertDialog.Window.SetBackgroundDrawable(null);
                alertDialog.Window.SetDimAmount(0.4f);
            });

        }
        #endregion 显示消息提示

        protected override void OnDestroy() {
            base.OnDestroy();
        }
    }
}
