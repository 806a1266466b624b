/*
 * A data-entry screen where student cadres record and review daily conduct entries for students,
 * backed by SQL strings sent through DoWebService. The "记载" tab runs two cascades: grade → class →
 * student lookup by code or name, and conduct type → item → level → score, and the save button
 * inserts one AttendClassStatus row from those picks. Each spinner position is used directly as a
 * row index into the DataTable that filled it, so those tables and their spinners must stay in
 * step. The "查询" tab lists today's daily-conduct records, and a long press can delete one. When
 * Guide.DailyDutyStatusRecordRoleType is "1", the grade and class are locked to the current user's
 * own, and the query is limited to that class.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;

using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace APP_WebServers
{
    /// <summary>
    /// Activity shown without an action bar; its title bar is the _Label TextView that OnCreate
    /// fills in.
    /// </summary>
    [Activity(Label = "学生干部日常素质执勤", Theme = "@style/AppTheme.NoActionBar")]
    public class DailyDuty : Activity
    {
        #region 字段
        /// <summary>
        /// Receives the message from every web-service call; the literal "没有错误!" marks success, and
        /// any other text is shown in an alert and ends the handler.
        /// </summary>
        private string Error;
        private List<string> Records = new List<string>();
        /// <summary>
        /// Shared scratch strings for WHERE clauses and full SQL. Each handler rebuilds them from
        /// scratch before use, so they carry nothing between calls.
        /// </summary>
        private string strsql;
        private string str;
        /// <summary>
        /// Batch of SQL statements for ExecSqlCommandExt: one INSERT on save and two DELETEs on
        /// removal. It is cleared before each batch is built.
        /// </summary>
        private List<string> L = new List<string>();

        /// <summary>
        /// DT holds the result of the latest student lookup, and DR is its first row. The save
        /// handler reads row 0 of DT, so a successful lookup must come before saving.
        /// </summary>
        private DataRow DR;
        /// <summary>
        /// Each DT_* table backs one spinner or list. Row i of the table matches item i of its
        /// spinner because the adapters are filled in row order.
        /// </summary>
        private DataTable DT, DT_Grade, DT_Classes, DT_Students, DT_RewardsAndPunishmentsType, DT_AttendClassStatus, DT_AttendClassRecords, DT_Levels;

        /// <summary>
        /// One list reused by every spinner binding. It is cleared and refilled each time, and a
        /// new ArrayAdapter is then built over it.
        /// </summary>
        private ArrayList AL = new ArrayList();

        private Spinner spRewardsAndPunishmentsType_T;
        private Spinner spAttendClassStatus_T;
        private Spinner spLevels_T;
        private ArrayAdapter AA;
        private TextView tvTotalScore_T;
        private EditText etCause_T;

        private ListView _lv;

        private Spinner spGrade_T, spClasses_T;
        private Button btnStudentCode, btnNameSearch;
        private EditText etStudentCode, etName;
        private TextView tvStudentID, tvTel, tvUserName, tvUserName_Tel;

        private ImageView Photo;
        private TextView PhotoType;
        /// <summary>
        /// File name of the photo currently shown, taken from the first non-empty photo column of
        /// the found student.
        /// </summary>
        private string PicName;

        private TextView tvLabel;
        private TabHost tabHost_Select;
        private TabWidget tabs;

        /// <summary>
        /// Adapter for the query list, built over DT_AttendClassRecords. The delete path edits that
        /// table and then asks this adapter to refresh.
        /// </summary>
        private Adapter_DailyDuty adapter;
        #endregion

        /// <summary>
        /// Builds the two tabs, loads the grade list and wires every handler. Grade selection
        /// drives the class list, and BindRewardsAndPunishmentsType starts the conduct-type
        /// cascade.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.DailyDuty);

            tvLabel = FindViewById<TextView>(Resource.Id._Label);
            tvLabel.Text = "学生干部日常素质执勤";

            tabHost_Select = FindViewById<TabHost>(Resource.Id.tabHost_Select);
            // A TabHost that is not hosted by a TabActivity must be set up before tabs are added
            // to it.
            tabHost_Select.Setup();

            LinearLayout linearLayout_Save = FindViewById<LinearLayout>(Resource.Id.linearLayout_Save);
            LinearLayout linearLayout_Query = FindViewById<LinearLayout>(Resource.Id.linearLayout_Query);

            TabHost.TabSpec tabSpec_Add = tabHost_Select.NewTabSpec("DailyDuty_Add");
            tabSpec_Add.SetIndicator("记载");
            tabSpec_Add.SetContent(Resource.Id.linearLayout_Save);
            tabHost_Select.AddTab(tabSpec_Add);

            TabHost.TabSpec tabSpec_List = tabHost_Select.NewTabSpec("DailyDuty_List");
            tabSpec_List.SetIndicator("查询");
            tabSpec_List.SetContent(Resource.Id.linearLayout_Query);
            tabHost_Select.AddTab(tabSpec_List);

            tabs = tabHost_Select.TabWidget;
            // Tab indicators get a fixed height in pixels and 15 dip title text.
            for (int i = 0; i < tabs.ChildCount; i++)
            {
                tabs.GetChildAt(i).LayoutParameters.Height = 120;
                ((TextView)tabs.GetChildAt(i).FindViewById<TextView>(Android.Resource.Id.Title)).SetTextSize(Android.Util.ComplexUnitType.Dip, 15);
            }
            // Subscribing to Click replaces the tab view's own click listener. The handler
            // therefore loads the data and then switches to the query tab itself.
            tabs.GetChildAt(1).Click += DailyDuty_Click;

            #region 年级下拉菜单
            // Grade choices come from the system parameter set "37"; the "Value" column of each
            // row is the grade id matched later.
            DT_Grade = DoWebService.GetSystemParameters(DoWebService.CurrentUser, "37", null, out Error);
            if (Error != "没有错误!")
            {
                // On a failed load, returning here ends OnCreate before the class, student,
                // conduct and list views below are wired.
                ShowAlert(string.Format("{0}", Error), "提示");
                return;
            }

            // With no grades, OnCreate also stops here, before the remaining views are set up.
            if (DT_Grade.Rows.Count == 0)
            {
                return;
            }

            AL.Clear();
            for (int i = 0; i < DT_Grade.Rows.Count; i++)
            {
                AL.Add(DT_Grade.Rows[i]["Name"].ToString());
            }

            AA = new ArrayAdapter(this, Resource.Layout.spinner_item, AL);
            AA.SetDropDownViewResource(Resource.Layout.spinner_dropdown_item);
            spGrade_T = FindViewById<Spinner>(Resource.Id.spGrade_T);
            // The handler is attached before the adapter is set. When the spinner selects its
            // first item it fires ItemSelected, which loads the classes for that grade.
            spGrade_T.ItemSelected += spGrade_T_SelectedIndexChanged;      //添加事件Spinner事件
            spGrade_T.Adapter = AA;
            #endregion

            #region 班级下拉菜单
            spClasses_T = FindViewById<Spinner>(Resource.Id.spClasses_T);
            spClasses_T.ItemSelected += spClasses_T_SelectedIndexChanged;      //添加事件Spinner事件
            #endregion

            #region 学生
            etStudentCode = FindViewById<EditText>(Resource.Id.etStudentCode);
            etName = FindViewById<EditText>(Resource.Id.etName);

            btnStudentCode = FindViewById<Button>(Resource.Id.btnStudentCode);
            btnStudentCode.Click += BtnStudentCodeSearch_Click;

            btnNameSearch = FindViewById<Button>(Resource.Id.btnNameSearch);
            btnNameSearch.Click += BtnNameSearch_Click;

            tvStudentID = FindViewById<TextView>(Resource.Id.tvStudentID);
            tvTel = FindViewById<TextView>(Resource.Id.tvTel);
            tvUserName = FindViewById<TextView>(Resource.Id.tvUserName);
            tvUserName_Tel = FindViewById<TextView>(Resource.Id.tvUserName_Tel);
            PhotoType = FindViewById<TextView>(Resource.Id.PhotoType);

            Photo = FindViewById<ImageView>(Resource.Id.Photo);
            #endregion

            #region 类型下拉菜单
            spRewardsAndPunishmentsType_T = FindViewById<Spinner>(Resource.Id.spRewardsAndPunishmentsType_T);
            spRewardsAndPunishmentsType_T.ItemSelected += spRewardsAndPunishmentsType_T_SelectedIndexChanged;      //添加事件Spinner事件

            spAttendClassStatus_T = FindViewById<Spinner>(Resource.Id.spAttendClassStatus_T);
            spAttendClassStatus_T.ItemSelected += spAttendClassStatus_T_SelectedIndexChanged;      //添加事件Spinner事件

            spLevels_T = FindViewById<Spinner>(Resource.Id.spLevels_T);
            spLevels_T.ItemSelected += spLevels_T_SelectedIndexChanged;      //添加事件Spinner事件

            tvTotalScore_T = FindViewById<TextView>(Resource.Id.tvTotalScore_T);

            // Must run after the three conduct spinners and tvTotalScore_T are found, because
            // filling the type spinner starts the cascade that sets adapters on the others.
            BindRewardsAndPunishmentsType();
            #endregion

            etCause_T = FindViewById<EditText>(Resource.Id.etCause_T);

            FindViewById<Button>(Resource.Id.btnSave_T).Click += btnSave_T_Click;

            _lv = FindViewById<ListView>(Resource.Id.lv);
            _lv.ItemLongClick += _lv_LongClick;

            // The header occupies list position 0 and the footer sits after the last record. The
            // long-press handler subtracts 1 from the position to reach a table row.
            View header = LayoutInflater.Inflate(Resource.Layout.DailyDuty_list_header, null);
            _lv.AddHeaderView(header);
            var tv_header = header.FindViewById<TextView>(Resource.Id.tv_header);
            tv_header.Text = " 日期         班级           姓名             类型              级别";

            View Footer = LayoutInflater.Inflate(Resource.Layout.DailyDuty_list_footer, null);
            _lv.AddFooterView(Footer);

            // For role type "1", selects the grade whose Value equals the user's Grade_ID and
            // disables the spinner. If no grade matches, the spinner stays on its first item and
            // remains enabled.
            if (Guide.DailyDutyStatusRecordRoleType == "1")
            {
                for (int n = 0; n < DT_Grade.Rows.Count; n++)
                {
                    if (DT_Grade.Rows[n]["Value"].ToString() == DoWebService.CurrentUser.Grade_ID)
                    {
                        spGrade_T.SetSelection(n);
                        spGrade_T.Enabled = false;
                        break;
                    }
                }
                return;
            }
        }

        /// <summary>
        /// 查询标签点击
        /// </summary>
        void DailyDuty_Click(object sender, System.EventArgs e)
        {
            // Reloads the records on every tap so the list reflects entries saved since the last
            // visit.
            BindQuery();
            tabHost_Select.SetCurrentTabByTag("DailyDuty_List");
        }

        #region 班级下拉菜单
        /// <summary>
        /// Loads the registered, non-deleted students of the chosen class into DT_Students. The
        /// query is limited to the user's department and to DataSetID values that contain the
        /// user's DataSetID.
        /// </summary>
        private void spClasses_T_SelectedIndexChanged(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            string cStr = " WHERE   (Parameters_Grade.ID = 37) AND (tb_Person.IsDele = 0) AND (tb_Person.RegisterStatus = 1)";
            cStr = cStr + string.Format(" AND (tb_Person.DataSetID like '%{0}%')", DoWebService.CurrentUser.DataSetID);
            cStr = cStr + string.Format(" AND (tb_Person.cDepCode = '{0}')", DoWebService.CurrentUser.cDepCode);
            // e.Position indexes DT_Classes directly, which relies on the class adapter having
            // been filled from that table in row order.
            cStr = cStr + string.Format(" AND (tb_Person.Classes_ID = {0})", DT_Classes.Rows[e.Position]["ID"].ToString());

            strsql = string.Format(@"SELECT   tb_Person.isid, tb_Person.StudentID, tb_Person.Code, tb_Person.Name, tb_Person.DataSetID, tb_Person.cDepCode, 
                                                    Department.cDepName, tb_Person.Grade_ID, Parameters_Grade.Name AS Grade_Name, tb_Person.Professional_ID, 
                                                    Professional.Name AS Professional_Name, tb_Person.Classes_ID, Classes.Name AS Classes_Name, 
                                                    tb_MyUser.isid AS User_isid, tb_MyUser.UserName, tb_Person.RegisterStatus
                                    FROM      tb_Person INNER JOIN
                                                    Professional ON tb_Person.Professional_ID = Professional.ID INNER JOIN
                                                    Department ON tb_Person.cDepCode = Department.cDepCode INNER JOIN
                                                    Parameters AS Parameters_Grade ON tb_Person.Grade_ID = Parameters_Grade.Value LEFT OUTER JOIN
                                                    Classes ON tb_Person.Classes_ID = Classes.ID LEFT OUTER JOIN
                                                    tb_MyUser ON Classes.MyUser_ID = tb_MyUser.isid
                                     {0}", cStr);
            // On failure, DT_Students keeps whatever it held from the previous class.
            DataSet DS_Students = DoWebService.GetSqlDataSet(DoWebService.CurrentUser, strsql, out Error);
            if (Error != "没有错误!")
            {
                ShowAlert(string.Format("{0}", Error), "提示");
                return;
            }
            DT_Students = DS_Students.Tables[0];
        }
        #endregion

        #region 年级下拉菜单
        /// <summary>
        /// Rebuilds the class list for the selected grade, ordered by class name, and binds it to
        /// spClasses_T. This in turn triggers the student load for the first class.
        /// </summary>
        private void spGrade_T_SelectedIndexChanged(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            str = " WHERE   (Parameters_Grade.ID = 37) AND (Classes.IsDele = 0)  AND (Classes.Status = 1)";
            if (!string.IsNullOrEmpty(DoWebService.CurrentUser.cDepCode))
            {
                // Single quotes in the department code are doubled so the value stays inside its
                // SQL string literal.
                str = str + string.Format(" and Classes.cDepCode = '{0}'", DoWebService.CurrentUser.cDepCode.Replace("'", "''"));
            }
            // A grade row with an empty Value adds no grade filter, so every class in the
            // department is listed.
            if (!string.IsNullOrEmpty(DT_Grade.Rows[e.Position]["Value"].ToString()))
            {
                str = str + string.Format(" and Classes.Grade_ID = {0}", DT_Grade.Rows[e.Position]["Value"].ToString());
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

            DataSet DS_Classes = DoWebService.GetSqlDataSet(DoWebService.CurrentUser, strsql, out Error);
            if (Error != "没有错误!")
            {
                ShowAlert(string.Format("{0}", Error), "提示");
                return;
            }
            DT_Classes = DS_Classes.Tables[0];

            // AL is cleared here because it still holds the grade names. The new adapter gets a
            // fresh list of class names.
            AL.Clear();
            for (int i = 0; i < DT_Classes.Rows.Count; i++)
            {
                AL.Add(DT_Classes.Rows[i]["Name"].ToString());
            }

            AA = new ArrayAdapter(this, Resource.Layout.spinner_item, AL);
            AA.SetDropDownViewResource(Resource.Layout.spinner_dropdown_item);
            spClasses_T.Adapter = AA;

            // Same locking as the grade spinner: for role type "1", the user's own class is
            // selected and the spinner is disabled.
            if (Guide.DailyDutyStatusRecordRoleType == "1")
            {
                for (int n = 0; n < DT_Classes.Rows.Count; n++)
                {
                    if (DT_Classes.Rows[n]["ID"].ToString() == DoWebService.CurrentUser.Classes_ID)
                    {
                        spClasses_T.SetSelection(n);
                        spClasses_T.Enabled = false;
                        break;
                    }
                }
                return;
            }
        }
        #endregion

        #region 学生姓名查询
        /// <summary>
        /// Looks up a student by exact name within the selected class and data set. It fills the
        /// info fields and loads a photo, and stores the result in DT for saving.
        /// </summary>
        private async void BtnNameSearch_Click(object sender, EventArgs e)
        {
            // Trimming only applies to this emptiness check; the query below uses the name as
            // typed.
            if (string.IsNullOrEmpty(etName.Text.Trim()))
            {
                Toast.MakeText(this, string.Format("姓名不能为空！"), ToastLength.Long).Show();
                return;
            }

            str = " WHERE   (Parameters_Grade.ID = 37) AND (tb_Person.IsDele = 0)  AND (Parameters_Auditing.ID = 39)  AND (Parameters_Sex.ID = 38) AND (Parameters_CandidateType_ID.ID = 42) AND (Parameters_RegisterStatus.ID = 43)";
            // Needs the class list loaded and a class selected. If DT_Classes is null or no class
            // is selected, this indexer throws.
            str = str + string.Format(" AND (tb_Person.Classes_ID =  {0})", DT_Classes.Rows[spClasses_T.SelectedItemPosition]["ID"].ToString());
            // Quotes are doubled as in the grade filter, so a name such as O'Neil stays one SQL
            // literal.
            str = str + string.Format(" AND (tb_Person.Name = '{0}')", etName.Text.Replace("'", "''"));
            str = str + string.Format(" AND (tb_Person.DataSetID = '{0}')", DoWebService.CurrentUser.DataSetID);
            strsql = string.Format(@"SELECT   tb_Person.isid, tb_Person.StudentID, tb_Person.Code, tb_Person.Name, tb_Person.Sex, 
                                                        Parameters_Sex.Name AS SexName, tb_Person.DateOfBirth, tb_Person.Nationality, tb_Person.ID_Number, 
                                                        tb_Person.PoliticalStatus, tb_Person.Password, tb_Person.Tel, tb_Person.FatherTel, tb_Person.MotherTel, 
                                                        tb_Person.QQ, tb_Person.Email, tb_Person.Photo, tb_Person.ConstructionBank, tb_Person.HomeAddress, 
                                                        tb_Person.ResidentialAddress, tb_Person.TicketNumber, tb_Person.DataSetID, tb_Person.cDepCode, 
                                                        Department.cDepName, tb_Person.Grade_ID, Parameters_Grade.Name AS GradeName, tb_Person.Professional_ID, 
                                                        Professional.Name AS Professional_Name, tb_Person.Classes_ID, Classes.Name AS Classes_Name, tb_MyUser.isid as MyUser_isid, 
                                                        tb_MyUser.UserName,tb_MyUser.Tel as MyUser_Tel, tb_Person.Classes_Role, tb_Person.College_Role, tb_Person.IsDele, tb_Person.AuditingStatus, 
                                                        Parameters_Auditing.Name AS AuditingStatusName, tb_Person.SchoolOfGraduation, tb_Person.SpecialSkill, 
                                                        tb_Person.AccountNo, tb_Person.RegisterStatus, Parameters_RegisterStatus.Name AS RegisterStatusName, 
                                                        tb_Person.CandidateType_ID, Parameters_CandidateType_ID.Name AS CandidateTypeName, tb_Person.LastLocalPhoneTel, tb_Person.ID_Photo, tb_Person.HeadPortrait_Photo
                                        FROM      tb_Person INNER JOIN
                                                        Professional ON tb_Person.Professional_ID = Professional.ID INNER JOIN
                                                        Department ON tb_Person.cDepCode = Department.cDepCode INNER JOIN
                                                        Parameters AS Parameters_Grade ON tb_Person.Grade_ID = Parameters_Grade.Value INNER JOIN
                                                        Parameters AS Parameters_Auditing ON tb_Person.AuditingStatus = Parameters_Auditing.Value INNER JOIN
                                                        Parameters AS Parameters_Sex ON tb_Person.Sex = Parameters_Sex.Value INNER JOIN
                                                        Parameters AS Parameters_CandidateType_ID ON 
                                                        tb_Person.CandidateType_ID = Parameters_CandidateType_ID.Value INNER JOIN
                                                        Parameters AS Parameters_RegisterStatus ON 
                                                        tb_Person.RegisterStatus = Parameters_RegisterStatus.Value LEFT OUTER JOIN
                                                        Classes ON tb_Person.Classes_ID = Classes.ID LEFT OUTER JOIN
                                                        tb_MyUser ON Classes.MyUser_ID = tb_MyUser.isid
                                    {0} ORDER BY  tb_Person.Professional_ID, tb_Person.Code", str);
            // The joins to the Parameters table keep only people whose sex, audit status,
            // candidate type and register status all have matching parameter rows.
            DataSet DS_Student = DoWebService.GetSqlDataSet(DoWebService.CurrentUser, strsql, out Error);
            if (Error != "没有错误!")
            {
                ShowAlert(string.Format("{0}", Error), "提示");
                return;
            }
            DT = DS_Student.Tables[0];
            // An empty result leaves DT as an empty table, which the save handler rejects.
            if (DT.Rows.Count == 0)
            {
                Toast.MakeText(this, $"没有查到{etName.Text}的学生信息！", ToastLength.Long).Show();
                return;
            }

            // If several students in the class share the name, only the first row is shown and
            // saved. Rows are ordered by Professional_ID and then Code.
            DR = DT.Rows[0];
            etStudentCode.Text = DR["Code"].ToString();
            etName.Text = DR["Name"].ToString();
            tvStudentID.Text = "　学号:" + DR["StudentID"].ToString();
            tvTel.Text = "　电话:" + DR["Tel"].ToString();
            tvUserName.Text = "班主任:" + DR["UserName"].ToString();
            tvUserName_Tel.Text = "　电话:" + DR["MyUser_Tel"].ToString();

            // The photo comes from the first non-empty column, tried in this order: the enrolment
            // photo, then the ID photo, then the self-uploaded photo. PhotoType labels which one
            // was used.
            PicName = DR["Photo"].ToString();
            if (!string.IsNullOrEmpty(PicName))
            {
                // The file name is formatted into CommonParameters.httpServerUri, and the bitmap
                // is fetched asynchronously before it is shown.
                Photo.SetImageBitmap(await CEncoder.GetImageBitmapFromUrl(string.Format(CommonParameters.httpServerUri, PicName)));
                PhotoType.Text = "学籍相片";
            }
            else
            {
                PicName = DR["ID_Photo"].ToString();
                if (!string.IsNullOrEmpty(PicName))
                {
                    Photo.SetImageBitmap(await CEncoder.GetImageBitmapFromUrl(string.Format(CommonParameters.httpServerUri, PicName)));
                    PhotoType.Text = "身份证相片";
                }
                else
                {
                    PicName = DR["HeadPortrait_Photo"].ToString();
                    if (!string.IsNullOrEmpty(PicName))
                    {
                        Photo.SetImageBitmap(await CEncoder.GetImageBitmapFromUrl(string.Format(CommonParameters.httpServerUri, PicName)));
                        PhotoType.Text = "个人上传的相片";
                    }
                    else
                    {
                        // With no photo on record, the image is cleared so the previous student's
                        // photo does not remain.
                        Photo.SetImageBitmap(null);
                    }
                }
            }
        }
        #endregion

        #region 学生学号查询
        /// <summary>
        /// Same lookup, display and photo fallback as the name search, but it matches
        /// tb_Person.Code exactly instead of the name.
        /// </summary>
        private async void BtnStudentCodeSearch_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(etStudentCode.Text.Trim()))
            {
                Toast.MakeText(this, string.Format("学号不能为空！"), ToastLength.Long).Show();
                return;
            }

            str = " WHERE   (Parameters_Grade.ID = 37) AND (tb_Person.IsDele = 0)  AND (Parameters_Auditing.ID = 39)  AND (Parameters_Sex.ID = 38) AND (Parameters_CandidateType_ID.ID = 42) AND (Parameters_RegisterStatus.ID = 43)";
            // Also requires a selected class, and only finds the student within that class.
            str = str + string.Format(" AND (tb_Person.Classes_ID =  {0})", DT_Classes.Rows[spClasses_T.SelectedItemPosition]["ID"].ToString());
            str = str + string.Format(" AND (tb_Person.Code = '{0}')", etStudentCode.Text.Replace("'", "''"));
            str = str + string.Format(" AND (tb_Person.DataSetID = '{0}')", DoWebService.CurrentUser.DataSetID);

            strsql = string.Format(@"SELECT   tb_Person.isid, tb_Person.StudentID, tb_Person.Code, tb_Person.Name, tb_Person.Sex, 
                                                        Parameters_Sex.Name AS SexName, tb_Person.DateOfBirth, tb_Person.Nationality, tb_Person.ID_Number, 
                                                        tb_Person.PoliticalStatus, tb_Person.Password, tb_Person.Tel, tb_Person.FatherTel, tb_Person.MotherTel, 
                                                        tb_Person.QQ, tb_Person.Email, tb_Person.Photo, tb_Person.ConstructionBank, tb_Person.HomeAddress, 
                                                        tb_Person.ResidentialAddress, tb_Person.TicketNumber, tb_Person.DataSetID, tb_Person.cDepCode, 
                                                        Department.cDepName, tb_Person.Grade_ID, Parameters_Grade.Name AS GradeName, tb_Person.Professional_ID, 
                                                        Professional.Name AS Professional_Name, tb_Person.Classes_ID, Classes.Name AS Classes_Name, tb_MyUser.isid as MyUser_isid, 
                                                        tb_MyUser.UserName,tb_MyUser.Tel as MyUser_Tel, tb_Person.Classes_Role, tb_Person.College_Role, tb_Person.IsDele, tb_Person.AuditingStatus, 
                                                        Parameters_Auditing.Name AS AuditingStatusName, tb_Person.SchoolOfGraduation, tb_Person.SpecialSkill, 
                                                        tb_Person.AccountNo, tb_Person.RegisterStatus, Parameters_RegisterStatus.Name AS RegisterStatusName, 
                                                        tb_Person.CandidateType_ID, Parameters_CandidateType_ID.Name AS CandidateTypeName, tb_Person.LastLocalPhoneTel, tb_Person.ID_Photo, tb_Person.HeadPortrait_Photo
                                        FROM      tb_Person INNER JOIN
                                                        Professional ON tb_Person.Professional_ID = Professional.ID INNER JOIN
                                                        Department ON tb_Person.cDepCode = Department.cDepCode INNER JOIN
                                                        Parameters AS Parameters_Grade ON tb_Person.Grade_ID = Parameters_Grade.Value INNER JOIN
                                                        Parameters AS Parameters_Auditing ON tb_Person.AuditingStatus = Parameters_Auditing.Value INNER JOIN
                                                        Parameters AS Parameters_Sex ON tb_Person.Sex = Parameters_Sex.Value INNER JOIN
                                                        Parameters AS Parameters_CandidateType_ID ON 
                                                        tb_Person.CandidateType_ID = Parameters_CandidateType_ID.Value INNER JOIN
                                                        Parameters AS Parameters_RegisterStatus ON 
                                                        tb_Person.RegisterStatus = Parameters_RegisterStatus.Value LEFT OUTER JOIN
                                                        Classes ON tb_Person.Classes_ID = Classes.ID LEFT OUTER JOIN
                                                        tb_MyUser ON Classes.MyUser_ID = tb_MyUser.isid
                                    {0} ORDER BY  tb_Person.Professional_ID, tb_Person.Code", str);
            DataSet DS_Student = DoWebService.GetSqlDataSet(DoWebService.CurrentUser, strsql, out Error);
            if (Error != "没有错误!")
            {
                ShowAlert(string.Format("{0}", Error), "提示");
                return;
            }
            DT = DS_Student.Tables[0];
            if (DT.Rows.Count == 0)
            {
                Toast.MakeText(this, $"没有查到{etStudentCode.Text}的学生信息！", ToastLength.Long).Show();
                return;
            }

            // Code and name fields are overwritten from the row, so both show the stored values
            // after a match.
            DR = DT.Rows[0];
            etStudentCode.Text = DR["Code"].ToString();
            etName.Text = DR["Name"].ToString();
            tvStudentID.Text = "　学号:" + DR["StudentID"].ToString();
            tvTel.Text = "　电话:" + DR["Tel"].ToString();
            tvUserName.Text = "班主任:" + DR["UserName"].ToString();
            tvUserName_Tel.Text = "　电话:" + DR["MyUser_Tel"].ToString();

            PicName = DR["Photo"].ToString();
            if (!string.IsNullOrEmpty(PicName))
            {
                Photo.SetImageBitmap(await CEncoder.GetImageBitmapFromUrl(string.Format(CommonParameters.httpServerUri, PicName)));
                PhotoType.Text = "学籍相片";
            }
            else
            {
                PicName = DR["ID_Photo"].ToString();
                if (!string.IsNullOrEmpty(PicName))
                {
                    Photo.SetImageBitmap(await CEncoder.GetImageBitmapFromUrl(string.Format(CommonParameters.httpServerUri, PicName)));
                    PhotoType.Text = "身份证相片";
                }
                else
                {
                    PicName = DR["HeadPortrait_Photo"].ToString();
                    if (!string.IsNullOrEmpty(PicName))
                    {
                        Photo.SetImageBitmap(await CEncoder.GetImageBitmapFromUrl(string.Format(CommonParameters.httpServerUri, PicName)));
                        PhotoType.Text = "个人上传的相片";
                    }
                    else
                    {
                        Photo.SetImageBitmap(null);
                    }
                }
            }
        }
        #endregion

        #region 日常素质执勤栏目绑定
        /// <summary>
        /// Fills the conduct-type spinner from system parameter set "48". Each row's "Value" is
        /// passed on when a type is chosen.
        /// </summary>
        void BindRewardsAndPunishmentsType()
        {
            DT_RewardsAndPunishmentsType = DoWebService.GetSystemParameters(DoWebService.CurrentUser, "48", null, out Error);
            if (Error != "没有错误!")
            {
                ShowAlert(string.Format("{0}", Error), "提示");
                return;
            }

            AL.Clear();
            for (int i = 0; i < DT_RewardsAndPunishmentsType.Rows.Count; i++)
            {
                AL.Add(DT_RewardsAndPunishmentsType.Rows[i]["Name"].ToString());
            }

            AA = new ArrayAdapter(this, Resource.Layout.spinner_item, AL);
            AA.SetDropDownViewResource(Resource.Layout.spinner_dropdown_item);
            spRewardsAndPunishmentsType_T.Adapter = AA;
        }

        /// <summary>
        /// When a conduct type is chosen, its Value is used to fetch the items for the user's
        /// department and data set. Those items fill spAttendClassStatus_T, and its first selection
        /// then loads the levels.
        /// </summary>
        private void spRewardsAndPunishmentsType_T_SelectedIndexChanged(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            string StudentsConductType = DT_RewardsAndPunishmentsType.Rows[e.Position]["Value"].ToString();

            // The returned table replaces DT_AttendClassStatus before the spinner is rebound, so
            // positions in the save handler index the new list.
            DT_AttendClassStatus = CommonLogic.GetRewardsAndPunishmentsType(DoWebService.CurrentUser, StudentsConductType, DoWebService.CurrentUser.cDepCode, DoWebService.CurrentUser.DataSetID, out Error);

            AL.Clear();
            for (int i = 0; i < DT_AttendClassStatus.Rows.Count; i++)
            {
                AL.Add(DT_AttendClassStatus.Rows[i]["Name"].ToString());
            }

            AA = new ArrayAdapter(this, Resource.Layout.spinner_item, AL);
            AA.SetDropDownViewResource(Resource.Layout.spinner_dropdown_item);
            spAttendClassStatus_T.Adapter = AA;
        }

        /// <summary>
        /// Uses the chosen item's ID to fetch its levels into DT_Levels. Each level row supplies
        /// the "Levels" text shown here, plus the "Score" and "IDs" read later.
        /// </summary>
        private void spAttendClassStatus_T_SelectedIndexChanged(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            string QualityTypeMaintenances_IDs = DT_AttendClassStatus.Rows[e.Position]["ID"].ToString();

            DT_Levels = CommonLogic.GetLevels(DoWebService.CurrentUser, QualityTypeMaintenances_IDs, DoWebService.CurrentUser.cDepCode, out Error);

            AL.Clear();
            for (int i = 0; i < DT_Levels.Rows.Count; i++)
            {
                AL.Add(DT_Levels.Rows[i]["Levels"].ToString());
            }

            AA = new ArrayAdapter(this, Resource.Layout.spinner_item, AL);
            AA.SetDropDownViewResource(Resource.Layout.spinner_dropdown_item);
            spLevels_T.Adapter = AA;
        }

        /// <summary>
        /// Shows the score of the chosen level. For a level row whose Score is 2, the label reads
        /// "分值:2".
        /// </summary>
        private void spLevels_T_SelectedIndexChanged(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            tvTotalScore_T.Text = $"分值:" + DT_Levels.Rows[e.Position]["Score"].ToString();
        }
        #endregion

        /// <summary>
        /// Shows a message in the custom dialog layout with a single dismiss button. The second
        /// button is hidden.
        /// </summary>
        public void ShowAlert(string message, string Title)
        {
            View alertDialog = LayoutInflater.Inflate(Resource.Layout.dialog, null);
            var builder = new AlertDialog.Builder(this).Create();

            TextView tvTitle = (TextView)alertDialog.FindViewById(Resource.Id.tvTitle);
            TextView tvMessage = (TextView)alertDialog.FindViewById(Resource.Id.tvMessage);
            Button btnAlertYes = (Button)alertDialog.FindViewById(Resource.Id.btnAlertYes);
            Button btnAlertNo = (Button)alertDialog.FindViewById(Resource.Id.btnAlertNo);

            tvTitle.Text = Title;
            tvMessage.Text = message;
            btnAlertYes.Click += delegate { builder.Dismiss(); };
            btnAlertNo.Visibility = ViewStates.Gone;
            builder.SetView(alertDialog);
            // Showing the dialog goes through RunOnUiThread so ShowAlert also works from code that
            // is not on the UI thread.
            RunOnUiThread(() =>
            {
                builder.Show();
                // Clearing the window background lets the custom layout's own background show. The
                // dim amount of 0.4 darkens the screen behind it.
                builder.Window.SetBackgroundDrawable(null);
                builder.Window.SetDimAmount(0.4f);
            });
        }

        /// <summary>
        /// Loads today's daily-conduct records for the user's data set from AttendClassStatus. It
        /// binds them to the list through a new Adapter_DailyDuty.
        /// </summary>
        private void BindQuery()
        {
            string strWhere = "";
            // Type 2 is the same StudentsConductType value that the save handler writes, so only
            // entries made through this screen's type are listed.
            strWhere = strWhere + string.Format(" WHERE (StudentsConductType = 2)");
            strWhere = strWhere + string.Format(" AND (DataSetID = '{0}')", DoWebService.CurrentUser.DataSetID);
            // Covers one calendar day: lessonDate must be at or after today's short date and
            // before tomorrow's. Both are formatted with the device's short date pattern.
            strWhere = strWhere + string.Format(" AND (lessonDate >= '{0}' AND lessonDate < '{1}')", DateTime.Now.ToShortDateString(), DateTime.Now.AddDays(1).ToShortDateString());
            // Role type "1" also filters to the selected class, which for that role is locked to
            // the user's own class.
            if(Guide.DailyDutyStatusRecordRoleType == "1")
            {
                strWhere = strWhere + string.Format(" AND (Classes_ID =  {0})", DT_Classes.Rows[spClasses_T.SelectedItemPosition]["ID"].ToString());
            }

            strsql = string.Format(@"SELECT    *
                                    FROM      AttendClassStatus
                                    {0} 
                                    ORDER BY Classes_ID, QualityTypeMaintenance_ID, QualityTypeMaintenances_IDs, lessonDate DESC", strWhere);

            DataSet DS_AttendClassRecords = DoWebService.GetSqlDataSet(DoWebService.CurrentUser, strsql, out Error);
            if (Error != "没有错误!")
            {
                ShowAlert(string.Format("{0}", Error), "提示");
                return;
            }
            DT_AttendClassRecords = DS_AttendClassRecords.Tables[0];

            // A new adapter is created on each load, so the long-press handler always works on the
            // table bound most recently.
            adapter = new Adapter_DailyDuty(this, DT_AttendClassRecords);
            _lv.Adapter = adapter;
        }

        #region 添加班干部日常素质登记
        /// <summary>
        /// Writes one AttendClassStatus row that combines the looked-up student (row 0 of DT), the
        /// chosen item and level, and the current user. It starts as unaudited.
        /// </summary>
        void btnSave_T_Click(object sender, EventArgs e)
        {
            // Saving requires a prior successful lookup; a null or empty DT means no student has
            // been loaded.
            if (DT == null || DT.Rows.Count == 0)
            {
                ShowAlert(string.Format("请加载学生信息！"), "提示");
                return;
            }
            // A position of -1 means a spinner has no selection, for example when the item or
            // level list came back empty.
            if (spAttendClassStatus_T.SelectedItemPosition < 0 || spLevels_T.SelectedItemPosition < 0)
            {
                ShowAlert("没有选择奖惩项目或级别！", "提示");
                return;
            }

            // The new record's ID is requested from the service for the AttendClassStatus table
            // before the INSERT is built.
            string ID = DoWebService.SeedValue(DoWebService.CurrentUser, "AttendClassStatus", out Error);     // 种子
            // Convert.ToInt32 throws if the item ID or, below, the level Score is not an integer
            // string.
            int QualityTypeMaintenance_ID = Convert.ToInt32(DT_AttendClassStatus.Rows[spAttendClassStatus_T.SelectedItemPosition]["ID"].ToString());
            string QualityTypeMaintenance_Name = DT_AttendClassStatus.Rows[spAttendClassStatus_T.SelectedItemPosition]["Name"].ToString();
            // Only the free-text cause has its quotes doubled here; the other text values go into
            // the statement as read from their rows.
            string Cause = etCause_T.Text.Replace("'", "''");
            // The full local date and time is stored, which places it inside the one-day range
            // that BindQuery selects.
            string lessonDate = DateTime.Now.ToString();
            int TotalScore = Convert.ToInt32(DT_Levels.Rows[spLevels_T.SelectedItemPosition]["Score"].ToString());
            string Maker = DoWebService.CurrentUser.AccountName;
            string AuditingStatus = "0";
            string AuditingStatusName = "未审核";
            string StudentsConductType = "2";
            string StudentsConductType_Name = "日常素质评价";
            string QualityTypeMaintenances_IDs = DT_Levels.Rows[spLevels_T.SelectedItemPosition]["IDs"].ToString();
            string QualityTypeMaintenances_Levels = DT_Levels.Rows[spLevels_T.SelectedItemPosition]["Levels"].ToString();
            // Stays -1 with the name "未知" unless the role type is "1" (class cadre, 4) or "2"
            // (college cadre, 5).
            int ConductRecordsRole = -1;       //学生干部的身份：4班级管理人员，5院管理人员
            string ConductRecordsRoleName = "未知";      //学生干部的身份：班干部，院干部
            if(Guide.DailyDutyStatusRecordRoleType == "1")
            {
                ConductRecordsRole = 4;       //学生干部的身份：4班级管理人员，5院管理人员
                ConductRecordsRoleName = "班干部";      //学生干部的身份：班干部，院干部
            }
            if (Guide.DailyDutyStatusRecordRoleType == "2")
            {
                ConductRecordsRole = 5;       //学生干部的身份：4班级管理人员，5院管理人员
                ConductRecordsRoleName = "院干部";      //学生干部的身份：班干部，院干部
            }

            L.Clear();
            // Text columns are written as N'...' literals so Chinese text keeps its characters,
            // while ids and scores are written bare. The MyUser_isid argument becomes the SQL
            // keyword NULL when the student's class has no linked user, since the lookup joins
            // tb_MyUser with LEFT OUTER JOIN.
            strsql = string.Format(@"INSERT INTO AttendClassStatus
                                                    (Student_isid, StudentID, StudentName, 
                                                    Classes_ID, Classes_Name, 
                                                    MyUser_isid, MyUser_Name, 
                                                    DataSetID, cDepCode, cDepName, QualityTypeMaintenance_ID, QualityTypeMaintenance_Name, 
                                                    Cause, lessonDate, TotalScore, Maker, AuditingStatus, AuditingStatusName, 
                                                    ID, 
                                                    StudentsConductType, StudentsConductType_Name, 
                                                    QualityTypeMaintenances_IDs, QualityTypeMaintenances_Levels,
                                                    StudentCode, Grade_ID, Grade_Name, Professional_ID, Professional_Name, ConductRecordsRole, ConductRecordsRoleName)
                                    VALUES   ({0}, N'{1}', N'{2}', {3}, N'{4}', {5}, N'{6}', '{7}', '{8}', N'{9}', {10}, N'{11}', N'{12}', '{13}', {14}, N'{15}', {16}, N'{17}', {18}, {19}, '{20}', {21}, '{22}', {23}, {24}, '{25}', {26}, '{27}', {28}, '{29}')", 
                                        DT.Rows[0]["isid"].ToString(),
                                        DT.Rows[0]["StudentID"].ToString(),
                                        DT.Rows[0]["Name"].ToString(),
                                        DT.Rows[0]["Classes_ID"].ToString(),
                                        DT.Rows[0]["Classes_Name"].ToString(),
                                        (String.IsNullOrEmpty(DT.Rows[0]["MyUser_isid"].ToString()) ? "NULL" : DT.Rows[0]["MyUser_isid"].ToString()),
                                        DT.Rows[0]["UserName"].ToString(),
                                        DoWebService.CurrentUser.DataSetID,
                                        DoWebService.CurrentUser.cDepCode,
                                        DoWebService.CurrentUser.cDepName,
                                        QualityTypeMaintenance_ID,
                                        QualityTypeMaintenance_Name,
                                        Cause,
                                        lessonDate,
                                        TotalScore,
                                        Maker,
                                        AuditingStatus,
                                        AuditingStatusName,
                                        ID,
                                        StudentsConductType,
                                        StudentsConductType_Name,
                                        QualityTypeMaintenances_IDs,
                                        QualityTypeMaintenances_Levels,
                                        DT.Rows[0]["Code"].ToString(),
                                        DT.Rows[0]["Grade_ID"].ToString(),
                                        DT.Rows[0]["GradeName"].ToString(),
                                        DT.Rows[0]["Professional_ID"].ToString(),
                                        DT.Rows[0]["Professional_Name"].ToString(),
                                        ConductRecordsRole,
                                        ConductRecordsRoleName
                                    );
            L.Add(strsql);

            // A return value of -1 is treated as failure, and Error carries the reason shown to
            // the user.
            if (DoWebService.ExecSqlCommandExt(DoWebService.CurrentUser, L.ToArray(), out Error) == -1)
            {
                ShowAlert($"增加{DT.Rows[0]["Name"].ToString()}的日常素质记载失败！: {Error}", "提示");
                return;
            }

            // The list is not refreshed here; it reloads the next time the query tab is tapped.
            Toast.MakeText(this, string.Format($"增加{DT.Rows[0]["Name"].ToString()}的日常素质记载完成！"), ToastLength.Long).Show();
        }
        #endregion

        #region ListView长点击
        void _lv_LongClick(object sender, AdapterView.ItemLongClickEventArgs e)
        {
            /*
             * 删除记录
             *      仅限记载本条记录的人删除
             */
            if (e.Position == 0 || DT_AttendClassRecords.Rows.Count == (e.Position - 1)) return;
            // The line above skips the header at position 0 and the footer at Rows.Count + 1. Any
            // other position p maps to table row p - 1. Entries already audited (status "1")
            // cannot be deleted.
            if (DT_AttendClassRecords.Rows[e.Position - 1]["AuditingStatus"].ToString() == "1")
            {
                ShowAlert("该记录已经被审核了", "提示");
                return;
            }
            // Only the account that made the entry may delete it; Maker is compared with the
            // current AccountName.
            if (DT_AttendClassRecords.Rows[e.Position - 1]["Maker"].ToString() != DoWebService.CurrentUser.AccountName)
            {
                ShowAlert("仅限记载本条记录的人做删除操作", "提示");
                return;
            }

            // Confirmation goes through a standard AlertDialog that names the student and the item
            // before anything is removed.
            AlertDialog.Builder alert = new AlertDialog.Builder(this);      //创建 Builder
            alert.SetTitle("提示");
            alert.SetIcon(Resource.Drawable.Icon);
            alert.SetMessage($"确定删除{DT_AttendClassRecords.Rows[e.Position - 1]["StudentName"].ToString()}的{DT_AttendClassRecords.Rows[e.Position - 1]["QualityTypeMaintenance_Name"].ToString()}记录吗？");
            // The lambda captures e, so the row index is the one long-pressed, read again when the
            // user confirms.
            alert.SetPositiveButton("确定", (senderAlert, args) =>
            {
                // Both DELETE statements use the record's ID and are sent together as one batch,
                // in this order.
                L.Clear();
                strsql = string.Format(@"DELETE FROM AttendClassStatus
                                    WHERE   (ID = {0})", DT_AttendClassRecords.Rows[e.Position - 1]["ID"].ToString());
                L.Add(strsql);
                strsql = string.Format(@"DELETE FROM AttendClassStatuss
                                    WHERE   (ID = {0})", DT_AttendClassRecords.Rows[e.Position - 1]["ID"].ToString());
                L.Add(strsql);

                if (DoWebService.ExecSqlCommandExt(DoWebService.CurrentUser, L.ToArray(), out Error) == -1)
                {
                    ShowAlert($"删除{DT_AttendClassRecords.Rows[e.Position - 1]["StudentName"].ToString()}的{DT_AttendClassRecords.Rows[e.Position - 1]["QualityTypeMaintenance_Name"].ToString()}记录失败", "提示");
                    return;
                }

                // Delete followed by AcceptChanges removes the row from the table outright. This
                // keeps table indexes aligned with list positions, and the adapter over the same
                // table is then told to redraw.
                DT_AttendClassRecords.Rows[e.Position - 1].Delete();
                DT_AttendClassRecords.AcceptChanges();
                adapter.NotifyDataSetChanged();

                Toast.MakeText(this, string.Format($"删除完成！"), ToastLength.Long).Show();
            });
            alert.SetNegativeButton("取消", (senderAlert, args) => { });

            // The dialog is shown through RunOnUiThread, matching ShowAlert.
            RunOnUiThread(() =>
            {
                alert.Show();
            });
        }
        #endregion

        #region 销毁
        /// <summary>
        /// Only calls the base implementation; the activity releases nothing of its own.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
        }
        #endregion
    }
}
