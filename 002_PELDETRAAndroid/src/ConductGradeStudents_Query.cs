/*
 * Shows one student's conduct scores for a chosen year and term on four tabs: a class ranking, a
 * per-category summary, single conduct records, and per-section attendance lines. OnCreate fills
 * the year, term and conduct-type spinners, partly from system parameters fetched through
 * DoWebService, and gives each of the four lists a header and a footer. The search button runs the
 * query for whichever tab is selected. Tapping a row in lists 1 to 3 queries the next tab's data
 * for that row and switches to it, so the lists form a drill-down chain. Each list query is built
 * as SQL text, sent through GetQueryTable, and kept in a DataTable field that the matching click
 * handler later indexes by list position.
 */
using System;

using Android.App;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using System.Data;
using System.Collections;
using System.IO;
using static Android.Media.MediaPlayer;
using System.Collections.Generic;
using System.Linq;
using Android.Util;
using Android.Webkit;

namespace APP_WebServers
{
    /// <summary>
    /// The theme has no action bar, so the page title is written into a TextView of the layout in
    /// OnCreate instead.
    /// </summary>
    [Activity(Label = "操行成绩查询",  Theme = "@style/AppTheme.NoActionBar")]
    public class ConductGradeStudents_Query : Activity
    {
        /// <summary>
        /// Term rows from the system parameters. Name fills the term spinner. Value is a month
        /// number used both to pick the default term and as the start month of every query's date
        /// range. Value1 is how many months that range spans.
        /// </summary>
        DataTable DT_SchoolTerm;
        /// <summary>
        /// DT_Year is built locally in OnCreate. The other three back lists 1 to 3. Each is
        /// replaced only when a query returns a table, and row i of each table sits at list
        /// position i + 1 because of the header view.
        /// </summary>
        DataTable DT_Year, DT_Student, DT_AttendClassStatus, DT_ConductDetailed;
        /// <summary>
        /// DT_CheckOnWorkAttendanceDetailed backs list 4. DT_StudentsConductType backs the type
        /// spinner and carries an extra leading row valued -1 that means no type filter.
        /// </summary>
        DataTable DT_CheckOnWorkAttendanceDetailed, DT_StudentsConductType;
        /// <summary>
        /// System parameter table read once in OnCreate to work out the current year and week.
        /// </summary>
        DataTable DT;
        /// <summary>
        /// Scratch row, reused for the year rows and for the inserted leading row of the
        /// conduct-type table.
        /// </summary>
        DataRow DR;
        /// <summary>
        /// Receives the out text of each web-service call. Callers compare it with the fixed
        /// success text and show anything else in an alert.
        /// </summary>
        string Error;
        /// <summary>
        /// Holds the SQL text of whichever list query was built most recently.
        /// </summary>
        string strsql;
        List<string> Records = new List<string>();
        /// <summary>
        /// Reused for each spinner: a new adapter is created each time from AL.
        /// </summary>
        ArrayAdapter AA;
        /// <summary>
        /// Cleared and refilled with the Name column before each spinner adapter is made, so a
        /// spinner position equals the row index of the table it was filled from.
        /// </summary>
        ArrayList AL = new ArrayList();
        ImageButton btnSearch_T;

        /// <summary>
        /// One list per tab, in drill-down order: ranking, category summary, single records,
        /// section lines.
        /// </summary>
        ListView _lv1, _lv2, _lv3, _lv4;
        Spinner spYear_T, spSchoolTerm_T, spStudentsConductType_T;
        /// <summary>
        /// HeaderView is reassigned for each list, so only the last header stays referenced. The
        /// footers are kept in separate fields because the query methods write score totals into
        /// footers 2 to 4.
        /// </summary>
        View HeaderView, FooterView1, FooterView2, FooterView3, FooterView4;
        TextView tvLabel;
        /// <summary>
        /// Tabs are reached by tag from the click handlers and by child index from the search
        /// button.
        /// </summary>
        TabHost tabHost_Select;
        /// <summary>
        /// Child i of this widget is the tab added i-th in OnCreate; btnSearch_T_Click relies on
        /// that order.
        /// </summary>
        TabWidget tabs;

        /// <summary>
        /// Each adapter is recreated with the new table on every query rather than updated in
        /// place.
        /// </summary>
        Adapter_ConductGradeStudents_Query_1 adapter_1;
        Adapter_ConductGradeStudents_Query_2 adapter_2;
        Adapter_ConductGradeStudents_Query_3 adapter_3;
        Adapter_ConductGradeStudents_Query_4 adapter_4;
        /// <summary>
        /// Builds the page in a fixed order: tabs, year spinner, term spinner, conduct-type
        /// spinner, user labels, the four lists, then the search button. A failed parameter fetch
        /// returns early and the steps after it do not run, including wiring the search button. No
        /// list query runs here; lists stay empty until the button or a row is tapped.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // The layout must be set before any FindViewById call below, or those lookups find
            // nothing.
            SetContentView(Resource.Layout.LayoutConductGradeStudents_Query);

            //---------------------------------------------------------
            // 抬头页
            //---------------------------------------------------------
            tvLabel = this.FindViewById<TextView>(Resource.Id.tvLabel);
            // The same title also appears in the activity label.
            tvLabel.Text = "操行成绩查询";

            tabHost_Select = this.FindViewById<TabHost>(Resource.Id.tabHost_Select);
            // A TabHost found by id must have Setup called before tabs are added to it.
            tabHost_Select.Setup();

            LinearLayout ll_xtpStudent = this.FindViewById<LinearLayout>(Resource.Id.ll_xtpStudent);
            LinearLayout ll_xtpAttendClassStatus = this.FindViewById<LinearLayout>(Resource.Id.ll_xtpAttendClassStatus);
            LinearLayout ll_xtpConductDetailed = this.FindViewById<LinearLayout>(Resource.Id.ll_xtpConductDetailed);
            LinearLayout ll_xtpCheckOnWorkAttendanceDetailed = this.FindViewById<LinearLayout>(Resource.Id.ll_xtpCheckOnWorkAttendanceDetailed);
            // Each tab spec pairs a tag with one of the four content layouts. The tags are what
            // the click handlers pass to SetCurrentTabByTag when they jump to the next tab.
            TabHost.TabSpec tab1 = tabHost_Select.NewTabSpec("llStudent");
            //使用setIndicator加载头页
            tab1.SetIndicator("操行查询");
            //使用setContent加载内容
            tab1.SetContent(Resource.Id.ll_xtpStudent);
            tabHost_Select.AddTab(tab1);

            // Target tab of _lv1_Click.
            TabHost.TabSpec tab2 = tabHost_Select.NewTabSpec("llAttendClassStatus");
            tab2.SetIndicator("分类汇总");
            tab2.SetContent(Resource.Id.ll_xtpAttendClassStatus);
            tabHost_Select.AddTab(tab2);

            // Target tab of _lv2_Click.
            TabHost.TabSpec tab3 = tabHost_Select.NewTabSpec("llConductDetailed");
            tab3.SetIndicator("操行明细");
            tab3.SetContent(Resource.Id.ll_xtpConductDetailed);
            tabHost_Select.AddTab(tab3);

            // Target tab of _lv3_Click, used only for records of conduct type 1.
            TabHost.TabSpec tab4 = tabHost_Select.NewTabSpec("llCheckOnWorkAttendanceDetailed");
            tab4.SetIndicator("课堂考勤");
            tab4.SetContent(Resource.Id.ll_xtpCheckOnWorkAttendanceDetailed);
            tabHost_Select.AddTab(tab4);

            // Read after all four AddTab calls, so it holds one indicator child per tab.
            tabs = tabHost_Select.TabWidget;

            // Fixes each indicator's height at 120 (layout heights are in pixels) and its title at
            // 14 dip.
            for (int i = 0; i < tabs.ChildCount; i++)
            {
                tabs.GetChildAt(i).LayoutParameters.Height = 120;
                //取页卡上的TextView 
                TextView tv1 = tabs.GetChildAt(i).FindViewById<TextView>(Android.Resource.Id.Title);
                tv1.SetTextSize(ComplexUnitType.Dip, 14);

            }

            //---------------------------------------------------------
            // 第一部分, 年度
            //---------------------------------------------------------
            DT_Year = new DataTable();
            DT_Year.Columns.Add("Name");
            DT_Year.Columns.Add("Value");
            // Adds four years, newest first: the current year and the three before it. In 2025
            // that gives rows 2025, 2024, 2023, 2022 at positions 0 to 3. Name and Value are the
            // same, so either column yields the year.
            int d = DateTime.Now.Year;
            for (int j = d; j > d - 4; j--)
            {
                DR = DT_Year.NewRow();
                DR["Name"] = j;
                DR["Value"] = j;
                DT_Year.Rows.Add(DR);
            }

            AL.Clear();
            // Spinner items follow the table's row order, which keeps spinner position and DT_Year
            // row index equal.
            for (int i = 0; i < DT_Year.Rows.Count; i++)
            {
                AL.Add(DT_Year.Rows[i]["Name"].ToString());
            }
            // The item layout and drop-down layout are shared by all three spinners.
            AA = new ArrayAdapter(this, Resource.Layout.SpinnerItemsText, AL);
            AA.SetDropDownViewResource(Resource.Layout.SpinnerDropDownItem);

            spYear_T = FindViewById<Spinner>(Resource.Id.spYear_T);
            spYear_T.Adapter = AA;

            // On failure the alert is shown and OnCreate stops here, before the term and type
            // spinners are built.
            DT = DoWebService.GetSystemParameters(DoWebService.CurrentUser, "114", null, out Error);
            if (Error != "没有错误!")
            {
                ShowAlert(string.Format("{0}", Error), "提示");
                return;
            }

            string CurrentYear, CurrentTerm;
            int CurrentWeek;

            // Derives the current school year, term and week from today's date and the fetched
            // parameters. Only the year and the week are used below.
            CommonLogic.GetTermAndWeekly(DateTime.Now, DT, out CurrentYear, out CurrentTerm, out CurrentWeek);
            // In week 1 the year row whose Name equals CurrentYear is selected. If no row matches,
            // the spinner keeps its first item. In any other week the newest year, position 0, is
            // selected.
            if (CurrentWeek == 1)
            {
                for (int i = 0; i < DT_Year.Rows.Count; i++)
                {
                    if (DT_Year.Rows[i]["Name"].ToString() == CurrentYear)
                    {
                        spYear_T.SetSelection(i);
                    }
                }
            }
            else
            {
                spYear_T.SetSelection(0);
            }

            //---------------------------------------------------------
            // 第二部分, 学期
            //---------------------------------------------------------
            DT_SchoolTerm = DoWebService.GetSystemParameters(DoWebService.CurrentUser, "46", null, out Error);
            if (Error != "没有错误!")
            {
                ShowAlert(string.Format("{0}", Error), "提示");
                return;
            }

            AL.Clear();
            for (int i = 0; i < DT_SchoolTerm.Rows.Count; i++)
            {
                AL.Add(DT_SchoolTerm.Rows[i]["Name"].ToString());
            }

            AA = new ArrayAdapter(this, Resource.Layout.SpinnerItemsText, AL);
            AA.SetDropDownViewResource(Resource.Layout.SpinnerDropDownItem);

            spSchoolTerm_T = FindViewById<Spinner>(Resource.Id.spSchoolTerm_T);
            spSchoolTerm_T.Adapter = AA;

            // Reads the start months of the first two term rows. The table needs at least two
            // rows, otherwise Rows[1] throws.
            int ST1 = Convert.ToInt32(DT_SchoolTerm.Rows[0]["Value"].ToString());
            int ST2 = Convert.ToInt32(DT_SchoolTerm.Rows[1]["Value"].ToString());
            int ST = DateTime.Now.Month;

            // Picks the second term when the current month is from row 1's month up to but not
            // including row 0's month. For example, with row 0 at 9 and row 1 at 3: month 5 gives
            // 3 <= 5 < 9 and selects position 1, while month 10 or month 1 fails the test and
            // selects position 0.
            if (ST2 <= ST && ST < ST1)
            {
                spSchoolTerm_T.SetSelection(1);
            }
            else
            {
                spSchoolTerm_T.SetSelection(0);
            }

            //---------------------------------------------------------
            // 第三部分, 操行类型
            //---------------------------------------------------------
            DT_StudentsConductType = DoWebService.GetSystemParameters(DoWebService.CurrentUser, "47", null, out Error);
            if (Error != "没有错误!")
            {
                ShowAlert(string.Format("{0}", Error), "提示");
                return;
            }

            // Inserts a leading row valued -1 at index 0 of the fetched table itself, so spinner
            // position 0 is that row and every later position still equals its row index.
            // xtpCheckOnWorkAttendanceDetailed_Search treats -1 as no type filter.
            DR = DT_StudentsConductType.NewRow();
            DR["Name"] ="全部";
            DR["Value"] = -1;
            DT_StudentsConductType.Rows.InsertAt(DR, 0);

            AL.Clear();
            for (int i = 0; i < DT_StudentsConductType.Rows.Count; i++)
            {
                AL.Add(DT_StudentsConductType.Rows[i]["Name"].ToString());
            }

            AA = new ArrayAdapter(this, Resource.Layout.SpinnerItemsText, AL);
            AA.SetDropDownViewResource(Resource.Layout.SpinnerDropDownItem);

            spStudentsConductType_T = FindViewById<Spinner>(Resource.Id.spStudentsConductType_T);
            spStudentsConductType_T.Adapter = AA;
            // Defaults to the leading -1 row, so the attendance search is unfiltered by type until
            // the user picks one.
            spStudentsConductType_T.SetSelection(0);

            //---------------------------------------------------------
            //---------------------------------------------------------
            TextView tvForm1a;
            TextView tvForm1b;
            TextView tvForm1c;

            tvForm1a = FindViewById<TextView>(Resource.Id.tvForm1a);
            tvForm1b = FindViewById<TextView>(Resource.Id.tvForm1b);
            tvForm1c = FindViewById<TextView>(Resource.Id.tvForm1c);

            // The three labels show the signed-in user's name, class and major, taken from
            // DoWebService.CurrentUser.
            tvForm1a.Text = "姓名:" + DoWebService.CurrentUser.AccountName;
            tvForm1b.Text = "班级:" + DoWebService.CurrentUser.Classes_Name;
            tvForm1c.Text = "专业:" + DoWebService.CurrentUser.Professional_Name;

            _lv1 = FindViewById<ListView>(Resource.Id.xlv1);
            //----添加绑定ItemClick-----------------------
            _lv1.ItemClick += new EventHandler<AdapterView.ItemClickEventArgs>(_lv1_Click);

            // The header takes list position 0, so every click handler subtracts 1 from e.Position
            // to reach the DataTable row.
            HeaderView = LayoutInflater.Inflate(Resource.Layout.CheckOnWorkAttendanceDetailed_List_Header, null);
            _lv1.AddHeaderView(HeaderView);

            TextView tbv1 = HeaderView.FindViewById<TextView>(Resource.Id.tvList_INFO);
            // Column titles are aligned with spaces to match the row layout of adapter_1.
            tbv1.Text = "         序号     姓名         课堂       日常       操成       名次";

            // The footer takes the last position, Rows.Count + 1. The query methods write no score
            // total into this first footer.
            FooterView1 = LayoutInflater.Inflate(Resource.Layout.CheckOnWorkAttendanceDetailed_LogList_footer, null);
            _lv1.AddFooterView(FooterView1);

            //---------------------------------------------------------
            // 第二部分, 在ListView控件中添加HEAD和FOOT
            //---------------------------------------------------------
            _lv2 = FindViewById<ListView>(Resource.Id.xlv2);
            //----添加绑定ItemClick-----------------------
            _lv2.ItemClick += new EventHandler<AdapterView.ItemClickEventArgs>(_lv2_Click);

            // Same header layout as list 1, with its own column titles.
            HeaderView = LayoutInflater.Inflate(Resource.Layout.CheckOnWorkAttendanceDetailed_List_Header, null);
            _lv2.AddHeaderView(HeaderView);

            TextView tbv2 = HeaderView.FindViewById<TextView>(Resource.Id.tvList_INFO);
            tbv2.Text = "序号     操行类型               类型                 级别         分值";

            // Receives the sum of TotalScore after each category query.
            FooterView2 = LayoutInflater.Inflate(Resource.Layout.CheckOnWorkAttendanceDetailed_LogList_footer, null);
            _lv2.AddFooterView(FooterView2);

            //---------------------------------------------------------
            // 第三部分, 在ListView控件中添加HEAD和FOOT
            //---------------------------------------------------------
            _lv3 = FindViewById<ListView>(Resource.Id.xlv3);
            //----添加绑定ItemClick-----------------------
            _lv3.ItemClick += new EventHandler<AdapterView.ItemClickEventArgs>(_lv3_Click);

            // Header for the single-record list, which adds a date column.
            HeaderView = LayoutInflater.Inflate(Resource.Layout.CheckOnWorkAttendanceDetailed_List_Header, null);
            _lv3.AddHeaderView(HeaderView);

            TextView tbv3 = HeaderView.FindViewById<TextView>(Resource.Id.tvList_INFO);
            tbv3.Text = "序号     操行类型           类型           级别       分值    日期";

            // Receives the sum of TotalScore after each record query.
            FooterView3 = LayoutInflater.Inflate(Resource.Layout.CheckOnWorkAttendanceDetailed_LogList_footer, null);
            _lv3.AddFooterView(FooterView3);

            //---------------------------------------------------------
            // 第四部分, 在ListView控件中添加HEAD和FOOT
            //---------------------------------------------------------
            _lv4 = FindViewById<ListView>(Resource.Id.xlv4);
            //----添加绑定ItemClick-----------------------
            _lv4.ItemClick += new EventHandler<AdapterView.ItemClickEventArgs>(_lv4_Click);

            // Header for the section list; its third column is the section instead of the level.
            HeaderView = LayoutInflater.Inflate(Resource.Layout.CheckOnWorkAttendanceDetailed_List_Header, null);
            _lv4.AddHeaderView(HeaderView);

            TextView tbv4 = HeaderView.FindViewById<TextView>(Resource.Id.tvList_INFO);
            tbv4.Text = "序号   操行类型         类型            节次         分值     日期";

            // Receives the sum of Score, the per-section column, rather than TotalScore.
            FooterView4 = LayoutInflater.Inflate(Resource.Layout.CheckOnWorkAttendanceDetailed_LogList_footer, null);
            _lv4.AddFooterView(FooterView4);

            //---------------------------------------------------------
            // 第五部分, 查询按钮
            //---------------------------------------------------------
            btnSearch_T = FindViewById<ImageButton>(Resource.Id.ibtSearch);

            // The button has no query of its own: it runs the search for the currently selected
            // tab.
            btnSearch_T.Click += btnSearch_T_Click;
        }

        //显示信息
        public void ShowAlert(string message, string Title)
        {
            // Builds the dialog from a custom layout instead of the builder's own title and
            // message, so title and text are written into that layout's views.
            View view = LayoutInflater.Inflate(Resource.Layout.UpdateAlert, null);
            AlertDialog alertDialog = new AlertDialog.Builder(this).Create();
            TextView tv_Message = (TextView)view.FindViewById(Resource.Id.tvMessage);
            TextView tvTitle = (TextView)view.FindViewById(Resource.Id.tv);
            Button btnCancel = (Button)view.FindViewById(Resource.Id.btnCancel);
            // Only the OK button stays visible, and it just dismisses the dialog.
            Button btnOK = (Button)view.FindViewById(Resource.Id.btnOK);
            tvTitle.Text = Title;
            tv_Message.Text = message;
            btnOK.Click += (object sender, EventArgs e) =>
            {
                alertDialog.Dismiss();
            };
            // Gone also removes the cancel button's space from the layout.
            btnCancel.Visibility = ViewStates.Gone;
            alertDialog.SetView(view);
            // Showing is posted to the UI thread so the method works from any thread.
            this.RunOnUiThread(() =>
            {

                alertDialog.Show();
                // Window styling is applied after Show. The window background is cleared so the
                // inflated layout's own look shows, and the content behind is dimmed to 40%.
                alertDialog.Window.SetBackgroundDrawable(null);
                alertDialog.Window.SetDimAmount(0.40f);
            });
        }


        //---------------------------------------------------------
        // 1
        //---------------------------------------------------------
        private void _lv1_Click(object sender, AdapterView.ItemClickEventArgs e)
        {
            // Ignores the header and the footer. With 3 rows the data sits at positions 1 to 3,
            // the header at 0 and the footer at 4, and 4 - 1 == 3 matches Rows.Count.
            if (e.Position == 0 || DT_Student.Rows.Count == (e.Position - 1)) return;

            // The tab switch happens before the query, so if the query fails the user sees tab 2
            // with its previous contents.
            tabHost_Select.SetCurrentTabByTag("llAttendClassStatus");
            //---------------------------------------------------------
            string WhereStr = " WHERE  (1=1) ";


            // Date range shared by every query. With year 2024, term Value 9 and Value1 5, bt is
            // "2024/9/01" and the end date is five months later, 2025-02-01.
            string CurrentYear=DT_Year.Rows[spYear_T.SelectedItemPosition]["Value"].ToString();
            // The start date is always the first day of the term's start month in the selected
            // year.
            string bt = string.Format("{0}/{1}/01", CurrentYear, DT_SchoolTerm.Rows[spSchoolTerm_T.SelectedItemPosition]["Value"].ToString());
            string et;
            DateTime ST = Convert.ToDateTime(bt);
            // Value1 is found by selecting term rows whose Name equals the selected row's Name and
            // taking the first match. AddMonths rolls over into the next year when needed.
            ST = ST.AddMonths(Convert.ToInt32(
                                              DT_SchoolTerm.Select(
                                                                   string.Format("Name='{0}'", 
                                                                   DT_SchoolTerm.Rows[spSchoolTerm_T.SelectedItemPosition]["Name"].ToString())
                                                                        )[0]["Value1"].ToString()
                                              )
                             );
            // ToShortDateString formats with the device's current culture before the date is
            // placed in the SQL text.
            et = ST.ToShortDateString();

            // Both ends are inclusive: from midnight of the start day to 23:59:59 of the end day.
            WhereStr += string.Format(" AND  (AttendClassStatus.lessonDate >= CONVERT(DATETIME, '{0} 00:00:00', 102)) AND \r\n" +
                                       "                                        (AttendClassStatus.lessonDate <= CONVERT(DATETIME, '{1} 23:59:59', 102))",
                                                                                                                                                   bt, et);

            //班级数据限制
            WhereStr += string.Format(" AND AttendClassStatus.cDepCode = '{0}'", DoWebService.CurrentUser.cDepCode);

            //班级数据集限制
            WhereStr += string.Format(" AND (AttendClassStatus.DataSetID = '{0}')", DoWebService.CurrentUser.DataSetID);

            // Only audited records count toward any total on this page.
            WhereStr += string.Format(" AND (AttendClassStatus.AuditingStatus = 1)");

            //---------------------------------------------------------
            //查询学生，班级，专业
            WhereStr += string.Format(" AND (AttendClassStatus.Student_isid = {0})", DT_Student.Rows[e.Position - 1]["Student_isid"].ToString());

            // Groups the tapped student's audited records into one row per conduct type, category
            // and level, summing TotalScore. The columns match xtpAttendClassStatus_Search, so
            // both feed adapter_2 and _lv2_Click the same shape. No class or account filter is
            // added: the student is identified only by Student_isid.
            strsql = string.Format(@"SELECT   Student_isid, StudentID, StudentName, StudentCode, Grade_ID, Grade_Name, Classes_ID, Classes_Name, 
                                                    Professional_ID, Professional_Name, DataSetID, cDepCode, cDepName, 
                                                    StudentsConductType, StudentsConductType_Name, QualityTypeMaintenance_ID, QualityTypeMaintenance_Name, 
                                                    QualityTypeMaintenances_IDs, QualityTypeMaintenances_Levels, SUM(TotalScore) AS TotalScore
                                    FROM      AttendClassStatus
                                    {0}
                                    GROUP BY Student_isid, StudentID, StudentName, StudentCode, Grade_ID, Grade_Name, Classes_ID, Classes_Name, 
                                                    Professional_ID, Professional_Name, DataSetID, cDepCode, cDepName, StudentsConductType, 
                                                    QualityTypeMaintenance_ID, AuditingStatus, StudentsConductType_Name, QualityTypeMaintenance_Name, 
                                                    QualityTypeMaintenances_IDs, QualityTypeMaintenances_Levels
                                    ORDER BY StudentCode, StudentsConductType, QualityTypeMaintenance_ID", WhereStr);

            // A null result means an alert was already shown. The previous table and adapter stay
            // in place.
            DataTable dt = GetQueryTable(strsql);
            if (dt == null) return;
            DT_AttendClassStatus = dt;

            // The new adapter replaces the old one, so list 2 shows only this student's
            // categories.
            adapter_2 = new Adapter_ConductGradeStudents_Query_2(this, DT_AttendClassStatus);
            _lv2.Adapter = adapter_2;

            //---------------------------------------------------------
            FooterView2.FindViewById<TextView>(Resource.Id.tvList_LogInfo).Text = "分值合计:" + DT_AttendClassStatus.Compute("sum(TotalScore)", "1=1").ToString();
        }

        //---------------------------------------------------------
        // 2
        //---------------------------------------------------------
        private void _lv2_Click(object sender, AdapterView.ItemClickEventArgs e)
        {
            // Same header and footer guard as _lv1_Click, against the category table.
            if (e.Position == 0 || DT_AttendClassStatus.Rows.Count == (e.Position - 1)) return;

            // Switches to the single-record tab before querying, as _lv1_Click does for tab 2.
            tabHost_Select.SetCurrentTabByTag("llConductDetailed");
            //---------------------------------------------------------
            string WhereStr = " WHERE  (1=1) ";

            string CurrentYear = DT_Year.Rows[spYear_T.SelectedItemPosition]["Value"].ToString();
            string bt = string.Format("{0}/{1}/01", CurrentYear, DT_SchoolTerm.Rows[spSchoolTerm_T.SelectedItemPosition]["Value"].ToString());
            string et;
            DateTime ST = Convert.ToDateTime(bt);
            ST = ST.AddMonths(Convert.ToInt32(
                                              DT_SchoolTerm.Select(
                                                                   string.Format("Name='{0}'",
                                                                   DT_SchoolTerm.Rows[spSchoolTerm_T.SelectedItemPosition]["Name"].ToString())
                                                                        )[0]["Value1"].ToString()
                                              )
                             );
            et = ST.ToShortDateString();

            WhereStr += string.Format(" AND  (AttendClassStatus.lessonDate >= CONVERT(DATETIME, '{0} 00:00:00', 102)) AND \r\n" +
                                       "                                        (AttendClassStatus.lessonDate <= CONVERT(DATETIME, '{1} 23:59:59', 102))",
                                                                                                                                                   bt, et);

            //班级数据限制
            WhereStr += string.Format(" AND AttendClassStatus.cDepCode = '{0}'", DoWebService.CurrentUser.cDepCode);

            //班级数据集限制
            WhereStr += string.Format(" AND (AttendClassStatus.DataSetID = '{0}')", DoWebService.CurrentUser.DataSetID);

            WhereStr += string.Format(" AND (AttendClassStatus.AuditingStatus = 1)");

            //---------------------------------------------------------
            //查询学生，班级，专业
            WhereStr += string.Format(" AND (AttendClassStatus.Student_isid = {0})", DT_AttendClassStatus.Rows[e.Position - 1]["Student_isid"].ToString());
            // These conditions repeat the group key of the tapped summary row, so the query
            // returns exactly the records that were summed into it.
            WhereStr += string.Format(" AND (AttendClassStatus.StudentsConductType = {0})", DT_AttendClassStatus.Rows[e.Position - 1]["StudentsConductType"].ToString());
            WhereStr += string.Format(" AND (AttendClassStatus.QualityTypeMaintenance_ID = {0})", DT_AttendClassStatus.Rows[e.Position - 1]["QualityTypeMaintenance_ID"].ToString());
            // A NULL column in the grouped row arrives as DBNull, whose ToString is empty. SQL
            // equality never matches NULL, so that case needs IS NULL to find the same records.
            if(string.IsNullOrEmpty(DT_AttendClassStatus.Rows[e.Position - 1]["QualityTypeMaintenances_IDs"].ToString().Trim()))
            {
                WhereStr += string.Format(" AND (AttendClassStatus.QualityTypeMaintenances_IDs IS NULL)");
            }
            else
            {
                // The trimmed value is inserted without quotes and is compared as a bare SQL
                // literal.
                WhereStr += string.Format(" AND (AttendClassStatus.QualityTypeMaintenances_IDs = {0})", DT_AttendClassStatus.Rows[e.Position - 1]["QualityTypeMaintenances_IDs"].ToString().Trim());
            }

            // Lists the single records, with cause, score, date and maker, in the same column
            // shape as xtpConductDetailed_Search so adapter_3 and _lv3_Click can read either.
            strsql = string.Format(@"SELECT  ID, Student_isid, StudentID, StudentName, StudentCode, Grade_ID, Grade_Name, Classes_ID, Classes_Name, 
                                                    Professional_ID, Professional_Name, DataSetID, cDepCode, cDepName, StudentsConductType, 
                                                    StudentsConductType_Name, QualityTypeMaintenance_ID, QualityTypeMaintenance_Name, 
                                                    QualityTypeMaintenances_IDs, QualityTypeMaintenances_Levels, Cause, TotalScore, lessonDate, Maker
                                    FROM      AttendClassStatus
                                    {0}
                                    ORDER BY StudentCode, StudentsConductType, QualityTypeMaintenance_ID", WhereStr);

            // On failure the previous single-record list is kept.
            DataTable dt = GetQueryTable(strsql);
            if (dt == null) return;
            DT_ConductDetailed = dt;

            // List 3 now holds only the records behind the tapped category row.
            adapter_3 = new Adapter_ConductGradeStudents_Query_3(this, DT_ConductDetailed);
            _lv3.Adapter = adapter_3;

            //---------------------------------------------------------
            FooterView3.FindViewById<TextView>(Resource.Id.tvList_LogInfo).Text = "分值合计:" + DT_ConductDetailed.Compute("sum(TotalScore)", "1=1").ToString();
        }

        //---------------------------------------------------------
        // 3
        //---------------------------------------------------------
        private void _lv3_Click(object sender, AdapterView.ItemClickEventArgs e)
        {
            // Header and footer guard. The tab is not switched yet, because only type 1 records go
            // on to tab 4.
            if (e.Position == 0 || DT_ConductDetailed.Rows.Count == (e.Position - 1)) return;

            //---------------------------------------------------------
            string WhereStr = " WHERE  (1=1) ";

            string CurrentYear = DT_Year.Rows[spYear_T.SelectedItemPosition]["Value"].ToString();
            string bt = string.Format("{0}/{1}/01", CurrentYear, DT_SchoolTerm.Rows[spSchoolTerm_T.SelectedItemPosition]["Value"].ToString());
            string et;
            DateTime ST = Convert.ToDateTime(bt);
            ST = ST.AddMonths(Convert.ToInt32(
                                              DT_SchoolTerm.Select(
                                                                   string.Format("Name='{0}'",
                                                                   DT_SchoolTerm.Rows[spSchoolTerm_T.SelectedItemPosition]["Name"].ToString())
                                                                        )[0]["Value1"].ToString()
                                              )
                             );
            et = ST.ToShortDateString();

            WhereStr += string.Format(" AND  (AttendClassStatus.lessonDate >= CONVERT(DATETIME, '{0} 00:00:00', 102)) AND \r\n" +
                                       "                                        (AttendClassStatus.lessonDate <= CONVERT(DATETIME, '{1} 23:59:59', 102))",
                                                                                                                                                   bt, et);

            //班级数据限制
            WhereStr += string.Format(" AND AttendClassStatus.cDepCode = '{0}'", DoWebService.CurrentUser.cDepCode);

            //班级数据集限制
            WhereStr += string.Format(" AND (AttendClassStatus.DataSetID = '{0}')", DoWebService.CurrentUser.DataSetID);

            WhereStr += string.Format(" AND (AttendClassStatus.AuditingStatus = 1)");

            //---------------------------------------------------------
            //查询学生，班级，专业

            WhereStr += string.Format(" AND (AttendClassStatus.Student_isid = {0})", DT_ConductDetailed.Rows[e.Position - 1]["Student_isid"].ToString());
            // ID narrows the query to the one tapped record; the join below expands it into that
            // record's section lines.
            WhereStr += string.Format(" AND (AttendClassStatus.ID = {0})", DT_ConductDetailed.Rows[e.Position - 1]["ID"].ToString());

            // 课堂考勤, 日常质量评价
            if (DT_ConductDetailed.Rows[e.Position - 1]["StudentsConductType"].ToString() == "1")
            {
                // Type 1 records have section lines, so the view moves to tab 4 before the query.
                tabHost_Select.SetCurrentTabByTag("llCheckOnWorkAttendanceDetailed");

                // Repeats the type condition already implied by the tapped record's ID.
                WhereStr += string.Format(" AND (AttendClassStatus.StudentsConductType = {0})", DT_ConductDetailed.Rows[e.Position - 1]["StudentsConductType"].ToString());
            }
            else
            {
                // Any other type has no section lines. Its Cause, if present, is shown as a long
                // toast, and the method returns without a query while the tab stays on list 3.
                if(!string.IsNullOrEmpty(DT_ConductDetailed.Rows[e.Position - 1]["Cause"].ToString()))
                {
                    Toast.MakeText(this, DT_ConductDetailed.Rows[e.Position - 1]["Cause"].ToString(), ToastLength.Long).Show();
                }
                return;
            }

            // The inner join produces one row per section line of the record, each with its own
            // Section and Score. The column list matches xtpCheckOnWorkAttendanceDetailed_Search
            // so adapter_4 accepts either.
            strsql = string.Format(@"SELECT   AttendClassStatus.ID, AttendClassStatus.Student_isid, AttendClassStatus.StudentID, AttendClassStatus.StudentName, 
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
                                    {0}
                                    ORDER BY AttendClassStatus.StudentCode, AttendClassStatus.StudentsConductType, 
                                                    AttendClassStatus.QualityTypeMaintenance_ID, AttendClassStatus.lessonDate", WhereStr);

            // On failure list 4 keeps its previous rows, although the tab has already switched.
            DataTable dt = GetQueryTable(strsql);
            if (dt == null) return;
            DT_CheckOnWorkAttendanceDetailed = dt;

            // List 4 now shows the sections of the tapped record.
            adapter_4 = new Adapter_ConductGradeStudents_Query_4(this, DT_CheckOnWorkAttendanceDetailed);
            _lv4.Adapter = adapter_4;

            //---------------------------------------------------------
            FooterView4.FindViewById<TextView>(Resource.Id.tvList_LogInfo).Text = "分值合计:" + DT_CheckOnWorkAttendanceDetailed.Compute("sum(Score)", "1=1").ToString();

        }

        //---------------------------------------------------------
        // 4
        //---------------------------------------------------------
        private void _lv4_Click(object sender, AdapterView.ItemClickEventArgs e)
        {
            // Header and footer guard for the section list, which is the end of the drill-down
            // chain.
            if (e.Position == 0 || DT_CheckOnWorkAttendanceDetailed.Rows.Count == (e.Position - 1)) return;

            // Shows the Cause of the parent record; every section line of one record carries the
            // same Cause.
            Toast.MakeText(this, DT_CheckOnWorkAttendanceDetailed.Rows[e.Position - 1]["Cause"].ToString(), ToastLength.Short).Show();
        }

        /// <summary>
        /// One tab is selected at a time, so exactly one search runs. The order of the checks
        /// follows the AddTab order.
        /// </summary>
        private void btnSearch_T_Click(object sender, EventArgs e)
        {
            // Child 0 is the ranking tab, which is the only search that covers the whole class
            // rather than the signed-in account.
            if (tabs.GetChildAt(0).Selected) xtpStudent_Search();
            if (tabs.GetChildAt(1).Selected) xtpAttendClassStatus_Search();
            if (tabs.GetChildAt(2).Selected) xtpConductDetailed_Search();
            if (tabs.GetChildAt(3).Selected) xtpCheckOnWorkAttendanceDetailed_Search();
        }

        /// <summary>
        /// Builds the conduct ranking of the signed-in user's class for the selected date range and
        /// stores it in DT_Student for list 1 and _lv1_Click.
        /// </summary>
        private void xtpStudent_Search()
        {
            // Five filter strings feed the five placeholders of the SQL below. {0} filters the
            // outer query, {1} the type 2 subquery, {2} the type 1 subquery, {3} the tb_Person
            // part of the union, and {4} the NOT IN subquery.
            string WhereStr = " WHERE  (1=1) ";
            // WhereStr1 to WhereStr3 start empty because the SQL already has a WHERE clause before
            // {1}, {2} and {3}, so they only add AND terms.
            string WhereStr1 = "";
            string WhereStr2 = "";
            string WhereStr3 = "";
            // WhereStr4 fills a subquery that has no WHERE of its own, so it starts with one like
            // WhereStr.
            string WhereStr4 = " WHERE  (1=1) ";

            //====================================================================================
            //学校，班级，识别码
            WhereStr += string.Format(" AND AttendClassStatus.cDepCode = '{0}'", DoWebService.CurrentUser.cDepCode);
            // Subqueries aa and bb read AttendClassStatus under aliases, so their columns are left
            // unqualified.
            WhereStr1 += string.Format(" AND cDepCode = '{0}'", DoWebService.CurrentUser.cDepCode);
            WhereStr2 += string.Format(" AND cDepCode = '{0}'", DoWebService.CurrentUser.cDepCode);
            WhereStr3 += string.Format(" AND tb_Person.cDepCode = '{0}'", DoWebService.CurrentUser.cDepCode);
            WhereStr4 += string.Format(" AND AttendClassStatus.cDepCode = '{0}'", DoWebService.CurrentUser.cDepCode);

            // Classes_ID comes from the signed-in user, so the ranking covers every student in
            // that user's class.
            WhereStr += string.Format(" AND AttendClassStatus.Classes_ID = {0}", DoWebService.CurrentUser.Classes_ID);
            WhereStr1 += string.Format(" AND Classes_ID = {0}", DoWebService.CurrentUser.Classes_ID);
            WhereStr2 += string.Format(" AND Classes_ID = {0}", DoWebService.CurrentUser.Classes_ID);
            WhereStr3 += string.Format(" AND (tb_Person.Classes_ID = {0})", DoWebService.CurrentUser.Classes_ID);
            WhereStr4 += string.Format(" AND (AttendClassStatus.Classes_ID = {0})", DoWebService.CurrentUser.Classes_ID);
            //====================================================================================
            //新的查询对时间的要求
            string CurrentYear = DT_Year.Rows[spYear_T.SelectedItemPosition]["Value"].ToString();
            // Same date range as the click handlers. WhereStr3 gets no date term because it
            // filters tb_Person, which has no lessonDate.
            string bt = string.Format("{0}/{1}/01", CurrentYear, DT_SchoolTerm.Rows[spSchoolTerm_T.SelectedItemPosition]["Value"].ToString());
            string et;
            DateTime ST = Convert.ToDateTime(bt);
            ST = ST.AddMonths(Convert.ToInt32(
                                              DT_SchoolTerm.Select(
                                                                   string.Format("Name='{0}'",
                                                                   DT_SchoolTerm.Rows[spSchoolTerm_T.SelectedItemPosition]["Name"].ToString())
                                                                        )[0]["Value1"].ToString()
                                              )
                             );
            et = ST.ToShortDateString();
            
            WhereStr += string.Format(" AND  (AttendClassStatus.lessonDate >= CONVERT(DATETIME, '{0} 00:00:00', 102)) AND \r\n" +
                                       "                                        (AttendClassStatus.lessonDate <= CONVERT(DATETIME, '{1} 23:59:59', 102))",
                                                                                                                                                    bt, et);
            // Dates for the type 2 subquery, so its sum covers the same period as the outer query.
            WhereStr1 += string.Format(" AND  (lessonDate >= CONVERT(DATETIME, '{0} 00:00:00', 102)) AND \r\n" +
                                       "                                        (lessonDate <= CONVERT(DATETIME, '{1} 23:59:59', 102))", 
                                                                                                                                    bt, et);
            // Dates for the type 1 subquery.
            WhereStr2 += string.Format(" AND  (lessonDate >= CONVERT(DATETIME, '{0} 00:00:00', 102)) AND \r\n" +
                                       "                                        (lessonDate <= CONVERT(DATETIME, '{1} 23:59:59', 102))", bt, et);

            // Dates for the NOT IN subquery, so a student with records only outside the range
            // still lands in the no-record part of the union.
            WhereStr4 += string.Format(" AND  (AttendClassStatus.lessonDate >= CONVERT(DATETIME, '{0} 00:00:00', 102)) AND \r\n" +
                                       "                                        (AttendClassStatus.lessonDate <= CONVERT(DATETIME, '{1} 23:59:59', 102))",
                                                                                                                                                   bt, et);

            //====================================================================================
            //班级数据集限制
            WhereStr += string.Format(" AND (AttendClassStatus.DataSetID = '{0}')", DoWebService.CurrentUser.DataSetID);
            WhereStr1 += string.Format(" AND (DataSetID = '{0}')", DoWebService.CurrentUser.DataSetID);
            WhereStr2 += string.Format(" AND (DataSetID = '{0}')", DoWebService.CurrentUser.DataSetID);
            // tb_Person carries its own DataSetID, used to limit the no-record part to the same
            // data set.
            WhereStr3 += string.Format(" AND (tb_Person.DataSetID = '{0}')", DoWebService.CurrentUser.DataSetID);
            WhereStr4 += string.Format(" AND (AttendClassStatus.DataSetID = '{0}')", DoWebService.CurrentUser.DataSetID);

            //====================================================================================
            WhereStr += string.Format(" AND (AttendClassStatus.AuditingStatus = 1)");
            // The audit filter goes to every part that reads records. WhereStr3 has none because
            // it reads only people.
            WhereStr1 += string.Format(" AND (AuditingStatus = 1)");
            WhereStr2 += string.Format(" AND (AuditingStatus = 1)");
            WhereStr4 += string.Format(" AND (AttendClassStatus.AuditingStatus = 1)");

            //====================================================================================
            WhereStr += string.Format(" AND (tb_Person.IsDele = 0) AND (tb_Person.RegisterStatus = 1)  AND ( tb_Person.CurrentStatus = 1)");
            // Person-state filters are added to every part that joins tb_Person. The two sum
            // subqueries read only AttendClassStatus and get none.
            WhereStr3 += string.Format(" AND (tb_Person.IsDele = 0) AND (tb_Person.RegisterStatus = 1)  AND ( tb_Person.CurrentStatus = 1)");
            // The NOT IN subquery joins tb_Person as well, so it gets the same person-state
            // filters.
            WhereStr4 += string.Format(" AND (tb_Person.IsDele = 0) AND (tb_Person.RegisterStatus = 1)  AND ( tb_Person.CurrentStatus = 1)");

            //====================================================================================
            strsql = string.Format(@"SELECT   AttendClassStatus.Student_isid, AttendClassStatus.StudentID, AttendClassStatus.StudentName, ISNULL(aa.TotalScore, 
                                                0) AS StudentCheckOnWorkAttendance, ISNULL(bb.TotalScore, 0) AS StudentCommonlyQualityEvaluation, 
                                                100 + ISNULL(aa.TotalScore, 0) + ISNULL(bb.TotalScore, 0) AS ConductGrade, AttendClassStatus.StudentCode, 
                                                AttendClassStatus.Grade_ID, AttendClassStatus.Grade_Name, AttendClassStatus.Classes_ID, 
                                                AttendClassStatus.Classes_Name, AttendClassStatus.Professional_ID, AttendClassStatus.Professional_Name, 
                                                AttendClassStatus.DataSetID, AttendClassStatus.cDepCode, AttendClassStatus.cDepName, tb_Person.Tel, tb_Person.Sex, tb_Person.PoliticalStatus
                                    FROM      AttendClassStatus INNER JOIN
                                                tb_Person ON AttendClassStatus.Student_isid = tb_Person.isid LEFT OUTER JOIN
                                                    (SELECT   Student_isid, SUM(TotalScore) AS TotalScore
                                                        FROM      AttendClassStatus AS AttendClassStatus_1
                                                        WHERE   (StudentsConductType = 2) {1}
                                                        GROUP BY Student_isid) AS bb ON bb.Student_isid = AttendClassStatus.Student_isid LEFT OUTER JOIN
                                                    (SELECT   Student_isid, SUM(TotalScore) AS TotalScore
                                                        FROM      AttendClassStatus AS AttendClassStatus_2
                                                        WHERE   (StudentsConductType = 1) {2}
                                                        GROUP BY Student_isid) AS aa ON aa.Student_isid = AttendClassStatus.Student_isid
                                    {0}
                                    GROUP BY AttendClassStatus.Student_isid, AttendClassStatus.StudentID, AttendClassStatus.StudentName, aa.TotalScore, 
                                                bb.TotalScore, AttendClassStatus.StudentCode, AttendClassStatus.Grade_ID, AttendClassStatus.Grade_Name, 
                                                AttendClassStatus.Classes_ID, AttendClassStatus.Classes_Name, AttendClassStatus.Professional_ID, 
                                                AttendClassStatus.Professional_Name, AttendClassStatus.DataSetID, AttendClassStatus.cDepCode, 
                                                AttendClassStatus.cDepName, tb_Person.Tel, tb_Person.Sex, tb_Person.PoliticalStatus
                                    union 
                                    SELECT   tb_Person.isid, tb_Person.StudentID, tb_Person.Name, 0 AS StudentCheckOnWorkAttendance, 
                                                    0 AS StudentCommonlyQualityEvaluation, 100 AS ConductGrade, tb_Person.Code, tb_Person.Grade_ID, 
                                                    Parameters.Name AS Grade_Name, tb_Person.Classes_ID, Classes.Name AS Classes_Name, 
                                                    tb_Person.Professional_ID, Professional.Name AS Professional_Name, tb_Person.DataSetID, tb_Person.cDepCode, 
                                                    Department.cDepName, tb_Person.Tel, tb_Person.Sex, tb_Person.PoliticalStatus
                                    FROM      tb_Person INNER JOIN
                                                    Classes ON tb_Person.Classes_ID = Classes.ID INNER JOIN
                                                    Department ON tb_Person.cDepCode = Department.cDepCode INNER JOIN
                                                    Professional ON tb_Person.Professional_ID = Professional.ID INNER JOIN
                                                    Parameters ON tb_Person.Grade_ID = Parameters.Value
                                    WHERE   (Parameters.ID = 37)
                                    {3} AND (tb_Person.isid NOT IN
                                                        (SELECT   AttendClassStatus.Student_isid
                                                            FROM      AttendClassStatus INNER JOIN
                                                                            tb_Person ON AttendClassStatus.Student_isid = tb_Person.isid
				                                     {4}))", 
                                    WhereStr,
                                    WhereStr1,
                                    WhereStr2,
                                    WhereStr3,
                                    WhereStr4);

            // The first union part gives each student with audited records ConductGrade = 100 +
            // type 1 sum + type 2 sum, with a missing sum counted as 0. For example, sums of -3
            // and 5 give 102. The second part gives each class member with no such record 0, 0 and
            // 100. RANK orders by 100 + ConductGrade, the same order as by ConductGrade, and ties
            // share a rank: grades 105, 105, 98 get ranks 1, 1, 3.
            string SortSql = string.Format(@"select a.*, RANK() over(order by 100 + ConductGrade DESC) as Sort from ({0}) as a ORDER BY ConductGrade DESC", strsql);

            // The wrapped query is what gets sent. strsql keeps only the inner union.
            DataTable dt = GetQueryTable(SortSql);
            if (dt == null) return;
            // DT_Student must be set before _lv1_Click can index it by list position.
            DT_Student = dt;

            // The ranking list's footer is left as it was.
            adapter_1 = new Adapter_ConductGradeStudents_Query_1(this, DT_Student);
            _lv1.Adapter = adapter_1;
        }

        /// <summary>
        /// Summarises the signed-in account's own audited records by conduct type, category and
        /// level, giving the same shape as _lv1_Click so list 2 behaves the same whichever way it
        /// was filled.
        /// </summary>
        private void xtpAttendClassStatus_Search()
        {
            string WhereStr = " WHERE  (1=1) ";

            //====================================================================================
            //学校，学号
            WhereStr += string.Format(" AND AttendClassStatus.cDepCode = '{0}'", DoWebService.CurrentUser.cDepCode);
            // Filters by the account's StudentID rather than by a Student_isid taken from a tapped
            // row.
            WhereStr += string.Format(" AND AttendClassStatus.StudentID = '{0}'", DoWebService.CurrentUser.Account);

            //====================================================================================
            //新的查询对时间的要求
            string CurrentYear = DT_Year.Rows[spYear_T.SelectedItemPosition]["Value"].ToString();
            // Same date range as every other query on the page.
            string bt = string.Format("{0}/{1}/01", CurrentYear, DT_SchoolTerm.Rows[spSchoolTerm_T.SelectedItemPosition]["Value"].ToString());
            string et;
            DateTime ST = Convert.ToDateTime(bt);
            ST = ST.AddMonths(Convert.ToInt32(
                                              DT_SchoolTerm.Select(
                                                                   string.Format("Name='{0}'",
                                                                   DT_SchoolTerm.Rows[spSchoolTerm_T.SelectedItemPosition]["Name"].ToString())
                                                                        )[0]["Value1"].ToString()
                                              )
                             );
            et = ST.ToShortDateString();
            
            // Both range ends are inclusive.
            WhereStr += string.Format(" AND  (AttendClassStatus.lessonDate >= CONVERT(DATETIME, '{0} 00:00:00', 102)) AND \r\n" +
                                       "                                        (AttendClassStatus.lessonDate <= CONVERT(DATETIME, '{1} 23:59:59', 102))",
                                                                                                                                                    bt, et);

            //====================================================================================
            //班级数据集限制
            WhereStr += string.Format(" AND (AttendClassStatus.DataSetID = '{0}')", DoWebService.CurrentUser.DataSetID);

            //====================================================================================
            //审核
            WhereStr += string.Format(" AND (AttendClassStatus.AuditingStatus = 1)");

            //====================================================================================
            strsql = string.Format(@"SELECT   Student_isid, StudentID, StudentName, StudentCode, Grade_ID, Grade_Name, Classes_ID, Classes_Name, 
                                                    Professional_ID, Professional_Name, DataSetID, cDepCode, cDepName, 
                                                    StudentsConductType, StudentsConductType_Name, QualityTypeMaintenance_ID, QualityTypeMaintenance_Name, 
                                                    QualityTypeMaintenances_IDs, QualityTypeMaintenances_Levels, SUM(TotalScore) AS TotalScore
                                    FROM      AttendClassStatus
                                    {0}
                                    GROUP BY Student_isid, StudentID, StudentName, StudentCode, Grade_ID, Grade_Name, Classes_ID, Classes_Name, 
                                                    Professional_ID, Professional_Name, DataSetID, cDepCode, cDepName, StudentsConductType, 
                                                    QualityTypeMaintenance_ID, AuditingStatus, StudentsConductType_Name, QualityTypeMaintenance_Name, 
                                                    QualityTypeMaintenances_IDs, QualityTypeMaintenances_Levels
                                    ORDER BY StudentCode, StudentsConductType, QualityTypeMaintenance_ID", WhereStr);

            // On failure the previous summary and footer total stay.
            DataTable dt = GetQueryTable(strsql);
            if (dt == null) return;
            DT_AttendClassStatus = dt;

            // A fresh adapter replaces the old one, and its rows are what _lv2_Click indexes.
            adapter_2 = new Adapter_ConductGradeStudents_Query_2(this, DT_AttendClassStatus);
            _lv2.Adapter = adapter_2;

            //---------------------------------------------------------
            FooterView2.FindViewById<TextView>(Resource.Id.tvList_LogInfo).Text = "分值合计:" + DT_AttendClassStatus.Compute("sum(TotalScore)", "1=1").ToString();
        }

        /// <summary>
        /// Lists every audited record of the signed-in account in the date range, across all
        /// categories. By contrast, _lv2_Click lists only one category's records.
        /// </summary>
        private void xtpConductDetailed_Search()
        {
            string WhereStr = " WHERE  (1=1) ";

            //====================================================================================
            //学校，学号
            WhereStr += string.Format(" AND AttendClassStatus.cDepCode = '{0}'", DoWebService.CurrentUser.cDepCode);
            // Same account filter as the summary search.
            WhereStr += string.Format(" AND AttendClassStatus.StudentID = '{0}'", DoWebService.CurrentUser.Account);

            //====================================================================================
            //新的查询对时间的要求
            string CurrentYear = DT_Year.Rows[spYear_T.SelectedItemPosition]["Value"].ToString();
            // Same date range as every other query on the page.
            string bt = string.Format("{0}/{1}/01", CurrentYear, DT_SchoolTerm.Rows[spSchoolTerm_T.SelectedItemPosition]["Value"].ToString());
            string et;
            DateTime ST = Convert.ToDateTime(bt);
            ST = ST.AddMonths(Convert.ToInt32(
                                              DT_SchoolTerm.Select(
                                                                   string.Format("Name='{0}'",
                                                                   DT_SchoolTerm.Rows[spSchoolTerm_T.SelectedItemPosition]["Name"].ToString())
                                                                        )[0]["Value1"].ToString()
                                              )
                             );
            et = ST.ToShortDateString();

            WhereStr += string.Format(" AND  (AttendClassStatus.lessonDate >= CONVERT(DATETIME, '{0} 00:00:00', 102)) AND \r\n" +
                                       "                                        (AttendClassStatus.lessonDate <= CONVERT(DATETIME, '{1} 23:59:59', 102))",
                                                                                                                                                    bt, et);

            //====================================================================================
            //班级数据集限制
            WhereStr += string.Format(" AND (AttendClassStatus.DataSetID = '{0}')", DoWebService.CurrentUser.DataSetID);

            //====================================================================================
            //审核
            WhereStr += string.Format(" AND (AttendClassStatus.AuditingStatus = 1)");

            //====================================================================================
            strsql = string.Format(@"SELECT ID, Student_isid, StudentID, StudentName, StudentCode, Grade_ID, Grade_Name, Classes_ID, Classes_Name, 
                                                    Professional_ID, Professional_Name, DataSetID, cDepCode, cDepName, StudentsConductType, 
                                                    StudentsConductType_Name, QualityTypeMaintenance_ID, QualityTypeMaintenance_Name, 
                                                    QualityTypeMaintenances_IDs, QualityTypeMaintenances_Levels, Cause, TotalScore, lessonDate, Maker
                                    FROM      AttendClassStatus
                                    {0}
                                    ORDER BY StudentCode, StudentsConductType, QualityTypeMaintenance_ID", WhereStr);

            // On failure the previous record list stays.
            DataTable dt = GetQueryTable(strsql);
            if (dt == null) return;
            DT_ConductDetailed = dt;
            // Taps on these rows go through _lv3_Click, which needs the ID, Cause and
            // StudentsConductType columns selected above.
            adapter_3 = new Adapter_ConductGradeStudents_Query_3(this, DT_ConductDetailed);
            _lv3.Adapter = adapter_3;

            //---------------------------------------------------------
            FooterView3.FindViewById<TextView>(Resource.Id.tvList_LogInfo).Text = "分值合计:" + DT_ConductDetailed.Compute("sum(TotalScore)", "1=1").ToString();
        }

        /// <summary>
        /// Lists the section lines of the signed-in account's type 1 records in the date range,
        /// optionally narrowed by the category picked in the type spinner.
        /// </summary>
        private void xtpCheckOnWorkAttendanceDetailed_Search()
        {
            string WhereStr = " WHERE  (1=1) ";

            //====================================================================================
            //学校，学号
            WhereStr += string.Format(" AND AttendClassStatus.cDepCode = '{0}'", DoWebService.CurrentUser.cDepCode);
            // Same account filter as the other two account searches.
            WhereStr += string.Format(" AND AttendClassStatus.StudentID = '{0}'", DoWebService.CurrentUser.Account);

            //====================================================================================
            //新的查询对时间的要求
            string CurrentYear = DT_Year.Rows[spYear_T.SelectedItemPosition]["Value"].ToString();
            // Same date range as every other query on the page.
            string bt = string.Format("{0}/{1}/01", CurrentYear, DT_SchoolTerm.Rows[spSchoolTerm_T.SelectedItemPosition]["Value"].ToString());
            string et;
            DateTime ST = Convert.ToDateTime(bt);
            ST = ST.AddMonths(Convert.ToInt32(
                                              DT_SchoolTerm.Select(
                                                                   string.Format("Name='{0}'",
                                                                   DT_SchoolTerm.Rows[spSchoolTerm_T.SelectedItemPosition]["Name"].ToString())
                                                                        )[0]["Value1"].ToString()
                                              )
                             );
            et = ST.ToShortDateString();

            WhereStr += string.Format(" AND  (AttendClassStatus.lessonDate >= CONVERT(DATETIME, '{0} 00:00:00', 102)) AND \r\n" +
                                       "                                        (AttendClassStatus.lessonDate <= CONVERT(DATETIME, '{1} 23:59:59', 102))",
                                                                                                                                                    bt, et);

            //====================================================================================
            //班级数据集限制
            WhereStr += string.Format(" AND (AttendClassStatus.DataSetID = '{0}')", DoWebService.CurrentUser.DataSetID);

            //====================================================================================
            //审核
            WhereStr += string.Format(" AND (AttendClassStatus.AuditingStatus = 1)");

            //====================================================================================
            //课堂考勤
            WhereStr += string.Format(" AND (AttendClassStatus.StudentsConductType = 1)");

            // The type spinner's position indexes DT_StudentsConductType directly, which works
            // because the leading -1 row was inserted into that table. -1 adds no category filter.
            if(DT_StudentsConductType.Rows[spStudentsConductType_T.SelectedItemPosition]["Value"].ToString() != "-1")
            {
                // The selected Value is compared with QualityTypeMaintenance_ID as a bare SQL
                // literal.
                WhereStr += string.Format(" AND AttendClassStatus.QualityTypeMaintenance_ID = {0}", DT_StudentsConductType.Rows[spStudentsConductType_T.SelectedItemPosition]["Value"].ToString());
            }

            //====================================================================================
            strsql = string.Format(@"SELECT  AttendClassStatus.ID,  AttendClassStatus.Student_isid, AttendClassStatus.StudentID, AttendClassStatus.StudentName, 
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
                                    {0}
                                    ORDER BY AttendClassStatus.StudentCode, AttendClassStatus.lessonDate, AttendClassStatus.StudentsConductType, 
                                                    AttendClassStatus.QualityTypeMaintenance_ID", WhereStr);

            // On failure the previous section list stays.
            DataTable dt = GetQueryTable(strsql);
            if (dt == null) return;
            DT_CheckOnWorkAttendanceDetailed = dt;

            // Unlike the drill-down from _lv3_Click, rows here may come from many records; the
            // order is by date within the student.
            adapter_4 = new Adapter_ConductGradeStudents_Query_4(this, DT_CheckOnWorkAttendanceDetailed);
            _lv4.Adapter = adapter_4;

            //---------------------------------------------------------
            FooterView4.FindViewById<TextView>(Resource.Id.tvList_LogInfo).Text = "分值合计:" + DT_CheckOnWorkAttendanceDetailed.Compute("sum(Score)", "1=1").ToString();
        }

        /// <summary>
        /// Runs one SQL text through the web service and returns its first table. On failure it
        /// returns null after showing an alert, so callers only need a null check before replacing
        /// their table.
        /// </summary>
        private DataTable GetQueryTable(string sql)
        {
            DataSet ds = DoWebService.GetSqlDataSet(DoWebService.CurrentUser, sql, out Error);
            // Any of three conditions counts as failure: an error text other than the success
            // text, no data set, or a data set without tables. In the last two cases the alert
            // shows whatever text Error holds.
            if (Error != "没有错误!" || ds == null || ds.Tables.Count == 0)
            {
                ShowAlert(string.Format("{0}", Error), "提示");
                return null;
            }
            // Only the first table is used; each query on this page is a single SELECT.
            return ds.Tables[0];
        }

        /// <summary>
        /// Only calls the base class; the event handlers attached in OnCreate are not detached
        /// here.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
        }
    }
}
