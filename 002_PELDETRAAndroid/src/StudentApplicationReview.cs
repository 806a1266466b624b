/*
 * Lists pending student attendance applications for the signed-in reviewer, lets the reviewer
 * approve or reject one through a reusable custom dialog, and lets them phone a student with a
 * long press. BtnRefresh_Click loads the data by sending a SQL batch through DoWebService and
 * binding the first returned table to Adapter_StudentApplicationReview. OnCreate wires the
 * handlers and then runs that load once. A tap stores the row position and ID in fields that the
 * two dialog buttons read later, so a tap has to come before any button press. Calling stores the
 * number in CurrentCallTel, and the permission callback reads it from there.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Data;
using Android.App;
using Android.Widget;
using Android.OS;
using Android.Content;
using Android.Views;
using Android.Webkit;
using DSoft.Datatypes;
using DSoft.Datatypes.Grid;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using Android.Runtime;
using Android.Graphics.Drawables;
using Android.Graphics;


namespace APP_WebServers
{
    [Activity(Label = "学生申请审核",Theme = "@style/AppTheme.NoActionBar")]
    public class StudentApplicationReview : Activity
    {
        /// <summary>
        /// Filled by each DoWebService call and then shown to the user or compared with the
        /// service's no-error message.
        /// </summary>
        String Error;
        String strsql;
        String str;
        ListView lvStudentApplicationReview_T;

        /// <summary>
        /// Rows of this table back the list adapter, and every handler indexes them by list
        /// position.
        /// </summary>
        DataTable DT_StudentApplicationReview;
        View HeaderView_StudentApplicationReview;
        View FooterView_StudentApplicationReview;
        Button btnRefresh;
        TextView tvLabel;

        Adapter_StudentApplicationReview adapter;
        View content;
        private AlertDialog alertDialog;
        private TextView textView;
        private TextView alertTitle;
        private Button Dialog_button1;
        private Button Dialog_button2;
        /// <summary>
        /// The position and ID of the last tapped row; the agree and disagree handlers act on these
        /// values.
        /// </summary>
        int index;
        string ID;
        /// <summary>
        /// Kept in a field because OnRequestPermissionsResult receives no phone number and must
        /// place the call from this value.
        /// </summary>
        Android.Net.Uri CurrentCallTel;

        DataSet Ds;
        /// <summary>
        /// A reused batch of SQL statements, cleared before each command so only one UPDATE is
        /// sent.
        /// </summary>
        List<string> L = new List<string>();
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Create your application here
            SetContentView(Resource.Layout.StudentApplicationReview);
            tvLabel = FindViewById<TextView>(Resource.Id.textView);
            tvLabel.Text = "学生申请审核";
            btnRefresh = FindViewById<Button>(Resource.Id.btnRefresh);
            btnRefresh.Click += BtnRefresh_Click;
            lvStudentApplicationReview_T = FindViewById<ListView>(Resource.Id.lvStudentApplicationReview_T);

            lvStudentApplicationReview_T.ItemClick += lvStudentApplicationReview_T_Click;
            lvStudentApplicationReview_T.ItemLongClick += LvStudentApplicationReview_T_ItemLongClick;

            // Inflated once and reused for every review; each tap only rewrites its texts before
            // showing it.
            content = LayoutInflater.Inflate(Resource.Layout.dialog, null);
            alertDialog = new AlertDialog.Builder(this).Create();
            textView = (TextView)content.FindViewById(Resource.Id.textView1);
            alertTitle = (TextView)content.FindViewById(Resource.Id.alertTitle);
            Dialog_button1 = (Button)content.FindViewById(Resource.Id.dialog_button1);
            Dialog_button2 = (Button)content.FindViewById(Resource.Id.dialog_button2);

            Dialog_button1.Click += (a, b) =>
            {
                // Status 1 marks the application as agreed. Single quotes in the account name are
                // doubled so the name stays inside its SQL string literal.
                strsql = $@"UPDATE  AttendClassStatus
                                        SET         AuditingStatus = 1, AuditingStatusName = '同意', AuditingPerson = '{DoWebService.CurrentUser.AccountName?.Replace("'", "''")}'
                                        WHERE   (ID = {ID})";
                L.Clear();
                L.Add(strsql);
                // A return value of -1 means the update failed, and the row stays in the list.
                if (DoWebService.ExecSqlCommandExt(DoWebService.CurrentUser, L.ToArray(), out Error) == -1)
                {

                    ShowAlert($"审核{DT_StudentApplicationReview.Rows[index]["StudentName"].ToString()}{DT_StudentApplicationReview.Rows[index]["lessonDate"].ToString()}的考勤记录失败！", "提示");
                    return;
                }
                else
                {
                    // Delete followed by AcceptChanges removes the row from Rows, so later rows
                    // shift up one place. For example, removing position 2 of 5 makes the old
                    // position 3 the new position 2. The adapter is then notified so the list
                    // matches.
                    DT_StudentApplicationReview.Rows[index].Delete();
                    DT_StudentApplicationReview.AcceptChanges();
                    adapter.NotifyDataSetChanged();
                    Toast.MakeText(this, $"审核完成！", ToastLength.Short).Show();
                    alertDialog.Dismiss();
                }
            };
            Dialog_button2.Click += (a, b) =>
            {
                // Same flow as the agree button, but status 2 marks the application as not agreed.
                strsql = $@"UPDATE  AttendClassStatus
                                        SET         AuditingStatus = 2, AuditingStatusName = '不同意', AuditingPerson = '{DoWebService.CurrentUser.AccountName?.Replace("'", "''")}'
                                        WHERE   (ID = {ID})";
                L.Clear();
                L.Add(strsql);

                if (DoWebService.ExecSqlCommandExt(DoWebService.CurrentUser, L.ToArray(), out Error) == -1)
                {

                    ShowAlert($"审核{DT_StudentApplicationReview.Rows[index]["StudentName"].ToString()}{DT_StudentApplicationReview.Rows[index]["lessonDate"].ToString()}的考勤记录失败！", "提示");
                    return;
                }
                else
                {
                    DT_StudentApplicationReview.Rows[index].Delete();
                    DT_StudentApplicationReview.AcceptChanges();
                    adapter.NotifyDataSetChanged();
                    Toast.MakeText(this, $"审核完成！", ToastLength.Short).Show();
                    alertDialog.Dismiss();
                }

            };

            // Loads the list for the first time once all handlers are wired.
            BtnRefresh_Click(null, null);
        }


        void BtnRefresh_Click(object sender, EventArgs e)
        {
            // Selects type 1 records whose lesson date is today or later, and type 2 records of
            // any date. Today is formatted by the current culture's short date pattern. The clause
            // is reused twice in the batch so the temp table and the cursor cover the same
            // records.
            str = $@" WHERE (((AttendClassStatus.StudentsConductType = 1) AND (AttendClassStatus.lessonDate >=  '{DateTime.Now.ToShortDateString()}')) OR (AttendClassStatus.StudentsConductType = 2))";
            str += $@" AND (AttendClassStatus.DataSetID = '{DoWebService.CurrentUser.DataSetID?.ToString().Replace("'", "''")}')";
            // Status 0 means not yet reviewed; reviewed rows fall out of the list on the next
            // refresh.
            str += $@" AND (AttendClassStatus.AuditingStatus = 0)";
            str += $@" AND (AttendClassStatus.MyUser_isid = {DoWebService.CurrentUser.isid})";



            // Distinct rows are copied into a temp table. A cursor then walks each ID and section
            // pair from the left join and appends the section name plus a comma to Section_Names.
            // For example, an ID starting with an empty string and having sections A and B ends as
            // "A, B, ". The final SELECT returns the result as the first table, and the temp table
            // is dropped.
            strsql = $@"SELECT DISTINCT 
                                                    AttendClassStatus.ID, AttendClassStatus.StudentName, AttendClassStatus.StudentCode, 
                                                    AttendClassStatus.QualityTypeMaintenance_Name, AttendClassStatus.StudentsConductType, 
                                                    AttendClassStatus.StudentsConductType_Name, AttendClassStatus.QualityTypeMaintenances_Levels, 
                                                    AttendClassStatus.lessonDate, AttendClassStatus.Cause, ISNULL(AttendClassStatus.Section_Names, '') 
                                                    AS Section_Names, tb_Person.Photo, tb_Person.HeadPortrait_Photo, tb_Person.ID_Photo, tb_Person.Tel, AttendClassStatus.TotalScore
                                    INTO        [#review_table]
                                    FROM      AttendClassStatus INNER JOIN
                                                    tb_Person ON AttendClassStatus.Student_isid = tb_Person.isid LEFT OUTER JOIN
                                                    AttendClassStatuss ON AttendClassStatus.ID = AttendClassStatuss.ID
                                    {str}
                                    ORDER BY AttendClassStatus.lessonDate

                                    DECLARE @ID bigint,@Section_Name nvarchar(50)
                                    Declare review_cursor  CURSOR
  						                                    FOR
                                    SELECT  AttendClassStatus.ID, AttendClassStatuss.Section_Name
                                    FROM      AttendClassStatus LEFT OUTER JOIN
                                                    AttendClassStatuss ON AttendClassStatus.ID = AttendClassStatuss.ID
                                    {str}
                                    ORDER BY AttendClassStatus.lessonDate
                                    open review_cursor
                                    FETCH NEXT FROM review_cursor INTO @ID,@Section_Name 
                                    --通过判断@@FETCH_STATUS进行循环
                                    WHILE @@FETCH_STATUS=0 
                                    BEGIN
                                        if(@Section_Name is not null)
	                                    begin
		                                    UPDATE  #review_table
		                                    SET         Section_Names = Section_Names+ @Section_Name+', '
		                                    WHERE   (ID = @ID)
	                                    end
	                                      --取得下一行数据
	                                    FETCH NEXT FROM review_cursor INTO @ID,@Section_Name 
                                    END
                                    --关闭游标
                                    CLOSE review_cursor
                                    --释放游标
                                    DEALLOCATE review_cursor
                                    select * from #review_table
                                    drop table #review_table";

            Ds = DoWebService.GetSqlDataSet(DoWebService.CurrentUser, strsql, out Error);

            // Success is detected only by an exact match with the service's no-error text. Any
            // other text is shown, and the current list and adapter are left as they were.
            if (Error != "没有错误!")
            {
                ShowAlert($@"{Error}", "提示");
                return;
            }
            DT_StudentApplicationReview = Ds.Tables[0];
            // Each refresh builds a new adapter; the dialog handlers notify whichever adapter is
            // stored here.
            adapter = new Adapter_StudentApplicationReview(this, DT_StudentApplicationReview);
            lvStudentApplicationReview_T.Adapter = adapter;

            // An empty result is still bound, which clears the list, and a toast explains why.
            if (DT_StudentApplicationReview.Rows.Count == 0)
            {
                Toast.MakeText(this, $@"没有学生提交申请", ToastLength.Long).Show();
                return;
            }

        }

        void LvStudentApplicationReview_T_ItemLongClick(object sender, AdapterView.ItemLongClickEventArgs e)
        {
            // The list position indexes the table directly, so rows and list items must stay in
            // the same order.
            string Tel = DT_StudentApplicationReview.Rows[e.Position]["Tel"].ToString();
            string studentName = DT_StudentApplicationReview.Rows[e.Position]["StudentName"].ToString();
            // Only a trimmed number of exactly 11 characters is accepted; anything else counts as
            // no number.
            if (Tel.Trim().Length != 11)
            {
                Toast.MakeText(this, $@"没有电话号码", ToastLength.Short).Show();
                return;
            }
            AlertDialog.Builder builder = new AlertDialog.Builder(this);
            builder.SetMessage($@"打电话给{studentName}:{Tel}?").
              SetNeutralButton("放弃", delegate
              {
                  return;
              }).
                SetPositiveButton("打电话", delegate
                {
                    CurrentCallTel = Android.Net.Uri.Parse("tel:" + Tel.Trim());
                    // Request code 1 is the only code that CheckAppPermissions and
                    // OnRequestPermissionsResult handle.
                    CheckAppPermissions(1);

                }).Show();

        }
        //权限服务检测
        void CheckAppPermissions(int requestCode)
        {
            if (requestCode == 1)
            {
                // Below API 23, permissions are granted at install time, so the call starts
                // straight away.
                if ((int)Build.VERSION.SdkInt < 23)
                {
                    Intent intent = new Intent(Intent.ActionCall);
                    intent.SetData(CurrentCallTel);
                    StartActivity(intent);
                }
                else
                {
                    if (PackageManager.CheckPermission(Android.Manifest.Permission.CallPhone, PackageName) != Android.Content.PM.Permission.Granted)
                    {

                        string[] PermissionsLocation = { Android.Manifest.Permission.CallPhone };
                        // The request runs asynchronously. The call is placed later in
                        // OnRequestPermissionsResult if the user grants it.
                        RequestPermissions(PermissionsLocation, requestCode);
                    }
                    else
                    {
                        Intent intent = new Intent(Intent.ActionCall);
                        intent.SetData(CurrentCallTel);
                        StartActivity(intent);
                    }
                }
            }
        }
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {


            // Only a single-permission request with code 1 is handled here; other results go
            // straight to the base class.
            if (requestCode == 1 && permissions.Length == 1)
            {
                // An empty result array, as happens when the request is interrupted, is treated as
                // a denial.
                if (grantResults.Length < 1 || grantResults[0] != Android.Content.PM.Permission.Granted)
                {
                    Toast.MakeText(this, $@"需要打电话权限，请重试并允许授权。", ToastLength.Long).Show();
                }
                else
                {
                    Intent intent = new Intent(Intent.ActionCall);
                    intent.SetData(CurrentCallTel);
                    StartActivity(intent);
                }
            }
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }
        void lvStudentApplicationReview_T_Click(object sender, AdapterView.ItemClickEventArgs e)
        {
            // Taps less than 500 ms after the last accepted tap are ignored, so the dialog cannot
            // open twice.
            if (Utils.isFastDoubleClick())
            {
                return;
            }
            index = e.Position;
            ID = DT_StudentApplicationReview.Rows[index]["ID"].ToString();
            alertTitle.Text = "学生申请审核";
            // The lesson date is parsed from its text form and shown as year-month-day.
            textView.Text = $@"{DT_StudentApplicationReview.Rows[index]["StudentName"].ToString()}在{Convert.ToDateTime(DT_StudentApplicationReview.Rows[index]["lessonDate"].ToString()).ToString("yyyy-MM-dd")}申请{DT_StudentApplicationReview.Rows[index]["QualityTypeMaintenance_Name"].ToString()}是否同意？";
            Dialog_button1.Text = "同意";
            Dialog_button2.Text = "不同意";
            alertDialog.SetView(content);
            RunOnUiThread(() =>
            {
                alertDialog.Show();
                // A null background lets the dialog layout draw its own frame, and the window
                // behind is dimmed to 40 percent.
                alertDialog.Window.SetBackgroundDrawable(null);
                alertDialog.Window.SetDimAmount(0.4f);
            });
        }
        /// <summary>
        /// Builds a new one-button dialog on each call. Its locals hide the fields of the same
        /// name, so the shared review dialog is not touched.
        /// </summary>
        public void ShowAlert(string message, string Title)
        {
            View content = LayoutInflater.Inflate(Resource.Layout.dialog, null);
            AlertDialog alertDialog = new AlertDialog.Builder(this).Create();
            TextView textView = (TextView)content.FindViewById(Resource.Id.textView1);
            TextView alertTitle = (TextView)content.FindViewById(Resource.Id.alertTitle);
            Button Dialog_button1 = (Button)content.FindViewById(Resource.Id.dialog_button1);
            Button Dialog_button2 = (Button)content.FindViewById(Resource.Id.dialog_button2);

            alertTitle.Text = Title;
            textView.Text = message;
            Dialog_button1.Click += (a, b) =>
            {
                alertDialog.Dismiss();
            };

            // Only the first button remains, and it just dismisses the dialog.
            Dialog_button2.Visibility = Android.Views.ViewStates.Gone;
            alertDialog.SetView(content);
            RunOnUiThread(() =>
            {
                alertDialog.Show();
                alertDialog.Window.SetBackgroundDrawable(null);
                alertDialog.Window.SetDimAmount(0.4f);
            });
        }
        protected override void OnDestroy()
        {
            base.OnDestroy();
        }
        /// <summary>
        /// The last accepted click time is static, so it is shared by every caller in the process.
        /// </summary>
        public class Utils
        {
            static long lastClickTime;

            public static bool isFastDoubleClick()
            {
                // The current time in milliseconds since the Unix epoch, in UTC.
                long ts = (long)(System.DateTime.UtcNow - new System.DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;
                // If the last accepted click was at 10 000 ms, a tap at 10 300 returns true and
                // leaves the stored time unchanged, while a tap at 10 600 returns false and stores
                // 10 600. Rejected taps do not move the stored time.
                if (ts - lastClickTime < 500L)
                {
                    return true;
                }
                else
                {
                    lastClickTime = ts;
                    return false;
                }

            }
        }
    }



}
