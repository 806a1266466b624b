/*
 * Lets the signed-in student file a class-leave record and view or delete their recent ones, using
 * two tabs. OnCreate loads system parameters through DoWebService into tables for lesson sections,
 * attendance statuses and a time-column switch, then builds one checkbox per section and one radio
 * button per status with fixed view IDs. btnSave_T_Click reads those controls back by ID, rejects
 * duplicates, computes per-section scores with GetScore, and sends a header insert plus one detail
 * insert per section as a single batch. The query tab loads the latest records into the list.
 * Tapping a record shows its sections, and long-pressing an unaudited record deletes its header
 * and detail rows together.
 */
using System;
using System.CodeDom;
using System.Collections.Generic;

using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using Android.Graphics;
using Android.Views;

namespace APP_WebServers
{
    /// <summary>
    /// The activity keeps its parameter tables and its last query result in fields, so the click
    /// handlers read the state that OnCreate and BindQuery left behind.
    /// </summary>
    [Activity(Label = "课堂请假", Theme = "@style/AppTheme.NoActionBar")]
    public class CheckOnWorkAttendance_Maintenance : Activity
    {
        List<string> Records = new List<string>();
        /// <summary>
        /// Holds the batch of SQL statements sent to ExecSqlCommandExt. Delete and save both clear
        /// it before filling it, so statements from one action never carry over to the next.
        /// </summary>
        private List<string> L = new List<string>();
        private string Error, strsql;
        /// <summary>
        /// DT_TimeTable holds one row per lesson section, with Name, Value and the time ranges in
        /// Value1 and Value2. DT_AttendClassStatus holds the selectable statuses.
        /// DT_AttendClassRecords backs the list adapter, so its row indexes line up with list
        /// positions minus the header.
        /// </summary>
        DataTable DT, DT_TimeTable, DT_AttendClassStatus, DT_AttendClassRecords;
        /// <summary>
        /// Holds "1" or "2" to pick whether section times come from the timetable's Value1 or
        /// Value2 column. Any other value leaves the times empty, and they are then stored as NULL.
        /// </summary>
        private string WorkTime;
        CheckBox cbSection;
        RadioButton rbAttendClassStatus;
        Button btnlessonDate_T;
        EditText etCause_T;
        ListView _lv;
        TextView tvLabel;
        TabWidget tabs;
        TabHost tabHost_Select;
        Adapter_CheckOnWorkAttendance_Maintenance adapter;

        /// <summary>
        /// Parallel arrays filled on save: CurrentSections[i] is the section Value and
        /// CurrentSectionsName[i] is the matching Name for the same checked box.
        /// </summary>
        private string[] CurrentSections, CurrentSectionsName;
        private string CurrentAttendClassStatusString = "";

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.CheckOnWorkAttendance_Maintenance);
            tvLabel = FindViewById<TextView>(Resource.Id.tvLabel);
            tvLabel.Text = "课堂请假";

            tabHost_Select = FindViewById<TabHost>(Resource.Id.tabHost_Select);
            // Setup must run before tabs are added, because the TabHost has no TabWidget or
            // content container until then.
            tabHost_Select.Setup();
            LinearLayout llAdd = FindViewById<LinearLayout>(Resource.Id.llAdd);
            LinearLayout llQuery = FindViewById<LinearLayout>(Resource.Id.llQuery);

            TabHost.TabSpec tab1 = tabHost_Select.NewTabSpec("llAdd");
            tab1.SetIndicator("请假");
            tab1.SetContent(Resource.Id.llAdd);
            tabHost_Select.AddTab(tab1);

            TabHost.TabSpec tab2 = tabHost_Select.NewTabSpec("llQuery");
            tab2.SetIndicator("查询");
            tab2.SetContent(Resource.Id.llQuery);
            tabHost_Select.AddTab(tab2);

            tabs = (TabWidget)tabHost_Select.TabWidget;
            // The tab heights and text sizes are set in raw pixels (120 and 15), so they do not
            // scale with screen density.
            for (int i = 0; i < tabs.ChildCount; i++)
            {
                tabs.GetChildAt(i).LayoutParameters.Height = 120;
                tabs.GetChildAt(i).FindViewById<TextView>(Android.Resource.Id.Title).SetTextSize(ComplexUnitType.Px, 15);
            }

            // Subscribing to Click installs a new click listener on the query tab view, so the tab
            // no longer switches by itself. The handler reloads the records and then switches tabs
            // explicitly.
            tabs.GetChildAt(1).Click += CheckOnWorkAttendance_Maintenance_Click;

            DT_TimeTable = DoWebService.GetSystemParameters(DoWebService.CurrentUser, "45", null, out Error);
            // The service reports success through a fixed message string, so any other text in
            // Error is treated as a failure and shown to the user.
            if (Error != "没有错误!")
            {
                ShowAlert(string.Format("{0}", Error), "提示");
                return;
            }
            // With no sections there is nothing to pick, so setup stops here and the date, save
            // and list views below never get their handlers.
            if (DT_TimeTable.Rows.Count == 0)
            {
                return;
            }

            DT_AttendClassStatus = DoWebService.GetSystemParameters(DoWebService.CurrentUser, "47", null, out Error);
            if (Error != "没有错误!")
            {
                ShowAlert(string.Format("{0}", Error), "提示");
                return;
            }
            // Keeps only statuses whose Value3 is '1'. ToDataTable turns the matching rows back
            // into a table with the same columns.
            DT_AttendClassStatus = ToDataTable(DT_AttendClassStatus.Select("Value3='1'"));

            WorkTime = DoWebService.GetSystemParameters(DoWebService.CurrentUser, "44", null, out Error).Rows[0]["Value"].ToString();

            FindViewById<TextView>(Resource.Id.tvAccountName).Text = "姓名:" + DoWebService.CurrentUser.AccountName;
            FindViewById<TextView>(Resource.Id.tvClassesInfo).Text = "班级:" + DoWebService.CurrentUser.Classes_Name;
            FindViewById<TextView>(Resource.Id.tvProfessionalInfo).Text = "专业:" + DoWebService.CurrentUser.Professional_Name;

            // Checkbox IDs are 100+i and radio IDs are 200+i. btnSave_T_Click finds the controls
            // by these same IDs, and the two ranges stay apart only while there are fewer than 100
            // sections.
            LinearLayout llSections = FindViewById<LinearLayout>(Resource.Id.llSections);
            for (int i = 0; i < DT_TimeTable.Rows.Count; i++)
            {
                cbSection = new CheckBox(this);
                cbSection.Text = DT_TimeTable.Rows[i]["Name"].ToString();
                cbSection.Id = 100 + i;
                llSections.AddView(cbSection);
            }
            RadioGroup rgAttendClassStatus = FindViewById<RadioGroup>(Resource.Id.rgAttendClassStatus);
            for (int i = 0; i < DT_AttendClassStatus.Rows.Count; i++)
            {
                rbAttendClassStatus = new RadioButton(this);
                rbAttendClassStatus.Text = DT_AttendClassStatus.Rows[i]["Name"].ToString();
                rbAttendClassStatus.Id = 200 + i;
                rgAttendClassStatus.AddView(rbAttendClassStatus);
            }

            btnlessonDate_T = FindViewById<Button>(Resource.Id.btnlessonDate_T);
            // The leave date is kept as yyyy-MM-dd text on the button, and that text is later used
            // directly as lessonDate in the queries.
            btnlessonDate_T.Text = DateTime.Now.ToString("yyyy-MM-dd");
            btnlessonDate_T.Click += btnlessonDate_T_Click;

            FindViewById<Button>(Resource.Id.btnSave_T).Click += btnSave_T_Click;

            etCause_T = FindViewById<EditText>(Resource.Id.etCause_T);

            _lv = FindViewById<ListView>(Resource.Id.lv);
            _lv.ItemClick += _lv_Click;
            _lv.ItemLongClick += _lv_LongClick;

            View headerview = LayoutInflater.Inflate(Resource.Layout.adapter_header_CheckOnWorkAttendance_Maintenance, null);
            // The header takes list position 0, so every handler subtracts 1 from the clicked
            // position to get the record row.
            _lv.AddHeaderView(headerview);
            headerview.FindViewById<TextView>(Resource.Id.tvMaintenance).Text = "    日期               类型             分值       审核";

            View footerview = LayoutInflater.Inflate(Resource.Layout.adapter_footer_Common, null);
            _lv.AddFooterView(footerview);
        }

        private void CheckOnWorkAttendance_Maintenance_Click(object sender, EventArgs e)
        {
            BindQuery();
            tabHost_Select.SetCurrentTabByTag("llQuery");
        }


        /// <summary>
        /// Clones the source table's schema and copies each row's values into it. It returns null
        /// rather than an empty table when no rows are given.
        /// </summary>
        public DataTable ToDataTable(DataRow[] rows)
        {
            if (rows == null || rows.Length == 0)
            {
                return null;
            }
            DataTable tmp = rows[0].Table.Clone();  // 复制DataRow的表结构   
            foreach (DataRow row in rows)
            {
                tmp.Rows.Add(row.ItemArray);  // 将DataRow添加到DataTable中   
            }
            return tmp;
        }

        /// <summary>
        /// Loads at most 20 records of conduct type 1 that the current user made, for their student
        /// ID and data set, newest lesson date first. It replaces the adapter each time, so the
        /// list always reflects the last query.
        /// </summary>
        public void BindQuery()
        {
            string where = "";
            where += String.Format(" WHERE (Student_isid = {0})", DoWebService.CurrentUser.isid);
            where += String.Format(" AND (StudentsConductType = 1)", new object[] { });
            where += String.Format(" AND (DataSetID = '{0}')", DoWebService.CurrentUser.DataSetID);
            where += String.Format(" AND (Maker = '{0}')", DoWebService.CurrentUser.AccountName);
            strsql = string.Format(@"SELECT   TOP (20) *
                                    FROM      AttendClassStatus
                                    {0} 
                                    ORDER BY lessonDate DESC", where);
            DataSet DS_AttendClassRecords = DoWebService.GetSqlDataSet(DoWebService.CurrentUser, strsql, out Error);
            if (Error != "没有错误!")
            {
                ShowAlert(string.Format("{0}", Error), "提示");
                return;
            }
            DT_AttendClassRecords = DS_AttendClassRecords.Tables[0];

            adapter = new Adapter_CheckOnWorkAttendance_Maintenance(this, DT_AttendClassRecords);
            _lv.Adapter = adapter;
        }

        private void _lv_Click(object sender, AdapterView.ItemClickEventArgs e)
        {
            // Position 0 is the header. Position Count+1 is the footer, which makes e.Position-1
            // equal Count. For example, with 3 records, the footer sits at position 4.
            if (e.Position == 0 || DT_AttendClassRecords.Rows.Count == e.Position - 1)
            {
                return;
            }
            string ID = DT_AttendClassRecords.Rows[e.Position - 1]["ID"].ToString();
            // Detail rows in AttendClassStatuss share the header record's ID, so this returns
            // every section booked under the tapped record.
            strsql = string.Format(@"SELECT   ID, isid, Section_ID, Section_Name, WorkStartTime, WorkEndTime, Score
                                    FROM      AttendClassStatuss
                                    WHERE   (ID = {0})", ID);
            DataSet DS_Sections = DoWebService.GetSqlDataSet(DoWebService.CurrentUser, strsql, out Error);
            if (Error != "没有错误!")
            {
                ShowAlert(string.Format("{0}", Error), "提示");
                return;
            }
            DT = DS_Sections.Tables[0];

            string Name = "";
            for (int i = 0; i < DT.Rows.Count; i++)
            {
                // Each section name goes on its own line, indented with four em spaces so it lines
                // up under the label in the message.
                Name += "\n" + "\u2003\u2003\u2003\u2003" + DT.Rows[i]["Section_Name"].ToString();
            }

            // The dialog title is the record's status name, and the body shows the date, the
            // section list and the stated cause.
            ShowAlert(string.Format("请假日期:{0}\n\u2003\u2003节次:{1}\n情况说明:{2}",
                Convert.ToDateTime(DT_AttendClassRecords.Rows[e.Position - 1]["lessonDate"].ToString()).ToString("yyyy-MM-dd"),
                Name,
                DT_AttendClassRecords.Rows[e.Position - 1]["Cause"].ToString()),
                DT_AttendClassRecords.Rows[e.Position - 1]["QualityTypeMaintenance_Name"].ToString());
        }

        private void _lv_LongClick(object sender, AdapterView.ItemLongClickEventArgs e)
        {
            if (e.Position == 0 || DT_AttendClassRecords.Rows.Count == e.Position - 1)
            {
                return;
            }
            // An AuditingStatus of "1" marks an audited record, and audited records cannot be
            // deleted from here.
            if (DT_AttendClassRecords.Rows[e.Position - 1]["AuditingStatus"].ToString() == "1")
            {
                ShowAlert("该记录已经被审核了", "提示");
                return;
            }
            AlertDialog.Builder alert = new AlertDialog.Builder(this);
            alert.SetTitle("提示");
            alert.SetIcon(Resource.Drawable.peldetra);
            alert.SetMessage(string.Format("确定删除{0}{1}的记录吗？",
                Convert.ToDateTime(DT_AttendClassRecords.Rows[e.Position - 1]["lessonDate"].ToString()).ToString("yyyy-MM-dd"),
                DT_AttendClassRecords.Rows[e.Position - 1]["QualityTypeMaintenance_Name"].ToString()));

            alert.SetPositiveButton("确定", (senderAlert, args) =>
            {
                L.Clear();
                // The header and its detail rows share one ID, and both deletes go in the same
                // batch to ExecSqlCommandExt.
                strsql = string.Format(@"DELETE FROM AttendClassStatus
                                    WHERE   (ID = {0})", DT_AttendClassRecords.Rows[e.Position - 1]["ID"].ToString());
                L.Add(strsql);
                strsql = string.Format(@"DELETE FROM AttendClassStatuss
                                    WHERE   (ID = {0})", DT_AttendClassRecords.Rows[e.Position - 1]["ID"].ToString());
                L.Add(strsql);
                // A return value of -1 means the batch failed, so the list is left unchanged.
                if (DoWebService.ExecSqlCommandExt(DoWebService.CurrentUser, L.ToArray(), out Error) == -1)
                {
                    ShowAlert(string.Format("删除{0}{1}的记录失败",
                        Convert.ToDateTime(DT_AttendClassRecords.Rows[e.Position - 1]["lessonDate"].ToString()).ToString("yyyy-MM-dd"),
                        DT_AttendClassRecords.Rows[e.Position - 1]["QualityTypeMaintenance_Name"].ToString()), "提示");
                    return;
                }
                else
                {
                    // Delete followed by AcceptChanges removes the row from the table. Positions
                    // of later rows shift down by one before the adapter is told to refresh.
                    DT_AttendClassRecords.Rows[e.Position - 1].Delete();
                    DT_AttendClassRecords.AcceptChanges();
                    adapter.NotifyDataSetChanged();
                    Toast.MakeText(this, string.Format("删除完成！", DoWebService.CurrentUser.AccountName), ToastLength.Long).Show();
                }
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

        private void btnlessonDate_T_Click(object sender, EventArgs e)
        {
            AlertDialog.Builder alert = new AlertDialog.Builder(this);
            alert.SetTitle("修改请假日期");
            // The picker opens on its default date rather than the date shown on the button. Only
            // Confirm writes the picked date back as yyyy-MM-dd.
            DatePicker dp = new DatePicker(this);
            alert.SetView(dp);
            alert.SetIcon(Resource.Drawable.peldetra);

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
        
        /// <summary>
        /// Checks run in order: sections chosen, status chosen, no duplicate on that date, cause
        /// filled in. The first failure shows an alert and stops before anything is written.
        /// </summary>
        private void btnSave_T_Click(object sender, EventArgs e)
        {
            string CurrentSectionsString = "", CurrentSectionsNameString = "";
            int CurrentIsid = -1;
            string CurrentName = "";
            for (int i = 0; i < DT_TimeTable.Rows.Count; i++)
            {
                cbSection = FindViewById<CheckBox>(100 + i);
                if (cbSection.Checked)
                {
                    // Each checked section adds its Value and Name with a trailing comma. The last
                    // comma is cut off below before splitting, so checking sections 1 and 3 gives
                    // "1,3," and then {"1","3"}.
                    CurrentSectionsString += DT_TimeTable.Rows[i]["Value"].ToString() + ",";
                    CurrentSectionsNameString += DT_TimeTable.Rows[i]["Name"].ToString() + ",";
                }
            }
            if (CurrentSectionsString == "")
            {
                ShowAlert("节次没有选择！", "提示");
                return;
            }
            CurrentSections = CurrentSectionsString.Substring(0, CurrentSectionsString.Length - 1).Split(',');
            CurrentSectionsName = CurrentSectionsNameString.Substring(0, CurrentSectionsNameString.Length - 1).Split(',');

            for (int i = 0; i < DT_AttendClassStatus.Rows.Count; i++)
            {
                rbAttendClassStatus = FindViewById<RadioButton>(200 + i);
                if (rbAttendClassStatus.Checked)
                {
                    CurrentAttendClassStatusString = DT_AttendClassStatus.Rows[i]["Value"].ToString();
                    // CurrentIsid holds the status Value as an integer. It is later used to find
                    // the status row again and is stored as QualityTypeMaintenance_ID.
                    CurrentIsid = Convert.ToInt32(DT_AttendClassStatus.Rows[i]["Value"].ToString());
                    CurrentName = DT_AttendClassStatus.Rows[i]["Name"].ToString();
                    break;
                }
            }
            if (CurrentAttendClassStatusString == "")
            {
                ShowAlert("课堂状态没有选择！", "提示");
                return;
            }
            // Fetches every section already booked for this student on the chosen date, together
            // with the status type of the record that holds it.
            strsql = string.Format(@"SELECT   AttendClassStatuss.Section_ID, AttendClassStatuss.Section_Name, AttendClassStatus.QualityTypeMaintenance_ID
                                                    FROM      AttendClassStatus INNER JOIN
                                                                    AttendClassStatuss ON AttendClassStatus.ID = AttendClassStatuss.ID
                                                    WHERE   (AttendClassStatus.Student_isid = {0}) AND (AttendClassStatus.lessonDate = '{1}')"
                                                    , DoWebService.CurrentUser.isid, btnlessonDate_T.Text);
            DataSet DS_ST = DoWebService.GetSqlDataSet(DoWebService.CurrentUser, strsql, out Error);
            if (Error != "没有错误!")
            {
                ShowAlert(string.Format("{0}", Error), "提示");
                return;
            }
            DataTable DT_ST = DS_ST.Tables[0];
            for (int i = 0; i < DT_ST.Rows.Count; i++)
            {
                for (int j = 0; j < CurrentSections.Length; j++)
                {
                    // Value2 of the chosen status is a comma-wrapped list of conflicting type IDs.
                    // Wrapping the existing ID in commas keeps ",3," from matching ",13,". A clash
                    // needs the same section and a listed type.
                    if (DT_ST.Rows[i]["Section_ID"].ToString() == CurrentSections[j]
                        && DT_AttendClassStatus.Select(string.Format("Value='{0}'", CurrentIsid))[0]["Value2"].ToString().Contains("," + DT_ST.Rows[i]["QualityTypeMaintenance_ID"].ToString() + ","))
                    {
                        ShowAlert(string.Format("{0} {1}号的考勤 {2} 已经记载！",
                            DoWebService.CurrentUser.AccountName,
                            btnlessonDate_T.Text,
                            DT_ST.Rows[i]["Section_Name"].ToString()), "提示");
                        return;
                    }
                }
            }

            if (String.IsNullOrEmpty(etCause_T.Text.Trim()))
            {
                ShowAlert("没有填写情况说明！", "提示");
                return;
            }

            // One seed ID is shared by the header row and every detail row, which is how the tap
            // and delete handlers find the sections later.
            string strID = DoWebService.SeedValue(DoWebService.CurrentUser, "AttendClassStatus", out Error);
            // Doubling single quotes keeps an apostrophe in the cause from closing the N'...'
            // literal it is placed in.
            string Cause = etCause_T.Text.Replace("'", "''");
            string lessonDate = btnlessonDate_T.Text;
            string TotalScore = "0";
            double TotalScore_T = 0;
            // The status's Value1 holds the score rule. Each checked section is scored separately
            // and the scores are summed, so sections scoring 2 and 1 give a TotalScore_T of 3 on
            // the header.
            for (int i = 0; i < CurrentSections.Length; i++)
            {
                TotalScore = DT_AttendClassStatus.Select(string.Format("Value='{0}'", CurrentIsid))[0]["Value1"].ToString();
                TotalScore = GetScore(TotalScore, CurrentSections[i]);
                TotalScore_T += Convert.ToDouble(TotalScore);
            }

            string Maker = DoWebService.CurrentUser.AccountName;
            // New records always start unaudited, which is what makes them deletable by
            // long-press.
            string AuditingStatus = "0";
            string AuditingStatusName = "未审核";
            string StudentsConductType = "1";
            string RecordType = "课堂考勤";

            L.Clear();
            strsql = string.Format(@"INSERT INTO AttendClassStatus
                                                    (Student_isid, StudentID, StudentName, Classes_ID, Classes_Name, MyUser_isid, MyUser_Name, DataSetID, 
                                                    cDepCode, cDepName, QualityTypeMaintenance_ID, QualityTypeMaintenance_Name, Cause, lessonDate, TotalScore, Maker, 
                                                    AuditingStatus, AuditingStatusName, ID, StudentsConductType, StudentsConductType_Name, StudentCode, Grade_ID, Grade_Name, Professional_ID, Professional_Name)
                                    VALUES   ({0}, N'{1}', N'{2}', {3}, N'{4}', {5}, N'{6}', '{7}', '{8}', N'{9}', {10}, N'{11}', N'{12}', '{13}', {14}, N'{15}', {16}, N'{17}', {18}, {19}, '{20}', {21}, {22}, '{23}', {24}, '{25}')",
                                        DoWebService.CurrentUser.isid, DoWebService.CurrentUser.Account, DoWebService.CurrentUser.AccountName, DoWebService.CurrentUser.Classes_ID, DoWebService.CurrentUser.Classes_Name,
                                        string.IsNullOrEmpty(DoWebService.CurrentUser.MyUser_isid) ? "NULL" : DoWebService.CurrentUser.MyUser_isid,
                                        DoWebService.CurrentUser.MyUser_Name, DoWebService.CurrentUser.DataSetID, DoWebService.CurrentUser.cDepCode, DoWebService.CurrentUser.cDepName, 
                                        CurrentIsid, CurrentName, Cause, lessonDate, TotalScore_T, Maker, AuditingStatus, AuditingStatusName, strID, StudentsConductType
                                        , RecordType, DoWebService.CurrentUser.Code
                                        , DoWebService.CurrentUser.Grade_ID, DoWebService.CurrentUser.Grade_Name, DoWebService.CurrentUser.Professional_ID, DoWebService.CurrentUser.Professional_Name);
            L.Add(strsql);
            string WorkStartTime = "", WorkEndTime = "";
            TotalScore = "0";
            for (int i = 0; i < CurrentSections.Length; i++)
            {
                if (WorkTime == "1")
                {
                    // The chosen column holds a range such as 08:00-08:45. Splitting on '-' gives
                    // the start 08:00 and the end 08:45.
                    WorkStartTime = DT_TimeTable.Select(string.Format("Value={0}", CurrentSections[i]))[0]["Value1"].ToString().Split('-')[0];
                    WorkEndTime = DT_TimeTable.Select(string.Format("Value={0}", CurrentSections[i]))[0]["Value1"].ToString().Split('-')[1];
                }
                if (WorkTime == "2")
                {
                    WorkStartTime = DT_TimeTable.Select(string.Format("Value={0}", CurrentSections[i]))[0]["Value2"].ToString().Split('-')[0];
                    WorkEndTime = DT_TimeTable.Select(string.Format("Value={0}", CurrentSections[i]))[0]["Value2"].ToString().Split('-')[1];
                }
                // Each detail row is scored with the same rule as the header sum above, so the
                // header total equals the sum of its detail scores.
                TotalScore = DT_AttendClassStatus.Select(string.Format("Value='{0}'", CurrentIsid))[0]["Value1"].ToString();
                TotalScore = GetScore(TotalScore, CurrentSections[i]);

                strsql = string.Format(@"INSERT INTO AttendClassStatuss
                                                            (ID, Section_ID, Section_Name, WorkStartTime, WorkEndTime, Score)
                                            VALUES   ({0}, {1}, N'{2}', {3}, {4}, {5})",
                    strID, CurrentSections[i], CurrentSectionsName[i], string.IsNullOrEmpty(WorkStartTime) ? "NULL" : ("'" + WorkStartTime + "'"),
                    string.IsNullOrEmpty(WorkEndTime) ? "NULL" : ("'" + WorkEndTime + "'"), TotalScore);
                L.Add(strsql);
            }
            // The header and all detail inserts go in one call. The form is not cleared after
            // success, so the entries stay in place.
            if (DoWebService.ExecSqlCommandExt(DoWebService.CurrentUser, L.ToArray(), out Error) == -1)
            {
                ShowAlert(string.Format("增加{0}的考勤记载失败！: {1}", DoWebService.CurrentUser.AccountName, Error), "提示");
                return;
            }
            else
            {
                Toast.MakeText(this, string.Format("增加{0}的考勤记载完成！", DoWebService.CurrentUser.AccountName), ToastLength.Long).Show();
            }
        }

        /// <summary>
        /// A rule with no comma is itself the score, so "2" gives "2". Otherwise it is a list of
        /// section:score pairs, with an optional default:score entry.
        /// </summary>
        private string GetScore(string State_Score, string Section)
        {
            string[] State_Scores = State_Score.Split(',');
            if (State_Scores.Length == 1)
            {
                State_Score = State_Scores[0];
            }
            else
            {
                string State_Score_T = "0";
                string[] ss;
                int i;
                // For "default:1,3:2" and section "3", the default sets the fallback to 1, then
                // "3" matches and 2 is returned. For section "5" the loop runs out and returns 1.
                for (i = 0; i < State_Scores.Length; i++)
                {
                    ss = State_Scores[i].Split(':');
                    if (ss[0] == "default")
                    {
                        State_Score_T = ss[1];
                        continue;
                    }
                    if (ss[0] == Section)
                    {
                        State_Score = ss[1];
                        break;
                    }
                }
                // The loop index reaches the array length only if no section matched. In that case
                // the default is used, or "0" if no default entry exists.
                if (i == State_Scores.Length)
                {
                    State_Score = State_Score_T;
                }
            }
            return State_Score;
        }

        /// <summary>
        /// Inflates the shared alert layout, hides its second button and wires OK to dismiss. The
        /// dialog is shown on the UI thread so it can be called from any handler.
        /// </summary>
        public void ShowAlert(string message, string Title)
        {
            View convertView = LayoutInflater.Inflate(Resource.Layout.Common_AlertDialog, null);
            AlertDialog alertDialog = new AlertDialog.Builder(this).Create();
            TextView messageText = (TextView)convertView.FindViewById(Resource.Id.textview_message);
            TextView messageTitle = (TextView)convertView.FindViewById(Resource.Id.textview_title);
            Button btnOk = (Button)convertView.FindViewById(Resource.Id.ok);
            Button btnYuan = (Button)convertView.FindViewById(Resource.Id.yuan);
            messageTitle.Text = Title;
            messageText.Text = message;
            btnOk.Click += (a, b) =>
            {
                alertDialog.Dismiss();
            };
            btnYuan.Visibility = ViewStates.Gone;
            alertDialog.SetView(convertView);
            RunOnUiThread(() =>
            {
                alertDialog.Show();
                // Clearing the window background lets the custom layout draw its own frame, and
                // the dim amount of 0.4 shades the screen behind the dialog.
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
