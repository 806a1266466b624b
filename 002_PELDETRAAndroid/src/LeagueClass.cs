/*
 * Scores a class session for a user who has today's examination person record, and shows how
 * classes rank and how each scoring item averaged. Results come from a web service that runs SQL.
 * On the scoring tab, choosing a grade loads its classes. Choosing a class either shows this
 * user's saved score for today as read-only or loads the scoring items for entry. Saving inserts
 * one HealthExaminationScores row with each item packed as "name#max#score", plus up to three
 * photo names. Each photo goes camera or gallery, then crop, then FTP upload. Shared fields such
 * as L, strsql, str, DS, AL, AA and Error are overwritten by whichever method ran last.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Provider;
using Android.Support.V4.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Java.IO;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Net;

namespace APP_WebServers
{
    [Activity(Label = "团课评分", Theme = "@style/AppTheme.NoActionBar")]
    public class LeagueClass : Activity, View.IOnClickListener
    {
        #region 定义全局变量      
        /// <summary>
        /// OnActivityResult treats a result with this code as a finished crop, then uploads
        /// finalFile.
        /// </summary>
        private const int Display_RequestCode = 161; //设定打开图库请求码
        /// <summary>
        /// OnActivityResult answers this code by sending originalFile, where the camera wrote its
        /// picture, to the crop step.
        /// </summary>
        private const int Camera_RequestCode = 162;  //设定调用摄像头请求码
        /// <summary>
        /// OnActivityResult answers this code by resolving the picked image to a file URI and
        /// sending it to the crop step.
        /// </summary>
        private const int PhotoGallery_RequestCode = 163;  //图片库请求码
        /// <summary>
        /// SQL statements for one web service call. Each user clears it first, then joins it with
        /// ";" for GetSqlDataSet or passes it as an array to ExecSqlCommandExt.
        /// </summary>
        private List<string> L = new List<string>();
        /// <summary>
        /// Crop output file. Created once in OnCreate, so every crop in this activity writes to the
        /// same path.
        /// </summary>
        private Java.IO.File finalFile;
        /// <summary>
        /// Camera output file and crop input for camera shots. Also created once in OnCreate.
        /// </summary>
        private Java.IO.File originalFile;
        /// <summary>
        /// Filled by every web service call. Success is detected by comparing it with the text
        /// "没有错误!".
        /// </summary>
        private String Error; //定义错误信息
        /// <summary>
        /// The last SQL text built. Shared by every query method, so its value only matters right
        /// after it is assigned.
        /// </summary>
        private string strsql;//查询的SQL语句
        /// <summary>
        /// WHERE clause under construction, reused by the ranking, detail and class queries.
        /// </summary>
        private string str;
        private string PicName; //拍照保存的文件名
        /// <summary>
        /// Result of the last GetSqlDataSet call made through this field.
        /// CheckHealthExaminationPerson and spClasses_T_SelectedIndexChanged both overwrite it.
        /// </summary>
        private DataSet DS;
        /// <summary>
        /// Rows for the current user's examination today. BtnSave_T_Click reads
        /// HealthExaminationPerson_ID from row 0 as the key of the inserted score.
        /// </summary>
        private DataTable DT_ClassroomHealthCheck;
        /// <summary>
        /// Grade rows with Name and Value. Both grade spinners index these rows by selected
        /// position, so spinner order must equal row order.
        /// </summary>
        private DataTable DT_Grade;
        /// <summary>
        /// Class rows loaded for the selected grade. A spClasses_T position is used directly as a
        /// row index here.
        /// </summary>
        private DataTable DT_Classes;
        /// <summary>
        /// Holds either the one saved score row (columns C1..Cn) or the scoring item rows, where
        /// Value is the maximum and Value1 the score being entered. Which one depends on IsRecord.
        /// </summary>
        private DataTable DT_Record;
        /// <summary>
        /// Ranking rows for the selected grade and date. The list position minus one for the header
        /// is the row index.
        /// </summary>
        private DataTable DT_Ranking;
        /// <summary>
        /// All saved score rows for one class on the selected check date, used to average each
        /// item.
        /// </summary>
        private DataTable DT_Detail;
        /// <summary>
        /// Up to three most recent finished check dates, in the same order as spCheck_Date_T.
        /// </summary>
        private DataTable DT_Check_Date;
        /// <summary>
        /// Detail table with columns 序号, 评分项, 满分 and 得分. OnCreate adds the columns;
        /// _lvRanking_ItemClick refills the rows.
        /// </summary>
        private DataTable DT = new DataTable();
        /// <summary>
        /// Temporary list of display texts, refilled before each spinner adapter is built.
        /// </summary>
        private System.Collections.ArrayList AL = new System.Collections.ArrayList();
        /// <summary>
        /// Scratch row used while filling DT.
        /// </summary>
        private DataRow DR;
        private Spinner spGrade_T;
        private Spinner spGrade_Ranking_T;
        private Spinner spClasses_T;
        private Spinner spCheck_Date_T;
        private ArrayAdapter AA;
        private Button btnSave_T;
        private Button btnPhoto_T;
        /// <summary>
        /// Display lines for lvRecord. Index i matches DT_Record row i, so editing row i replaces
        /// Records[i].
        /// </summary>
        private List<string> Records = new List<string>();
        private ListView _lvRecord;
        private ListView _lvRanking;
        private ListView _lvDetail;
        /// <summary>
        /// Each list view gets a header at position 0 and a footer at its last position. Click
        /// handlers subtract one from the position and ignore both of these.
        /// </summary>
        private View HeaderView;
        private View FooterView1;
        private View FooterView2;
        private View FooterView3;
        private ArrayAdapter<String> _adapter;
        /// <summary>
        /// Photos still allowed for the selected class. The photo button shows this count, and each
        /// successful upload lowers it by one.
        /// </summary>
        private int CurrentPhotoCount = 3;
        /// <summary>
        /// Photo limit restored whenever a class without a saved score is selected.
        /// </summary>
        private int PhontMax = 3;
        /// <summary>
        /// Names of uploaded photos for the pending score, written in order into Photo1, Photo2 and
        /// so on when saving.
        /// </summary>
        private System.Collections.ArrayList PhotoName = new System.Collections.ArrayList();
        /// <summary>
        /// Photo names found for the class shown in the detail tab, handed to LookPhoto by
        /// BtnLookPhoto_T_Click.
        /// </summary>
        private List<string> PotoList = new List<string>();
        /// <summary>
        /// True when the selected class already has this user's score for today, or right after a
        /// save succeeds. It blocks saving, taking photos and editing items.
        /// </summary>
        private bool IsRecord;
        private Button btnLookPhoto_T;
        /// <summary>
        /// Input method service, fetched again in showkeyboard and hidekeyboard before each use.
        /// </summary>
        private Android.Views.InputMethods.InputMethodManager imm;
        private TextView tvLabel;
        //创建选项卡
        private TabHost tabHost_Select;
        private TabWidget tabs;
        /// <summary>
        /// Number box of the score dialog that is currently open. It is replaced each time a
        /// scoring item is clicked.
        /// </summary>
        private EditText ET;
        #endregion
        /// <summary>
        /// Builds the three tabs and wires the spinner chain. If the grade query fails or returns
        /// no rows, the method returns before anything after it is set up.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            // Locks the activity to portrait before the layout is inflated.
            this.RequestedOrientation = Android.Content.PM.ScreenOrientation.Portrait;
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_leagueclass);
            tvLabel = FindViewById<TextView>(Resource.Id.dialog_text);
            tvLabel.Text = "团课评分";

            #region 初始化年级下拉列表
            // Parameter group "37" supplies the grade rows. No department code is passed.
            DT_Grade = DoWebService.GetSystemParameters(DoWebService.CurrentUser, "37", null, out Error);
            // Any Error other than the success text is shown, and setup stops here.
            if (Error != "没有错误!") { ShowAlert(string.Format("{0}", Error), "提示"); return; }
            if (DT_Grade.Rows.Count == 0) { return; }
            // AL is cleared because the same list is reused for every spinner adapter.
            AL.Clear();
            for (int i = 0; i < DT_Grade.Rows.Count; i++)
            {
                AL.Add(DT_Grade.Rows[i]["Name"].ToString());
            }
            // Text layout for the closed spinner; the next line sets the layout for dropdown rows.
            AA = new ArrayAdapter(this, Resource.Layout.text, AL);
            AA.SetDropDownViewResource(Resource.Layout.myspinner_style2);
            spGrade_T = FindViewById<Spinner>(Resource.Id.spGrade_T);
            // The handler is attached before the adapter. When Android reports the first selection
            // after layout, the class list for that grade loads.
            spGrade_T.ItemSelected += new EventHandler<AdapterView.ItemSelectedEventArgs>(spGrade_T_SelectedIndexChanged);
            spGrade_T.Adapter = AA;
            //排名的年级下拉
            spGrade_Ranking_T = FindViewById<Spinner>(Resource.Id.spGrade_Ranking_T);
            // The ranking grade spinner reruns BindClassRanking whenever its grade changes.
            spGrade_Ranking_T.ItemSelected += new EventHandler<AdapterView.ItemSelectedEventArgs>(spGrade_Ranking_T_SelectedIndexChanged);
            // Both grade spinners share this adapter, so both list DT_Grade in the same order.
            spGrade_Ranking_T.Adapter = AA;
            #endregion

            #region 初始化年级数据
            // Loads the three most recent check dates with State 4 for the user's department and
            // data set, newest first. SqlText doubles any single quotes.
            L.Clear();
            strsql = string.Format(@"SELECT   TOP 3 ID, Title, CheckTime, cDepCode, DataSetID, State
                                    FROM      HealthExaminationMain
                                    WHERE   (cDepCode = '{0}') AND (DataSetID = '{1}') AND (State = 4)
                                    ORDER BY CheckTime desc",
                                       SqlText(DoWebService.CurrentUser.cDepCode),
                                       SqlText(DoWebService.CurrentUser.DataSetID));
            L.Add(strsql);
            // There is a single statement in L here, so Join adds no separator.
            DS = DoWebService.GetSqlDataSet(DoWebService.CurrentUser, String.Join(";", L.ToArray()), out Error);
            // If the query fails, both grade handlers are detached so later selections do not run
            // queries that need the check dates.
            if (DS == null)
            {
                spGrade_T.ItemSelected -= spGrade_T_SelectedIndexChanged;
                spGrade_Ranking_T.ItemSelected -= spGrade_Ranking_T_SelectedIndexChanged;
                ShowAlert(Error, "提示"); return;
            }
            // The first returned table holds the date rows. Their order fixes the positions of
            // spCheck_Date_T.
            DT_Check_Date = DS.Tables[0];
            AL.Clear();
            for (int i = 0; i < DT_Check_Date.Rows.Count; i++)
            {
                // Keeps only the date part. For example, a CheckTime of 2020-05-01 00:00:00 is
                // listed as "2020-05-01".
                AL.Add(Convert.ToDateTime(DT_Check_Date.Rows[i]["CheckTime"].ToString()).ToString("yyyy-MM-dd"));
            }
            AA = new ArrayAdapter(this, Resource.Layout.text, AL);
            AA.SetDropDownViewResource(Resource.Layout.myspinner_style2);
            spCheck_Date_T = FindViewById<Spinner>(Resource.Id.spCheck_Date_T);
            // Changing the date reruns BindClassRanking for the chosen grade and date.
            spCheck_Date_T.ItemSelected += new EventHandler<AdapterView.ItemSelectedEventArgs>(spCheck_Date_T_SelectedIndexChanged);
            spCheck_Date_T.Adapter = AA;
            #endregion

            #region 初始化班级下拉
            // No adapter yet. spGrade_T_SelectedIndexChanged fills this spinner, and that
            // selection then loads the class's items or saved score.
            spClasses_T = FindViewById<Spinner>(Resource.Id.spClasses_T);
            // The handler is attached once here and never detached in the code shown.
            spClasses_T.ItemSelected += new EventHandler<AdapterView.ItemSelectedEventArgs>(spClasses_T_SelectedIndexChanged);
            #endregion
            #region 初始化评分记载里的班级拍照，保存
            // Save runs BtnSave_T_Click. The look-photo button opens the photos found for the
            // detail tab.
            btnSave_T = FindViewById<Button>(Resource.Id.btnSave_T);
            btnSave_T.Click += BtnSave_T_Click;
            btnLookPhoto_T = FindViewById<Button>(Resource.Id.btnLookPhoto_T);
            btnLookPhoto_T.Click += BtnLookPhoto_T_Click;
            #endregion
            #region 绑定选项卡
            // Setup must be called before AddTab, because this TabHost is found in the layout
            // rather than hosted by a TabActivity.
            tabHost_Select = FindViewById<TabHost>(Resource.Id.tabHost_Select);
            tabHost_Select.Setup();
            LinearLayout llRecord = FindViewById<LinearLayout>(Resource.Id.llRecord);
            LinearLayout llRanking = FindViewById<LinearLayout>(Resource.Id.llRanking);
            LinearLayout llDetail = FindViewById<LinearLayout>(Resource.Id.llDetail);
            // The scoring tab is added only when the user has an examination record for today and
            // IsLockGrade returns 0 or 1.
            TabHost.TabSpec tab1 = tabHost_Select.NewTabSpec("llRecord");
            tab1.SetIndicator("团课评分");
            tab1.SetContent(Resource.Id.llRecord);
            //只有体侧成绩记录的人员，才能进行体侧评分成绩评分
            if (CheckHealthExaminationPerson())
            {
                // IsLockGrade returns -1 on a service error or a missing parameter row. Then the
                // scoring tab is left out and the alert asks about cross-grade configuration.
                if (IsLockGrade() != -1)
                {
                    tabHost_Select.AddTab(tab1);
                }
                else
                {
                    // The department name comes from the current user.
                    ShowAlert(string.Format("{0}的团课评分是否配置为跨年级？", DoWebService.CurrentUser.cDepName), "提示");
                }
            }
            else { llRecord.Visibility = ViewStates.Invisible; }
            // The ranking tab and the detail tab are always added, whatever the scoring tab's
            // outcome.
            TabHost.TabSpec tab2 = tabHost_Select.NewTabSpec("llRanking");
            tab2.SetIndicator("班级排名");
            tab2.SetContent(Resource.Id.llRanking);
            // Adding tabs in this order makes the first added tab the one shown first.
            tabHost_Select.AddTab(tab2);
            TabHost.TabSpec tab3 = tabHost_Select.NewTabSpec("llDetail");
            tab3.SetIndicator("团课明细");
            tab3.SetContent(Resource.Id.llDetail);
            tabHost_Select.AddTab(tab3);
            // Every tab indicator is resized. The height is set through LayoutParameters, so it is
            // in pixels, while the text size is in dip.
            tabs = tabHost_Select.TabWidget;
            // ChildCount is two or three, depending on whether the scoring tab was added.
            for (int i = 0; i < tabs.ChildCount; i++)
            {
                //设置tab的高度
                tabs.GetChildAt(i).LayoutParameters.Height = 120;
                //设置tab的文字大小
                tabs.GetChildAt(i).FindViewById<TextView>(Android.Resource.Id.Title).SetTextSize(Android.Util.ComplexUnitType.Dip, 15);
            }
            #endregion
            #region 班级排名、评分明细
            // For lvRecord, only the header is shown here. Its adapter is set when a class is
            // selected.
            _lvRecord = FindViewById<ListView>(Resource.Id.lvRecord);
            // The same HeaderView field is reassigned for each list, so it ends up pointing to the
            // detail list's header.
            HeaderView = LayoutInflater.Inflate(Resource.Layout.part_headerview, null);
            _lvRecord.AddHeaderView(HeaderView);
            // The spaces in this text line the headings up with the padded columns of the item
            // rows.
            HeaderView.FindViewById<TextView>(Resource.Id.container).Text = " 序号                     评分项                             得分";
            FooterView1 = LayoutInflater.Inflate(Resource.Layout.part_footerview_moreresult, null);
            _lvRecord.AddFooterView(FooterView1);
            // Clicking a ranking row fills the detail tab for that class and switches to it.
            _lvRanking = FindViewById<ListView>(Resource.Id.lvRanking);
            _lvRanking.ItemClick += _lvRanking_ItemClick;
            // A separate header is inflated for each list, because one view cannot belong to two
            // parents.
            HeaderView = LayoutInflater.Inflate(Resource.Layout.part_headerview, null);
            _lvRanking.AddHeaderView(HeaderView);
            HeaderView.FindViewById<TextView>(Resource.Id.container).Text = "           序号       班级                       总分       名次";
            FooterView2 = LayoutInflater.Inflate(Resource.Layout.part_footerview_moreresult, null);
            _lvRanking.AddFooterView(FooterView2);
            _lvDetail = FindViewById<ListView>(Resource.Id.lvDetail);
            HeaderView = LayoutInflater.Inflate(Resource.Layout.part_headerview, null);
            _lvDetail.AddHeaderView(HeaderView);
            HeaderView.FindViewById<TextView>(Resource.Id.container).Text = " 序号                     评分项                         满分        得分";
            FooterView3 = LayoutInflater.Inflate(Resource.Layout.part_footerview_moreresult, null);
            _lvDetail.AddFooterView(FooterView3);
            // The column names must match the ones read in _lvRanking_ItemClick and, presumably,
            // in Adapter_Check_3.
            DT.Columns.Add(string.Format("序号"));
            DT.Columns.Add(string.Format("评分项"));
            DT.Columns.Add(string.Format("满分"));
            DT.Columns.Add(string.Format("得分"));
            #endregion
            #region 拍照
            // Both file names are "zcb_pic_" plus the calling thread's CPU time in milliseconds,
            // in the public Pictures folder.
            originalFile = new Java.IO.File(
                    Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryPictures),
                    "zcb_pic_" + Android.OS.SystemClock.CurrentThreadTimeMillis() + ".png");  //原始图
            // The crop step always writes here, and PicToString uploads from this path.
            finalFile = new Java.IO.File(
                    Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryPictures),
                    "zcb_pic_" + Android.OS.SystemClock.CurrentThreadTimeMillis() + ".png");  //截取后图片
            // The photo button is served by this activity's OnClick, which checks the view ID.
            btnPhoto_T = FindViewById<Button>(Resource.Id.btnPhoto_T);
            btnPhoto_T.SetOnClickListener(this);
            #endregion

            //初始化自定义对话框的宽度
            Android.Views.WindowManagerLayoutParams p = Window.Attributes;
            // Screen metrics are read so the window can be as wide as the display.
            Android.Util.DisplayMetrics metric = new Android.Util.DisplayMetrics();
            WindowManager.DefaultDisplay.GetMetrics(metric);
            p.Width = metric.WidthPixels;
            Window.Attributes = p; //设置生效
        }

        //转义SQL字符串中的单引号
        private static string SqlText(object value)
        {
            // Returns "" for null and doubles each single quote, so "O'Neil" becomes "O''Neil"
            // inside a quoted SQL literal.
            return value == null ? "" : value.ToString().Replace("'", "''");
        }

        /// <summary>
        /// Opens LookPhoto with PotoList as one string. For ["a.jpg","b.jpg"] the extra is "a.jpg,
        /// b.jpg, ", with a trailing separator.
        /// </summary>
        private void BtnLookPhoto_T_Click(object sender, EventArgs e)
        {
            // The shared Guide flag is cleared before LookPhoto starts.
            Guide.LookPhoto_Exit = false;
            var intent = new Intent();
            intent.SetClass(this, typeof(LookPhoto));
            // If no detail class has been opened, PotoList is empty and nothing starts.
            string Values = "";
            for (int i = 0; i < PotoList.Count; i++)
            {
                Values = Values + PotoList[i] + ", ";
            }
            if (PotoList.Count > 0)
            {
                intent.PutExtra("Values", Values);
                StartActivity(intent);
            }
        }

        /// <summary>
        /// Reads parameter "70" for the user's department. Returns -1 on error or no row. Returns 0
        /// when its Value is "0": the grade is locked to the user's Grade_ID. Returns 1 otherwise.
        /// </summary>
        private int IsLockGrade()
        {
            // Error is overwritten here, so the result of the OnCreate queries is no longer in it.
            DataTable DT_System_Parameters = DoWebService.GetSystemParameters(DoWebService.CurrentUser, "70", DoWebService.CurrentUser.cDepCode, out Error);
            if (Error != "没有错误!") { ShowAlert(string.Format("{0}", Error), "提示"); return -1; }
            // An empty result counts the same as a failure.
            if (DT_System_Parameters.Rows.Count == 0) { return -1; }
            // Value "0" means the user may only score their own grade.
            if (DT_System_Parameters.Rows[0]["Value"].ToString() == "0")
            {
                // Looks for the grade row whose Value equals the user's Grade_ID. If none matches,
                // the spinner keeps its selection and stays enabled.
                for (int i = 0; i < DT_Grade.Rows.Count; i++)
                {
                    if (DT_Grade.Rows[i]["Value"].ToString() == DoWebService.CurrentUser.Grade_ID)
                    {
                        // Selecting a different grade raises ItemSelected, which reloads the class
                        // list for that grade.
                        spGrade_T.SetSelection(i);
                        spGrade_T.Enabled = false;
                        break;
                    }
                }
                // Returns 0 whether or not a matching grade was found.
                return 0;
            }
            else
            {
                // Any other value returns 1 and leaves every grade selectable.
                return 1;
            }
        }

        /// <summary> 检查用户是否可以进行体侧评分
        /// 
        /// </summary>
        /// <returns></returns>
        private bool CheckHealthExaminationPerson()
        {
            //只有体侧成绩记录的人员，才能进行体侧评分成绩评分
            L.Clear();

            // Matches exams at midnight of today's date with State 4 in the user's data set,
            // joined to the person whose StudentID equals the login account.
            strsql = string.Format(@"SELECT   HealthExaminationMain.ID, HealthExaminationMain.Title, HealthExaminationMain.CheckTime, 
                                                        HealthExaminationMain.DataSetID, HealthExaminationMain.State, 
                                                        HealthExaminationPerson.ID AS HealthExaminationPerson_ID, HealthExaminationPerson.Person_isid, 
                                                        tb_Person.StudentID
                                        FROM      HealthExaminationMain INNER JOIN
                                                        HealthExaminationPerson ON 
                                                        HealthExaminationMain.ID = HealthExaminationPerson.HealthExaminationMain_ID INNER JOIN
                                                        tb_Person ON HealthExaminationPerson.Person_isid = tb_Person.isid
                                        WHERE   (HealthExaminationMain.CheckTime = CONVERT(DATETIME, '{0} 00:00:00', 102)) AND 
                                                        (HealthExaminationMain.DataSetID = '{1}') AND (HealthExaminationMain.State = 4) AND (tb_Person.StudentID = N'{2}')",
                                        Convert.ToDateTime(DateTime.Now).ToString("yyyy-MM-dd"),
                                        SqlText(DoWebService.CurrentUser.DataSetID),
                                        SqlText(DoWebService.CurrentUser.Account));
            // Only this query is sent. L was cleared just above.
            L.Add(strsql);
            // DS and DT_ClassroomHealthCheck keep this result; BtnSave_T_Click relies on them
            // later.
            DS = DoWebService.GetSqlDataSet(DoWebService.CurrentUser, String.Join(";", L.ToArray()), out Error);
            // On failure the alert is shown and false hides the scoring tab.
            if (DS == null) { ShowAlert(Error, "提示"); return false; }
            // The table is kept even when the row count is not one, but only the single-row case
            // enables saving.
            DT_ClassroomHealthCheck = DS.Tables[0];
            // Exactly one row is required. Zero rows, or several matches on the same day, both
            // return false.
            if (DT_ClassroomHealthCheck.Rows.Count == 1)
            {
                return true;
            }
            else { return false; }
        }

        /// <summary> 评分记载录入
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnSave_T_Click(object sender, System.EventArgs e)
        {            
            // Guard against repeated taps. Utils ignores a tap that comes within 500 ms of the
            // last accepted one.
            if (Utils.isFastDoubleClick()) { return; }
            #region 禁止重复录入
            // A class already scored by this user today cannot be saved again. The extra Error
            // argument is not used by the format.
            if (IsRecord) { ShowAlert(string.Format("{0}班的记录已经录入！", DT_Classes.Rows[spClasses_T.SelectedItemPosition]["Name"].ToString(), Error), "提示"); return; }
            // DT_Record stays null until a class has been selected.
            if (DT_Record == null) { return; }
            //判断是否都填写完整
            for (int i = 0; i < DT_Record.Rows.Count; i++)
            {
                // Each item needs a non-empty Value1. Items loaded with a default Value1 count as
                // filled.
                if (string.IsNullOrEmpty(DT_Record.Rows[i]["Value1"].ToString()))
                {
                    ShowAlert(string.Format(@"{0}班的记录没有录入完整！请检查。", DT_Classes.Rows[spClasses_T.SelectedItemPosition]["Name"].ToString(), Error), "提示"); return;
                }
            }
            #endregion      
           
            //得分
            string strC = "", strC1 = ""; double Results = 0;
            // Builds the column list and the value list together. With items "A" (max 10, score 8)
            // and "B" (max 5, score 4.5), strC is "C1, C2, " and strC1 is "'A#10#8', 'B#5#4.5', ",
            // and Results is 12.5.
            for (int i = 0; i < DT_Record.Rows.Count; i++)
            {
                // Item i goes to column C(i+1), so the item order is the Parameters.Sort order
                // used when loading.
                strC += string.Format(@"C{0}, ", (i + 1));
                // The packed value is escaped as a whole, because the name, the maximum or the
                // score could contain a quote.
                strC1 += string.Format(@"'{0}', ", SqlText(DT_Record.Rows[i]["Name"].ToString() + "#" + DT_Record.Rows[i]["Value"].ToString() + "#" + DT_Record.Rows[i]["Value1"].ToString()));
                // Results is the plain sum of the entered scores. Each Value1 was validated as a
                // number between 0 and its maximum.
                Results += Convert.ToDouble(DT_Record.Rows[i]["Value1"].ToString());
            }
            // Uploaded photos follow the items: Photo1 for the first upload, Photo2 for the
            // second, and so on.
            for (int i = 0; i < PhotoName.Count; i++)
            {
                strC += string.Format(@"Photo{0}, ", (i + 1));
                strC1 += string.Format(@"'{0}', ", SqlText(PhotoName[i]));
            }
            //记录评分记录
            L.Clear();
            // Substring removes the trailing ", " from both lists. C_Number records how many C
            // columns were used.
            strsql = string.Format(@"INSERT INTO HealthExaminationScores
                                       (HealthExaminationPerson_ID, Classes_ID, Results, C_Number, {0})
                                     VALUES  
                                        ({1}, {2}, {3}, {4}, {5})",
                                        strC.Substring(0, strC.Length - 2),
                                        DT_ClassroomHealthCheck.Rows[0]["HealthExaminationPerson_ID"].ToString(),
                                        DT_Classes.Rows[spClasses_T.SelectedItemPosition]["ID"].ToString(),
                                        Results,
                                        DT_Record.Rows.Count,
                                        strC1.Substring(0, strC1.Length - 2)
                                        );
            // L is cleared above, so this INSERT is the only command sent.
            L.Add(strsql);
            // ExecSqlCommandExt returns -1 on failure. Then IsRecord stays false and the user can
            // try again.
            if (DoWebService.ExecSqlCommandExt(DoWebService.CurrentUser, L.ToArray(), out Error) == -1)
            {
                ShowAlert(string.Format("{0}班评分记载失败！: {1}", DT_Classes.Rows[spClasses_T.SelectedItemPosition]["Name"].ToString(), Error), "提示"); return;
            }
            // Marks the class as recorded, so later save or photo taps are refused.
            IsRecord = true;
            // Removes the item click handler, so entered scores cannot be changed after saving.
            this._lvRecord.ItemClick -= new System.EventHandler<Android.Widget.AdapterView.ItemClickEventArgs>(_lvRecord_ItemClick);
            // The class name comes from the spinner's current position in DT_Classes.
            Toast.MakeText(this, string.Format("{0}班团课评分成功记载！", DT_Classes.Rows[spClasses_T.SelectedItemPosition]["Name"].ToString()), ToastLength.Long).Show();           
        }

        /// <summary>
        /// Opens a number dialog for one scoring item. The new score is stored in DT_Record and
        /// shown in Records.
        /// </summary>
        private void _lvRecord_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // Shares the same 500 ms tap guard as the save button.
            if (Utils.isFastDoubleClick()) { return; }
            // Position 0 is the header. With three items, positions 1 to 3 are items and 4 is the
            // footer, caught by 3 == 4 - 1.
            if (e.Position == 0 || DT_Record.Rows.Count == e.Position - 1)
            {
                return;
            }
            //输入值： 
            Android.App.AlertDialog.Builder alert = new Android.App.AlertDialog.Builder(this);
            // The title shows the item name with its maximum, for example "A(10)".
            alert.SetTitle(DT_Record.Rows[e.Position - 1]["Name"].ToString() + string.Format(@"({0})", DT_Record.Rows[e.Position - 1]["Value"].ToString()));
            // A new EditText is made for each dialog, and the field keeps it so the button lambdas
            // can read it.
            this.ET = new EditText(this);
            // Digits with a decimal point. Conversion is still checked below.
            this.ET.InputType = Android.Text.InputTypes.ClassNumber | Android.Text.InputTypes.NumberFlagDecimal;
            alert.SetView(this.ET);
            alert.SetIcon(Resource.Drawable.warning);
            // OK checks three things: the text is not empty, it parses as a double, and it lies
            // between 0 and the item's Value, both ends included.
            alert.SetPositiveButton("确定", (senderAlert, args) =>
            {
                // An empty entry leaves the item as it was.
                if (string.IsNullOrEmpty(this.ET.Text))
                {
                    ShowAlert(string.Format(@"值不能为空！"), "提示"); return;
                }
                try { Convert.ToDouble(this.ET.Text); }
                catch
                {
                    hidekeyboard(this.ET);
                    ShowAlert(string.Format(@"输入的值必须是实型数！"), "提示"); return;
                }
                // With a maximum of "10", "10" and "7.5" are accepted and "10.5" or "-1" are
                // rejected.
                if (Convert.ToDouble(this.ET.Text) >= 0 && Convert.ToDouble(this.ET.Text) <= Convert.ToDouble(DT_Record.Rows[e.Position - 1]["Value"].ToString()))
                {
                    // The raw text is stored, so the INSERT saves exactly what was typed.
                    DT_Record.Rows[e.Position - 1]["Value1"] = this.ET.Text;
                    // The row number is padded left to 2, "name(max)" padded right to 23 and the
                    // score padded left to 4, matching the header spacing.
                    Records[e.Position - 1] = string.Format("{0} {1}       {2}", CEncoder.GetFixedLength_PadLeft(e.Position.ToString(), 2, ' ', false), CEncoder.GetFixedLength_PadRight(DT_Record.Rows[e.Position - 1]["Name"].ToString() + string.Format(@"({0})", DT_Record.Rows[e.Position - 1]["Value"].ToString()), 23, ' ', true), CEncoder.GetFixedLength_PadLeft(this.ET.Text, 4, ' ', false));
                    // A new adapter is built from Records so the list redraws with the changed
                    // line.
                    _adapter = new ArrayAdapter<string>(this, Resource.Layout.listitem_recordhealth, Records);
                    _lvRecord.Adapter = _adapter;
                    hidekeyboard(this.ET);
                }
                else { hidekeyboard(this.ET); ShowAlert(string.Format(@"输入的值只能在0-{0}之间！", DT_Record.Rows[e.Position - 1]["Value"].ToString()), "提示"); return; }
            });
            // Cancel only hides the keyboard. The item keeps its previous Value1.
            alert.SetNegativeButton("取消", (senderAlert, args) => { hidekeyboard(this.ET); return; });
            // The dialog is shown and the keyboard forced open together, on the UI thread.
            this.RunOnUiThread(() => { alert.Show(); showkeyboard(this.ET); });
        }
        //显示软键盘
        private void showkeyboard(EditText userinput)
        {
            // Focus must be on the box so forced input goes to it.
            userinput.RequestFocus();//获取焦点
            imm = (Android.Views.InputMethods.InputMethodManager)GetSystemService(Context.InputMethodService);
            // Forced shows the soft keyboard even though no touch in the box requested it.
            imm.ToggleSoftInput(Android.Views.InputMethods.ShowFlags.Forced, Android.Views.InputMethods.HideSoftInputFlags.None);
        }

        //隐藏软键盘
        private void hidekeyboard(EditText userinput)
        {
            // Hides by the box's window token, so the keyboard opened for that box is closed.
            imm = (Android.Views.InputMethods.InputMethodManager)GetSystemService(Context.InputMethodService);
            imm.HideSoftInputFromWindow(userinput.WindowToken, 0);
        }
        /// <summary>
        /// Loads every saved score for the clicked class on the selected check date, then shows the
        /// per-item average and the photo count in the detail tab.
        /// </summary>
        private void _lvRanking_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // Position 0 is the header and position Rows.Count + 1 is the footer. Neither maps to
            // a ranking row.
            if (e.Position == 0 || DT_Ranking.Rows.Count == e.Position - 1)
            {
                return;
            }
            // The tab switches before the query, so the detail tab shows its old rows until the
            // new adapter is set.
            tabHost_Select.SetCurrentTabByTag("llDetail");

            // Classes_ID comes from the ranking query's alias for Classes.ID.
            string Classes_ID = DT_Ranking.Rows[e.Position - 1]["Classes_ID"].ToString();
            // Unlike BindClassRanking, no department or grade filter is added. Rows are limited by
            // state, data set, date and class.
            str = " WHERE (HealthExaminationMain.State = 4)";
            str += string.Format(@" AND HealthExaminationMain.DataSetID =  '{0}'", SqlText(DoWebService.CurrentUser.DataSetID));
            str += string.Format(@" AND HealthExaminationMain.CheckTime  = CONVERT(DATETIME, '{0} 00:00:00', 102)", Convert.ToDateTime(DT_Check_Date.Rows[spCheck_Date_T.SelectedItemPosition]["CheckTime"].ToString()).ToString("yyyy-MM-dd"));
            str += string.Format(@" AND Classes.ID = {0} ", Classes_ID);
            // Returns one row per scorer, with the packed C1..C20 values and Photo1..Photo5. The
            // layout reads up to 20 items and 5 photos.
            strsql = string.Format(@"SELECT   HealthExaminationMain.ID, HealthExaminationMain.Title, HealthExaminationMain.CheckTime, 
                                                    HealthExaminationMain.DataSetID, HealthExaminationMain.State, 
                                                    HealthExaminationPerson.ID AS HealthExaminationPerson_ID, Classes.ID AS Classes_ID, 
                                                    Classes.Name AS Classes_Name, HealthExaminationScores.Results, HealthExaminationScores.C_Number, 
                                                    HealthExaminationScores.C1, HealthExaminationScores.C2, HealthExaminationScores.C3, 
                                                    HealthExaminationScores.C4, HealthExaminationScores.C5, HealthExaminationScores.C6, 
                                                    HealthExaminationScores.C7, HealthExaminationScores.C8, HealthExaminationScores.C9, 
                                                    HealthExaminationScores.C10, HealthExaminationScores.C11, HealthExaminationScores.C12, 
                                                    HealthExaminationScores.C13, HealthExaminationScores.C14, HealthExaminationScores.C15, 
                                                    HealthExaminationScores.C16, HealthExaminationScores.C17, HealthExaminationScores.C18, 
                                                    HealthExaminationScores.C19, HealthExaminationScores.C20, HealthExaminationScores.Photo1, 
                                                    HealthExaminationScores.Photo2, HealthExaminationScores.Photo3, HealthExaminationScores.Photo4, 
                                                    HealthExaminationScores.Photo5
                                    FROM      HealthExaminationMain INNER JOIN
                                                    HealthExaminationPerson ON 
                                                    HealthExaminationMain.ID = HealthExaminationPerson.HealthExaminationMain_ID INNER JOIN
                                                    tb_Person ON HealthExaminationPerson.Person_isid = tb_Person.isid INNER JOIN
                                                    HealthExaminationScores ON 
                                                    HealthExaminationPerson.ID = HealthExaminationScores.HealthExaminationPerson_ID INNER JOIN
                                                    Classes ON HealthExaminationScores.Classes_ID = Classes.ID
                                    {0}", str);
            // The query goes directly to GetSqlDataSet, without going through L.
            DataSet ds = DoWebService.GetSqlDataSet(DoWebService.CurrentUser, strsql, out Error);
            if (ds == null) { ShowAlert(Error, "提示"); return; }
            // One row per scorer of this class on that date.
            DT_Detail = ds.Tables[0];
            // With no rows, DT and the photo button keep the values from the previous class.
            if (DT_Detail.Rows.Count == 0) { return; }
            // The number of items is taken from the first row. Every row is read with that same
            // count.
            int C_Number = Convert.ToInt32(DT_Detail.Rows[0]["C_Number"].ToString());

            DT.Rows.Clear();
            // Item names and maximums come from the first row's "name#max#score" parts 0 and 1.
            // Scores start at 0 and are summed below.
            for (int i = 0; i < C_Number; i++)
            {
                DR = DT.NewRow();
                DR[string.Format("序号")] = (i + 1);
                // "A#10#8".Split('#')[0] is "A".
                DR[string.Format("评分项")] = DT_Detail.Rows[0][string.Format(@"C{0}", (i + 1))].ToString().Split('#')[0].ToString();
                // For "A#10#8", part 1 gives the maximum, "10".
                DR[string.Format("满分")] = DT_Detail.Rows[0][string.Format(@"C{0}", (i + 1))].ToString().Split('#')[1].ToString();
                DR[string.Format("得分")] = 0;
                DT.Rows.Add(DR);
            }
            // Photo names are gathered again for every detail shown.
            PotoList.Clear();
            // For each scorer row, adds part 2 of each packed Cn to that item's running total.
            for (int i = 0; i < DT_Detail.Rows.Count; i++)
            {
                // j indexes DT rows, and column C(j+1) holds item j.
                for (int j = 0; j < DT.Rows.Count; j++)
                {
                    DT.Rows[j][string.Format("得分")] = Convert.ToDouble(DT.Rows[j][string.Format("得分")].ToString()) +
                        Convert.ToDouble(DT_Detail.Rows[i][string.Format(@"C{0}", (j + 1))].ToString().Split('#')[2].ToString());
                }
                // Checks Photo1 to Photo5 of each row and keeps only the non-empty names.
                for (int j = 1; j <= 5; j++)
                {
                    if (!string.IsNullOrEmpty(DT_Detail.Rows[i][string.Format(@"Photo{0}", j)].ToString()))
                    {
                        PotoList.Add(DT_Detail.Rows[i][string.Format(@"Photo{0}", j)].ToString());
                    }
                }
            }
            // The button is disabled and relabeled when no row has a photo.
            if (PotoList.Count == 0)
            {
                btnLookPhoto_T.Enabled = false;
                btnLookPhoto_T.Text = string.Format(@"没有拍照", PotoList.Count);
            }
            else
            {
                btnLookPhoto_T.Enabled = true;
                btnLookPhoto_T.Text = string.Format(@"显示照片({0}张)", PotoList.Count);
            }
            // Divides each total by the number of scorer rows and rounds to 2 places. Scores 8 and
            // 9 from two scorers give 17 / 2 = 8.5.
            for (int i = 0; i < DT.Rows.Count; i++)
            {
                // Rows.Count is at least 1 here, because empty results returned earlier.
                DT.Rows[i][string.Format("得分")] = Math.Round(Convert.ToDouble(Convert.ToDouble(DT.Rows[i][string.Format("得分")].ToString()) / DT_Detail.Rows.Count), 2);
            }
            // Adapter_Check_3 draws the four DT columns.
            var adapter = new Adapter_Check_3(this, DT);
            _lvDetail.Adapter = adapter;
        }
        /// <summary>
        /// A new check date reloads the ranking.
        /// </summary>
        private void spCheck_Date_T_SelectedIndexChanged(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            BindClassRanking();
        }

        /// <summary>
        /// A new ranking grade reloads the ranking with the current date.
        /// </summary>
        private void spGrade_Ranking_T_SelectedIndexChanged(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            BindClassRanking();
        }

        /// <summary>
        /// Ranks the classes of the selected ranking grade for the selected check date by average
        /// Results, and binds the rows to lvRanking.
        /// </summary>
        private void BindClassRanking()
        {
            // With no check dates there is no selected date to filter on, so the list is left
            // unchanged.
            if (DT_Check_Date.Rows.Count == 0) { return; }
            // Filters on State 4, the selected ranking grade, and the user's data set and
            // department.
            str = " WHERE (HealthExaminationMain.State = 4)";
            // The grade value is inserted unquoted, so Classes.Grade_ID is compared as a number.
            str += string.Format(@" AND Classes.Grade_ID = {0}", DT_Grade.Rows[spGrade_Ranking_T.SelectedItemPosition]["Value"].ToString());
            str += string.Format(@" AND HealthExaminationMain.DataSetID =  '{0}'", SqlText(DoWebService.CurrentUser.DataSetID));
            str += string.Format(@" AND HealthExaminationMain.cDepCode =  '{0}'", SqlText(DoWebService.CurrentUser.cDepCode));
            // The selected date's row is reformatted to yyyy-MM-dd and compared at midnight.
            str += string.Format(@" AND HealthExaminationMain.CheckTime  = CONVERT(DATETIME, '{0} 00:00:00', 102)", Convert.ToDateTime(DT_Check_Date.Rows[spCheck_Date_T.SelectedItemPosition]["CheckTime"].ToString()).ToString("yyyy-MM-dd"));

            // Groups by exam and class. Results is SUM / COUNT, the average across scorer rows.
            // RANK gives ties the same place: averages 90, 90 and 85 rank 1, 1 and 3.
            strsql = string.Format(@"SELECT    RANK() Over (order by SUM(HealthExaminationScores.Results) / COUNT(HealthExaminationScores.Classes_ID) desc ) AS Ranking, HealthExaminationMain.ID, HealthExaminationMain.Title, HealthExaminationMain.CheckTime, 
                                                    HealthExaminationMain.DataSetID, HealthExaminationMain.State, 
                                                    Classes.Grade_ID, Classes.ID as Classes_ID, Classes.Name AS Classes_Name, 
                                                    SUM(HealthExaminationScores.Results) AS Sum_Results, COUNT(HealthExaminationScores.Classes_ID) as NumberStatistical , (SUM(HealthExaminationScores.Results)/COUNT(HealthExaminationScores.Classes_ID)) as Results
                                    FROM      HealthExaminationMain INNER JOIN
                                                    HealthExaminationPerson ON 
                                                    HealthExaminationMain.ID = HealthExaminationPerson.HealthExaminationMain_ID INNER JOIN
                                                    tb_Person ON HealthExaminationPerson.Person_isid = tb_Person.isid INNER JOIN
                                                    HealthExaminationScores ON 
                                                    HealthExaminationPerson.ID = HealthExaminationScores.HealthExaminationPerson_ID INNER JOIN
                                                    Classes ON HealthExaminationScores.Classes_ID = Classes.ID
                                    {0}
                                    GROUP BY HealthExaminationMain.ID, HealthExaminationMain.Title, HealthExaminationMain.CheckTime, 
                                                    HealthExaminationMain.DataSetID, HealthExaminationMain.State, Classes.Grade_ID, 
                                                    Classes.Name, Classes.ID
                                    ORDER BY Results desc", str);
            // On failure, the previous DT_Ranking and adapter stay in place.
            DataSet ds_Ranking = DoWebService.GetSqlDataSet(DoWebService.CurrentUser, strsql, out Error);
            if (ds_Ranking == null) { ShowAlert(Error, "提示"); return; }
            // _lvRanking_ItemClick reads this table by position later.
            DT_Ranking = ds_Ranking.Tables[0];
            // Adapter_Check_2 draws the ranking rows.
            var adapter = new Adapter_Check_2(this, DT_Ranking);
            _lvRanking.Adapter = adapter;
        }

        /// <summary>
        /// Reloads the classes of the chosen grade. The new adapter triggers a class selection,
        /// which loads that class's items or saved score.
        /// </summary>
        private void spGrade_T_SelectedIndexChanged(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            // Keeps only classes of grade parameter group 37 that are not deleted and have Status
            // 1.
            str = " WHERE   (Parameters_Grade.ID = 37) AND (Classes.IsDele = 0) " +
                " AND (Classes.Status = 1)";
            // A department filter is added only when the user has a department code.
            if (!string.IsNullOrEmpty(DoWebService.CurrentUser.cDepCode))
            {
                str += string.Format(@" and Classes.cDepCode = '{0}'", SqlText(DoWebService.CurrentUser.cDepCode));
            }
            // A grade with an empty Value adds no grade filter, so classes of every grade are
            // listed.
            if (!string.IsNullOrEmpty(DT_Grade.Rows[e.Position]["Value"].ToString()))
            {
                str += string.Format(@" and Classes.Grade_ID = {0}", DT_Grade.Rows[e.Position]["Value"].ToString());
            }
            // The outer join to tb_MyUser keeps classes that have no linked user. Those rows get a
            // null UserName.
            strsql = string.Format(@"SELECT   Classes.ID, Classes.Name, Classes.cDepCode, Department.cDepName, Classes.Grade_ID, 
                                                    Parameters_Grade.Name AS GradeName, Classes.Professional_ID, Professional.Name AS ProfessionalName, 
                                                    Classes.MyUser_ID, tb_MyUser.UserName, Classes.IsDele
                                    FROM      tb_MyUser RIGHT OUTER JOIN
                                                    Classes INNER JOIN
                                                    Department ON Classes.cDepCode = Department.cDepCode INNER JOIN
                                                    Parameters AS Parameters_Grade ON Classes.Grade_ID = Parameters_Grade.Value INNER JOIN
                                                    Professional ON Classes.Professional_ID = Professional.ID ON tb_MyUser.isid = Classes.MyUser_ID 
                                    {0}
                                    ORDER BY  Classes.Name", str);
            // On failure, the previous class list and DT_Classes stay in place.
            DataSet ds_Classes = DoWebService.GetSqlDataSet(DoWebService.CurrentUser, strsql, out Error);
            if (ds_Classes == null) { ShowAlert(Error, "提示"); return; }
            // The order matches the adapter below, sorted by class name.
            DT_Classes = ds_Classes.Tables[0];
            AL.Clear();
            for (int i = 0; i < DT_Classes.Rows.Count; i++)
            {
                AL.Add(DT_Classes.Rows[i]["Name"].ToString());
            }
            // Assigning the adapter leads to an item selection event for spClasses_T.
            AA = new ArrayAdapter(this, Resource.Layout.text, AL);
            AA.SetDropDownViewResource(Resource.Layout.myspinner_style2);
            // If the new list is empty, no class selection follows and DT_Record keeps its old
            // contents.
            spClasses_T.Adapter = AA;
        }

        /// <summary> 刷新评分记载界面中的评分范分值
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void spClasses_T_SelectedIndexChanged(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            // Looks for a score this user saved today for the selected class. One row switches to
            // read-only mode. Otherwise the scoring items are loaded for entry.
            strsql = string.Format(@"SELECT   HealthExaminationMain.ID, HealthExaminationMain.Title, HealthExaminationMain.CheckTime, 
                                                    HealthExaminationMain.DataSetID, HealthExaminationMain.State, 
                                                    HealthExaminationPerson.ID AS HealthExaminationPerson_ID, HealthExaminationPerson.Person_isid, 
                                                    tb_Person.StudentID, HealthExaminationScores.*
                                    FROM      HealthExaminationMain INNER JOIN
                                                    HealthExaminationPerson ON 
                                                    HealthExaminationMain.ID = HealthExaminationPerson.HealthExaminationMain_ID INNER JOIN
                                                    tb_Person ON HealthExaminationPerson.Person_isid = tb_Person.isid INNER JOIN
                                                    HealthExaminationScores ON 
                                                    HealthExaminationPerson.ID = HealthExaminationScores.HealthExaminationPerson_ID
                                        WHERE   (HealthExaminationMain.CheckTime = CONVERT(DATETIME, '{0} 00:00:00', 102)) AND 
                                                        (HealthExaminationMain.DataSetID = '{1}') AND (HealthExaminationMain.State = 4) AND (tb_Person.StudentID = N'{2}')  AND (HealthExaminationScores.Classes_ID = {3})",
                                    Convert.ToDateTime(DateTime.Now).ToString("yyyy-MM-dd"),
                                    SqlText(DoWebService.CurrentUser.DataSetID),
                                    SqlText(DoWebService.CurrentUser.Account),
                                    DT_Classes.Rows[spClasses_T.SelectedItemPosition]["ID"].ToString());
            // The result is checked through the Error text, not by testing DS for null.
            DS = DoWebService.GetSqlDataSet(DoWebService.CurrentUser, strsql, out Error);
            if (Error != "没有错误!") { ShowAlert(string.Format("{0}", Error), "提示"); return; }
            // In read-only mode DT_Record holds the saved row with all HealthExaminationScores
            // columns.
            DT_Record = DS.Tables[0];
            // Exactly one saved row means read-only mode. Zero rows, or more than one, lead to
            // entry mode.
            if (DT_Record.Rows.Count == 1)
            {
                // Marks the class as recorded, so save and photo taps are refused.
                IsRecord = true;
                // Detaching the handler makes the saved items unclickable.
                this._lvRecord.ItemClick -= new System.EventHandler<Android.Widget.AdapterView.ItemClickEventArgs>(_lvRecord_ItemClick);
                // No photos can be taken for a recorded class. Pending photo names are dropped.
                CurrentPhotoCount = 0;
                btnPhoto_T.Text = string.Format(@"拍照({0})", CurrentPhotoCount);
                PhotoName.Clear();
                Records.Clear();
                // Shows each saved item as "n name(max) score", using parts 0, 1 and 2 of
                // C1..C(C_Number).
                for (int i = 0; i < Convert.ToInt32(DT_Record.Rows[0]["C_Number"].ToString()); i++)
                {
                    // "A#10#8" splits into ["A","10","8"].
                    var C = DT_Record.Rows[0][string.Format(@"C{0}", (i + 1))].ToString().Split('#');
                    Records.Add(string.Format("{0} {1}       {2}", CEncoder.GetFixedLength_PadLeft((i + 1).ToString(), 2, ' ', false), CEncoder.GetFixedLength_PadRight(C[0].ToString() + string.Format(@"({0})", C[1]), 23, ' ', true), CEncoder.GetFixedLength_PadLeft(C[2].ToString(), 4, ' ', false)));
                }
                // The list now shows the saved values from Records.
                _adapter = new ArrayAdapter<string>(this, Resource.Layout.listitem_recordhealth, Records);
                _lvRecord.Adapter = _adapter;
            }
            else
            {
                // Entry mode: nothing has been saved yet for this class today.
                IsRecord = false;
                // Removing before adding keeps exactly one click handler attached, however often
                // the class changes.
                this._lvRecord.ItemClick -= new System.EventHandler<Android.Widget.AdapterView.ItemClickEventArgs>(_lvRecord_ItemClick);
                this._lvRecord.ItemClick += new System.EventHandler<Android.Widget.AdapterView.ItemClickEventArgs>(_lvRecord_ItemClick);
                // The photo allowance resets to PhontMax, and photos uploaded for the previous
                // class are forgotten.
                CurrentPhotoCount = PhontMax;
                btnPhoto_T.Text = string.Format(@"拍照({0})", CurrentPhotoCount);
                PhotoName.Clear();
                // Parameter group 69 supplies the scoring items for the data set and department,
                // ordered by Sort. Value is the maximum and Value1 the default score.
                strsql = string.Format(@"SELECT   Parameters.Name, Parameters.Value, Parameters.Value1, Parameters.Value2, Parameters.Value3
                                        FROM      Parameter INNER JOIN
                                                        Parameters ON Parameter.ID = Parameters.ID
                                        WHERE   (Parameter.DataSetID = N'{0}') AND (Parameter.ID = 69) AND (Parameters.IsDelete = 0) AND (Parameters.Status = 1) AND (Parameters.cDepCode = N'{1}')
                                        ORDER BY Parameters.Sort", SqlText(DoWebService.CurrentUser.DataSetID), SqlText(DoWebService.CurrentUser.cDepCode));
                // DS is overwritten with the item list.
                DS = DoWebService.GetSqlDataSet(DoWebService.CurrentUser, strsql, out Error);
                if (Error != "没有错误!") { ShowAlert(string.Format("{0}", Error), "提示"); return; }
                // DT_Record now holds item rows, which _lvRecord_ItemClick and BtnSave_T_Click
                // edit and read.
                DT_Record = DS.Tables[0];
                Records.Clear();
                // Lines use the same padding as _lvRecord_ItemClick, so an edited line keeps the
                // alignment of the others.
                for (int i = 0; i < DT_Record.Rows.Count; i++)
                {
                    Records.Add(string.Format("{0} {1}       {2}", CEncoder.GetFixedLength_PadLeft((i + 1).ToString(), 2, ' ', false), CEncoder.GetFixedLength_PadRight(DT_Record.Rows[i]["Name"].ToString() + string.Format(@"({0})", DT_Record.Rows[i]["Value"].ToString()), 23, ' ', true), CEncoder.GetFixedLength_PadLeft(DT_Record.Rows[i]["Value1"].ToString(), 4, ' ', false)));
                }
                // The adapter is rebuilt from Records for the new class.
                _adapter = new ArrayAdapter<string>(this, Resource.Layout.listitem_recordhealth, Records);
                _lvRecord.Adapter = _adapter;
            }
        }
        /// <summary>
        /// 显示提示对话框
        /// </summary>
        /// <param name="message"></param>
        public void ShowAlert(string message, string Title)
        {
            // Builds a one-button alert from item_dia_logitem, with the title and message set from
            // the arguments.
            var view = LayoutInflater.Inflate(Resource.Layout.item_dia_logitem, null);
            var alertDialog = new Android.App.AlertDialog.Builder(this).Create();
            TextView txtMessage = (TextView)view.FindViewById(Resource.Id.tvMessage);
            TextView txtTitle = (TextView)view.FindViewById(Resource.Id.tvTitle);
            txtTitle.Text = Title;
            Button btnOk = (Button)view.FindViewById(Resource.Id.btnOk);
            Button btnCancel = (Button)view.FindViewById(Resource.Id.btnCancel);
            txtMessage.Text = message;
            // OK only closes the dialog. Nothing is reported back to the caller.
            btnOk.Click += (a, b) => alertDialog.Dismiss();
            //只有两个效果的对话框 把取消按钮隐藏
            btnCancel.Visibility = ViewStates.Gone;
            // The inflated view replaces the standard dialog content.
            alertDialog.SetView(view);
            // Showing happens on the UI thread, so callbacks from other threads can call this
            // method.
            this.RunOnUiThread(() =>
            {
                alertDialog.Show();
                // The window background is cleared after Show so the layout's own background
                // shows, with 40% dimming behind it.
                alertDialog.Window.SetBackgroundDrawable(null);
                alertDialog.Window.SetDimAmount(0.4f);
            });
        }

        /// <summary> 照片上传
        /// 
        /// </summary>
        /// <param name="sourceFile"></param>
        private void PicToString(string sourceFile)
        {
            // Resizes the cropped image and uploads it by FTP. On success the new name is added to
            // PhotoName and the remaining photo count drops by one.
            FileInfo f = new FileInfo(sourceFile);
            // The uploaded name is "Score_" plus the local time down to milliseconds plus the
            // source extension, for example "Score_20200501120000123.png".
            PicName = "Score_" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + Path.GetExtension(f.Name);
            // The resized copy is written next to the source file under the new name.
            string PicTarget = Path.GetDirectoryName(sourceFile) + "/" + PicName;
            // ZipTools limits the image to the configured maximum width and height.
            ZipTools.ResizeImage(sourceFile, PicTarget, CommonParameters.ImageMaxWidth, CommonParameters.ImageMaxHeight);
            f = new FileInfo(PicTarget);
            // The size limit is checked on the resized file. Oversized images are not uploaded and
            // do not count toward the limit.
            if (f.Length > CommonParameters.ImageSize)
            {
                // Bytes are shown as megabytes with one decimal: 2097152 shows "2.0".
                ShowAlert(string.Format("图片大小需要在{0}M以内！", (CommonParameters.ImageSize / 1048576d).ToString("0.0")), "提示"); return;
            }
            // The request targets the configured FTP server root, with PicName as the file name.
            FtpWebRequest reqFTP = (FtpWebRequest)WebRequest.Create("ftp://" + CommonParameters.ftpServerIP + "/" + PicName);
            // FTP credentials are fetched once with parameter "120" and cached in static Guide
            // fields for later uploads.
            if (Guide.FTP_User == null)
            {
                // On failure, the next line shows the error and no upload is attempted.
                DoWebService.GetFTP(DoWebService.CurrentUser, "120", out Guide.FTP_User, out Guide.FTP_Pass, out Error);
                if (Error != "没有错误!") { ShowAlert(Error, "提示"); return; }
            }
            // The cached user and password are used for every upload.
            reqFTP.Credentials = new NetworkCredential(Guide.FTP_User, Guide.FTP_Pass);
            // KeepAlive false closes the control connection after this upload. Binary mode keeps
            // the image bytes unchanged.
            reqFTP.KeepAlive = false;
            reqFTP.Method = WebRequestMethods.Ftp.UploadFile;
            reqFTP.UseBinary = true;
            reqFTP.ContentLength = f.Length;
            // The file is copied in 2048-byte chunks until Read returns 0.
            int buffLength = 2048;
            byte[] buff = new byte[buffLength];
            int contentLen;
            // The file is opened before the try block, so an error opening it is not caught here.
            FileStream fs = f.OpenRead();
            try
            {
                // GetRequestStream connects and starts the upload, so most network errors show up
                // here or during the writes.
                Stream strm = reqFTP.GetRequestStream();
                contentLen = fs.Read(buff, 0, buffLength);
                // Read returns 0 only at end of file. A short read just writes fewer bytes.
                while (contentLen != 0)
                {
                    strm.Write(buff, 0, contentLen);
                    contentLen = fs.Read(buff, 0, buffLength);
                }
                strm.Close();
                fs.Close();
                // The name is recorded only after the whole file has been written.
                PhotoName.Add(PicName);
                // The count is lowered before formatting, so after the first of three photos the
                // button reads "拍照(2)".
                btnPhoto_T.Text = string.Format(@"拍照({0})", --CurrentPhotoCount);
            }
            catch (Exception e)
            {
                // Errors are shown with the exception message. PhotoName and the count stay
                // unchanged.
                ShowAlert(e.Message, "上传出错");
            }
        }

        //拍照和相册事件
        public void OnClick(View v)
        {
            // Runs the camera flow for the photo button and the gallery flow for btnGallery.
            switch (v.Id)
            {
                // Refused when the class is already recorded or no photos remain.
                case Resource.Id.btnPhoto_T:
                    try
                    {
                        //禁止重复录入
                        if (IsRecord) { ShowAlert(string.Format("{0}班的记录已经录入！", DT_Classes.Rows[spClasses_T.SelectedItemPosition]["Name"].ToString(), Error), "提示"); return; }
                        // With CurrentPhotoCount at 0, 0 - 1 < 0 and the limit message is shown.
                        if (CurrentPhotoCount - 1 < 0) { ShowAlert(string.Format("最多拍照{0}张", PhontMax), "提示"); return; }
                        // CutImageByCamera only starts the camera. Cropping and upload follow in
                        // OnActivityResult.
                        CutImageByCamera();
                    }
                    catch (Exception e)
                    {
                        Toast.MakeText(this, "App Camera Error:" + e.InnerException, ToastLength.Short).Show();
                    }
                    break;
                // The gallery result comes back with PhotoGallery_RequestCode. This path has no
                // IsRecord or count check.
                case Resource.Id.btnGallery:
                    try
                    {
                        // Any exception is shown as a short toast.
                        CutImageByImgStore();
                    }
                    catch (Exception ex)
                    {
                        // The toast shows InnerException, which may be empty for an exception
                        // thrown directly.
                        Toast.MakeText(this, "App Select Photo Gallery Error:" + ex.InnerException, ToastLength.Short).Show();
                    }
                    break;
            }
        }

        /// <summary>
        /// Handles the three steps by request code: camera or gallery leads to crop, and a finished
        /// crop leads to upload. Cancelled or failed results are ignored.
        /// </summary>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result ResultStatus, Intent data)
        {
            // Only Result.Ok continues, so backing out of the camera, gallery or crop drops that
            // photo.
            if (ResultStatus == Result.Ok)
            {
                // A finished crop sets this activity's own result to finalFile's URI, then uploads
                // finalFile.
                if (requestCode == Display_RequestCode)
                {
                    // The result only matters if another activity started this one for a result.
                    Intent i = new Intent();
                    i.SetData(Android.Net.Uri.FromFile(finalFile));
                    this.SetResult(Result.Ok, i);
                    // ToString of a Java file gives its path, which PicToString opens with
                    // FileInfo.
                    PicToString(finalFile.ToString());
                }
                // After the camera, the full-size originalFile is sent to crop.
                if (requestCode == Camera_RequestCode)
                {
                    // Cropping writes finalFile, and the result returns with Display_RequestCode.
                    CropRawPhoto(Android.Net.Uri.FromFile(originalFile));//裁剪
                }
                if (requestCode == PhotoGallery_RequestCode)
                {
                    // Build.VERSION.SdkInt is compared as an int, so 19 means API level 19.
                    if ((int)Android.OS.Build.VERSION.SdkInt >= 19)
                    {
                        Android.Net.Uri newUri = Android.Net.Uri.Parse("file://" + GetPath(BaseContext, data.Data));
                        data.SetData(newUri);
                    }
                    // The possibly replaced data URI is sent to crop.
                    CropRawPhoto(data.Data);//裁剪
                }
            }
        }

        /// <summary>
        /// Starts the system camera and asks it to write the full image into originalFile.
        /// </summary>
        private void CutImageByCamera()
        {            
            // this is never null, so the check below always passes.
            var fragmentActivity = this;
            if (fragmentActivity == null) { return; }
            // ACTION_IMAGE_CAPTURE with EXTRA_OUTPUT makes the camera save the full picture
            // instead of returning a thumbnail.
            var tackPhotoIntent = new Intent(MediaStore.ActionImageCapture);
            if ((int)Android.OS.Build.VERSION.SdkInt >= 24)
            {
                Java.IO.File DJavaFile = new Java.IO.File(originalFile.AbsolutePath);
                // The authority must match a provider declared in the manifest, or GetUriForFile
                // throws, which OnClick catches.
                Android.Net.Uri uri = FileProvider.GetUriForFile(fragmentActivity, "taldefen.PELDETRA.fileProvider", DJavaFile);
                tackPhotoIntent.AddFlags(ActivityFlags.GrantReadUriPermission);
                tackPhotoIntent.AddFlags(ActivityFlags.GrantWriteUriPermission);
                tackPhotoIntent.PutExtra(MediaStore.ExtraOutput, uri);
            }
            else
            {
                // Before API 24 the plain file URI of originalFile is passed.
                tackPhotoIntent.PutExtra(MediaStore.ExtraOutput, Android.Net.Uri.FromFile(originalFile));//指定存储路径，这样就可以保存原图了
            }
            // The quality extra is also set for the image capture.
            tackPhotoIntent.PutExtra("android.intent.extra.videoQuality", 1);//图像质量0 到1 的级别，1为最佳质量
            // The result arrives in OnActivityResult with Camera_RequestCode.
            StartActivityForResult(tackPhotoIntent, Camera_RequestCode);
        }

        /// <summary>
        /// Opens a content picker for images. The picked URI comes back in the result data and is
        /// cropped.
        /// </summary>
        private void CutImageByImgStore()
        {
            var fragmentActivity = this;
            if (fragmentActivity == null) { return; }
            var imageIntent = new Intent(Intent.ActionGetContent, null);
            imageIntent.SetType("image/*");

            // The same output extras as the camera flow are added. OnActivityResult uses
            // data.Data, not originalFile, for gallery results.
            if ((int)Android.OS.Build.VERSION.SdkInt >= 24)
            {
                Java.IO.File DJavaFile = new Java.IO.File(originalFile.AbsolutePath);
                // The same FileProvider authority as in CutImageByCamera is used.
                Android.Net.Uri uri = FileProvider.GetUriForFile(fragmentActivity, "taldefen.PELDETRA.fileProvider", DJavaFile);
                imageIntent.AddFlags(ActivityFlags.GrantReadUriPermission);
                imageIntent.AddFlags(ActivityFlags.GrantWriteUriPermission);
                imageIntent.PutExtra(MediaStore.ExtraOutput, uri);
            }
            else
            {
                imageIntent.PutExtra(MediaStore.ExtraOutput, Android.Net.Uri.FromFile(originalFile));
            }
            imageIntent.PutExtra("android.intent.extra.videoQuality", 1);//图像质量0 到1 的级别，1为最佳质量
            // The result arrives in OnActivityResult with PhotoGallery_RequestCode.
            StartActivityForResult(imageIntent, PhotoGallery_RequestCode);
        }

        /// <summary>
        /// Sends a crop request for the image to the system crop action, asking for output into
        /// finalFile. The result returns with Display_RequestCode.
        /// </summary>
        public void CropRawPhoto(Android.Net.Uri uri)
        {
            // Without mounted external storage, finalFile in the Pictures folder cannot be
            // written, so nothing is cropped.
            if (!HasSdcard)
            {
                Toast.MakeText(this, "无法存储截取后的图片", ToastLength.Short).Show();
                return;
            }
            var fragmentActivity = this;
            if (fragmentActivity == null) { return; }
            // This action string targets the crop activity by name.
            var intent = new Intent("com.android.camera.action.CROP");
            intent.PutExtra("crop", "true");
            // The requested output size, 500 by 500, is passed as strings.
            intent.PutExtra("outputX", "500");
            intent.PutExtra("outputY", "500");
            if ((int)Android.OS.Build.VERSION.SdkInt >= 24)
            {
                intent.AddFlags(ActivityFlags.GrantReadUriPermission);
                intent.AddFlags(ActivityFlags.GrantWriteUriPermission);
                Java.IO.File DJavaFile = new Java.IO.File(uri.Path);
                Android.Net.Uri uritemp = FileProvider.GetUriForFile(fragmentActivity, "taldefen.PELDETRA.fileProvider", DJavaFile);
                intent.SetDataAndType(uritemp, "image/*");
                // The destination is still a plain file URI of finalFile.
                intent.PutExtra(MediaStore.ExtraOutput, Android.Net.Uri.FromFile(finalFile));//图片目的地
            }
            else
            {
                // Before API 24 the given URI is passed directly.
                intent.SetDataAndType(uri, "image/*");
                intent.PutExtra(MediaStore.ExtraOutput, Android.Net.Uri.FromFile(finalFile));//图片目的地
            }
            intent.PutExtra("android.intent.extra.videoQuality", 1);
            // The crop result comes back to OnActivityResult, which uploads finalFile.
            StartActivityForResult(intent, Display_RequestCode);
        }

        /// <summary>
        /// True only when external storage reports MediaMounted. Read-only or removed storage
        /// returns false.
        /// </summary>
        public static bool HasSdcard
        {
            get
            {
                // ExternalStorageState is a string and is compared by value with MediaMounted.
                if (Android.OS.Environment.ExternalStorageState.Equals(Android.OS.Environment.MediaMounted))
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Only the base method runs; no fields are released here.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        /// <summary>
        /// Turns a picked content URI into a file path, depending on the provider. Returns null
        /// when no path can be worked out.
        /// </summary>
        public static string GetPath(Context context, Android.Net.Uri uri)
        {
            // Document URIs only exist on API 19 and later, so earlier devices go straight to the
            // scheme checks.
            if ((int)Android.OS.Build.VERSION.SdkInt >= 19 && Android.Provider.DocumentsContract.IsDocumentUri(context, uri))
            {
                // Document IDs look like "primary:DCIM/a.jpg", which becomes
                // ExternalStorageDirectory + "/DCIM/a.jpg". A non-primary volume falls through and
                // returns null.
                if (isExternalStorageDocument(uri))
                {
                    // split[1] is read only in the primary branch.
                    string[] split = Android.Provider.DocumentsContract.GetDocumentId(uri).Split(':');
                    string docId = split[0];
                    // The volume name is compared in lower case.
                    if ("primary".Equals(docId.ToLower()))
                    {
                        // The path is built by string concatenation of the storage root and the
                        // relative part.
                        return Android.OS.Environment.ExternalStorageDirectory + "/" + split[1];
                    }
                }
                else if (isDownloadsDocument(uri))
                {
                    // A downloads document ID must parse as a long. A non-numeric ID returns null.
                    string id = Android.Provider.DocumentsContract.GetDocumentId(uri);
                    long numericId;
                    // TryParse avoids an exception for IDs that are not numbers.
                    if (!long.TryParse(id, out numericId))
                    {
                        return null;
                    }
                    // The ID is appended to the public downloads URI, then the _data column is
                    // looked up.
                    Android.Net.Uri contentUri = ContentUris.WithAppendedId(Android.Net.Uri.Parse("content://downloads/public_downloads"), numericId);
                    return getDataColumn(context, contentUri, null, null);
                }
                else if (isMediaDocument(uri))
                {
                    // Media IDs look like "image:1234". The type selects the MediaStore table, and
                    // 1234 becomes the _id in the query.
                    string[] split = Android.Provider.DocumentsContract.GetDocumentId(uri).Split(':');
                    string type = split[0];

                    Android.Net.Uri contentUri = null;
                    // Types other than image, video or audio leave contentUri null.
                    if ("image".Equals(type))
                    {
                        contentUri = Android.Provider.MediaStore.Images.Media.ExternalContentUri;
                    }
                    else if ("video".Equals(type))
                    {
                        contentUri = Android.Provider.MediaStore.Video.Media.ExternalContentUri;
                    }
                    else if ("audio".Equals(type))
                    {
                        contentUri = Android.Provider.MediaStore.Audio.Media.ExternalContentUri;
                    }

                    // The _id is passed as a selection argument rather than put into the selection
                    // text.
                    string selection = "_id=?";
                    string[] selectionArgs = new string[] { split[1] };

                    // Returns the _data column of the matching media row, or null.
                    return getDataColumn(context, contentUri, selection, selectionArgs);
                }
            }
            else if ("content".Equals(uri.Scheme.ToLower()))
            {
                // For this authority the last path segment is returned as is. Other content URIs
                // are queried for _data.
                if (isGooglePhotosUri(uri))
                    return uri.LastPathSegment;
                // A general content URI is resolved through its _data column.
                return getDataColumn(context, uri, null, null);
            }
            else if ("file".Equals(uri.Scheme.ToLower()))
            {
                // A file URI already holds the path.
                return uri.Path;
            }
            // Any other scheme, or a document URI not handled above, returns null.
            return null;
        }

        /// <summary>
        /// Queries only the _data column and returns the first row's value. Returns null when the
        /// cursor is null or empty.
        /// </summary>
        public static string getDataColumn(Context context, Android.Net.Uri uri, string selection, string[] selectionArgs)
        {
            Android.Database.ICursor cursor = null;
            // _data is the MediaStore column that holds a file path.
            string columns = "_data";
            string[] projection = { columns };
            try
            {
                // A null sort order leaves the row order to the provider. Only the first row is
                // read.
                cursor = context.ContentResolver.Query(uri, projection, selection, selectionArgs, null);
                // MoveToFirst returns false for an empty result, which leads to the null return
                // below.
                if (cursor != null && cursor.MoveToFirst())
                {
                    int index = cursor.GetColumnIndexOrThrow(columns);
                    return cursor.GetString(index);
                }
            }
            finally
            {
                // The cursor is closed in every case, including after the early return inside try.
                if (cursor != null)
                    cursor.Close();
            }
            return null;
        }

        /// <summary>
        /// True when the URI's authority is the external storage documents provider.
        /// </summary>
        public static bool isExternalStorageDocument(Android.Net.Uri uri)
        {
            return "com.android.externalstorage.documents".Equals(uri.Authority);
        }

        /// <summary>
        /// True when the URI's authority is the downloads documents provider.
        /// </summary>
        public static bool isDownloadsDocument(Android.Net.Uri uri)
        {
            return "com.android.providers.downloads.documents".Equals(uri.Authority);
        }

        /// <summary>
        /// True when the URI's authority is the media documents provider.
        /// </summary>
        public static bool isMediaDocument(Android.Net.Uri uri)
        {
            return "com.android.providers.media.documents".Equals(uri.Authority);
        }

        /// <summary>
        /// True when the URI's authority is the photos content provider named here. GetPath then
        /// returns its last path segment.
        /// </summary>
        public static bool isGooglePhotosUri(Android.Net.Uri uri)
        {
            return "com.google.android.apps.photos.content".Equals(uri.Authority);
        }

        /// <summary>
        /// Tap guard shared by every caller. The static timestamp means a save tap and an item tap
        /// also block each other.
        /// </summary>
        public class Utils
        {
            /// <summary>
            /// Unix time in milliseconds of the last tap that was allowed. It starts at 0, so the
            /// first call is always allowed.
            /// </summary>
            private static long lastClickTime;
            public static bool isFastDoubleClick()
            {
                // Current UTC time in milliseconds since 1970-01-01.
                long l = (long)((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0, System.DateTimeKind.Utc))).TotalMilliseconds;
                // Taps at 1000, 1300 and 1600 ms: 1000 is allowed, 1300 is blocked (300 ms), and
                // 1600 is allowed (600 ms after 1000).
                if ((l - lastClickTime) < 500)
                {
                    return true;
                }
                // Only allowed taps update the timestamp, so a run of quick taps keeps being
                // measured from the last allowed one.
                lastClickTime = l;
                return false;

            }
        }
    }
}
