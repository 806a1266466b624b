/*
 * Records classroom attendance for one class, one section and the current day. OnCreate loads four
 * parameter sets: the work-time mode, the grades, the sections and the attendance statuses. The
 * spinners then cascade: picking a grade loads its classes, picking a class loads its students and
 * refreshes the records, and picking a section refreshes the records again. The shared DataTable
 * fields are filled by these handlers and read by the later ones, so a search has to finish before
 * saving. Saving checks the typed student codes and then sends every INSERT, DELETE and UPDATE
 * statement in one batch. A long press deletes one approved record, after role and maker checks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Newtonsoft.Json.Linq;

using Android.Content.Res;

namespace APP_WebServers
{
    [Activity(Label = "课堂考勤记载", Theme = "@style/AppTheme.NoActionBar")]
    public class CheckOnWorkAttendance_Record : Activity
    {
        /// <summary>
        /// Receives the out text of every web-service call; any value other than the service's
        /// success text is shown to the user and stops the current step.
        /// </summary>
        string Error;
        /// <summary>
        /// Shared scratch for SQL text; each query builder overwrites it before use.
        /// </summary>
        string strsql;
        /// <summary>
        /// Shared scratch for WHERE clauses; each handler rebuilds it from scratch.
        /// </summary>
        string str;
        DataTable DT_Temp;
        /// <summary>
        /// Parameter-37 rows whose Value2 is "1"; row i matches position i of spGrade_T.
        /// </summary>
        DataTable DT_Grade;
        /// <summary>
        /// Classes of the selected grade; row i matches position i of spClasses_T, which is filled
        /// from this table in the same order.
        /// </summary>
        DataTable DT_Classes;
        /// <summary>
        /// Section rows; Value is the section id, and Value1 and Value2 each hold a "start-end"
        /// time range chosen by WorkTime.
        /// </summary>
        DataTable DT_Section;
        /// <summary>
        /// Statuses whose Value3 is '1'; row i is the radio button with id 400 + i.
        /// </summary>
        DataTable DT_AttendClassStatus;
        /// <summary>
        /// All statuses, including hidden ones; btnSearch_T_Click reads their Value4 to adjust the
        /// head counts.
        /// </summary>
        DataTable DT_ALL_AttendClassStatus;
        /// <summary>
        /// Approved records for the selected class and section on the current date; row i is shown
        /// at list position i + 1 because of the header.
        /// </summary>
        DataTable DT_Student_Records;
        /// <summary>
        /// Unapproved records for the same class, section and date; btSave_T_Click uses them to
        /// retire pending entries of the students it records.
        /// </summary>
        DataTable DT_Student_Records_NoAuditing;
        /// <summary>
        /// Students of the selected class, with their code, status and linked user; every code
        /// typed on save must match exactly one of these rows.
        /// </summary>
        DataTable DT_Students;
        DataRow DR;
        ArrayAdapter AA;
        List<string> Records = new List<string>();
        /// <summary>
        /// Batch of SQL statements sent in one ExecSqlCommandExt call; it is cleared before each
        /// batch is built.
        /// </summary>
        List<string> L = new List<string>();
        /// <summary>
        /// Seed ids, one per typed code, at the same index as Codes, so the main row and the detail
        /// row share an ID.
        /// </summary>
        List<string> AttendClassStatus_ID = new List<string>();
        /// <summary>
        /// Item list reused for each spinner's adapter; it is cleared before each refill.
        /// </summary>
        ArrayList AL = new ArrayList();


        Spinner spGrade_T;
        Spinner spClasses_T;
        Spinner spSection_T;
        /// <summary>
        /// Holds whichever dynamic radio button is being created or looked up by id.
        /// </summary>
        RadioButton rgAttendClassStatus_T;
        ListView lvNoClassList_T;

        /// <summary>
        /// Number of students in the class whose CurrentStatus_Value1 is '1'; the theoretical
        /// attendance count starts from it.
        /// </summary>
        int Students;
        /// <summary>
        /// Row count of DT_Student_Records, before the Value4 adjustment.
        /// </summary>
        int NoClassStudents;
        TextView tvStudents_T;
        TextView tvNoClassStudents_T;
        TextView tvNumberTheoryToClass_T;
        Button btSave_T;

        /// <summary>
        /// Work-time mode from parameter 44; "1" makes saving read section column Value1 and "2"
        /// makes it read Value2.
        /// </summary>
        string WorkTime;
        string WorkStartTime;
        string WorkEndTime;

        EditText etCodes_T;
        EditText etCause_T;

        TextView tvLabel;

        /// <summary>
        /// A new adapter is built on every search and reused by the delete handler to redraw the
        /// list.
        /// </summary>
        Adapter_CheckOnWorkAttendance_Record adapter;
        /// <summary>
        /// Each failed parameter lookup shows its error and returns, which leaves the controls
        /// bound later in this method unset.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);



            SetContentView(Resource.Layout.Activity_CheckOnWorkAttendance_Record);
            tvLabel = FindViewById<TextView>(Resource.Id.tvLabel);
            tvLabel.Text = "课堂考勤记载";
            // Only the first row's Value is used; with no rows OnCreate returns before any spinner
            // is set up.
            DT_Temp = DoWebService.GetSystemParameters(DoWebService.CurrentUser, "44", null, out Error);
            if (Error != "没有错误!")
            {
                ShowAlert(String.Format("{0}", Error), "提示");
                return;
            }
            if (DT_Temp.Rows.Count == 0)
            {
                return;
            }
            WorkTime = DT_Temp.Rows[0]["Value"].ToString();

            DT_Temp = DoWebService.GetSystemParameters(DoWebService.CurrentUser, "37", null, out Error);
            if (Error != "没有错误!")
            {
                ShowAlert(String.Format("{0}", Error), "提示");
                return;
            }
            // Clone copies only the columns, so DT_Grade starts empty and receives just the rows
            // whose Value2 is "1".
            DT_Grade = DT_Temp.Clone();
            for (int i = 0; i < DT_Temp.Rows.Count; i++)
            {
                if (DT_Temp.Rows[i]["Value2"].ToString() == "1")
                {
                    DT_Grade.Rows.Add(DT_Temp.Rows[i].ItemArray);
                }
            }

            AL.Clear();
            for (int i = 0; i < DT_Grade.Rows.Count; i++)
            {
                AL.Add(DT_Grade.Rows[i]["Name"].ToString());
            }
            // The handler is attached before the adapter is set, so the spinner's initial
            // selection of the first grade loads that grade's classes.
            AA = new ArrayAdapter(this, Resource.Layout.MyFindSpinnerItem, AL);
            AA.SetDropDownViewResource(Resource.Layout.MyFindSpinnerDropDownItem);
            spGrade_T = FindViewById<Spinner>(Resource.Id.spGrade_T);
            spGrade_T.ItemSelected += spGrade_T_SelectedIndexChanged;
            spGrade_T.Adapter = AA;

            // This spinner gets no adapter here; spGrade_T_SelectedIndexChanged fills it once a
            // grade is selected.
            spClasses_T = FindViewById<Spinner>(Resource.Id.spClasses_T);
            spClasses_T.ItemSelected += spClasses_T_SelectedIndexChanged;

            DT_Section = DoWebService.GetSystemParameters(DoWebService.CurrentUser, "45", null, out Error);
            if (Error != "没有错误!")
            {
                ShowAlert(String.Format("{0}", Error), "提示");
                return;
            }
            AL.Clear();
            for (int i = 0; i < DT_Section.Rows.Count; i++)
            {
                AL.Add(DT_Section.Rows[i]["Name"].ToString());
            }
            AA = new ArrayAdapter(this, Resource.Layout.MyFindSpinnerItem, AL);
            AA.SetDropDownViewResource(Resource.Layout.MyFindSpinnerDropDownItem);
            spSection_T = FindViewById<Spinner>(Resource.Id.spSection_T);
            spSection_T.ItemSelected += spSection_T_SelectedIndexChanged;
            spSection_T.Adapter = AA;

            RadioGroup rgAS_T = FindViewById<RadioGroup>(Resource.Id.rgAS_T);
            DT_ALL_AttendClassStatus = DoWebService.GetSystemParameters(DoWebService.CurrentUser, "47", null, out Error);
            if (Error != "没有错误!")
            {
                ShowAlert(String.Format("{0}", Error), "提示");
                return;
            }
            // ToDataTable copies the matching rows into a new table with the same columns.
            DT_AttendClassStatus = ToDataTable(DT_ALL_AttendClassStatus.Select("Value3='1'"));

            for (int i = 0; i < DT_AttendClassStatus.Rows.Count; i++)
            {
                rgAttendClassStatus_T = new RadioButton(this);
                rgAttendClassStatus_T.Text = DT_AttendClassStatus.Rows[i]["Name"].ToString();
                // Ids 400 + i let saving and the post-save reset find each button with
                // FindViewById(400 + i); the offset must stay the same in all three places.
                rgAttendClassStatus_T.Id = 400 + i;
                rgAS_T.AddView(rgAttendClassStatus_T);
            }
            lvNoClassList_T = FindViewById<ListView>(Resource.Id.icList_T);
            lvNoClassList_T.ItemClick += lvNoClassList_T_Click;
            lvNoClassList_T.ItemLongClick += lvNoClassList_T_LongClick;
            // The header takes list position 0, so the click handlers subtract one to reach a row
            // of DT_Student_Records.
            View headerview = LayoutInflater.Inflate(Resource.Layout.ListView_Control_Register_Header, null);
            lvNoClassList_T.AddHeaderView(headerview);
            TextView tvListHeader = headerview.FindViewById<TextView>(Resource.Id.tvListHeader);
            tvListHeader.Text = "   姓名         类型         审核人";
            tvStudents_T = FindViewById<TextView>(Resource.Id.tvStudents_T);
            tvNoClassStudents_T = FindViewById<TextView>(Resource.Id.tvNoClassStudents_T);
            tvNumberTheoryToClass_T = FindViewById<TextView>(Resource.Id.tvNumberTheoryToClass_T);
            etCodes_T = FindViewById<EditText>(Resource.Id.etCodes_T);
            etCause_T = FindViewById<EditText>(Resource.Id.etCause_T);
            btSave_T = FindViewById<Button>(Resource.Id.btSave_T);
            btSave_T.Click += btSave_T_Click;

            //绑定年级
            if (Guide.AttendClassStatusRecordRoleType == "1")
            {
                for (int i = 0; i < DT_Grade.Rows.Count; i++)
                {
                    if (DT_Grade.Rows[i]["Value"].ToString() == DoWebService.CurrentUser.Grade_ID)
                    {
                        spGrade_T.SetSelection(i);
                        spGrade_T.Enabled = false;// 角色年级还原
                        return;
                    }
                }
            }
        }
        /// <summary>
        /// Copies rows into a new table with their source table's columns. A null or empty array
        /// returns null, not an empty table.
        /// </summary>
        public DataTable ToDataTable(DataRow[] rows)
        {
            if (rows == null || rows.Length == 0) return null;
            DataTable tmp = rows[0].Table.Clone();  // 复制DataRow的表结构  
            foreach (DataRow row in rows)
                tmp.Rows.Add(row.ItemArray);  // 将DataRow添加到DataTable中  
            return tmp;
        }

        /// <summary>
        /// The checks run in order: a search done, the time window, the code format, one match per
        /// code, the in-school status, not recorded yet, no repeats, a chosen status and the seed
        /// ids. Any failure shows an alert and returns before anything is written.
        /// </summary>
        void btSave_T_Click(object sender, System.EventArgs e)
        {
            // Only btnSearch_T_Click assigns this table, so null means no search has completed
            // yet.
            if (DT_Student_Records == null)
            {
                ShowAlert("请先查询本班请假名单。", "提示");
                return;
            }
            string SectionID = DT_Section.Rows[spSection_T.SelectedItemPosition]["Value"].ToString();
            string SectionName = DT_Section.Rows[spSection_T.SelectedItemPosition]["Name"].ToString();
            // The range text is split on '-'; for example "08:00-08:45" gives WorkStartTime
            // "08:00" and WorkEndTime "08:45".
            if (WorkTime == "1")
            {
                WorkStartTime = DT_Section.Select(string.Format("Value={0}", SectionID))[0]["Value1"].ToString().Split('-')[0];
                WorkEndTime = DT_Section.Select(string.Format("Value={0}", SectionID))[0]["Value1"].ToString().Split('-')[1];
            }
            if (WorkTime == "2")
            {
                WorkStartTime = DT_Section.Select(string.Format("Value={0}", SectionID))[0]["Value2"].ToString().Split('-')[0];
                WorkEndTime = DT_Section.Select(string.Format("Value={0}", SectionID))[0]["Value2"].ToString().Split('-')[1];
            }
            // A time-only string converts to that time on today's date. With "08:00-08:45", saving
            // is accepted from 08:00 through 09:45, one hour past the end.
            if (Convert.ToDateTime(WorkStartTime) <= DateTime.Now && DateTime.Now <= Convert.ToDateTime(WorkEndTime).AddHours(1))
            {

            }
            else
            {
                ShowAlert(string.Format("{0}的报告时间是{1}-{2},当前时间不在范围内！", spSection_T.SelectedItem.ToString(), WorkStartTime, Convert.ToDateTime(WorkEndTime).AddHours(1).ToShortTimeString(), Error), "提示");
                return;
            }

            string[] Codes;
            if (!string.IsNullOrEmpty(etCodes_T.Text))
            {
                // Newlines, periods and full-width commas all become commas, and one pass
                // collapses ",," pairs. For example "101\n102.103" splits into three codes. A
                // trailing separator or three separators in a row still leave an empty entry,
                // which fails the numeric check below.
                Codes = etCodes_T.Text.Replace("\n", ",").Replace(",,", ",").Replace(".", ",").Replace("，", ",").Split(',');
                for (int i = 0; i < Codes.Length; i++)
                {
                    try
                    {
                        // The parsed value is discarded; the check only requires every entry to be
                        // an integer, because the codes are later placed unquoted into Select
                        // filters and SQL.
                        int temp = Convert.ToInt32(Codes[i]);
                    }
                    catch
                    {
                        ShowAlert("学生编码列表使用英文逗号、句号或回车分隔的数值类型，请检查，注意区别中英文！", "提示");
                        return;
                    }
                }
            }
            else
            {
                ShowAlert(String.Format("没有上报学生编码", Error), "提示");
                return;
            }

            for (int i = 0; i < Codes.Length; i++)
            {
                // Exactly one student row must match; zero or several matches stop the save for
                // all codes.
                DataRow[] Rows = DT_Students.Select(String.Format("Code = {0}", Codes[i]));
                if ((Rows.Length) != 1)
                {
                    ShowAlert(string.Format("{0}班这个学生({1})不存在，或编码({1})对应着多个学生。", DT_Classes.Rows[spClasses_T.SelectedItemPosition]["Name"].ToString(), Codes[i]), "提示");
                    return;
                }
                // A CurrentStatus_Value1 of "0" blocks the save and shows the status name from the
                // student row.
                if (Rows[0]["CurrentStatus_Value1"].ToString() == "0")
                {
                    ShowAlert(string.Format("{0}班 {1} 的在校状态为离校：【{2}】，请与本班纪检委员核实是否已经返校。如已在校，请与学工管理员联系，变更该生的在校状态。", DT_Classes.Rows[spClasses_T.SelectedItemPosition]["Name"].ToString(), Rows[0]["Name"].ToString(), Rows[0]["CurrentStatus_Name"].ToString()), "提示");
                    return;
                }
            }
            for (int i = 0; i < Codes.Length; i++)
            {
                // A code already among the approved records for this section and day stops the
                // save; the message reads the student name from the matching record.
                if (DT_Student_Records.Select(String.Format("StudentCode = {0}", Codes[i])).Length != 0)
                {
                    ShowAlert(String.Format("{0}的编码{1}在{2}已经录入！", DT_Student_Records.Select(String.Format("StudentCode = {0}", Codes[i]))[0]["StudentName"].ToString(), DT_Student_Records.Select(String.Format("StudentCode = {0}", Codes[i]))[0]["StudentCode"].ToString(), DT_Section.Rows[spSection_T.SelectedItemPosition]["Name"].ToString()), "提示");
                    return;
                }
            }
            // Each code is counted against the whole list, so a code that occurs twice stops the
            // save; for example "101,102,101" gives N = 2 for "101".
            int N = 0;
            for (int i = 0; i < Codes.Length; i++)
            {
                N = 0;
                for (int j = 0; j < Codes.Length; j++)
                {
                    if (Codes[j] == Codes[i])
                    {
                        N++;
                    }
                }
                if (N != 1)
                {
                    ShowAlert(String.Format("学生编码{0}被录入多次！", Codes[i]), "提示");
                    return;
                }
            }
            // The first checked button wins; State_Score stays "" when none is checked, and that
            // blocks the save.
            int Selected = -1;
            string State = "";
            string State_Score = "";
            for (int i = 0; i < DT_AttendClassStatus.Rows.Count; i++)
            {
                rgAttendClassStatus_T = FindViewById<RadioButton>(400 + i);
                if (rgAttendClassStatus_T.Checked)
                {
                    State_Score = DT_AttendClassStatus.Rows[i]["Value"].ToString();

                    Selected = System.Convert.ToInt32(DT_AttendClassStatus.Rows[i]["Value"].ToString());
                    State = DT_AttendClassStatus.Rows[i]["Name"].ToString();
                    break;
                }
            }
            if (State_Score == "")
            {
                ShowAlert("课堂状态没有选择！", "提示");
                return;
            }

            // All seed ids are fetched before any SQL is built, so a seed error stops the save
            // with nothing written.
            AttendClassStatus_ID.Clear();
            for (int i = 0; i < Codes.Length; i++)
            {
                AttendClassStatus_ID.Add(DoWebService.SeedValue(DoWebService.CurrentUser, "AttendClassStatus", out Error));
                if (Error.StartsWith("ER"))
                {
                    ShowAlert(String.Format("可能网络有延时，如Wifi联网请改用4G、5G模式。"), "提示");
                    return;
                }
            }
            L.Clear();
            for (int i = 0; i < Codes.Length; i++)
            {
                // This row exists because the single-match check above passed for every code.
                DR = DT_Students.Select(string.Format("Code = {0}", Codes[i]))[0];
                string Cause = "来自干部的报告";
                if (!string.IsNullOrEmpty(etCause_T.Text.Trim()))
                {
                    Cause += ":" + etCause_T.Text;
                }

                // The same short-date text is what btnSearch_T_Click filters on, so the new rows
                // appear in the refresh after saving.
                var lessonDate = DateTime.Now.ToShortDateString();
                // The chosen status's Value1 is resolved per section by GetScore, then parsed as a
                // double for the main row.
                double TotalScore = System.Convert.ToDouble(GetScore(DT_AttendClassStatus.Select(string.Format("Value='{0}'", Selected))[0]["Value1"].ToString(), SectionID));
                string Maker = DoWebService.CurrentUser.AccountName;
                string AuditingStatus = "1";
                string AuditingStatusName = "同意";
                string StudentsConductType = "1";
                string QualityTypeMaintenanceName = "课堂考勤";

                // The main row is written already approved, with conduct type 1, and with the
                // current account as both maker and auditor. A missing User_isid becomes the NULL
                // literal, and quotes in Cause are doubled.
                strsql = $@"INSERT INTO AttendClassStatus
                                                    (Student_isid, StudentID, StudentName, Classes_ID, Classes_Name, MyUser_isid, MyUser_Name, DataSetID, 
                                                    cDepCode, cDepName, QualityTypeMaintenance_ID, QualityTypeMaintenance_Name, Cause, lessonDate, TotalScore, Maker, 
                                                    AuditingStatus, AuditingStatusName, ID, StudentsConductType, StudentsConductType_Name, StudentCode, Grade_ID, Grade_Name, Professional_ID, Professional_Name, AuditingPerson)
                                    VALUES   ({DR["isid"]}, N'{DR["StudentID"]}', N'{DR["Name"]}', {DR["Classes_ID"]}, N'{DR["Classes_Name"]}', {(DR["User_isid"] == DBNull.Value ? "NULL" : DR["User_isid"])}, N'{DR["UserName"]}', '{DoWebService.CurrentUser.DataSetID}', '{DoWebService.CurrentUser.cDepCode}', N'{DoWebService.CurrentUser.cDepName}', {Selected}, N'{State}', N'{Cause.Replace("'", "''")}', '{lessonDate}', {TotalScore}, N'{Maker}', {AuditingStatus}, N'{AuditingStatusName}', {AttendClassStatus_ID[i]}, {StudentsConductType}, '{QualityTypeMaintenanceName}', {DR["Code"]}, {DR["Grade_ID"]}, '{DR["Grade_Name"]}', {DR["Professional_ID"]}, '{DR["Professional_Name"]}', '{Maker}')";
                L.Add(strsql);

                #region 2021.6.8，增加统计表

                string Section_ID = DT_Section.Rows[spSection_T.SelectedItemPosition]["Value"].ToString();
                string Section_Name = DT_Section.Rows[spSection_T.SelectedItemPosition]["Name"].ToString();

                // Holds the same per-section value as TotalScore above, kept as text for the
                // detail row.
                string Score = "0";
                Score = GetScore(DT_AttendClassStatus.Select(string.Format("Value='{0}'", Selected))[0]["Value1"].ToString(), Section_ID);

                // The detail row reuses the main row's seed ID, which is the join key in
                // btnSearch_T_Click; an empty time bound is written as NULL.
                strsql = $@"INSERT INTO AttendClassStatuss
                                                            (ID, Section_ID, Section_Name, WorkStartTime, WorkEndTime, Score)
                                            VALUES   ({AttendClassStatus_ID[i]}, {Section_ID}, N'{Section_Name}', {(string.IsNullOrEmpty(WorkStartTime) ? "NULL" : "'" + WorkStartTime + "'")}, {(string.IsNullOrEmpty(WorkEndTime) ? "NULL" : "'" + WorkEndTime + "'")}, {Score})";
                L.Add(strsql);
                #endregion


                // When the student has exactly one unapproved record for this class, section and
                // day, its detail row is deleted and its Score is subtracted from that record's
                // TotalScore.
                if (DT_Student_Records_NoAuditing.Select(String.Format("StudentCode={0}", Codes[i])).Length == 1)
                {
                    DR = DT_Student_Records_NoAuditing.Select(String.Format("StudentCode={0}", Codes[i]))[0];

                    strsql = $@"DELETE FROM AttendClassStatuss
                                            WHERE   (isid = {DR["isid"]})";
                    L.Add(strsql);
                    strsql = $@"UPDATE  AttendClassStatus
                                            SET          TotalScore = TotalScore - {Convert.ToDouble(DR["Score"])}
                                            WHERE   (ID = {DR["ID"]})";
                    L.Add(strsql);
                }
            }
            // All statements go in one call, and -1 reports failure. On failure the inputs are
            // kept, so the user can retry.
            if (DoWebService.ExecSqlCommandExt(DoWebService.CurrentUser, L.ToArray(), out Error) == -1)
            {
                ShowAlert(String.Format("增加{0}的考勤记载失败！: {1}", DoWebService.CurrentUser.AccountName, Error), "提示");
                return;
            }
            else
            {
                //清除信息
                etCodes_T.Text = "";
                etCause_T.Text = "";

                // Only the checked button needs clearing, since a radio group holds at most one
                // checked button.
                for (int i = 0; i < DT_AttendClassStatus.Rows.Count; i++)
                {
                    rgAttendClassStatus_T = FindViewById<RadioButton>(400 + i);
                    if (rgAttendClassStatus_T.Checked)
                    {
                        rgAttendClassStatus_T.Checked = false;
                        break;
                    }
                }
                // Re-querying shows the new approved rows, updates the counts and reloads the
                // unapproved table for the next save.
                btnSearch_T_Click();

                Toast.MakeText(this, String.Format("增加{0}的考勤记载完成！", DoWebService.CurrentUser.AccountName), ToastLength.Long).Show();
            }
        }

        #region 2019.2.26 课堂出勤率统计
        /// <summary>
        /// Resolves a status's Value1 into the score for one section. A value with no comma is
        /// returned as is, for example "2". Otherwise it reads "key:score" pairs. For
        /// "default:1,3:0.5", section "3" returns "0.5" and section "2" runs off the end and
        /// returns the default "1". Without a default entry the result is "0".
        /// </summary>
        private string GetScore(string State_Score, string Section)
        {
            string[] Arr_Temp;
            string[] ArrState_Temp = State_Score.Split(',');

            if (ArrState_Temp.Length == 1)
            {
                State_Score = ArrState_Temp[0];
            }
            else
            {
                string default_State_Score = "0";
                int i = 0;
                while (i < ArrState_Temp.Length)
                {
                    Arr_Temp = ArrState_Temp[i].Split(':');
                    // Default entries are skipped over, so a default placed after the section's
                    // own entry cannot override it.
                    if (Arr_Temp[0] == "default")
                    {
                        default_State_Score = Arr_Temp[1];
                        i++;
                        continue;
                    }
                    if (Arr_Temp[0] == Section)
                    {
                        State_Score = Arr_Temp[1];
                        break;
                    }
                    i++;
                }
                // i reaches the array length only when no section key matched, since a match
                // breaks early with a smaller i.
                if (i == ArrState_Temp.Length)
                {
                    State_Score = default_State_Score;
                }

            }

            return State_Score;
        }
        #endregion
        /// <summary>
        /// A section change keeps the loaded students and only re-queries today's records for the
        /// new section.
        /// </summary>
        void spSection_T_SelectedIndexChanged(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            btnSearch_T_Click();
        }

        /// <summary>
        /// Loads the selected class's students, limited to the user's dataset and department; this
        /// is the only method that fills DT_Students and Students.
        /// </summary>
        void spClasses_T_SelectedIndexChanged(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            str = " WHERE   (Parameters_Grade.ID = 37) AND (tb_Person.IsDele = 0) AND (tb_Person.RegisterStatus = 1) AND (Parameters.ID = 61)";

            str += string.Format(" AND (tb_Person.DataSetID like '%{0}%')", DoWebService.CurrentUser.DataSetID);
            str += String.Format(" AND (tb_Person.cDepCode = '{0}')", DoWebService.CurrentUser.cDepCode);

            //班级
            str += String.Format(" AND (tb_Person.Classes_ID = {0})", DT_Classes.Rows[e.Position]["ID"].ToString());

            strsql = $@"SELECT   tb_Person.isid, tb_Person.StudentID, tb_Person.Code, tb_Person.Name, tb_Person.DataSetID, tb_Person.cDepCode, 
                                                    Department.cDepName, tb_Person.Grade_ID, Parameters_Grade.Name AS Grade_Name, tb_Person.Professional_ID, 
                                                    Professional.Name AS Professional_Name, tb_Person.Classes_ID, Classes.Name AS Classes_Name, 
                                                    tb_MyUser.isid AS User_isid, tb_MyUser.UserName, tb_Person.RegisterStatus, 
                                                    Parameters.Name AS CurrentStatus_Name, Parameters.Value1 as CurrentStatus_Value1
                                    FROM      tb_Person INNER JOIN
                                                    Professional ON tb_Person.Professional_ID = Professional.ID INNER JOIN
                                                    Department ON tb_Person.cDepCode = Department.cDepCode INNER JOIN
                                                    Parameters AS Parameters_Grade ON tb_Person.Grade_ID = Parameters_Grade.Value INNER JOIN
                                                    Parameters ON tb_Person.CurrentStatus = Parameters.Value LEFT OUTER JOIN
                                                    Classes ON tb_Person.Classes_ID = Classes.ID LEFT OUTER JOIN
                                                    tb_MyUser ON Classes.MyUser_ID = tb_MyUser.isid
                                     {str}";
            DataSet DS_Students = DoWebService.GetSqlDataSet(DoWebService.CurrentUser, strsql, out Error);
            if (Error != "没有错误!")
            {
                ShowAlert(String.Format("{0}", Error), "提示");
                return;
            }
            DT_Students = DS_Students.Tables[0];
            // Only students with status Value1 '1' count toward the class size shown and used in
            // the attendance figures.
            Students = DT_Students.Select("CurrentStatus_Value1='1'").Length;
            tvStudents_T.Text = "人数:" + Students;
            // Records are refreshed after the students, so the counts use the new class size.
            btnSearch_T_Click();

        }

        /// <summary>
        /// Shows the Cause text of the tapped record; position 0 is the header and maps to no row.
        /// </summary>
        void lvNoClassList_T_Click(object sender, AdapterView.ItemClickEventArgs e)
        {
            if (e.Position == 0)
            {
                return;
            }
            // A position one past the last data row maps to no record, so it is ignored.
            if (DT_Student_Records.Rows.Count == e.Position - 1)
            {
                return;
            }
            ShowAlert(String.Format("{0}", DT_Student_Records.Rows[e.Position - 1]["Cause"].ToString(), Error), "情况说明:");
        }

        /// <summary>
        /// Deletion rules run in order: header or out-of-range positions are ignored, role type "1"
        /// is refused, and only the record's Maker may delete.
        /// </summary>
        void lvNoClassList_T_LongClick(object sender, AdapterView.ItemLongClickEventArgs e)
        {
            if (e.Position == 0)
            {
                return;
            }
            if (DT_Student_Records.Rows.Count == e.Position - 1)
            {
                return;
            }
            if (Guide.AttendClassStatusRecordRoleType == "1")
            {
                ShowAlert(String.Format("班级纪检委员的权限无删除功能，如记载错误请联系班主任或学工老师更正!"), "提示");
                return;
            }
            if (DT_Student_Records.Rows[e.Position - 1]["Maker"].ToString() != DoWebService.CurrentUser.AccountName)
            {
                ShowAlert(String.Format("删除操作需要审核人{0}来完成!", DT_Student_Records.Rows[e.Position - 1]["Maker"].ToString()), "提示");
                return;
            }
            AlertDialog.Builder alert = new AlertDialog.Builder(this);

            alert.SetTitle("提示");
            alert.SetIcon(Resource.Drawable.ApplicationIcon);
            alert.SetMessage(String.Format("确定删除{0}{1}的考勤记录吗？", DT_Student_Records.Rows[e.Position - 1]["StudentName"].ToString(), DT_Section.Rows[spSection_T.SelectedItemPosition]["Name"].ToString()));
            // Both tables are deleted by the shared ID in one batch. On success the local row is
            // removed and the counts are recomputed from the remaining rows without re-querying.
            alert.SetPositiveButton("确定", (senderAlert, args) =>
            {
                L.Clear();
                strsql = string.Format("DELETE FROM AttendClassStatus WHERE   (ID = {0})", DT_Student_Records.Rows[e.Position - 1]["ID"].ToString());
                L.Add(strsql);
                strsql = string.Format("DELETE FROM AttendClassStatuss WHERE   (ID = {0})", DT_Student_Records.Rows[e.Position - 1]["ID"].ToString());
                L.Add(strsql);
                if (DoWebService.ExecSqlCommandExt(DoWebService.CurrentUser, L.ToArray(), out Error) == -1)
                {
                    ShowAlert(String.Format("删除{0}{1}的考勤记录失败", DT_Student_Records.Rows[e.Position - 1]["StudentName"].ToString(), DT_Section.Rows[spSection_T.SelectedItemPosition]["Name"].ToString()), "提示");
                    return;
                }
                // Delete followed by AcceptChanges removes the row from the table, so the
                // adapter's positions shift to match.
                DT_Student_Records.Rows[e.Position - 1].Delete();
                DT_Student_Records.AcceptChanges();

                adapter.NotifyDataSetChanged();
                NoClassStudents = DT_Student_Records.Rows.Count;
                tvNoClassStudents_T.Text = "   未到班人数:" + NoClassStudents;
                tvNumberTheoryToClass_T.Text = "   理论到班人数:" + (Students - NoClassStudents);

                Toast.MakeText(this, string.Format("删除完成！"), ToastLength.Long).Show();

            });

            alert.SetNegativeButton("取消", (senderAlert, args) =>
            {
                return;
            });
            // Showing on the UI thread matches the way ShowAlert presents its dialogs.
            RunOnUiThread(() =>
            {
                alert.Show();
            });
        }
        /// <summary>
        /// Runs two queries with the same class, date, section, conduct-type and dataset filters.
        /// Approved records (AuditingStatus 1) fill the list and counts, and unapproved ones (0)
        /// are stored for btSave_T_Click.
        /// </summary>
        void btnSearch_T_Click()
        {
            // With no classes, a toast names the grade and the previous record tables stay as they
            // were.
            if (DT_Classes.Rows.Count == 0)
            {
                Toast.MakeText(this, $"{DT_Grade.Rows[spGrade_T.SelectedItemPosition]["Name"].ToString()}没有注册班级信息！", ToastLength.Long).Show();
                return;
            }

            str = string.Format(" WHERE (AttendClassStatus.Classes_ID =  {0})", DT_Classes.Rows[spClasses_T.SelectedItemPosition]["ID"].ToString());
            str += string.Format(" AND (AttendClassStatus.lessonDate =  '{0}')", DateTime.Now.ToShortDateString());

            str += string.Format(" AND (AttendClassStatuss.Section_ID =  {0})", DT_Section.Rows[spSection_T.SelectedItemPosition]["Value"].ToString());

            str += string.Format(" AND (AttendClassStatus.StudentsConductType = 1)");//表示课堂状态

            //数据对应
            str += string.Format(" AND (AttendClassStatus.DataSetID = '{0}')", DoWebService.CurrentUser.DataSetID);

            //已审核人员
            str += string.Format(" AND (AttendClassStatus.AuditingStatus = 1)");

            strsql = $@"SELECT   AttendClassStatus.StudentName, AttendClassStatus.StudentCode, AttendClassStatus.QualityTypeMaintenance_ID, AttendClassStatus.QualityTypeMaintenance_Name, AttendClassStatus.Maker, AttendClassStatus.Cause, AttendClassStatus.ID, AttendClassStatus.AuditingPerson
                                    FROM      AttendClassStatus INNER JOIN
                                                    AttendClassStatuss ON AttendClassStatus.ID = AttendClassStatuss.ID
                                    {str}
                                    ORDER BY AttendClassStatus.MakeDate DESC";
            DataSet DS_Student_Records = DoWebService.GetSqlDataSet(DoWebService.CurrentUser, strsql, out Error);
            if (Error != "没有错误!")
            {
                ShowAlert(String.Format("{0}", Error), "提示");
                return;
            }
            DT_Student_Records = DS_Student_Records.Tables[0];

            //未到计算
            int Number;
            string strTemp = "";
            // Builds an OR filter of the status ids whose Value4 is "0". For ids 5 and 7 it
            // becomes "QualityTypeMaintenance_ID='5' OR QualityTypeMaintenance_ID='7' " after the
            // Substring drops the last "OR ".
            for (int i = 0; i < DT_ALL_AttendClassStatus.Rows.Count; i++)
            {
                if (DT_ALL_AttendClassStatus.Rows[i]["Value4"].ToString() == "0")
                {
                    strTemp += String.Format("QualityTypeMaintenance_ID='{0}' OR ", DT_ALL_AttendClassStatus.Rows[i]["Value"].ToString());
                }
            }

            if (string.IsNullOrEmpty(strTemp))
            {
                Number = 0;
            }
            else
            {
                // Number counts the listed records whose status has Value4 "0"; these are left out
                // of the absent count.
                Number = DT_Student_Records.Select(strTemp.Substring(0, strTemp.Length - 3)).Length;
            }

            adapter = new Adapter_CheckOnWorkAttendance_Record(this, DT_Student_Records);
            lvNoClassList_T.Adapter = adapter;
            NoClassStudents = DT_Student_Records.Rows.Count;
            // For example, 40 students and 5 records, 2 of them such statuses, show 3 absent and
            // 40 - 5 + 2 = 37 in class.
            tvNoClassStudents_T.Text = "   未到班人数:" + (NoClassStudents - Number);
            tvNumberTheoryToClass_T.Text = "   理论到班人数:" + (Students - NoClassStudents + Number);

            // Same filters as the first query but for unapproved records; it also selects the
            // detail isid and Score, which saving needs to delete and subtract.
            str = "WHERE  (1=1)";
            str += String.Format(" AND (AttendClassStatus.Classes_ID =  {0})", DT_Classes.Rows[spClasses_T.SelectedItemPosition]["ID"].ToString());
            str += string.Format(" AND (AttendClassStatus.lessonDate =  '{0}')", DateTime.Now.ToShortDateString());

            str += string.Format(" AND (AttendClassStatuss.Section_ID =  {0})", DT_Section.Rows[spSection_T.SelectedItemPosition]["Value"].ToString());

            str += string.Format(" AND (AttendClassStatus.StudentsConductType = 1)");

            //数据对应
            str += string.Format(" AND (AttendClassStatus.DataSetID = '{0}')", DoWebService.CurrentUser.DataSetID);

            //未审核人员
            str += string.Format(" AND (AttendClassStatus.AuditingStatus = 0)");

            strsql = $@"SELECT   AttendClassStatus.ID, AttendClassStatus.StudentName, AttendClassStatus.StudentCode, AttendClassStatuss.isid, 
                                                    AttendClassStatus.TotalScore, AttendClassStatuss.Score
                                    FROM      AttendClassStatus INNER JOIN
                                                    AttendClassStatuss ON AttendClassStatus.ID = AttendClassStatuss.ID
                                    {str}
                                    ORDER BY AttendClassStatus.MakeDate DESC";
            DataSet DS_Student_Records_NoAuditing = DoWebService.GetSqlDataSet(DoWebService.CurrentUser, strsql, out Error);
            if (Error != "没有错误!")
            {
                ShowAlert(String.Format("{0}", Error), "提示");
                return;
            }
            DT_Student_Records_NoAuditing = DS_Student_Records_NoAuditing.Tables[0];
        }

        /// <summary>
        /// Loads the classes of the selected grade, limited to the user's department when one is
        /// set; the grade filter is added only when the grade's Value is non-empty.
        /// </summary>
        void spGrade_T_SelectedIndexChanged(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            str = " WHERE   (Parameters_Grade.ID = 37) AND (Classes.IsDele = 0)  AND (Classes.Status = 1)";
            if (!string.IsNullOrEmpty(DoWebService.CurrentUser.cDepCode))
            {
                str += String.Format(" and Classes.cDepCode = '{0}'", DoWebService.CurrentUser.cDepCode.Replace("'", "''"));
            }
            if (!string.IsNullOrEmpty(DT_Grade.Rows[e.Position]["Value"].ToString()))
            {
                str += String.Format(" and Classes.Grade_ID = {0}", DT_Grade.Rows[e.Position]["Value"].ToString());
            }
            strsql = $@"SELECT   Classes.ID, Classes.Name, Classes.cDepCode, Department.cDepName, Classes.Grade_ID, 
                                                    Parameters_Grade.Name AS GradeName, Classes.Professional_ID, Professional.Name AS ProfessionalName, 
                                                    Classes.MyUser_ID, tb_MyUser.UserName, Classes.IsDele
                                    FROM      tb_MyUser RIGHT OUTER JOIN
                                                    Classes INNER JOIN
                                                    Department ON Classes.cDepCode = Department.cDepCode INNER JOIN
                                                    Parameters AS Parameters_Grade ON Classes.Grade_ID = Parameters_Grade.Value INNER JOIN
                                                    Professional ON Classes.Professional_ID = Professional.ID ON tb_MyUser.isid = Classes.MyUser_ID 
                                    {str}
                                    ORDER BY  Classes.Name";
            DataSet DS_Classes = DoWebService.GetSqlDataSet(DoWebService.CurrentUser, strsql, out Error);
            if (Error != "没有错误!")
            {
                ShowAlert(String.Format("{0}", Error), "提示");
                return;
            }
            DT_Classes = DS_Classes.Tables[0];

            AL.Clear();
            for (int i = 0; i < DT_Classes.Rows.Count; i++)
            {
                AL.Add(DT_Classes.Rows[i]["Name"].ToString());
            }

            AA = new ArrayAdapter(this, Resource.Layout.MyFindSpinnerItem, AL);
            AA.SetDropDownViewResource(Resource.Layout.MyFindSpinnerDropDownItem);

            // Setting a new adapter lets the class spinner report a selection again, which loads
            // students and records for the first class.
            spClasses_T.Adapter = AA;

            // 角色班级还原
            if (Guide.AttendClassStatusRecordRoleType == "1")
            {
                // For role type "1", the class spinner is moved to the user's own class and
                // locked; if that class is not in the list, the spinner stays on its first item
                // and stays enabled.
                for (int i = 0; i < DT_Classes.Rows.Count; i++)
                {
                    if (DT_Classes.Rows[i]["ID"].ToString() == DoWebService.CurrentUser.Classes_ID)
                    {
                        spClasses_T.SetSelection(i);
                        spClasses_T.Enabled = false;
                        return;
                    }
                }
            }
        }

        //提示框
        public void ShowAlert(string message, string Title)
        {
            // The dialog uses a custom layout with only its OK button visible; OK just dismisses
            // it.
            View view = LayoutInflater.Inflate(Resource.Layout.ShowAlert, null);
            AlertDialog alertDialog = new AlertDialog.Builder(this).Create();

            TextView tvMessage = (TextView)view.FindViewById(Resource.Id.tvMessage);
            TextView tvTitle = (TextView)view.FindViewById(Resource.Id.tvTitle);
            Button btnOK = (Button)view.FindViewById(Resource.Id.btnOK);
            Button btnToServerOk = (Button)view.FindViewById(Resource.Id.btnToServerOk);

            tvTitle.Text = Title;
            tvMessage.Text = message;
            btnOK.Click += (a, b) =>
            {
                alertDialog.Dismiss();
            };
            btnToServerOk.Visibility = ViewStates.Gone;

            alertDialog.SetView(view);
            // The background and dim amount are set after Show, on the UI thread, so callers may
            // invoke this from any thread.
            RunOnUiThread(() => { alertDialog.Show();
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
