/*
 * Runs the dormitory hygiene scoring screen. OnCreate loads campuses, grades, the three latest
 * check dates and the full-mark value through DoWebService, then builds the tabs, adding the
 * scoring tab only when today's check lists this account as a scorer. BtnSearch_T_Click fills
 * DT_Record and Records for one dormitory, _lvRecord_ItemClick writes each item's Results, and
 * BtnSave_T_Click checks and inserts them together with photo names that PicToString collected
 * after the camera and crop round trip. Ranking clicks drill down from class to dormitory to
 * averaged item scores. The fields DS, strsql, str, Error, L, AL and AA are shared scratch state
 * that every query overwrites.
 */
using System;
using System.Data;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.OS;
using System.Collections.Generic;
using Android.Content.PM;
using DSoft.Datatypes;
using System.Collections;
using Java.IO;
using System.Net;
using Android.Graphics;
using Android.Provider;
using Android.Database;
using Android.Telephony;
using DormitoryHealthCheck = APP_WebServers.DormitoryHealthCheck;
using Android.Text;
using Android.Support.V4.Content;
using Android;
using Android.Support.V4.App;
using Android.Net;

namespace APP_WebServers
{
    /// <summary>
    /// 寝室卫生评分
    /// </summary>
    [Activity(Label = "寝室卫生评分", Theme = "@style/AppTheme.NoActionBar")]
    public class DormitoryHealthCheck : Activity, View.IOnClickListener
    {
        /// <summary>
        /// 请求状态码-显示 
        /// </summary>
        private const int Display_RequestCode = 161;
        /// <summary>
        /// 请求状态码-相机 
        /// </summary>
        private const int Camera_RequestCode = 162;
        /// <summary>
        /// 请求状态码-相册 
        /// </summary>
        private const int PhotoGallery_RequestCode = 163;
        /// <summary>
        /// 图片内容目录
        /// </summary>
        File finalFile;
        /// <summary>
        /// 图片内容目录
        /// </summary>
        File originalFile;
        /// <summary>
        /// Holds SQL statements that are joined with ";" into one batch before being sent; every
        /// user clears it before adding its own statement.
        /// </summary>
        List<string> L = new List<string>();
        /// <summary>
        /// Receives the status text from every DoWebService call; callers treat only the exact
        /// success text as success and show anything else in ShowAlert.
        /// </summary>
        String Error;
        string strsql;
        string str;
        /// <summary>
        /// Set by PicToString to the name of the resized upload, which is also the name stored on
        /// the server.
        /// </summary>
        string PicName;   //文件名
        DataSet DS;
        /// <summary>
        /// Each table is replaced by the latest query of its kind; DT_Record is read by index in
        /// step with the rows of _lvRecord and with the Records list.
        /// </summary>
        DataTable DT_ClassroomHealthCheck, DT_Grade, DT_Classes, DT_Record, DT_Ranking, DT_Dormitorys_Ranking, DT_Check_Date, DT_Scores;
        /// <summary>
        /// Four-column table for the dormitory detail tab; its columns are created in OnCreate and
        /// its rows are rebuilt on each _lvDetail_ItemClick.
        /// </summary>
        DataTable DT = new DataTable();
        DataRow DR;
        Spinner spGrade_Ranking_T, spClasses_T, spCheck_Date_T;
        ArrayAdapter AA;
        /// <summary>
        /// One backing list shared by every spinner; each fill clears it first and then wraps it in
        /// a new ArrayAdapter.
        /// </summary>
        ArrayList AL = new ArrayList();
        Button btnSave_T;    //评分
        Button btnPhoto_T;     //拍照评分模式的评分记载         
        /// <summary>
        /// Display strings for _lvRecord; index i belongs to item i+1, because the list's header
        /// row takes position 0.
        /// </summary>
        List<string> Records = new List<string>();
        ListView _lvRecord, _lvRanking, _lvDetail, _lvScores;
        View HeaderView, FooterView1, FooterView2, FooterView3;
        private ArrayAdapter<String> _adapter;
        /// <summary>
        /// True once the current dormitory already has a saved score, or when no dormitory matched
        /// the search; while it is true, saving and taking photos are refused.
        /// </summary>
        bool IsRecord;
        /// <summary>
        /// Photos still allowed for the current dormitory: reset to PhontMax by a search that needs
        /// new scoring, set to 0 when scoring is closed, and reduced by one after each upload.
        /// </summary>
        int CurrentPhotoCount = 3;   //当前减一后的拍照次数
        int PhontMax = 3;   //需要拍照几张
        /// <summary>
        /// Uploaded file names in upload order; at save, entry i becomes column Photo(i+1).
        /// </summary>
        ArrayList PhotoName = new ArrayList();//记载照片名称
        /// <summary>
        /// Photo names gathered for the dormitory shown in the detail tab; BtnLookPhoto_T_Click
        /// passes them on.
        /// </summary>
        List<string> PotoList = new List<string>();

        DataTable DT_Campus, DT_StoriedBuilding, DT_CurrentStudent;  //当前学生的信息
        Spinner spStoriedBuilding_T, spCampus_T;
        EditText etDormitory_Name_T;
        Button btnDown_T, btnUp_T, btnSearchDormitory_Name_T;
        TextView tvDormitory_Title_T;
        Button btnLookPhoto_T;
        Android.Views.InputMethods.InputMethodManager imm;
        /// <summary>
        /// Set from the row found by BtnSearch_T_Click and written as ResidentialAddress in the
        /// INSERT.
        /// </summary>
        string Current_Dormitorys_ID;
        string Current_Dormitorys_Name;

        /// <summary>
        /// Starting score at save; the Results of each chosen item are added to it.
        /// </summary>
        int FullMarks;   //满分
        /// <summary>
        /// Set in CheckHealthExaminationPerson; "1" means items are toggled on and off, and any
        /// other value means a points value is typed in for each item.
        /// </summary>
        string ScoreModel;   //评分模式  1-拍照评分模式
        TextView tvLabel;
        TabHost tabHost_Select;
        TabWidget tabs;
        EditText ET;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            // Locks the screen to portrait before the base call, so the layout is built only in
            // that orientation.
            this.RequestedOrientation = ScreenOrientation.Portrait;
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.layout_ClassroomHealthCheck);
            tvLabel = FindViewById<TextView>(Resource.Id.tvLabel);
            tvLabel.Text = "寝室卫生评分";
            //寝室楼
            strsql = string.Format(@"SELECT   DormitoryBuildingConfiguration.*
                                    FROM      DormitoryBuildingConfiguration
                                    WHERE   (ClassificationType = 1) AND (DataSetID = '{0}')", DoWebService.CurrentUser.DataSetID);
            // Each GetSqlDataSet call reports its status through Error; a failure here ends
            // OnCreate early, so none of the later views or handlers get set up.
            DS = DoWebService.GetSqlDataSet(DoWebService.CurrentUser, strsql, out Error);
            if (Error != "没有错误!")
            {
                ShowAlert(String.Format("{0}", Error), "提示");
                return;
            }
            // With no campus rows OnCreate stops here, so the spinners, tabs and lists below stay
            // unbound.
            if (DS.Tables[0].Rows.Count == 0)
            {
                return;
            }

            DT_Campus = DS.Tables[0];
            spCampus_T = FindViewById<Spinner>(Resource.Id.spCampus_T);
            // The handler is attached before the adapter is set, so the spinner's initial
            // selection of position 0 loads the buildings of the first campus.
            spCampus_T.ItemSelected += new EventHandler<AdapterView.ItemSelectedEventArgs>(this.SpCampus_T_ItemSelected);

            // AL is shared by all spinners, so it is cleared before each fill.
            AL.Clear();
            for (int i = 0; i < DT_Campus.Rows.Count; i++)
            {
                AL.Add(DT_Campus.Rows[i]["Name"].ToString());
            }
            AA = new ArrayAdapter(this, Resource.Layout.SpinnerLayout, AL);
            AA.SetDropDownViewResource(Resource.Layout.SpinnerDropLayout);
            spCampus_T.Adapter = AA;
            spStoriedBuilding_T = FindViewById<Spinner>(Resource.Id.spStoriedBuilding_T);
            btnDown_T = FindViewById<Button>(Resource.Id.btnDown_T);
            btnDown_T.Click += new EventHandler(this.BtnDown_T_Click);
            btnUp_T = FindViewById<Button>(Resource.Id.btnUp_T);
            btnUp_T.Click += new EventHandler(this.BtnUp_T_Click);
            tvDormitory_Title_T = FindViewById<TextView>(Resource.Id.tvDormitory_Title_T);
            etDormitory_Name_T = FindViewById<EditText>(Resource.Id.etDormitory_Name_T);
            btnSearchDormitory_Name_T = FindViewById<Button>(Resource.Id.btnSearchDormitory_Name_T);
            btnSearchDormitory_Name_T.Click += new EventHandler(this.BtnSearch_T_Click);

            // Role "1" is a student; a student with no dormitory on record cannot use the screen
            // and the activity closes.
            if (Guide.CurrentRole == "1")  //1--学生 2-老师
            {
                if (string.IsNullOrEmpty(Guide.Message_Student_ResidentialAddress))
                {
                    Toast.MakeText(this, String.Format("你没有住寝室，不能使用此功能."), ToastLength.Long).Show();
                    this.Finish();
                    return;
                }
                else
                {
                    // Looks up the student's own dormitory so the loop below can select its
                    // campus; if no campus ID matches, the spinner stays at position 0.
                    strsql = string.Format(@"SELECT   Dormitorys.*
                                    FROM      Dormitorys
                                    WHERE   (ID =  '{0}') AND (DataSetID = '{1}')", Guide.Message_Student_ResidentialAddress, DoWebService.CurrentUser.DataSetID);
                    DS = DoWebService.GetSqlDataSet(DoWebService.CurrentUser, strsql, out Error);
                    if (Error != "没有错误!")
                    {
                        ShowAlert(String.Format("{0}", Error), "提示");
                        return;
                    }
                    DT_CurrentStudent = DS.Tables[0];
                    for (int i = 0; i < DT_Campus.Rows.Count; i++)
                    {
                        if (DT_Campus.Rows[i]["ID"].ToString() == DT_CurrentStudent.Rows[0]["DormitoryBuilding_Campus_ID"].ToString())
                        {
                            spCampus_T.SetSelection(i);
                            break;
                        }
                    }
                }
            }


            //当前的系统参数
            DT_Grade = DoWebService.GetSystemParameters(DoWebService.CurrentUser, "37", null, out Error);   //当前的系统参数
            if (Error != "没有错误!")
            {
                ShowAlert(String.Format("{0}", Error), "提示");
                return;
            }
            AL.Clear();
            for (int i = 0; i < DT_Grade.Rows.Count; i++)
            {
                AL.Add(DT_Grade.Rows[i]["Name"].ToString());
            }
            AA = new ArrayAdapter(this, Resource.Layout.SpinnerLayout, AL);
            AA.SetDropDownViewResource(Resource.Layout.SpinnerDropLayout);
            spGrade_Ranking_T = FindViewById<Spinner>(Resource.Id.spGrade_Ranking_T);
            spGrade_Ranking_T.ItemSelected += new EventHandler<AdapterView.ItemSelectedEventArgs>(this.spGrade_Ranking_T_SelectedIndexChanged);
            spGrade_Ranking_T.Adapter = AA;

            //卫生评分时间
            L.Clear();
            // Takes at most three completed checks (State 2) of the department, newest first; the
            // spinner shows them as yyyy-MM-dd, and BindClassRanking maps the selected position
            // back to the row.
            strsql = string.Format(@"SELECT   TOP 3 ID, Title, CheckTime, cDepCode, DataSetID, State
                                    FROM      HealthExaminationMain
                                    WHERE   (cDepCode = '{0}') AND (DataSetID = '{1}') AND (State = 2)
                                    ORDER BY CheckTime desc", DoWebService.CurrentUser.cDepCode, DoWebService.CurrentUser.DataSetID);
            L.Add(strsql);
            DS = DoWebService.GetSqlDataSet(DoWebService.CurrentUser, String.Join(";", L.ToArray()), out Error);
            // On failure the grade handler is removed, so no grade selection calls
            // BindClassRanking while DT_Check_Date is unset.
            if (DS == null)
            {
                spGrade_Ranking_T.ItemSelected -= new EventHandler<AdapterView.ItemSelectedEventArgs>(this.spGrade_Ranking_T_SelectedIndexChanged);
                ShowAlert(Error, "提示");
                return;
            }
            DT_Check_Date = DS.Tables[0];

            AL.Clear();
            for (int i = 0; i < DT_Check_Date.Rows.Count; i++)
            {
                AL.Add(Convert.ToDateTime(DT_Check_Date.Rows[i]["CheckTime"].ToString()).ToString("yyyy-MM-dd"));
            }
            AA = new ArrayAdapter(this, Resource.Layout.SpinnerLayout, AL);
            AA.SetDropDownViewResource(Resource.Layout.SpinnerDropLayout);
            spCheck_Date_T = FindViewById<Spinner>(Resource.Id.spCheck_Date_T);
            // Both the date spinner and the grade spinner redraw the class ranking, so changing
            // either one refreshes the list.
            spCheck_Date_T.ItemSelected += new EventHandler<AdapterView.ItemSelectedEventArgs>(this.spCheck_Date_T_SelectedIndexChanged);
            spCheck_Date_T.Adapter = AA;

            btnSave_T = FindViewById<Button>(Resource.Id.btnSave_T);
            btnSave_T.Click += new EventHandler(this.BtnSave_T_Click);
            btnLookPhoto_T = FindViewById<Button>(Resource.Id.btnLookPhoto_T);
            btnLookPhoto_T.Click += new EventHandler(this.BtnLookPhoto_T_Click);


            //TabHost控件
            tabHost_Select = FindViewById<TabHost>(Resource.Id.tabHost_Select);
            // TabHost.Setup must be called before tabs are added to a TabHost found with
            // FindViewById.
            tabHost_Select.Setup();
            LinearLayout LLRecord = FindViewById<LinearLayout>(Resource.Id.llRecord);
            LinearLayout LLRanking = FindViewById<LinearLayout>(Resource.Id.llRanking);
            LinearLayout LLDetail = FindViewById<LinearLayout>(Resource.Id.llDetail);
            LinearLayout LLScores = FindViewById<LinearLayout>(Resource.Id.llScores);
            // This call also sets ScoreModel, which the record list header below depends on, so it
            // must stay ahead of that code.
            if (CheckHealthExaminationPerson())  //如果该生，被安排为卫生评分人员
            {
                TabHost.TabSpec specRecord = tabHost_Select.NewTabSpec("llRecord");
                specRecord.SetIndicator("卫生评分");
                specRecord.SetContent(Resource.Id.llRecord);
                tabHost_Select.AddTab(specRecord);
            }
            else
            {
                // A non-scorer gets no scoring tab, and its layout is hidden so it does not show
                // under the other tabs.
                LLRecord.Visibility = ViewStates.Invisible;
            }



            TabHost.TabSpec specRanking = tabHost_Select.NewTabSpec("llRanking");
            specRanking.SetIndicator("班级排名");
            specRanking.SetContent(Resource.Id.llRanking);
            tabHost_Select.AddTab(specRanking);

            TabHost.TabSpec specDetail = tabHost_Select.NewTabSpec("llDetail");
            specDetail.SetIndicator("班内排名");
            specDetail.SetContent(Resource.Id.llDetail);
            tabHost_Select.AddTab(specDetail);

            TabHost.TabSpec specScores = tabHost_Select.NewTabSpec("llScores");
            specScores.SetIndicator("寝室明细");
            specScores.SetContent(Resource.Id.llScores);
            tabHost_Select.AddTab(specScores);

            tabs = tabHost_Select.TabWidget;
            // Sets every added tab to a height of 120 pixels with 14dip title text; the count is
            // three or four, depending on whether the scoring tab was added.
            for (int i = 0; i < tabs.ChildCount; i++)
            {
                tabs.GetChildAt(i).LayoutParameters.Height = 120;
                tabs.GetChildAt(i).FindViewById<TextView>(Android.Resource.Id.Title).SetTextSize(Android.Util.ComplexUnitType.Dip, 14);

            }

            //班内记录
            _lvRecord = FindViewById<ListView>(Resource.Id.lvRecord);
            // Each list gets a header row at position 0 and a footer after the last row; the
            // item-click handlers skip both and subtract 1 to reach the table row.
            HeaderView = LayoutInflater.Inflate(Resource.Layout.lvDataTitle, null);
            _lvRecord.AddHeaderView(HeaderView);
            // The header wording follows the scoring mode: in mode "1" the third column names
            // exclusive items, and otherwise it shows the deduction.
            if (ScoreModel == "1")
            {
                TextView TitleRecord = (HeaderView).FindViewById<TextView>(Resource.Id.tvDataTitle);
                TitleRecord.Text = " 序号                     评分项                       互斥项";
            }
            else
            {
                TextView TitleRecord = (HeaderView).FindViewById<TextView>(Resource.Id.tvDataTitle);
                TitleRecord.Text = " 序号                     评分项                             扣分";
            }
            FooterView1 = LayoutInflater.Inflate(Resource.Layout.lvFooter, null);
            _lvRecord.AddFooterView(FooterView1);

            //班级排名
            _lvRanking = FindViewById<ListView>(Resource.Id.lvRanking);
            // Tapping a class in the ranking opens the dormitory ranking of that class for the
            // same check.
            _lvRanking.ItemClick += new EventHandler<AdapterView.ItemClickEventArgs>(this._lvRanking_ItemClick);
            HeaderView = LayoutInflater.Inflate(Resource.Layout.lvDataTitle, null);
            _lvRanking.AddHeaderView(HeaderView);
            TextView TitleRanking = (HeaderView).FindViewById<TextView>(Resource.Id.tvDataTitle);
            TitleRanking.Text = "           序号       班级                       总分       名次";
            FooterView2 = LayoutInflater.Inflate(Resource.Layout.lvFooter, null);
            _lvRanking.AddFooterView(FooterView2);

            //班内明细＋寝室排名
            _lvDetail = FindViewById<ListView>(Resource.Id.lvDetail);
            // Tapping a dormitory in the class's dormitory list opens its per-item detail.
            _lvDetail.ItemClick += new EventHandler<AdapterView.ItemClickEventArgs>(this._lvDetail_ItemClick);
            HeaderView = LayoutInflater.Inflate(Resource.Layout.lvDataTitle, null);
            _lvDetail.AddHeaderView(HeaderView);
            TextView TitleDetail = (HeaderView).FindViewById<TextView>(Resource.Id.tvDataTitle);
            TitleDetail.Text = "           序号             寝室                    结果      班内名次";
            FooterView3 = LayoutInflater.Inflate(Resource.Layout.lvFooter, null);
            _lvDetail.AddFooterView(FooterView3);


            //寝室明细
            _lvScores = FindViewById<ListView>(Resource.Id.lvScores);
            HeaderView = LayoutInflater.Inflate(Resource.Layout.lvDataTitle, null);
            _lvScores.AddHeaderView(HeaderView);
            TextView TitleScores = (HeaderView).FindViewById<TextView>(Resource.Id.tvDataTitle);
            TitleScores.Text = " 序号                     评分项                         满分        得分";
            // FooterView3 is reassigned to the footer of _lvScores; the footer already added to
            // _lvDetail stays in that list.
            FooterView3 = LayoutInflater.Inflate(Resource.Layout.lvFooter, null);
            _lvScores.AddFooterView(FooterView3);


            // These column names are the keys that _lvDetail_ItemClick writes into each row of DT.
            DT.Columns.Add(String.Format("序号"));
            DT.Columns.Add(String.Format("评分项"));
            DT.Columns.Add(String.Format("满分"));
            DT.Columns.Add(String.Format("得分"));




            //根据当前时间生成不同的文件名,以实现不同文件名来存储图片解决缓存问题
            originalFile = new Java.IO.File(Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryPictures), "zcb_pic_" + SystemClock.CurrentThreadTimeMillis() + ".png");
            finalFile = new Java.IO.File(Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryPictures), "zcb_pic_" + SystemClock.CurrentThreadTimeMillis() + ".png");


            //绑定图片0
            btnPhoto_T = FindViewById<Button>(Resource.Id.btnPhoto_T);
            // The activity itself is the click listener; OnClick tells buttons apart by view Id.
            btnPhoto_T.SetOnClickListener(this);


            //窗口占全屏
            IWindowManager manager = this.WindowManager;
            WindowManagerLayoutParams DecorView_Window = Window.Attributes;
            Android.Util.DisplayMetrics outMetrics = new Android.Util.DisplayMetrics();
            manager.DefaultDisplay.GetMetrics(outMetrics);
            DecorView_Window.Width = outMetrics.WidthPixels;
            Window.Attributes = DecorView_Window;

            //系统参数,得到寝室卫生评分满分
            DataTable DT_FullMarks = DoWebService.GetSystemParameters(DoWebService.CurrentUser, "75", DoWebService.CurrentUser.cDepCode, out Error);
            if (Error != "没有错误!")
            {
                ShowAlert(String.Format("{0}", Error), "提示");
                return;
            }
            if (DT_FullMarks.Rows.Count == 0)
            {
                Toast.MakeText(this, String.Format("周三寝室卫生评分满分没有设置，请与系统管理员联系。"), ToastLength.Long).Show();
                this.Finish();
                return;
            }

            // Parsed as an integer, so a stored value such as "100" is required here; it becomes
            // the starting score in BtnSave_T_Click.
            FullMarks = Convert.ToInt32(DT_FullMarks.Rows[0]["Value"].ToString());
        }

        private void BtnLookPhoto_T_Click(object sender, EventArgs e)
        {
            // The flag is cleared before the viewer activity starts.
            Guide.LookPhoto_Exit = false;
            Intent intent = new Intent();
            intent.SetClass(this, typeof(LookPhoto));
            string Photo = "";

            // Joins the names with ", " after each one, so ["a.png","b.png"] becomes "a.png,
            // b.png, " and is passed as the "Values" extra.
            for (int i = 0; i < PotoList.Count; i++)
            {
                Photo = Photo + PotoList[i].ToString() + ", ";
            }
            intent.PutExtra("Values", Photo);
            StartActivity(intent);
        }

        private void _lvDetail_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // Position 0 is the header and position Count+1 is the footer; for example, with 5
            // rows, taps on 0 and 6 are ignored.
            if (e.Position == 0 || DT_Dormitorys_Ranking.Rows.Count == e.Position - 1)
            {
                return;
            }
            else
            {
                //显示该寝室该时间的明细
                tabHost_Select.SetCurrentTabByTag("llScores");

                // Restricts to the clicked row's check and dormitory; the join gives one row per
                // scorer who scored that dormitory.
                str = " WHERE (HealthExaminationMain.State = 2)";
                str += string.Format(" AND HealthExaminationMain.DataSetID =  '{0}'", DoWebService.CurrentUser.DataSetID);
                str += string.Format(" AND HealthExaminationMain.ID  = '{0}'", DT_Dormitorys_Ranking.Rows[e.Position - 1]["ID"].ToString());
                str += string.Format(" AND HealthExaminationScores.ResidentialAddress  = '{0}'", DT_Dormitorys_Ranking.Rows[e.Position - 1]["ResidentialAddress"].ToString());
                strsql = string.Format(@"SELECT   HealthExaminationMain.ID, HealthExaminationScores.ID AS HealthExaminationScores_ID, HealthExaminationMain.Title, 
                                                    HealthExaminationMain.CheckTime, HealthExaminationMain.DataSetID, HealthExaminationMain.State, 
                                                    Person_Classes.Name AS Person_ClassesName, HealthExaminationPerson.ID AS HealthExaminationPerson_ID, 
                                                    tb_Person.Name AS Person_Name, HealthExaminationScores.Results, HealthExaminationScores.C_Number, 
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
                                                    Classes AS Person_Classes ON tb_Person.Classes_ID = Person_Classes.ID
                                    {0}
                                    ORDER BY Person_ClassesName ", str);
                DS = DoWebService.GetSqlDataSet(DoWebService.CurrentUser, strsql, out Error);
                if (Error != "没有错误!")
                {
                    ShowAlert(String.Format("{0}", Error), "提示");
                    return;
                }
                DT_Scores = DS.Tables[0];
                if (DT_Scores.Rows.Count == 0)
                {
                    return;
                }
                // The first row's C_Number sets how many C columns are read; every scorer row is
                // read with the same count.
                int Cnumber = Convert.ToInt32(DT_Scores.Rows[0]["C_Number"].ToString());

                DT.Rows.Clear();
                for (int j = 0; j < Cnumber; j++)
                {
                    DR = DT.NewRow();
                    DR["序号"] = j + 1;
                    // Each C column holds "name#fullmarks#result"; parts 0 and 1 fill the item
                    // name and full marks, and the score starts at 0 so it can be added up below.
                    DR["评分项"] = DT_Scores.Rows[0][string.Format("C{0}", j + 1)].ToString().Split('#')[0].ToString();
                    DR["满分"] = DT_Scores.Rows[0][string.Format("C{0}", j + 1)].ToString().Split('#')[1].ToString();
                    DR["得分"] = 0;
                    DT.Rows.Add(DR);
                }

                PotoList.Clear();

                // Adds part 2 of every scorer's C column for each item; for example, parts "2" and
                // "3" from two scorers give 5.
                for (int i = 0; i < DT_Scores.Rows.Count; i++)
                {
                    for (int j = 0; j < DT.Rows.Count; j++)
                    {
                        DT.Rows[j]["得分"] =Convert.ToDouble( DT.Rows[j]["得分"].ToString()) + Convert.ToDouble(DT_Scores.Rows[i][string.Format("C{0}", j + 1)].ToString().Split('#')[2].ToString());
                    }
                    //取照片
                    for (int j = 1; j <= 5; j++)
                    {
                        if (!string.IsNullOrEmpty(DT_Scores.Rows[i][string.Format("Photo{0}", j)].ToString()))
                        {
                            PotoList.Add(DT_Scores.Rows[i][string.Format("Photo{0}", j)].ToString());
                        }
                    }
                }
                // The photo button is enabled only when at least one photo name was found, and its
                // text shows the count.
                if (PotoList.Count == 0)     //没有拍照
                {
                    btnLookPhoto_T.Enabled = false;
                    btnLookPhoto_T.Text = string.Format("没有拍照", PotoList.Count);
                }
                else
                {
                    btnLookPhoto_T.Enabled = true;
                    btnLookPhoto_T.Text = string.Format("显示照片({0}张)", PotoList.Count);
                }



                // Divides each summed item by the number of scorer rows and rounds to 2 places; 5
                // over 2 rows gives 2.5.
                for (int j = 0; j < DT.Rows.Count; j++)
                {
                    DT.Rows[j]["得分"] = System.Math.Round(Convert.ToDouble( Convert.ToDouble( DT.Rows[j]["得分"].ToString())/ DT_Scores.Rows.Count) ,2);
                }


                Adapter_Check_3 MsgAdapter = new Adapter_Check_3(this, DT);
                _lvScores.Adapter = MsgAdapter;
            }
        }

        /// <summary>
        /// 检查当前登录账户是否有卫生评分的资格
        /// </summary>
        /// <returns>ture 有，false 没有</returns>
        private bool CheckHealthExaminationPerson()
        {
            L.Clear();
            // Finds today's completed checks (CheckTime equal to today at midnight, State 2) in
            // which the logged-in account's StudentID is a listed scorer.
            strsql = string.Format(@"SELECT   HealthExaminationMain.ID, HealthExaminationMain.Title, HealthExaminationMain.CheckTime, 
                                                        HealthExaminationMain.DataSetID, HealthExaminationMain.State, 
                                                        HealthExaminationPerson.ID AS HealthExaminationPerson_ID, HealthExaminationPerson.Person_isid, 
                                                        tb_Person.StudentID
                                        FROM      HealthExaminationMain INNER JOIN
                                                        HealthExaminationPerson ON 
                                                        HealthExaminationMain.ID = HealthExaminationPerson.HealthExaminationMain_ID INNER JOIN
                                                        tb_Person ON HealthExaminationPerson.Person_isid = tb_Person.isid
                                        WHERE   (HealthExaminationMain.CheckTime = CONVERT(DATETIME, '{0} 00:00:00', 102)) AND 
                                                        (HealthExaminationMain.DataSetID = '{1}') AND (HealthExaminationMain.State = 2) AND (tb_Person.StudentID = N'{2}')", DateTime.Now.ToString("yyyy-MM-dd"), DoWebService.CurrentUser.DataSetID, DoWebService.CurrentUser.Account);
            L.Add(strsql);
            DS = DoWebService.GetSqlDataSet(DoWebService.CurrentUser, String.Join(";", L.ToArray()), out Error);
            if (Error != "没有错误!")
            {
                ShowAlert(String.Format("{0}", Error), "提示");
                return false;
            }
            // Row 0's HealthExaminationPerson_ID is the key used by the INSERT in BtnSave_T_Click.
            DT_ClassroomHealthCheck = DS.Tables[0];

            // Reads the scoring mode for the department; with no row, ScoreModel stays unset and
            // the method returns false, so the scoring tab is not added.
            DataTable DT = DoWebService.GetSystemParameters(DoWebService.CurrentUser, "109", DoWebService.CurrentUser.cDepCode, out Error);
            if (DT.Rows.Count == 0)
            {
                ShowAlert("周三寝室卫生评分模式没有设置，请联系系统管理员。", "提示");
                return false;
            }
            ScoreModel = DT.Rows[0]["Value"].ToString();
            // Grants scoring only when exactly one row matches; zero rows, or the account listed
            // on more than one of today's checks, returns false.
            if (DT_ClassroomHealthCheck.Rows.Count == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 评分记载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnSave_T_Click(object sender, EventArgs e)
        {
            // Ignores a tap within 500 ms of the last accepted tap, so a double tap cannot insert
            // twice.
            if (Utils.isFastDoubleClick())
            {
                return;
            }
            if (IsRecord)
            {
                ShowAlert(String.Format("{0}寝室的记录已经录入！", Current_Dormitorys_Name, Error), "提示");
                return;
            }


            // DT_Record is null until a search has run, so saving before any search does nothing.
            if (DT_Record == null)
            {
                return;
            }
            string SaveSql = "", ItemValues = "";
            // First pass only checks the rules in Value3; nothing is built until every row passes.
            for (int i = 0; i < DT_Record.Rows.Count; i++)
            {
                if (string.IsNullOrEmpty(DT_Record.Rows[i]["Value3"].ToString()))
                {
                    ShowAlert(String.Format("Value3参数缺失，请联系系统管理员。"), "提示");
                    return;
                }

                string Value3 = DT_Record.Rows[i]["Value3"].ToString();
                // Value3 of the form "items?count" means that, out of the colon-separated 1-based
                // item numbers, exactly count must have a Results value. For example, "1:2?1"
                // checks rows 0 and 1, and exactly one must be set.
                if (Value3.Contains("?"))
                {
                    string[] v3 = Value3.Split('?');    //二
                    string[] items = v3[0].Split(':');    //1-2  
                    int Number = Convert.ToInt32(v3[1]);
                    int ckN = 0;
                    for (int J = 0; J < items.Length; J++)
                    {
                        // In typed-points mode, items cleared as exclusive hold "0", which is not
                        // empty, so they count as chosen here.
                        if (!string.IsNullOrEmpty(DT_Record.Rows[Convert.ToInt32(items[J]) - 1]["Results"].ToString()))
                        {
                            ckN += 1;
                        }
                    }
                    if (Number != ckN)
                    {
                        ShowAlert(String.Format("{0}项需选其{1}，请选择完整。", v3[0], v3[1]), "提示");
                        return;
                    }
                }
                else
                {
                    // Value3 "1" marks a single required item; any other value without "?" is not
                    // checked.
                    if (DT_Record.Rows[i]["Value3"].ToString() == "1")
                    {
                        if (string.IsNullOrEmpty(DT_Record.Rows[i]["Results"].ToString()))
                        {
                            ShowAlert(String.Format("{0}是必选项。", DT_Record.Rows[i]["Name"].ToString()), "提示");
                            return;
                        }
                    }
                }

            }

            SaveSql = "";
            ItemValues = "";
            // Score = FullMarks plus each non-empty Results; for example, 100 with results -2 and
            // -1.5 gives 96.5.
            double Score = FullMarks;
            for (int i = 0; i < DT_Record.Rows.Count; i++)
            {
                // Item i+1 is written to column C(i+1) as "Name#Value1#Results", with "#0" when
                // nothing was chosen, which is the format BtnSearch_T_Click and
                // _lvDetail_ItemClick later split on '#'.
                SaveSql += string.Format("C{0}, ", i + 1);
                if (string.IsNullOrEmpty(DT_Record.Rows[i]["Results"].ToString()))
                {
                    ItemValues += string.Format("'{0}', ", DT_Record.Rows[i]["Name"].ToString() + "#" + DT_Record.Rows[i]["Value1"].ToString() + "#0");    //变量
                }
                else
                {
                    ItemValues += string.Format("'{0}', ", DT_Record.Rows[i]["Name"].ToString() + "#" + DT_Record.Rows[i]["Value1"].ToString() + "#" + DT_Record.Rows[i]["Results"].ToString());    //变量
                    Score += Convert.ToDouble(DT_Record.Rows[i]["Results"].ToString());
                }
            }
            // Photo columns follow the item columns in upload order, one for each uploaded name.
            for (int i = 0; i < PhotoName.Count; i++)
            {
                SaveSql += string.Format("Photo{0}, ", i + 1);
                ItemValues += string.Format("'{0}', ", PhotoName[i]);
            }

            L.Clear();
            // Substring drops the trailing ", " from both lists; C_Number stores how many item
            // columns were written, which is the count readers loop over.
            strsql = string.Format(@"INSERT INTO HealthExaminationScores
                                       (HealthExaminationPerson_ID, ResidentialAddress, Results, C_Number, {0})
                                     VALUES  
                                        ({1}, {2}, {3}, {4}, {5})", SaveSql.Substring(0, SaveSql.Length - 2), DT_ClassroomHealthCheck.Rows[0]["HealthExaminationPerson_ID"].ToString(), Current_Dormitorys_ID, Score, DT_Record.Rows.Count, ItemValues.Substring(0, ItemValues.Length - 2));
            L.Add(strsql);
            // A return of -1 is a failure; on success the dormitory is marked recorded and the
            // item taps are unhooked, so the entry cannot be changed.
            if (DoWebService.ExecSqlCommandExt(DoWebService.CurrentUser, L.ToArray(), out Error) == -1)
            {
                ShowAlert(String.Format("{0}寝室评分记载失败！: {1}", Current_Dormitorys_Name, Error), "提示");
                return;
            }
            else
            {
                IsRecord = true;
                _lvRecord.ItemClick -= new EventHandler<AdapterView.ItemClickEventArgs>(this._lvRecord_ItemClick);
                Toast.MakeText(this, String.Format("{0}寝室评分成功记载！", Current_Dormitorys_Name), ToastLength.Long).Show();
            }
        }

        private void _lvRecord_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            if (Utils.isFastDoubleClick())
            {
                return;
            }
            // Skips the header at position 0 and the footer at position Count+1; row e.Position-1
            // of DT_Record is the tapped item.
            if (e.Position == 0 || DT_Record.Rows.Count == e.Position - 1)
            {
                return;
            }
            // Toggle mode: an empty item is set to its Value1 and highlighted, and tapping a set
            // item clears it.
            if (ScoreModel == "1")   //拍照评分模式
            {
                if (string.IsNullOrEmpty(DT_Record.Rows[e.Position - 1]["Results"].ToString()))
                {
                    DT_Record.Rows[e.Position - 1]["Results"] = DT_Record.Rows[e.Position - 1]["Value1"];
                    e.View.SetBackgroundColor(new Android.Graphics.Color(160, 82, 45));

                    // Value2 lists 1-based item numbers separated by commas and ending with a
                    // comma; the loop stops before the last element, so "2,3," clears items 2 and
                    // 3.
                    string[] Value2 = DT_Record.Rows[e.Position - 1]["Value2"].ToString().Split(',');   //互斥
                    if (Value2 != null)
                    {
                        for (int j = 0; j < Value2.Length - 1; j++)
                        {
                            DT_Record.Rows[Convert.ToInt32(Value2[j]) - 1]["Results"] = "";
                            // List position n holds item n, because of the header, so the child
                            // index is n minus FirstVisiblePosition; rows that are not on screen
                            // give null and only their Results are cleared.
                            View child = _lvRecord.GetChildAt(Convert.ToInt32(Value2[j]) - _lvRecord.FirstVisiblePosition);
                            if (child != null)
                            {
                                child.SetBackgroundColor(Android.Graphics.Color.Transparent);
                            }
                        }
                    }
                }
                else
                {
                    DT_Record.Rows[e.Position - 1]["Results"] = "";
                    e.View.SetBackgroundColor(Android.Graphics.Color.Transparent);
                }
            }
            else
            {
                // Points mode: exclusive items are set to "0" and their display strings rebuilt
                // before the dialog for the tapped item opens.
                string[] Value2 = DT_Record.Rows[e.Position - 1]["Value2"].ToString().Split(',');   //互斥
                if (Value2 != null)
                {
                    for (int j = 0; j < Value2.Length - 1; j++)
                    {
                        DT_Record.Rows[Convert.ToInt32(Value2[j]) - 1]["Results"] = "0";
                        Records[Convert.ToInt32(Value2[j]) - 1] = string.Format("{0} {1}       {2}", CEncoder.GetFixedLength_PadLeft((Convert.ToInt32(Value2[j])).ToString(), 2, ' ', false), CEncoder.GetFixedLength_PadRight(DT_Record.Rows[Convert.ToInt32(Value2[j]) - 1]["Name"].ToString() + string.Format("({0})", DT_Record.Rows[Convert.ToInt32(Value2[j]) - 1]["Value1"].ToString()), 23, ' ', true), CEncoder.GetFixedLength_PadLeft(DT_Record.Rows[Convert.ToInt32(Value2[j]) - 1]["Results"].ToString(), 4, ' ', false));
                    }
                }

                AlertDialog.Builder alert = new AlertDialog.Builder(this);
                // The title shows the item name with the absolute value of Value1, the most that
                // can be entered.
                alert.SetTitle(DT_Record.Rows[e.Position - 1]["Name"].ToString() + string.Format("({0})", Math.Abs(Convert.ToDouble(DT_Record.Rows[e.Position - 1]["Value1"].ToString()))));
                ET = new EditText(this);
                ET.InputType = InputTypes.NumberFlagDecimal | InputTypes.ClassNumber;
                alert.SetView(ET);
                alert.SetIcon(Resource.Drawable.MsgBox_Information_64);
                alert.SetPositiveButton("确定", (senderAlert, args) =>
                {
                    if (string.IsNullOrEmpty(this.ET.Text))
                    {
                        ShowAlert(String.Format("值不能为空！"), "提示");
                        return;
                    }
                    try
                    {
                        // Only checks that the text parses as a number; a parse failure hides the
                        // keyboard and shows an alert instead of saving.
                        Convert.ToDouble(this.ET.Text);
                    }
                    catch
                    {
                        hidekeyboard(ET);
                        ShowAlert(String.Format("输入的值必须是实型数！"), "提示");
                        return;
                    }
                    // Accepts only 0 to |Value1|; with Value1 5, an entry of 6 or -1 is refused.
                    if (!(Convert.ToDouble(this.ET.Text) >= 0 && Convert.ToDouble(this.ET.Text) <= Math.Abs(Convert.ToDouble(DT_Record.Rows[e.Position - 1]["Value1"].ToString()))))
                    {
                        hidekeyboard(ET);
                        ShowAlert(String.Format("输入的值只能在0-{0}之间！", Math.Abs(Convert.ToDouble(DT_Record.Rows[e.Position - 1]["Value1"].ToString()))), "提示");
                        return;
                    }

                    // Stores the deduction as a negative value: Value1 5 and an entry of 3 give
                    // -(5 - 3) = -2.
                    DT_Record.Rows[e.Position - 1]["Results"] = -(Math.Abs(Convert.ToDecimal(DT_Record.Rows[e.Position - 1]["Value1"].ToString())) - Convert.ToDecimal(this.ET.Text));
                    Records[e.Position - 1] = string.Format("{0} {1}       {2}", CEncoder.GetFixedLength_PadLeft(e.Position.ToString(), 2, ' ', false), CEncoder.GetFixedLength_PadRight(DT_Record.Rows[e.Position - 1]["Name"].ToString() + string.Format("({0})", DT_Record.Rows[e.Position - 1]["Value1"].ToString()), 23, ' ', true), CEncoder.GetFixedLength_PadLeft(DT_Record.Rows[e.Position - 1]["Results"].ToString(), 4, ' ', false));
                    // A new adapter over Records is set, so the list redraws with the updated row.
                    _adapter = new ArrayAdapter<string>(this, Resource.Layout.Row_lvAttendance, Records);
                    _lvRecord.Adapter = _adapter;
                    hidekeyboard(ET);
                });
                alert.SetNegativeButton("取消", (senderAlert, args) =>
                {
                    hidekeyboard(ET);
                });
                // The dialog is shown first and the keyboard forced open for its EditText, so a
                // value can be typed at once.
                RunOnUiThread(() =>
                {
                    alert.Show();
                    showkeyboard(ET);
                });
            }
        }
        ///<summary>
        /// 显示软键盘
        /// </summary>
        private void showkeyboard(Android.Widget.EditText userinput)
        {
            // The field must have focus so that the forced keyboard types into it.
            userinput.RequestFocus();
            imm = (Android.Views.InputMethods.InputMethodManager)GetSystemService(Android.Content.Context.InputMethodService);
            imm.ToggleSoftInput(Android.Views.InputMethods.ShowFlags.Forced, Android.Views.InputMethods.HideSoftInputFlags.None);
        }
        /// <summary>
        /// 隐藏软键盘
        /// </summary>
        private void hidekeyboard(Android.Widget.EditText userinput)
        {
            imm = (Android.Views.InputMethods.InputMethodManager)GetSystemService(Android.Content.Context.InputMethodService);
            // Hides the keyboard using the EditText's window token; a field that is not attached
            // to a window has no token to pass.
            imm.HideSoftInputFromWindow(userinput.WindowToken, Android.Views.InputMethods.HideSoftInputFlags.None);
        }

        //班级排名 
        private void _lvRanking_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // Same header and footer skip as the other lists; row e.Position-1 of DT_Ranking is
            // the tapped class.
            if (e.Position == 0 || DT_Ranking.Rows.Count == e.Position - 1)
            {
                return;
            }
            else
            {
                //显示该班级该时间的寝室排名
                tabHost_Select.SetCurrentTabByTag("llDetail");

                str = " WHERE (HealthExaminationMain.State = 2)";
                // Filters by the grade selected now, plus the clicked row's check ID and class,
                // and only rooms in building entries of classification 2.
                str += string.Format(" AND Classes.Grade_ID = {0}", DT_Grade.Rows[spGrade_Ranking_T.SelectedItemPosition]["Value"].ToString());
                str += string.Format(" AND HealthExaminationMain.cDepCode =  '{0}'", DoWebService.CurrentUser.cDepCode);
                str += string.Format(" AND HealthExaminationMain.DataSetID =  '{0}'", DoWebService.CurrentUser.DataSetID);
                str += string.Format(" AND HealthExaminationMain.ID  = '{0}'", DT_Ranking.Rows[e.Position - 1]["ID"].ToString());
                str += string.Format(" AND Dormitorys.Classes_ID  = '{0}'", DT_Ranking.Rows[e.Position - 1]["Classes_ID"].ToString());
                str += string.Format(" AND DormitoryBuildingConfiguration.ClassificationType = 2");
                // Groups by dormitory, so Results is that dormitory's average over its score rows;
                // for example, 96 and 94 give 95. RANK orders the averages descending, and tied
                // averages share a rank.
                strsql = string.Format(@"SELECT   RANK() Over (order by SUM(HealthExaminationScores.Results) / COUNT(HealthExaminationScores.ResidentialAddress) desc ) AS Ranking, HealthExaminationMain.ID, HealthExaminationMain.Title, HealthExaminationMain.CheckTime, 
                                                    HealthExaminationMain.DataSetID, HealthExaminationMain.State, Classes.Grade_ID, Classes.ID AS Classes_ID, 
                                                    Classes.Name AS Classes_Name, SUM(HealthExaminationScores.Results) AS Sum_Results, 
                                                    COUNT(HealthExaminationScores.ResidentialAddress) AS NumberStatistical, SUM(HealthExaminationScores.Results) 
                                                    / COUNT(HealthExaminationScores.ResidentialAddress) AS Results,
                                                    HealthExaminationScores.ResidentialAddress, Dormitorys.Name AS Dormitorys_Name, Dormitorys.Sex,  DormitoryBuildingConfiguration.Name AS Building_StoriedBuilding_Name
                                    FROM      HealthExaminationMain INNER JOIN
                                                    HealthExaminationPerson ON 
                                                    HealthExaminationMain.ID = HealthExaminationPerson.HealthExaminationMain_ID INNER JOIN
                                                    tb_Person ON HealthExaminationPerson.Person_isid = tb_Person.isid INNER JOIN
                                                    HealthExaminationScores ON 
                                                    HealthExaminationPerson.ID = HealthExaminationScores.HealthExaminationPerson_ID INNER JOIN
                                                    Dormitorys ON HealthExaminationScores.ResidentialAddress = Dormitorys.ID INNER JOIN
                                                    Classes ON Dormitorys.Classes_ID = Classes.ID INNER JOIN
                                                    DormitoryBuildingConfiguration ON 
                                                    Dormitorys.DormitoryBuilding_StoriedBuilding_ID = DormitoryBuildingConfiguration.ID
                                    {0}
                                    GROUP BY HealthExaminationMain.ID, HealthExaminationMain.Title, HealthExaminationMain.CheckTime, 
                                                    HealthExaminationMain.DataSetID, HealthExaminationMain.State, Classes.Grade_ID, Classes.Name, Classes.ID, 
                                    HealthExaminationScores.ResidentialAddress, Dormitorys.Name, Dormitorys.Sex, DormitoryBuildingConfiguration.Name
                                    ORDER BY Results DESC", str);
                DS = DoWebService.GetSqlDataSet(DoWebService.CurrentUser, strsql, out Error);
                if (Error != "没有错误!")
                {
                    ShowAlert(String.Format("{0}", Error), "提示");
                    return;
                }
                DT_Dormitorys_Ranking = DS.Tables[0];

                Adapter_DormitoryHealthCheck_2 MsgAdapter = new Adapter_DormitoryHealthCheck_2(this, DT_Dormitorys_Ranking);
                _lvDetail.Adapter = MsgAdapter;

            }
        }

        private void spCheck_Date_T_SelectedIndexChanged(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            BindClassRanking();
        }

        private void spGrade_Ranking_T_SelectedIndexChanged(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            BindClassRanking();
        }

        /// <summary>
        /// Called by both spinner handlers; with no check dates there is nothing to rank.
        /// </summary>
        private void BindClassRanking()
        {
            if (DT_Check_Date.Rows.Count == 0)
            {
                return;
            }
            str = " WHERE (HealthExaminationMain.State = 2)";
            // The grade and date filters come from the spinners' current positions, mapped back
            // into DT_Grade and DT_Check_Date.
            str += string.Format(" AND Classes.Grade_ID = {0}", DT_Grade.Rows[spGrade_Ranking_T.SelectedItemPosition]["Value"].ToString());
            str += string.Format(" AND HealthExaminationMain.DataSetID =  '{0}'", DoWebService.CurrentUser.DataSetID);
            str += string.Format(" AND HealthExaminationMain.cDepCode =  '{0}'", DoWebService.CurrentUser.cDepCode);
            str += string.Format(@" AND HealthExaminationMain.CheckTime  = CONVERT(DATETIME, '{0} 00:00:00', 102)", Convert.ToDateTime(DT_Check_Date.Rows[spCheck_Date_T.SelectedItemPosition]["CheckTime"].ToString()).ToString("yyyy-MM-dd"));
            // Groups by class, so Results averages every score row of the class's dormitories;
            // classes with equal averages share a RANK value, and the next rank is skipped.
            strsql = string.Format(@"SELECT  RANK() Over (order by SUM(HealthExaminationScores.Results) / COUNT(HealthExaminationScores.ResidentialAddress) desc ) AS Ranking,  HealthExaminationMain.ID, HealthExaminationMain.Title, HealthExaminationMain.CheckTime, 
                                                    HealthExaminationMain.DataSetID, HealthExaminationMain.State, Classes.Grade_ID, Classes.ID AS Classes_ID, 
                                                    Classes.Name AS Classes_Name, SUM(HealthExaminationScores.Results) AS Sum_Results, 
                                                    COUNT(HealthExaminationScores.ResidentialAddress) AS NumberStatistical, SUM(HealthExaminationScores.Results) 
                                                    / COUNT(HealthExaminationScores.ResidentialAddress) AS Results
                                    FROM      HealthExaminationMain INNER JOIN
                                                    HealthExaminationPerson ON 
                                                    HealthExaminationMain.ID = HealthExaminationPerson.HealthExaminationMain_ID INNER JOIN
                                                    tb_Person ON HealthExaminationPerson.Person_isid = tb_Person.isid INNER JOIN
                                                    HealthExaminationScores ON 
                                                    HealthExaminationPerson.ID = HealthExaminationScores.HealthExaminationPerson_ID INNER JOIN
                                                    Dormitorys ON HealthExaminationScores.ResidentialAddress = Dormitorys.ID INNER JOIN
                                                    Classes ON Dormitorys.Classes_ID = Classes.ID
                                    {0}
                                    GROUP BY HealthExaminationMain.ID, HealthExaminationMain.Title, HealthExaminationMain.CheckTime, 
                                                    HealthExaminationMain.DataSetID, HealthExaminationMain.State, Classes.Grade_ID, Classes.Name, Classes.ID
                                    ORDER BY Results DESC", str);
            DS = DoWebService.GetSqlDataSet(DoWebService.CurrentUser, strsql, out Error);
            if (Error != "没有错误!")
            {
                ShowAlert(String.Format("{0}", Error), "提示");
                return;
            }
            DT_Ranking = DS.Tables[0];

            Adapter_Check_2 MsgAdapter = new Adapter_Check_2(this, DT_Ranking);
            _lvRanking.Adapter = MsgAdapter;
        }
        ///班级
        private void spGrade_T_SelectedIndexChanged(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            str = " WHERE   (Parameters_Grade.ID = 37) AND (Classes.IsDele = 0)  AND (Classes.Status = 1)";  //系统参数年级,37 在校 ,  0--未删除
            if (!string.IsNullOrEmpty(DoWebService.CurrentUser.cDepCode))
            {
                str += string.Format(" and Classes.cDepCode = '{0}'", DoWebService.CurrentUser.cDepCode.Replace("'", "''"));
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
            if (Error != "没有错误!")
            {
                ShowAlert(String.Format("{0}", Error), "提示");
                return;
            }
            DT_Classes = DS.Tables[0];

            AL.Clear();
            for (int i = 0; i < DT_Classes.Rows.Count; i++)
            {
                AL.Add(DT_Classes.Rows[i]["Name"].ToString());
            }
            AA = new ArrayAdapter(this, Resource.Layout.SpinnerLayout, AL);
            AA.SetDropDownViewResource(Resource.Layout.SpinnerDropLayout);
            spClasses_T.Adapter = AA;
        }
        ///<summary>
        /// 中间窗体显示AlertDialog
        /// </summary>
        public void ShowAlert(String message, String Title)
        {
            // Builds a one-button dialog from a custom layout; the second button is hidden and OK
            // only dismisses it.
            View dialogview = LayoutInflater.Inflate(Resource.Layout.MsgDialog_ID, null);
            AlertDialog alertDialog = new AlertDialog.Builder(this).Create();
            TextView MsgDialog_TL = (TextView)dialogview.FindViewById(Resource.Id.MsgDialog_ID_TL);
            TextView MsgDialog_MessageTV = (TextView)dialogview.FindViewById(Resource.Id.MsgDialog_ID_MessageTV);
            Button MsgDialog_OkBtn = (Button)dialogview.FindViewById(Resource.Id.MsgDialog_ID_OkBTn);
            Button MsgDialog_NoBtn = (Button)dialogview.FindViewById(Resource.Id.MsgDialog_ID_NoBTn);
            MsgDialog_TL.Text = Title;
            MsgDialog_MessageTV.Text = message;
            // Callers return right after calling ShowAlert; the dialog does not block, so code
            // after the call keeps running.
            MsgDialog_OkBtn.Click += (a, b) => {
                alertDialog.Dismiss();
            };
            MsgDialog_NoBtn.Visibility = ViewStates.Gone;

            alertDialog.SetView(dialogview);
            // Shown on the UI thread; the window background is removed so the custom layout's own
            // look shows, and the area outside is dimmed by 0.4.
            RunOnUiThread(() => {
                alertDialog.Show();
                alertDialog.Window.SetBackgroundDrawable(null);
                alertDialog.Window.SetDimAmount(0.4f);  //对话框以外部分系数,1为默认值
            });
        }
        /// <summary>
        /// 寝室图片到FTP
        /// </summary>
        /// <param name="sourceFile">源图</param>
        private void PicToString(string sourceFile)
        {
            System.IO.FileInfo objBitmap = new System.IO.FileInfo(sourceFile);
            // The new name is "Score_" plus a timestamp to the millisecond and the source file's
            // extension, so each upload gets its own name.
            PicName = "Score_" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + System.IO.Path.GetExtension(objBitmap.Name);
            string desFile = System.IO.Path.GetDirectoryName(sourceFile) + "/" + PicName;
            // Writes a resized copy next to the source file, limited to the configured maximum
            // width and height; the size check and upload below use that copy.
            ZipTools.ResizeImage(sourceFile, desFile, CommonParameters.ImageMaxWidth, CommonParameters.ImageMaxHeight);
            objBitmap = new System.IO.FileInfo(desFile);
            // Files larger than CommonParameters.ImageSize are not uploaded; the alert shows the
            // limit in MB with one decimal, for example 2097152 shows as "2.0".
            if (objBitmap.Length <= CommonParameters.ImageSize)     //图片字节数1M=1048576字节
            {
                FtpWebRequest request = (FtpWebRequest)FtpWebRequest.Create("ftp://" + CommonParameters.ftpServerIP + "/" + PicName);       //PicName图片名称，如需要创建文件夹，直接将路径写在图片名称前
                // FTP credentials are fetched once and kept in Guide, so later uploads reuse them.
                if (Guide.FTP_User == null)
                {
                    DoWebService.GetFTP(DoWebService.CurrentUser, "120", out Guide.FTP_User, out Guide.FTP_Pass, out Error);
                    if (Error != "没有错误!")
                    {
                        ShowAlert(Error, "提示");
                        return;
                    }
                }
                request.Credentials = new NetworkCredential(Guide.FTP_User, Guide.FTP_Pass);
                request.KeepAlive = false;
                request.Method = WebRequestMethods.Ftp.UploadFile;
                request.UseBinary = true;
                request.ContentLength = objBitmap.Length;
                // Copies the file to the FTP request stream in 2048-byte chunks until Read returns
                // 0.
                int buffLength = 2048;             // 缓冲大小设置为2kb  
                byte[] buff = new byte[buffLength];
                int contentLen;
                System.IO.FileStream fs = objBitmap.OpenRead();              // 打开一个文件流 (System.IO.FileStream) 去读上传的文件
                try
                {
                    System.IO.Stream strm = request.GetRequestStream();          // 把上传的文件写入流

                    contentLen = fs.Read(buff, 0, buffLength);         // 每次读文件流的2kb
                    while (contentLen != 0)                            // 流内容没有结束
                    {
                        strm.Write(buff, 0, contentLen);               // 把内容从file stream 写入 upload stream
                        contentLen = fs.Read(buff, 0, buffLength);     // 继续流的内容
                    }

                    strm.Close();                                      // 关闭流 
                    fs.Close();                                        // 关闭文件


                    // A photo counts only after the upload finishes: its name is added for the
                    // Photo columns and the remaining count on the button goes down by one.
                    PhotoName.Add(PicName);
                    btnPhoto_T.Text = string.Format("拍照({0})", --CurrentPhotoCount);
                }
                catch (Exception ex)
                {
                    ShowAlert(ex.Message, "上传出错");
                }
            }
            else   //拒绝上传
            {
                ShowAlert(String.Format("图片大小需要在{0}M以内！", (CommonParameters.ImageSize / 1048576.0).ToString("0.0")), "提示");
                return;
            }
        }

        public void OnClick(View v)
        {
            switch (v.Id)
            {
                case Resource.Id.btnPhoto_T:     //拍照评分模式的评分记载
                    try
                    {
                        // Photos are refused once the dormitory is recorded, and when no photos
                        // remain (CurrentPhotoCount 0).
                        if (IsRecord)
                        {
                            ShowAlert(String.Format("{0}寝室的记录已经录入！", Current_Dormitorys_Name, Error), "提示");
                            return;
                        }
                        else
                        {
                            if (CurrentPhotoCount - 1 < 0)
                            {
                                ShowAlert(String.Format("最多拍照{0}张", PhontMax), "提示");
                                return;
                            }
                            // Starts the chain: camera result, then crop, then upload, each step
                            // triggered from OnActivityResult.
                            CutImageByCamera();
                        }
                    }
                    catch (Exception ex)
                    {
                        Toast.MakeText(this, "App Camera Error:" + ex.InnerException, ToastLength.Short).Show();
                    }
                    break;
                case Resource.Id.btnSelectImgView:
                    try
                    {
                        // Gallery path: picking an image leads to the same crop and upload steps
                        // as the camera.
                        CutImageByImgStore();
                    }
                    catch (System.Exception ex)
                    {
                        Toast.MakeText(this, "App Select Photo Gallery Error:" + ex.InnerException, ToastLength.Short).Show();
                    }
                    break;
            }
        }
        /// <summary>
        /// 原图的路径，不要直接获取原图，这种方式获得的bitmap没有经过系统的消除齿尖的过程，显示起来十分锯齿，建议所有图片都经过PrimaryPhotoPath处理一下再显示。
        /// </summary>
        /// <param name="requestCode"></param>
        /// <param name="ResultStatus"></param>
        /// <param name="data"></param>
        protected override void OnActivityResult(int requestCode, [Android.Runtime.GeneratedEnum] Result ResultStatus, Intent data)
        {
            // A cancelled or failed step ends the chain, so nothing is uploaded and no photo is
            // counted.
            if (ResultStatus != Result.Ok)
                return;
            //显示
            if (requestCode == Display_RequestCode)
            {
                Intent photoPickerIntent = new Intent();
                photoPickerIntent.SetData(Android.Net.Uri.FromFile(finalFile));
                base.SetResult(Result.Ok, photoPickerIntent);
                PicToString(finalFile.ToString());
            }

            //照相裁剪
            if (requestCode == Camera_RequestCode)
            {
                CropRawPhoto(Android.Net.Uri.FromFile(originalFile));
            }

            //相册裁剪
            if (requestCode == PhotoGallery_RequestCode)
            {
                // On API 19 and later, the gallery returns a document or content URI, which is
                // converted to a file path and rewrapped as a file URI before cropping.
                if ((int)Android.OS.Build.VERSION.SdkInt >= 19)
                {
                    Android.Net.Uri uri = Android.Net.Uri.Parse("file://" + GetPath(BaseContext, data.Data));
                    data.SetData(uri);
                }

                CropRawPhoto(data.Data);
            }
        }
        /// <summary>
        /// 拍照获取图片
        /// </summary>
        private void CutImageByCamera()
        {
            var context = this;
            if (context == null)
            {
                return;
            }

            //调用系统相机
            Intent takePictureIntent = new Intent(Android.Provider.MediaStore.ActionImageCapture);
            //启动系统照相机应用
            if (Build.VERSION.SdkInt >= BuildVersionCodes.N)
            {
                //兼容android7.0 使用共享文件的形式
                File path = new File(originalFile.AbsolutePath);
                Android.Net.Uri contentUri = FileProvider.GetUriForFile(context, "taldefen.XST.fileProvider", path);
                takePictureIntent.AddFlags(ActivityFlags.GrantReadUriPermission);
                takePictureIntent.AddFlags(ActivityFlags.GrantWriteUriPermission);
                takePictureIntent.PutExtra(MediaStore.ExtraOutput, contentUri);
            }
            else
            {
                //传递原图路径，这里直接传入uri也是支持的。
                takePictureIntent.PutExtra(MediaStore.ExtraOutput, Android.Net.Uri.FromFile(originalFile));
            }

            // The result comes back to OnActivityResult under Camera_RequestCode.
            takePictureIntent.PutExtra(MediaStore.ExtraVideoQuality, 1);
            StartActivityForResult(takePictureIntent, Camera_RequestCode);
        }
        /// <summary>
        /// 打开相册获取手机图片
        /// </summary>
        private void CutImageByImgStore()
        {
            var context = this;
            if (context == null)
            {
                return;
            }
            Intent intent = new Intent(Intent.ActionGetContent);
            /* 
             * getSCaleType等于:"image/*"　　允许图库浏览所有图片  
             * getSCaleType等于:"image/jpeg" 这时的浏览器则只允许显示jpg格式的图 剩余的格式的图则不会允许显示  
             * 可以通过getSCaleType的值来决定当前的浏览器允许显示的图片格式而不需要在硬编码中创写例如:Image.ScaleTypeCenterCrop"/" 来浏览各种格式的图  
             */
            intent.SetType("image/*");

            if (Build.VERSION.SdkInt >= BuildVersionCodes.N)
            {
                //兼容android7.0 使用共享文件的形式
                File path = new File(originalFile.AbsolutePath);
                Android.Net.Uri contentUri = FileProvider.GetUriForFile(context, "taldefen.XST.fileProvider", path);
                intent.AddFlags(ActivityFlags.GrantReadUriPermission);
                intent.AddFlags(ActivityFlags.GrantWriteUriPermission);
                intent.PutExtra(MediaStore.ExtraOutput, contentUri);
            }
            else
            {
                //传递原图路径，这里直接传入uri也是支持的。
                intent.PutExtra(MediaStore.ExtraOutput, Android.Net.Uri.FromFile(originalFile));
            }
            intent.PutExtra(MediaStore.ExtraVideoQuality, 1);
            StartActivityForResult(intent, PhotoGallery_RequestCode);
        }
        /// <summary>
        /// 截取原图
        /// </summary>
        /// <param name="uri">原图地址</param>
        public void CropRawPhoto(Android.Net.Uri uri)
        {
            // Cropping is skipped with a message when external storage is not mounted, since
            // finalFile is on external storage.
            if (!HasSdcard)
            {
                Toast.MakeText(this, "无法存储截取后的图片", ToastLength.Short).Show();
                return;
            }
            var context = this;
            if (context == null)
            {
                return;
            }
            //设置valueID
            Intent intent = new Intent("com.android.camera.action.CROP");
            intent.PutExtra("crop", "true");
            intent.PutExtra("outputX", "500");
            intent.PutExtra("outputY", "500");

            //兼容android7.0 使用共享文件的形式
            if (Build.VERSION.SdkInt >= BuildVersionCodes.N)
            {
                intent.AddFlags(ActivityFlags.GrantReadUriPermission);
                intent.AddFlags(ActivityFlags.GrantWriteUriPermission);
                // On API 24 and later, the input URI's path is turned into a File so that it can
                // be shared through the FileProvider.
                File path = new File(uri.Path);
                Android.Net.Uri contentUri = FileProvider.GetUriForFile(context, "taldefen.XST.fileProvider", path);
                intent.SetDataAndType(contentUri, "image/*");
                intent.PutExtra(MediaStore.ExtraOutput, Android.Net.Uri.FromFile(finalFile));
            }
            else
            {
                //兼容android 7.0以下
                intent.SetDataAndType(uri, "image/*");
                intent.PutExtra(MediaStore.ExtraOutput, Android.Net.Uri.FromFile(finalFile));
            }
            intent.PutExtra(MediaStore.ExtraVideoQuality, 1);
            StartActivityForResult(intent, Display_RequestCode);
        }
        /// <summary>
        /// 是否有外部存储
        /// </summary>
        public static bool HasSdcard
        {
            get
            {
                String status = Android.OS.Environment.ExternalStorageState;
                // True only when the storage state equals MediaMounted; any other state, read-only
                // mount included, gives false.
                if (status.Equals(Android.OS.Environment.MediaMounted))
                {
                    return true;
                }
                {
                    return false;
                }
            }
        }
        /// <summary>
        /// 根据uri得到路径
        /// </summary>
        /// <param name="context"></param>
        /// <param name="uri"></param>
        /// <returns></returns>
        public static string GetPath(Android.Content.Context context, Android.Net.Uri uri)
        {
            // Document URIs (API 19 and later) are resolved by provider; any other URI is handled
            // by its scheme, and anything not resolved returns null.
            if ((int)Android.OS.Build.VERSION.SdkInt >= 19 && DocumentsContract.IsDocumentUri(context, uri))
            {
                if (isExternalStorageDocument(uri))
                {
                    // The document ID has the form "volume:path"; "primary:DCIM/a.jpg" becomes the
                    // external storage directory plus "/DCIM/a.jpg", and any other volume falls
                    // through to null.
                    String[] split = DocumentsContract.GetDocumentId(uri).Split(':');
                    String type = split[0];
                    if ("primary".Equals(type.ToLower()))
                    {
                        return Android.OS.Environment.ExternalStorageDirectory + "/" +
                                split[1];
                    }
                }
                else if (isDownloadsDocument(uri))
                {
                    String id = DocumentsContract.GetDocumentId(uri);
                    long numericId;
                    // Only numeric download IDs can be appended to the public downloads URI; any
                    // other ID returns null.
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
                    // A media ID such as "image:42" selects the images table and the row with _id
                    // 42; a type other than image, video or audio leaves the content URI null.
                    String[] split = DocumentsContract.GetDocumentId(uri).Split(':');
                    String type = split[0];
                    Android.Net.Uri contentUri = null;
                    if ("image".Equals(type))
                    {
                        contentUri = MediaStore.Images.Media.ExternalContentUri;
                    }
                    else if ("video".Equals(type))
                    {
                        contentUri = MediaStore.Video.Media.ExternalContentUri;
                    }
                    else if ("audio".Equals(type))
                    {
                        contentUri = MediaStore.Audio.Media.ExternalContentUri;
                    }
                    String selection = "_id=?";
                    String[] selectionArgs = new String[] {
                                split [1]
                        };
                    return getDataColumn(context, contentUri, selection,
                            selectionArgs);
                }
            }
            else if ("content".Equals(uri.Scheme.ToLower()))
            {

                // For Google Photos URIs the last path segment is returned instead of querying a
                // _data column.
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
            return null;
        }

        public static string getDataColumn(Android.Content.Context context, Android.Net.Uri uri,
            string selection, string[] selectionArgs)
        {
            // Reads the _data column of the first matching row; the cursor is closed in finally on
            // every path, and null is returned when nothing matches.
            ICursor cursor = null;
            string column = "_data";
            string[] projection = { column };
            try
            {
                cursor = context.ContentResolver.Query(uri, projection,
                        selection, selectionArgs, null);
                if (cursor != null && cursor.MoveToFirst())
                {
                    int column_index = cursor.GetColumnIndexOrThrow(column);
                    return cursor.GetString(column_index);
                }
            }
            finally
            {
                if (cursor != null)
                    cursor.Close();
            }
            return null;
        }

        /**
     * @param uri The Uri to check.
     * @return Whether the Uri authority is ExternalStorageProvider.
     */
        public static Boolean isExternalStorageDocument(Android.Net.Uri uri)
        {
            return "com.android.externalstorage.documents".Equals(uri.Authority);
        }

        /**
         * @param uri The Uri to check.
         * @return Whether the Uri authority is DownloadsProvider.
         */
        public static Boolean isDownloadsDocument(Android.Net.Uri uri)
        {
            return "com.android.providers.downloads.documents".Equals(uri.Authority);
        }

        /**
         * @param uri The Uri to check.
         * @return Whether the Uri authority is MediaProvider.
         */
        public static Boolean isMediaDocument(Android.Net.Uri uri)
        {
            return "com.android.providers.media.documents".Equals(uri.Authority);
        }

        /**
         * @param uri The Uri to check.
         * @return Whether the Uri authority is Google Photos.
         */
        public static Boolean isGooglePhotosUri(Android.Net.Uri uri)
        {
            return "com.google.android.apps.photos.content".Equals(uri.Authority);
        }

        private void SpCampus_T_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            // Loads the building entries whose PID is the selected campus ID into the building
            // spinner; BtnSearch_T_Click reads the selected building by position.
            strsql = string.Format(@"SELECT   DormitoryBuildingConfiguration.*
                                    FROM      DormitoryBuildingConfiguration
                                    WHERE   (PID = '{0}') AND (DataSetID = '{1}')", DT_Campus.Rows[e.Position]["ID"].ToString(), DoWebService.CurrentUser.DataSetID);
            DS = DoWebService.GetSqlDataSet(DoWebService.CurrentUser, strsql, out Error);
            if (Error != "没有错误!")
            {
                ShowAlert(String.Format("{0}", Error), "提示");
                return;
            }
            DT_StoriedBuilding = DS.Tables[0];

            AL.Clear();
            for (int i = 0; i < DT_StoriedBuilding.Rows.Count; i++)
            {
                AL.Add(DT_StoriedBuilding.Rows[i]["Name"].ToString());
            }
            AA = new ArrayAdapter(this, Resource.Layout.SpinnerLayout, AL);
            AA.SetDropDownViewResource(Resource.Layout.SpinnerDropLayout);
            spStoriedBuilding_T.Adapter = AA;
        }

        private void BtnUp_T_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(etDormitory_Name_T.Text.Trim()))
            {
                ShowAlert(string.Format("寝室号不能为空"), "提示");
                return;
            }
            // Treats the room name as an integer, adds 1 and searches again; for example, "305"
            // becomes "306".
            etDormitory_Name_T.Text = (Convert.ToInt32(etDormitory_Name_T.Text) + 1).ToString();

            BtnSearch_T_Click(null, null);
        }

        private void BtnDown_T_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(etDormitory_Name_T.Text.Trim()))
            {
                ShowAlert(string.Format("寝室号不能为空"), "提示");
                return;
            }
            // Subtracts 1 from the room number and searches again; for example, "305" becomes
            // "304".
            etDormitory_Name_T.Text = (Convert.ToInt32(etDormitory_Name_T.Text) - 1).ToString();

            BtnSearch_T_Click(null, null);
        }

        private void BtnSearch_T_Click(object sender, EventArgs e)
        {
            // Subquery A holds only today's completed score rows entered by this account.
            string Where = " WHERE  HealthExaminationMain.State = 2 ";
            Where += string.Format(" AND HealthExaminationMain.DataSetID = '{0}'", DoWebService.CurrentUser.DataSetID);
            Where += string.Format(" AND tb_Person.StudentID = N'{0}'", DoWebService.CurrentUser.Account);
            Where += string.Format(" AND HealthExaminationMain.CheckTime = CONVERT(DATETIME, '{0} 00:00:00', 102)", DateTime.Now.ToString("yyyy-MM-dd"));

            // The dormitory must match the department, the typed name (with quotes doubled), and
            // the selected campus and building.
            string Where_Dormitorys = string.Format(" WHERE Dormitorys.DataSetID = '{0}'", DoWebService.CurrentUser.DataSetID);
            Where_Dormitorys += string.Format(" AND Dormitorys.cDepCode = '{0}'", DoWebService.CurrentUser.cDepCode);
            if (string.IsNullOrEmpty(etDormitory_Name_T.Text.Trim()))
            {
                ShowAlert(string.Format("寝室号不能为空"), "提示");
                return;
            }
            Where_Dormitorys += string.Format(" AND Dormitorys.Name = '{0}'", etDormitory_Name_T.Text.Trim().Replace("'", "''"));
            Where_Dormitorys += string.Format(" AND Dormitorys.DormitoryBuilding_Campus_ID = '{0}'", DT_Campus.Rows[spCampus_T.SelectedItemPosition]["ID"].ToString());
            Where_Dormitorys += string.Format(" AND Dormitorys.DormitoryBuilding_StoriedBuilding_ID = '{0}'", DT_StoriedBuilding.Rows[spStoriedBuilding_T.SelectedItemPosition]["ID"].ToString());
            // The right outer join keeps the matching dormitory even when A has no row for it; in
            // that case A's columns, StudentID among them, come back empty.
            strsql = string.Format(@"SELECT   Classes.SimpleName AS Dormitory_Classes_SimpleName, Dormitorys.Name AS Dormitorys_Name, Dormitorys.ID AS Dormitorys_ID, 
                                                    A.*
                                     FROM      (SELECT   HealthExaminationMain.ID AS HealthExaminationMain_ID, HealthExaminationMain.Title, 
                                                                     HealthExaminationMain.CheckTime, HealthExaminationMain.DataSetID, HealthExaminationMain.State, 
                                                                     HealthExaminationPerson.Person_isid, tb_Person.StudentID, 
                                                                     HealthExaminationScores.ID AS HealthExaminationScores_ID, 
                                                                     HealthExaminationScores.HealthExaminationPerson_ID, HealthExaminationScores.Classes_ID, 
                                                                     HealthExaminationScores.ResidentialAddress, HealthExaminationScores.Results, 
                                                                     HealthExaminationScores.C_Number, HealthExaminationScores.C1, HealthExaminationScores.C2, 
                                                                     HealthExaminationScores.C3, HealthExaminationScores.C4, HealthExaminationScores.C5, 
                                                                     HealthExaminationScores.C6, HealthExaminationScores.C7, HealthExaminationScores.C8, 
                                                                     HealthExaminationScores.C9, HealthExaminationScores.C10, HealthExaminationScores.C11, 
                                                                     HealthExaminationScores.C12, HealthExaminationScores.C13, HealthExaminationScores.C14, 
                                                                     HealthExaminationScores.C15, HealthExaminationScores.C16, HealthExaminationScores.C17, 
                                                                     HealthExaminationScores.C18, HealthExaminationScores.C19, HealthExaminationScores.C20, 
                                                                     HealthExaminationScores.Photo1, HealthExaminationScores.Photo2, HealthExaminationScores.Photo3, 
                                                                     HealthExaminationScores.Photo4, HealthExaminationScores.Photo5
                                                     FROM      HealthExaminationMain INNER JOIN
                                                                     HealthExaminationPerson ON 
                                                                     HealthExaminationMain.ID = HealthExaminationPerson.HealthExaminationMain_ID INNER JOIN
                                                                     tb_Person ON HealthExaminationPerson.Person_isid = tb_Person.isid INNER JOIN
                                                                     HealthExaminationScores ON 
                                                                     HealthExaminationPerson.ID = HealthExaminationScores.HealthExaminationPerson_ID
                                                     {0}) AS A RIGHT OUTER JOIN
                                                    Dormitorys ON A.ResidentialAddress = Dormitorys.ID LEFT OUTER JOIN
                                                    Classes ON Dormitorys.Classes_ID = Classes.ID
                                                    {1}", Where, Where_Dormitorys);
            DS = DoWebService.GetSqlDataSet(DoWebService.CurrentUser, strsql, out Error);
            if (Error != "没有错误!")
            {
                ShowAlert(String.Format("{0}", Error), "提示");
                return;
            }
            DT_Record = DS.Tables[0];
            // The first row supplies the dormitory's ID, name and class short name for the title
            // line.
            if (DT_Record.Rows.Count != 0)
            {
                Current_Dormitorys_ID = DT_Record.Rows[0]["Dormitorys_ID"].ToString();
                Current_Dormitorys_Name = DT_Record.Rows[0]["Dormitorys_Name"].ToString();
                tvDormitory_Title_T.Text = string.Format("{0}寝室号:{1}", string.IsNullOrEmpty(DT_Record.Rows[0]["Dormitory_Classes_SimpleName"].ToString()) ? "" : "班级:" + DT_Record.Rows[0]["Dormitory_Classes_SimpleName"].ToString() + "     ", DT_Record.Rows[0]["Dormitorys_Name"].ToString());
            }
            else
            {
                // No dormitory matched: the list is emptied and scoring and photos are locked
                // until a later search finds one.
                Current_Dormitorys_ID = "";
                tvDormitory_Title_T.Text = "";
                Records.Clear();
                _adapter = new ArrayAdapter<string>(this, Resource.Layout.Row_lvAttendance, Records);
                _lvRecord.Adapter = _adapter;
                IsRecord = true;
                _lvRecord.ItemClick -= new EventHandler<AdapterView.ItemClickEventArgs>(this._lvRecord_ItemClick);
                CurrentPhotoCount = 0;
                btnPhoto_T.Text = string.Format("拍照({0})", CurrentPhotoCount);
                PhotoName.Clear();

                imm = (Android.Views.InputMethods.InputMethodManager)GetSystemService(Android.Content.Context.InputMethodService);
                if (imm != null)
                {
                    imm.HideSoftInputFromWindow(Window.DecorView.WindowToken, Android.Views.InputMethods.HideSoftInputFlags.None);
                }
                return;
            }

            // A non-empty StudentID means this account already scored the dormitory today, so the
            // stored C columns are shown read-only.
            if(!string.IsNullOrEmpty( DT_Record.Rows[0]["StudentID"].ToString()))  //已经记录
            {
                IsRecord = true;
                _lvRecord.ItemClick -= new EventHandler<AdapterView.ItemClickEventArgs>(this._lvRecord_ItemClick);
                CurrentPhotoCount = 0;
                btnPhoto_T.Text = string.Format("拍照({0})", CurrentPhotoCount);
                PhotoName.Clear();

                Records.Clear();
                for (int i = 0; i < Convert.ToInt32(DT_Record.Rows[0]["C_Number"].ToString()); i++)
                {
                    // Each stored C column splits on '#' into name, full marks and result, which
                    // the CEncoder helpers lay out as padded columns.
                    string[] sp = DT_Record.Rows[0][string.Format("C{0}", i + 1)].ToString().Split('#');
                    Records.Add(string.Format("{0} {1}       {2}", CEncoder.GetFixedLength_PadRight((i + 1).ToString(), 5, ' ', false), CEncoder.GetFixedLength_PadRight(sp[0].ToString() + string.Format("({0})", sp[1].ToString()), 21, ' ', true), CEncoder.GetFixedLength_PadLeft(sp[2].ToString(), 6, ' ', false)));
                }
                _adapter = new ArrayAdapter<string>(this, Resource.Layout.Row_lvAttendance, Records);
                _lvRecord.Adapter = _adapter;
            }
            else
            {
                // Not yet scored: IsRecord is cleared, photos reset to PhontMax, and the handler
                // is removed before being added so it is never hooked up twice.
                IsRecord = false;
                _lvRecord.ItemClick -= new EventHandler<AdapterView.ItemClickEventArgs>(this._lvRecord_ItemClick);
                _lvRecord.ItemClick += new EventHandler<AdapterView.ItemClickEventArgs>(this._lvRecord_ItemClick);
                CurrentPhotoCount = PhontMax;
                btnPhoto_T.Text = string.Format("拍照({0})", CurrentPhotoCount);
                PhotoName.Clear();
                // Loads the active scoring items of the department in Sort order with an empty
                // Results column; DT_Record now holds these items, and row i is item i+1.
                strsql = string.Format(@"SELECT   Parameters.Name, Parameters.Value, Parameters.Value1, Parameters.Value2, Parameters.Value3, '' as Results
                                        FROM      Parameter INNER JOIN
                                                        Parameters ON Parameter.ID = Parameters.ID
                                        WHERE   (Parameter.DataSetID = N'{0}') AND (Parameter.ID = 74) AND (Parameters.IsDelete = 0) AND (Parameters.Status = 1) AND (Parameters.cDepCode = N'{1}')
                                        ORDER BY Parameters.Sort", DoWebService.CurrentUser.DataSetID, DoWebService.CurrentUser.cDepCode);
                DS = DoWebService.GetSqlDataSet(DoWebService.CurrentUser, strsql, out Error);
                if (Error != "没有错误!")
                {
                    ShowAlert(String.Format("{0}", Error), "提示");
                    return;
                }
                DT_Record = DS.Tables[0];

                Records.Clear();
                for (int i = 0; i < DT_Record.Rows.Count; i++)
                {
                    // A new row shows the item's Value, its name with Value1, and a blank result
                    // column.
                    Records.Add(string.Format("{0} {1}       {2}", CEncoder.GetFixedLength_PadRight(DT_Record.Rows[i]["Value"].ToString(), 5, ' ', false), CEncoder.GetFixedLength_PadRight(DT_Record.Rows[i]["Name"].ToString() + string.Format("({0})", DT_Record.Rows[i]["Value1"].ToString()), 21, ' ', true), CEncoder.GetFixedLength_PadLeft("", 6, ' ', false)));
                }
                _adapter = new ArrayAdapter<string>(this, Resource.Layout.Row_lvAttendance, Records);
                _lvRecord.Adapter = _adapter;
            }
            // Hides the keyboard after the room number is entered, whichever branch ran.
            imm = (Android.Views.InputMethods.InputMethodManager)GetSystemService(Android.Content.Context.InputMethodService);
            if (imm != null)
            {
                imm.HideSoftInputFromWindow(Window.DecorView.WindowToken, Android.Views.InputMethods.HideSoftInputFlags.None);
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }
        public class Utils
        {
            /// <summary>
            /// Static, so one timestamp is shared by every button that checks it in this process.
            /// </summary>
            private static long lastClickTime;

            public static bool isFastDoubleClick()
            {

                // Milliseconds since the Unix epoch in UTC.
                long currentTime = (long)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;
                // Only accepted clicks move lastClickTime; for example, with taps at 0, 300 and
                // 600 ms, the 300 ms tap is rejected and the 600 ms tap is accepted.
                if (currentTime - lastClickTime < 500)
                {
                    return true;
                }
                lastClickTime = currentTime;
                return false;
            }
        }

    }
}
