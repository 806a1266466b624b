/*
 * Lets an inspector score classroom cleanliness for one class, shows a ranking of classes for a
 * chosen check date, and shows per-item average scores for one class. OnCreate loads the grade
 * list and the three latest active checks through DoWebService, wires the spinners and builds the
 * tabs; the scoring tab is added only when the current account is an inspector on today's check.
 * Picking a grade loads its classes, and picking a class either shows that account's saved scores
 * read-only or loads the scoring items; each item is then edited through a dialog and saved with
 * one INSERT. Photos go from camera or gallery to the crop activity and then to PicToString, which
 * resizes and uploads them by FTP and queues their names for the INSERT. The handlers share state
 * through fields such as DT_Record, DT_Classes, IsRecord, PhotoName and CurrentPhotoCount.
 */
using System;
using System.Net;
using System.IO;
using System.Collections;
using System.Collections.Generic;

using System.Data;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Provider;
using Android.Widget;
using Android.Graphics;
using Android.Text;
using Android.Views;
using Android.Graphics.Drawables;

using Java.IO;
using Net = Android.Net;

using Android.Support.V4.View;
using Android.Support.V4.Widget;
using Android.Content.PM;

namespace APP_WebServers
{
    /// <summary>
    /// Label and tab texts are Chinese; the label reads as classroom hygiene scoring.
    /// </summary>
    [Activity(Label = "教室卫生评分", Theme = "@style/AppTheme.NoActionBar")]

    public class ClassroomHealthCheck : Activity, View.IOnClickListener
    {
        /// <summary>
        /// Reused buffer of SQL statements; callers clear it, add statements and join them with ";"
        /// into one request.
        /// </summary>
        List<string> L = new List<string>();
        /// <summary>
        /// Detail-tab table with four Chinese-named columns (serial, item, full marks, score),
        /// created once in OnCreate and refilled by _lvRanking_ItemClick.
        /// </summary>
        DataTable DT = new DataTable();
        /// <summary>
        /// Scratch item list reused by every spinner adapter; it is cleared and refilled before
        /// each new ArrayAdapter is made.
        /// </summary>
        System.Collections.ArrayList AL = new System.Collections.ArrayList();
        /// <summary>
        /// Display lines of the scoring list; index i always matches row i of DT_Record, so a click
        /// at list position p edits Records[p - 1].
        /// </summary>
        List<string> Records = new List<string>();
        /// <summary>
        /// Photos still allowed for the current class; reset to PhontMax on an unscored class, set
        /// to 0 on a scored one, and lowered by one per successful upload.
        /// </summary>
        int CurrentPhotoCount = 3;
        int PhontMax = 3;
        /// <summary>
        /// Names of photos uploaded for the class being scored; they become the Photo1, Photo2, …
        /// values of the INSERT.
        /// </summary>
        System.Collections.ArrayList PhotoName = new System.Collections.ArrayList();
        /// <summary>
        /// Photo names from all submissions of the class open in the detail tab, handed to
        /// LookPhoto as one string.
        /// </summary>
        List<string> PotoList = new List<string>();

        /// <summary>
        /// Request codes that tell OnActivityResult which step of the camera or gallery and crop
        /// chain has finished.
        /// </summary>
        const int Display_RequestCode = 161;
        const int Camera_RequestCode = 162;
        const int PhotoGallery_RequestCode = 163;
        /// <summary>
        /// originalFile receives the camera shot; finalFile receives the cropped image that gets
        /// uploaded.
        /// </summary>
        Java.IO.File finalFile, originalFile;

        /// <summary>
        /// Error is an out value of the DoWebService calls; the text "没有错误!" marks success and
        /// anything else is shown to the user.
        /// </summary>
        string Error, strsql, str, PicName;
        DataSet DS;
        /// <summary>
        /// DT_ClassroomHealthCheck holds the inspector row found by CheckHealthExaminationPerson;
        /// BtnSave_T_Click reads its HealthExaminationPerson_ID.
        /// </summary>
        DataTable DT_ClassroomHealthCheck, DT_Grade, DT_Classes, DT_Record, DT_Ranking, DT_Detail, DT_Check_Date;
        DataRow DR;
        Spinner spGrade_T, spGrade_Ranking_T, spClasses_T, spCheck_Date_T;
        ArrayAdapter AA;
        Button btnSave_T, btnPhoto_T;
        ListView _lvRecord, _lvRanking, _lvDetail;
        View HeaderView, FooterView1, FooterView2, FooterView3;
        ArrayAdapter<string> _adapter;
        /// <summary>
        /// True once the selected class already has a score row from this account today; it blocks
        /// saving, photo taking and item editing.
        /// </summary>
        bool IsRecord;
        Button btnLookPhoto_T;

        Android.Views.InputMethods.InputMethodManager imm;

        TextView tvLabel;
        TabHost tabHost_Select;
        TabWidget tabs;
        EditText ET;


        protected override void OnCreate(Bundle savedInstanceState)
        {
            // Fixes the activity to portrait orientation.
            RequestedOrientation = ScreenOrientation.Portrait;
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.ClassroomHealthCheck);

            tvLabel = FindViewById<TextView>(Resource.Id.tvLabel);
            tvLabel.Text = "教室卫生评分";

            // 得到年级表
            DT_Grade = DoWebService.GetSystemParameters(DoWebService.CurrentUser, "37", null, out Error);
            // Any error text other than the success marker stops OnCreate, so none of the later
            // views or handlers get wired.
            if (Error != "没有错误!") { ShowAlert( string.Format("{0}", Error), "提示"); return; }
            // With no grades there is nothing to select, so setup stops here.
            if (DT_Grade.Rows.Count == 0)
            {
                return;
            }

            //将数组ArrayList绑定到adapter 
            AL.Clear();
            for (int i = 0; i < DT_Grade.Rows.Count; i++)
            {
                AL.Add(DT_Grade.Rows[i]["Name"].ToString());
            }
            // Spinner positions map one-to-one to DT_Grade rows, which the handlers rely on when
            // they read Rows[position]["Value"].
            AA = new ArrayAdapter(this, Resource.Layout.Spinner_Item, AL);
            AA.SetDropDownViewResource(Resource.Layout.Spinner_Drop_Item);

            spGrade_T = FindViewById<Spinner>(Resource.Id.spGrade_T);
            // The handler is attached before the adapter is set, so the spinner's first selection
            // also fires it and loads the classes of the first grade.
            spGrade_T.ItemSelected += new EventHandler<Android.Widget.AdapterView.ItemSelectedEventArgs>(spGrade_T_SelectedIndexChanged);
            spGrade_T.Adapter = AA;

            spGrade_Ranking_T = FindViewById<Spinner>(Resource.Id.spGrade_Ranking_T);
            spGrade_Ranking_T.ItemSelected += new EventHandler<Android.Widget.AdapterView.ItemSelectedEventArgs>(spGrade_Ranking_T_SelectedIndexChanged);
            // Both grade spinners share this adapter; AA is reassigned later, but each spinner
            // keeps the adapter it was given here.
            spGrade_Ranking_T.Adapter = AA;


            L.Clear();
            // Fetches the three most recent active checks of the user's department and data set,
            // newest first; they fill the date spinner.
            strsql = string.Format(@"SELECT   TOP 3 ID, Title, CheckTime, cDepCode, DataSetID, State
                                    FROM      HealthExaminationMain
                                    WHERE   (cDepCode = '{0}') AND (DataSetID = '{1}') AND (State = 1)
                                    ORDER BY CheckTime desc", DoWebService.CurrentUser.cDepCode, DoWebService.CurrentUser.DataSetID);
            L.Add(strsql);
            DS = DoWebService.GetSqlDataSet(DoWebService.CurrentUser, string.Join(";", L.ToArray()), out Error);
            if (DS == null)
            {
                // Both grade handlers read fields set further down (spClasses_T, DT_Check_Date),
                // so they are unhooked before leaving early.
                spGrade_T.ItemSelected -= spGrade_T_SelectedIndexChanged;
                spGrade_Ranking_T.ItemSelected -= spGrade_Ranking_T_SelectedIndexChanged;
                ShowAlert( Error, "提示");
                return;
            }

            DT_Check_Date = DS.Tables[0];
            AL.Clear();
            for (int i = 0; i < DT_Check_Date.Rows.Count; i++)
            {
                // Each CheckTime is shown as yyyy-MM-dd; spinner position equals the DT_Check_Date
                // row index used by BindClassRanking and _lvRanking_ItemClick.
                AL.Add(Convert.ToDateTime(DT_Check_Date.Rows[i]["CheckTime"].ToString()).ToString("yyyy-MM-dd"));
            }
            AA = new ArrayAdapter(this, Resource.Layout.Spinner_Item, AL);
            AA.SetDropDownViewResource(Resource.Layout.Spinner_Drop_Item);

            spCheck_Date_T = FindViewById<Spinner>(Resource.Id.spCheck_Date_T);
            spCheck_Date_T.ItemSelected += new EventHandler<Android.Widget.AdapterView.ItemSelectedEventArgs>(spCheck_Date_T_SelectedIndexChanged);
            spCheck_Date_T.Adapter = AA;

            spClasses_T = FindViewById<Spinner>(Resource.Id.spClasses_T);
            // spClasses_T gets no adapter here; spGrade_T_SelectedIndexChanged supplies one with
            // the classes of the chosen grade.
            spClasses_T.ItemSelected += new EventHandler<Android.Widget.AdapterView.ItemSelectedEventArgs>(spClasses_T_SelectedIndexChanged);

            btnSave_T = FindViewById<Button>(Resource.Id.btnSave_T);
            btnSave_T.Click += BtnSave_T_Click;

            btnLookPhoto_T = FindViewById<Button>(Resource.Id.btnLookPhoto_T);
            btnLookPhoto_T.Click += BtnLookPhoto_T_Click;

            tabHost_Select = FindViewById<TabHost>(Resource.Id.tabHost_Select);
            tabHost_Select.Setup();
            LinearLayout llRecord = FindViewById<LinearLayout>(Resource.Id.llRecord);
            LinearLayout llRanking = FindViewById<LinearLayout>(Resource.Id.llRanking);
            LinearLayout llDetail = FindViewById<LinearLayout>(Resource.Id.llDetail);

            // The scoring tab is offered only when the account is today's inspector and
            // IsLockGrade succeeds; IsLockGrade runs after spGrade_T exists because it may select
            // and disable it.
            if (CheckHealthExaminationPerson())
            {
                TabHost.TabSpec spec1 = tabHost_Select.NewTabSpec("llRecord");
                spec1.SetIndicator("卫生评分");
                spec1.SetContent(Resource.Id.llRecord);
                if (IsLockGrade() != -1)
                {
                    tabHost_Select.AddTab(spec1);
                }
                else
                {
                    // A -1 from IsLockGrade means its parameter lookup failed or returned nothing,
                    // so the user is asked about the department's cross-grade setting and the tab
                    // is left out.
                    ShowAlert( string.Format("{0}的卫生评分是否配置为跨年级？", DoWebService.CurrentUser.cDepName), "提示");
                }

            }
            else
            {
                // Non-inspectors never see the scoring layout; only the ranking and detail tabs
                // are added below.
                llRecord.Visibility = ViewStates.Invisible;
            }


            TabHost.TabSpec spec2 = tabHost_Select.NewTabSpec("llRanking");
            spec2.SetIndicator("班级排名");
            spec2.SetContent(Resource.Id.llRanking);

            TabHost.TabSpec spec3 = tabHost_Select.NewTabSpec("llDetail");
            spec3.SetIndicator("卫生明细");
            spec3.SetContent(Resource.Id.llDetail);

            tabHost_Select.AddTab(spec2);
            tabHost_Select.AddTab(spec3);

            tabs = tabHost_Select.TabWidget;
            // Runs over the two or three tabs actually added, giving each a height of 120 pixels
            // and a 15dip title.
            for (int i = 0; i < tabs.ChildCount; i++)
            {
                tabs.GetChildAt(i).LayoutParameters.Height = 120;
                ((TextView)tabs.GetChildAt(i).FindViewById(Android.Resource.Id.Title)).SetTextSize(Android.Util.ComplexUnitType.Dip, (float)15);
            }


            _lvRecord = FindViewById<ListView>(Resource.Id.lvRecord);
            // Each list gets a header at position 0 and a NoData footer after the rows, so row
            // positions are offset by one and the footer sits at Rows.Count + 1; the click
            // handlers check both.
            HeaderView = LayoutInflater.Inflate(Resource.Layout.ListViewItem, null);
            _lvRecord.AddHeaderView(HeaderView);
            HeaderView.FindViewById<TextView>(Resource.Id.TERM).Text = " 序号                     评分项                             得分"; ;
            FooterView1 = LayoutInflater.Inflate(Resource.Layout.NoData, null);
            _lvRecord.AddFooterView(FooterView1);



            _lvRanking = FindViewById<ListView>(Resource.Id.lvRanking);
            _lvRanking.ItemClick += _lvRanking_ItemClick;
            HeaderView = LayoutInflater.Inflate(Resource.Layout.ListViewItem, null);
            _lvRanking.AddHeaderView(HeaderView);
            HeaderView.FindViewById<TextView>(Resource.Id.TERM).Text = "           序号       班级                       总分       名次";
            FooterView2 = LayoutInflater.Inflate(Resource.Layout.NoData, null);
            _lvRanking.AddFooterView(FooterView2);

            _lvDetail = FindViewById<ListView>(Resource.Id.lvDetail);
            HeaderView = LayoutInflater.Inflate(Resource.Layout.ListViewItem, null);
            _lvDetail.AddHeaderView(HeaderView);
            HeaderView.FindViewById<TextView>(Resource.Id.TERM).Text = " 序号                     评分项                         满分        得分";
            FooterView3 = LayoutInflater.Inflate(Resource.Layout.NoData, null);
            _lvDetail.AddFooterView(FooterView3);


            // Column names here must match those written in _lvRanking_ItemClick and read by
            // Adapter_Check_3.
            DT.Columns.Add(string.Format("序号"));
            DT.Columns.Add(string.Format("评分项"));
            DT.Columns.Add(string.Format("满分"));
            DT.Columns.Add(string.Format("得分"));

            // Both files go in the public Pictures directory under a name built from the thread's
            // CPU-time clock.
            originalFile = new Java.IO.File(Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryPictures), "zcb_pic_" + SystemClock.CurrentThreadTimeMillis() + ".png");
            finalFile = new Java.IO.File(Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryPictures), "zcb_pic_" + SystemClock.CurrentThreadTimeMillis() + ".png");

            btnPhoto_T = FindViewById<Button>(Resource.Id.btnPhoto_T);
            btnPhoto_T.SetOnClickListener(this);

            // Stretches the window to the full display width in pixels.
            var Wm = WindowManager;
            WindowManagerLayoutParams attrs = Window.Attributes;
            Android.Util.DisplayMetrics outMetrics = new Android.Util.DisplayMetrics();
            Wm.DefaultDisplay.GetMetrics(outMetrics);
            attrs.Width = outMetrics.WidthPixels;
            Window.Attributes = attrs;


        }

        // 查看照片
        private void BtnLookPhoto_T_Click(object sender, EventArgs e)
        {
            // Clears the shared LookPhoto_Exit flag before the viewer is opened.
            Guide.LookPhoto_Exit = false;

            var act2 = new Intent();
            act2.SetClass(this, typeof(LookPhoto));
            string Values = "";
            // Joins every name with a trailing ", ", so two photos give "a.jpg, b.jpg, ".
            for (int i = 0; i < PotoList.Count; i++)
            {
                Values = Values + PotoList[i].ToString() + ", ";
            }
            // The viewer opens only when there is at least one photo; otherwise the click does
            // nothing.
            if (PotoList.Count > 0)
            {
                act2.PutExtra("Values", Values);
                StartActivity(act2);
            }
        }

        /// <summary>
        /// 是否锁年级
        /// </summary>
        /// <returns></returns>
        private int IsLockGrade()
        {
            //是否锁年级
            DataTable DT = DoWebService.GetSystemParameters(DoWebService.CurrentUser, "95", DoWebService.CurrentUser.cDepCode, out Error);
            // Returns -1 on a service error, which OnCreate treats as a reason to leave out the
            // scoring tab.
            if (Error != "没有错误!") { ShowAlert( string.Format("{0}", Error),"提示"); return -1; }
            if (DT.Rows.Count == 0)
            {
                return -1;
            }
            // A value of "0" locks scoring to the user's own grade: the spinner is moved to the
            // matching DT_Grade row and disabled, and 0 is returned; any other value returns 1 and
            // leaves the spinner free.
            if (DT.Rows[0]["Value"].ToString() == "0")
            {
                for (int i = 0; i < DT_Grade.Rows.Count; i++)
                {
                    // If no grade matches the user's Grade_ID, the spinner stays free but the
                    // method still returns 0.
                    if (DT_Grade.Rows[i]["Value"].ToString() == DoWebService.CurrentUser.Grade_ID)
                    {
                        spGrade_T.SetSelection(i);
                        spGrade_T.Enabled = false;
                        break;
                    }
                }
                return 0;
            }
            else
            {
                return 1;
            }
        }

        private bool CheckHealthExaminationPerson()
        {
            L.Clear();

            // Joins today's active check to its inspectors and their person records, keeping only
            // the person whose StudentID equals the account; quotes in the account are doubled.
            strsql = string.Format(@"SELECT   HealthExaminationMain.ID, HealthExaminationMain.Title, HealthExaminationMain.CheckTime, 
                                                        HealthExaminationMain.DataSetID, HealthExaminationMain.State, 
                                                        HealthExaminationPerson.ID AS HealthExaminationPerson_ID, HealthExaminationPerson.Person_isid, 
                                                        tb_Person.StudentID
                                        FROM      HealthExaminationMain INNER JOIN
                                                        HealthExaminationPerson ON 
                                                        HealthExaminationMain.ID = HealthExaminationPerson.HealthExaminationMain_ID INNER JOIN
                                                        tb_Person ON HealthExaminationPerson.Person_isid = tb_Person.isid
                                        WHERE   (HealthExaminationMain.CheckTime = CONVERT(DATETIME, '{0} 00:00:00', 102)) AND 
                                                        (HealthExaminationMain.DataSetID = '{1}') AND (HealthExaminationMain.State = 1) AND (tb_Person.StudentID = N'{2}')", System.DateTime.Now.ToString("yyyy-MM-dd"), DoWebService.CurrentUser.DataSetID, (DoWebService.CurrentUser.Account ?? "").Replace("'", "''"));


            L.Add(strsql);
            DS = DoWebService.GetSqlDataSet(DoWebService.CurrentUser, string.Join(";", L.ToArray()), out Error);
            if (DS == null) { ShowAlert(Error, "提示"); return false; }

            DT_ClassroomHealthCheck = DS.Tables[0];
            // Exactly one row counts as being today's inspector; zero or several rows return
            // false, and BtnSave_T_Click later relies on Rows[0] of this table.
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
        /// Debounce helper whose static field is shared by every caller, so a save click and a list
        /// click also block each other.
        /// </summary>
        public class Utils
        {
            private static long lastClickTime;
            public static bool isFastDoubleClick()
            {
                // Current UTC time in milliseconds since the Unix epoch.
                long time = (long)(System.DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;
                // A call within 500 ms of the last accepted call is rejected and does not move
                // lastClickTime; e.g. accepted at 1000, a call at 1300 is rejected and one at 1600
                // is accepted.
                if (time - lastClickTime < 500)
                {
                    return true;
                }
                lastClickTime = time;
                return false;
            }
        }


        // 保存录入数据   
        private void BtnSave_T_Click(object sender, EventArgs e)
        {
            if (Utils.isFastDoubleClick())
            {
                return;
            }

            // A class already scored by this account today cannot be saved again.
            if (IsRecord)
            {
                ShowAlert( string.Format("{0}班的记录已经录入！", DT_Classes.Rows[spClasses_T.SelectedItemPosition]["Name"].ToString(), Error),"提示");
                return;
            }

            // DT_Record stays null until a class has been selected.
            if (DT_Record == null)
            {
                return;
            }
            // Every item needs a Value1 entry before saving; the first empty one aborts with a
            // message naming the class.
            for (int i = 0; i < DT_Record.Rows.Count; i++)
            {
                if (string.IsNullOrEmpty(DT_Record.Rows[i]["Value1"].ToString()))
                {
                    ShowAlert(string.Format("{0}班的记录没有录入完整！请检查。", DT_Classes.Rows[spClasses_T.SelectedItemPosition]["Name"].ToString(), Error), "提示");
                    return;
                }
            }

            string C, C1, V;
            C = "";
            V = "";
            double Sum = 0;
            // Each item becomes column Cn with value "Name#Value#Value1", and entered scores are
            // summed into Results; e.g. items Floor (10, scored 8) and Desk (5, scored 4) give C1,
            // C2, values 'Floor#10#8' and 'Desk#5#4', and Sum 12.
            for (int i = 0; i < DT_Record.Rows.Count; i++)
            {
                C += string.Format("C{0}, ", i + 1);
                V += string.Format("'{0}', ", (DT_Record.Rows[i]["Name"].ToString() + "#" + DT_Record.Rows[i]["Value"].ToString() + "#" + DT_Record.Rows[i]["Value1"].ToString()).Replace("'", "''"));
                Sum += Convert.ToDouble(DT_Record.Rows[i]["Value1"].ToString());
            }
            // 照片
            for (int i = 0; i < PhotoName.Count; i++)
            {
                C += string.Format("Photo{0}, ", i + 1);
                V += string.Format("'{0}', ", PhotoName[i]);
            }

            L.Clear();
            // The Substring calls strip the trailing ", " from both lists; C_Number stores the
            // item count that the read paths use to know how many C columns to split.
            strsql = string.Format(@"INSERT INTO HealthExaminationScores
                                       (HealthExaminationPerson_ID, Classes_ID, Results, C_Number, {0})
                                     VALUES  
                                        ({1}, {2}, {3}, {4}, {5})",
                                        C.Substring(0, C.Length - 2),
                                        DT_ClassroomHealthCheck.Rows[0]["HealthExaminationPerson_ID"].ToString(),
                                        DT_Classes.Rows[spClasses_T.SelectedItemPosition]["ID"].ToString(),
                                        Sum,
                                        DT_Record.Rows.Count,
                                        V.Substring(0, V.Length - 2));

            L.Add(strsql);
            int result = DoWebService.ExecSqlCommandExt(DoWebService.CurrentUser, L.ToArray(), out Error);
            // ExecSqlCommandExt returns -1 on failure; the class name and the error text are shown
            // and nothing changes locally.
            if (result == -1) { ShowAlert(string.Format("{0}班评分记载失败！: {1}", DT_Classes.Rows[spClasses_T.SelectedItemPosition]["Name"].ToString(), Error),"提示"); return; }

            // After a successful insert the class is marked as recorded and the item click handler
            // is removed, so no further edits or saves happen for it.
            IsRecord = true;
            _lvRecord.ItemClick -= new EventHandler<Android.Widget.AdapterView.ItemClickEventArgs>(_lvRecord_ItemClick);
            Toast.MakeText(this, string.Format("{0}班教室卫生评分成功记载！", DT_Classes.Rows[spClasses_T.SelectedItemPosition]["Name"].ToString()), ToastLength.Long).Show();

        }

        /// <summary>
        /// Opens a numeric dialog to enter the score of one item, then rewrites that item's display
        /// line.
        /// </summary>
        private void _lvRecord_ItemClick(object sender, Android.Widget.AdapterView.ItemClickEventArgs e)
        {
            //记录评分
            if (Utils.isFastDoubleClick())
            {
                return;
            }

            // Position 0 is the header and Rows.Count + 1 is the NoData footer; neither maps to an
            // item.
            if (e.Position == 0) { return; }
            if (DT_Record.Rows.Count == e.Position - 1) { return; }

            Android.App.AlertDialog.Builder alert = new Android.App.AlertDialog.Builder(this);
            // The dialog title shows the item name followed by its full mark in parentheses.
            alert.SetTitle(DT_Record.Rows[e.Position - 1]["Name"].ToString() + string.Format("({0})", DT_Record.Rows[e.Position - 1]["Value"].ToString()));

            ET = new EditText(this);
            // The keyboard offers digits and a decimal point only.
            ET.InputType = InputTypes.ClassNumber | InputTypes.NumberFlagDecimal;
            alert.SetView(ET);

            alert.SetIcon(Resource.Drawable.Icon);

            alert.SetPositiveButton("确定", (senderAlert, args) =>
            {
                if (string.IsNullOrEmpty(ET.Text))
                {
                    ShowAlert( string.Format("值不能为空！"), "提示");
                    return;
                }

                try
                {
                    double s = Convert.ToDouble(ET.Text);
                }
                catch
                {
                    hidekeyboard(ET);
                    ShowAlert(string.Format("输入的值必须是实型数！"), "提示");
                    return;
                }

                // Accepted scores run from 0 to the item's full mark inclusive; with a full mark
                // of 10, 7.5 and 10 pass while 10.5 and -1 are refused.
                if (Convert.ToDouble(ET.Text) >= 0 && Convert.ToDouble(ET.Text) <= Convert.ToDouble(DT_Record.Rows[e.Position - 1]["Value"].ToString()))
                {
                    // Value1 is the field BtnSave_T_Click checks and saves, so storing the entry
                    // here is what makes the item complete.
                    DT_Record.Rows[e.Position - 1]["Value1"] = ET.Text;
                    // The line is rebuilt from the row number, "Name(full mark)" and the score,
                    // using the widths 2, 23 and 4 passed to CEncoder, matching the lines made in
                    // spClasses_T_SelectedIndexChanged.
                    Records[e.Position - 1] = string.Format("{0} {1}       {2}",
                                                CEncoder.GetFixedLength_PadLeft(e.Position.ToString(), 2, ' ', false),
                                                CEncoder.GetFixedLength_PadRight(DT_Record.Rows[e.Position - 1]["Name"].ToString() + string.Format("({0})", DT_Record.Rows[e.Position - 1]["Value"].ToString()), 23, ' ', true),
                                                CEncoder.GetFixedLength_PadLeft(ET.Text, 4, ' ', false));
                    // A new adapter over Records is set so the list shows the changed line.
                    _adapter = new ArrayAdapter<string>(this, Resource.Layout.simple_list_item, Records);
                    _lvRecord.Adapter = _adapter;
                    hidekeyboard(ET);
                }
                else
                {
                    hidekeyboard(ET);
                    ShowAlert(string.Format("输入的值只能在0-{0}之间！", DT_Record.Rows[e.Position - 1]["Value"].ToString()), "提示");
                }
            });

            alert.SetNegativeButton("取消", (senderAlert, args) =>
            {
                hidekeyboard(ET);
                return;
            });

            // Shows the dialog on the UI thread and forces the soft keyboard up for the input box.
            RunOnUiThread(() =>
            {
                alert.Show();
                showkeyboard(ET);
            });
        }

        private void showkeyboard(EditText userinput)
        {
            userinput.RequestFocus();
            imm = (Android.Views.InputMethods.InputMethodManager)GetSystemService(Context.InputMethodService);
            // Forced toggle so the keyboard appears even though the input box has just been
            // created.
            imm.ToggleSoftInput(Android.Views.InputMethods.ShowFlags.Forced, Android.Views.InputMethods.HideSoftInputFlags.None);
        }
        private void hidekeyboard(EditText userinput)
        {
            imm = (Android.Views.InputMethods.InputMethodManager)GetSystemService(Context.InputMethodService);
            // Hides the keyboard using the window token of the dialog's input box.
            imm.HideSoftInputFromWindow(userinput.WindowToken, Android.Views.InputMethods.HideSoftInputFlags.None);
        }

        /// 显示记录的明细
        private void _lvRanking_ItemClick(object sender, Android.Widget.AdapterView.ItemClickEventArgs e)
        {
            // Ignores the header and the footer, as in _lvRecord_ItemClick.
            if (e.Position == 0) { return; }
            if (DT_Ranking.Rows.Count == e.Position - 1) { return; }

            // Switches to the detail tab before loading, so the user lands there even if no rows
            // are found.
            tabHost_Select.SetCurrentTabByTag("llDetail");

            string Classes_ID = DT_Ranking.Rows[e.Position - 1]["Classes_ID"].ToString();

            str = " WHERE (HealthExaminationMain.State = 1)";
            str += string.Format(" AND HealthExaminationMain.DataSetID =  '{0}'", DoWebService.CurrentUser.DataSetID);
            // Uses the date currently selected in spCheck_Date_T, so the detail matches the
            // ranking row that was clicked.
            str += string.Format(" AND HealthExaminationMain.CheckTime  = CONVERT(DATETIME, '{0} 00:00:00', 102)", Convert.ToDateTime(DT_Check_Date.Rows[spCheck_Date_T.SelectedItemPosition]["CheckTime"].ToString()).ToString("yyyy-MM-dd"));
            str += string.Format(" AND Classes.ID = {0} ", Classes_ID);

            // Returns one row per inspector submission for that class and date, with the C1–C20
            // item fields and Photo1–Photo5 names.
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
            if (DS == null) { ShowAlert(Error, "提示"); return; }
            DT_Detail = DS.Tables[0];
            // With no submissions the method returns early, leaving the previous detail list and
            // photo button as they were.
            if (DT_Detail.Rows.Count == 0)
            {
                return;
            }

            // Item count and the item names and full marks (parts 0 and 1 of each "#" field) come
            // from the first submission only.
            int C_Num = Convert.ToInt32(DT_Detail.Rows[0]["C_Number"].ToString());

            DT.Rows.Clear();
            for (int i = 0; i < C_Num; i++)
            {
                DR = DT.NewRow();
                DR["序号"] = i + 1;
                DR["评分项"] = DT_Detail.Rows[0][string.Format("C{0}", i + 1)].ToString().Split('#')[0].ToString();
                DR["满分"] = DT_Detail.Rows[0][string.Format("C{0}", i + 1)].ToString().Split('#')[1].ToString();

                // Scores start at 0 and are summed over every submission below.
                DR["得分"] = 0;
                DT.Rows.Add(DR);
            }

            PotoList.Clear();
            for (int j = 0; j < DT_Detail.Rows.Count; j++)
            {
                // 合计和平均算
                for (int i = 0; i < DT.Rows.Count; i++)
                {
                    // Part 2 of each "#" field is the entered score; it is added up per item
                    // across all submissions.
                    DT.Rows[i]["得分"] = Convert.ToDouble(DT.Rows[i]["得分"].ToString()) + Convert.ToDouble(DT_Detail.Rows[j][string.Format("C{0}", i + 1)].ToString().Split('#')[2].ToString());
                }

                // Gathers every non-empty Photo1–Photo5 name of every submission for the photo
                // viewer.
                for (int i = 1; i <= 5; i++)
                {
                    if (!string.IsNullOrEmpty(DT_Detail.Rows[j][string.Format("Photo{0}", i)].ToString()))
                    {
                        PotoList.Add(DT_Detail.Rows[j][string.Format("Photo{0}", i)].ToString());
                    }
                }
            }

            // The button is disabled when no photos exist; otherwise it shows the photo count.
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


            for (int i = 0; i < DT.Rows.Count; i++)
            {
                // Turns sums into averages rounded to two decimals; e.g. scores 8 and 7 from two
                // inspectors give 15 / 2 = 7.5.
                DT.Rows[i]["得分"] = Math.Round(Convert.ToDouble(Convert.ToDouble(DT.Rows[i]["得分"].ToString()) / DT_Detail.Rows.Count), 2);
            }
            

            var adapter = new Adapter_Check_3(this, DT);
            _lvDetail.Adapter = adapter;
        }





        /// 选择日期的初发事件
        private void spCheck_Date_T_SelectedIndexChanged(object sender, Android.Widget.AdapterView.ItemSelectedEventArgs e)
        {
            // Reloads the ranking whenever the check date changes.
            BindClassRanking();
        }
        
       /// 选择年级的初发事件
        private void spGrade_Ranking_T_SelectedIndexChanged(object sender, Android.Widget.AdapterView.ItemSelectedEventArgs e)
        {
            // Reloads the ranking whenever the ranking grade changes.
            BindClassRanking();
        }

        private void BindClassRanking()
        {
            // Without any check dates there is no date to filter on, so the ranking list is not
            // loaded.
            if (DT_Check_Date.Rows.Count == 0)
            {
                return;
            }

            str = " WHERE (HealthExaminationMain.State = 1)";
            // The grade filter uses the Value of the DT_Grade row at the ranking spinner's
            // position.
            str += string.Format(" AND Classes.Grade_ID = {0}", DT_Grade.Rows[spGrade_Ranking_T.SelectedItemPosition]["Value"].ToString());
            str += string.Format(" AND HealthExaminationMain.DataSetID =  '{0}'", DoWebService.CurrentUser.DataSetID);
            str += string.Format(" AND HealthExaminationMain.cDepCode =  '{0}'", DoWebService.CurrentUser.cDepCode);
            str += string.Format(" AND HealthExaminationMain.CheckTime  = CONVERT(DATETIME, '{0} 00:00:00', 102)", Convert.ToDateTime(DT_Check_Date.Rows[spCheck_Date_T.SelectedItemPosition]["CheckTime"].ToString()).ToString("yyyy-MM-dd"));


            // Groups submissions per class and ranks by average total (sum of Results divided by
            // submission count), highest first; RANK() gives ties the same rank and skips the
            // next, so averages 85, 85 and 80 get ranks 1, 1 and 3.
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
            if (DS == null) { ShowAlert(Error, "提示"); return; }
            // Row i of DT_Ranking is list position i + 1, which _lvRanking_ItemClick relies on.
            DT_Ranking = DS.Tables[0];

            var adapter = new Adapter_Check_2(this, DT_Ranking);
            _lvRanking.Adapter = adapter;



        }
                
        /// 选择年级的初发事件
        private void spGrade_T_SelectedIndexChanged(object sender, Android.Widget.AdapterView.ItemSelectedEventArgs e)
        {
            // Lists active, undeleted classes; the fixed parameter id picks the grade rows joined
            // on Classes.Grade_ID.
            str = " WHERE   (Parameters_Grade.ID = 37) AND (Classes.IsDele = 0)  AND (Classes.Status = 1)";

            // The department filter is added only when the user has a department code, with quotes
            // doubled.
            if (!string.IsNullOrEmpty(DoWebService.CurrentUser.cDepCode))
            {
                str += string.Format(" and Classes.cDepCode = '{0}'", DoWebService.CurrentUser.cDepCode.Replace("'", "''"));
            }

            // A grade row with an empty Value adds no grade filter, so classes of every grade are
            // listed.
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
            if (DS == null) { ShowAlert(Error, "提示"); return; }
            DT_Classes = DS.Tables[0];

            //将数组ArrayList绑定到adapter 
            AL.Clear();
            // Spinner positions map to DT_Classes rows in name order; setting the adapter fires
            // spClasses_T_SelectedIndexChanged for the first class.
            for (int i = 0; i < DT_Classes.Rows.Count; i++)
            {
                AL.Add(DT_Classes.Rows[i]["Name"].ToString());
            }
            AA = new ArrayAdapter(this, Resource.Layout.Spinner_Item, AL);
            AA.SetDropDownViewResource(Resource.Layout.Spinner_Drop_Item);
            spClasses_T.Adapter = AA;
        }

        /// 选择班级的初发事件
        private void spClasses_T_SelectedIndexChanged(object sender, Android.Widget.AdapterView.ItemSelectedEventArgs e)
        {
            // Looks for a score row this account has already saved today for the selected class.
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
                                                        (HealthExaminationMain.DataSetID = '{1}') AND (HealthExaminationMain.State = 1) AND (tb_Person.StudentID = N'{2}')  AND (HealthExaminationScores.Classes_ID = {3})", System.DateTime.Now.ToString("yyyy-MM-dd"), DoWebService.CurrentUser.DataSetID, (DoWebService.CurrentUser.Account ?? "").Replace("'", "''"), DT_Classes.Rows[spClasses_T.SelectedItemPosition]["ID"].ToString());

            DS = DoWebService.GetSqlDataSet(DoWebService.CurrentUser, strsql, out Error);
            if (Error != "没有错误!") { ShowAlert(string.Format("{0}", Error), "提示"); return; }

            DT_Record = DS.Tables[0];
            // One row means the class is already scored: editing and saving are blocked, photos
            // set to 0, and the list shows the saved values.
            if (DT_Record.Rows.Count == 1)
            {
                IsRecord = true;
                _lvRecord.ItemClick -= new EventHandler<Android.Widget.AdapterView.ItemClickEventArgs>(_lvRecord_ItemClick);
                // 拍照
                CurrentPhotoCount = 0;
                btnPhoto_T.Text = string.Format("拍照({0})", CurrentPhotoCount);
                PhotoName.Clear();

                // 绑定评分
                Records.Clear();
                // C_Number says how many C fields hold data; each splits into name, full mark and
                // score.
                for (int i = 0; i < Convert.ToInt32(DT_Record.Rows[0]["C_Number"].ToString()); i++)
                {
                    string[] C = DT_Record.Rows[0][string.Format("C{0}", i + 1)].ToString().Split('#');
                    Records.Add(string.Format("{0} {1}       {2}",
                                                 CEncoder.GetFixedLength_PadLeft((i + 1).ToString(), 2, ' ', false),
                                                 CEncoder.GetFixedLength_PadRight(C[0].ToString() + string.Format("({0})", C[1].ToString()), 23, ' ', true),
                                                 CEncoder.GetFixedLength_PadLeft(C[2].ToString(), 4, ' ', false)));
                }
                _adapter = new ArrayAdapter<string>(this, Resource.Layout.simple_list_item, Records);
                _lvRecord.Adapter = _adapter;
            }
            else
            {
                // Unscored class: the handler is removed and then added again so exactly one
                // subscription exists however often a class is picked.
                IsRecord = false;
                _lvRecord.ItemClick -= new EventHandler<Android.Widget.AdapterView.ItemClickEventArgs>(_lvRecord_ItemClick);
                _lvRecord.ItemClick += new EventHandler<Android.Widget.AdapterView.ItemClickEventArgs>(_lvRecord_ItemClick);
                // 拍照
                CurrentPhotoCount = PhontMax;
                btnPhoto_T.Text = string.Format("拍照({0})", CurrentPhotoCount);
                PhotoName.Clear();

                // Loads the department's active scoring items in Sort order: Name is the item,
                // Value its full mark, and Value1 the score column the dialog fills.
                strsql = string.Format(@"SELECT   Parameters.Name, Parameters.Value, Parameters.Value1, Parameters.Value2, Parameters.Value3
                                        FROM      Parameter INNER JOIN
                                                        Parameters ON Parameter.ID = Parameters.ID
                                        WHERE   (Parameter.DataSetID = N'{0}') AND (Parameter.ID = 94) AND (Parameters.IsDelete = 0) AND (Parameters.Status = 1) AND (Parameters.cDepCode = N'{1}')
                                        ORDER BY Parameters.Sort", DoWebService.CurrentUser.DataSetID, DoWebService.CurrentUser.cDepCode);
                DS = DoWebService.GetSqlDataSet(DoWebService.CurrentUser, strsql, out Error);
                if (Error != "没有错误!") { ShowAlert($"{Error}", "提示"); return; }

                // From here DT_Record holds these items, and BtnSave_T_Click saves its rows.
                DT_Record = DS.Tables[0];
                Records.Clear();
                for (int i = 0; i < DT_Record.Rows.Count; i++)
                {
                    Records.Add(string.Format("{0} {1}       {2}",
                                                 CEncoder.GetFixedLength_PadLeft((i + 1).ToString(), 2, ' ', false),
                                                 CEncoder.GetFixedLength_PadRight(DT_Record.Rows[i]["Name"].ToString() + string.Format("({0})", DT_Record.Rows[i]["Value"].ToString()), 23, ' ', true),
                                                 CEncoder.GetFixedLength_PadLeft(DT_Record.Rows[i]["Value1"].ToString(), 4, ' ', false)));
                }
                _adapter = new ArrayAdapter<string>(this, Resource.Layout.simple_list_item, Records);
                _lvRecord.Adapter = _adapter;
            }
        }


        /// <summary>
        /// Shows a message in the custom Dialog_Show layout with only an OK button; it does not
        /// block, so callers return right after calling it.
        /// </summary>
        public void ShowAlert(string message, string Title)
        {
            View view = LayoutInflater.Inflate(Resource.Layout.Dialog_Show, null);
            AlertDialog alertDialog = new AlertDialog.Builder(this).Create();
            TextView tvTitle = (TextView)view.FindViewById(Resource.Id.tvTitle);
            TextView tvText = (TextView)view.FindViewById(Resource.Id.tvText);
            Button btnOk = (Button)view.FindViewById(Resource.Id.btnOk);
            Button btnClose = (Button)view.FindViewById(Resource.Id.btnClose);
            tvTitle.Text = Title;
            tvText.Text = message;
            btnOk.Click += (a, b) => { alertDialog.Dismiss(); };
            btnClose.Visibility = ViewStates.Gone;

            alertDialog.SetView(view);
            // Shows on the UI thread, clears the window background so the layout's own drawing
            // shows, and dims what lies behind to 0.4.
            RunOnUiThread(() =>
            {
                alertDialog.Show();
                alertDialog.Window.SetBackgroundDrawable(null);
                alertDialog.Window.SetDimAmount(0.4f);
            });
        }

        #region 上传图片
        //上传图片
        private void PicToString(string sourceFile)
        {
            System.IO.FileInfo fileInfo = new System.IO.FileInfo(sourceFile);
            // The upload name is "Score_" plus a timestamp down to milliseconds plus the source
            // file's extension.
            PicName = "Score_" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + System.IO.Path.GetExtension(fileInfo.Name);

            //压缩图片
            string outsourceFile = System.IO.Path.GetDirectoryName(sourceFile) + @"/" + PicName;
            // Writes a resized copy next to the source, bounded by CommonParameters.ImageMaxWidth
            // and ImageMaxHeight; the copy is what gets checked and uploaded.
            ZipTools.ResizeImage(sourceFile, outsourceFile, CommonParameters.ImageMaxWidth, CommonParameters.ImageMaxHeight);

            fileInfo = new System.IO.FileInfo(outsourceFile);

            // ImageSize is in bytes and shown in MB with one decimal; e.g. 2097152 appears as
            // "2.0".
            if (fileInfo.Length > CommonParameters.ImageSize)
            {
                ShowAlert(string.Format("图片大小需要在{0}M以内！", (CommonParameters.ImageSize / (1024 * 1024.0)).ToString("0.0")), "提示");
                return;
            }

            //发布FTP位置		
            FtpWebRequest reqFTP = (FtpWebRequest)FtpWebRequest.Create(new Uri(@"ftp://" + CommonParameters.ftpServerIP + @"/" + PicName));

            // FTP credentials are fetched once and cached in Guide's static fields for later
            // uploads.
            if (Guide.FTP_User == null)
            {
                DoWebService.GetFTP(DoWebService.CurrentUser, "120", out Guide.FTP_User, out Guide.FTP_Pass, out Error);
                if (Error != "没有错误!") { ShowAlert(Error, "提示"); return; }
            }
            reqFTP.Credentials = new NetworkCredential(Guide.FTP_User, Guide.FTP_Pass);
            // A single binary upload of the file's known length on a connection that is closed
            // afterwards.
            reqFTP.KeepAlive = false;
            reqFTP.Method = WebRequestMethods.Ftp.UploadFile;
            reqFTP.UseBinary = true;
            reqFTP.ContentLength = fileInfo.Length;

            // Copies the file to the request stream in 2048-byte chunks until Read returns 0.
            int buffLength = 2048;
            byte[] buff = new byte[buffLength];
            int contentLen;
            FileStream fs = fileInfo.OpenRead();
            try
            {
                Stream strm = reqFTP.GetRequestStream();
                contentLen = fs.Read(buff, 0, buffLength);
                while (contentLen != 0)
                {
                    strm.Write(buff, 0, contentLen);
                    contentLen = fs.Read(buff, 0, buffLength);
                }
                strm.Close();
                fs.Close();
                // Only a finished upload adds the name and lowers the remaining photo count shown
                // on the button.
                PhotoName.Add(PicName);
                btnPhoto_T.Text = string.Format("拍照({0})", --CurrentPhotoCount);
            }
            catch (Exception e)
            {
                ShowAlert(e.Message, "上传出错");
            }
        }

        #endregion

        #region 拍照

        public void OnClick(Android.Views.View v)
        {
            switch (v.Id)
            {
                case Resource.Id.btnPhoto_T:
                    try
                    {
                        // Photos are refused for a class already scored.
                        if (IsRecord)
                        {
                            ShowAlert( string.Format("{0}班的记录已经录入！", DT_Classes.Rows[spClasses_T.SelectedItemPosition]["Name"].ToString(), Error), "提示");
                            return;
                        }


                        // Blocks a new photo when none are left; with CurrentPhotoCount at 0 the
                        // check is -1 < 0.
                        if (CurrentPhotoCount - 1 < 0)
                        {
                            ShowAlert(string.Format("最多拍照{0}张", PhontMax), "提示");
                            return;
                        }

                        CutImageByCamera();
                    }
                    catch (Exception e)
                    {
                        Toast.MakeText(this, "App Camera Error:" + e.InnerException, ToastLength.Short).Show();
                    }
                    break;
                // Starts the gallery path instead of the camera; both end in CropRawPhoto.
                case Resource.Id.btnImgStore:
                    try
                    {
                        CutImageByImgStore();
                    }
                    catch (Exception e)
                    {
                        Toast.MakeText(this, "App Select Photo Gallery Error:" + e.InnerException, ToastLength.Short).Show();
                    }
                    break;
            }
        }

        protected override void OnActivityResult(int requestCode, [Android.Runtime.GeneratedEnum] Result ResultStatus, Intent data)
        {
            // Any result other than Ok ends the chain silently.
            if (ResultStatus == Result.Ok)
            {
                // The crop step has finished: finalFile is returned as the activity result and
                // uploaded.
                if (requestCode == Display_RequestCode)
                {
                    Intent intent = new Intent();
                    intent.SetData(Android.Net.Uri.FromFile(finalFile));
                    SetResult(Result.Ok, intent);
                    PicToString(finalFile.ToString());
                }
                else if (requestCode == Camera_RequestCode)
                {
                    // The camera has written originalFile; it goes on to the crop step.
                    CropRawPhoto(Net.Uri.FromFile(originalFile));
                }
                else if (requestCode == PhotoGallery_RequestCode)
                {
                    // On API 19 and above the gallery may return a document or content URI, so it
                    // is turned into a file path first.
                    if ((int)Build.VERSION.SdkInt >= 19)
                    {
                        Net.Uri selectedImage = Net.Uri.Parse("file://" + GetPath(BaseContext, data.Data));
                        data.SetData(selectedImage);
                    }
                    CropRawPhoto(data.Data);
                }
            }
        }

        //调用系统相机
        private void CutImageByCamera()
        {
            Context context = this;
            if (context == null)
            {
                return;
            }

            // Asks the system camera to write the full-size shot to originalFile.
            Intent intentCamera = new Intent("android.media.action.IMAGE_CAPTURE");

            if ((int)Build.VERSION.SdkInt >= 24)
            {
                var file = new Java.IO.File(originalFile.AbsolutePath);
                Net.Uri apkUri = Android.Support.V4.Content.FileProvider.GetUriForFile(context, "taldefen.PELDETRA.fileProvider", file);
                intentCamera.AddFlags(ActivityFlags.GrantReadUriPermission);
                intentCamera.AddFlags(ActivityFlags.GrantWriteUriPermission);
                intentCamera.PutExtra(MediaStore.ExtraOutput, apkUri);
            }
            else
            {
                intentCamera.PutExtra(MediaStore.ExtraOutput, Net.Uri.FromFile(originalFile));
            }

            intentCamera.PutExtra(MediaStore.ExtraVideoQuality, 1);
            StartActivityForResult(intentCamera, Camera_RequestCode);
        }

        // 调用系统图库
        private void CutImageByImgStore()
        {
            Context context = this;
            if (context == null)
            {
                return;
            }

            // Opens an image picker; the chosen image comes back in data.Data and is handled under
            // PhotoGallery_RequestCode.
            Intent intent = new Intent(Intent.ActionGetContent);
            intent.SetType("image/*");

            if ((int)Build.VERSION.SdkInt >= 24)
            {
                var file = new Java.IO.File(originalFile.AbsolutePath);
                Net.Uri apkUri = Android.Support.V4.Content.FileProvider.GetUriForFile(context, "taldefen.PELDETRA.fileProvider", file);
                intent.AddFlags(ActivityFlags.GrantReadUriPermission);
                intent.AddFlags(ActivityFlags.GrantWriteUriPermission);
                intent.PutExtra(MediaStore.ExtraOutput, apkUri);
            }
            else
            {
                intent.PutExtra(MediaStore.ExtraOutput, Net.Uri.FromFile(originalFile));
            }

            intent.PutExtra(MediaStore.ExtraVideoQuality, 1);
            StartActivityForResult(intent, PhotoGallery_RequestCode);
        }

        /// <summary>
        /// 自定义裁剪方法
        /// </summary>
        /// <param name="uri"> 图片的Uri</param>
        public void CropRawPhoto(Net.Uri uri)
        {
            // Cropping needs mounted external storage to write finalFile.
            if (!HasSdcard)
            {
                Toast.MakeText(this, "无法存储截取后的图片", ToastLength.Short).Show();
                return;
            }

            Context context = this;
            if (context == null)
            {
                return;
            }

            // Asks the system crop action for a cropped image with 500 by 500 output extras.
            Intent intent = new Intent("com.android.camera.action.CROP");
            intent.PutExtra("crop", "true");
            intent.PutExtra("outputX", "500");
            intent.PutExtra("outputY", "500");

            if ((int)Build.VERSION.SdkInt >= 24)
            {
                intent.AddFlags(ActivityFlags.GrantReadUriPermission);
                intent.AddFlags(ActivityFlags.GrantWriteUriPermission);

                // On API 24 and above the incoming URI's path is wrapped in a FileProvider URI;
                // the output still targets finalFile.
                var file = new Java.IO.File(uri.Path);
                Net.Uri apkUri = Android.Support.V4.Content.FileProvider.GetUriForFile(context, "taldefen.PELDETRA.fileProvider", file);
                intent.SetDataAndType(apkUri, "image/*");
                intent.PutExtra(MediaStore.ExtraOutput, Net.Uri.FromFile(finalFile));
            }
            else
            {
                intent.SetDataAndType(uri, "image/*");
                intent.PutExtra(MediaStore.ExtraOutput, Net.Uri.FromFile(finalFile));
            }

            intent.PutExtra(MediaStore.ExtraVideoQuality, 1);
            // The result arrives under Display_RequestCode, which triggers the upload.
            StartActivityForResult(intent, Display_RequestCode);
        }

        public static bool HasSdcard
        {
            get
            {
                // True only when the external storage state equals MediaMounted.
                if (Android.OS.Environment.ExternalStorageState.Equals(Android.OS.Environment.MediaMounted))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }



        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        ///<summary>
        /// 专为Android4.4设计的从Uri获取文件绝对路径，以前的方法已不好使
        /// </summary>
        /// <param name="context"></param>
        /// <param name="uri"></param>
        /// <returns></returns>
        public static String GetPath(Context context, Net.Uri uri)
        {
            // Document URIs are resolved per provider; an external-storage document with id
            // "primary:DCIM/a.jpg" becomes the external storage path plus "/DCIM/a.jpg".
            if ((int)Build.VERSION.SdkInt >= 19 && DocumentsContract.IsDocumentUri(context, uri))
            {
                if (isExternalStorageDocument(uri))
                {
                    String[] split = DocumentsContract.GetDocumentId(uri).Split(':');
                    String type = split[0];
                    // Ids on other volumes fall through and the method returns null.
                    if ("primary".Equals(type.ToLower()))
                    {
                        return Android.OS.Environment.ExternalStorageDirectory + "/" + split[1];
                    }
                }
                else if (isDownloadsDocument(uri))
                {
                    String id = DocumentsContract.GetDocumentId(uri);
                    long numericId;
                    // A non-numeric download id cannot be appended to the public downloads URI, so
                    // null is returned.
                    if (!long.TryParse(id, out numericId))
                    {
                        return null;
                    }
                    Net.Uri contentUri = ContentUris.WithAppendedId(Net.Uri.Parse("content://downloads/public_downloads"), numericId);
                    return getDataColumn(context, contentUri, null, null);
                }
                else if (isMediaDocument(uri))
                {
                    // A media document id has the form "type:id"; the type picks the image, video
                    // or audio table and the id is queried as _id.
                    String[] split = DocumentsContract.GetDocumentId(uri).Split(':');
                    String type = split[0];
                    Net.Uri contentUri = null;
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
                    String[] selectionArgs = new String[]{
                    split[1]
                };
                    return getDataColumn(context, contentUri, selection, selectionArgs);
                }
            }
            else if ("content".Equals(uri.Scheme.ToLower()))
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
            return null;
        }

        /// <summary>
        /// Queries only the _data column and returns the first row's value, or null when nothing
        /// matches; the cursor is closed in finally on every path.
        /// </summary>
        public static String getDataColumn(Context context, Net.Uri uri, String selection, String[] selectionArgs)
        {
            Android.Database.ICursor cursor = null;
            String column = "_data";
            String[] projection = new String[]{
            column
        };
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
                    cursor.Close();
            }
            return null;
        }

        public static bool isExternalStorageDocument(Net.Uri uri)
        {
            // Each helper below matches the URI authority against a fixed provider name.
            return "com.android.externalstorage.documents".Equals(uri.Authority);
        }

        public static bool isDownloadsDocument(Net.Uri uri)
        {
            return "com.android.providers.downloads.documents".Equals(uri.Authority);
        }

        public static bool isMediaDocument(Net.Uri uri)
        {
            return "com.android.providers.media.documents".Equals(uri.Authority);
        }

        public static bool isGooglePhotosUri(Net.Uri uri)
        {
            return "com.google.android.apps.photos.content".Equals(uri.Authority);
        }

        #endregion
    }
}
