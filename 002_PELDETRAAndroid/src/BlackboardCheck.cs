/*
 * Runs a portrait screen where one assigned user enters blackboard scores for a class, and any
 * user can view class rankings and per-item details for recent check dates. OnCreate loads grades
 * and the three newest check dates through DoWebService, builds up to three tabs and wires
 * spinners whose selection handlers chain: the grade picks the class list, the class picks either
 * an existing score row or the blank scoring items, and the grade or date choice rebuilds the
 * ranking. Entered scores and uploaded photo names collect in shared fields (DT_Record, Records,
 * PhotoName) until BtnSave_T_Click turns them into one INSERT. Photos go from camera or gallery to
 * a crop screen, then are resized and uploaded by FTP, each step linked to the next through
 * StartActivityForResult request codes that OnActivityResult routes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Net;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Views;
using Android.Widget;
using DSoft.Datatypes.Grid;
using Environment = Android.OS.Environment;
using Fragment = Android.Support.V4.App.Fragment;
using File = Java.IO.File;
using Path = System.IO.Path;
using Java.IO;
using Android.Net;
using Android.Text;

namespace APP_WebServers
{
    /// <summary>
    /// Activity that also serves as the click listener for the photo button, so OnClick switches on
    /// the clicked view's id.
    /// </summary>
    [Activity(Label = "黑板报评分", Theme = "@style/AppTheme.NoActionBar")]
    public class BlackboardCheck : Activity, View.IOnClickListener
    {
        /// <summary>
        /// These request codes only need to differ from each other; OnActivityResult uses them to
        /// tell crop results, camera captures and gallery picks apart.
        /// </summary>
        private const int Display_RequestCode = 161;
        private const int Camera_RequestCode = 162;
        private const int PhotoGallery_RequestCode = 163;
        /// <summary>
        /// SQL statements gathered here are joined with ";" into one batch for GetSqlDataSet; every
        /// user clears the list before adding.
        /// </summary>
        private List<String> L = new List<string>();
        /// <summary>
        /// Table behind the detail tab; its four columns are added once in OnCreate and its rows
        /// are rebuilt on each ranking click.
        /// </summary>
        private DataTable DT = new DataTable();
        /// <summary>
        /// finalFile receives the cropped image and originalFile the raw camera shot; both are
        /// created once in OnCreate and reused for every photo.
        /// </summary>
        private File finalFile;
        private File originalFile;
        /// <summary>
        /// Shared backing list for the spinner adapters; it is cleared and refilled before each new
        /// ArrayAdapter is built over it.
        /// </summary>
        private ArrayList AL = new ArrayList();
        /// <summary>
        /// Out-parameter for every DoWebService call; success is reported as the literal "没有错误!",
        /// which several callers compare against instead of checking for null.
        /// </summary>
        private string Error;
        private string strsql;
        private string str;
        private List<string> Records = new List<string>();
        /// <summary>
        /// Photos still allowed for the current record: reset to PhontMax for an unscored class,
        /// set to 0 for a scored one, decremented after each upload; OnClick refuses a new photo at
        /// 0.
        /// </summary>
        private int CurrentPhotoCount = 3;
        private int PhontMax = 3;
        /// <summary>
        /// Names of photos uploaded for the record being entered; BtnSave_T_Click writes them into
        /// Photo1, Photo2 and so on, in upload order.
        /// </summary>
        private ArrayList PhotoName = new ArrayList();
        /// <summary>
        /// Photo names of the class picked in the ranking list, handed to LookPhoto.
        /// </summary>
        private List<string> PotoList = new List<string>();
        private string PicName;
        private DataSet DS;
        /// <summary>
        /// Holds the row that ties the current user to today's check; BtnSave_T_Click reads
        /// HealthExaminationPerson_ID from its first row.
        /// </summary>
        private DataTable DT_ClassroomHealthCheck;
        private DataTable DT_Grade;
        private DataTable DT_Classes;
        /// <summary>
        /// Either the single saved score row of the selected class or the list of scoring items
        /// (Name, Value as full mark, Value1 as entered score), depending on what
        /// spClasses_T_SelectedIndexChanged found.
        /// </summary>
        private DataTable DT_Record;
        private DataTable DT_Ranking;
        private DataTable DT_Detail;
        private DataTable DT_Check_Date;
        private DataRow DR;
        private Spinner spGrade_T;
        private Spinner spGrade_Ranking_T;
        private Spinner spClasses_T;
        private Spinner spCheck_Date_T;
        private ArrayAdapter AA;
        private Button btnSave_T;
        private Button btnPhoto_T;
        private ListView _lvRecord;
        private ListView _lvRanking;
        private ListView _lvDetail;
        private View HeaderView;
        private View FooterView1;
        private View FooterView2;
        private View FooterView3;
        private ArrayAdapter<String> _adapter;
        /// <summary>
        /// True once the selected class has a score row for today; it blocks saving, taking photos
        /// and editing items.
        /// </summary>
        private bool IsRecord = false;
        private Button btnLookPhoto_T;
        private Android.Views.InputMethods.InputMethodManager imm;
        private TextView tvLabel;
        private TabHost tabHost_Select;
        private TabWidget tabs;
        private EditText ET;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            RequestedOrientation = Android.Content.PM.ScreenOrientation.Portrait;

            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.BlackboardCheck);

            tvLabel = FindViewById<TextView>(Resource.Id.tvLabelTitle);
            tvLabel.Text = "黑板报评分";

            //获取年级的参数：每次都去获取，其他程序更改而需要调整
            DT_Grade = DoWebService.GetSystemParameters(DoWebService.CurrentUser, "37",null, out Error);
            // Any message other than the success literal ends OnCreate here, before any spinner,
            // button or tab is wired, so the screen stays inert.
            if (Error != "没有错误!")
            {
                ShowAlert(string.Format("{0}", Error), "提示");
                return;
            }
            // With no grade rows OnCreate also returns early, leaving every control unwired.
            if (DT_Grade.Rows.Count == 0)
            {
                return;
            }
            else
            {
                AL.Clear();
                for (int i = 0; i < DT_Grade.Rows.Count; i++)
                {
                    AL.Add(DT_Grade.Rows[i]["Name"].ToString());
                }
                // One adapter instance backs both grade spinners, so in each of them a position
                // indexes the same DT_Grade row.
                AA = new ArrayAdapter(this, Resource.Layout.support_simple_spinner_dropdown_item, AL);
                AA.SetDropDownViewResource(Resource.Layout.support_simple_spinner_dropdown_item1);
               
                spGrade_T = FindViewById<Spinner>(Resource.Id.sp_Grade_T);
                // The handler is attached before the adapter is assigned, so the spinner's initial
                // selection also loads the class list.
                spGrade_T.ItemSelected += new EventHandler<AdapterView.ItemSelectedEventArgs>(spGrade_T_SelectedIndexChanged);
                spGrade_T.Adapter = AA;

                spGrade_Ranking_T = FindViewById<Spinner>(Resource.Id.sp_Grade_Ranking_T);
                spGrade_Ranking_T.ItemSelected += new EventHandler<AdapterView.ItemSelectedEventArgs>(spGrade_Ranking_T_SelectedIndexChanged);
                spGrade_Ranking_T.Adapter = AA;

                //老师查看时有显示的日期
                L.Clear();
                // Takes the three newest finished checks (State = 3) of the user's department and
                // dataset, newest first; positions in the date spinner index DT_Check_Date in that
                // order.
                strsql = string.Format(@"SELECT   TOP 3 ID, Title, CheckTime, cDepCode, DataSetID, State
                                    FROM      HealthExaminationMain
                                    WHERE   (cDepCode = '{0}') AND (DataSetID = '{1}') AND (State = 3)
                                    ORDER BY CheckTime desc", EscapeSql(DoWebService.CurrentUser.cDepCode), EscapeSql(DoWebService.CurrentUser.DataSetID));
                L.Add(strsql);
                DS = DoWebService.GetSqlDataSet(DoWebService.CurrentUser, string.Join(";", L.ToArray()), out Error);
                // The grade handlers are detached because BindClassRanking reads DT_Check_Date,
                // which stays unset when this query fails.
                if (DS == null)
                {
                    spGrade_T.ItemSelected -= spGrade_T_SelectedIndexChanged;
                    spGrade_Ranking_T.ItemSelected -= spGrade_Ranking_T_SelectedIndexChanged;
                    ShowAlert(Error, "提示");
                    return;
                }
                DT_Check_Date = DS.Tables[0];

                AL.Clear();
                for (int i = 0; i < DT_Check_Date.Rows.Count; i++)
                {
                    // Each CheckTime is parsed and shown only as its yyyy-MM-dd part; the same
                    // format is rebuilt from the table when querying by date.
                    AL.Add(Convert.ToDateTime(DT_Check_Date.Rows[i]["CheckTime"].ToString()).ToString("yyyy-MM-dd"));
                }
                AA = new ArrayAdapter(this, Resource.Layout.support_simple_spinner_dropdown_item, AL);
                AA.SetDropDownViewResource(Resource.Layout.support_simple_spinner_dropdown_item1);

                spCheck_Date_T = FindViewById<Spinner>(Resource.Id.sp_Check_Date_T);
                spCheck_Date_T.ItemSelected += new EventHandler<AdapterView.ItemSelectedEventArgs>(spCheck_Date_T_SelectedIndexChanged);
                spCheck_Date_T.Adapter = AA;               

                // This spinner gets no adapter here; spGrade_T_SelectedIndexChanged supplies one
                // each time a grade is chosen.
                spClasses_T = FindViewById<Spinner>(Resource.Id.sp_Classes_T);
                spClasses_T.ItemSelected += new EventHandler<AdapterView.ItemSelectedEventArgs>(spClasses_T_SelectedIndexChanged);

                btnSave_T = FindViewById<Button>(Resource.Id.btnSave_T);
                btnSave_T.Click += BtnSave_T_Click;

                btnLookPhoto_T = FindViewById<Button>(Resource.Id.btnLookPhoto_T);
                btnLookPhoto_T.Click += BtnLookPhoto_T_Click;

                tabHost_Select = FindViewById<TabHost>(Resource.Id.tabHost_Select);
                tabHost_Select.Setup();

                LinearLayout ll_Record = FindViewById<LinearLayout>(Resource.Id.ll_Record);
                LinearLayout ll_Ranking = FindViewById<LinearLayout>(Resource.Id.ll_Ranking);
                LinearLayout ll_Detail = FindViewById<LinearLayout>(Resource.Id.ll_Detail);
              
                // The scoring tab appears only when the user is today's listed scorer and
                // IsLockGrade can read its setting; when the user is not a scorer the record panel
                // is hidden instead.
                if (CheckHealthExaminationPerson())
                {
                    TabHost.TabSpec spec_Record = tabHost_Select.NewTabSpec("llRecord");  // Create a new TabSpec using tab host
                    spec_Record.SetIndicator("黑板报评分");
                    spec_Record.SetContent(Resource.Id.ll_Record);

                    // Besides its result, IsLockGrade may select and disable spGrade_T, fixing the
                    // scorer to their own grade.
                    if (IsLockGrade() != -1)
                    {
                        // Only -1 matters here; both 0 and 1 add the tab.
                        tabHost_Select.AddTab(spec_Record);
                    }
                    else
                    {
                        ShowAlert(string.Format("{0}的黑板报评分是否配置为跨年级？", DoWebService.CurrentUser.cDepName), "提示");
                    }
                }
                else
                {
                    ll_Record.Visibility = ViewStates.Invisible;
                }

                TabHost.TabSpec spec_Ranking = tabHost_Select.NewTabSpec("llRanking");  // Create a new TabSpec using tab host
                spec_Ranking.SetIndicator("班级排名");
                spec_Ranking.SetContent(Resource.Id.ll_Ranking);
                tabHost_Select.AddTab(spec_Ranking);

                TabHost.TabSpec spec_Detail = tabHost_Select.NewTabSpec("llDetail");  // Create a new TabSpec using tab host
                spec_Detail.SetIndicator("黑板报明细");
                spec_Detail.SetContent(Resource.Id.ll_Detail);
                tabHost_Select.AddTab(spec_Detail);

                tabs = tabHost_Select.TabWidget;
                // Every tab indicator is set to a height of 120 pixels and a title size of 15 dip.
                for (int j = 0; j < tabs.ChildCount; j++)
                {
                    tabs.GetChildAt(j).LayoutParameters.Height = 120;

                    TextView tv = tabs.GetChildAt(j).FindViewById<TextView>(Android.Resource.Id.Title);
                    tv.SetTextSize(Android.Util.ComplexUnitType.Dip, 15);
                }

                //记录
                _lvRecord = FindViewById<ListView>(Resource.Id.lvRecord);
                // Each list gets a header row from ListView_Check_2 and a footer; the header takes
                // position 0 and the footer the position after the last data row, which the click
                // handlers skip by subtracting one.
                HeaderView = LayoutInflater.Inflate(Resource.Layout.ListView_Check_2, null);
                _lvRecord.AddHeaderView(HeaderView);
                HeaderView.FindViewById<TextView>(Resource.Id.tvCheck02_01).Text = " 序号                     评分项                             得分";

                FooterView1 = LayoutInflater.Inflate(Resource.Layout.ListView_Footer, null);
                _lvRecord.AddFooterView(FooterView1);

                //排名
                _lvRanking = FindViewById<ListView>(Resource.Id.lvRanking);
                // Only the ranking list is clickable from the start; the record list's click
                // handler is attached per class in spClasses_T_SelectedIndexChanged.
                _lvRanking.ItemClick += _lvRanking_ItemClick;
                HeaderView = LayoutInflater.Inflate(Resource.Layout.ListView_Check_2, null);
                _lvRanking.AddHeaderView(HeaderView);
                HeaderView.FindViewById<TextView>(Resource.Id.tvCheck02_01).Text = "           序号       班级                       总分       名次";

                FooterView2 = LayoutInflater.Inflate(Resource.Layout.ListView_Footer, null);
                _lvRanking.AddFooterView(FooterView2);


                //明细
                _lvDetail = FindViewById<ListView>(Resource.Id.lvDetail);
                HeaderView = LayoutInflater.Inflate(Resource.Layout.ListView_Check_2, null);
                _lvDetail.AddHeaderView(HeaderView);
                HeaderView.FindViewById<TextView>(Resource.Id.tvCheck02_01).Text = " 序号                     评分项                         满分        得分";

                FooterView3 = LayoutInflater.Inflate(Resource.Layout.ListView_Footer, null);
                _lvDetail.AddFooterView(FooterView3);

                //现实的内容
                DT.Columns.Add(string.Format("序号"));
                DT.Columns.Add(string.Format("评分项"));
                DT.Columns.Add(string.Format("满分"));
                DT.Columns.Add(string.Format("得分"));

                // Both files sit in the public Pictures folder, named from the current thread's
                // CPU time in milliseconds.
                originalFile = new File(Environment.GetExternalStoragePublicDirectory(Environment.DirectoryPictures),
                "zcb_pic_" + Android.OS.SystemClock.CurrentThreadTimeMillis() + ".png");

                finalFile = new File(Environment.GetExternalStoragePublicDirectory(Environment.DirectoryPictures),
                    "zcb_pic_" + Android.OS.SystemClock.CurrentThreadTimeMillis() + ".png");

                btnPhoto_T = FindViewById<Button>(Resource.Id.btnPhoto_T);
                btnPhoto_T.SetOnClickListener(this);

                //设置模态Dialog的宽度，应用到界面中
                IWindowManager m = WindowManager;
                WindowManagerLayoutParams p = Window.Attributes;
                Android.Util.DisplayMetrics metrics = new Android.Util.DisplayMetrics();
                m.DefaultDisplay.GetMetrics(metrics);
                p.Width = metrics.WidthPixels;
                Window.Attributes = p;
            }
        }

        /// <summary>
        /// Opens LookPhoto with the photo names of the class last picked in the ranking list.
        /// </summary>
        private void BtnLookPhoto_T_Click(object sender, EventArgs e)
        {
            Guide.LookPhoto_Exit = false;
            Intent intent = new Intent();
            //指定intent要启动的类
            intent.SetClass(this, typeof(LookPhoto));
            //启动一个新的Activity
            string Values = "";
            // Names are joined with ", " including a trailing separator; for example "a.png" and
            // "b.png" give "a.png, b.png, ".
            for (int i = 0; i < PotoList.Count; i++)
            {
                Values += PotoList[i].ToString() + ", ";
            }
            // With no photo names nothing is started.
            if (PotoList.Count > 0)
            {
                intent.PutExtra("Values", Values);
                this.StartActivity(intent);
            }
        }

        //年级是否可以跨年级
        private int IsLockGrade()
        {
            DataTable dt = DoWebService.GetSystemParameters(DoWebService.CurrentUser, "68", DoWebService.CurrentUser.cDepCode, out Error);
            if (Error != "没有错误!")
            {
                ShowAlert(string.Format("{0}", Error), "提示");
                return -1;
            }
            if (dt.Rows.Count == 0)
            {
                return -1;
            }
            else
            {
                // Value "0" selects the grade row whose Value equals the user's Grade_ID and
                // disables the spinner; if no row matches, the selection is left as it was but 0
                // is still returned.
                if (dt.Rows[0]["Value"].ToString() == "0")
                {
                    for (int i = 0; i < DT_Grade.Rows.Count; i++)
                    {
                        if (DT_Grade.Rows[i]["Value"].ToString() == DoWebService.CurrentUser.Grade_ID)
                        {                            
                            spGrade_T.SetSelection(i);
                            spGrade_T.Enabled = false;
                            break;
                        }
                    }
                    return 0;
                }
                else return 1;
            }
        }

        //检查用户是否录入了，0未录入，1已录入
        private bool CheckHealthExaminationPerson()
        {
            L.Clear();
            // CONVERT style 102 reads the date as yyyy.mm.dd, which matches the yyyy-MM-dd text
            // filled in below.
            strsql = string.Format(@"SELECT   HealthExaminationMain.ID, HealthExaminationMain.Title, HealthExaminationMain.CheckTime, 
                                                        HealthExaminationMain.DataSetID, HealthExaminationMain.State, 
                                                        HealthExaminationPerson.ID AS HealthExaminationPerson_ID, HealthExaminationPerson.Person_isid, 
                                                        tb_Person.StudentID
                                        FROM      HealthExaminationMain INNER JOIN
                                                        HealthExaminationPerson ON 
                                                        HealthExaminationMain.ID = HealthExaminationPerson.HealthExaminationMain_ID INNER JOIN
                                                        tb_Person ON HealthExaminationPerson.Person_isid = tb_Person.isid
                                        WHERE   (HealthExaminationMain.CheckTime = CONVERT(DATETIME, '{0} 00:00:00', 102)) AND 
                                                        (HealthExaminationMain.DataSetID = '{1}') AND (HealthExaminationMain.State = 3) AND (tb_Person.StudentID = N'{2}')"
                                    , DateTime.Now.ToString("yyyy-MM-dd")
                                    , EscapeSql(DoWebService.CurrentUser.DataSetID)
                                    , EscapeSql(DoWebService.CurrentUser.Account));
            L.Add(strsql);
            DS = DoWebService.GetSqlDataSet(DoWebService.CurrentUser, string.Join(";", L.ToArray()), out Error);
            if (DS == null)
            {
                ShowAlert(Error, "提示");
                return false;
            }
            // Kept in a field because BtnSave_T_Click later needs HealthExaminationPerson_ID from
            // its first row.
            DT_ClassroomHealthCheck = DS.Tables[0];
            if (DT_ClassroomHealthCheck.Rows.Count == 1)
            {
                return true;
            }
            else return false;
        }

        /// <summary>
        /// Saves one class's scores as a single row: each item becomes a C{n} column holding
        /// "Name#FullMark#Score", Results holds the total and C_Number the item count.
        /// </summary>
        private void BtnSave_T_Click(object sender, EventArgs e)
        {
            // Taps within 500 ms of the last accepted one are ignored.
            if (Utils.isFastDoubleClick()) return;
            // A class already scored today is never inserted twice from this screen.
            if (IsRecord)
            {
                ShowAlert(string.Format("{0}班的记录已经录入！"
                    , DT_Classes.Rows[spClasses_T.SelectedItemPosition]["Name"].ToString()
                    , Error), "提示");
                return;
            }
        
            // DT_Record is unset until a class has been selected.
            if (DT_Record == null)
            {
                return;
            }
            // Every item must have a score; one empty Value1 stops the save.
            for (int i = 0; i < DT_Record.Rows.Count; i++)
            {
                if (string.IsNullOrEmpty(DT_Record.Rows[i]["Value1"].ToString()))
                {
                    ShowAlert(string.Format("{0}班的记录没有录入完整！请检查。"
                        , DT_Classes.Rows[spClasses_T.SelectedItemPosition]["Name"].ToString()
                        , Error), "提示");
                    return;
                }
            }
            string strField = ""; string strValue = "";
            double All = 0.00;
            // For three items the fields become "C1, C2, C3, " and the values
            // "'Name#Value#Value1', " three times; scores 8, 9.5 and 7 give All = 24.5.
            for (int i = 0; i < DT_Record.Rows.Count; i++)
            {
                strField += string.Format("C{0}, ", i + 1);
                strValue += string.Format("'{0}', "
                    , EscapeSql(DT_Record.Rows[i]["Name"].ToString()
                    + "#" + DT_Record.Rows[i]["Value"].ToString()
                    + "#" + DT_Record.Rows[i]["Value1"].ToString()));
                All += Convert.ToDouble(DT_Record.Rows[i]["Value1"].ToString());
            }
            // Each uploaded photo adds a Photo{n} column, so two uploads give "Photo1, Photo2, ".
            for (int i = 0; i < PhotoName.Count; i++)
            {
                strField += string.Format("Photo{0}, ", i + 1);
                strValue += string.Format("'{0}', "
                    , PhotoName[i]);
            }

            L.Clear();
            //记录存储
            strsql = string.Format(@"INSERT INTO HealthExaminationScores
                                       (HealthExaminationPerson_ID, Classes_ID, Results, C_Number, {0})
                                     VALUES  
                                        ({1}, {2}, {3}, {4}, {5})"
                                    , strField.Substring(0, strField.Length - 2)
                                    , DT_ClassroomHealthCheck.Rows[0]["HealthExaminationPerson_ID"].ToString()
                                    , DT_Classes.Rows[spClasses_T.SelectedItemPosition]["ID"].ToString()
                                    , All
                                    , DT_Record.Rows.Count
                                    , strValue.Substring(0, strValue.Length - 2));
            L.Add(strsql);

            // A return of -1 means failure and leaves IsRecord false, so the user can try again.
            if (DoWebService.ExecSqlCommandExt(DoWebService.CurrentUser, L.ToArray(), out Error) == -1)
            {         
                ShowAlert(string.Format("{0}班评分记载失败！: {1}"
                    , DT_Classes.Rows[spClasses_T.SelectedItemPosition]["Name"].ToString()
                    , Error), "提示");
                return;
            }
            else
            {
                // After a successful insert the record list is detached from its click handler so
                // the saved scores can no longer be edited.
                IsRecord = true;
                _lvRecord.ItemClick -= _lvRecord_ItemClick;
                Toast.MakeText(this, string.Format("{0}班黑板报评分成功记载！"
                    , DT_Classes.Rows[spClasses_T.SelectedItemPosition]["Name"].ToString()), ToastLength.Long).Show();
            }                          
        }

        /// <summary>
        /// Opens a dialog to enter one item's score, checks it against the item's full mark and
        /// refreshes both DT_Record and the displayed row.
        /// </summary>
        private void _lvRecord_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            if (Utils.isFastDoubleClick()) return;
            // Position 0 is the header and position Rows.Count + 1 the footer; with 5 items,
            // positions 1 to 5 map to rows 0 to 4 and position 6 is skipped.
            if (e.Position == 0 || DT_Record.Rows.Count == e.Position - 1) return;
            AlertDialog.Builder alert = new AlertDialog.Builder(this);

            // The title reads as the item name followed by its full mark in brackets.
            alert.SetTitle(DT_Record.Rows[e.Position - 1]["Name"].ToString() + string.Format("({0})", DT_Record.Rows[e.Position - 1]["Value"].ToString()));

            // 创建EditText对象
            ET = new EditText(this);
            // Offers a numeric keyboard that also allows a decimal point.
            ET.InputType = Android.Text.InputTypes.ClassNumber | Android.Text.InputTypes.NumberFlagDecimal;
            alert.SetView(ET);

            // 设置标题图片
            alert.SetIcon(Resource.Drawable.XST64_2);

            // 构造“确定”按钮
            alert.SetPositiveButton("确定", (senderAlert, args) =>
            {
                // An empty value is rejected before parsing.
                if (string.IsNullOrEmpty(ET.Text))
                {
                    ShowAlert(string.Format("值不能为空！"), "提示");
                    return;
                }

                try
                {
                    // Parsing only to test the text; the value is parsed again below.
                    Convert.ToDouble(ET.Text);
                }
                catch
                {
                    hidekeyboard(ET);
                    ShowAlert(string.Format("输入的值必须是实型数！"), "提示");
                    return;
                }

                // The value must lie between 0 and the item's full mark inclusive; with a full
                // mark of 10, "10" passes and "10.5" or "-1" are rejected.
                if (!(Convert.ToDouble(ET.Text) >= 0
                    && Convert.ToDouble(ET.Text) <= Convert.ToDouble(DT_Record.Rows[e.Position - 1]["Value"].ToString())))
                {
                    hidekeyboard(ET);
                    ShowAlert(string.Format("输入的值只能在0-{0}之间！"
                        , DT_Record.Rows[e.Position - 1]["Value"].ToString()), "提示");
                    return;
                }

                // The text is stored as typed; BtnSave_T_Click converts it to double when
                // totalling.
                DT_Record.Rows[e.Position - 1]["Value1"] = ET.Text;

                // Rebuilds the displayed row in the same layout as
                // spClasses_T_SelectedIndexChanged, passing widths 2, 23 and 4 to the padding
                // helpers.
                Records[e.Position - 1] = string.Format("{0} {1}       {2}"
                   , (e.Position.ToString()).GetFixedLength_PadLeft(2, ' ', false)
                   , (DT_Record.Rows[e.Position - 1]["Name"].ToString() + string.Format("({0})", DT_Record.Rows[e.Position - 1]["Value"].ToString())).GetFixedLength_PadRight(23, ' ', true)
                   , (ET.Text).GetFixedLength_PadLeft(4, ' ', false));

                // A new adapter is set each time to refresh the list with the changed Records
                // entry.
                _adapter = new ArrayAdapter<String>(this, Resource.Layout.list_item_2, Records);
                _lvRecord.Adapter = _adapter;

                hidekeyboard(ET);
            });


            // 构造“取消”按钮
            alert.SetNegativeButton("取消",
                (senderAlert, args) =>
                {
                    hidekeyboard(ET);
                    return;
                });

            // 在主线程中显示对话框
            this.RunOnUiThread(() =>
            {
                alert.Show();
                showkeyboard(ET);
            });
        }

        //弹出软键盘
        private void showkeyboard(EditText userinput)
        {
            userinput.RequestFocus();
            imm = (Android.Views.InputMethods.InputMethodManager)GetSystemService(Android.Content.Context.InputMethodService); //获取输入管理器
            imm.ToggleSoftInput(Android.Views.InputMethods.ShowFlags.Forced, Android.Views.InputMethods.HideSoftInputFlags.None); //显示软键盘
        }

        //隐藏软键盘
        private void hidekeyboard(EditText userinput)
        {
            imm = (Android.Views.InputMethods.InputMethodManager)GetSystemService(Android.Content.Context.InputMethodService); //获取输入管理器
            imm.HideSoftInputFromWindow(userinput.WindowToken, Android.Views.InputMethods.HideSoftInputFlags.None); //隐藏软键盘
        }

        //排名选择
        private void _lvRanking_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // Same header and footer skipping as in the record list.
            if (e.Position == 0 || DT_Ranking.Rows.Count == e.Position - 1) return;

            tabHost_Select.SetCurrentTabByTag("llDetail");

            string Classes_ID = DT_Ranking.Rows[e.Position - 1]["Classes_ID"].ToString();

            // Filters only by finished state, dataset, selected date and class id, so score rows
            // from every scorer of that class on that date are returned.
            str = " WHERE (HealthExaminationMain.State = 3)";
            str += string.Format(" AND HealthExaminationMain.DataSetID =  '{0}'", EscapeSql(DoWebService.CurrentUser.DataSetID));
            str += string.Format(" AND HealthExaminationMain.CheckTime  = CONVERT(DATETIME, '{0} 00:00:00', 102)", Convert.ToDateTime(DT_Check_Date.Rows[spCheck_Date_T.SelectedItemPosition]["CheckTime"].ToString()).ToString("yyyy-MM-dd"));
            str += string.Format(" AND Classes.ID = {0} ", Classes_ID);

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

            DS = DoWebService.GetSqlDataSet(DoWebService.CurrentUser, strsql, out Error);
            if (DS == null)
            {
                ShowAlert(Error, "提示");
                return;
            }
            DT_Detail = DS.Tables[0];
            if (DT_Detail.Rows.Count == 0)
            {
                return;
            }

            // Item count, item names and full marks come from the first row only; every row is
            // assumed to use the same item layout.
            int C_Number = Convert.ToInt32(DT_Detail.Rows[0]["C_Number"].ToString());
            DT.Rows.Clear();
            for (int i = 0; i < C_Number; i++)
            {
                DR = DT.NewRow();
                DR["序号"] = i + 1;
                // Each C{n} holds "Name#FullMark#Score"; part 0 is the name and part 1 the full
                // mark.
                DR["评分项"] = DT_Detail.Rows[0][string.Format("C{0}", (i + 1))].ToString().Split('#')[0].ToString();
                DR["满分"] = DT_Detail.Rows[0][string.Format("C{0}", (i + 1))].ToString().Split('#')[1].ToString();
                DR["得分"] = 0;
                DT.Rows.Add(DR);
            }
           
            //将选择的名次照片列表展示出来
            PotoList.Clear();
            // Sums part 2, the score, of each item over all rows and collects every non-empty
            // Photo1 to Photo5.
            for (int i = 0; i < DT_Detail.Rows.Count; i++)
            {
                for (int j = 0; j < DT.Rows.Count; j++)
                {
                    DT.Rows[j]["得分"] = Convert.ToDouble(DT.Rows[j]["得分"].ToString()) + Convert.ToDouble(DT_Detail.Rows[i][string.Format("C{0}", (j + 1))].ToString().Split('#')[2].ToString());
                }

                for (int k=1;k<=5;k++)
                {
                    if (!String.IsNullOrEmpty(DT_Detail.Rows[i][string.Format("Photo{0}", k)].ToString()))
                    {
                        PotoList.Add(DT_Detail.Rows[i][string.Format("Photo{0}", k)].ToString());
                    }
                }
                
            }

            //将没有照片的位置禁掉响应的按钮
            if (PotoList.Count==0)
            {
                btnLookPhoto_T.Enabled = false;
                btnLookPhoto_T.Text = string.Format("没有拍照", PotoList.Count);
            }
            else
            {
                btnLookPhoto_T.Enabled = true;
                btnLookPhoto_T.Text = string.Format("显示照片({0}张)", PotoList.Count);
            }           

            // Divides each sum by the row count and rounds to two places; scores 8 and 9 from two
            // scorers give 8.5.
            for (int i = 0; i < DT.Rows.Count; i++)
            {
                DT.Rows[i]["得分"] = Math.Round(Convert.ToDouble(Convert.ToDouble(DT.Rows[i]["得分"].ToString()) / DT_Detail.Rows.Count), 2);
            }

            Adapter_Check_3 adapter = new Adapter_Check_3(this, DT);
            _lvDetail.Adapter = adapter;
        }

        /// <summary>
        /// A new date rebuilds the ranking for the chosen grade.
        /// </summary>
        private void spCheck_Date_T_SelectedIndexChanged(object sender, AdapterView.ItemSelectedEventArgs e)
        {
           BindClassRanking();
        }

        /// <summary>
        /// A new grade rebuilds the ranking for the chosen date.
        /// </summary>
        private void spGrade_Ranking_T_SelectedIndexChanged(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            BindClassRanking();
        }

        /// <summary>
        /// Loads the class ranking for the chosen grade, the user's department and dataset, and the
        /// chosen date.
        /// </summary>
        private void BindClassRanking()
        {
            // Without any check date there is nothing to rank.
            if (DT_Check_Date.Rows.Count == 0) return;

            str = " WHERE (HealthExaminationMain.State = 3)";
            str += string.Format(" AND Classes.Grade_ID = {0}", DT_Grade.Rows[spGrade_Ranking_T.SelectedItemPosition]["Value"].ToString());
            str += string.Format(" AND HealthExaminationMain.DataSetID =  '{0}'", EscapeSql(DoWebService.CurrentUser.DataSetID));
            str += string.Format(" AND HealthExaminationMain.cDepCode =  '{0}'", EscapeSql(DoWebService.CurrentUser.cDepCode));
            str += string.Format(" AND HealthExaminationMain.CheckTime  = CONVERT(DATETIME, '{0} 00:00:00', 102)", Convert.ToDateTime(DT_Check_Date.Rows[spCheck_Date_T.SelectedItemPosition]["CheckTime"].ToString()).ToString("yyyy-MM-dd"));

            // Each class's score is the average of its score rows (SUM / COUNT); RANK gives ties
            // the same place and skips the next, so averages 85, 85 and 80 rank 1, 1 and 3.
            strsql = string.Format(@"SELECT   RANK() Over (order by SUM(HealthExaminationScores.Results) / COUNT(HealthExaminationScores.Classes_ID) desc ) AS Ranking,  HealthExaminationMain.ID, HealthExaminationMain.Title, HealthExaminationMain.CheckTime, 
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

            DS = DoWebService.GetSqlDataSet(DoWebService.CurrentUser, strsql, out Error);
            if (DS == null)
            {
                ShowAlert(Error, "提示");
                return;
            }
            // Rows keep Classes_ID, which _lvRanking_ItemClick reads to load details.
            DT_Ranking = DS.Tables[0];

            Adapter_Check_2 adapter = new Adapter_Check_2(this, DT_Ranking);
            _lvRanking.Adapter = adapter;
        }

        /// <summary>
        /// Reloads the class spinner with active, undeleted classes of the chosen grade, limited to
        /// the user's department when one is set.
        /// </summary>
        private void spGrade_T_SelectedIndexChanged(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            str = " WHERE   (Parameters_Grade.ID = 37) AND (Classes.IsDele = 0)  AND (Classes.Status = 1)";
            if (!String.IsNullOrEmpty(DoWebService.CurrentUser.cDepCode))
            {
                str += string.Format(" and Classes.cDepCode = '{0}'", EscapeSql(DoWebService.CurrentUser.cDepCode));
            }
            // An empty grade Value leaves out the grade filter, so classes of every grade are
            // listed.
            if (!String.IsNullOrEmpty(DT_Grade.Rows[e.Position]["Value"].ToString()))
            {
                str += string.Format(" and Classes.Grade_ID = {0}", DT_Grade.Rows[e.Position]["Value"].ToString());
            }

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

            DS = DoWebService.GetSqlDataSet(DoWebService.CurrentUser, strsql, out Error);
            if (DS == null)
            {
                ShowAlert(Error, "提示");
                return;
            }
            // Positions in spClasses_T index these rows; the save, the alerts and the record query
            // read Name and ID from them by the selected position.
            DT_Classes = DS.Tables[0];

            AL.Clear();
            for (int i = 0; i < DT_Classes.Rows.Count; i++)
            {
                AL.Add(DT_Classes.Rows[i]["Name"].ToString());
            }
            AA = new ArrayAdapter(this, Resource.Layout.support_simple_spinner_dropdown_item, AL);
            AA.SetDropDownViewResource(Resource.Layout.support_simple_spinner_dropdown_item1);

            spClasses_T.Adapter = AA;
        }

        /// <summary>
        /// Loads the selected class's score row saved today by the current user; with one row it
        /// shows those scores read-only, otherwise it loads the blank scoring items and enables
        /// editing.
        /// </summary>
        private void spClasses_T_SelectedIndexChanged(object sender, AdapterView.ItemSelectedEventArgs e)
        {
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
                                                        (HealthExaminationMain.DataSetID = '{1}') AND (HealthExaminationMain.State = 3) AND (tb_Person.StudentID = N'{2}')  AND (HealthExaminationScores.Classes_ID = {3})"
                                    , DateTime.Now.ToString("yyyy-MM-dd")
                                    , EscapeSql(DoWebService.CurrentUser.DataSetID)
                                    , EscapeSql(DoWebService.CurrentUser.Account)
                                    , DT_Classes.Rows[spClasses_T.SelectedItemPosition]["ID"].ToString());
            DS = DoWebService.GetSqlDataSet(DoWebService.CurrentUser, strsql, out Error);
            // Failure is detected from the message text rather than from a null DataSet.
            if (Error != "没有错误!")
            {
                ShowAlert(string.Format("{0}", Error), "提示");
                return;
            }
            DT_Record = DS.Tables[0];
            // Exactly one row means this class is already scored today by this user.
            if (DT_Record.Rows.Count == 1)
            {
                IsRecord = true;
                // Detaching the editor keeps saved scores read-only.
                _lvRecord.ItemClick -= _lvRecord_ItemClick;               
                // No more photos are allowed for a saved record.
                CurrentPhotoCount = 0;
                btnPhoto_T.Text = string.Format("拍照({0})", CurrentPhotoCount);
                PhotoName.Clear();

                Records.Clear();
                // Each C{n} splits into name, full mark and score; "A#10#8" shows as "A(10)" with
                // score 8.
                for (int i = 0; i < Convert.ToInt32(DT_Record.Rows[0]["C_Number"].ToString()); i++)
                {
                    string[] Row = DT_Record.Rows[0][string.Format("C{0}", (i + 1))].ToString().Split('#');
                    Records.Add(string.Format("{0} {1}       {2}"
                   , ((i + 1).ToString()).GetFixedLength_PadLeft(2, ' ', false)
                   , (Row[0].ToString() + string.Format("({0})", Row[1].ToString())).GetFixedLength_PadRight(23, ' ', true)
                   , (Row[2].ToString()).GetFixedLength_PadLeft(4, ' ', false)));
                }
                _adapter = new ArrayAdapter<String>(this, Resource.Layout.list_item_2, Records);
                _lvRecord.Adapter = _adapter;
            }
            else
            {
                IsRecord = false;
                // Removing before adding keeps exactly one subscription no matter how often
                // classes are switched.
                _lvRecord.ItemClick -= _lvRecord_ItemClick;
                _lvRecord.ItemClick += _lvRecord_ItemClick;
                // A new record gets the full photo allowance and an empty photo list.
                CurrentPhotoCount = PhontMax;
                btnPhoto_T.Text = string.Format("拍照({0})", CurrentPhotoCount);
                PhotoName.Clear();
                // Scoring items come from parameter group 67 for the user's dataset and
                // department, active and not deleted, in Sort order; Value is the full mark and
                // Value1 the initial score.
                strsql = string.Format(@"SELECT   Parameters.Name, Parameters.Value, Parameters.Value1, Parameters.Value2, Parameters.Value3
                                        FROM      Parameter INNER JOIN
                                                        Parameters ON Parameter.ID = Parameters.ID
                                        WHERE   (Parameter.DataSetID = N'{0}') AND (Parameter.ID = 67) AND (Parameters.IsDelete = 0) AND (Parameters.Status = 1) AND (Parameters.cDepCode = N'{1}')
                                        ORDER BY Parameters.Sort", EscapeSql(DoWebService.CurrentUser.DataSetID), EscapeSql(DoWebService.CurrentUser.cDepCode));
                DS = DoWebService.GetSqlDataSet(DoWebService.CurrentUser, strsql, out Error);
                if (Error != "没有错误!")
                {
                    ShowAlert(string.Format("{0}", Error), "提示");
                    return;
                }
                DT_Record = DS.Tables[0];

                Records.Clear();
                for (int i = 0; i < DT_Record.Rows.Count; i++)
                {
                    Records.Add(string.Format("{0} {1}       {2}"
                        , ((i + 1).ToString()).GetFixedLength_PadLeft(2, ' ', false)
                        , (DT_Record.Rows[i]["Name"].ToString() + string.Format("({0})", DT_Record.Rows[i]["Value"].ToString())).GetFixedLength_PadRight(23, ' ', true)
                        , (DT_Record.Rows[i]["Value1"].ToString()).GetFixedLength_PadLeft(4, ' ', false)));
                }                   
                _adapter = new ArrayAdapter<String>(this, Resource.Layout.list_item_2, Records);
                _lvRecord.Adapter = _adapter;
            }          
        }

        /// <summary>
        /// Shows a message in the list_checking_dialog layout with only a Cancel button, which
        /// dismisses it.
        /// </summary>
        public void ShowAlert(string message, string Title)
        {
            View view = LayoutInflater.Inflate(Resource.Layout.list_checking_dialog, null);
            AlertDialog alertDialog;
            AlertDialog.Builder builder = new AlertDialog.Builder(this);
            alertDialog = builder.Create();

            //找到布局文件内的button
            TextView tvMessage = (TextView)view.FindViewById(Resource.Id.tvMessage);
            TextView tvHeadlines = (TextView)view.FindViewById(Resource.Id.tvHeadlines);
            Button Cancel = (Button)view.FindViewById(Resource.Id.Cancel);
            Button Sure = (Button)view.FindViewById(Resource.Id.Sure);
            tvHeadlines.Text = Title;
            tvMessage.Text = message;

            //监听事件
            Cancel.Click += delegate
            {
                //关闭Dialog
                alertDialog.Dismiss();
            };
            // The confirm button is hidden, so Cancel is the only way out apart from the usual
            // back or outside taps.
            Sure.Visibility = ViewStates.Gone;
            alertDialog.SetView(view);

            //主线程里弹出Dialog
            RunOnUiThread(() =>
            {
                alertDialog.Show();
                alertDialog.Window.SetBackgroundDrawable(null);
                alertDialog.Window.SetDimAmount(0.4f);
            });
        }

        //拼入SQL字符串常量前转义单引号
        private static string EscapeSql(string value)
        {
            // Null passes through unchanged; "a'b" becomes "a''b".
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Resizes the cropped picture, checks its size and uploads it by FTP under a new name; on
        /// success the name joins PhotoName and the remaining photo count drops by one.
        /// </summary>
        private void PicToString(string sourceFile)
        {
            //获取文件大小
            FileInfo file = new FileInfo(sourceFile);
            // The name combines "Score_", a timestamp down to milliseconds and the source
            // extension, so each upload gets its own server file name.
            PicName = "Score_" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + Path.GetExtension(file.Name);
            string destFile = Path.GetDirectoryName(sourceFile) + "/" + PicName;

            //调整图片大小
            ZipTools.ResizeImage(sourceFile, destFile, CommonParameters.ImageMaxWidth, CommonParameters.ImageMaxHeight);
            file = new FileInfo(destFile);
            // The byte limit is shown in megabytes; a limit of 2097152 bytes prints as "2.0".
            if (file.Length > CommonParameters.ImageSize)
            {
                ShowAlert(string.Format("图片大小需要在{0}M以内！"
                     , (CommonParameters.ImageSize / 1048576.00).ToString("0.0")), "提示");
                return;
            }

            //ftp存储要有一个唯一的PicName,否则会覆盖掉最后一张图
            FtpWebRequest reqFTP;
            reqFTP = (FtpWebRequest)WebRequest.Create("ftp://" + CommonParameters.ftpServerIP + "/" + PicName);
            // FTP credentials are fetched once and kept in static Guide fields for later uploads.
            if (Guide.FTP_User == null)
            {
                DoWebService.GetFTP(DoWebService.CurrentUser, "120", out Guide.FTP_User, out Guide.FTP_Pass, out Error);

                if (Error != "没有错误!")
                {
                    ShowAlert(Error, "提示");
                    return;
                }
            }

            reqFTP.Credentials = new NetworkCredential(Guide.FTP_User, Guide.FTP_Pass);
            reqFTP.KeepAlive = false;
            reqFTP.Method = WebRequestMethods.Ftp.UploadFile;
            reqFTP.UseBinary = true;
            // Declares the resized file's length before streaming it.
            reqFTP.ContentLength = file.Length;
            int buffLength = 2048;
            byte[] buff = new byte[buffLength];
            FileStream fs = file.OpenRead();
            //把Post请求数据写入Request
            try
            {
                // Copies the file into the request in 2048-byte chunks until Read returns 0.
                Stream strea = reqFTP.GetRequestStream();
                // 读取文件
                int contentLen = fs.Read(buff, 0, buffLength);
                //把内容复制到upload流中
                while (contentLen != 0)
                {
                    strea.Write(buff, 0, contentLen);
                    contentLen = fs.Read(buff, 0, buffLength);
                }
                strea.Close();
                fs.Close();
                // Name and counter change only after the whole file was written; any exception
                // leaves both untouched.
                PhotoName.Add(PicName);
                btnPhoto_T.Text = string.Format("拍照({0})", --CurrentPhotoCount);
            }
            catch (Exception ex)
            {
                ShowAlert(ex.Message, "上传出错");
            }
        }

        /// <summary>
        /// Routes clicks by view id: the photo button starts a camera capture and the gallery id
        /// starts a gallery pick.
        /// </summary>
        public void OnClick(View v)
        {
            switch (v.Id)
            {
                case Resource.Id.btnPhoto_T:   //拍照
                    try
                    {
                        // No photos may be added to a class already scored today.
                        if (IsRecord) 
                        {
                            ShowAlert(string.Format("{0}班的记录已经录入！"
                            , DT_Classes.Rows[spClasses_T.SelectedItemPosition]["Name"].ToString()
                            , Error), "提示");
                            return;
                        }
                        // Refuses when no photos remain; with 3 allowed and 3 uploaded,
                        // CurrentPhotoCount is 0 and 0 - 1 < 0.
                        if (CurrentPhotoCount - 1 < 0)
                        {
                            ShowAlert(string.Format("最多拍照{0}张", PhontMax), "提示");
                        }
                        else
                        {
                            CutImageByCamera();
                        }
                    }
                    catch (Exception ex)
                    {
                        Toast.MakeText(this, "App Camera Error:" + ex.InnerException, ToastLength.Short).Show();
                    }
                    break;
                case Resource.Id.btnPhotoGallery:  //相册选择
                    try
                    {
                        CutImageByImgStore();
                    }
                    catch (Exception ex)
                    {
                        Toast.MakeText(this, "App Select Photo Gallery Error:" + ex.InnerException, ToastLength.Short).Show();
                    }
                    break;
            }
        }

        /// <summary>
        /// Continues the photo chain: a camera shot or gallery pick goes to cropping, and a
        /// finished crop is uploaded; results other than Ok are ignored.
        /// </summary>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result ResultStatus, Intent data)
        {
            if (ResultStatus == Result.Ok)
            {
                switch (requestCode)
                {
                    // The crop wrote finalFile; its URI is also set as this activity's result
                    // before the upload.
                    case Display_RequestCode:
                        {
                            Intent intent = new Intent();
                            intent.SetData(Android.Net.Uri.FromFile(finalFile));
                            SetResult(Result.Ok, intent);
                            PicToString(finalFile.ToString());
                            break;
                        }
                    // The camera wrote originalFile, which is now cropped.
                    case Camera_RequestCode:
                        CropRawPhoto(Android.Net.Uri.FromFile(originalFile));
                        break;
                    case PhotoGallery_RequestCode:
                        if ((int)Build.VERSION.SdkInt >= 19)
                        {
                            Android.Net.Uri uri = Android.Net.Uri.Parse("file://" + GetPath(this.BaseContext, data.Data));
                            data.SetData(uri);
                        }
                        CropRawPhoto(data.Data);
                        break;
                }
            }
        }

        /// <summary>
        /// Starts the camera with originalFile as the output target; the result comes back with
        /// Camera_RequestCode.
        /// </summary>
        private void CutImageByCamera()
        {
            Activity activity = this as Activity;
            if (null == activity)
            {
                return;
            }
            Intent intent = new Intent(MediaStore.ActionImageCapture);
            //步骤一：创建存储照片的文件
            if ((int)Build.VERSION.SdkInt >= 24)
            {
                File file = new Java.IO.File(originalFile.AbsolutePath);
                Android.Net.Uri cameraFileUri = FileProvider.GetUriForFile(activity, "taldefen.XST.fileProvider", file);
                intent.AddFlags(ActivityFlags.GrantReadUriPermission);
                intent.AddFlags(ActivityFlags.GrantWriteUriPermission);
                intent.PutExtra(MediaStore.ExtraOutput, cameraFileUri);
            }
            else
            {
                intent.PutExtra(MediaStore.ExtraOutput, Android.Net.Uri.FromFile(originalFile));
            }
            intent.PutExtra("android.intent.extra.videoQuality", 1);
            StartActivityForResult(intent, Camera_RequestCode);
        }

        /// <summary>
        /// Opens an image picker; the chosen image arrives in the result's Data with
        /// PhotoGallery_RequestCode.
        /// </summary>
        private void CutImageByImgStore()
        {
            Activity activity = this as Activity;
            if (null == activity)
            {
                return;
            }
            // Output extras are added as for the camera; the picker's answer is read from
            // data.Data, not from originalFile.
            Intent intent = new Intent(Intent.ActionGetContent);
            intent.SetType("image/*");
            //步骤一：创建存储照片的文件
            if ((int)Build.VERSION.SdkInt >= 24)
            {
                File file = new Java.IO.File(originalFile.AbsolutePath);
                Android.Net.Uri cameraFileUri = FileProvider.GetUriForFile(activity, "taldefen.XST.fileProvider", file);
                intent.AddFlags(ActivityFlags.GrantReadUriPermission);
                intent.AddFlags(ActivityFlags.GrantWriteUriPermission);
                intent.PutExtra(MediaStore.ExtraOutput, cameraFileUri);
            }
            else
            {
                intent.PutExtra(MediaStore.ExtraOutput, Android.Net.Uri.FromFile(originalFile));
            }
            intent.PutExtra("android.intent.extra.videoQuality", 1);
            StartActivityForResult(intent, PhotoGallery_RequestCode);
        }

        /// <summary>
        /// Starts the system crop screen on the given image, asking for a 500 by 500 result written
        /// to finalFile; the result comes back with Display_RequestCode.
        /// </summary>
        public void CropRawPhoto(Android.Net.Uri uri)
        {
            // Cropping stops with a toast unless external storage is mounted.
            if (!HasSdcard)
            {
                Toast.MakeText(this, "无法存储截取后的图片", ToastLength.Short).Show();
                return;
            }
            Activity activity = this as Activity;
            if (null == activity)
            {
                return;
            }
            Intent intent = new Intent("com.android.camera.action.CROP");
            intent.PutExtra("crop", "true");

            // outputX outputY 是裁剪图片宽高
            intent.PutExtra("outputX", "500");
            intent.PutExtra("outputY", "500");
            if ((int)Build.VERSION.SdkInt >= 24)
            {
                intent.AddFlags(ActivityFlags.GrantReadUriPermission);
                intent.AddFlags(ActivityFlags.GrantWriteUriPermission);
                // The URI's path must name a real file here, which OnActivityResult ensures for
                // gallery picks and originalFile provides for camera shots.
                File file = new Java.IO.File(uri.Path);
                Android.Net.Uri cameraFileUri = FileProvider.GetUriForFile(activity, "taldefen.XST.fileProvider", file);
                intent.SetDataAndType(cameraFileUri, "image/*");
                intent.PutExtra(MediaStore.ExtraOutput, Android.Net.Uri.FromFile(finalFile));
            }
            else
            {
                intent.SetDataAndType(uri, "image/*");
                intent.PutExtra(MediaStore.ExtraOutput, Android.Net.Uri.FromFile(finalFile));
            }
            intent.PutExtra("android.intent.extra.videoQuality", 1);
            StartActivityForResult(intent, Display_RequestCode);
        }

        #region 判断是否有SD卡

        /// <summary>
        /// True only when the external storage state equals MediaMounted.
        /// </summary>
        public static bool HasSdcard
        {
            get
            {
                string state = Android.OS.Environment.ExternalStorageState;
                if (state.Equals(Android.OS.Environment.MediaMounted))
                {
                    return true;
                }
                return false;
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }
        
        /// <summary>
        /// Resolves a picked content or file URI to a file path: document URIs by provider type,
        /// other content URIs through their _data column, and file URIs by their path; returns null
        /// when none applies.
        /// </summary>
        public static string GetPath(Android.Content.Context context, Android.Net.Uri uri)
        {
            //android开发文档里有一个DEMO是 GetPath方法的实现。
            bool isKitKat = Build.VERSION.SdkInt >= BuildVersionCodes.Kitkat;
            // DocumentProvider
            if (isKitKat && DocumentsContract.IsDocumentUri(context, uri))
            {
                // ExternalStorageProvider
                if (isExternalStorageDocument(uri))
                {
                    // Document ids look like "primary:DCIM/x.jpg"; the part after the colon is
                    // appended to the external storage root, giving root + "/DCIM/x.jpg".
                    string[] split = DocumentsContract.GetDocumentId(uri).Split(':');
                    string type = split[0];
                    // Volumes other than "primary" fall through and end in null.
                    if ("primary".Equals(type.ToLower()))
                    {
                        return Android.OS.Environment.ExternalStorageDirectory + "/" + split[1];
                    }
                }
                // DownloadsProvider
                else if (isDownloadsDocument(uri))
                {
                    string id = DocumentsContract.GetDocumentId(uri);
                    long numericId;
                    // Download ids that are not numeric cannot be appended to the downloads URI,
                    // so null is returned.
                    if (!long.TryParse(id, out numericId))
                    {
                        return null;
                    }
                    Android.Net.Uri contentUri = ContentUris.WithAppendedId(Android.Net.Uri.Parse("content://downloads/public_downloads"), numericId);
                    return getDataColumn(context, contentUri, null, null);
                }
                // MediaProvider
                else if (isMediaDocument(uri))
                {
                    // An id such as "image:42" picks the image table and queries the row with _id
                    // 42.
                    string[] split = DocumentsContract.GetDocumentId(uri).Split(':');
                    string type = split[0];
                    // Types other than image, video and audio leave contentUri null for the query.
                    Android.Net.Uri contentUri = null;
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
                    string selection = "_id=?";
                    string[] selectionArgs = new string[] { split[1] };
                    return getDataColumn(context, contentUri, selection, selectionArgs);
                }
            }
            // MediaStore (and general)
            else if ("content".Equals(uri.Scheme.ToLower()))
            {
                // Return the remote address
                if (isGooglePhotosUri(uri))
                {
                    return uri.LastPathSegment;
                }
                return getDataColumn(context, uri, null, null);
            }
            // File
            else if ("file".Equals(uri.Scheme.ToLower()))
            {
                return uri.Path;
            }
            return null;
        }

        /// <summary>
        /// Queries only the _data column and returns the first row's value, or null when the cursor
        /// is null or empty; the cursor is closed in finally even after an early return.
        /// </summary>
        public static string getDataColumn(Android.Content.Context context, Android.Net.Uri uri, String selection, string[] selectionArgs)
        {
            Android.Database.ICursor cursor = null;
            string column = "_data";
            string[] projection = { column };
            try
            {
                cursor = context.ContentResolver.Query(uri, projection, selection, selectionArgs, null);
                if (cursor != null && cursor.MoveToFirst())
                {
                    int index = cursor.GetColumnIndexOrThrow(column);
                    return cursor.GetString(index);
                }
            }
            finally
            {
                if (cursor != null)
                {
                    cursor.Close();
                }
            }
            return null;
        }
        /// <summary>
        /// True when the URI comes from the external storage documents provider.
        /// </summary>
        public static bool isExternalStorageDocument(Android.Net.Uri uri)
        {
            return "com.android.externalstorage.documents".Equals(uri.Authority);
        }
        /// <summary>
        /// True when the URI comes from the downloads documents provider.
        /// </summary>
        public static bool isDownloadsDocument(Android.Net.Uri uri)
        {
            return "com.android.providers.downloads.documents".Equals(uri.Authority);
        }
        /// <summary>
        /// True when the URI comes from the media documents provider.
        /// </summary>
        public static bool isMediaDocument(Android.Net.Uri uri)
        {
            return "com.android.providers.media.documents".Equals(uri.Authority);
        }
        public static bool isGooglePhotosUri(Android.Net.Uri uri)
        {
            return "com.google.android.apps.photos.content".Equals(uri.Authority);
        }

        #endregion

        /// <summary>
        /// Holds one static timestamp shared by every caller, so a tap on one button also throttles
        /// the next tap on another.
        /// </summary>
        public class Utils
        {
            private static long lastClickTime;

            public static bool isFastDoubleClick()
            {
                // Milliseconds since the Unix epoch in UTC.
                long time = (long)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;
                // A call within 500 ms of the last accepted one returns true and leaves
                // lastClickTime unchanged; calls at 1000, 1300 and 1600 ms return false, true and
                // false.
                if (time - lastClickTime < 500)
                {
                    return true;
                }
                lastClickTime = time;
                return false;
            }
        }
    }
}
