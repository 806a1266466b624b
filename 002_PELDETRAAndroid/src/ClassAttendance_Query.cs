/*
 * Shows one day's class attendance for the current user's department as three linked tabs:
 * per-class attendance rates, counts per absence category, and per-student absence records.
 * OnCreate builds the tabs and list headers and footers, then loads grade, section and category
 * parameter tables from the web service to fill the spinners and the statistics filter. The search
 * button runs the query for whichever tab is showing, using the date button's text plus the
 * selected grade and section. Tapping a class row fills both later tabs for that class, and
 * tapping a category row fills the detail tab. Each query goes through DoWebService.GetSqlDataSet,
 * and any error text is shown in a dialog.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using Java.IO;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;

namespace APP_WebServers
{
    /// <summary>
    /// 课堂出勤统计
    /// </summary>
    [Activity(Label = "课堂出勤统计", Theme = "@style/AppTheme.NoActionBar")]
    public class ClassAttendance_Query : Activity
    {
        ArrayList AL = new ArrayList();
        List<string> Records = new List<string>();

        /// <summary>
        /// Filled by every DoWebService call through its out parameter; any value other than the
        /// success text means the call failed and the caller shows it and stops.
        /// </summary>
        string Error;
        /// <summary>
        /// Shared scratch buffer for the SQL text of whichever query is being built; each method
        /// overwrites it before sending.
        /// </summary>
        string strsql;
        string str;

        /// <summary>
        /// Spinner position i maps to row i of DT_Grade and DT_Section, because the spinner lists
        /// are built from these rows in order; queries read the "Value" column at
        /// SelectedItemPosition.
        /// </summary>
        DataTable DT_Grade;
        DataTable DT_Section;
        /// <summary>
        /// Result of the per-class statistics query; row order matches the rows in _lvstatistical
        /// after its header, which the item click handler depends on.
        /// </summary>
        DataTable DT_statistical;
        /// <summary>
        /// Holds the category counts, filled either by xtpAbsenteeism_Search (no Classes_ID column)
        /// or by a class tap (with Classes_ID); _lvAbsenteeism_ItemClick relies on that difference.
        /// </summary>
        DataTable DT_Absenteeism;
        DataTable DT_detail;
        /// <summary>
        /// Category parameter rows; those whose Value5 is "1" limit which records count as absences
        /// in the statistics query.
        /// </summary>
        DataTable DT_ALL_AttendClassStatus;

        Spinner spGrade_T;
        Spinner spSection_T;
        ArrayAdapter AA;
        Button dtpDate_T;
        ImageButton btnSearch_T;

        ListView _lvstatistical;
        ListView _lvAbsenteeism;
        ListView _lvdetail;

        /// <summary>
        /// Reused for each list's header; each header must have its title text set right after
        /// inflation, before the variable is reassigned.
        /// </summary>
        View HeaderView;
        /// <summary>
        /// One footer per list so each tab can show its own total in FooterContent.
        /// </summary>
        View FooterView1;
        View FooterView2;
        View FooterView3;
        TextView tvLabel;

        /// <summary>
        /// TabWidget children are tested by index in btnSearch_T_Click, so their order must match
        /// the AddTab order below.
        /// </summary>
        TabWidget tabs;
        TabHost tabHost_Select;
        Adapter_ClassAttendance_Query_2 adapter_2;
        Adapter_ClassAttendance_Query_3 adapter_3;
        /// <summary>
        /// Sets up the screen in order: tabs, list headers and footers, today's date, then
        /// web-service parameter loads. An error or an empty grade table returns early, leaving the
        /// later spinners and the search button without handlers, so tapping search then does
        /// nothing.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.ClassAttendance_Query);

            tvLabel = FindViewById<TextView>(Resource.Id.tvLabel);
            tvLabel.Text = "课堂出勤统计";

            tabHost_Select = FindViewById<TabHost>(Resource.Id.tabHost_Select);
            // Setup must be called on a TabHost found by id before any tab can be added.
            tabHost_Select.Setup();
            FindViewById<LinearLayout>(Resource.Id.llstatistical);
            FindViewById<LinearLayout>(Resource.Id.llAbsenteeism);
            FindViewById<LinearLayout>(Resource.Id.lldetail);
            // The tag strings given here are what SetCurrentTabByTag uses in the item click
            // handlers to switch tabs.
            TabHost.TabSpec tabs1 = tabHost_Select.NewTabSpec("llstatistical");
            tabs1.SetIndicator("出勤统计");
            tabs1.SetContent(Resource.Id.llstatistical);
            tabHost_Select.AddTab(tabs1);

            TabHost.TabSpec tabs2 = tabHost_Select.NewTabSpec("llAbsenteeism");
            tabs2.SetIndicator("分类统计");
            tabs2.SetContent(Resource.Id.llAbsenteeism);
            tabHost_Select.AddTab(tabs2);

            TabHost.TabSpec tabs3 = tabHost_Select.NewTabSpec("lldetail");
            tabs3.SetIndicator("缺勤明细");
            tabs3.SetContent(Resource.Id.lldetail);
            tabHost_Select.AddTab(tabs3);

            tabs = tabHost_Select.TabWidget;
            // Height is set in pixels through the layout parameters, while the title size is in
            // dip.
            for (int i = 0; i < tabs.ChildCount; i++)
            {
                tabs.GetChildAt(i).LayoutParameters.Height = 120;
                tabs.GetChildAt(i).FindViewById<TextView>(global::Android.Resource.Id.Title).SetTextSize(global::Android.Util.ComplexUnitType.Dip, 15);
            }

            _lvstatistical = FindViewById<ListView>(Resource.Id.lvstatistical);
            _lvstatistical.ItemClick += _lvstatistical_ItemClick;

            HeaderView = LayoutInflater.Inflate(Resource.Layout.adapter_header_wheth_whitebg, null);
            _lvstatistical.AddHeaderView(HeaderView);
            // Header labels are padded with spaces to sit over the row columns; changing column
            // order in the row adapters means adjusting these strings.
            HeaderView.FindViewById<TextView>(Resource.Id.HeaderTitle).Text = "          班级          班主任   人数  实到  缺勤      比率";

            FooterView1 = LayoutInflater.Inflate(Resource.Layout.adapter_footer_text_general, null);
            _lvstatistical.AddFooterView(FooterView1);

            _lvAbsenteeism = FindViewById<ListView>(Resource.Id.lvAbsenteeism);
            _lvAbsenteeism.ItemClick += _lvAbsenteeism_ItemClick;

            HeaderView = LayoutInflater.Inflate(Resource.Layout.adapter_header_wheth_whitebg, null);
            _lvAbsenteeism.AddHeaderView(HeaderView);
            HeaderView.FindViewById<TextView>(Resource.Id.HeaderTitle).Text = "         序号         考勤类型        人数";

            FooterView2 = LayoutInflater.Inflate(Resource.Layout.adapter_footer_text_general, null);
            _lvAbsenteeism.AddFooterView(FooterView2);

            _lvdetail = FindViewById<ListView>(Resource.Id.lvdetail);

            HeaderView = LayoutInflater.Inflate(Resource.Layout.adapter_header_wheth_whitebg, null);
            _lvdetail.AddHeaderView(HeaderView);
            HeaderView.FindViewById<TextView>(Resource.Id.HeaderTitle).Text = "               学号                 姓名      缺勤类型     分值";

            FooterView3 = LayoutInflater.Inflate(Resource.Layout.adapter_footer_text_general, null);
            _lvdetail.AddFooterView(FooterView3);

            dtpDate_T = FindViewById<Button>(Resource.Id.dtpDate_T);
            dtpDate_T.Click += dtpDate_T_Click;
            // The button text is the single source of the query date; every query splices it into
            // a range from 00:00:00 to 23:59:59 of that day.
            dtpDate_T.Text = DateTime.Now.ToString("yyyy-MM-dd");

            DT_Grade = DoWebService.GetSystemParameters(DoWebService.CurrentUser, "37", null, out Error);
            // Error is compared with the exact success text; any other value, including a changed
            // wording, is treated as a failure.
            if (Error != "没有错误!")
            {
                ShowAlert(string.Format("{0}", Error), "提示");
                return;
            }

            if (DT_Grade.Rows.Count == 0)
            {
                return;
            }

            // AL is cleared before each fill so the next list starts empty.
            AL.Clear();
            for (int i = 0; i < DT_Grade.Rows.Count; i++)
            {
                AL.Add(DT_Grade.Rows[i]["Name"].ToString());
            }
            AA = new ArrayAdapter(this, Resource.Layout.spinner_item, AL);
            AA.SetDropDownViewResource(Resource.Layout.spinner_item_1);
            spGrade_T = FindViewById<Spinner>(Resource.Id.spGrade_T);
            spGrade_T.ItemSelected += spGrade_T_SelectedIndexChanged;
            spGrade_T.Adapter = AA;

            // The section table is not checked for zero rows; with none, later reads at
            // SelectedItemPosition would have no row to index.
            DT_Section = DoWebService.GetSystemParameters(DoWebService.CurrentUser, "45", null, out Error);
            if (Error != "没有错误!")
            {
                ShowAlert(string.Format("{0}", Error), "提示");
                return;
            }

            AL.Clear();
            for (int i = 0; i < DT_Section.Rows.Count; i++)
            {
                AL.Add(DT_Section.Rows[i]["Name"].ToString());
            }
            AA = new ArrayAdapter(this, Resource.Layout.spinner_item, AL);
            AA.SetDropDownViewResource(Resource.Layout.spinner_item_1);
            spSection_T = FindViewById<Spinner>(Resource.Id.spSection_T);
            spSection_T.ItemSelected += spSection_T_SelectedIndexChanged;
            spSection_T.Adapter = AA;

            btnSearch_T = FindViewById<ImageButton>(Resource.Id.btnSearch_T);
            btnSearch_T.Click += btnSearch_T_Click;

            // Loaded after the search button is wired, so an error here is shown but the button
            // stays active.
            DT_ALL_AttendClassStatus = DoWebService.GetSystemParameters(DoWebService.CurrentUser, "47", null, out Error);
            if (Error != "没有错误!")
            {
                ShowAlert(string.Format("{0}", Error), "提示");
                return;
            }
        }
        /// <summary>
        /// Builds a one-button dialog from the dialog_alert layout: the cancel button is hidden and
        /// the confirm button dismisses it. Showing runs on the UI thread, so callers may invoke
        /// this from any thread.
        /// </summary>
        public void ShowAlert(string message, string Title)
        {
            View msgView = this.LayoutInflater.Inflate(Resource.Layout.dialog_alert, null);

            AlertDialog alertDialog = new AlertDialog.Builder(this).Create();

            TextView lblContent_alert_msg = (TextView)msgView.FindViewById(Resource.Id.lblContent_alert);
            TextView lblTitle_alert_msg = (TextView)msgView.FindViewById(Resource.Id.lblTitle_alert);
            Button btnAffirm_alert_msg = (Button)msgView.FindViewById(Resource.Id.btnAffirm_alert);
            Button btnCancel_alert_msg = (Button)msgView.FindViewById(Resource.Id.btnCancel_alert);

            lblTitle_alert_msg.Text = Title;
            lblContent_alert_msg.Text = message;

            btnAffirm_alert_msg.Click += (object sender, EventArgs e) =>
            {
                alertDialog.Dismiss();
            };
            btnCancel_alert_msg.Visibility = ViewStates.Gone;

            alertDialog.SetView(msgView);
            RunOnUiThread(() =>
            {
                alertDialog.Show();
                // Window settings are applied after Show; clearing the background lets the custom
                // layout supply the frame, and the dim level is 0.4.
                alertDialog.Window.SetBackgroundDrawable(null);
                alertDialog.Window.SetDimAmount(0.4f);
            });
        }
        /// <summary>
        /// 查询缺勤明细
        /// </summary>
        private void _lvAbsenteeism_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // ListView positions include the header at 0 and the footer after the data rows. With
            // 3 rows, positions 1 to 3 are data and 4 is the footer, where 4 - 1 equals Count, so
            // header and footer taps are ignored.
            if (e.Position == 0 || DT_Absenteeism.Rows.Count == e.Position - 1)
            {
                return;
            }

            // Switches to the detail tab before querying so the results appear where the user
            // lands.
            tabHost_Select.SetCurrentTabByTag("lldetail");

            // The first query filters by the tapped row's class. When DT_Absenteeism came from
            // xtpAbsenteeism_Search it has no Classes_ID column, so the row lookup throws and the
            // catch builds a query filtered by grade and department instead.
            try
            {
                strsql = string.Format(@"SELECT   AttendClassStatus.Student_isid, AttendClassStatus.StudentID, AttendClassStatus.StudentName, 
                                                    AttendClassStatus.StudentCode, AttendClassStatus.Grade_ID, AttendClassStatus.Grade_Name, 
                                                    AttendClassStatus.Classes_ID, AttendClassStatus.Classes_Name, AttendClassStatus.Professional_ID, 
                                                    AttendClassStatus.Professional_Name, AttendClassStatus.DataSetID, AttendClassStatus.cDepCode, 
                                                    AttendClassStatus.cDepName, AttendClassStatus.StudentsConductType, 
                                                    AttendClassStatus.StudentsConductType_Name, AttendClassStatus.QualityTypeMaintenance_ID, 
                                                    AttendClassStatus.QualityTypeMaintenance_Name, AttendClassStatus.Cause, AttendClassStatus.lessonDate, 
                                                    AttendClassStatuss.Section_ID, AttendClassStatuss.Section_Name, AttendClassStatuss.Score, 
                                                    AttendClassStatus.Maker
                                    FROM      AttendClassStatus INNER JOIN
                                                    AttendClassStatuss ON AttendClassStatus.ID = AttendClassStatuss.ID
                                    WHERE    (AttendClassStatus.lessonDate >= CONVERT(DATETIME, '{0} 00:00:00', 102)) 
                                                    AND (AttendClassStatus.lessonDate <= CONVERT(DATETIME, '{0} 23:59:59', 102)) AND 
                                                    (AttendClassStatus.AuditingStatus = 1) AND (AttendClassStatus.StudentsConductType = 1) AND 
                                                    (AttendClassStatus.Classes_ID = {1}) AND (AttendClassStatuss.Section_ID = {2}) AND (AttendClassStatus.QualityTypeMaintenance_ID = {3})
                                    ORDER BY  AttendClassStatus.StudentsConductType, AttendClassStatus.QualityTypeMaintenance_ID",
                dtpDate_T.Text,
                DT_Absenteeism.Rows[e.Position - 1]["Classes_ID"].ToString(),
                DT_Section.Rows[spSection_T.SelectedItemPosition]["Value"].ToString(),
                DT_Absenteeism.Rows[e.Position - 1]["QualityTypeMaintenance_ID"].ToString());
            }
            catch
            {
                // Fallback for grade-wide category rows: same columns and order as the class
                // query, but scoped by section, category, selected grade and the user's department
                // code.
                strsql = string.Format(@"SELECT   AttendClassStatus.Student_isid, AttendClassStatus.StudentID, AttendClassStatus.StudentName, 
                                                    AttendClassStatus.StudentCode, AttendClassStatus.Grade_ID, AttendClassStatus.Grade_Name, 
                                                    AttendClassStatus.Classes_ID, AttendClassStatus.Classes_Name, AttendClassStatus.Professional_ID, 
                                                    AttendClassStatus.Professional_Name, AttendClassStatus.DataSetID, AttendClassStatus.cDepCode, 
                                                    AttendClassStatus.cDepName, AttendClassStatus.StudentsConductType, 
                                                    AttendClassStatus.StudentsConductType_Name, AttendClassStatus.QualityTypeMaintenance_ID, 
                                                    AttendClassStatus.QualityTypeMaintenance_Name, AttendClassStatus.Cause, AttendClassStatus.lessonDate, 
                                                    AttendClassStatuss.Section_ID, AttendClassStatuss.Section_Name, AttendClassStatuss.Score, 
                                                    AttendClassStatus.Maker
                                    FROM      AttendClassStatus INNER JOIN
                                                    AttendClassStatuss ON AttendClassStatus.ID = AttendClassStatuss.ID
                                    WHERE    (AttendClassStatus.lessonDate >= CONVERT(DATETIME, '{0} 00:00:00', 102)) 
                                                    AND (AttendClassStatus.lessonDate <= CONVERT(DATETIME, '{0} 23:59:59', 102)) AND 
                                                    (AttendClassStatus.AuditingStatus = 1) AND (AttendClassStatus.StudentsConductType = 1) AND 
                                                    (AttendClassStatuss.Section_ID = {1}) AND (AttendClassStatus.QualityTypeMaintenance_ID = {2}) AND (AttendClassStatus.Grade_ID = {3}) AND (AttendClassStatus.cDepCode = '{4}')
                                    ORDER BY  AttendClassStatus.StudentsConductType, AttendClassStatus.QualityTypeMaintenance_ID",
                    dtpDate_T.Text,
                    DT_Section.Rows[spSection_T.SelectedItemPosition]["Value"].ToString(),
                    DT_Absenteeism.Rows[e.Position - 1]["QualityTypeMaintenance_ID"].ToString(),
                    DT_Grade.Rows[spGrade_T.SelectedItemPosition]["Value"].ToString(),
                    DoWebService.CurrentUser.cDepCode.Replace("'", "''"));
            }

            // Both query branches converge here; a failed call shows the error and leaves the
            // previous detail list in place.
            DataSet DS_Result = DoWebService.GetSqlDataSet(DoWebService.CurrentUser, strsql, out Error);
            if (Error != "没有错误!")
            {
                ShowAlert(string.Format("{0}", Error), "提示");
                return;
            }
            // Only the first table of the returned DataSet is used.
            DT_detail = DS_Result.Tables[0];

            adapter_3 = new Adapter_ClassAttendance_Query_3(this, DT_detail);
            _lvdetail.Adapter = adapter_3;
        }
        /// <summary>
        /// Drills from a class row into its category counts and detail records for the same date
        /// and section, filling both later tabs in one tap. The header and footer guard works as in
        /// _lvAbsenteeism_ItemClick.
        /// </summary>
        private void _lvstatistical_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            if (e.Position == 0 || DT_statistical.Rows.Count == e.Position - 1)
            {
                return;
            }

            tabHost_Select.SetCurrentTabByTag("llAbsenteeism");

            // Counts records per absence category for the tapped class; Classes_ID is kept in the
            // result so a later category tap can filter by class.
            strsql = string.Format(@"SELECT    
                                               AttendClassStatus.Classes_ID, AttendClassStatus.QualityTypeMaintenance_ID,  AttendClassStatus.QualityTypeMaintenance_Name, count(AttendClassStatus.QualityTypeMaintenance_Name) as Num
                                    FROM      AttendClassStatus INNER JOIN
                                                    AttendClassStatuss ON AttendClassStatus.ID = AttendClassStatuss.ID
                                    WHERE    (AttendClassStatus.lessonDate >= CONVERT(DATETIME, '{0} 00:00:00', 102)) 
                                                    AND (AttendClassStatus.lessonDate <= CONVERT(DATETIME, '{0} 23:59:59', 102)) AND 
                                                    (AttendClassStatus.AuditingStatus = 1) AND (AttendClassStatus.StudentsConductType = 1) AND 
                                                    (AttendClassStatus.Classes_ID = {1}) AND (AttendClassStatuss.Section_ID = {2})
                                    group by AttendClassStatus.Classes_ID, AttendClassStatus.QualityTypeMaintenance_ID, AttendClassStatus.QualityTypeMaintenance_Name",
                dtpDate_T.Text,
                DT_statistical.Rows[e.Position - 1]["ID"].ToString(),
                DT_Section.Rows[spSection_T.SelectedItemPosition]["Value"].ToString());

            DataSet DS_Result = DoWebService.GetSqlDataSet(DoWebService.CurrentUser, strsql, out Error);
            if (Error != "没有错误!")
            {
                ShowAlert(string.Format("{0}", Error), "提示");
                return;
            }
            DT_Absenteeism = DS_Result.Tables[0];

            adapter_2 = new Adapter_ClassAttendance_Query_2(this, DT_Absenteeism);
            _lvAbsenteeism.Adapter = adapter_2;

            // Compute with the filter "1=1" sums Num over every row; with no rows the sum is empty
            // and only the label is shown.
            FooterView2.FindViewById<TextView>(Resource.Id.FooterContent).Text = "合计人数：" + DT_Absenteeism.Compute("sum(Num)", "1=1").ToString();

            // Loads every audited absence record of the tapped class and section, so the detail
            // tab is already filled if the user moves there.
            strsql = string.Format(@"SELECT   AttendClassStatus.Student_isid, AttendClassStatus.StudentID, AttendClassStatus.StudentName, 
                                                    AttendClassStatus.StudentCode, AttendClassStatus.Grade_ID, AttendClassStatus.Grade_Name, 
                                                    AttendClassStatus.Classes_ID, AttendClassStatus.Classes_Name, AttendClassStatus.Professional_ID, 
                                                    AttendClassStatus.Professional_Name, AttendClassStatus.DataSetID, AttendClassStatus.cDepCode, 
                                                    AttendClassStatus.cDepName, AttendClassStatus.StudentsConductType, 
                                                    AttendClassStatus.StudentsConductType_Name, AttendClassStatus.QualityTypeMaintenance_ID, 
                                                    AttendClassStatus.QualityTypeMaintenance_Name, AttendClassStatus.Cause, AttendClassStatus.lessonDate, 
                                                    AttendClassStatuss.Section_ID, AttendClassStatuss.Section_Name, AttendClassStatuss.Score, 
                                                    AttendClassStatus.Maker
                                    FROM      AttendClassStatus INNER JOIN
                                                    AttendClassStatuss ON AttendClassStatus.ID = AttendClassStatuss.ID
                                    WHERE    (AttendClassStatus.lessonDate >= CONVERT(DATETIME, '{0} 00:00:00', 102)) 
                                                    AND (AttendClassStatus.lessonDate <= CONVERT(DATETIME, '{0} 23:59:59', 102)) AND 
                                                    (AttendClassStatus.AuditingStatus = 1) AND (AttendClassStatus.StudentsConductType = 1) AND 
                                                    (AttendClassStatus.Classes_ID = {1}) AND (AttendClassStatuss.Section_ID = {2})
                                    ORDER BY  AttendClassStatus.StudentsConductType, AttendClassStatus.QualityTypeMaintenance_ID",
                dtpDate_T.Text,
                DT_statistical.Rows[e.Position - 1]["ID"].ToString(),
                DT_Section.Rows[spSection_T.SelectedItemPosition]["Value"].ToString());

            // DS_Result is reused for the second call; an error here returns after the category
            // tab has already been updated.
            DS_Result = DoWebService.GetSqlDataSet(DoWebService.CurrentUser, strsql, out Error);
            if (Error != "没有错误!")
            {
                ShowAlert(string.Format("{0}", Error), "提示");
                return;
            }
            DT_detail = DS_Result.Tables[0];

            adapter_3 = new Adapter_ClassAttendance_Query_3(this, DT_detail);
            _lvdetail.Adapter = adapter_3;
        }
        /// <summary>
        /// 查询
        /// </summary>
        private void btnSearch_T_Click(object sender, EventArgs e)
        {
            // Only one tab is selected at a time, so at most one search runs, and only the visible
            // tab is refreshed.
            if (tabs.GetChildAt(0).Selected == true)
            {
                xtpstatistical_Search();
            }
            if (tabs.GetChildAt(1).Selected == true)
            {
                xtpAbsenteeism_Search();
            }
            if (tabs.GetChildAt(2).Selected == true)
            {
                xtpdetail_Search();
            }
        }
        /// <summary>
        /// 出勤统计 查询
        /// </summary>
        private void xtpstatistical_Search()
        {
            // These column-name strings stay empty unless at least one class matches in the loop
            // below; the footer step checks that before summing.
            string strAttendClassStatuss_Section_ID = "";
            string strSectionID_ = "";
            string strActual_number_SectionID_ = "";
            string str_AttendClassStatus_QualityTypeMaintenance_ID = "";
            string str_QualityTypeMaintenance_ID = "";

            // Collects the Value of each category row flagged with Value5 "1" into a comma list,
            // e.g. "3,5,".
            for (int i = 0; i < DT_ALL_AttendClassStatus.Rows.Count; i++)
            {
                if (DT_ALL_AttendClassStatus.Rows[i]["Value5"].ToString() == "1")
                {
                    str_QualityTypeMaintenance_ID = str_QualityTypeMaintenance_ID + DT_ALL_AttendClassStatus.Rows[i]["Value"].ToString() + ",";
                }
            }
            if (!string.IsNullOrEmpty(str_QualityTypeMaintenance_ID))
            {
                // Drops the trailing comma, so "3,5," becomes "3,5" inside the IN clause; with no
                // flagged rows the filter is left out and every audited record counts.
                str_AttendClassStatus_QualityTypeMaintenance_ID = string.Format("And AttendClassStatus.QualityTypeMaintenance_ID in ({0})", str_QualityTypeMaintenance_ID.Substring(0, str_QualityTypeMaintenance_ID.Length - 1));
            }

            // Per class of the grade and department, counts joined attendance records whose
            // Section_ID equals the selected section. The LEFT OUTER JOIN keeps classes with no
            // records, giving 0. The count lands in both Actual_number_SectionID_{0} (int) and
            // SectionID_{0} (text); StudentsNum starts as NULL and is filled below. Placeholders:
            // {0} section, {1} date, {2} department, {3} grade, {4} category filter.
            strsql = string.Format(@"SELECT    Classes.ID, Classes.Name, Department.cDepName,  
                                                    Parameters_Grade.Name AS Grade_Name, Professional.Name AS Professional_Name, 
                                                    tb_MyUser.UserName, NULL AS StudentsNum  , CONVERT(int,SUM(CASE Section_ID WHEN {0} THEN 1 ELSE 0 END)) AS  Actual_number_SectionID_{0} , CONVERT(nvarchar(10),SUM(CASE Section_ID WHEN {0} THEN 1 ELSE 0 END)) AS  SectionID_{0}
                                    FROM      Classes INNER JOIN
                                                    Department ON Classes.cDepCode = Department.cDepCode INNER JOIN
                                                    Professional ON Classes.Professional_ID = Professional.ID INNER JOIN
                                                    Parameters AS Parameters_Grade ON Classes.Grade_ID = Parameters_Grade.Value INNER JOIN
                                                    tb_Person ON Classes.ID = tb_Person.Classes_ID LEFT OUTER JOIN
                                                    tb_MyUser ON Classes.MyUser_ID = tb_MyUser.isid LEFT OUTER JOIN
                                    (SELECT   AttendClassStatuss.Section_ID, AttendClassStatus.Student_isid
                                                         FROM      AttendClassStatuss INNER JOIN
                                                                         AttendClassStatus ON AttendClassStatuss.ID = AttendClassStatus.ID
                                                          WHERE (AttendClassStatus.AuditingStatus = 1)  AND (AttendClassStatus.lessonDate >= CONVERT(DATETIME, '{1} 00:00:00', 102)) AND 
                                (AttendClassStatus.lessonDate <= CONVERT(DATETIME, '{1} 23:59:59', 102)) {4}) AS aa ON aa.Student_isid = tb_Person.isid
                                     WHERE   (Parameters_Grade.ID = 37 AND Classes.Status = 1 AND Classes.IsDele = 0) AND (tb_Person.IsDele = 0) AND (tb_Person.RegisterStatus = 1) AND (tb_Person.CurrentStatus = 1) AND Classes.cDepCode = '{2}' AND Classes.Grade_ID = {3}
                                    GROUP BY Classes.ID, Classes.Name, Classes.cDepCode, Department.cDepName, Classes.Grade_ID, Parameters_Grade.Name, 
                                                    Classes.Professional_ID, Professional.Name, Classes.MyUser_ID, tb_MyUser.UserName
                                    ORDER BY Classes.Name",
                DT_Section.Rows[spSection_T.SelectedItemPosition]["Value"].ToString(),
                dtpDate_T.Text,
                DoWebService.CurrentUser.cDepCode,
                DT_Grade.Rows[spGrade_T.SelectedItemPosition]["Value"].ToString(),
                str_AttendClassStatus_QualityTypeMaintenance_ID);

            DataSet DS_Result = DoWebService.GetSqlDataSet(DoWebService.CurrentUser, strsql, out Error);
            if (Error != "没有错误!")
            {
                ShowAlert(string.Format("{0}", Error), "提示");
                return;
            }
            // Column names contain the section value, e.g. section 2 gives SectionID_2, so later
            // lookups must rebuild the same names.
            DT_statistical = DS_Result.Tables[0];

            // Student totals come from a separate query without the attendance join, so each
            // student counts once rather than once per record.
            str = " WHERE   (Classes.Status = 1 AND Classes.IsDele = 0) AND (tb_Person.IsDele = 0) AND (tb_Person.RegisterStatus = 1) AND (tb_Person.CurrentStatus = 1)";
            str += string.Format(" AND Classes.cDepCode = '{0}'", DoWebService.CurrentUser.cDepCode);
            str += string.Format(" AND Classes.Grade_ID = {0}", DT_Grade.Rows[spGrade_T.SelectedItemPosition]["Value"].ToString());
            strsql = string.Format(@"SELECT   Classes.ID, Classes.Name, COUNT(tb_Person.isid) AS StudentsNum
                                    FROM      Classes INNER JOIN
                                                    tb_Person ON Classes.ID = tb_Person.Classes_ID
                                    {0}
                                    GROUP BY Classes.ID, Classes.Name
                                    ", str);
            DS_Result = DoWebService.GetSqlDataSet(DoWebService.CurrentUser, strsql, out Error);
            if (Error != "没有错误!")
            {
                ShowAlert(string.Format("{0}", Error), "提示");
                return;
            }
            DataTable DT_detail_StudentNum = DS_Result.Tables[0];

            // Matches classes by ID text between the two results; a class with no student-count
            // row keeps StudentsNum as NULL and is not recomputed.
            for (int i = 0; i < DT_statistical.Rows.Count; i++)
            {
                for (int j = 0; j < DT_detail_StudentNum.Rows.Count; j++)
                {
                    if (DT_statistical.Rows[i]["ID"].ToString() == DT_detail_StudentNum.Rows[j]["ID"].ToString())
                    {
                        DT_statistical.Rows[i]["StudentsNum"] = DT_detail_StudentNum.Rows[j]["StudentsNum"];
                        strAttendClassStatuss_Section_ID = DT_Section.Rows[spSection_T.SelectedItemPosition]["Value"].ToString();
                        strSectionID_ = string.Format("SectionID_{0}", strAttendClassStatuss_Section_ID);
                        strActual_number_SectionID_ = string.Format("Actual_number_SectionID_{0}", strAttendClassStatuss_Section_ID);
                        // Rewrites the counts into attendance: with 40 students and 3 records,
                        // Actual_number becomes 37 and SectionID_ becomes 37 / 40.0 = 0.925.
                        int intStudentsNum = Convert.ToInt32(DT_statistical.Rows[i]["StudentsNum"]);
                        int intActual_number = intStudentsNum - Convert.ToInt32(DT_statistical.Rows[i][strSectionID_]);
                        DT_statistical.Rows[i][strActual_number_SectionID_] = intActual_number;
                        // Multiplying by 1.0 makes the division floating point; without it 37 / 40
                        // would be 0.
                        DT_statistical.Rows[i][strSectionID_] = Convert.ToDouble(intActual_number / (intStudentsNum * 1.0));
                    }
                }
            }

            // TableName carries the selected section value into the table handed to
            // Adapter_ClassAttendance_Query_1; it stays empty when no class matched.
            DT_statistical.TableName = strAttendClassStatuss_Section_ID;

            Adapter_ClassAttendance_Query_1 adapter = new Adapter_ClassAttendance_Query_1(this, DT_statistical);
            _lvstatistical.Adapter = adapter;

            string strStudentsNum_Sum = DT_statistical.Compute("sum(StudentsNum)", "1=1").ToString();
            // With no matched class there is no attendance column name to sum, so the footer is
            // left unchanged.
            if (string.IsNullOrEmpty(strActual_number_SectionID_))
            {
                return;
            }
            string strActual_number_Sum = DT_statistical.Compute("sum(" + strActual_number_SectionID_ + ")", "1=1").ToString();
            // Total students minus total present gives the absence total, e.g. 80 - 74 = 6.
            FooterView1.FindViewById<TextView>(Resource.Id.FooterContent).Text = "合计缺勤人数：" + (Convert.ToInt32(strStudentsNum_Sum) - Convert.ToInt32(strActual_number_Sum)).ToString();
        }
        /// <summary>
        /// 缺勤统计 查询
        /// </summary>
        private void xtpAbsenteeism_Search()
        {
            // Grade-wide category counts for the department, date and section; the result has no
            // Classes_ID, which steers a later category tap into the fallback query.
            strsql = string.Format(@"SELECT    
                                              AttendClassStatus.QualityTypeMaintenance_ID,  AttendClassStatus.QualityTypeMaintenance_Name, count(AttendClassStatus.QualityTypeMaintenance_Name) as Num
                                    FROM      AttendClassStatus INNER JOIN
                                                    AttendClassStatuss ON AttendClassStatus.ID = AttendClassStatuss.ID
                                    WHERE    (AttendClassStatus.lessonDate >= CONVERT(DATETIME, '{0} 00:00:00', 102)) 
                                                    AND (AttendClassStatus.lessonDate <= CONVERT(DATETIME, '{0} 23:59:59', 102)) AND 
                                                    (AttendClassStatus.AuditingStatus = 1) AND (AttendClassStatus.StudentsConductType = 1) AND (AttendClassStatuss.Section_ID = {1}) AND  (AttendClassStatus.cDepCode = '{2}') AND  (AttendClassStatus.Grade_ID = {3})
                                    group by  AttendClassStatus.QualityTypeMaintenance_ID,  AttendClassStatus.QualityTypeMaintenance_Name",
                dtpDate_T.Text,
                DT_Section.Rows[spSection_T.SelectedItemPosition]["Value"].ToString(),
                DoWebService.CurrentUser.cDepCode.Replace("'", "''"),
                DT_Grade.Rows[spGrade_T.SelectedItemPosition]["Value"].ToString());

            DataSet DS_Result = DoWebService.GetSqlDataSet(DoWebService.CurrentUser, strsql, out Error);
            if (Error != "没有错误!")
            {
                ShowAlert(string.Format("{0}", Error), "提示");
                return;
            }
            DT_Absenteeism = DS_Result.Tables[0];

            adapter_2 = new Adapter_ClassAttendance_Query_2(this, DT_Absenteeism);
            _lvAbsenteeism.Adapter = adapter_2;

            // Same footer total as the class drill-down, here over the whole grade.
            FooterView2.FindViewById<TextView>(Resource.Id.FooterContent).Text = "合计人数：" + DT_Absenteeism.Compute("sum(Num)", "1=1").ToString();
        }
        /// <summary>
        /// 缺勤明细 查询
        /// </summary>
        private void xtpdetail_Search()
        {
            // Lists every audited absence record of the grade, section and department for the day,
            // ordered by class so one class's records stay together.
            strsql = string.Format(@"SELECT   AttendClassStatus.Student_isid, AttendClassStatus.StudentID, AttendClassStatus.StudentName, 
                                                    AttendClassStatus.StudentCode, AttendClassStatus.Grade_ID, AttendClassStatus.Grade_Name, 
                                                    AttendClassStatus.Classes_ID, AttendClassStatus.Classes_Name, AttendClassStatus.Professional_ID, 
                                                    AttendClassStatus.Professional_Name, AttendClassStatus.DataSetID, AttendClassStatus.cDepCode, 
                                                    AttendClassStatus.cDepName, AttendClassStatus.StudentsConductType, 
                                                    AttendClassStatus.StudentsConductType_Name, AttendClassStatus.QualityTypeMaintenance_ID, 
                                                    AttendClassStatus.QualityTypeMaintenance_Name, AttendClassStatus.Cause, AttendClassStatus.lessonDate, 
                                                    AttendClassStatuss.Section_ID, AttendClassStatuss.Section_Name, AttendClassStatuss.Score, 
                                                    AttendClassStatus.Maker
                                    FROM      AttendClassStatus INNER JOIN
                                                    AttendClassStatuss ON AttendClassStatus.ID = AttendClassStatuss.ID
                                    WHERE    (AttendClassStatus.lessonDate >= CONVERT(DATETIME, '{0} 00:00:00', 102)) 
                                                    AND (AttendClassStatus.lessonDate <= CONVERT(DATETIME, '{0} 23:59:59', 102)) AND 
                                                    (AttendClassStatus.AuditingStatus = 1) AND (AttendClassStatus.StudentsConductType = 1) AND  (AttendClassStatuss.Section_ID = {1}) AND  (AttendClassStatus.cDepCode = '{2}') AND  (AttendClassStatus.Grade_ID = {3})
                                    ORDER BY AttendClassStatus.Classes_Name,AttendClassStatus.StudentsConductType, AttendClassStatus.QualityTypeMaintenance_ID",
                dtpDate_T.Text,
                DT_Section.Rows[spSection_T.SelectedItemPosition]["Value"].ToString(),
                DoWebService.CurrentUser.cDepCode.Replace("'", "''"),
                DT_Grade.Rows[spGrade_T.SelectedItemPosition]["Value"].ToString());

            // On error the old detail list stays, since the adapter is replaced only after a
            // successful load.
            DataSet DS_Result = DoWebService.GetSqlDataSet(DoWebService.CurrentUser, strsql, out Error);
            if (Error != "没有错误!")
            {
                ShowAlert(string.Format("{0}", Error), "提示");
                return;
            }
            DT_detail = DS_Result.Tables[0];
            adapter_3 = new Adapter_ClassAttendance_Query_3(this, DT_detail);
            _lvdetail.Adapter = adapter_3;
        }
        /// <summary>
        /// Date picker in a dialog; confirming writes yyyy-MM-dd into the button text, the format
        /// the queries splice into their date ranges. Cancel changes nothing.
        /// </summary>
        private void dtpDate_T_Click(object sender, EventArgs e)
        {
            Android.App.AlertDialog.Builder alert = new Android.App.AlertDialog.Builder(this);

            alert.SetTitle("查询日期");
            DatePicker dp = new DatePicker(this);
            alert.SetView(dp);
            alert.SetIcon(Resource.Drawable.ico);
            alert.SetPositiveButton("确定", (senderAlert, args) =>
            {
                // Only the date part of the picker value is kept, formatted to match the text set
                // in OnCreate.
                dtpDate_T.Text = dp.DateTime.ToString("yyyy-MM-dd");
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
        /// Changing the grade or section runs no query; new selections take effect at the next
        /// search or row tap.
        /// </summary>
        private void spGrade_T_SelectedIndexChanged(object sender, AdapterView.ItemSelectedEventArgs e)
        {
        }
        private void spSection_T_SelectedIndexChanged(object sender, AdapterView.ItemSelectedEventArgs e)
        {
        }
        /// <summary>
        /// Nothing beyond the base call is released here.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
        }
    }
}
