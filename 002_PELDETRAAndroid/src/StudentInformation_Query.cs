/*
 * Lets the signed-in user pick one of their own classes, a school year and a term, then fetches
 * each student's conduct scores for that period from the server and shows them ranked in a list.
 * OnCreate loads the class list through DoWebService.GetSqlDataSet, builds the year list, loads
 * the term parameters and chooses default selections. ibQuery_T_Click turns the three spinner
 * positions into five SQL filter fragments, runs one UNION query wrapped in a RANK, and binds the
 * result to the list. A tap on a row stores the student's id in the static CurrnetStudent_isid and
 * opens StudentInformation. A long press offers to call the student, and CheckAppPermissions and
 * OnRequestPermissionsResult share CurrentCallTel to place that call once the CALL_PHONE
 * permission is granted.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.Data;
using Android.Net;
using System.Collections;
using Android.Content.PM;
using Android.Content;

namespace APP_WebServers
{
    [Activity(Label = "学生信息查询", Theme = "@style/AppTheme.NoActionBar")]
    public class StudentInformation_Query : Activity
    {
        
        /// <summary>
        /// Out value filled by every DoWebService call; each caller compares it with the fixed
        /// success text and shows it in an alert when it differs.
        /// </summary>
        string Error;
        /// <summary>
        /// Last SQL text built; OnCreate uses it for the class query, and ibQuery_T_Click reuses it
        /// for the student query before wrapping it.
        /// </summary>
        string strsql;
        /// <summary>
        /// WHERE clause for the class query, extended step by step in OnCreate.
        /// </summary>
        string str;
        /// <summary>
        /// Term rows from system parameters; Value is read as a start month and Value1 as a number
        /// of months to add, and row order matches spSchoolTerm_T positions.
        /// </summary>
        DataTable DT_SchoolTerm;
        /// <summary>
        /// Built locally with one row per year; row index equals spYear_T position, and the Value
        /// column is what the query uses.
        /// </summary>
        DataTable DT_Year;
        /// <summary>
        /// Rows stay index-aligned with spClasses_T items, so SelectedItemPosition selects the
        /// matching Classes_ID.
        /// </summary>
        DataTable DT_Classes;
        /// <summary>
        /// Result of the latest query; list position minus one maps to a row, because the header
        /// view occupies position 0.
        /// </summary>
        DataTable DT_Students;
        DataRow DR;

        private List<string> Records = new List<string>();
        private List<string> L = new List<string>();
        /// <summary>
        /// Shared backing list for all three spinners; it is cleared before each refill.
        /// </summary>
        private ArrayList AL = new ArrayList();
        private ArrayAdapter AA;
        private ArrayAdapter<string> _adapter;
        private Spinner spClasses_T;

        private Spinner spYear_T;

        private Spinner spSchoolTerm_T;


        private ImageButton ibQuery_T;

        private ListView _lv1;
        private TextView tvLabel;
        View HeaderView;
        View FooterView;
        int Currnetindex;
        /// <summary>
        /// Static, so other classes can read the chosen student without an Intent extra; set to
        /// Student_isid just before StudentInformation starts.
        /// </summary>
        public static int CurrnetStudent_isid;
        /// <summary>
        /// tel: URI chosen in the long-press dialog; kept in a field because the permission result
        /// that may place the call arrives in a later callback.
        /// </summary>
        Android.Net.Uri CurrentCallTel;

        DataSet Ds;

        /// <summary>
        /// Order matters here: classes first, then years, then terms with defaults, then the list
        /// and the query button. An early return on any server error leaves the remaining views
        /// unwired.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.StudentInformation_Query_Mian);
            tvLabel = FindViewById<TextView>(Resource.Id.webBoxTitle);
            tvLabel.Text = "学生信息查询";

            // Base filter; the next two appends narrow it to the user's department code (single
            // quotes doubled) and to classes whose MyUser_ID is the user's isid.
            str = " WHERE   (Classes.IsDele = 0) AND (Classes.Status = 1) AND (Parameters_Status.ID = 50) AND (Parameters.ID = 37)";

            //看到本人所属部门
            str += string.Format(" and Classes.cDepCode = '{0}'", DoWebService.CurrentUser.LogincDepCode.Replace("'", "''"));

            //看本人所属班级
            str += string.Format(" and Classes.MyUser_ID = {0}", DoWebService.CurrentUser.isid);

            // Parameters is joined twice, once on Grade_ID for the grade name and once on Status
            // as Parameters_Status. The ordering (grade descending, then name) becomes the spinner
            // order.
            strsql = string.Format(@"SELECT   Classes.ID AS Classes_ID, Classes.Name AS Classes_Name, Classes.Grade_ID, Parameters.Name, 
                                                    Parameters_Status.Name AS Status_Name
                                    FROM      Classes INNER JOIN
                                                    Parameters ON Classes.Grade_ID = Parameters.Value INNER JOIN
                                                    Parameters AS Parameters_Status ON Classes.Status = Parameters_Status.Value
                                    {0}
                                    ORDER BY Classes.Grade_ID desc, Classes_Name", str);

            // Returns the first table; on failure the alert is shown and OnCreate stops.
            Ds = DoWebService.GetSqlDataSet(DoWebService.CurrentUser, strsql, out Error);
            if (Error != "没有错误!")
            {
                ShowAlert(string.Format("{0}", Error), "提示");
                return;
            }

            DT_Classes = Ds.Tables[0];
            //spClasses_T
            AL.Clear();
            // Names are copied in table order, so spinner item i corresponds to DT_Classes row i.
            for (int j = 0; j < DT_Classes.Rows.Count; j++)
            {
                AL.Add(DT_Classes.Rows[j]["Classes_Name"].ToString());
            }

            // The first layout draws the closed spinner and SetDropDownViewResource draws the open
            // list; the same pattern repeats for years and terms.
            AA = new ArrayAdapter(this, Resource.Layout.support_simple_spinner_dropdown_item, AL);
            AA.SetDropDownViewResource(Resource.Layout.spinner_item_dropdown);
            spClasses_T = FindViewById<Spinner>(Resource.Id.spClasses_T);
            spClasses_T.Adapter = AA;

            //spYear
            DT_Year = new DataTable();
            DT_Year.Columns.Add("Name");
            DT_Year.Columns.Add("Value");
            //学年
            int iYear = System.DateTime.Now.Year;
            // Four entries, newest first: for current year Y the rows are Y, Y-1, Y-2 and Y-3.
            for (int i = iYear; i > iYear - 4; i--)
            {
                DR = DT_Year.NewRow();
                DR["Name"] = i;
                DR["Value"] = i;
                DT_Year.Rows.Add(DR);
            }
            AL.Clear();
            for (int j = 0; j < DT_Year.Rows.Count; j++)
            {
                AL.Add(DT_Year.Rows[j]["Name"].ToString());
            }

            AA = new ArrayAdapter(this, Resource.Layout.support_simple_spinner_dropdown_item, AL);
            AA.SetDropDownViewResource(Resource.Layout.spinner_item_dropdown);
            spYear_T = FindViewById<Spinner>(Resource.Id.spYear_T);
            spYear_T.Adapter = AA;
            //学年默认值
            DataTable Dt = DoWebService.GetSystemParameters(DoWebService.CurrentUser, "114", null, out Error);
            if (Error != "没有错误!")
            {
                ShowAlert(string.Format("{0}", Error), "提示");
                return;
            }
            string strTerm;
            string strWeekly;
            int iDays;

            // Only when iDays comes back 1 is strTerm matched against the year names; otherwise
            // the newest year, position 0, is chosen.
            CommonLogic.GetTermAndWeekly(System.DateTime.Now, Dt, out strTerm, out strWeekly, out iDays);
            if (iDays == 1)
            {
                for (int i = 0; i < DT_Year.Rows.Count; i++)
                {
                    //如果在List中找到了相应的选项
                    if (DT_Year.Rows[i]["Name"].ToString() == strTerm)
                    {
                        // Stops at the first matching year; if no year matches, the spinner keeps
                        // its existing selection.
                        spYear_T.SetSelection(i);
                        break;
                    }
                }
            }
            else
            {
                spYear_T.SetSelection(0);
            }

            //spSchoolTerm
            DT_SchoolTerm = DoWebService.GetSystemParameters(DoWebService.CurrentUser, "46", null, out Error);
            if (Error != "没有错误!")
            {
                ShowAlert(string.Format("{0}", Error), "提示");
                return;
            }
            AL.Clear();
            for (int j = 0; j < DT_SchoolTerm.Rows.Count; j++)
            {
                AL.Add(DT_SchoolTerm.Rows[j]["Name"].ToString());
            }

            AA = new ArrayAdapter(this, Resource.Layout.support_simple_spinner_dropdown_item, AL);
            AA.SetDropDownViewResource(Resource.Layout.spinner_item_dropdown);
            spSchoolTerm_T = FindViewById<Spinner>(Resource.Id.spSchoolTerm_T);
            spSchoolTerm_T.Adapter = AA;
            //学期默认值
            int StartMonth = Convert.ToInt32(DT_SchoolTerm.Rows[0]["Value"].ToString());
            int EndMonth = Convert.ToInt32(DT_SchoolTerm.Rows[1]["Value"].ToString());
            int ThisMonth = System.DateTime.Now.Month;
            // Picks the second term when the current month lies in [EndMonth, StartMonth). For
            // example, with row 0 Value 9 and row 1 Value 3, months 3 to 8 select position 1 and
            // all other months select position 0.
            if ((EndMonth <= ThisMonth) && (ThisMonth < StartMonth))
            {
                spSchoolTerm_T.SetSelection(1);
            }
            else
            {
                spSchoolTerm_T.SetSelection(0);
            }

            _lv1 = FindViewById<ListView>(Resource.Id.lv1);
            _lv1.ItemClick += _lv1_Click;
            _lv1.ItemLongClick += _lv_LongClick;

            HeaderView = LayoutInflater.Inflate(Resource.Layout.Adapter_StudentInformation_Title, null);
            // The header takes list position 0, so data rows run from 1 to N and the footer added
            // next sits at N+1; both click handlers rely on this layout.
            _lv1.AddHeaderView(HeaderView);
            HeaderView.FindViewById<TextView>(Resource.Id.textView3).Text = "         序号     姓名         课堂       日常       操成       名次";

            FooterView = LayoutInflater.Inflate(Resource.Layout.ResourceUse_AddOrEdit_Tail, null);
            _lv1.AddFooterView(FooterView);

            ibQuery_T = FindViewById<ImageButton>(Resource.Id.ibQuery_T);
            ibQuery_T.Click += ibQuery_T_Click;


        }
        /// <summary>
        /// Confirms and then dials the student's Tel on a long press; header and footer positions
        /// are ignored.
        /// </summary>
        private void _lv_LongClick(object sender, AdapterView.ItemLongClickEventArgs e)
        {
            //判断是否点击的是表头或者表尾
            if (e.Position == 0 || DT_Students.Rows.Count == (e.Position - 1))
            {
                return;
            }
            // Only numbers exactly 11 characters long are accepted; any other length shows an
            // alert and stops.
            if (DT_Students.Rows[e.Position - 1]["Tel"].ToString().Length != 11)
            {
                ShowAlert(string.Format("{0}的电话号码无效！", DT_Students.Rows[e.Position - 1]["StudentName"].ToString(), Error), "提示");
                return;
            }
            Android.App.AlertDialog.Builder builder = new Android.App.AlertDialog.Builder(this);
            builder.SetMessage(string.Format("打电话给{0}:{1}?", DT_Students.Rows[e.Position - 1]["StudentName"].ToString(), DT_Students.Rows[e.Position - 1]["Tel"].ToString()));
            // The neutral button only closes the dialog.
            builder.SetNeutralButton("放弃", (s, a) =>
            {
                return;
            });


            builder.SetNegativeButton("打电话", (s, a) =>
            {
                // The number is stored in a field before the check, because the call may be placed
                // later from OnRequestPermissionsResult.
                CurrentCallTel = Android.Net.Uri.Parse("tel:" + DT_Students.Rows[e.Position - 1]["Tel"].ToString());
                // Request code 1 ties this check to the matching branch in
                // OnRequestPermissionsResult.
                CheckAppPermissions(1);
                return;
            });

            builder.Show();
        }

        //操作权限检查
        private void CheckAppPermissions(int requestCode)
        {
            // Only request code 1 (phone call) is handled; other codes do nothing.
            if (requestCode == 1)
            {
                // Below API 23, permissions are granted at install time, so the call starts
                // straight away.
                if ((int)Build.VERSION.SdkInt < 23)
                {
                    Intent intent1 = new Intent(Intent.ActionCall);
                    intent1.SetData(CurrentCallTel);
                    StartActivity(intent1);
                    return;
                }
                // When not yet granted, the code asks and returns; the call is then placed in
                // OnRequestPermissionsResult if the user allows it.
                if (PackageManager.CheckPermission(Android.Manifest.Permission.CallPhone, PackageName) != Permission.Granted)
                {
                    string[] PermissionsLocationAndroid = { Android.Manifest.Permission.CallPhone };
                    RequestPermissions(PermissionsLocationAndroid, requestCode);
                    return;
                }
                Intent intent = new Intent(Intent.ActionCall);
                intent.SetData(CurrentCallTel);
                StartActivity(intent);
            }
        }

        //权限处理
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
            //打电话
            if (requestCode == 1)
            {
                // Acts only when exactly one permission was in the request, matching the single
                // CALL_PHONE entry requested above.
                if (permissions.Length == 1)
                {
                    // If granted, the stored CurrentCallTel is dialed; otherwise a toast asks the
                    // user to retry and allow.
                    if (grantResults.Length >= 1 && grantResults[0] == Permission.Granted)
                    {
                        Intent intent = new Intent(Intent.ActionCall);
                        intent.SetData(CurrentCallTel);
                        StartActivity(intent);
                    }
                    else
                    {
                        Toast.MakeText(this, string.Format("需要打电话权限，请重试并允许授权。"), ToastLength.Long).Show();
                    }
                }
            }
            // The base handler runs for every request code.
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        private void _lv1_Click(object sender, AdapterView.ItemClickEventArgs e)
        {
            //判断是否点击的是表头或者表尾
            if (e.Position == 0 || DT_Students.Rows.Count == (e.Position - 1))
            {
                return;
            }

            //将静态isid 清空
            ClassroomDynamics.CurrnetStudent_isid = -1;
            AddressBook.CurrnetStudent_isid = -1;

            //获取点击的行
            CurrnetStudent_isid = Convert.ToInt32(DT_Students.Rows[e.Position - 1]["Student_isid"].ToString());

            Intent intent1 = new Intent();
            // An explicit intent with no extras; the target gets the student only through the
            // static field.
            intent1.SetClass(this, typeof(APP_WebServers.Resources.StudentInformation));
            StartActivity(intent1);
        }


        /// <summary>
        /// Builds and runs the ranked conduct query for the selected class, year and term, then
        /// replaces the list's adapter with the result.
        /// </summary>
        private void ibQuery_T_Click(object sender, EventArgs e)
        {
            // An empty class table would make the spinner-position lookups below fail, so the
            // query stops with a toast.
            if (DT_Classes.Rows.Count == 0)
            {
                Toast.MakeText(this, string.Format("您在{0}没有班级信息", DoWebService.CurrentUser.LogincDepName), ToastLength.Long).Show();
                return;
            }

            // Five fragments, one per query part: str0 is the outer WHERE, str1 feeds subquery bb,
            // str2 feeds aa, str3 covers students with no records, and str10 feeds the NOT IN
            // list. All get department, class and DataSetID; str3 gets no date or audit filter.
            string str0 = string.Format(" WHERE AttendClassStatus.cDepCode = '{0}'", DoWebService.CurrentUser.LogincDepCode);
            string str1 = string.Format(" AND cDepCode = '{0}'", DoWebService.CurrentUser.LogincDepCode);
            string str2 = string.Format(" AND cDepCode = '{0}'", DoWebService.CurrentUser.LogincDepCode);
            string str3 = string.Format(" AND tb_Person.cDepCode = '{0}'", DoWebService.CurrentUser.LogincDepCode);
            string str10 = string.Format(" WHERE AttendClassStatus.cDepCode = '{0}'", DoWebService.CurrentUser.LogincDepCode);

            //班级
            str0 = str0 + string.Format(" AND AttendClassStatus.Classes_ID = {0}", DT_Classes.Rows[spClasses_T.SelectedItemPosition]["Classes_ID"].ToString());
            str1 = str1 + string.Format(" AND Classes_ID = {0}", DT_Classes.Rows[spClasses_T.SelectedItemPosition]["Classes_ID"].ToString());
            str2 = str2 + string.Format(" AND Classes_ID = {0}", DT_Classes.Rows[spClasses_T.SelectedItemPosition]["Classes_ID"].ToString());
            str3 = str3 + string.Format(" AND (tb_Person.Classes_ID = {0})", DT_Classes.Rows[spClasses_T.SelectedItemPosition]["Classes_ID"].ToString());
            str10 = str10 + string.Format(" AND (AttendClassStatus.Classes_ID = {0})", DT_Classes.Rows[spClasses_T.SelectedItemPosition]["Classes_ID"].ToString());

            //日期
            string strStartYear = DT_Year.Rows[spYear_T.SelectedItemPosition]["Value"].ToString();
            string s1 = string.Format("{0}/{1}/01", strStartYear, DT_SchoolTerm.Rows[spSchoolTerm_T.SelectedItemPosition]["Value"].ToString());
            string s2;

            DateTime D_Start = Convert.ToDateTime(s1);
            // The end date adds Value1 months from the term row found by Name; if several rows
            // share that name, the first match wins. For example, year Y, Value 9 and Value1 4
            // give s1 Y/9/01 and an end of January 1 of Y+1.
            D_Start = D_Start.AddMonths(Convert.ToInt32(DT_SchoolTerm.Select(string.Format("Name='{0}'",
                DT_SchoolTerm.Rows[spSchoolTerm_T.SelectedItemPosition]["Name"].ToString()))[0]["Value1"].ToString()));
            // The end date is formatted with the device's current culture before it goes into the
            // SQL.
            s2 = D_Start.ToShortDateString();

            // The range runs from 00:00:00 on s1 to 23:59:59 on s2, so both end days are included.
            str0 = str0 + string.Format(" AND  (AttendClassStatus.lessonDate >= CONVERT(DATETIME, '{0} 00:00:00', 102)) AND " +
                                        "(AttendClassStatus.lessonDate <= CONVERT(DATETIME, '{1} 23:59:59', 102))", s1, s2);
            str1 = str1 + string.Format(" AND  (lessonDate >= CONVERT(DATETIME, '{0} 00:00:00', 102)) AND " +
                                        "(lessonDate <= CONVERT(DATETIME, '{1} 23:59:59', 102))", s1, s2);
            str2 = str2 + string.Format(" AND  (lessonDate >= CONVERT(DATETIME, '{0} 00:00:00', 102)) AND " +
                                        "(lessonDate <= CONVERT(DATETIME, '{1} 23:59:59', 102))", s1, s2);
            str10 = str10 + string.Format(" AND  (AttendClassStatus.lessonDate >= CONVERT(DATETIME, '{0} 00:00:00', 102)) AND " +
                                        "(AttendClassStatus.lessonDate <= CONVERT(DATETIME, '{1} 23:59:59', 102))", s1, s2);

            //数据集
            str0 = str0 + string.Format(" AND (AttendClassStatus.DataSetID = '{0}')", DoWebService.CurrentUser.DataSetID);
            str1 = str1 + string.Format(" AND (DataSetID = '{0}')", DoWebService.CurrentUser.DataSetID);
            str2 = str2 + string.Format(" AND (DataSetID = '{0}')", DoWebService.CurrentUser.DataSetID);
            str3 = str3 + string.Format(" AND (tb_Person.DataSetID = '{0}')", DoWebService.CurrentUser.DataSetID);
            str10 = str10 + string.Format(" AND (AttendClassStatus.DataSetID = '{0}')", DoWebService.CurrentUser.DataSetID);
            //已审
            str0 = str0 + string.Format(" AND (AttendClassStatus.AuditingStatus = 1)");
            str1 = str1 + string.Format(" AND (AuditingStatus = 1)");
            str2 = str2 + string.Format(" AND (AuditingStatus = 1)");
            str10 = str10 + string.Format(" AND (AttendClassStatus.AuditingStatus = 1)");

            //学生在读新生
            str0 = str0 + string.Format(" AND (tb_Person.IsDele = 0) AND (tb_Person.RegisterStatus = 1)" +
                                        " AND ( tb_Person.CurrentStatus = 1)");
            str3 = str3 + string.Format(" AND (tb_Person.IsDele = 0) AND (tb_Person.RegisterStatus = 1)" +
                                        " AND ( tb_Person.CurrentStatus = 1)");
            str10 = str10 + string.Format(" AND (tb_Person.IsDele = 0) AND (tb_Person.RegisterStatus = 1)" +
                                        " AND ( tb_Person.CurrentStatus = 1)");

            // The first SELECT covers students with audited records in range: ConductGrade is 100
            // plus the sums of type 1 (aa) and type 2 (bb) scores, and the left joins turn missing
            // sums into 0. The second SELECT adds class students with no record in range at 0, 0
            // and 100. For example, aa 5 and bb -3 give 102.
            strsql = string.Format(
                             @"SELECT   AttendClassStatus.Student_isid, AttendClassStatus.StudentID, AttendClassStatus.StudentName, ISNULL(aa.TotalScore, 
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
							                         {4}))"

                             , str0, str1, str2, str3, str10);

            //带行次
            string sql1 = string.Format("select a.*, RANK() over(order by 100 + ConductGrade DESC) as Sort from ({0}) as a ORDER BY ConductGrade DESC", strsql);

            // The earlier strsql is kept unwrapped; only sql1 carries the Sort column.
            Ds = DoWebService.GetSqlDataSet(DoWebService.CurrentUser, sql1, out Error);
            if (Error != "没有错误!")
            {
                ShowAlert(string.Format("{0}", Error), "提示");
                return;
            }
            DT_Students = Ds.Tables[0];
            // The adapter and DT_Students are replaced on every query, so row positions always
            // refer to the latest result.
            Adapter_StudentInformation_Query ListAdapter = new Adapter_StudentInformation_Query(this, DT_Students);

            _lv1.Adapter = ListAdapter;
        }

        public void ShowAlert(string message, string Title)
        {
            //<summary>显示信息窗口</summary>
            View vv = LayoutInflater.Inflate(Resource.Layout.AlertDialog, null);
            // Uses a custom layout with one visible OK button that dismisses the dialog; textView1
            // gets the message and textView2 the title.
            Android.App.AlertDialog alertDialog = new Android.App.AlertDialog.Builder(this).Create();
            TextView tt = (TextView)vv.FindViewById(Resource.Id.textView1);
            TextView cc = (TextView)vv.FindViewById(Resource.Id.textView2);
            Button OK = (Button)vv.FindViewById(Resource.Id.button1);
            Button Cancel = (Button)vv.FindViewById(Resource.Id.button2);
            cc.Text = Title;
            tt.Text = message;
            OK.Click += (send, ee) => { alertDialog.Dismiss(); };

            Cancel.Visibility = ViewStates.Gone;

            alertDialog.SetView(vv);
            // Showing goes through RunOnUiThread, so ShowAlert can be called from any thread. The
            // window background and dim amount are set after Show, on the live window.
            this.RunOnUiThread(() =>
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

    }
}
