/*
 * Shows a phone list for the current user's department: OnCreate builds a SQL query, fetches rows
 * through DoWebService and binds them to a list. The query escapes quotes and adds a class teacher
 * row when the user has a Classes_ID. Tapping a row asks for confirmation, stores its number in
 * CurrentCallTel and goes through CheckAppPermissions. Where the call permission must first be
 * requested, the call is placed later in OnRequestPermissionsResult, which reads the same stored
 * number.
 */
using System;
using System.Data;
using System.Collections.Generic;

using Android.App;
using Android.OS;
using Android.Widget;
using Android.Util;
using Android.Graphics;
using Android.Content;
using Android.Webkit;
using Android.Views;
using Android.Graphics.Drawables;

namespace APP_WebServers
{
    [Activity(Label = "部门电话", Theme = "@style/AppTheme.NoActionBar")]
    public class DepartmentOfThePhone : Activity
    {
        private string Error, strsql;

        private ListView lvDepartmentOfThePhone_T;
        /// <summary>
        /// Holds the fetched rows, so that a list position from a click indexes the same row the
        /// adapter shows.
        /// </summary>
        private DataTable DT_DepartmentOfThePhone;
        private TextView tvLabel;

        /// <summary>
        /// Set by the confirm button before the permission check, because the permission callback
        /// has no other way to know which number was chosen.
        /// </summary>
        private Android.Net.Uri CurrentCallTel;

        private DataSet DS;

        private List<string> Records = new List<string>();

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Create your application here
            SetContentView(Resource.Layout.DepartmentOfThePhone);
            //获取界面组件
            tvLabel = (TextView)FindViewById<TextView>(Resource.Id.tvLabel);
            tvLabel.Text = "部门电话";
            lvDepartmentOfThePhone_T = FindViewById<ListView>(Resource.Id.lvDepartmentOfThePhone_T);
            lvDepartmentOfThePhone_T.ItemClick += LvDepartmentOfThePhone_T_ItemClick;
            if (String.IsNullOrEmpty(DoWebService.CurrentUser.Classes_ID) == true)
            {
                // Without a class, only parameter rows for the user's department are listed.
                strsql = String.Format(@"SELECT   Sort, Name, Value, Value1
                                        FROM      Parameters
                                        WHERE   (IsDelete = 0) AND (Status = 1) AND (cDepCode = '{0}') AND (ID = 63)
                                        ORDER BY Sort", SqlText(DoWebService.CurrentUser.cDepCode));
            }
            else
            {
                // The second SELECT gives the teacher row Sort -1, so ORDER BY Sort puts it ahead
                // of rows with larger Sort values. UNION takes its column names from the first
                // SELECT, so the teacher's Tel is read as "Value" and the label as "Name", like
                // any other row.
                strsql = String.Format(@"SELECT   Sort, Name, Value, Value1
                                        FROM      Parameters
                                        WHERE   (IsDelete = 0) AND (Status = 1) AND (cDepCode = '{0}') AND (ID = 63)
                                        UNION
                                        SELECT   -1 AS Sort, '班主任' AS MyUser, tb_MyUser.Tel, tb_MyUser.UserName
                                        FROM      Classes INNER JOIN
                                                        tb_MyUser ON Classes.MyUser_ID = tb_MyUser.isid
                                        WHERE   (Classes.ID = '{1}')
                                        ORDER BY Sort", SqlText(DoWebService.CurrentUser.cDepCode), SqlText(DoWebService.CurrentUser.Classes_ID));
            }
            DS = DoWebService.GetSqlDataSet(DoWebService.CurrentUser, strsql, out Error);
            // Any text other than this exact success message is treated as an error and shown, and
            // the list is left without an adapter.
            if (Error != "没有错误!")
            {
                ShowAlert(String.Format("{0}", Error), "提示");
                return;
            }
            // With no rows, the table field stays unset and no adapter is attached, so no item
            // clicks can occur.
            if (DS.Tables[0].Rows.Count == 0)
            {
                return;
            }
            DT_DepartmentOfThePhone = DS.Tables[0];
            Adapter_DepartmentOfThePhone adpapterDepartmentOfThePhoneTemp = new Adapter_DepartmentOfThePhone(this, DT_DepartmentOfThePhone);//创建适配器对象
            lvDepartmentOfThePhone_T.Adapter = adpapterDepartmentOfThePhoneTemp;//设置适配器
        }

        /// <summary>
        /// Doubles each single quote so a value stays inside its SQL string literal; for example
        /// a'b becomes a''b.
        /// </summary>
        private static string SqlText(object value)
        {
            return Convert.ToString(value).Replace("'", "''");
        }

        public void ShowAlert(string message, string Title)
        {
            // Uses the custom layout in place of the dialog's default content; only the OK button
            // is kept, and it closes the dialog.
            View v = LayoutInflater.Inflate(Resource.Layout.CustomMessageBox, null); //引入布局CustomMessageBox
            Android.App.AlertDialog alertDialog = new Android.App.AlertDialog.Builder(this).Create(); //创建对话框
            TextView txtMessage = (TextView)v.FindViewById(Resource.Id.txtMessage);
            TextView txtTitle = (TextView)v.FindViewById(Resource.Id.txtTitle);
            Button btnOkay = (Button)v.FindViewById(Resource.Id.btnOkay);
            Button btnCancel = (Button)v.FindViewById(Resource.Id.btnCancel);
            txtTitle.Text = Title;
            txtMessage.Text = message;
            btnOkay.Click += delegate
            {
                alertDialog.Dismiss();
            };
            btnCancel.Visibility = ViewStates.Gone;
            alertDialog.SetView(v); //将布局装载入对话框
            // Showing is posted to the UI thread so the method can be called from any thread; the
            // window tweaks come after Show, once the window is in use.
            this.RunOnUiThread(() =>
            {
                alertDialog.Show(); //显示对话框
                alertDialog.Window.SetBackgroundDrawable(null);
                alertDialog.Window.SetDimAmount(0.4f);
            });
        }

        private void LvDepartmentOfThePhone_T_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            AlertDialog.Builder builder;
            builder = new AlertDialog.Builder(this);
            // The message shows the Name and Value columns of the tapped row, the same columns
            // used for the number below.
            builder.SetMessage(String.Format("打电话给{0}:{1}?", DT_DepartmentOfThePhone.Rows[e.Position]["Name"].ToString(), DT_DepartmentOfThePhone.Rows[e.Position]["Value"].ToString()));
            builder.SetNeutralButton("放弃", delegate
            {
            });
            builder.SetNegativeButton("打电话", delegate
            {
                // Only the neutral button is a no-op; this one stores the number and hands off to
                // the permission check with request code 1.
                CurrentCallTel = Android.Net.Uri.Parse("tel:" + DT_DepartmentOfThePhone.Rows[e.Position]["Value"].ToString());
                CheckAppPermissions(1);
            });
            builder.Show();
        }

        /// <summary>
        /// 动态权限处理
        /// </summary>
        /// <param name="requestCode"></param>
        private void CheckAppPermissions(int requestCode)
        {
            // Only request code 1 is handled; any other code does nothing.
            if (requestCode == 1)
            {
                // Before API 23, permissions are granted at install time, so the call starts at
                // once without a runtime check.
                if ((int)Android.OS.Build.VERSION.SdkInt < 23)
                {
                    //说明6.0以下
                    Android.Content.Intent PhoneIntent = new Android.Content.Intent("android.intent.action.CALL");
                    PhoneIntent.SetData(CurrentCallTel);
                    StartActivity(PhoneIntent);
                    return;
                }
                //检查权限
                if (this.PackageManager.CheckPermission(Android.Manifest.Permission.CallPhone, PackageName) != Android.Content.PM.Permission.Granted)
                {
                    //没有打电话权限,需要请求权限
                    string[] PermissionsLocation = {
                                Android.Manifest.Permission.CallPhone
                            };
                    // The call is not placed here; it waits for the user's answer in
                    // OnRequestPermissionsResult.
                    RequestPermissions(PermissionsLocation, requestCode);
                }
                else
                {
                    Android.Content.Intent PhoneIntent = new Android.Content.Intent("android.intent.action.CALL");
                    PhoneIntent.SetData(CurrentCallTel);
                    StartActivity(PhoneIntent);
                }
            }
        }
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [Android.Runtime.GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            if (requestCode == 1)
            {
                // Matches the single-permission request made above; a result with any other
                // permission count is ignored.
                if (permissions.Length == 1)
                {
                    // Places the call only when the first result is a grant; a denial or an empty
                    // result shows a toast asking the user to retry.
                    if (grantResults.Length >= 1 && grantResults[0] == Android.Content.PM.Permission.Granted)
                    {
                        Android.Content.Intent PhoneIntent = new Android.Content.Intent("android.intent.action.CALL");
                        PhoneIntent.SetData(CurrentCallTel);
                        StartActivity(PhoneIntent);
                    }
                    else
                    {
                        Toast.MakeText(this, String.Format("需要打电话权限，请重试并允许授权。"), ToastLength.Long).Show();
                    }
                }
            }
            // The base call runs for every request code, handled or not.
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }
        protected override void OnDestroy()
        {
            // Nothing is released here; it only passes through to the base class.
            base.OnDestroy();
        }
    }
}
