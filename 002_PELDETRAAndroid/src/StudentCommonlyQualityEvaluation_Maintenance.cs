/*
 * Lets the signed-in student file daily quality-conduct records on one tab, and review or delete
 * recent ones on another. Three spinners cascade: the chosen type loads its items through
 * CommonLogic, the chosen item loads its levels, and the chosen level shows its score. Saving
 * reads the selected rows of those tables, the current user and the date button, then sends one
 * INSERT through DoWebService. The query tab loads up to 20 of the student's records into a list
 * whose header row shifts every position by one. Tapping a record shows its cause, and
 * long-pressing an unaudited record deletes it from the server and from the same DataTable.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Support.V4.Widget;
using Android.Support.V7.App;
using Android.Widget;

using System.Data;

namespace APP_WebServers
{
    /// <summary>
    /// Activity with two tabs, filing and query, built over the layout ids llAdd2 and llQuery2.
    /// Every read and write goes through DoWebService with DoWebService.CurrentUser.
    /// </summary>
    [Activity(Label = "素质行为申报", Theme = "@style/AppTheme.NoActionBar")]
    public class StudentCommonlyQualityEvaluation_Maintenance : Activity
    {
        /// <summary>
        /// Error text filled by each DoWebService call through its out parameter; BindQuery and
        /// BindRewardsAndPunishmentsType compare it against the service's success text.
        /// </summary>
        private string Error;
        /// <summary>
        /// Last SQL statement built, reused in turn by save, query and delete.
        /// </summary>
        private string strsql;

        /// <summary>
        /// Rows behind the type spinner; their Value column, not Name, keys the item lookup.
        /// </summary>
        private DataTable DT_RewardsAndPunishmentsType;
        /// <summary>
        /// Items for the chosen type, in the same order as spAttendClassStatus_T, so a spinner
        /// position is a row index.
        /// </summary>
        private DataTable DT_AttendClassStatus;
        /// <summary>
        /// Records shown on the query tab; row i sits at list position i + 1 because the header
        /// view takes position 0.
        /// </summary>
        private DataTable DT_AttendClassRecords;
        /// <summary>
        /// Levels for the chosen item, in the same order as spLevels_T; they supply Score, IDs and
        /// Levels to the insert.
        /// </summary>
        private DataTable DT_Levels;

        private Spinner spRewardsAndPunishmentsType_T;
        private Spinner spAttendClassStatus_T;
        private Spinner spLevels_T;
        /// <summary>
        /// Adapter most recently built; each spinner bind replaces it with a new one.
        /// </summary>
        private ArrayAdapter AA;
        private TextView tvTotalScore_T;
        private Button btnlessonDate_T;
        private EditText etCause_T;

        private ListView _lv;
        private ArrayAdapter<string> _adapter;
        private System.Collections.Generic.List<string> Records = new System.Collections.Generic.List<string>();

        private TextView tvLabel;
        private TabHost tabHost_Select;
        private TabWidget tabs;
        /// <summary>
        /// SQL statements for one ExecSqlCommandExt batch; cleared before each batch is built.
        /// </summary>
        private System.Collections.Generic.List<string> L = new System.Collections.Generic.List<string>();


        /// <summary>
        /// Item list shared by all three spinner binds; each bind clears it before adding its
        /// names.
        /// </summary>
        private System.Collections.ArrayList AL = new System.Collections.ArrayList();
        /// <summary>
        /// List adapter over DT_AttendClassRecords, recreated by each BindQuery and notified after
        /// a delete.
        /// </summary>
        private Adapter_StudentCommonlyQualityEvaluation_Maintenance adapter;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.StudentCommonlyQualityEvaluation_Maintenance);
            tvLabel = FindViewById<TextView>(Resource.Id.tvLabel);
            tvLabel.Text = "素质行为申报";

            tabHost_Select = FindViewById<TabHost>(Resource.Id.tabHost_Select);
            // Setup must run before AddTab when the TabHost is found by id rather than hosted by a
            // TabActivity.
            tabHost_Select.Setup();
            LinearLayout llAdd2 = FindViewById<LinearLayout>(Resource.Id.llAdd2);
            LinearLayout llQuery2 = FindViewById<LinearLayout>(Resource.Id.llQuery2);

            TabHost.TabSpec spec = tabHost_Select.NewTabSpec("llAdd2");
            spec.SetIndicator("素质申报");
            spec.SetContent(Resource.Id.llAdd2);
            tabHost_Select.AddTab(spec);

            spec = tabHost_Select.NewTabSpec("llQuery2");
            spec.SetIndicator("查询");
            spec.SetContent(Resource.Id.llQuery2);
            tabHost_Select.AddTab(spec);

            tabs = tabHost_Select.TabWidget;
            // Makes each tab indicator 120 px high with 15 dip title text.
            for (int i = 0; i < tabs.ChildCount; i++)
            {
                tabs.GetChildAt(i).LayoutParameters.Height = 120;
                ((TextView)tabs.GetChildAt(i).FindViewById(Android.Resource.Id.Title)).SetTextSize(Android.Util.ComplexUnitType.Dip, 15);
            }
            // Only the query tab gets a click handler, so the record list reloads each time that
            // tab is tapped; the handler then selects the tab itself.
            tabs.GetChildAt(1).Click += StudentCommonlyQualityEvaluation_Maintenance_Click;

            FindViewById<TextView>(Resource.Id.tvAccountName).Text = "姓名:" + DoWebService.CurrentUser.AccountName;
            FindViewById<TextView>(Resource.Id.tvClass).Text = "班级:" + DoWebService.CurrentUser.Classes_Name;
            FindViewById<TextView>(Resource.Id.tvProfessional).Text = "专业:" + DoWebService.CurrentUser.Professional_Name;


            spRewardsAndPunishmentsType_T = FindViewById<Spinner>(Resource.Id.spRewardsAndPunishmentsType_T);
            spRewardsAndPunishmentsType_T.ItemSelected += new EventHandler<AdapterView.ItemSelectedEventArgs>(spRewardsAndPunishmentsType_T_SelectedIndexChanged);

            spAttendClassStatus_T = FindViewById<Spinner>(Resource.Id.spAttendClassStatus_T);
            spAttendClassStatus_T.ItemSelected += new EventHandler<AdapterView.ItemSelectedEventArgs>(spAttendClassStatus_T_SelectedIndexChanged);

            spLevels_T = FindViewById<Spinner>(Resource.Id.spLevels_T);
            spLevels_T.ItemSelected += new EventHandler<AdapterView.ItemSelectedEventArgs>(spLevels_T_SelectedIndexChanged);

            tvTotalScore_T = FindViewById<TextView>(Resource.Id.tvTotalScore_T);

            // Filling the type spinner starts the cascade: a type selection fills the items, an
            // item selection fills the levels, and a level selection shows the score.
            BindRewardsAndPunishmentsType();

            btnlessonDate_T = FindViewById<Button>(Resource.Id.btnlessonDate_T);
            // The button text doubles as the stored lesson date; it starts as today in yyyy-MM-dd
            // and is read as-is on save.
            btnlessonDate_T.Text = DateTime.Now.ToString("yyyy-MM-dd");
            btnlessonDate_T.Click += new EventHandler(btnlessonDate_T_Click);

            etCause_T = FindViewById<EditText>(Resource.Id.etCause_T);

            Button btnSave_T = FindViewById<Button>(Resource.Id.btnSave_T);
            btnSave_T.Click += btnSave_T_Click;

            _lv = FindViewById<ListView>(Resource.Id.lvQuery);
            _lv.ItemClick += _lv_Click;
            _lv.ItemLongClick += _lv_LongClick;

            // The header occupies list position 0 and the footer the position after the last row;
            // both click handlers skip these two positions.
            View header = LayoutInflater.Inflate(Resource.Layout.LayoutContentListHeader, null);
            _lv.AddHeaderView(header);
            TextView tvContent = header.FindViewById<TextView>(Resource.Id.tvContent);
            tvContent.Text = "   日期            类型               级别            分值       审核";

            View footer = LayoutInflater.Inflate(Resource.Layout.LayoutContentListFooter, null);
            _lv.AddFooterView(footer);
        }




        /// <summary>
        /// Reloads the records from the server before switching, so the query tab always shows
        /// fresh data.
        /// </summary>
        private void StudentCommonlyQualityEvaluation_Maintenance_Click(object sender, EventArgs e)
        {
            BindQuery();
            tabHost_Select.SetCurrentTabByTag("llQuery2");
        }

        private void _lv_Click(object sender, AdapterView.ItemClickEventArgs e)
        {
            // Skips the header and footer. Example: with 3 rows, the header is position 0, the
            // rows are 1 to 3 and the footer is 4, and 4 - 1 equals Rows.Count.
            if (e.Position == 0 || DT_AttendClassRecords.Rows.Count == e.Position - 1)
            {
                return;
            }
            ShowAlert(string.Format("{0}", DT_AttendClassRecords.Rows[e.Position - 1]["Cause"].ToString()), "情况说明:");
        }

        private void _lv_LongClick(object sender, AdapterView.ItemLongClickEventArgs e)
        {
            if (e.Position == 0 || DT_AttendClassRecords.Rows.Count == e.Position - 1)
            {
                return;
            }
            // Records with AuditingStatus "1" are refused here, so only unaudited ones reach the
            // confirm dialog.
            if (DT_AttendClassRecords.Rows[e.Position - 1]["AuditingStatus"].ToString() == "1")
            {
                ShowAlert("该记录已经被审核了", "提示");
                return;
            }

            Android.App.AlertDialog.Builder alert = new Android.App.AlertDialog.Builder(this);
            alert.SetTitle("提示");
            alert.SetIcon(Resource.Drawable.icon_attention);
            alert.SetMessage(string.Format("确定删除{0}{1}的记录吗？", Convert.ToDateTime(DT_AttendClassRecords.Rows[e.Position - 1]["lessonDate"].ToString()).ToString("yyyy-MM-dd"), DT_AttendClassRecords.Rows[e.Position - 1]["QualityTypeMaintenance_Name"].ToString()));

            alert.SetPositiveButton("确定", (senderAlert, args) =>
            {
                // Both DELETE statements, keyed by the row's ID, go to the server in one
                // ExecSqlCommandExt call; a result of -1 shows the failure and leaves the list
                // untouched.
                L.Clear();

                strsql = string.Format("DELETE FROM AttendClassStatus\r\n" +
                                    "WHERE   (ID = {0})", DT_AttendClassRecords.Rows[e.Position - 1]["ID"].ToString());
                L.Add(strsql);

                strsql = string.Format("DELETE FROM AttendClassStatuss\r\n" +
                                    "WHERE   (ID = {0})", DT_AttendClassRecords.Rows[e.Position - 1]["ID"].ToString());
                L.Add(strsql);


                if (DoWebService.ExecSqlCommandExt(DoWebService.CurrentUser, L.ToArray(), out Error) == -1)
                {
                    ShowAlert(string.Format("删除{0}{1}的记录失败", Convert.ToDateTime(DT_AttendClassRecords.Rows[e.Position - 1]["lessonDate"].ToString()).ToString("yyyy-MM-dd"), DT_AttendClassRecords.Rows[e.Position - 1]["QualityTypeMaintenance_Name"].ToString()), "提示");
                    return;
                }

                //删除列表记录
                DT_AttendClassRecords.Rows[e.Position - 1].Delete();
                // AcceptChanges after Delete removes the row from the table, so later rows move
                // down one index and stay aligned with the list the adapter redraws.
                DT_AttendClassRecords.AcceptChanges();
                adapter.NotifyDataSetChanged();

                Toast.MakeText(this, string.Format("删除完成！", DoWebService.CurrentUser.AccountName), ToastLength.Long).Show();
            });
            alert.SetNegativeButton("取消", (senderAlert, args) =>
            {
                return;
            });

            // Shown through RunOnUiThread, like the other dialogs here.
            RunOnUiThread(() =>
            {
                alert.Show();
            });
        }

        /// <summary>
        /// Rebuilds the list from the server: at most 20 of the user's records with
        /// StudentsConductType 2, for the user's DataSetID and made by the user, newest lessonDate
        /// first. Single quotes in the text values are doubled before they go into the WHERE text.
        /// </summary>
        private void BindQuery()
        {
            string sWhere = "";

            //限定查询范围
            sWhere += string.Format(" WHERE (Student_isid = {0})", DoWebService.CurrentUser.isid);

            sWhere += string.Format(" AND (StudentsConductType = 2)");
            sWhere += string.Format(" AND (DataSetID = '{0}')", (DoWebService.CurrentUser.DataSetID ?? "").Replace("'", "''"));

            sWhere += string.Format(" AND (Maker = '{0}')", (DoWebService.CurrentUser.AccountName ?? "").Replace("'", "''"));


            strsql = string.Format("SELECT   TOP (20) *\r\n" +
                                    "FROM      AttendClassStatus\r\n" +
                                    "{0} \r\n" +
                                    "ORDER BY lessonDate DESC", sWhere);

            DataSet DS_AttendClassRecords = DoWebService.GetSqlDataSet(DoWebService.CurrentUser, strsql, out Error);
            // Any Error other than the success text shows the message and keeps the previous table
            // and adapter.
            if (Error != "没有错误!")
            {
                ShowAlert(string.Format("{0}", Error), "提示");
                return;
            }
            DT_AttendClassRecords = DS_AttendClassRecords.Tables[0];
            // A new adapter over the fresh table replaces the old one; the delete handler notifies
            // this adapter.
            adapter = new Adapter_StudentCommonlyQualityEvaluation_Maintenance(this, DT_AttendClassRecords);

            _lv.Adapter = adapter;
        }

        /// <summary>
        /// Shows a DatePicker dialog; confirming writes the picked date into the button text, which
        /// is the only place the chosen date is kept.
        /// </summary>
        private void btnlessonDate_T_Click(object sender, EventArgs e)
        {
            Android.App.AlertDialog.Builder alert = new Android.App.AlertDialog.Builder(this);
            alert.SetTitle("修改记录日期");


            DatePicker dp = new DatePicker(this);

            alert.SetView(dp);

            alert.SetIcon(Resource.Drawable.icon_attention);

            alert.SetPositiveButton("确定", (senderAlert, args) =>
            {
                btnlessonDate_T.Text = dp.DateTime.ToString("yyyy-MM-dd");
            });
            alert.SetNegativeButton("取消", (senderAlert, args) =>
            {
                return;
            });

            RunOnUiThread(() =>
            {
                alert.Show();
            });

        }
        private void btnSave_T_Click(object sender, EventArgs e)
        {
            // The cause must be non-blank after trimming, and both the item and level spinners
            // need a selection, since SelectedItemPosition is -1 when none is made.
            if (string.IsNullOrEmpty(etCause_T.Text.Trim()))
            {
                ShowAlert("没有填写情况说明！", "提示");
                return;
            }
            if (spAttendClassStatus_T.SelectedItemPosition < 0 || spLevels_T.SelectedItemPosition < 0)
            {
                ShowAlert("没有选择奖惩项目或级别！", "提示");
                return;
            }
            //获取ID
            string ID = DoWebService.SeedValue(DoWebService.CurrentUser, "AttendClassStatus", out Error);

            // Spinner positions index straight into DT_AttendClassStatus and DT_Levels, because
            // each spinner's adapter was built from those rows in order.
            int QualityTypeMaintenance_ID = Convert.ToInt32(DT_AttendClassStatus.Rows[spAttendClassStatus_T.SelectedItemPosition]["ID"].ToString());
            string QualityTypeMaintenance_Name = DT_AttendClassStatus.Rows[spAttendClassStatus_T.SelectedItemPosition]["Name"].ToString();
            // Single quotes are doubled so the cause fits inside its N'...' literal.
            string Cause = etCause_T.Text.Replace("'", "''");
            string lessonDate = btnlessonDate_T.Text;
            // The chosen level's Score becomes TotalScore; for example, a level whose Score is "5"
            // inserts 5 as an unquoted number.
            int TotalScore = Convert.ToInt32(DT_Levels.Rows[spLevels_T.SelectedItemPosition]["Score"].ToString());

            string Maker = DoWebService.CurrentUser.AccountName;
            string MakeTime = "0";
            string AuditingStatus = "未审核";
            string StudentsConductType = "2";
            string StudentsConductType_Name = "日常素质评价";
            string QualityTypeMaintenances_IDs = DT_Levels.Rows[spLevels_T.SelectedItemPosition]["IDs"].ToString();
            string QualityTypeMaintenances_Levels = DT_Levels.Rows[spLevels_T.SelectedItemPosition]["Levels"].ToString();



            L.Clear();

            // Placeholders map by position to the argument list: {0} to {9} and {23} to {27} come
            // from the current user, and {10} to {22} from the locals above. Numbers go in
            // unquoted and text inside N'...' or '...' literals; MyUser_isid becomes the literal
            // NULL when empty.
            strsql = string.Format("INSERT INTO AttendClassStatus\r\n" +
                                                "(Student_isid, StudentID, StudentName, Classes_ID, Classes_Name, MyUser_isid, MyUser_Name, DataSetID, \r\n" +
                                                "cDepCode, cDepName, QualityTypeMaintenance_ID, QualityTypeMaintenance_Name, Cause, lessonDate, TotalScore, Maker, \r\n" +
                                                "AuditingStatus, AuditingStatusName, ID, StudentsConductType, StudentsConductType_Name, QualityTypeMaintenances_IDs, QualityTypeMaintenances_Levels, StudentCode, Grade_ID, Grade_Name, Professional_ID, Professional_Name)\r\n" +
                                "VALUES   ({0}, N'{1}', N'{2}', {3}, N'{4}', {5}, N'{6}', '{7}', '{8}', N'{9}', {10}, N'{11}', N'{12}', '{13}', {14}, N'{15}', {16}, N'{17}', {18}, {19}, '{20}', {21}, '{22}', {23}, {24}, '{25}', {26}, '{27}')", DoWebService.CurrentUser.isid, DoWebService.CurrentUser.Account, DoWebService.CurrentUser.AccountName, DoWebService.CurrentUser.Classes_ID, DoWebService.CurrentUser.Classes_Name, string.IsNullOrEmpty(DoWebService.CurrentUser.MyUser_isid) ? "NULL" : DoWebService.CurrentUser.MyUser_isid, DoWebService.CurrentUser.MyUser_Name, DoWebService.CurrentUser.DataSetID, DoWebService.CurrentUser.cDepCode, DoWebService.CurrentUser.cDepName, QualityTypeMaintenance_ID, QualityTypeMaintenance_Name, Cause, lessonDate, TotalScore, Maker, MakeTime, AuditingStatus, ID, StudentsConductType, StudentsConductType_Name, QualityTypeMaintenances_IDs, QualityTypeMaintenances_Levels, DoWebService.CurrentUser.Code, DoWebService.CurrentUser.Grade_ID, DoWebService.CurrentUser.Grade_Name, DoWebService.CurrentUser.Professional_ID, DoWebService.CurrentUser.Professional_Name);
            L.Add(strsql);

            if (DoWebService.ExecSqlCommandExt(DoWebService.CurrentUser, L.ToArray(), out Error) == -1)
            {
                ShowAlert(string.Format("增加{0}的日常素质记载失败！: {1}", DoWebService.CurrentUser.AccountName, Error), "提示");
                return;
            }

            // Only the cause is cleared after success; the spinners and the date keep their values
            // for the next entry.
            etCause_T.Text = "";
            Toast.MakeText(this, string.Format("增加{0}的日常素质记载完成！", DoWebService.CurrentUser.AccountName), ToastLength.Long).Show();
        }




        /// <summary>
        /// Loads system parameter set "48" into the type spinner. On an error or an empty result
        /// the spinner gets no adapter, so the cascade never starts.
        /// </summary>
        private void BindRewardsAndPunishmentsType()
        {
            //获取奖惩类型
            DT_RewardsAndPunishmentsType = DoWebService.GetSystemParameters(DoWebService.CurrentUser, "48", null, out Error);

            if (Error != "没有错误!")
            {
                ShowAlert(string.Format("{0}", Error), "提示");
                return;
            }

            if (DT_RewardsAndPunishmentsType.Rows.Count == 0)
            {
                return;
            }

            AL.Clear();
            for (int i = 0; i < DT_RewardsAndPunishmentsType.Rows.Count; i++)
            {
                AL.Add(DT_RewardsAndPunishmentsType.Rows[i]["Name"].ToString());
            }

            // Uses the same two layouts for the closed and dropdown views as the other spinners.
            AA = new ArrayAdapter(this, Resource.Layout.support_simple_spinner_dropdown_item, AL);
            AA.SetDropDownViewResource(Resource.Layout.support_simple_spinner_dropdown_item2);
            spRewardsAndPunishmentsType_T.Adapter = AA;
        }

        /// <summary>
        /// 选择奖惩类型
        /// </summary>
        private void spRewardsAndPunishmentsType_T_SelectedIndexChanged(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            // The chosen type's Value keys the item lookup, together with the user's department
            // code and DataSetID.
            string parentItemsValue = DT_RewardsAndPunishmentsType.Rows[e.Position]["Value"].ToString();

            //获取奖惩项目
            DT_AttendClassStatus = CommonLogic.GetRewardsAndPunishmentsType(DoWebService.CurrentUser, parentItemsValue, DoWebService.CurrentUser.cDepCode, DoWebService.CurrentUser.DataSetID, out Error);


            // Replacing the adapter resets the item spinner, and its new selection in turn reloads
            // the levels.
            AL.Clear();
            for (int i = 0; i < DT_AttendClassStatus.Rows.Count; i++)
            {
                AL.Add(DT_AttendClassStatus.Rows[i]["Name"].ToString());
            }

            AA = new ArrayAdapter(this, Resource.Layout.support_simple_spinner_dropdown_item, AL);
            AA.SetDropDownViewResource(Resource.Layout.support_simple_spinner_dropdown_item2);
            spAttendClassStatus_T.Adapter = AA;
        }

        /// <summary>
        /// 选择奖惩项目
        /// </summary>
        private void spAttendClassStatus_T_SelectedIndexChanged(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            //绑定奖惩级别
            string QualityTypeMaintenance_ID = DT_AttendClassStatus.Rows[e.Position]["ID"].ToString();

            // Levels are looked up by the chosen item's ID and the user's department code.
            DT_Levels = CommonLogic.GetLevels(DoWebService.CurrentUser, QualityTypeMaintenance_ID, DoWebService.CurrentUser.cDepCode, out Error);

            AL.Clear();
            for (int i = 0; i < DT_Levels.Rows.Count; i++)
            {
                AL.Add(DT_Levels.Rows[i]["Levels"].ToString());
            }

            AA = new ArrayAdapter(this, Resource.Layout.support_simple_spinner_dropdown_item, AL);
            AA.SetDropDownViewResource(Resource.Layout.support_simple_spinner_dropdown_item2);
            spLevels_T.Adapter = AA;
        }

        /// <summary>
        /// 选择奖惩级别
        /// </summary>
        private void spLevels_T_SelectedIndexChanged(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            // Shows the chosen level's score; save reads the same Score column again.
            tvTotalScore_T.Text = "分值:" + DT_Levels.Rows[e.Position]["Score"].ToString();
        }


        /// <summary>
        /// 显示消息对话框
        /// </summary>
        /// <param name="message"></param>
        public void ShowAlert(string message, string Title)
        {
            // Builds a one-button message dialog from the DialogMessage layout; the Yes button
            // only dismisses it and the No button is hidden.
            View dialogView = LayoutInflater.Inflate(Resource.Layout.DialogMessage, null);
            Android.App.AlertDialog alertDialog = new Android.App.AlertDialog.Builder(this).Create();

            TextView tvMessage = (TextView)dialogView.FindViewById(Resource.Id.tvMessage);
            TextView tvTitle = (TextView)dialogView.FindViewById(Resource.Id.tvTitle);
            Button ButtonYes = (Button)dialogView.FindViewById(Resource.Id.ButtonYes);
            Button ButtonNo = (Button)dialogView.FindViewById(Resource.Id.ButtonNo);

            tvTitle.Text = Title;
            tvMessage.Text = message;
            ButtonYes.Click += (object sender, EventArgs e) =>
            {
                alertDialog.Dismiss();
            };
            ButtonNo.Visibility = ViewStates.Gone;

            alertDialog.SetView(dialogView);

            RunOnUiThread(() =>
            {
                // The window background and dim amount are set after Show, inside the same
                // UI-thread block.
                alertDialog.Show();
                alertDialog.Window.SetBackgroundDrawable(null);
                alertDialog.Window.SetDimAmount(0.4f);
            });
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }
    }
}
