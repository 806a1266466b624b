/*
 * An Android screen that loads score records through the web service and shows them in a grid,
 * with each class's per-item average scores, a total and a rank within its grade. OnCreate fetches
 * the department, grade, school term and week tables and builds the year and month tables locally.
 * It fills one spinner from each table and preselects values from the current user and today's
 * date. The tables stay in fields because the query button handler reads spinner positions back as
 * row indexes into them. That handler runs two queries. The first lists the check items, which
 * become one average column each. The second groups the score records per class. It then computes
 * totals and ranks on the client and rebinds the grid.
 */
using System;
using System.IO;

using System.Data;
using System.Collections;

using Android.App;
using Android.OS;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Widget;
using Android.Views;
using Android.Text;
using Android.Text.Method;
using Android.Graphics;
using Android.Runtime;

using Android.Provider;

using Android.Content.PM;

using DSoft.UI.Grid;
using DSoft.Datatypes.Grid;
using DSoft.Datatypes.Grid.Data;
using DSoft.Datatypes.Types;
using DSoft.Datatypes.Enums;


namespace APP_WebServers
{
    /// <summary>
    /// Forced to landscape in OnCreate; every lookup table is loaded once per creation and the grid
    /// is only filled when the query button is pressed.
    /// </summary>
    [Activity(Label = "班级量化考评", Theme = "@style/AppTheme.NoActionBar")]
    public class ClassesCheck_Query : Activity
    {
        // ---------------------------------------------------------------------------------
        // 全局变量
        // ---------------------------------------------------------------------------------

        private ArrayList AL = new ArrayList();
        /// <summary>
        /// Error receives the message from each web service call and is shown as the alert text on
        /// failure; strsql holds the last SQL text sent.
        /// </summary>
        private string Error, strsql;
        /// <summary>
        /// DT holds the check-item list from the first query; its row order fixes the order of the
        /// per-item score columns in the second query.
        /// </summary>
        private DataTable DT = null;
        /// <summary>
        /// Each lookup table below is read by spinner position, so spinner item i must always
        /// correspond to row i; every adapter is built by iterating these tables in row order.
        /// </summary>
        private DataTable DT_Year = null;
        private DataTable DT_SchoolTerm = null;
        private DataTable DT_Month = null;
        private DataTable DT_ClassesCheck = null;
        private DataTable DT_Grade = null;
        private DataTable DT_Temp = null;
        private DataTable DT_College_Dep = null;
        private DataTable DT_Weeks = null;
        /// <summary>
        /// Scratch row reused while building the locally generated year and month tables.
        /// </summary>
        private DataRow DR = null;

        private ImageButton ibClassesCheck_Query_T;

        // UI绑定
        private DSGridView mDataGrid;                           // mDataGrid实体，在Datatypes.Grid插件中
        private DSDataTable aDataSource;                        // aDataSource赋值对象


        // Spinner Extend
        private Spinner spGrade_T, spCollege_Dep_T;
        // Spinner Date
        private Spinner spYear, spMonth, spWeeks, spSchoolTerm;
        /// <summary>
        /// The two radio buttons choose how the period filter is built: month mode filters by year,
        /// month and week, term mode by a run of year/month pairs.
        /// </summary>
        private RadioButton rbMonth, rbSchoolTerm;
        private ArrayAdapter AA;

        TextView tvLabel;

        // ---------------------------------------------------------------------------------
        protected override void OnCreate(Bundle savedInstanceState)
        {
			// Orientation is requested before the layout is inflated.
			this.RequestedOrientation = ScreenOrientation.Landscape;//设置横屏
           
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.ClassesCheck_Query);

            // Create your application here
            tvLabel     = FindViewById<TextView>(Resource.Id.NavBarTitle);
            this.tvLabel.Text = " 班级量化考评 ";
            rbMonth         = FindViewById<RadioButton>(Resource.Id.rbMonth);
            rbSchoolTerm    = FindViewById<RadioButton>(Resource.Id.rbSchoolTerm);

            // 查询按钮
            this.ibClassesCheck_Query_T = FindViewById<ImageButton>(Resource.Id.ibClassesCheck_Query_T);
            this.ibClassesCheck_Query_T.Click += ibClassesCheck_Query_T_Click;

            // 绑定mDataGrid
            // 绑定数据(AddColumn_ClassesCheck_Query)
            aDataSource = DSoft_Class.AddColumn_ClassesCheck_Query();
            // 列列表|UI组件
            mDataGrid = FindViewById<DSGridView>(Resource.Id.mDataGrid);
            // The grid starts bound to the empty column set, and the query handler later clears
            // and refills this same object.
            mDataGrid.DataSource = aDataSource;
            mDataGrid.TableName = "ClassesCheck_Query";

            //定义events for list data row selection.
            mDataGrid.OnRowSelect += MDataGrid_OnRowSelect;

            // The theme settings below only affect appearance: row height, fonts, alignment,
            // colours and dotted cell borders.
            mDataGrid.TextAlignment = Android.Views.TextAlignment.Center;
            mDataGrid.Theme.RowHeight = 30;
            mDataGrid.Theme.CellTextFont = new DSFont() { FontSize = 13, };
            mDataGrid.Theme.HeaderTextFont = new DSFont() { FontSize = 15, };
            mDataGrid.Theme.CellContentAlignment = DSoft.Datatypes.Enums.TextAlignment.TopLeft;
            mDataGrid.Theme.HeaderTextAlignment = DSoft.Datatypes.Enums.TextAlignment.TopLeft;
            mDataGrid.Theme.HeaderTextForeground = new DSColor("#FFFFFFFF");
            mDataGrid.Theme.HeaderStyle = GridHeaderStyle.Flat;

            DSColor CortactColor;
            CortactColor = new DSColor("#ff6ecbdd");
            mDataGrid.Theme.HeaderBackground = CortactColor;
            CortactColor = new DSColor("#FFA2E1EE");
            mDataGrid.Theme.CellBackgroundHighlight = CortactColor;
            CortactColor = new DSColor("#FF000000");
            mDataGrid.Theme.CellTextHighlight = CortactColor;

            mDataGrid.Theme.CellBorderWidth = 2;
            mDataGrid.Theme.BorderWidth = 1;

            CortactColor = new DSColor("#FF000000");
            mDataGrid.Theme.BorderColor = CortactColor;
            mDataGrid.Theme.CellBorderStyle = BorderStyle.Dotted;

            // A null table means the lookup failed and Error holds the reason; returning here
            // leaves every spinner unset, which the query handler detects through spWeeks.
            DT_College_Dep = CommonLogic.GetCollege_Dep(DoWebService.CurrentUser, out Error);
            if (DT_College_Dep == null)
            {
                ShowAlert(Error, "提示");
                return;
            }
            // ------------------------------------------------------------------------------------------
            // 绑定1 - 部门
            AL.Clear();
            // Department names fill the spinner in row order, so position i maps back to
            // DT_College_Dep.Rows[i]["cDepCode"] in the query.
            for (Int32 iCount = 0; iCount < DT_College_Dep.Rows.Count; iCount++)
            {
                AL.Add(DT_College_Dep.Rows[iCount]["cDepName"].ToString());
            }
            AA = new ArrayAdapter(this, Resource.Layout.Spinner, AL);
            AA.SetDropDownViewResource(Resource.Layout.SpinnerDropDown);
            spCollege_Dep_T = FindViewById<Spinner>(Resource.Id.spCollege_Dep_T);
            spCollege_Dep_T.Adapter = AA;

            // Preselects the row whose code equals the user's department; if none matches, the
            // spinner keeps its first item.
            for (Int32 iCount = 0; iCount < DT_College_Dep.Rows.Count; iCount++)
            {
                if (DT_College_Dep.Rows[iCount]["cDepCode"].ToString() == DoWebService.CurrentUser.cDepCode)
                {
                    spCollege_Dep_T.SetSelection(iCount);
                    break;
                }
            }

            // ------------------------------------------------------------------------------------------
            // 绑定2 - 年级
            DT_Temp = DoWebService.GetSystemParameters(DoWebService.CurrentUser, "37", null, out Error);
            // Success is signalled only by this exact message text, so any other value, including
            // a null, aborts the remaining setup.
            if (Error != "没有错误!")
            {
                ShowAlert(string.Format("{0}", Error), "提示");
                return;
            }
            // Clone copies only the schema; only rows whose Value2 is "1" are copied in, so grade
            // spinner positions index DT_Grade, not DT_Temp.
            DT_Grade = DT_Temp.Clone();
            for (Int32 iCount = 0; iCount < DT_Temp.Rows.Count; iCount++)
            {
                if (DT_Temp.Rows[iCount]["Value2"].ToString() == "1")
                {
                    DT_Grade.Rows.Add(DT_Temp.Rows[iCount].ItemArray);
                }
            }
            AL.Clear();
            for (Int32 iCount = 0; iCount < DT_Grade.Rows.Count; iCount++)
            {
                AL.Add(DT_Grade.Rows[iCount]["Name"].ToString());
            }
            AA = new ArrayAdapter(this, Resource.Layout.Spinner, AL);
            AA.SetDropDownViewResource(Resource.Layout.SpinnerDropDown);
            spGrade_T = FindViewById<Spinner>(Resource.Id.spGrade_T);
            spGrade_T.Adapter = AA;
            // 如果是普通老师
            if (Guide.CurrentRole == "1" || Guide.CurrentRole == "3")
            {
                // For roles "1" and "3" the user's own Grade_ID is preselected; other roles, or no
                // match, keep the first grade.
                for (Int32 iCount = 0; iCount < DT_Grade.Rows.Count; iCount++)
                {
                    if (DT_Grade.Rows[iCount]["Value"].ToString() == DoWebService.CurrentUser.Grade_ID)
                    {
                        spGrade_T.SetSelection(iCount);
                        break;
                    }
                }
            }
            // ------------------------------------------------------------------------------------------
            // 绑定3
            DT_Year = new DataTable();
            DT_Year.Columns.Add("Name");
            DT_Year.Columns.Add("Value");
            Int32 Year = DateTime.Now.Year;
            // Builds four years counting down from the current year, so year Y gives Y, Y-1, Y-2,
            // Y-3, and index 0 is the current year.
            for (int i = Year; i > Year - 4; i--)
            {
                DR = DT_Year.NewRow();
                DR["Name"] = i;
                DR["Value"] = i;
                DT_Year.Rows.Add(DR);
            }
            AL.Clear();
            for (Int32 iCount = 0; iCount < DT_Year.Rows.Count; iCount++)
            {
                AL.Add(DT_Year.Rows[iCount]["Name"].ToString());
            }
            AA = new ArrayAdapter(this, Resource.Layout.Spinner, AL);
            AA.SetDropDownViewResource(Resource.Layout.SpinnerDropDown);
            spYear = FindViewById<Spinner>(Resource.Id.spYear);
            spYear.Adapter = AA;
            spYear.SetSelection(0);

            // ------------------------------------------------------------------------------------------
            // 绑定4
            DT_SchoolTerm = DoWebService.GetSystemParameters(DoWebService.CurrentUser, "46", null, out Error);
            // Same exact-message success check as for grades; the term table must come back before
            // the month and week spinners are built.
            if (Error != "没有错误!")
            {
                ShowAlert(string.Format("{0}", Error), "提示");
                return;
            }
            AL.Clear();
            for (Int32 iCount = 0; iCount < DT_SchoolTerm.Rows.Count; iCount++)
            {
                AL.Add(DT_SchoolTerm.Rows[iCount]["Name"].ToString());
            }
            AA = new ArrayAdapter(this, Resource.Layout.Spinner, AL);
            AA.SetDropDownViewResource(Resource.Layout.SpinnerDropDown);
            spSchoolTerm = FindViewById<Spinner>(Resource.Id.spSchoolTerm);
            spSchoolTerm.Adapter = AA;

            // Assumes the term table has at least two rows; row 0's Value is read as the first
            // term's start month and row 1's Value as the boundary month.
            Int32 BeginSchoolMonth = Convert.ToInt32(DT_SchoolTerm.Rows[0]["Value"].ToString());
            Int32 EndSchoolMonth = Convert.ToInt32(DT_SchoolTerm.Rows[1]["Value"].ToString());
            Int32 ThisMonth = DateTime.Now.Month;
            // Second term is preselected when the current month lies in [End, Begin). For example,
            // with Begin 9 and End 3, month 5 selects index 1, while month 10 or month 1 selects
            // index 0.
            if (EndSchoolMonth <= ThisMonth && ThisMonth < BeginSchoolMonth)
            {
                spSchoolTerm.SetSelection(1);
            }
            else
            {
                spSchoolTerm.SetSelection(0);
            }
            // ------------------------------------------------------------------------------------------
            // 绑定5
            DT_Month = new DataTable();
            DT_Month.Columns.Add("Name");
            DT_Month.Columns.Add("Value");
            DR = DT_Month.NewRow();
            DR["Name"] = "一月";
            DR["Value"] = "1";
            DT_Month.Rows.Add(DR);
            DR = DT_Month.NewRow();
            DR["Name"] = "二月";
            DR["Value"] = "2";
            DT_Month.Rows.Add(DR);
            DR = DT_Month.NewRow();
            DR["Name"] = "三月";
            DR["Value"] = "3";
            DT_Month.Rows.Add(DR);
            DR = DT_Month.NewRow();
            DR["Name"] = "四月";
            DR["Value"] = "4";
            DT_Month.Rows.Add(DR);
            DR = DT_Month.NewRow();
            DR["Name"] = "五月";
            DR["Value"] = "5";
            DT_Month.Rows.Add(DR);
            DR = DT_Month.NewRow();
            DR["Name"] = "六月";
            DR["Value"] = "6";
            DT_Month.Rows.Add(DR);
            DR = DT_Month.NewRow();
            DR["Name"] = "七月";
            DR["Value"] = "7";
            DT_Month.Rows.Add(DR);
            DR = DT_Month.NewRow();
            DR["Name"] = "八月";
            DR["Value"] = "8";
            DT_Month.Rows.Add(DR);
            DR = DT_Month.NewRow();
            DR["Name"] = "九月";
            DR["Value"] = "9";
            DT_Month.Rows.Add(DR);
            DR = DT_Month.NewRow();
            DR["Name"] = "十月";
            DR["Value"] = "10";
            DT_Month.Rows.Add(DR);
            DR = DT_Month.NewRow();
            DR["Name"] = "十一月";
            DR["Value"] = "11";
            DT_Month.Rows.Add(DR);
            DR = DT_Month.NewRow();
            DR["Name"] = "十二月";
            DR["Value"] = "12";
            DT_Month.Rows.Add(DR);
            AL.Clear();
            for (Int32 iCount = 0; iCount < DT_Month.Rows.Count; iCount++)
            {
                AL.Add(DT_Month.Rows[iCount]["Name"].ToString());
            }
            AA = new ArrayAdapter(this, Resource.Layout.Spinner, AL);
            AA.SetDropDownViewResource(Resource.Layout.SpinnerDropDown);
            spMonth = FindViewById<Spinner>(Resource.Id.spMonth);
            // Month rows are added in order 1 to 12, so the current month minus one is its index;
            // March selects index 2.
            spMonth.Adapter = AA;
            // 默认值设为当前月份
            spMonth.SetSelection(DateTime.Now.Month - 1); ;

            // ------------------------------------------------------------------------------------------
            // 绑定6
            DT_Weeks = DoWebService.GetSystemParameters(DoWebService.CurrentUser, "98", null, out Error);
            // Once spWeeks is assigned below, all tables the query handler indexes have been
            // loaded; a later failure only skips the week preselection.
            if (Error != "没有错误!")
            {
                ShowAlert(string.Format("{0}", Error), "提示");
                return;
            }
            AL.Clear();
            for (Int32 iCount = 0; iCount < DT_Weeks.Rows.Count; iCount++)
            {
                AL.Add(DT_Weeks.Rows[iCount]["Name"].ToString());
            }
            AA = new ArrayAdapter(this, Resource.Layout.Spinner, AL);
            AA.SetDropDownViewResource(Resource.Layout.SpinnerDropDown);
            spWeeks = FindViewById<Spinner>(Resource.Id.spWeeks);
            spWeeks.Adapter = AA;
            // 默认值设为当前周
            DataTable DT1 = DoWebService.GetSystemParameters(DoWebService.CurrentUser, "114", null, out Error);
            // The table fetched just above is only passed to GetTermAndWeekly to find where today
            // falls.
            if (Error != "没有错误!")
            {
                ShowAlert(string.Format("{0}", Error), "提示");
                return;
            }
            string academicYears, Terms, Weekly;
            int mValue;
            // GetTermAndWeekly fills the outputs from today's date; only mValue and Weekly are
            // used here.
            CommonLogic.GetTermAndWeekly(DateTime.Now, DT1, out academicYears, out mValue, out Terms, out Weekly);
            // When mValue is 1, the week whose name equals "第" + Weekly + "周" is chosen, so Weekly
            // "5" selects the row named 第5周; no match leaves the default selection.
            if (mValue == 1)
            {
                for (Int32 iCount = 0; iCount < DT_Weeks.Rows.Count; iCount++)
                {
                    if (DT_Weeks.Rows[iCount]["Name"].ToString() == "第" + Weekly + "周")
                    {
                        spWeeks.SetSelection(iCount);
                        break;
                    }
                }
            }
            else
            {
                // Any other mValue falls back to the first week row.
                spWeeks.SetSelection(0);
            }
        }

        // ---------------------------------------------------------------------------------
        // 当 点击任意一行 时触发 - 这里为空了
        private void MDataGrid_OnRowSelect(object sender, int RowIndex)
        {

        }

        // ---------------------------------------------------------------------------------
        // 查询
        private void ibClassesCheck_Query_T_Click(object sender, EventArgs e)
        {
            // ------------------------------------------------------------------------------------------
            // 查询考核项
            // ------------------------------------------------------------------------------------------
            if (spWeeks == null)
            {
                // spWeeks is null only when OnCreate returned before loading the lookup tables, so
                // querying would index missing tables.
                return;
            }
            // Lists active, non-deleted check items for the login department plus the system-wide
            // ones, limited to the user's DataSetID and ordered by the two Sort columns; this
            // order becomes the column order of the result.
            strsql = string.Format(@"SELECT   CheckTypeMaintenances.IDs, CheckTypeMaintenances.Levels
                                    FROM      CheckTypeMaintenance INNER JOIN
                                                    CheckTypeMaintenances ON CheckTypeMaintenance.ID = CheckTypeMaintenances.ID
                                    WHERE   (CheckTypeMaintenance.IsDelete = 0) AND (CheckTypeMaintenances.IsDelete = 0) AND 
                                                    (CheckTypeMaintenance.Status = 1) AND (CheckTypeMaintenances.Status = 1) AND 
                                                    (CheckTypeMaintenances.cDepCode = '{0}' OR CheckTypeMaintenances.IsSysParameter = 1) AND (CheckTypeMaintenance.DataSetID = '{1}')
                                    ORDER BY CheckTypeMaintenance.Sort, CheckTypeMaintenances.Sort", DoWebService.CurrentUser.LogincDepCode, DoWebService.CurrentUser.DataSetID);
            // A null DataSet or one with no tables is treated as failure and shows Error.
            DataSet DS_Check = DoWebService.GetSqlDataSet(DoWebService.CurrentUser, strsql, out Error);
            if (DS_Check == null || DS_Check.Tables.Count == 0)
            {
                ShowAlert(string.Format("{0}", Error), "提示");
                return;
            }
            DT = DS_Check.Tables[0];

            // Adds one column per check item, named after its Levels value, to the second SELECT.
            string Temp_SQL = "";
            for (Int32 i = 0; i < DT.Rows.Count; i++)
            {
                // Each item column is that item's score sum divided by its record count, with a
                // count of 0 replaced by 1. Scores 8 and 6 give 14 / 2 = 7, and an item with no
                // records gives 0 / 1 = 0 instead of a division error.
                Temp_SQL += string.Format(@", SUM(CASE CheckTypeMaintenances_IDs WHEN {0} THEN ClassesCheck.Score ELSE 0 END) / CASE (COUNT(CASE CheckTypeMaintenances_IDs WHEN {0} THEN 1 END)) 
                WHEN 0 THEN 1 ELSE (COUNT(CASE CheckTypeMaintenances_IDs WHEN {0} THEN 1 END)) END AS '{1}' ", DT.Rows[i]["IDs"].ToString(), DT.Rows[i]["Levels"].ToString());
            }

            // 查询条件
            string WhereSQL;
            // Base filter: audited records of active items, excluding classes marked
            // HideStatistics.
            WhereSQL = string.Format(@"WHERE   (ClassesCheck.AuditingStatus = 1) AND (CheckTypeMaintenance.IsDelete = 0) AND 
                (CheckTypeMaintenances.IsDelete = 0) AND (CheckTypeMaintenance.Status = 1) AND 
                (CheckTypeMaintenances.Status = 1)  AND (Classes.HideStatistics = 0) ");
            // The grade value is inserted unquoted as a number and the department code as a quoted
            // string, both read from the rows at the current spinner positions.
            WhereSQL += string.Format(" AND ClassesCheck.Grade_ID = {0}", DT_Grade.Rows[spGrade_T.SelectedItemPosition]["Value"].ToString());            //考核年级
            WhereSQL += string.Format(" AND ClassesCheck.cDepCode = '{0}'", DT_College_Dep.Rows[spCollege_Dep_T.SelectedItemPosition]["cDepCode"].ToString());        //学院部门
            // Month mode narrows to one year, month and week together; with neither radio button
            // checked, no period filter is added at all.
            if (rbMonth.Checked)
            {
                WhereSQL += string.Format(" AND (Year = {0})", DT_Year.Rows[spYear.SelectedItemPosition]["Value"].ToString());                                        //年
                WhereSQL += string.Format(" AND (Month = {0})", DT_Month.Rows[spMonth.SelectedItemPosition]["Value"].ToString());                                      //月
                WhereSQL += string.Format(" AND (Weeks = {0})", DT_Weeks.Rows[spWeeks.SelectedItemPosition]["Value"].ToString());                                      //周
            }
            // Term mode ORs together consecutive year/month pairs starting at the selected year
            // and the term's start month, spanning Value1 months in total.
            if (rbSchoolTerm.Checked)
            {
                Int32 SchoolYear = Convert.ToInt32(DT_Year.Rows[spYear.SelectedItemPosition]["Value"].ToString());                                                     //年
                Int32 BeginSchoolMonth = Convert.ToInt32(DT_SchoolTerm.Rows[spSchoolTerm.SelectedItemPosition]["Value"].ToString());                                   //学年开始月份
                Int32 TotalSchoolMonth = Convert.ToInt32(DT_SchoolTerm.Rows[spSchoolTerm.SelectedItemPosition]["Value1"].ToString());                                   //学年总月数
                // The opening parenthesis here is closed after the loop, so the ORed pairs stay
                // grouped against the surrounding ANDs.
                WhereSQL += string.Format(" AND (((Year = {0}) AND (Month = {1}))", DT_Year.Rows[spYear.SelectedItemPosition]["Value"].ToString(), BeginSchoolMonth);
                string BeginTime = string.Format("{0}/{1}/01", SchoolYear, BeginSchoolMonth);
                // AddMonths carries across year ends. Starting at year Y, month 9 with Value1 = 5
                // gives (Y,9), (Y,10), (Y,11), (Y,12), (Y+1,1).
                for (Int32 i = 1; i < TotalSchoolMonth; i++)
                {
                    DateTime TimeNow = Convert.ToDateTime(BeginTime).AddMonths(i);
                    WhereSQL += string.Format(" OR ((Year = {0}) AND (Month = {1}))", TimeNow.Year, TimeNow.Month);
                }
                WhereSQL += ") ";
            }
            // Records are always restricted to the current user's DataSetID as well.
            WhereSQL += string.Format(" AND (ClassesCheck.DataSetID = '{0}')", DoWebService.CurrentUser.DataSetID);

            // 查询
            strsql = string.Format(@"SELECT   ClassesCheck.Grade_Name AS 年级, ClassesCheck.Classes_ID AS 班级ID, ClassesCheck.Classes_Name AS 班级, ClassesCheck.MyUser_Name AS 班主任
                                              {1} , 0.0 as 总分, 0 as 名次
                                            FROM      ClassesCheck INNER JOIN
                                                            CheckTypeMaintenance ON ClassesCheck.CheckTypeMaintenance_ID = CheckTypeMaintenance.ID INNER JOIN
                                                            CheckTypeMaintenances ON ClassesCheck.CheckTypeMaintenances_IDs = CheckTypeMaintenances.IDs INNER JOIN
                                                            Classes ON ClassesCheck.Classes_ID = Classes.ID
                                    {0}
                                     GROUP BY ClassesCheck.Classes_ID, ClassesCheck.Classes_Name, ClassesCheck.Grade_Name, ClassesCheck.MyUser_Name
                                     ORDER BY 年级, 班级
                                    ", WhereSQL, Temp_SQL);
            // Result columns are grade, class ID, class, head teacher, then one column per check
            // item, then the 总分 and 名次 placeholders filled below.
            DataSet DS_ClassesCheck = DoWebService.GetSqlDataSet(DoWebService.CurrentUser, strsql, out Error);
            if (DS_ClassesCheck == null || DS_ClassesCheck.Tables.Count == 0)
            {
                ShowAlert(string.Format("{0}", Error), "提示");
                return;
            }
            DT_ClassesCheck = DS_ClassesCheck.Tables[0];

            // The total is computed on the client from the item columns, since the SQL only
            // supplies 0.0 as a placeholder.
            Double Score = 0;
            for (Int32 i = 0; i < DT_ClassesCheck.Rows.Count; i++)
            {
                Score = 0;
                // Starting at 4 skips the four identity columns, and stopping at Count - 2 skips
                // 总分 and 名次. With three items there are 9 columns, so indexes 4 to 6 are summed.
                for (Int32 ii = 4; ii < DT_ClassesCheck.Columns.Count - 2; ii++)
                {
                    Score += Convert.ToDouble(DT_ClassesCheck.Rows[i][ii].ToString());
                }
                DT_ClassesCheck.Rows[i]["总分"] = Score;
            }
            // Sorting by grade and then descending total puts each grade's best class first, which
            // the rank loop depends on.
            DataView dv = DT_ClassesCheck.DefaultView;
            dv.Sort = "年级 ASC, 总分 DESC";
            DT_ClassesCheck = dv.ToTable();

            // An empty result shows a toast and leaves the grid as it was.
            if (DT_ClassesCheck.Rows.Count == 0)
            {
                Toast.MakeText(this, "没有可显示的记录，后台数据没有生成。", ToastLength.Long).Show();
                return;
            }
            // Tracks the grade of the current run so ranks restart at 1 when the grade changes.
            string Tmp_Gread = DT_ClassesCheck.Rows[0]["年级"].ToString();
            Int32 Tmp_Value = 0;
            for (Int32 i = 0; i < DT_ClassesCheck.Rows.Count; i++)
            {
                // Ranks are consecutive even for equal totals. Totals 90 and 85 in one grade and
                // 88 in the next give ranks 1, 2, 1.
                DT_ClassesCheck.Rows[i]["名次"] = ++Tmp_Value;
                if (i + 1 == DT_ClassesCheck.Rows.Count)
                {
                    break;
                }
                // Looks ahead one row and resets the counter when the next row starts a new grade;
                // the break above stops the look-ahead past the last row.
                if (Tmp_Gread != DT_ClassesCheck.Rows[i + 1]["年级"].ToString())
                {
                    Tmp_Value = 0;
                    Tmp_Gread = DT_ClassesCheck.Rows[i + 1]["年级"].ToString();
                }
            }
            // After ranking, rows are put back into grade and class-name order for display.
            dv = DT_ClassesCheck.DefaultView;
            dv.Sort = "年级 ASC, 班级 ASC";
            DT_ClassesCheck = dv.ToTable();

            // 分类数量不一致
            if (aDataSource.Columns.Count + 1 != DT_ClassesCheck.Columns.Count)
            {
                // The grid's column set must have exactly one column fewer than the result table;
                // otherwise the alert is shown and the grid keeps its old rows.
                ShowAlert("分类数量不一致，请联系管理员！", "提示");
                return;
            }

            // 刷新表格数据
            aDataSource.Rows.Clear();
            // Bind_ClassesCheck_Query receives the emptied source together with the ranked table,
            // and its return value becomes the grid's data source.
            mDataGrid.DataSource = DSoft_Class.Bind_ClassesCheck_Query(aDataSource, DT_ClassesCheck);
        }

        // -----------------------------------------------------------------------------
        //  警示信息
        //  1. Message 内容，  2. Title 标题
        // -----------------------------------------------------------------------------
        public void ShowAlert(string message, string Title)
        {
            // Builds a custom dialog from the alertdialog layout, with the title and message
            // placed in its text views.
            View view = LayoutInflater.Inflate(Resource.Layout.alertdialog, null);

            var alert = new Android.App.AlertDialog.Builder(this).Create();


            TextView textMessage = (TextView)view.FindViewById(Resource.Id.alt_msg);

            TextView Title_Text = (TextView)view.FindViewById(Resource.Id.tvTitle);
            Button BtnOK = (Button)view.FindViewById(Resource.Id.alertdialog_ok);
            Button BtnClose = (Button)view.FindViewById(Resource.Id.alertdialog_close);

            Title_Text.Text = Title;
            textMessage.Text = message;

            // OK only dismisses the dialog, and the close button is hidden, so the OK button is
            // the one way offered to leave it.
            BtnOK.Click += (object sender, EventArgs e) =>
            {
                // 隐藏窗体
                alert.Dismiss();
            };

            BtnClose.Visibility = ViewStates.Gone;
            alert.SetView(view);
            // Shown through RunOnUiThread so callers on other threads can use it. The window
            // tweaks come after Show because they act on the dialog's window.
            RunOnUiThread(() =>
            {
                // 使得窗体总是显示在最上层
                alert.Show();
                alert.Window.SetBackgroundDrawable(null);		//背景默认是有颜色的，必须要去掉
                alert.Window.SetDimAmount(0.4f);				//模糊层背景
            });
        }

        // ---------------------------------------------------------------------------------
        // 页面关闭处理
        // ---------------------------------------------------------------------------------

        protected override void OnDestroy()
        {
            // No cleanup beyond the base class; the tables and the grid source are released
            // together with the activity.
            base.OnDestroy();
        }

    }
}
