/*
 * Records a conversation with a student or the student's parents. The activity either takes one
 * preset contact from its intent, or lets the user pick a class and long-press students into a
 * to-call list. It then writes one ToCallInfo row per contact through DoWebService. OnCreate picks
 * the mode from the string array extra. LoadClasses fills the class spinner, and each class
 * selection loads that class's students and resets DT_ToCallNames to an empty table with their
 * schema. Saving looks up each student's attendance score for the current term and sends all
 * inserts as one batch.
 */
using System;
using System.Data;
using System.Collections.Generic;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;

namespace APP_WebServers
{
    /// <summary>
    /// Handlers share state through fields. DT_ToCallNames and Records_ToCallNames must stay
    /// index-aligned, because the names list view shows the list while deleting and saving work on
    /// the table.
    /// </summary>
    [Activity(Label = "学生谈话记载", Theme = "@style/AppTheme.NoActionBar")]
    public class ToCallInfo : Activity
    {
        /// <summary>
        /// Receives the message from every DoWebService call. Callers treat any text other than the
        /// service's exact success string as a failure.
        /// </summary>
        string Error;
        /// <summary>
        /// Scratch SQL text that is rebuilt by the save loop, the score lookup and both list
        /// queries.
        /// </summary>
        string strsql;
        string str;

        DataTable DT_Classes;
        DataTable DT_Students;
        DataTable DT_ToCallNames;
        DataRow DR;
        /// <summary>
        /// Holds class names after LoadClasses and is then cleared and refilled with student names
        /// on each class selection.
        /// </summary>
        List<string> Records = new List<string>();
        /// <summary>
        /// Display names of the people to be called, in the same order as the rows of
        /// DT_ToCallNames.
        /// </summary>
        List<string> Records_ToCallNames = new List<string>();
        /// <summary>
        /// Batch of INSERT statements that btSave_T_Click builds and sends in a single call.
        /// </summary>
        List<string> L = new List<string>();

        ArrayAdapter<string> AA;
        TextView tvClassName_T;
        Spinner spClasses_T;
        ListView lvStudents_T;
        ListView lvToCallNames_T;
        RadioButton rbStudent_T;
        RadioButton rbParents_T;
        Button btSave_T;
        EditText etConversationLocation_T;
        EditText etProblem_T;
        EditText etWhy_T;
        EditText etCause_T;

        /// <summary>
        /// Intent extras: [0] is the mode flag, and in the preset mode [1] is the student isid, [2]
        /// the contact name, [3] the phone number and [4] "1" for the student or anything else for
        /// the parents.
        /// </summary>
        String[] Values;

        LinearLayout llStudents_T;

        TextView tvLabel;
        DataSet Ds;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            Values = Intent.GetStringArrayExtra("Values");

            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.ToCallInfo_T);

            tvLabel = FindViewById<TextView>(Resource.Id.tvLabel);
            tvLabel.Text = "学生谈话记载";

            rbStudent_T = FindViewById<RadioButton>(Resource.Id.rbStudent_T);
            rbParents_T = FindViewById<RadioButton>(Resource.Id.rbParents_T);

            llStudents_T = FindViewById<LinearLayout>(Resource.Id.llStudents_T);

            lvToCallNames_T = FindViewById<ListView>(Resource.Id.lvToCallNames_T);
            lvToCallNames_T.ItemLongClick += LvToCallNames_T_LongClick;
            etConversationLocation_T = FindViewById<EditText>(Resource.Id.etConversationLocation_T);
            etProblem_T = FindViewById<EditText>(Resource.Id.etProblem_T);
            etWhy_T = FindViewById<EditText>(Resource.Id.etWhy_T);
            etCause_T = FindViewById<EditText>(Resource.Id.etCause_T);

            spClasses_T = FindViewById<Spinner>(Resource.Id.spClasses_T);
            spClasses_T.ItemSelected += SpClasses_T_SelectedIndexChanged;
            lvStudents_T = FindViewById<ListView>(Resource.Id.lvStudents_T);
            lvStudents_T.ItemLongClick += LvStudents_T_LongClick;
            tvClassName_T = FindViewById<TextView>(Resource.Id.tvClassName_T);
            // Only the exact string "1" selects the preset-contact mode. Any other first value
            // loads classes for scheduling.
            if (Values[0] == "1")
            {
                //立即谈话
                tvClassName_T.Visibility = ViewStates.Gone;
                spClasses_T.Visibility = ViewStates.Gone;
                llStudents_T.Visibility = ViewStates.Gone;
                rbStudent_T.Enabled = false;
                rbParents_T.Enabled = false;
                // Removing the handler stops the single preset contact from being long-pressed out
                // of the list.
                lvToCallNames_T.ItemLongClick -= LvToCallNames_T_LongClick;

                string Student_isid = Values[1];
                string ToCallName = Values[2];
                string Tel = Values[3];
                // A "1" checks the student button. Any other value checks the parents button,
                // which later becomes Status 2 in the insert.
                if (Values[4] == "1")
                {
                    rbStudent_T.Checked = true;
                }
                else
                {
                    rbParents_T.Checked = true;
                }
                // Built by hand with only isid, Name and Tel, unlike the scheduling mode, where
                // the table is a clone of the student query. The student list that needs the extra
                // columns is hidden in this mode.
                DT_ToCallNames = new DataTable();
                DT_ToCallNames.Columns.Add("isid");
                DT_ToCallNames.Columns.Add("Name");
                DT_ToCallNames.Columns.Add("Tel");

                DR = DT_ToCallNames.NewRow();
                DR["isid"] = Student_isid;
                DR["Name"] = ToCallName;
                DR["Tel"] = Tel;
                DT_ToCallNames.Rows.Add(DR);

                Records_ToCallNames.Clear();

                for (int i = 0; i < DT_ToCallNames.Rows.Count; i++)
                {
                    Records_ToCallNames.Add(string.Format("{0}", DT_ToCallNames.Rows[i]["Name"].ToString()));
                }
                // Shows the one preset name. Saving reads the same row back for isid, Name and
                // Tel.
                AA = new ArrayAdapter<string>(this, Resource.Layout.MyTextView, Records_ToCallNames);
                lvToCallNames_T.Adapter = AA;
            }
            else
            {
                //预约谈话
                LoadClasses();
            }

            btSave_T = FindViewById<Button>(Resource.Id.btSave_T);
            // Attached in both modes, so saving runs the same path whichever way the contacts were
            // chosen.
            btSave_T.Click += new EventHandler(btSave_T_Click);
        }

        /// <summary>
        /// Shows a custom one-button dialog. btNo is hidden and btYes only dismisses, so this works
        /// as an acknowledgement and returns before the user responds.
        /// </summary>
        public void ShowAlert(string message,string Title)
        {
            View contentView = LayoutInflater.Inflate(Resource.Layout.Alertview, null);
            AlertDialog alertDialog = new AlertDialog.Builder(this).Create();
            TextView tvMsg = (TextView)contentView.FindViewById(Resource.Id.tvMessage);
            TextView tvTitle = (TextView)contentView.FindViewById(Resource.Id.tvTitle);
            Button btYes = (Button)contentView.FindViewById(Resource.Id.btYes);
            Button btNo = (Button)contentView.FindViewById(Resource.Id.btNo);
            tvTitle.Text = Title;
            tvMsg.Text = message;

            btYes.Click += (a, b) =>
            {
                alertDialog.Dismiss();
            };
            btNo.Visibility = ViewStates.Gone;
            alertDialog.SetView(contentView);
            // Showing is posted to the UI thread so the method can be called from any handler. The
            // window settings come after Show so they apply to the window that Show creates.
            RunOnUiThread(() =>
            {
                alertDialog.Show();
                // A null background lets the inflated layout's own background show, and 0.4 sets a
                // light dim behind the dialog.
                alertDialog.Window.SetBackgroundDrawable(null);
                alertDialog.Window.SetDimAmount(0.4f);
            });
        }

        /// <summary>
        /// Doubles every single quote so the value can sit inside a quoted SQL literal, and turns
        /// null into an empty string. Example: a'b becomes a''b.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        private void btSave_T_Click(object sender, EventArgs e)
        {
            // Still null in scheduling mode until a class selection has loaded students, for
            // example when LoadClasses found no classes. Saving then does nothing and shows no
            // message.
            if (DT_ToCallNames == null)
            {
                return;
            }
            if (DT_ToCallNames.Rows.Count == 0)
            {
                Toast.MakeText(this, string.Format("没有选择要交谈的人！"), ToastLength.Long).Show();
                return;
            }
            // Status is "1" for the student and "2" for the parents. The same value decides the
            // name suffix in the insert below.
            string TalkToObject = rbStudent_T.Checked == true ? "1" : "2";

            // Example: rows A and B give "A, B, " with a trailing separator. This one string is
            // stored in ToCallNames on every inserted row.
            string Names = "";
            for (int i = 0; i < DT_ToCallNames.Rows.Count; i++)
            {
                Names += DT_ToCallNames.Rows[i]["Name"].ToString()+", ";
            }

            // Cleared so statements from an earlier, aborted save are not sent again.
            L.Clear();
           
            for (int i = 0; i < DT_ToCallNames.Rows.Count; i++)
            {
                string CurrentCutSchoolHours = GetCurrentCutSchoolHours(Convert.ToInt32(DT_ToCallNames.Rows[i]["isid"].ToString()));
                // A null for any contact abandons the whole save before anything is sent. The
                // lookup has already shown an alert, except when its query returned no rows.
                if (CurrentCutSchoolHours == null)
                {
                    return;
                }

                // In preset mode, ToCallName is the passed name and CallNumber the passed phone.
                // In scheduling mode CallNumber is empty, and choosing parents appends a parent
                // suffix to the student's name. ToCallDate uses DateTime.Now in the device's
                // current culture format.
                strsql = string.Format(@"INSERT INTO ToCallInfo
                                                (Student_isid, CurrentCutSchoolHours, ToCallName, CallNumber, ToCallDate, Problem, Why, Cause, ConversationLocation, Status, ToCallNames)
                                        VALUES   ({0}, {1}, N'{2}', '{3}', '{4}', N'{5}', N'{6}', N'{7}', N'{8}', {9}, N'{10}')"
                                        , DT_ToCallNames.Rows[i]["isid"].ToString(),
                                          CurrentCutSchoolHours,
                                          EscapeSql(Values[0] == "1" ? DT_ToCallNames.Rows[i]["Name"].ToString() : (TalkToObject == "1" ? DT_ToCallNames.Rows[i]["Name"].ToString() : DT_ToCallNames.Rows[i]["Name"].ToString() + "的家长")),
                                          EscapeSql(Values[0] == "1" ? DT_ToCallNames.Rows[i]["Tel"].ToString() : ""),
                                          DateTime.Now.ToString(),
                                          EscapeSql(etProblem_T.Text),
                                          EscapeSql(etWhy_T.Text),
                                          EscapeSql(etCause_T.Text),
                                          EscapeSql(etConversationLocation_T.Text),
                                          TalkToObject,
                                          EscapeSql(Names));
                L.Add(strsql);
            }

            // All statements go in one call, and a return of -1 means failure. On failure the
            // alert shows Error and the activity stays open, so the user can retry.
            if (DoWebService.ExecSqlCommandExt(DoWebService.CurrentUser, L.ToArray(), out Error) == -1)
            {
                ShowAlert(Error, "提示");
                return;
            }
            Toast.MakeText(this, string.Format("保存成功！"), ToastLength.Long).Show();
            // Closing the activity after success prevents a second tap from inserting the same
            // records again.
            this.Finish();

        }

        /// <summary>
        /// Returns the student's summed attendance score for the current term as text, or null on a
        /// service error or an empty result. The term window comes from system parameters and is
        /// then used in a conduct query over AttendClassStatus.
        /// </summary>
        private string GetCurrentCutSchoolHours(int Student_isid)
        {
            string BeginDateString;
            string NextMonthString;
            string strCurrentMonth;

            DataTable DT_Parameters35;
            int nParameters35;
            int nCurrentMonth;

            DataTable DT_Conduct;

            DateTime dtNow = DateTime.Now;
            // Despite the name, this holds the current year, which becomes the year part of the
            // term start date.
            strCurrentMonth = dtNow.Year.ToString();

            // The parameter key is passed through unchanged. The code below needs at least two
            // rows back, each with Value and Value1 columns.
            DT_Parameters35 = DoWebService.GetSystemParameters(DoWebService.CurrentUser, "46", null, out Error);
            if (Error != "没有错误!")
            {
                ShowAlert(string.Format("{0}", Error), "提示");
                return null;
            }

            // Row 0's Value and row 1's Value are read as month numbers that bound the two terms.
            nParameters35 = Convert.ToInt32(DT_Parameters35.Rows[0]["Value"].ToString());
            int nParameters34 = Convert.ToInt32(DT_Parameters35.Rows[1]["Value"].ToString());

            dtNow = DateTime.Now;
            nCurrentMonth = dtNow.Month;


            // Example: row 1 Value 3, row 0 Value 9, row 1 Value1 4. In month 5, 3<=5<9 holds, so
            // the window starts at year/3/01 and ends at the first of month 7. Months 9 to 12, and
            // months 1 and 2, take the else branch and start at year/9/01 of the current year.
            if (nParameters34 <= nCurrentMonth && nCurrentMonth < nParameters35)
            {
                //上学期处理
                BeginDateString = string.Format("{0}/{1}/01", strCurrentMonth, DT_Parameters35.Rows[1]["Value"].ToString());
                dtNow = Convert.ToDateTime(BeginDateString);
                dtNow = dtNow.AddMonths(Convert.ToInt32(DT_Parameters35.Rows[1]["Value1"].ToString()));
                // The end date text depends on the device culture and is placed into CONVERT(...,
                // 102) in the query.
                NextMonthString = dtNow.ToShortDateString();
            }
            else
            {
                //下学期处理
                BeginDateString = string.Format("{0}/{1}/01", strCurrentMonth, DT_Parameters35.Rows[0]["Value"].ToString());
                dtNow = Convert.ToDateTime(BeginDateString);
                dtNow = dtNow.AddMonths(Convert.ToInt32(DT_Parameters35.Rows[0]["Value1"].ToString()));
                NextMonthString = dtNow.ToShortDateString();
            } 

            // s0 and s4 start their own WHERE clauses. s1, s2 and s3 start empty because the query
            // template already supplies a WHERE before them.
            string s0 = " WHERE  (1=1) ";

            string s1 = "";

            string s2 = "";

            string s3 = "";

            string s4 = " WHERE  (1=1) ";

            // The same student id restricts the outer query, both score subqueries, the union
            // branch and the NOT IN list.
            s0 += string.Format(" AND AttendClassStatus.Student_isid = '{0}'", Student_isid);
            s1 += string.Format(" AND Student_isid = '{0}'", Student_isid);
            s2 += string.Format(" AND Student_isid = '{0}'", Student_isid);
            s3 += string.Format(" AND tb_Person.isid = '{0}'", Student_isid);
            s4 += string.Format(" AND AttendClassStatus.Student_isid = '{0}'", Student_isid);

            // The date window is inclusive, from midnight on the start date to 23:59:59 on the end
            // date.
            s0 += string.Format(@" AND  (AttendClassStatus.lessonDate >= CONVERT(DATETIME, '{0} 00:00:00', 102)) AND 
                                        (AttendClassStatus.lessonDate <= CONVERT(DATETIME, '{1} 23:59:59', 102))",
                                       BeginDateString, NextMonthString);
            s1 += string.Format(@" AND  (lessonDate >= CONVERT(DATETIME, '{0} 00:00:00', 102)) AND 
                                        (lessonDate <= CONVERT(DATETIME, '{1} 23:59:59', 102))",
                                       BeginDateString, NextMonthString);
            s2 += string.Format(@" AND  (lessonDate >= CONVERT(DATETIME, '{0} 00:00:00', 102)) AND 
                                        (lessonDate <= CONVERT(DATETIME, '{1} 23:59:59', 102))",
                                       BeginDateString, NextMonthString);
            s4 += string.Format(@" AND  (AttendClassStatus.lessonDate >= CONVERT(DATETIME, '{0} 00:00:00', 102)) AND 
                                        (AttendClassStatus.lessonDate <= CONVERT(DATETIME, '{1} 23:59:59', 102))",
                                        BeginDateString, NextMonthString);

            // Only records with AuditingStatus 1 count toward either score or toward the existence
            // check.
            s0 += string.Format(" AND (AttendClassStatus.AuditingStatus = 1)");
            s1 += string.Format(" AND (AuditingStatus = 1)");
            s2 += string.Format(" AND (AuditingStatus = 1)");
            s4 += string.Format(" AND (AttendClassStatus.AuditingStatus = 1)");

            // The first branch sums TotalScore for StudentsConductType 1 (aa) and 2 (bb) in the
            // window and sets ConductGrade to 100 plus both sums. The union branch returns the
            // student with zeros when no audited record exists in the window. That branch also
            // needs matching Classes, Department, Professional and grade rows.
            strsql = string.Format(@"SELECT   AttendClassStatus.Student_isid, AttendClassStatus.StudentID, AttendClassStatus.StudentName, ISNULL(aa.TotalScore, 
                                                0) AS StudentCheckOnWorkAttendance, ISNULL(bb.TotalScore, 0) AS StudentCommonlyQualityEvaluation, 
                                                100 + ISNULL(aa.TotalScore, 0) + ISNULL(bb.TotalScore, 0) AS ConductGrade, AttendClassStatus.StudentCode, 
                                                AttendClassStatus.Grade_ID, AttendClassStatus.Grade_Name, AttendClassStatus.Classes_ID, 
                                                AttendClassStatus.Classes_Name, AttendClassStatus.Professional_ID, AttendClassStatus.Professional_Name, 
                                                AttendClassStatus.DataSetID, AttendClassStatus.cDepCode, AttendClassStatus.cDepName, tb_Person.Tel, tb_Person.Sex, tb_Person.PoliticalStatus, DENSE_RANK() over(order by 100 + ISNULL(aa.TotalScore, 0) + ISNULL(bb.TotalScore, 0) DESC) as Sort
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
                                                    Department.cDepName, tb_Person.Tel, tb_Person.Sex, tb_Person.PoliticalStatus, null  as Sort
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
					                                     {4}))
                                    ORDER BY ConductGrade DESC", s0, s1, s2, s3, s4);

            Ds = DoWebService.GetSqlDataSet(DoWebService.CurrentUser, strsql, out Error);
            if (Error != "没有错误!")
            {
                ShowAlert(string.Format("{0}", Error), "提示");
                return null;
            }

            // Only one student id is queried, so row 0 is that student's row when any row exists.
            DT_Conduct = Ds.Tables[0];
            if (DT_Conduct.Rows.Count == 0)
            {
                // Returns null without an alert, for example when the student matches neither
                // branch of the union. The save then stops silently.
                return null;
            }

            // StudentCheckOnWorkAttendance is the type 1 sum, or 0 via ISNULL, and is inserted as
            // CurrentCutSchoolHours.
            return DT_Conduct.Rows[0]["StudentCheckOnWorkAttendance"].ToString();
        }

        /// <summary>
        /// Removes the pressed contact from both the list and the table at the same position, then
        /// rebuilds the adapter from the list.
        /// </summary>
        private void LvToCallNames_T_LongClick(object sender, AdapterView.ItemLongClickEventArgs e)
        {
            Records_ToCallNames.RemoveAt(e.Position);
            DT_ToCallNames.Rows[e.Position].Delete();

            // Commits the deletion so Rows keeps no pending-delete entry, which keeps row indexes
            // aligned with Records_ToCallNames for later removals and for saving.
            DT_ToCallNames.AcceptChanges();

            AA = new ArrayAdapter<string>(this, Resource.Layout.MyTextView, Records_ToCallNames);
            lvToCallNames_T.Adapter = AA;

            Toast.MakeText(this, string.Format("删除完成！"), ToastLength.Long).Show();
        }

        /// <summary>
        /// Copies the pressed student into DT_ToCallNames and rebuilds the names list. It relies on
        /// DT_ToCallNames being a clone of DT_Students, since it sets StudentID, Code and the
        /// parent phone columns.
        /// </summary>
        private void LvStudents_T_LongClick(object sender, AdapterView.ItemLongClickEventArgs e)
        {
            // A filter on isid checks for duplicates, so pressing the same student twice adds only
            // one row.
            if (DT_ToCallNames.Select(string.Format(@"isid={0}", DT_Students.Rows[e.Position]["isid"].ToString())).Length != 0)
            {
                Toast.MakeText(this, string.Format("已经增加！"), ToastLength.Long).Show();
                return;
            }

            DR = DT_ToCallNames.NewRow();
            DR["isid"] = DT_Students.Rows[e.Position]["isid"].ToString();
            DR["StudentID"] = DT_Students.Rows[e.Position]["StudentID"].ToString();
            DR["Code"] = DT_Students.Rows[e.Position]["Code"].ToString();
            DR["Name"] = DT_Students.Rows[e.Position]["Name"].ToString();
            DR["Tel"] = DT_Students.Rows[e.Position]["Tel"].ToString();
            DR["FatherTel"] = DT_Students.Rows[e.Position]["FatherTel"].ToString();
            DR["MotherTel"] = DT_Students.Rows[e.Position]["MotherTel"].ToString();
            DT_ToCallNames.Rows.Add(DR);

            // The display list is rebuilt from the table rather than appended to, so it always
            // mirrors the table's order.
            Records_ToCallNames.Clear();
            
            for (int i = 0; i < DT_ToCallNames.Rows.Count; i++)
            {
                Records_ToCallNames.Add(string.Format("{0}", DT_ToCallNames.Rows[i]["Name"].ToString()));
            }
            AA = new ArrayAdapter<string>(this, Resource.Layout.MyTextView, Records_ToCallNames);
            lvToCallNames_T.Adapter = AA;
        }

        /// <summary>
        /// Loads the classes for the current user's department that the user owns and that are not
        /// deleted and have Status 1. Their names go into the spinner, and row order in DT_Classes
        /// matches spinner positions.
        /// </summary>
        private void LoadClasses()
        {
            str = " WHERE   (Parameters_Grade.ID = 37) AND (Classes.IsDele = 0)  AND (Classes.Status = 1)";
            str += string.Format(" and Classes.cDepCode = '{0}'", EscapeSql(DoWebService.CurrentUser.LogincDepCode));
            // The user's isid is inserted unquoted, while the department code is escaped and
            // quoted.
            str += string.Format(" and Classes.MyUser_ID = {0}", DoWebService.CurrentUser.isid);

            strsql = string.Format(@"SELECT   Classes.ID, Classes.Name, Classes.cDepCode, Department.cDepName, Classes.Grade_ID, 
                                                    Parameters_Grade.Name AS GradeName, Classes.Professional_ID, Professional.Name AS ProfessionalName, 
                                                    Classes.MyUser_ID, tb_MyUser.UserName, Classes.IsDele
                                    FROM      tb_MyUser RIGHT OUTER JOIN
                                                    Classes INNER JOIN
                                                    Department ON Classes.cDepCode = Department.cDepCode INNER JOIN
                                                    Parameters AS Parameters_Grade ON Classes.Grade_ID = Parameters_Grade.Value INNER JOIN
                                                    Professional ON Classes.Professional_ID = Professional.ID ON tb_MyUser.isid = Classes.MyUser_ID 
                                    {0}
                                    ORDER BY  Classes.Grade_ID desc,  Classes.Name", str);
            // On a service error the spinner keeps no adapter and DT_ToCallNames stays null, so
            // saving later returns silently.
            Ds = DoWebService.GetSqlDataSet(DoWebService.CurrentUser, strsql, out Error);
            if (Error != "没有错误!")
            {
                ShowAlert(string.Format("{0}", Error), "提示");
                return;
            }

            DT_Classes = Ds.Tables[0];
            Records.Clear();

            for (int i = 0; i < DT_Classes.Rows.Count; i++)
            {
                Records.Add(DT_Classes.Rows[i]["Name"].ToString());
            }
            AA = new ArrayAdapter<string>(this, Resource.Layout.MySpinner, Records);
            AA.SetDropDownViewResource(Resource.Layout.MyTextView1);
            // Setting the adapter lets the spinner select its first class. The ItemSelected
            // handler then loads that class's students.
            spClasses_T.Adapter = AA;
        }

        /// <summary>
        /// Loads the active, registered students of the chosen class, sorted by name, and starts a
        /// fresh empty to-call list.
        /// </summary>
        private void SpClasses_T_SelectedIndexChanged(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            string s0 = " WHERE   (tb_Person.IsDele = 0) AND (tb_Person.RegisterStatus = 1) AND ( tb_Person.CurrentStatus = 1)";
            // A LIKE match on the user's DataSetID keeps students whose DataSetID contains that
            // value.
            s0 += string.Format(" AND (tb_Person.DataSetID like '%{0}%')", DoWebService.CurrentUser.DataSetID);
           
            // e.Position indexes DT_Classes because the spinner was filled from it in the same
            // order.
            s0 += string.Format(" AND (tb_Person.Classes_ID = {0})", DT_Classes.Rows[e.Position]["ID"].ToString());

            strsql = string.Format(@"SELECT   isid, StudentID, Code, Name, Tel, FatherTel, MotherTel
                                     FROM      tb_Person
                                     {0}
                                     ORDER BY Name ", s0);
            Ds = DoWebService.GetSqlDataSet(DoWebService.CurrentUser, strsql, out Error);
            if (Error != "没有错误!")
            {
                ShowAlert(string.Format("{0}", Error), "提示");
                return;
            }
            DT_Students = Ds.Tables[0];

            // Clone copies the columns but no rows, so switching classes drops any contacts picked
            // for the previous class.
            DT_ToCallNames = DT_Students.Clone();

            Records.Clear();

            for (int i = 0; i < DT_Students.Rows.Count; i++)
            {
                Records.Add(string.Format("{0}", DT_Students.Rows[i]["Name"].ToString()));
            }
            AA = new ArrayAdapter<string>(this, Resource.Layout.MyTextView, Records);
            lvStudents_T.Adapter = AA;

            // The text fields are cleared together with the contact list, so a new class starts
            // with a blank record.
            etCause_T.Text = "";
            etConversationLocation_T.Text = "";
            etProblem_T.Text = "";
            etWhy_T.Text = "";

            Records_ToCallNames.Clear();
            AA = new ArrayAdapter<string>(this, Resource.Layout.MyTextView, Records_ToCallNames);
            lvToCallNames_T.Adapter = AA;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }
    }
}
