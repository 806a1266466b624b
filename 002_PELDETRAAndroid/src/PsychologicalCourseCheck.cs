/*
 * Runs an Android screen for scoring classes in a psychology lesson, ranking classes by average
 * score and showing per-item detail, all through SQL text sent to DoWebService. OnCreate loads the
 * grade list and the three latest check dates, then wires the spinners: choosing a grade loads its
 * classes, and choosing a class either shows the current user's score saved today or loads the
 * scoring items to fill in. Item clicks open a numeric dialog that writes into DT_Record, and the
 * save button turns those rows plus uploaded photo names into one INSERT. Photos go from camera or
 * gallery to a crop, then to resizing and FTP upload, with OnActivityResult chaining the steps by
 * request code. Fields such as DS, Error, strsql, str and L are shared scratch state, so each
 * handler reads them right after its own call.
 */
using System;
using System.Text;
using System.Net;
using System.IO;
using System.Net.Sockets;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Util;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;

using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using System.Collections;
using System.Data;

namespace APP_WebServers
{
    /// <summary>
    /// Registers the screen as an activity without an action bar; implementing
    /// View.IOnClickListener lets the photo button send its clicks to OnClick below.
    /// </summary>
    [Activity(Label = "心理课评分", Theme = "@style/AppTheme.NoActionBar")]
    public class PsychologicalCourseCheck : Activity, View.IOnClickListener
    {
        #region 添加图片

        /// <summary>
        /// Request codes passed to StartActivityForResult. OnActivityResult compares against them
        /// to tell a crop result (Display_RequestCode) from a camera shot and a gallery pick.
        /// </summary>
        private const int Display_RequestCode = 161;
        private const int Camera_RequestCode = 162;
        private const int PhotoGallery_RequestCode = 163;

        /// <summary>
        /// finalFile receives the cropped image and is the file uploaded; originalFile receives the
        /// raw camera output and is the crop's source for camera shots.
        /// </summary>
        private Java.IO.File finalFile;
        private Java.IO.File originalFile;

        #endregion

        #region ---控件----
        Spinner
                spGrade_T,
                spGrade_Ranking_T,
                spClasses_T,
                spCheck_Date_T;

        /// <summary>
        /// AA is replaced for each spinner binding; the two grade spinners share the first instance
        /// because it is assigned to both before AA is rebuilt for dates.
        /// </summary>
        ArrayAdapter AA;

        Button btnSave_T,
               btnPhoto_T;

        /// <summary>
        /// Each list carries one header and one footer row, so adapter positions are offset by one:
        /// position 0 is the header and data row i sits at position i + 1.
        /// </summary>
        ListView _lvRecord, _lvRanking, _lvDetail;

        View HeaderView,
           FooterView1,
           FooterView2,
           FooterView3;

        ArrayAdapter<string> _adapter;
        #endregion

        #region ---变量----
        /// <summary>
        /// Receives error text from the web service calls. Some callers compare it with the fixed
        /// no-error text, others test the returned DataSet for null and then show this text.
        /// </summary>
        string Error;
        /// <summary>
        /// strsql holds the last SQL statement built and str the WHERE clause being assembled; each
        /// query overwrites both.
        /// </summary>
        string strsql;
        string str;
        /// <summary>
        /// Name given to the resized copy in PicToString, used both as the FTP file name and as the
        /// value later saved in a Photo column.
        /// </summary>
        string PicName;
        /// <summary>
        /// True once the selected class has a score row from this user today, either found on
        /// selection or just saved; it blocks saving again and taking more photos.
        /// </summary>
        bool IsRecord = false;

        System.Data.DataSet DS;
        /// <summary>
        /// DT_ClassroomHealthCheck holds the user's session row found in
        /// CheckHealthExaminationPerson; DT_Record holds either the scoring items being filled in
        /// or the single saved score row, depending on spClasses_T_SelectedIndexChanged.
        /// </summary>
        System.Data.DataTable DT_ClassroomHealthCheck,
                              DT_Grade,
                              DT_Classes,
                              DT_Record,
                              DT_Ranking,
                              DT_Detail,
                              DT_Check_Date;

        System.Data.DataRow DR;

        /// <summary>
        /// Statements are collected here and joined with ';' or passed as an array to the web
        /// service; each use clears it first.
        /// </summary>
        List<string> L = new List<string>();
        /// <summary>
        /// Detail table for the detail tab: columns are added once in OnCreate and rows are rebuilt
        /// on each ranking click.
        /// </summary>
        System.Data.DataTable DT = new System.Data.DataTable();

        /// <summary>
        /// Scratch list of spinner texts, cleared and refilled before each ArrayAdapter is created.
        /// </summary>
        ArrayList AL = new ArrayList();

        List<string> Records = new List<string>();      //用于ListView显示

        /// <summary>
        /// CurrentPhotoCount is decremented after each finished upload; OnClick refuses a shot once
        /// it reaches 0, and it is set to 0 when the class is already recorded.
        /// </summary>
        int
        CurrentPhotoCount = 3, //剩余照片张数
        PhontMax = 3;  //照片最大数

        /// <summary>
        /// Names of photos uploaded for the current class, written to Photo1, Photo2 and so on in
        /// upload order; cleared whenever a class is selected.
        /// </summary>
        ArrayList PhotoName = new ArrayList();

        List<string> PotoList = new List<string>();               //查看照片用的          
        #endregion
        Button btnLookPhoto_T;

        InputMethodManager imm;
        TextView tvLabel;

        TabHost tabHost_Select;
        private TabWidget tabs;

        /// <summary>
        /// Input box of the score dialog most recently opened; the dialog's button callbacks read
        /// this field rather than a local.
        /// </summary>
        EditText ET;

        /// <summary>
        /// Doubles each single quote so the value fits inside a quoted SQL literal, turning it's
        /// into it''s; null becomes an empty string. Callers still supply the surrounding quotes.
        /// </summary>
        private static string SqlText(object value)
        {
            return value == null ? "" : value.ToString().Replace("'", "''");
        }

        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            // Locks the screen to portrait before the layout is inflated.
            this.RequestedOrientation = Android.Content.PM.ScreenOrientation.Portrait;
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.PsychologicalCourseCheck);

            tvLabel = FindViewById<TextView>(Resource.Id.tvLabel);
            tvLabel.Text = "心理课评分";

            // Parameter set "37" supplies the grade list: each row's Name is shown and its Value
            // is the grade id used in the class and ranking filters.
            DT_Grade = DoWebService.GetSystemParameters(DoWebService.CurrentUser, "37", null, out Error);
            // A failure here stops setup entirely, leaving every control unbound and without
            // listeners.
            if (Error != "没有错误!")
            {
                ShowAlert(string.Format("{0}", Error), "提示");
                return;
            }

            // With no grades nothing else is bound, since the grade handlers index DT_Grade by
            // spinner position.
            if (DT_Grade.Rows.Count == 0)
            {
                return;
            }

            //----------Bind_Grade_T
            AL.Clear();
            // Row i of DT_Grade becomes spinner item i, so a spinner position doubles as a row
            // index.
            for (int i = 0; i < DT_Grade.Rows.Count; i++)
            {
                AL.Add(DT_Grade.Rows[i]["Name"].ToString());
            }

            AA = new ArrayAdapter(this, Resource.Layout.ItemSelected, AL);
            AA.SetDropDownViewResource(Resource.Layout.SpinnerDropDown);
            spGrade_T = FindViewById<Spinner>(Resource.Id.spGrade_T);
            spGrade_T.ItemSelected += spGrade_T_SelectedIndexChanged;
            spGrade_T.Adapter = AA;
            //-----------------------------------------

            //----------Bind_Grade_Ranking_T
            spGrade_Ranking_T = FindViewById<Spinner>(Resource.Id.spGrade_Ranking_T);
            // The ranking grade spinner uses the same adapter, so both list the same grades in the
            // same order, but each keeps its own selection.
            spGrade_Ranking_T.ItemSelected += spGrade_Ranking_T_SelectedIndexChanged;
            spGrade_Ranking_T.Adapter = AA;
            //-----------------------------------------

            //----------Bind_Check_Date_T 
            L.Clear();
            // Takes the three most recent sessions with State 5 for the user's department and data
            // set, newest first; these become the date spinner's entries.
            strsql = string.Format(@"SELECT   TOP 3 ID, Title, CheckTime, cDepCode, DataSetID, State
                                    FROM      HealthExaminationMain
                                    WHERE   (cDepCode = '{0}') AND (DataSetID = '{1}') AND (State = 5)
                                    ORDER BY CheckTime desc", SqlText(DoWebService.CurrentUser.cDepCode), SqlText(DoWebService.CurrentUser.DataSetID));
            L.Add(strsql);
            // On failure the two grade listeners attached above are detached before setup stops,
            // so those spinners run no handlers.
            DS = DoWebService.GetSqlDataSet(DoWebService.CurrentUser, String.Join(";", L.ToArray()), out Error);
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
                // Each CheckTime is shown as yyyy-MM-dd; BindClassRanking and the ranking click
                // read the same row back by spinner position and rebuild the date string for their
                // SQL.
                AL.Add(Convert.ToDateTime(DT_Check_Date.Rows[i]["CheckTime"].ToString()).ToString("yyyy-MM-dd"));
            }

            AA = new ArrayAdapter(this, Resource.Layout.ItemSelected, AL);
            AA.SetDropDownViewResource(Resource.Layout.SpinnerDropDown);
            spCheck_Date_T = FindViewById<Spinner>(Resource.Id.spCheck_Date_T);
            // The listener is attached before the adapter, so the first selection the spinner
            // reports already triggers BindClassRanking.
            spCheck_Date_T.ItemSelected += spCheck_Date_T_SelectedIndexChanged;
            spCheck_Date_T.Adapter = AA;
            //-----------------------------------------

            //-------------------------
            spClasses_T = FindViewById<Spinner>(Resource.Id.spClasses_T);
            // This spinner's adapter is set in spGrade_T_SelectedIndexChanged; its own handler
            // loads the scoring list for the chosen class.
            spClasses_T.ItemSelected += spClasses_T_SelectedIndexChanged;

            btnSave_T = FindViewById<Button>(Resource.Id.btnSave_T);
            btnSave_T.Click += btnSave_T_Click;

            btnLookPhoto_T = FindViewById<Button>(Resource.Id.btnLookPhoto_T);
            btnLookPhoto_T.Click += btnLookPhoto_T_Click;

            tabHost_Select = FindViewById<TabHost>(Resource.Id.tabHost_Select);
            tabHost_Select.Setup();
            LinearLayout llRecord = FindViewById<LinearLayout>(Resource.Id.llRecord);
            LinearLayout llRanking = FindViewById<LinearLayout>(Resource.Id.llRanking);
            LinearLayout llDetail = FindViewById<LinearLayout>(Resource.Id.llDetail);

            // The scoring tab is added only when the user is listed for a session dated today and
            // the grade lock setting can be read; in the first failing case the record layout is
            // hidden.
            if (CheckHealthExaminationPerson())
            {
                TabHost.TabSpec recordTabSpec = tabHost_Select.NewTabSpec("llRecord");
                recordTabSpec.SetIndicator("心理课评分");
                recordTabSpec.SetContent(Resource.Id.llRecord);
                // IsLockGrade also pins the grade spinner when grades are locked, so it must run
                // after spGrade_T is bound.
                if (IsLockGrade() != -1)
                {
                    tabHost_Select.AddTab(recordTabSpec);
                }
                else
                {
                    // When the lock setting cannot be read the tab is left out and the user is
                    // asked whether the department's scoring is set up as cross-grade.
                    ShowAlert(string.Format("{0}的心理课评分是否配置为跨年级？", DoWebService.CurrentUser.cDepName), "提示");
                }
            }
            else
            {
                llRecord.Visibility = ViewStates.Invisible;
            }



            // Ranking and detail tabs are added in every case, after the optional scoring tab, so
            // the scoring tab, when present, comes first.
            TabHost.TabSpec tabSpec = tabHost_Select.NewTabSpec("llRanking");
            tabSpec.SetIndicator("班级排名");
            tabSpec.SetContent(Resource.Id.llRanking);
            tabHost_Select.AddTab(tabSpec);

            tabSpec = tabHost_Select.NewTabSpec("llDetail");
            tabSpec.SetIndicator("心理课明细");
            tabSpec.SetContent(Resource.Id.llDetail);
            tabHost_Select.AddTab(tabSpec);

            tabs = this.tabHost_Select.TabWidget;
            // Sets every tab indicator to 120 px high with 15 dip titles; it runs after all AddTab
            // calls so each added tab is covered.
            for (int i = 0; i < tabs.ChildCount; i++)
            {
                tabs.GetChildAt(i).LayoutParameters.Height = 120;
                tabs.GetChildAt(i).FindViewById<TextView>(Android.Resource.Id.Title).SetTextSize(ComplexUnitType.Dip, 15);
            }

            _lvRecord = FindViewById<ListView>(Resource.Id.lvRecord);
            // A separate header and footer are inflated for each list; HeaderView ends up
            // referring to the detail list's header.
            HeaderView = LayoutInflater.Inflate(Resource.Layout.Check_ListViewHeader_1, null);
            _lvRecord.AddHeaderView(HeaderView);
            // Captions are spaced to line up with the fixed-width row text built with widths 2, 23
            // and 4.
            HeaderView.FindViewById<TextView>(Resource.Id.tvValue).Text = " 序号                     评分项                             得分";
            FooterView1 = LayoutInflater.Inflate(Resource.Layout.Check_ListViewFooter, null);
            _lvRecord.AddFooterView(FooterView1);

            _lvRanking = FindViewById<ListView>(Resource.Id.lvRanking);
            _lvRanking.ItemClick += _lvRanking_ItemClick;
            HeaderView = LayoutInflater.Inflate(Resource.Layout.Check_ListViewHeader_1, null);
            _lvRanking.AddHeaderView(HeaderView);
            HeaderView.FindViewById<TextView>(Resource.Id.tvValue).Text = "           序号       班级                       总分       名次";
            FooterView2 = LayoutInflater.Inflate(Resource.Layout.Check_ListViewFooter, null);
            _lvRanking.AddFooterView(FooterView2);

            _lvDetail = FindViewById<ListView>(Resource.Id.lvDetail);
            HeaderView = LayoutInflater.Inflate(Resource.Layout.Check_ListViewHeader_1, null);
            _lvDetail.AddHeaderView(HeaderView);
            HeaderView.FindViewById<TextView>(Resource.Id.tvValue).Text = " 序号                     评分项                         满分        得分";
            FooterView3 = LayoutInflater.Inflate(Resource.Layout.Check_ListViewFooter, null);
            _lvDetail.AddFooterView(FooterView3);

            // Columns are sequence number, scoring item, full score and score; rows are filled in
            // _lvRanking_ItemClick and shown by Adapter_Check_3.
            DT.Columns.Add(string.Format("序号"));
            DT.Columns.Add(string.Format("评分项"));
            DT.Columns.Add(string.Format("满分"));
            DT.Columns.Add(string.Format("得分"));

            // Both files sit in the public Pictures directory and are named from the calling
            // thread's CPU time in milliseconds.
            originalFile = new Java.IO.File(Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryPictures), "zcb_pic_" + Android.OS.SystemClock.CurrentThreadTimeMillis() + ".png");
            finalFile = new Java.IO.File(Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryPictures), "zcb_pic_" + Android.OS.SystemClock.CurrentThreadTimeMillis() + ".png");

            btnPhoto_T = FindViewById<Button>(Resource.Id.btnPhoto_T);
            btnPhoto_T.SetOnClickListener(this);

            // Stretches the activity window to the full screen width in pixels.
            var dm = WindowManager;
            var lp = Window.Attributes;
            var metrics = new Android.Util.DisplayMetrics();
            dm.DefaultDisplay.GetMetrics(metrics);
            lp.Width = metrics.WidthPixels;
            Window.Attributes = lp;
        }

        /// <summary>
        /// Passes the photo names gathered by the last ranking click to LookPhoto as one string,
        /// each followed by ", ", so ["a.jpg", "b.jpg"] becomes "a.jpg, b.jpg, ".
        /// Guide.LookPhoto_Exit is reset to false before starting it.
        /// </summary>
        private void btnLookPhoto_T_Click(object sender, EventArgs e)
        {
            Guide.LookPhoto_Exit = false;
            Intent intent = new Intent();
            intent.SetClass(this, typeof(LookPhoto));
            string FileName_S = "";
            for (int i = 0; i < PotoList.Count; i++)
            {
                FileName_S += PotoList[i] + ", ";
            }
            intent.PutExtra("Values", FileName_S);
            StartActivity(intent);
        }

        /// <summary>
        /// Reads parameter set "73" for the user's department and returns -1 when the read fails or
        /// yields no row, 0 when its Value is "0", and 1 otherwise. In the 0 case the scoring grade
        /// spinner is moved to the grade whose Value equals the user's Grade_ID and disabled; if no
        /// grade matches, the spinner stays enabled.
        /// </summary>
        int IsLockGrade()
        {
            System.Data.DataTable DT_IsLockGrade = DoWebService.GetSystemParameters(DoWebService.CurrentUser, "73", DoWebService.CurrentUser.cDepCode, out Error);
            if (Error != "没有错误!")
            {
                ShowAlert(string.Format("{0}", Error), "提示");
                return -1;
            }
            if (DT_IsLockGrade.Rows.Count == 0)
            {
                return -1;
            }
            if (DT_IsLockGrade.Rows[0]["Value"].ToString() == "0")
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
            return 1;
        }

        /// <summary>
        /// Looks for a session with State 5 in the user's data set whose CheckTime is midnight
        /// today and in which the user's Account appears as a listed person's StudentID. Exactly
        /// one matching row gives true; zero or several rows give false, and a failed query shows
        /// the error and gives false. The row kept in DT_ClassroomHealthCheck supplies
        /// HealthExaminationPerson_ID to btnSave_T_Click.
        /// </summary>
        bool CheckHealthExaminationPerson()
        {
            L.Clear();
            strsql = string.Format(@"SELECT   HealthExaminationMain.ID, HealthExaminationMain.Title, HealthExaminationMain.CheckTime, 
                                                        HealthExaminationMain.DataSetID, HealthExaminationMain.State, 
                                                        HealthExaminationPerson.ID AS HealthExaminationPerson_ID, HealthExaminationPerson.Person_isid, 
                                                        tb_Person.StudentID
                                        FROM      HealthExaminationMain INNER JOIN
                                                        HealthExaminationPerson ON 
                                                        HealthExaminationMain.ID = HealthExaminationPerson.HealthExaminationMain_ID INNER JOIN
                                                        tb_Person ON HealthExaminationPerson.Person_isid = tb_Person.isid
                                        WHERE   (HealthExaminationMain.CheckTime = CONVERT(DATETIME, '{0} 00:00:00', 102)) AND 
                                                        (HealthExaminationMain.DataSetID = '{1}') AND (HealthExaminationMain.State = 5) AND (tb_Person.StudentID = N'{2}')", DateTime.Now.ToString("yyyy-MM-dd"), SqlText(DoWebService.CurrentUser.DataSetID), SqlText(DoWebService.CurrentUser.Account));
            L.Add(strsql);
            DS = DoWebService.GetSqlDataSet(DoWebService.CurrentUser, String.Join(";", L.ToArray()), out Error);
            if (DS == null)
            {
                ShowAlert(Error, "提示");
                return false;
            }
            DT_ClassroomHealthCheck = DS.Tables[0];
            if (DT_ClassroomHealthCheck.Rows.Count == 1)
            {
                return true;
            }
            return false;
        }

        private void btnSave_T_Click(object sender, EventArgs e)
        {
            // Shares the static 500 ms debounce with the item clicks, so a click soon after
            // another accepted click is dropped.
            if (Utils.isFastDoubleClick())
            {
                return;
            }
            if (IsRecord)
            {
                ShowAlert(string.Format("{0}班的记录已经录入！", DT_Classes.Rows[spClasses_T.SelectedItemPosition]["Name"].ToString(), Error), "提示");
                return;
            }

            // Null until a class has been selected and loaded.
            if (DT_Record == null)
            {
                return;
            }
            // Every item needs a score in Value1; one empty value stops the whole save.
            for (int i = 0; i < DT_Record.Rows.Count; i++)
            {
                if (string.IsNullOrEmpty(DT_Record.Rows[i]["Value1"].ToString()))
                {
                    ShowAlert(string.Format("{0}班的记录没有录入完整！请检查。", DT_Classes.Rows[spClasses_T.SelectedItemPosition]["Name"].ToString(), Error), "提示");
                    return;
                }
            }

            // Item i becomes column C(i+1) holding Name#Value#Value1, so an item Focus with full
            // score 10 scored 8 is stored as Focus#10#8. Scores are summed into Results: items
            // scored 8 and 4 give Results 12, C_Number 2 and columns "C1, C2".
            string InSql1 = "", InSql2 = "";
            Double TempResult = 0.00;
            for (int i = 0; i < DT_Record.Rows.Count; i++)
            {
                InSql1 += string.Format("C{0}, ", i + 1);
                InSql2 += string.Format("'{0}', ", SqlText(DT_Record.Rows[i]["Name"].ToString() + "#" + DT_Record.Rows[i]["Value"].ToString() + "#" + DT_Record.Rows[i]["Value1"].ToString()));
                TempResult += Convert.ToDouble(DT_Record.Rows[i]["Value1"].ToString());
            }

            // Photo names follow the item columns as Photo1, Photo2 and so on, in the order they
            // were uploaded.
            for (int i = 0; i < PhotoName.Count; i++)
            {
                InSql1 += string.Format("Photo{0}, ", i + 1);
                InSql2 += string.Format("'{0}', ", SqlText(PhotoName[i]));
            }

            L.Clear();
            // Substring drops the trailing ", " left by the loops. The person id comes from the
            // row found in CheckHealthExaminationPerson and the class id from the class spinner's
            // row of DT_Classes.
            strsql = string.Format(@"INSERT INTO HealthExaminationScores
                                       (HealthExaminationPerson_ID, Classes_ID, Results, C_Number, {0})
                                     VALUES  
                                        ({1}, {2}, {3}, {4}, {5})", InSql1.Substring(0, InSql1.Length - 2), DT_ClassroomHealthCheck.Rows[0]["HealthExaminationPerson_ID"].ToString(), DT_Classes.Rows[spClasses_T.SelectedItemPosition]["ID"].ToString(), TempResult, DT_Record.Rows.Count, InSql2.Substring(0, InSql2.Length - 2));
            L.Add(strsql);

            // A return of -1 counts as failure; the entered scores stay in DT_Record so the user
            // can press save again.
            if (DoWebService.ExecSqlCommandExt(DoWebService.CurrentUser, L.ToArray(), out Error) == -1)
            {
                ShowAlert(string.Format("{0}班评分记载失败！: {1}", DT_Classes.Rows[spClasses_T.SelectedItemPosition]["Name"].ToString(), Error), "提示");
                return;
            }
            // After success the list stops accepting edits, and IsRecord blocks saving and more
            // photos until another class is selected.
            IsRecord = true;
            _lvRecord.ItemClick -= _lvRecord_ItemClick;
            Toast.MakeText(this, string.Format("{0}班心理课评分成功记载！", DT_Classes.Rows[spClasses_T.SelectedItemPosition]["Name"].ToString()), ToastLength.Long).Show();
        }

        /// <summary>
        /// Opens a dialog to enter the clicked item's score, accepted only when it parses as a
        /// number between 0 and the item's full score in Value.
        /// </summary>
        private void _lvRecord_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            if (Utils.isFastDoubleClick())
            {
                return;
            }
            // Position 0 is the header and position Count + 1 the footer; with 5 items, positions
            // 1 to 5 map to rows 0 to 4 and position 6 is ignored.
            if (e.Position == 0 || DT_Record.Rows.Count == e.Position - 1)
            {
                return;
            }



            AlertDialog.Builder alert = new AlertDialog.Builder(this);

            // The title shows the item name with its full score, e.g. Focus(10).
            alert.SetTitle(DT_Record.Rows[e.Position - 1]["Name"].ToString() + string.Format("({0})", DT_Record.Rows[e.Position - 1]["Value"].ToString()));


            ET = new EditText(this);
            // Opens a numeric keyboard with a decimal point; the text is still parsed below before
            // use.
            ET.InputType = Android.Text.InputTypes.ClassNumber | Android.Text.InputTypes.NumberFlagDecimal;
            alert.SetView(ET);

            alert.SetIcon(Resource.Drawable.icon);

            alert.SetPositiveButton("确定", (senderAlert, args) =>
            {
                if (string.IsNullOrEmpty(ET.Text))
                {
                    ShowAlert(string.Format("值不能为空！"), "提示");
                    return;
                }
                // Parsing first lets non-numeric input and out-of-range input get separate
                // messages.
                try
                {
                    Convert.ToDouble(ET.Text);
                }
                catch
                {
                    hidekeyboard(ET);
                    ShowAlert(string.Format("输入的值必须是实型数！"), "提示");
                    return;
                }
                // The range is inclusive: with full score 10, both 0 and 10 pass while 10.5 is
                // rejected.
                if (!(Convert.ToDouble(ET.Text) >= 0 && Convert.ToDouble(ET.Text) <= Convert.ToDouble(DT_Record.Rows[e.Position - 1]["Value"].ToString())))
                {
                    hidekeyboard(ET);
                    ShowAlert(string.Format("输入的值只能在0-{0}之间！", DT_Record.Rows[e.Position - 1]["Value"].ToString()), "提示");
                    return;
                }

                // The raw text is stored rather than the parsed number; btnSave_T_Click converts
                // it again when summing.
                DT_Record.Rows[e.Position - 1]["Value1"] = ET.Text;
                // Rebuilds just this item's line with the widths used by the list loaders: index 2
                // padded left, name with full score 23 padded right, score 4 padded left.
                Records[e.Position - 1] = string.Format("{0} {1}       {2}",
                                                                        CEncoder.GetFixedLength_PadLeft(e.Position.ToString(), 2, ' '),
                                                                        CEncoder.GetFixedLength_PadRight(DT_Record.Rows[e.Position - 1]["Name"].ToString() + string.Format("({0})", DT_Record.Rows[e.Position - 1]["Value"].ToString()), 23, ' '),
                                                                        CEncoder.GetFixedLength_PadLeft(ET.Text, 4, ' '));

                // A new adapter is set so the list redraws with the changed Records entry.
                _adapter = new ArrayAdapter<string>(this, Resource.Layout.Check_ListViewItem_1, Records);
                _lvRecord.Adapter = _adapter;

                hidekeyboard(ET);
            });

            alert.SetNegativeButton("取消", (senderAlert, args) =>
            {
                hidekeyboard(ET);
                return;
            });

            // Shows the dialog and forces the keyboard open together on the UI thread, with focus
            // on ET.
            RunOnUiThread(() =>
            {
                alert.Show();
                showkeyboard(ET);
            });
        }
        /// <summary>
        /// Focuses the box and toggles the soft keyboard with a forced-show flag so it opens
        /// without a tap.
        /// </summary>
        private void showkeyboard(EditText userinput)
        {
            userinput.RequestFocus();
            imm = (InputMethodManager)GetSystemService(InputMethodService);
            imm.ToggleSoftInput(ShowFlags.Forced, HideSoftInputFlags.None);
        }

        /// <summary>
        /// Hides the soft keyboard through the box's window token; the dialog's button handlers
        /// call it so the keyboard closes with the dialog.
        /// </summary>
        private void hidekeyboard(EditText userinput)
        {
            imm = (InputMethodManager)GetSystemService(InputMethodService);
            imm.HideSoftInputFromWindow(userinput.WindowToken, HideSoftInputFlags.None);
        }

        /// <summary>
        /// Shows per-item averages and the photos for the clicked class on the selected check date,
        /// switching to the detail tab first.
        /// </summary>
        private void _lvRanking_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // Same header and footer offsets as the scoring list: position 0 and position Count +
            // 1 are ignored.
            if (e.Position == 0 || DT_Ranking.Rows.Count == e.Position - 1)
            {
                return;
            }

            tabHost_Select.SetCurrentTabByTag("llDetail");

            string Classes_ID = DT_Ranking.Rows[e.Position - 1]["Classes_ID"].ToString();

            // Filters by data set, date and class but not by department; Classes_ID comes from the
            // clicked ranking row.
            str = " WHERE (HealthExaminationMain.State = 5)";
            str += string.Format(" AND HealthExaminationMain.DataSetID =  '{0}'", SqlText(DoWebService.CurrentUser.DataSetID));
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


            // The item layout comes from the first score row: C_Number items, with name and full
            // score taken from parts 0 and 1 of each Name#Full#Score column. Later rows are read
            // with the same count and order.
            int Number = Convert.ToInt32(DT_Detail.Rows[0]["C_Number"].ToString());



            DT.Rows.Clear();
            for (int i = 0; i < Number; i++)
            {
                DR = DT.NewRow();
                DR["序号"] = i + 1;
                DR["评分项"] = DT_Detail.Rows[0][string.Format("C{0}", i + 1)].ToString().Split('#')[0].ToString();
                DR["满分"] = DT_Detail.Rows[0][string.Format("C{0}", i + 1)].ToString().Split('#')[1].ToString();
                // Scores start at 0 so the loop below can accumulate into them.
                DR["得分"] = 0;
                DT.Rows.Add(DR);
            }


            

            // Part 2 of each column is summed over every score row for the class, and any
            // non-empty Photo1 to Photo5 values are collected for the photo button.
            PotoList.Clear();
            for (int i = 0; i < DT_Detail.Rows.Count; i++)
            {
                for (int j = 0; j < DT.Rows.Count; j++)
                {
                    DT.Rows[j]["得分"] = Convert.ToDouble(DT.Rows[j]["得分"].ToString()) + Convert.ToDouble(DT_Detail.Rows[i][string.Format("C{0}", j + 1)].ToString().Split('#')[2].ToString());
                }

                for (int j = 1; j <= 5; j++)
                {
                    if (!string.IsNullOrEmpty(DT_Detail.Rows[i][string.Format("Photo{0}", j)].ToString()))
                    {
                        PotoList.Add(DT_Detail.Rows[i][string.Format("Photo{0}", j)].ToString());
                    }
                }
            }

            // The photo button is disabled when no photo was found and otherwise shows the count.
            if (PotoList.Count == 0)
            {
                btnLookPhoto_T.Enabled = false;
                btnLookPhoto_T.Text = string.Format("没有拍照", PotoList.Count);
            }
            else
            {
                btnLookPhoto_T.Enabled = true;
                btnLookPhoto_T.Text = string.Format("显示照片({0}张)", PotoList.Count);
            }


            // Each sum is divided by the number of score rows and rounded to two places: scores 7,
            // 8 and 8 from three rows give 23 / 3 = 7.67.
            for (int i = 0; i < DT.Rows.Count; i++)
            {
                DT.Rows[i]["得分"] = Math.Round(Convert.ToDouble(Convert.ToDouble(DT.Rows[i]["得分"].ToString()) / DT_Detail.Rows.Count), 2);
            }


            Adapter_Check_3 _adapter = new Adapter_Check_3(this, DT);
            _lvDetail.Adapter = _adapter;
        }

        //班级排序

        private void spCheck_Date_T_SelectedIndexChanged(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            // Changing the date or the ranking grade rebuilds the ranking list.
            BindClassRanking();
        }
        private void spGrade_Ranking_T_SelectedIndexChanged(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            BindClassRanking();
        }

        /// <summary>
        /// Ranks the classes of the chosen ranking grade on the chosen date, within the user's
        /// department and data set. A class's Results is its summed score divided by its number of
        /// score rows, so rows of 80 and 90 give 85. RANK() gives tied classes the same number and
        /// skips the next, so 85, 85, 70 rank 1, 1, 3. The result drives the ranking list and the
        /// ranking click.
        /// </summary>
        void BindClassRanking()
        {
            // No check dates means no session to rank, so it returns before indexing
            // DT_Check_Date.
            if (DT_Check_Date.Rows.Count == 0)
            {
                return;
            }

            str = " WHERE (HealthExaminationMain.State = 5)";
            // The grade id is read from DT_Grade at the ranking spinner's position.
            str += string.Format(" AND Classes.Grade_ID = {0}", DT_Grade.Rows[spGrade_Ranking_T.SelectedItemPosition]["Value"].ToString());
            str += string.Format(" AND HealthExaminationMain.DataSetID =  '{0}'", SqlText(DoWebService.CurrentUser.DataSetID));
            str += string.Format(" AND HealthExaminationMain.cDepCode =  '{0}'", SqlText(DoWebService.CurrentUser.cDepCode));
            str += string.Format(" AND HealthExaminationMain.CheckTime  = CONVERT(DATETIME, '{0} 00:00:00', 102)", Convert.ToDateTime(DT_Check_Date.Rows[spCheck_Date_T.SelectedItemPosition]["CheckTime"].ToString()).ToString("yyyy-MM-dd"));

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
            DS = DoWebService.GetSqlDataSet(DoWebService.CurrentUser, strsql, out Error);
            if (DS == null)
            {
                ShowAlert(Error, "提示");
                return;
            }
            DT_Ranking = DS.Tables[0];
            Adapter_Check_2 _adapter = new Adapter_Check_2(this, DT_Ranking);
            _lvRanking.Adapter = _adapter;
        }
        //班级排序
        //班级

        private void spGrade_T_SelectedIndexChanged(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            str = " WHERE   (Parameters_Grade.ID = 37) AND (Classes.IsDele = 0)  AND (Classes.Status = 1)";
            if (!string.IsNullOrEmpty(DoWebService.CurrentUser.cDepCode))
            {
                str += string.Format(" and Classes.cDepCode = '{0}'", SqlText(DoWebService.CurrentUser.cDepCode));
            }
            if (!string.IsNullOrEmpty(DT_Grade.Rows[e.Position]["Value"].ToString()))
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
            DT_Classes = DS.Tables[0];


            // Row i of DT_Classes becomes spinner item i; the class handler and the save code
            // index DT_Classes by SelectedItemPosition.
            AL.Clear();
            for (int i = 0; i < DT_Classes.Rows.Count; i++)
            {
                AL.Add(DT_Classes.Rows[i]["Name"].ToString());
            }

            AA = new ArrayAdapter(this, Resource.Layout.ItemSelected, AL);
            AA.SetDropDownViewResource(Resource.Layout.SpinnerDropDown);

            spClasses_T.Adapter = AA;
        }
        //班级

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
                                                        (HealthExaminationMain.DataSetID = '{1}') AND (HealthExaminationMain.State = 5) AND (tb_Person.StudentID = N'{2}')  AND (HealthExaminationScores.Classes_ID = {3})", DateTime.Now.ToString("yyyy-MM-dd"), SqlText(DoWebService.CurrentUser.DataSetID), SqlText(DoWebService.CurrentUser.Account), DT_Classes.Rows[spClasses_T.SelectedItemPosition]["ID"].ToString());
            DS = DoWebService.GetSqlDataSet(DoWebService.CurrentUser, strsql, out Error);
            // This handler checks the error text rather than a null DataSet.
            if (Error != "没有错误!")
            {
                ShowAlert(string.Format("{0}", Error), "提示");
                return;
            }
            DT_Record = DS.Tables[0];

            // Exactly one saved row means read-only: item clicks are removed, no shots remain, and
            // lines are rebuilt from C1 up to C_Number by splitting Name#Full#Score, so Focus#10#8
            // shows as Focus(10) with score 8.
            if (DT_Record.Rows.Count == 1)
            {
                IsRecord = true;
                _lvRecord.ItemClick -= _lvRecord_ItemClick;
                CurrentPhotoCount = 0;
                btnPhoto_T.Text = string.Format("拍照({0})", CurrentPhotoCount);
                PhotoName.Clear();
                Records.Clear();
                for (int i = 0; i < Convert.ToInt32(DT_Record.Rows[0]["C_Number"].ToString()); i++)
                {
                    Records.Add(string.Format("{0} {1}       {2}",
                                                                        CEncoder.GetFixedLength_PadLeft((i + 1).ToString(), 2, ' '),
                                                                        CEncoder.GetFixedLength_PadRight(DT_Record.Rows[0][string.Format("C{0}", i + 1)].ToString().Split('#')[0].ToString() + string.Format("({0})", DT_Record.Rows[0][string.Format("C{0}", i + 1)].ToString().Split('#')[1].ToString()), 23, ' '),
                                                                        CEncoder.GetFixedLength_PadLeft(DT_Record.Rows[0][string.Format("C{0}", i + 1)].ToString().Split('#')[2].ToString(), 4, ' ')));
                }
                _adapter = new ArrayAdapter<string>(this, Resource.Layout.Check_ListViewItem_1, Records);
                _lvRecord.Adapter = _adapter;
            }
            else
            {
                IsRecord = false;
                // Removing before adding keeps a single subscription however often a class is
                // reselected.
                _lvRecord.ItemClick -= _lvRecord_ItemClick;
                _lvRecord.ItemClick += _lvRecord_ItemClick;
                // The photo quota and the uploaded names restart for each unrecorded class.
                CurrentPhotoCount = PhontMax;
                btnPhoto_T.Text = string.Format("拍照({0})", CurrentPhotoCount);
                PhotoName.Clear();


                // Scoring items come from parameter set 72 for the user's data set and department,
                // active and not deleted, in Sort order. Name is the item, Value its full score,
                // and Value1 the column the dialog writes the entered score into.
                strsql = string.Format(@"SELECT   Parameters.Name, Parameters.Value, Parameters.Value1, Parameters.Value2, Parameters.Value3
                                        FROM      Parameter INNER JOIN
                                                        Parameters ON Parameter.ID = Parameters.ID
                                        WHERE   (Parameter.DataSetID = N'{0}') AND (Parameter.ID = 72) AND (Parameters.IsDelete = 0) AND (Parameters.Status = 1) AND (Parameters.cDepCode = N'{1}')
                                        ORDER BY Parameters.Sort", SqlText(DoWebService.CurrentUser.DataSetID), SqlText(DoWebService.CurrentUser.cDepCode));
                DS = DoWebService.GetSqlDataSet(DoWebService.CurrentUser, strsql, out Error);
                if (Error != "没有错误!")
                {
                    ShowAlert(string.Format("{0}", Error), "提示");
                    return;
                }
                DT_Record = DS.Tables[0];
                Records.Clear();
                // Lines show Value1 as it comes from the query, before anything is entered.
                for (int i = 0; i < DT_Record.Rows.Count; i++)
                {
                    Records.Add(string.Format("{0} {1}       {2}",
                                                                        CEncoder.GetFixedLength_PadLeft((i + 1).ToString(), 2, ' '),
                                                                        CEncoder.GetFixedLength_PadRight(DT_Record.Rows[i]["Name"].ToString() + string.Format("({0})", DT_Record.Rows[i]["Value"].ToString()), 23, ' '),
                                                                        CEncoder.GetFixedLength_PadLeft(DT_Record.Rows[i]["Value1"].ToString(), 4, ' ')));
                }
                _adapter = new ArrayAdapter<string>(this, Resource.Layout.Check_ListViewItem_1, Records);
                _lvRecord.Adapter = _adapter;
            }
        }

        #region ShowAlert
        /// <summary>
        /// Shows the title and message in the custom dialog layout with only button2, which
        /// dismisses it; button1 is hidden. Showing runs on the UI thread, and the background is
        /// cleared and dimming set to 0.4 after Show.
        /// </summary>
        public void ShowAlert(string message, string Title)
        {
            //取得MyView的XML檔，設定給一個View宣告的變數
            View MyView = this.LayoutInflater.Inflate(Resource.Layout.DialogLayout, null);
            //設定一個AlertDialog.Builder物件
            AlertDialog alertDialog = new AlertDialog.Builder(this).Create();
            TextView Content_T = (TextView)MyView.FindViewById(Resource.Id.tvContent);
            TextView Title_T = (TextView)MyView.FindViewById(Resource.Id.tvTitle);
            Button btnCancle = (Button)MyView.FindViewById(Resource.Id.button2);
            Button btnSure = (Button)MyView.FindViewById(Resource.Id.button1);

            Title_T.Text = Title;
            Content_T.Text = message;

            btnCancle.Click += (object a, EventArgs b) =>
            {
                alertDialog.Dismiss();
            };
            btnSure.Visibility = ViewStates.Gone;
            //設定這個AlerDialog的View mView也就是MyView
            alertDialog.SetView(MyView);
            //顯示出來
            RunOnUiThread(() =>
            {
                alertDialog.Show();
                alertDialog.Window.SetBackgroundDrawable(null);
                alertDialog.Window.SetDimAmount(0.4f);
            });
        }
        #endregion

        private void PicToString(string sourceFile)
        {
            //图片另存到指定目录
            FileInfo fi = new FileInfo(sourceFile);

            // The resized copy is named Score_ plus a yyyyMMddHHmmssfff timestamp plus the source
            // extension, in the source's directory, so each crop gets a new name.
            PicName = "Score_" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + Path.GetExtension(fi.Name);
            string savefilename = Path.GetDirectoryName(sourceFile) + "/" + PicName;
            ZipTools.ResizeImage(sourceFile, savefilename, CommonParameters.ImageMaxWidth, CommonParameters.ImageMaxHeight);
            fi = new FileInfo(savefilename);
            //如果图片大小超过限定，则提示并返回
            if (fi.Length > CommonParameters.ImageSize)
            {
                // The limit is reported in megabytes to one decimal: an ImageSize of 2097152 shows
                // 2.0.
                ShowAlert(string.Format("图片大小需要在{0}M以内！", (CommonParameters.ImageSize / 1024.0 / 1024.0).ToString("0.0")), "提示");
                return;
            }

            #region 文件上传到ftp
            //图片上传代码
            FtpWebRequest stor = (FtpWebRequest)WebRequest.Create("ftp://" + CommonParameters.ftpServerIP + "/" + PicName);
            // FTP credentials are fetched with code "120" only while Guide.FTP_User is null and
            // are kept in Guide's static fields for later uploads.
            if (Guide.FTP_User == null)
            {
                DoWebService.GetFTP(DoWebService.CurrentUser, "120", out Guide.FTP_User, out Guide.FTP_Pass, out Error);
                if (Error != "没有错误!")
                {
                    ShowAlert(Error, "提示");
                    return;
                }
            }
            stor.Credentials = new NetworkCredential(Guide.FTP_User, Guide.FTP_Pass);
            stor.KeepAlive = false;
            stor.Method = "STOR";
            stor.UseBinary = true;
            // The declared length is the resized file's size, which has passed the size check
            // above.
            stor.ContentLength = fi.Length;
            int bufferSize = 2048;
            byte[] buffer = new byte[bufferSize];
            int contentLen;
            FileStream fs = fi.OpenRead();
            try
            {
                Stream rs = stor.GetRequestStream();
                // Copies in 2048-byte chunks until Read returns 0; a 5000-byte file goes out as
                // 2048, 2048 and 904 bytes.
                contentLen = fs.Read(buffer, 0, bufferSize);
                while (contentLen != 0)
                {
                    rs.Write(buffer, 0, contentLen);
                    contentLen = fs.Read(buffer, 0, bufferSize);
                }
                rs.Close();
                fs.Close();
                // Only a finished upload records the name and uses up one of the remaining shots.
                PhotoName.Add(PicName);
                btnPhoto_T.Text = string.Format("拍照({0})", --CurrentPhotoCount);
            }
            catch (Exception ex)
            {
                // On an upload error the message is shown, no name is added and the count is
                // unchanged.
                ShowAlert(ex.Message, "上传出错");
            }
            #endregion
        }

        #region ---拍照评分----
        /// <summary>
        /// Routes clicks from views that use this activity as listener by view id.
        /// </summary>
        public void OnClick(View v)
        {

            switch (v.Id)
            {
                //调用摄像机
                case Resource.Id.btnPhoto_T:
                    try
                    {
                        if (IsRecord)
                        {
                            ShowAlert(string.Format("{0}班的记录已经录入！", DT_Classes.Rows[spClasses_T.SelectedItemPosition]["Name"].ToString(), Error), "提示");
                            return;
                        }
                        // CurrentPhotoCount - 1 < 0 holds exactly when no shots remain, e.g. after
                        // three uploads with PhontMax 3.
                        if (CurrentPhotoCount - 1 < 0)
                        {
                            ShowAlert(string.Format("最多拍照{0}张", PhontMax), "提示");
                            return;
                        }
                        CutImageByCamera();
                    }
                    catch (Exception ex)
                    {
                        // Only InnerException is shown in the toast.
                        Toast.MakeText(this, "App Camera Error:" + ex.InnerException, ToastLength.Short).Show();
                    }
                    break;

                //打开图片库
                case Resource.Id.btnViewPhoto_T:
                    //打开图片库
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
        #endregion

        #region ---拍照----
        /// <summary>
        /// Chains the photo steps by request code: a camera result sends originalFile to the crop,
        /// a gallery result sends the picked image to the crop, and a crop result uploads finalFile
        /// through PicToString. Results other than Ok do nothing.
        /// </summary>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result ResultStatus, Intent data)
        {
            if (ResultStatus == Result.Ok)
            {
                if (requestCode == Display_RequestCode)
                {
                    Intent intent = new Intent();
                    intent.SetData(Android.Net.Uri.FromFile(finalFile));
                    // Sets this activity's own result to the cropped file before the upload
                    // starts.
                    this.SetResult(Result.Ok, intent);
                    PicToString(finalFile.ToString());
                }

                if (requestCode == Camera_RequestCode)
                {
                    CropRawPhoto(Android.Net.Uri.FromFile(originalFile));
                }

                if (requestCode == PhotoGallery_RequestCode)
                {
                   if ((int)Build.VERSION.SdkInt >= 19)
                    {
                        Android.Net.Uri uri1 = Android.Net.Uri.Parse("file://" + GetPath(this.BaseContext, data.Data));
                        data.SetData(uri1);
                    }
                    CropRawPhoto(data.Data);
                }
            }
        }

        /// <summary>
        /// 拍照
        /// </summary>
        private void CutImageByCamera()
        {
            if (this == null)
                return;
            Intent intent = new Intent(MediaStore.ActionImageCapture);

            if ((int)Build.VERSION.SdkInt >= 24)
            {
                var file = new Java.IO.File(originalFile.AbsolutePath);
                var uri = FileProvider.GetUriForFile(this, "taldefen.XST.fileProvider", file);
                intent.AddFlags(ActivityFlags.GrantReadUriPermission);
                intent.AddFlags(ActivityFlags.GrantWriteUriPermission);
                intent.PutExtra(MediaStore.ExtraOutput, uri);
            }
            else
            {
                intent.PutExtra(MediaStore.ExtraOutput, Android.Net.Uri.FromFile(originalFile));
            }
            intent.PutExtra("android.intent.extra.videoQuality", 1);
            StartActivityForResult(intent, Camera_RequestCode);
        }

        /// <summary>
        /// 本地选取图片
        /// </summary>
        private void CutImageByImgStore()
        {
            if (this == null)
                return;
            // Asks an app that can return any image type; the output extra and grants match the
            // camera path, and the chosen image arrives in the result's Data.
            Intent intent = new Intent(Intent.ActionGetContent, null);
            intent.SetType("image/*");
            if ((int)Build.VERSION.SdkInt >= 24)
            {
                var file = new Java.IO.File(originalFile.AbsolutePath);
                var uri = FileProvider.GetUriForFile(this, "taldefen.XST.fileProvider", file);
                intent.AddFlags(ActivityFlags.GrantReadUriPermission);
                intent.AddFlags(ActivityFlags.GrantWriteUriPermission);
                intent.PutExtra(MediaStore.ExtraOutput, uri);
            }
            else
            {
                intent.PutExtra(MediaStore.ExtraOutput, Android.Net.Uri.FromFile(originalFile));
            }
            intent.PutExtra("android.intent.extra.videoQuality", 1);
            StartActivityForResult(intent, PhotoGallery_RequestCode);
        }

        /// <summary>
        /// Sends the image to the system crop action with 500×500 output written to finalFile; the
        /// result comes back under Display_RequestCode. Without mounted external storage it only
        /// shows a toast.
        /// </summary>
        public void CropRawPhoto(Android.Net.Uri uri)
        {
            if (!HasSdcard)
            {
                Toast.MakeText(this, "无法存储截取后的图片", ToastLength.Short).Show();
            }
            else
            {
                if (this == null)
                    return;

                Intent intent = new Intent("com.android.camera.action.CROP");

                intent.PutExtra("crop", "true");
                intent.PutExtra("outputX", "500");  // 数字越大只能截取到屏幕中的宽或高越大
                intent.PutExtra("outputY", "500");

                if ((int)Build.VERSION.SdkInt >= 24)
                {
                    intent.AddFlags(ActivityFlags.GrantReadUriPermission);
                    intent.AddFlags(ActivityFlags.GrantWriteUriPermission);
                    // On API 24 and later the incoming URI's path is turned back into a File and
                    // wrapped by the FileProvider, which requires the path to lie under a
                    // directory that provider exposes.
                    var file = new Java.IO.File(uri.Path);
                    var content = FileProvider.GetUriForFile(this, "taldefen.XST.fileProvider", file);
                    intent.SetDataAndType(content, "image/*");
                    intent.PutExtra(MediaStore.ExtraOutput, Android.Net.Uri.FromFile(finalFile)); //输出文件
                }
                else
                {
                    intent.SetDataAndType(uri, "image/*");
                    intent.PutExtra(MediaStore.ExtraOutput, Android.Net.Uri.FromFile(finalFile)); //输出文件
                }
                intent.PutExtra("android.intent.extra.videoQuality", 1);
                StartActivityForResult(intent, Display_RequestCode);
            }
        }
        #endregion

        /// <summary>
        /// True only when the storage state is exactly MEDIA_MOUNTED, so a read-only mount counts
        /// as no storage.
        /// </summary>
        public static bool HasSdcard
        {
            get
            {
                if (Android.OS.Environment.ExternalStorageState.Equals(Android.OS.Environment.MediaMounted))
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
        /// Turns a picked URI into a file path, returning an empty string below API 19 and null
        /// when no branch yields a path.
        /// </summary>
        public static string GetPath(Android.Content.Context context, Android.Net.Uri uri)
        {
            if ((int)Build.VERSION.SdkInt < 19)
            {
                return "";
            }
            else
            {
                if (Android.Provider.DocumentsContract.IsDocumentUri(context, uri))
                {
                    // External storage ids look like primary:DCIM/a.jpg and become
                    // ExternalStorageDirectory + "/DCIM/a.jpg"; other volumes fall through to
                    // null.
                    if (isExternalStorageDocument(uri))
                    {
                        string id = Android.Provider.DocumentsContract.GetDocumentId(uri);
                        var split = id.Split(':');
                        string type = split[0];
                        if ("primary".Equals(type.ToLower()))
                        {
                            return Android.OS.Environment.ExternalStorageDirectory + "/" + split[1];
                        }
                    }
                    else if (isDownloadsDocument(uri))
                    {
                        // Downloads ids must be numeric; they are appended to the public downloads
                        // URI and looked up through getDataColumn.
                        string id = Android.Provider.DocumentsContract.GetDocumentId(uri);
                        long numericId;
                        if (!long.TryParse(id, out numericId))
                        {
                            return null;
                        }
                        Android.Net.Uri contentUri = Android.Content.ContentUris.WithAppendedId(
                                Android.Net.Uri.Parse("content://downloads/public_downloads"), numericId);
                        return getDataColumn(context, contentUri, null, null);
                    }
                    else if (isMediaDocument(uri))
                    {
                        // Media ids like image:42 pick the image, video or audio table and query
                        // _id = 42; any other type leaves contentUri null.
                        string docId = Android.Provider.DocumentsContract.GetDocumentId(uri);
                        var split = docId.Split(':');
                        string type = split[0];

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
                else
                {
                    // For non-document URIs, content URIs from the photos authority return their
                    // last path segment, other content URIs are queried for _data, and file URIs
                    // give their path directly.
                    if ("content".Equals(uri.Scheme.ToLower()))
                    {
                        if (isGooglePhotosUri(uri))
                        {
                            return uri.LastPathSegment;
                        }
                        return getDataColumn(context, uri, null, null);
                    }
                    else if ("file".Equals(uri.Scheme.ToLower()))
                    {
                        return uri.Path;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Reads the _data column of the first row the resolver returns for the URI, selection and
        /// arguments; no cursor or no row gives null. The finally block closes the cursor even
        /// after the early return.
        /// </summary>
        public static String getDataColumn(Android.Content.Context context, Android.Net.Uri uri, String selection, String[] selectionArgs)
        {
            Android.Database.ICursor cursor = null;
            String column = "_data";
            var projection = new String[] { column };
            try
            {
                cursor = context.ContentResolver.Query(uri, projection, selection, selectionArgs, null);
                if (cursor != null && cursor.MoveToFirst())
                {
                    var index = cursor.GetColumnIndexOrThrow(column);
                    return cursor.GetString(index);
                }
            }
            finally
            {
                if (cursor != null)
                    cursor.Close();
            }
            return null;
        }
        /// <summary>
        /// Each of these four checks compares the URI authority with one fixed provider authority,
        /// case-sensitively.
        /// </summary>
        public static bool isExternalStorageDocument(Android.Net.Uri uri)
        {
            return "com.android.externalstorage.documents".Equals(uri.Authority);
        }

        public static bool isDownloadsDocument(Android.Net.Uri uri)
        {
            return "com.android.providers.downloads.documents".Equals(uri.Authority);
        }

        public static bool isMediaDocument(Android.Net.Uri uri)
        {
            return "com.android.providers.media.documents".Equals(uri.Authority);
        }

        public static bool isGooglePhotosUri(Android.Net.Uri uri)
        {
            return "com.google.android.apps.photos.content".Equals(uri.Authority);
        }



        #region 防止快速点击
        /// <summary>
        /// A debounce shared by all callers: lastClickTime is static, so a click on any guarded
        /// control counts against the next. A call returns true within 500 ms of the last accepted
        /// click without moving the timestamp, so clicks at 0, 300 and 600 ms give false, true,
        /// false.
        /// </summary>
        public class Utils
        {
            private static long lastClickTime;
            public static bool isFastDoubleClick()
            {
                // Milliseconds since the Unix epoch in UTC, so time-zone changes do not shift the
                // measured gap.
                long cur = (long)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;
                if (cur - lastClickTime < 500)
                {
                    return true;
                }
                lastClickTime = cur;
                return false;
            }
        }
        #endregion
    }
}
