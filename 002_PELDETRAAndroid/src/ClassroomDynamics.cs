/*
 * Shows a list of one class's audited classroom-conduct records for a chosen date range, and lets
 * some users open or delete individual entries. OnCreate first loads the classes visible to the
 * current role into DT_Classes and fills the spinner. Selecting a class, or confirming either date
 * dialog, calls BindData. BindData rebuilds the SQL filter from the spinner position and the two
 * date buttons, and replaces DT_Students and the list adapter. The click and long-click handlers
 * map list positions back to DT_Students rows, skipping the header and footer rows that were added
 * to the ListView.
 */
using System;
using System.IO;
using System.Data;
using System.Web;
 
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Support.V4.Widget;
using Android.Views.InputMethods;
using Android.Graphics;
using Android.Graphics.Drawables;

using Android.Database; 
using Android.Provider;
using Android.Net;
using Android.Webkit; 
using DSoft.Datatypes;
using DSoft.Datatypes.Grid.Data;
using System.Resources;
using Android.Content.Res;
using Android.Util;
using RatingBar = Android.Widget.RatingBar;

namespace APP_WebServers
{
    [Activity(Label = "班级课堂动态", Theme = "@style/AppTheme.NoActionBar")]
    public class ClassroomDynamics : Activity
    {        
        /// <summary>
        /// Filled by every DoWebService call; any value other than the exact success text compared
        /// below is treated as a failure and shown to the user.
        /// </summary>
        string Error;
        string strsql;

        /// <summary>
        /// WHERE clause for the class query, built differently for role "2" and role "3".
        /// </summary>
        string   str;     
     
        /// <summary>
        /// Spinner adapter over AL, so a spinner position equals a row index in DT_Classes.
        /// </summary>
        ArrayAdapter AA;         

        ListView _lv;
        Spinner spClasses_T;

        Button dtpCompletionReportDateStart_T;
        Button dtpCompletionReportDateEnd_T;

        /// <summary>
        /// Rows currently shown in the list; row i appears at ListView position i + 1 because of
        /// the header view.
        /// </summary>
        DataTable DT_Students;
        DataTable DT_Classes;

        DataSet Ds;
 
        /// <summary>
        /// SQL batch for the delete action; it is cleared whenever a record dialog is built, so
        /// statements from an earlier dialog are not resent.
        /// </summary>
        List<string> L = new List<string>();
        ArrayList AL = new ArrayList();

        /// <summary>
        /// Static so StudentInformation can be opened for the student chosen here; set just before
        /// starting that activity.
        /// </summary>
        public static int CurrnetStudent_isid = 0;

        TextView tvLabel;
        Adapter_ClassroomDynamics adapter;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.ClassroomDynamics);
            tvLabel = FindViewById<TextView>(Resource.Id.tvLabel);
            tvLabel.Text = "班级课堂动态";        
            //查询开始日期
            dtpCompletionReportDateStart_T = FindViewById<Button>(Resource.Id.dtpCompletionReportDateStart_T);
            // Both date buttons show their date as yyyy-MM-dd text, and BindData puts that text
            // directly into the date range filter.
            dtpCompletionReportDateStart_T.Click += dtpCompletionReportDateStart_T_Click;
            dtpCompletionReportDateStart_T.Text = DateTime.Now.ToString("yyyy-MM-dd");
            //查询结束日期
            dtpCompletionReportDateEnd_T = FindViewById<Button>(Resource.Id.dtpCompletionReportDateEnd_T);
            dtpCompletionReportDateEnd_T.Click += dtpCompletionReportDateEnd_T_Click;
            dtpCompletionReportDateEnd_T.Text = DateTime.Now.ToString("yyyy-MM-dd");
            
            _lv = FindViewById<ListView>(Resource.Id.lstBoard);
         
            // Header  
                View header = LayoutInflater.Inflate(Resource.Layout.LayoutListViewHeader_ClassroomDynamics, null);
                // Header and footer take positions in the ListView, so the handlers below subtract
                // 1 from Position and ignore the header position and the footer position.
                _lv.AddHeaderView(header);
                TextView tvHeader = header.FindViewById<TextView>(Resource.Id.tvBuff1);
                tvHeader.Text = "        序号    姓名              类型              节次       日期";
            // Footer     
                View footer = LayoutInflater.Inflate(Resource.Layout.LayoutListViewFooter_ClassroomDynamics, null);
                _lv.AddFooterView(footer);

            // Role "2" is the only role whose list rows respond to taps, and its classes are
            // limited to the user's department and to classes linked to the user's isid.
            if (Guide.CurrentRole == "2")
            {                     
                _lv.ItemLongClick += _lv_ItemLongClick;
                _lv.ItemClick += _lv_Click;

                str = " WHERE   (Classes.IsDele = 0) AND (Classes.Status = 1) AND (Parameters_Status.ID = 50) AND (Parameters.ID = 37)";
                // Single quotes are doubled so the department code stays inside its SQL string
                // literal.
                str += String.Format(" and Classes.cDepCode = '{0}'", DoWebService.CurrentUser.LogincDepCode.Replace("'", "''"));
                str += String.Format(" and Classes.MyUser_ID = {0}", DoWebService.CurrentUser.isid);
                //读取班级信息
                strsql = String.Format(@"SELECT   Classes.ID AS Classes_ID, Classes.Name AS Classes_Name, Classes.Grade_ID, Parameters.Name, 
                                                    Parameters_Status.Name AS Status_Name
                                    FROM      Classes INNER JOIN
                                                    Parameters ON Classes.Grade_ID = Parameters.Value INNER JOIN
                                                    Parameters AS Parameters_Status ON Classes.Status = Parameters_Status.Value
                                    {0}
                                    ORDER BY Classes.Grade_ID DESC, Classes_Name", str);

                Ds = DoWebService.GetSqlDataSet(DoWebService.CurrentUser, strsql, out Error);
            }

            // Role "3" gets exactly one class, the user's own Classes_ID, and the start date moves
            // back one month so the first load covers a wider range.
            if (Guide.CurrentRole == "3")
            {
                str =  " WHERE   (Classes.IsDele = 0) AND (Classes.Status = 1) AND (Parameters_Status.ID = 50) AND (Parameters.ID = 37)";
                str += String.Format(" and Classes.ID = {0}", DoWebService.CurrentUser.Classes_ID);
                //读取班级信息
                strsql = String.Format(@"SELECT   Classes.ID AS Classes_ID, Classes.Name AS Classes_Name, Classes.Grade_ID, Parameters.Name, 
                                                    Parameters_Status.Name AS Status_Name
                                    FROM      Classes INNER JOIN
                                                    Parameters ON Classes.Grade_ID = Parameters.Value INNER JOIN
                                                    Parameters AS Parameters_Status ON Classes.Status = Parameters_Status.Value
                                    {0}", str);

                Ds = DoWebService.GetSqlDataSet(DoWebService.CurrentUser, strsql, out Error);
                dtpCompletionReportDateStart_T.Text = DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd");
            }

            // On failure, OnCreate returns before the spinner is wired, so no class list or record
            // list is loaded.
            if (Error != "没有错误!")
            {
                ShowAlert(String.Format("{0}", Error), "提示");
                return;
            }
            
         
            DT_Classes = Ds.Tables[0];     
           
            AL.Clear();
            // AL is filled in the same row order as DT_Classes; BindData depends on this when it
            // indexes rows by SelectedItemPosition.
            for (int i = 0; i < DT_Classes.Rows.Count; i++)
            {
                AL.Add(DT_Classes.Rows[i]["Classes_Name"].ToString());                                    
            }

            AA = new Android.Widget.ArrayAdapter(this, Resource.Layout.SpinnerItem_ClassroomDynamics, AL);
            AA.SetDropDownViewResource(Resource.Layout.SpinnerDropDownItem_ClassroomDynamics);

            spClasses_T = FindViewById<Spinner>(Resource.Id.spClasses_T);
            // The handler is attached before the adapter so the selection Android reports after
            // the adapter is attached triggers the first BindData.
            spClasses_T.ItemSelected += spClasses_T_SelectedIndexChanged;
            spClasses_T.Adapter = AA;    

        }

        /// <summary>
        /// Opens a details dialog for a record, with buttons to delete it, close, or open the
        /// student's profile. The row index is Position - 1; position 0 is the header, and
        /// Rows.Count + 1 is the footer.
        /// </summary>
        private void _lv_ItemLongClick(object sender, AdapterView.ItemLongClickEventArgs e)
        {
            //注意表头
            if (e.Position == 0) { return; }
            //注意尾部                                    
            if (DT_Students.Rows.Count == e.Position - 1) { return; }
            // ID identifies the parent AttendClassStatus row, and isid identifies one
            // AttendClassStatuss detail row under it; Score is that detail's points.
            string ID = DT_Students.Rows[e.Position - 1]["ID"].ToString();
            string isid = DT_Students.Rows[e.Position - 1]["isid"].ToString();
            string Score = DT_Students.Rows[e.Position - 1]["Score"].ToString();
            Android.App.AlertDialog.Builder alert = new Android.App.AlertDialog.Builder(this);
            alert.SetTitle(String.Format("{0}的记录", DT_Students.Rows[e.Position - 1]["StudentName"].ToString()));
            alert.SetIcon(Resource.Drawable.icon_about);
            alert.SetMessage(String.Format("\u2003姓\u2003名：{0}\r\n\u2003班\u2003级：{1}\r\n请假日期：{2}\r\n\u2003节\u2003次：{3}\r\n课堂状态：{4}\r\n\u2003说\u2003明：{5}\r\n操行分值：{6}\r\n\u2003创建人：{7}\r\n\u2003审核人：{8}",
                DT_Students.Rows[e.Position - 1]["StudentName"].ToString(),
                DT_Students.Rows[e.Position - 1]["Classes_Name"].ToString(),
                Convert.ToDateTime(DT_Students.Rows[e.Position - 1]["lessonDate"].ToString()).ToString("MM-dd"),
                DT_Students.Rows[e.Position - 1]["Section_Name"].ToString(),
                DT_Students.Rows[e.Position - 1]["QualityTypeMaintenance_Name"].ToString(),
                DT_Students.Rows[e.Position - 1]["Cause"].ToString().Trim(),
                DT_Students.Rows[e.Position - 1]["TotalScore"].ToString(),
                DT_Students.Rows[e.Position - 1]["Maker"].ToString(),
                DT_Students.Rows[e.Position - 1]["AuditingPerson"].ToString()
                ));
             
            //注意清空
            L.Clear();
            //删除数据
            alert.SetNegativeButton("删除记录", (senderAlert, args) =>
            {

                // The three statements run as one batch and their order matters: remove the detail
                // row, take its Score off the parent's TotalScore, then delete the parent only if
                // no detail rows with its ID remain. For example, a parent with TotalScore -3 and
                // details -1 and -2: deleting the -1 detail leaves TotalScore -2, and the parent
                // stays.
                strsql = String.Format(@"DELETE FROM AttendClassStatuss
                                            WHERE   (isid = {0})", isid);
                L.Add(strsql);
                strsql = String.Format(@"UPDATE  AttendClassStatus
                                            SET         TotalScore = TotalScore - {1}
                                            WHERE   (ID = {0})", ID, Convert.ToDouble(Score));
                L.Add(strsql);
                // The NOT EXISTS check only sees the result of the first delete because it runs
                // after it in the same batch.
                strsql = String.Format(@"DELETE FROM AttendClassStatus
                                            WHERE   (ID = {0}) AND NOT EXISTS (SELECT 1 FROM AttendClassStatuss WHERE AttendClassStatuss.ID = {0})", ID);
                L.Add(strsql);

                // A return value of -1 means the batch failed; the local row is then left in
                // place.
                if (DoWebService.ExecSqlCommandExt(DoWebService.CurrentUser, L.ToArray(), out Error) == -1)
                {
                    ShowAlert(String.Format("删除{0}{1}号的考勤记录失败！", DT_Students.Rows[e.Position - 1]["StudentName"].ToString(), Convert.ToDateTime(DT_Students.Rows[e.Position - 1]["lessonDate"].ToString()).ToString("MM-dd")), "提示");
                    return;
                }
                // Delete plus AcceptChanges removes the row from DT_Students, so the adapter's
                // next redraw shows the list without it.
                DT_Students.Rows[e.Position - 1].Delete();
                DT_Students.AcceptChanges();
                adapter.NotifyDataSetChanged();
                Toast.MakeText(this, String.Format("删除完成！"), ToastLength.Short).Show();


            });
            //确认退出
            alert.SetPositiveButton("关闭", (senderAlert, args) =>
            {
                
            });
            //查询学生信息
            alert.SetNeutralButton(String.Format("{0}的资料", DT_Students.Rows[e.Position - 1]["StudentName"].ToString()), (senderAlert, args) =>
            {
                //注意表头
                if (e.Position == 0) { return; }
                //注意尾部                                    
                if (DT_Students.Rows.Count == e.Position - 1) { return; }

                // The same-named statics on StudentInformation_Query and AddressBook are set to
                // -1, and this class's copy gets the student's isid, before StudentInformation
                // starts.
                StudentInformation_Query.CurrnetStudent_isid = -1;
                AddressBook.CurrnetStudent_isid = -1;
                CurrnetStudent_isid = Convert.ToInt32(DT_Students.Rows[e.Position - 1]["Student_isid"].ToString());

                //显示选择项目
                Intent i = new Intent();
                i.SetClass(this, typeof(APP_WebServers.Resources.StudentInformation));
                this.StartActivity(i);
            });
 
            RunOnUiThread(() =>
            {
                alert.Show();
            });
        }
        /// <summary>
        /// Any change of class reloads the list.
        /// </summary>
        private void spClasses_T_SelectedIndexChanged(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            BindData();
        }
        /// <summary>
        /// Rebuilds the record query from the selected class, the role, the two date button texts
        /// and the user's DataSetID, then replaces the adapter. If there are no classes, it shows a
        /// toast and returns without querying.
        /// </summary>
        private void BindData()
        {                                   
            if (DT_Classes == null || DT_Classes.Rows.Count == 0) {                
                Toast.MakeText(this, String.Format("您在{0}没有班级信息", DoWebService.CurrentUser.LogincDepName), ToastLength.Long).Show();               
                return; }

            string SqlStr = "";
            // The spinner position indexes DT_Classes directly, because AL was built in DT_Classes
            // row order.
            SqlStr += String.Format(" WHERE (AttendClassStatus.Classes_ID = {0})", DT_Classes.Rows[spClasses_T.SelectedItemPosition]["Classes_ID"].ToString());

            // Role "3" sees only its own records within the class.
            if (Guide.CurrentRole == "3")
            {
                SqlStr += String.Format(" AND (AttendClassStatus.Student_isid = {0})", DoWebService.CurrentUser.isid);
            }

            // The start date gets 00:00:00 and the end date gets 23:59:59, so both endpoint days
            // are fully included; a start after the end matches nothing.
            SqlStr += " AND (AttendClassStatus.lessonDate  BETWEEN '" + dtpCompletionReportDateStart_T.Text + " 00:00:00' AND '" + dtpCompletionReportDateEnd_T.Text + " 23:59:59' ) ";

            SqlStr += String.Format(" AND (AttendClassStatus.StudentsConductType = 1)");
            SqlStr += String.Format(" AND (AttendClassStatus.AuditingStatus = 1)");
            SqlStr += String.Format(" AND (AttendClassStatus.DataSetID = '{0}')", DoWebService.CurrentUser.DataSetID);

            // This condition applies to the joined detail rows, so only details with zero or
            // negative Score are listed.
            SqlStr += String.Format(" AND (AttendClassStatuss.Score <= 0)");

            // The query returns at most 100 detail rows, newest lessonDate first. A parent with
            // several qualifying details appears once per detail, each with its own isid,
            // Section_Name and Score.
            strsql = String.Format(@"SELECT TOP(100)  AttendClassStatus.ID, AttendClassStatus.Student_isid, AttendClassStatus.StudentID, AttendClassStatus.StudentName, 
                                                    AttendClassStatus.StudentCode, AttendClassStatus.QualityTypeMaintenance_ID, 
                                                    AttendClassStatus.QualityTypeMaintenance_Name, AttendClassStatus.Cause, AttendClassStatus.lessonDate, 
                                                    AttendClassStatus.TotalScore, AttendClassStatus.Maker, AttendClassStatus.MakeDate, 
                                                    AttendClassStatus.AuditingStatus, AttendClassStatus.AuditingStatusName, AttendClassStatuss.Section_Name, AttendClassStatuss.isid, AttendClassStatuss.Score, AttendClassStatus.AuditingPerson, AttendClassStatus.Classes_Name
                                    FROM      AttendClassStatus INNER JOIN
                                                    AttendClassStatuss ON AttendClassStatus.ID = AttendClassStatuss.ID
                                    {0}
                                    ORDER BY AttendClassStatus.lessonDate DESC", SqlStr);

            Ds = DoWebService.GetSqlDataSet(DoWebService.CurrentUser, strsql, out Error);
            if (Error != "没有错误!")
            {
                ShowAlert(String.Format("{0}", Error), "提示");
                return;
            }
            // DT_Students is replaced, not merged, so the positions used by the click handlers
            // always refer to the latest query.
            DT_Students = Ds.Tables[0];

            // A new adapter is created on each load instead of updating the old one.
            adapter = new Adapter_ClassroomDynamics(this, DT_Students);
            _lv.Adapter = adapter;
        }

        /// <summary>
        /// A tap opens the student's profile, using the same header and footer position checks as
        /// the long-press handler.
        /// </summary>
        private void _lv_Click(object sender, AdapterView.ItemClickEventArgs e)
        {
            //注意表头
            if (e.Position == 0) { return; }
            //注意尾部                                    
            if (DT_Students.Rows.Count == e.Position - 1) { return; }

            StudentInformation_Query.CurrnetStudent_isid = -1;
            AddressBook.CurrnetStudent_isid = -1;
            // Student_isid is parsed with Convert.ToInt32, so a row whose value is not an integer
            // throws an exception here.
            CurrnetStudent_isid = Convert.ToInt32(DT_Students.Rows[e.Position - 1]["Student_isid"].ToString());

            //显示选择项目
            Intent i = new Intent();
            i.SetClass(this, typeof(APP_WebServers.Resources.StudentInformation));
            this.StartActivity(i);
        }

        //截止日期
        private void dtpCompletionReportDateEnd_T_Click(object sender, EventArgs e)
        {
            // The end date dialog only changes the button text and reloads when the user confirms;
            // cancelling keeps the previous date.
            Android.App.AlertDialog.Builder alert = new Android.App.AlertDialog.Builder(this);

            alert.SetTitle("查询截止日期");
            DatePicker dp = new DatePicker(this);

            alert.SetView(dp);
            alert.SetIcon(Resource.Drawable.icon_about);
            alert.SetPositiveButton("确定", (senderAlert, args) =>
            {
                // The date is stored as yyyy-MM-dd text, which BindData then puts into the query's
                // range.
                dtpCompletionReportDateEnd_T.Text = dp.DateTime.ToString("yyyy-MM-dd");
                BindData();
            });

            alert.SetNegativeButton("取消", (senderAlert, args) =>
            {               
            });

            RunOnUiThread(() =>
            {
                alert.Show();
            });
        }

        //起始日期
        private void dtpCompletionReportDateStart_T_Click(object sender, EventArgs e)
        {
            // Mirrors the end date dialog for the start date; confirming reloads the list with the
            // new range.
            Android.App.AlertDialog.Builder alert = new Android.App.AlertDialog.Builder(this);

            alert.SetTitle("查询起始日期");
            DatePicker dp = new DatePicker(this);

            alert.SetView(dp);
            alert.SetIcon(Resource.Drawable.icon_about);
            alert.SetPositiveButton("确定", (senderAlert, args) =>
            {
                dtpCompletionReportDateStart_T.Text = dp.DateTime.ToString("yyyy-MM-dd");
                BindData();
            });

            alert.SetNegativeButton("取消", (senderAlert, args) =>
            {                
            });

            RunOnUiThread(() =>
            {
                alert.Show();
            });
        }
        /// <summary>
        /// Shows a message in the ShowAlert layout with a single OK button that dismisses it; the
        /// cancel button is hidden.
        /// </summary>
        public void ShowAlert(String message, String Title)
        {
            View view = LayoutInflater.Inflate(Resource.Layout.ShowAlert, null);
            AlertDialog alertDialog = new AlertDialog.Builder(this).Create();
            TextView msg = (TextView)view.FindViewById(Resource.Id.tvHint01);
            TextView tv_Title = (TextView)view.FindViewById(Resource.Id.tvTitle);
            Button btnOk = (Button)view.FindViewById(Resource.Id.btnOk);
            Button btnCancel = (Button)view.FindViewById(Resource.Id.btnCancel);

            tv_Title.Text = Title;
            msg.Text = message;
            btnOk.Click += delegate
            {
                alertDialog.Dismiss();
            };
            btnCancel.Visibility = ViewStates.Gone;
            alertDialog.SetView(view);

            RunOnUiThread(() =>
            {
                // Window styling is set after Show, together with the show call on the UI thread;
                // the background drawable is cleared and the dim behind the dialog is set to 0.4.
                alertDialog.Show();
                //设置背景透明
                alertDialog.Window.SetBackgroundDrawable(null);   //或透明
                alertDialog.Window.SetDimAmount(0.4f);//设置昏暗度为0.4            
            }
            );
        }
        /// <summary>
        /// Adds nothing beyond the base activity teardown.
        /// </summary>
        protected override void OnDestroy()
        {

            base.OnDestroy();

        }
    }
}
