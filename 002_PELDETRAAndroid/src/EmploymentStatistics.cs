/*
 * An Android screen for recording where people work. It loads the signed-in person's own record
 * and latest employment entry into an editable form, and lists the employment entries of everyone
 * in a class chosen from a spinner. OnCreate builds the tabs according to Guide.CurrentRole, fills
 * the class spinner from a query, wires the form and list, and starts BindStudent; each class
 * selection runs BindQuery, which rebuilds the list adapter. All data comes from DoWebService as
 * SQL text built here, with the Ds, strsql and Error fields reused by every query, and any Error
 * text other than the success marker stops the step with an alert. Saving batches an insert or
 * update of EmploymentStatistics with an update of the person's phone and email, then patches the
 * in-memory list row; for role "2", tapping a list row offers to phone that person.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime;

using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace APP_WebServers
{
    /// <summary>
    /// Activity without an action bar; the same label is also written into the custom title view
    /// tvLabel in OnCreate.
    /// </summary>
    [Activity(Label = "工作单位登记",Theme = "@style/AppTheme.NoActionBar")]
    public class EmploymentStatistics : Activity
    {
        /// <summary>
        /// Message returned through the out parameter of each DoWebService call; it is compared
        /// with the literal success text after every query, and any other value is treated as
        /// failure.
        /// </summary>
        string Error;
        /// <summary>
        /// SQL text buffer overwritten before each query or command in OnCreate, BindStudent,
        /// BindQuery and btnSave_T_Click.
        /// </summary>
        string strsql;
        /// <summary>
        /// WHERE clause for the class query in OnCreate; BindStudent and BindQuery declare their
        /// own local str, which hides this field.
        /// </summary>
        string str;

        /// <summary>
        /// Classes shown in the spinner, in the same row order as AL, so a spinner position is also
        /// a row index here; BindQuery relies on this.
        /// </summary>
        DataTable DT_Classes;
        /// <summary>
        /// The current user's own record joined to its employment entries, newest CreateDate first;
        /// only row 0 is read by the form, the IsWork_T handler and the save.
        /// </summary>
        DataTable DT_Student;
        /// <summary>
        /// One row per person of the selected class with that person's latest employment entry, if
        /// any; backs the list adapter and is patched after a successful save.
        /// </summary>
        DataTable DT_Students;
        ArrayAdapter AA;

        TextView MyName_T;
        EditText Tel_T, Email_T, Unit_seat_T, Unit_contact_T, Unit_tel_T;
        ImageView Photo;
        /// <summary>
        /// File name of the photo that was found, formatted into the download URL.
        /// </summary>
        string PicName;
        CheckBox IsIndustry_employment_T, IsWork_T;
        EditText Employment_unit_T, Organization_code_T;
        /// <summary>
        /// Label that tells which photo column supplied the picture.
        /// </summary>
        TextView PhotoType;

        ListView _lv;
        Spinner spClasses_T;
        /// <summary>
        /// Tel URI picked in the call dialog; kept in a field because the call may have to wait
        /// until OnRequestPermissionsResult runs.
        /// </summary>
        Android.Net.Uri CurrentCallTel;
        /// <summary>
        /// Builds the screen in a fixed order: title, tabs and class spinner per role, tab sizing,
        /// form widgets, BindStudent, then the list view. An early return inside a role block skips
        /// everything after it, including the form lookups, BindStudent and the list setup.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.NStudent_Employment_Main);
            //顶部标题
            tvLabel = FindViewById<TextView>(Resource.Id.tvLabel);
            tvLabel.Text = "工作单位登记";
            PhotoType = FindViewById<TextView>(Resource.Id.PhotoType_T);

            // Both tab contents live inside this TabHost; which of them become tabs depends on the
            // role.
            TabHost TabHost_NStudent = FindViewById<TabHost>( Resource.Id.TabHost_EmploymentStatistics);
            // Setup is required before adding tabs to a TabHost found by id rather than hosted by
            // a TabActivity.
            TabHost_NStudent.Setup();

            LinearLayout NStudent_EmploymentStatistics = FindViewById<LinearLayout>(Resource.Id.NStudent_EmploymentStatistics);
            LinearLayout NStudent_EmploymentStatistics_List = FindViewById<LinearLayout>(Resource.Id.NStudent_EmploymentStatistics_List);
            //班级学生
            if (Guide.CurrentRole == "1")
            {
                // Role "1" gets the personal form as its first tab; its class list is limited to
                // the class on its own tb_Person row, matched by department code and isid.
                TabHost.TabSpec tabSpec_DDOKR = TabHost_NStudent.NewTabSpec("DailyDuty_Add");
                tabSpec_DDOKR.SetIndicator("个人单位");
                tabSpec_DDOKR.SetContent(Resource.Id.NStudent_EmploymentStatistics);
                TabHost_NStudent.AddTab(tabSpec_DDOKR);

                str = " WHERE   (Classes.IsDele = 0)";
                str += string.Format(" and tb_Person.cDepCode = '{0}'", DoWebService.CurrentUser.cDepCode);
                str += string.Format(" and tb_Person.isid = {0}", DoWebService.CurrentUser.isid);
                strsql = string.Format("SELECT   Classes.ID AS Classes_ID, Classes.Name AS Classes_Name\r\n" +
                                        "FROM      tb_Person INNER JOIN\r\n" +
                                                        "Classes ON tb_Person.Classes_ID = Classes.ID\r\n" +
                                    "{0}\r\n" +
                                    "ORDER BY Classes.Grade_ID desc, Classes_Name asc", str);
                // Table 0 holds Classes_ID and Classes_Name, newest grade first and then by name.
                Ds = DoWebService.GetSqlDataSet(DoWebService.CurrentUser, strsql, out Error);
                if (Error != "没有错误!")
                {
                    ShowAlert(string.Format("{0}", Error), "提示");
                    return;
                }
                // With no class found the activity stops here, so the form fields, the save button
                // and the list are never wired.
                if (Ds.Tables[0].Rows.Count == 0) { return; }
                DT_Classes = Ds.Tables[0];
                // AL is cleared and refilled in DT_Classes row order so spinner positions match
                // table rows.
                AL.Clear();
                for (int i = 0; i < DT_Classes.Rows.Count; i++)
                {
                    AL.Add(DT_Classes.Rows[i]["Classes_Name"].ToString());
                }
                AA = new ArrayAdapter(this, Resource.Layout.SpinnerText, AL);
                AA.SetDropDownViewResource(Resource.Layout.SpinnerItem);
                spClasses_T = FindViewById<Spinner>(Resource.Id.spClasses1);
                // This subscription is balanced by the removal after BindStudent, which leaves
                // exactly one handler.
                spClasses_T.ItemSelected += new EventHandler<AdapterView.ItemSelectedEventArgs>(spClasses_T_SelectedIndexChanged);
                spClasses_T.Adapter = AA;


                // Second tab shows the list of the selected class.
                TabHost.TabSpec tabSpec_NStudent_EmploymentStatistics = TabHost_NStudent.NewTabSpec("DailyDuty_List");
                tabSpec_NStudent_EmploymentStatistics.SetIndicator("同学单位");
                tabSpec_NStudent_EmploymentStatistics.SetContent(Resource.Id.NStudent_EmploymentStatistics_List);
                TabHost_NStudent.AddTab(tabSpec_NStudent_EmploymentStatistics);

            }
            // Role "2" sees only classes whose MyUser_ID is the current user within the login
            // department, joined to Parameters rows for grade and status with fixed parameter IDs.
            if (Guide.CurrentRole == "2")
            {
                str = " WHERE   (Classes.IsDele = 0) AND (Parameters_Status.ID = 50) AND (Parameters.ID = 37)";
                str += string.Format(" and Classes.cDepCode = '{0}'", DoWebService.CurrentUser.LogincDepCode);
                str += string.Format(" and Classes.MyUser_ID = {0}", DoWebService.CurrentUser.isid);
                strsql = string.Format("SELECT   Classes.ID AS Classes_ID, Classes.Name AS Classes_Name, Classes.Grade_ID, Parameters.Name, \r\n" +
                                                    "Parameters_Status.Name AS Status_Name\r\n" +
                                    "FROM      Classes INNER JOIN\r\n" +
                                                    "Parameters ON Classes.Grade_ID = Parameters.Value INNER JOIN\r\n" +
                                                    "Parameters AS Parameters_Status ON Classes.Status = Parameters_Status.Value\r\n" +
                                    "{0}\r\n" +
                                    "ORDER BY Classes.Grade_ID desc, Classes_Name asc", str);
                Ds = DoWebService.GetSqlDataSet(DoWebService.CurrentUser, strsql, out Error);
                if (Error != "没有错误!")
                {
                    ShowAlert(string.Format("{0}", Error), "提示");
                    return;
                }
                if (Ds.Tables[0].Rows.Count == 0) { return; }
                DT_Classes = Ds.Tables[0];
                AL.Clear();
                for (int i = 0; i < DT_Classes.Rows.Count; i++)
                {
                    AL.Add(DT_Classes.Rows[i]["Classes_Name"].ToString());
                }
                AA = new ArrayAdapter(this, Resource.Layout.SpinnerText, AL);
                AA.SetDropDownViewResource(Resource.Layout.SpinnerItem);
                spClasses_T = FindViewById<Spinner>(Resource.Id.spClasses1);
                spClasses_T.ItemSelected += new EventHandler<AdapterView.ItemSelectedEventArgs>(spClasses_T_SelectedIndexChanged);
                spClasses_T.Adapter = AA;


                TabHost.TabSpec tabSpec_NStudent_EmploymentStatistics = TabHost_NStudent.NewTabSpec("DailyDuty_List");
                tabSpec_NStudent_EmploymentStatistics.SetIndicator("同学单位");
                tabSpec_NStudent_EmploymentStatistics.SetContent(Resource.Id.NStudent_EmploymentStatistics_List);
                TabHost_NStudent.AddTab(tabSpec_NStudent_EmploymentStatistics);

                // The personal form is hidden for this role, but its widgets are still looked up
                // below and BindStudent still runs.
                NStudent_EmploymentStatistics.Visibility = ViewStates.Invisible;

            }

            // Each tab indicator is made 120 pixels high, since LayoutParameters.Height is in
            // pixels, with a title of 15 dip.
            tabs = TabHost_NStudent.TabWidget;
            for (int i = 0; i < tabs.ChildCount; i++)
            {
                //设置TabSpec的高度 
                tabs.GetChildAt(i).LayoutParameters.Height = 120;
                tabs.GetChildAt(i).FindViewById<TextView>(Android.Resource.Id.Title).SetTextSize(ComplexUnitType.Dip, 15);

            }

            MyName_T = FindViewById<TextView>(Resource.Id.MyName1);
            Tel_T = FindViewById<EditText>(Resource.Id.Tel1);
            Email_T = FindViewById<EditText>(Resource.Id.Email1);
            Unit_seat_T = FindViewById<EditText>(Resource.Id.Unit_seat1);
            Unit_contact_T = FindViewById<EditText>(Resource.Id.Unit_contact1);
            Unit_tel_T = FindViewById<EditText>(Resource.Id.Unit_tel1);
            Photo = FindViewById<ImageView>(Resource.Id.Photo_T);
            // Starts with no image until BindStudent downloads one.
            Photo.SetImageBitmap(null);
            IsIndustry_employment_T = FindViewById<CheckBox>(Resource.Id.IsIndustry_employment1);
            IsWork_T = FindViewById<CheckBox>(Resource.Id.IsWork1);
            // The handler reads DT_Student row 0, so it depends on BindStudent having filled
            // DT_Student.
            IsWork_T.CheckedChange += IsWork_T_CheckedChange;
            Employment_unit_T = FindViewById<EditText>(Resource.Id.Employment_unit1);
            Organization_code_T = FindViewById<EditText>(Resource.Id.Organization_code1);

            Button btnSave = FindViewById<Button>(Resource.Id.btnSave1);
            btnSave.Click += btnSave_T_Click;

            // BindStudent is async void and not awaited, so OnCreate carries on while the photo
            // downloads; the form text fields are filled only after that download completes.
            BindStudent();

            spClasses_T = FindViewById<Spinner>(Resource.Id.spClasses1);
            // Removing then adding leaves one subscription. For role "1" or "2" the removal
            // cancels the one added above, because delegates compare equal by target and method;
            // for any other role the removal finds nothing and the add is the only one.
            spClasses_T.ItemSelected -= new EventHandler<AdapterView.ItemSelectedEventArgs>(spClasses_T_SelectedIndexChanged);
            spClasses_T.ItemSelected += new EventHandler<AdapterView.ItemSelectedEventArgs>(spClasses_T_SelectedIndexChanged);

            // _lv has to be set before BindQuery assigns its adapter.
            _lv = FindViewById<ListView>(Resource.Id.lv1);
            _lv.ItemClick += _lv_Click;
            //添加列表头
            var headerview = LayoutInflater.Inflate(Resource.Layout.NStudent_Employment_LList1, null);
            // The header takes list position 0, so a list position is the data row index plus one;
            // _lv_Click subtracts one for this.
            _lv.AddHeaderView(headerview);
            // Column captions are spaced by hand to line up with the row layout of the adapter.
            headerview.FindViewById<TextView>(Resource.Id.list1_Grid_Header).Text =
                "序号   更新日期    姓名           所在地               单位";
            //添加列表脚
            var footerView = LayoutInflater.Inflate(Resource.Layout.Footer, null);
            // The footer comes after the last data row, at position DT_Students.Rows.Count + 1.
            _lv.AddFooterView(footerView);


        }


        /// <summary>
        /// Switches the form between two modes. When IsWork_T is checked the employer fields and
        /// the industry box are cleared and disabled, leaving phone and email; when unchecked they
        /// are cleared and enabled again. In both branches phone and email are reset from
        /// DT_Student row 0, so edits to them are replaced and earlier unit values are not
        /// restored.
        /// </summary>
        private void IsWork_T_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            if (IsWork_T.Checked)
            {
                Tel_T.Text = DT_Student.Rows[0]["Tel"].ToString();
                Email_T.Text = DT_Student.Rows[0]["Email"].ToString();
                Unit_seat_T.Text = "";
                Unit_seat_T.Enabled = false;
                Unit_contact_T.Text = "";
                Unit_contact_T.Enabled = false;
                Unit_tel_T.Text = "";
                Unit_tel_T.Enabled = false;
                // Matches the save path, which writes NULL for the industry value when IsWork_T is
                // checked.
                IsIndustry_employment_T.Checked = false;
                IsIndustry_employment_T.Enabled = false;
                Employment_unit_T.Text = "";
                Employment_unit_T.Enabled = false;
                Organization_code_T.Text = "";
                Organization_code_T.Enabled = false;
            }
            else
            {
                Tel_T.Text = DT_Student.Rows[0]["Tel"].ToString();
                Tel_T.Enabled = true;
                Email_T.Text = DT_Student.Rows[0]["Email"].ToString();
                Email_T.Enabled = true;
                Unit_seat_T.Text = "";
                Unit_seat_T.Enabled = true;
                Unit_contact_T.Text = "";
                Unit_contact_T.Enabled = true;
                Unit_tel_T.Text = "";
                Unit_tel_T.Enabled = true;
                IsIndustry_employment_T.Checked = false;
                IsIndustry_employment_T.Enabled = true;
                Employment_unit_T.Text = "";
                Employment_unit_T.Enabled = true;
                Organization_code_T.Text = "";
                Organization_code_T.Enabled = true;
            }
        }

        /// <summary>
        /// For role "2" only, a tap on a data row offers to phone that person.
        /// </summary>
        private void _lv_Click(object sender, AdapterView.ItemClickEventArgs e)
        {
            if (Guide.CurrentRole != "2") return;
            // Position 0 is the header and position Rows.Count + 1 is the footer. Example: with 5
            // rows, positions 1 to 5 map to rows 0 to 4, and position 6 gives 6 - 1 = 5, equal to
            // Count, so it is ignored.
            if (e.Position == 0 || DT_Students.Rows.Count == e.Position - 1) { return; }
            // Only numbers of exactly 11 characters are dialled; any other length shows an alert
            // naming the person.
            if (DT_Students.Rows[e.Position - 1]["Tel"].ToString().Length != 11)
            {
                ShowAlert(string.Format("{0}的电话号码无效！",
                                                DT_Students.Rows[e.Position - 1]["Name"].ToString(), Error), "提示");
                return;
            }

            // The dialog asks for confirmation showing the name and number.
            var builder = new AlertDialog.Builder(this);
            builder.SetMessage(String.Format("打电话给{0}:{1}?", DT_Students.Rows[e.Position - 1]["Name"].ToString(),
                                                DT_Students.Rows[e.Position - 1]["Tel"].ToString()));

            // The neutral button only closes the dialog.
            builder.SetNeutralButton("放弃", delegate { });

            // The number is stored before the permission check because the permission answer may
            // arrive later in OnRequestPermissionsResult, which reads CurrentCallTel.
            builder.SetNegativeButton("打电话",
                 delegate { CurrentCallTel = Android.Net.Uri.Parse("tel:" + DT_Students.Rows[e.Position - 1]["Tel"].ToString()); CheckAppPermissions(1); });

            builder.Show();
        }

        /// <summary>
        /// Places the call to CurrentCallTel, asking for CALL_PHONE first when needed. Only request
        /// code 1 is handled, and OnRequestPermissionsResult matches the same code.
        /// </summary>
        private void CheckAppPermissions(int requestCode)
        {
            if (requestCode == 1)
            {
                Intent intent;
                if ((int)Build.VERSION.SdkInt < 23)//android版本小于23不用申请安全权限
                {
                    intent = new Intent(Intent.ActionCall);
                    intent.SetData(CurrentCallTel);
                    StartActivity(intent);
                    return;
                }


                // When the permission is missing, the request dialog is shown and the method
                // returns without calling; the call is started later only if the result grants it.
                if (PackageManager.CheckPermission(Manifest.Permission.CallPhone, PackageName) != Permission.Granted)
                {
                    //requestCode是判断请求是否成功的依据，在OnRequestPermissionsResult（）中使用
                    string[] PERMISSIONS_CALL_PHONE = { Manifest.Permission.CallPhone };
                    //向用户申请打电话的权限，并进行允许授权，返回值存在int数组grantResults中；
                    RequestPermissions(PERMISSIONS_CALL_PHONE, requestCode);
                    return;
                }

                intent = new Intent(Intent.ActionCall);
                intent.SetData(CurrentCallTel);
                StartActivity(intent);
            }
        }

        /// <summary>
        /// Finishes a call started by CheckAppPermissions. It acts only on request code 1 with
        /// exactly one permission, calling on grant and showing a toast asking to retry on denial.
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            //判断请求CallPhone权限是否成功
            if (requestCode == 1 && permissions.Length == 1)
            {
                //如果grantResults数组不为空，且第1个元素的值为Granted，即表示成功获取CallPhone权限；
                if ((grantResults.Length >= 1) && (grantResults[0] == global::Android.Content.PM.Permission.Granted))
                {
                    var intent = new Intent(Intent.ActionCall);
                    intent.SetData(CurrentCallTel);
                    StartActivity(intent);

                }
                else
                {
                    Toast.MakeText(this, string.Format("需要打电话权限，请重试并允许授权。"), ToastLength.Long).Show();
                }
            }
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);

        }

        /// <summary>
        /// Result set of the most recent query; every query here overwrites it, so only the tables
        /// copied into DT_Classes, DT_Student and DT_Students outlive the next query.
        /// </summary>
        DataSet Ds;
        /// <summary>
        /// Loads the signed-in user's own record, selected by isid and DataSetID of
        /// DoWebService.CurrentUser, with its employment entries, and fills the form from row 0.
        /// The WHERE clause requires each joined Parameters alias to match a fixed ID, so a person
        /// whose codes have no match returns no row and the form stays empty.
        /// </summary>
        private async void BindStudent()
        {
            string str = " WHERE   (Parameters_Grade.ID = 37) AND (tb_Person.IsDele = 0) " +
                        " AND (Parameters_Auditing.ID = 39) " +
            " AND (Parameters_Sex.ID = 38) AND (Parameters_CandidateType_ID.ID = 42) AND (Parameters_RegisterStatus.ID = 43) AND (Parameters_IsNonresidential.ID = 2) AND (Parameters_CurrentStatus.ID = 61) AND (Parameters_SourceTypesID.ID = 85) " +
            " AND (Parameters_IsObtainStatus.ID = 2)  AND (Parameters.ID = 96) AND (Parameters_PsychologicalProblems.ID = 97) AND tb_Person.RegisterStatus = 1";

            str += string.Format(" AND (tb_Person.isid = {0})", DoWebService.CurrentUser.isid);
            str += string.Format(" AND (tb_Person.DataSetID = '{0}')", DoWebService.CurrentUser.DataSetID);

            // tb_Person is left-joined to EmploymentStatistics, so a person with no entry still
            // yields one row with NULL employment columns, and a person with several entries
            // yields one row per entry; ORDER BY CreateDate DESC puts the newest first.
            strsql = string.Format("SELECT   tb_Person.isid, tb_Person.StudentID, tb_Person.Code, tb_Person.Name, tb_Person.Sex, \r\n" +
                                                        "Parameters_Sex.Name AS SexName, tb_Person.DateOfBirth, tb_Person.Nationality, tb_Person.ID_Number, \r\n" +
                                                        "tb_Person.PoliticalStatus, tb_Person.Password, tb_Person.Tel, tb_Person.FatherTel, tb_Person.MotherTel, \r\n" +
                                                        "tb_Person.QQ, tb_Person.Email, tb_Person.Photo, tb_Person.ConstructionBank, tb_Person.HomeAddress, \r\n" +
                                                        "tb_Person.ResidentialAddress, tb_Person.TicketNumber, tb_Person.DataSetID, tb_Person.cDepCode, \r\n" +
                                                        "Department.cDepName, tb_Person.Grade_ID, Parameters_Grade.Name AS GradeName, tb_Person.HeadPortrait_Photo,\r\n" +
                                                        "Parameters_Grade.Value1 AS GradeValue, tb_Person.Professional_ID AS StudentProfessional_ID, \r\n" +
                                                        "Professional.Name AS StudentProfessionalName, tb_Person.Classes_ID, Classes.Name AS ClassesName, \r\n" +
                                                        "tb_MyUser.UserName, tb_MyUser.Tel AS UserTel, tb_Person.Classes_Role, tb_Person.College_Role, tb_Person.IsDele, \r\n" +
                                                        "tb_Person.AuditingStatus, Parameters_Auditing.Name AS AuditingStatusName, tb_Person.SchoolOfGraduation, \r\n" +
                                                        "tb_Person.SpecialSkill, tb_Person.AccountNo, tb_Person.RegisterStatus, \r\n" +
                                                        "Parameters_RegisterStatus.Name AS RegisterStatusName, tb_Person.CandidateType_ID, \r\n" +
                                                        "Parameters_CandidateType_ID.Name AS CandidateTypeName, Classes.Professional_ID AS ClassesProfessional_ID, \r\n" +
                                                        "ClassesProfessional.Name AS ClassesProfessional_Name, tb_Person.IsNonresidential, \r\n" +
                                                        "Parameters_IsNonresidential.Name AS IsNonresidentialName, tb_Person.CurrentStatus, \r\n" +
                                                        "Parameters_CurrentStatus.Name AS CurrentStatusName, tb_Person.OriginalStudentID, tb_Person.ZipCode, \r\n" +
                                                        "tb_Person.ID_Photo, tb_Person.IsNonresidential_Number, tb_Person.SourceTypesID, \r\n" +
                                                        "Parameters_SourceTypesID.Name AS SourceTypesName, tb_Person.IsObtainStatus, tb_Person.AdmissionScore, \r\n" +
                                                        "Parameters_IsObtainStatus.Name AS IsObtainStatusName, tb_Person.ReligiousBeliefs, \r\n" +
                                                        "Parameters.Name AS ReligiousBeliefs_Name, tb_Person.PsychologicalProblems, \r\n" +
                                                        "Parameters_PsychologicalProblems.Name AS PsychologicalProblems_Name, tb_Person.PsychologicalDescription, \r\n" +
                                                        "EmploymentStatistics.ID, EmploymentStatistics.Employment_unit, EmploymentStatistics.Organization_code, \r\n" +
                                                        "EmploymentStatistics.Unit_seat, EmploymentStatistics.Unit_contact, EmploymentStatistics.Unit_tel, \r\n" +
                                                        "EmploymentStatistics.CreateDate, EmploymentStatistics.IsIndustry_employment, EmploymentStatistics.IsWork\r\n" +
                                        "FROM      Parameters AS Parameters_IsNonresidential INNER JOIN\r\n" +
                                                        "tb_Person INNER JOIN\r\n" +
                                                        "Professional ON tb_Person.Professional_ID = Professional.ID INNER JOIN\r\n" +
                                                        "Department ON tb_Person.cDepCode = Department.cDepCode INNER JOIN\r\n" +
                                                        "Parameters AS Parameters_Grade ON tb_Person.Grade_ID = Parameters_Grade.Value INNER JOIN\r\n" +
                                                        "Parameters AS Parameters_Auditing ON tb_Person.AuditingStatus = Parameters_Auditing.Value INNER JOIN\r\n" +
                                                        "Parameters AS Parameters_Sex ON tb_Person.Sex = Parameters_Sex.Value INNER JOIN\r\n" +
                                                        "Parameters AS Parameters_CandidateType_ID ON \r\n" +
                                                        "tb_Person.CandidateType_ID = Parameters_CandidateType_ID.Value INNER JOIN\r\n" +
                                                        "Parameters AS Parameters_RegisterStatus ON tb_Person.RegisterStatus = Parameters_RegisterStatus.Value ON \r\n" +
                                                        "Parameters_IsNonresidential.Value = tb_Person.IsNonresidential INNER JOIN\r\n" +
                                                        "Parameters AS Parameters_CurrentStatus ON tb_Person.CurrentStatus = Parameters_CurrentStatus.Value INNER JOIN\r\n" +
                                                        "Parameters AS Parameters_SourceTypesID ON \r\n" +
                                                        "tb_Person.SourceTypesID = Parameters_SourceTypesID.Value INNER JOIN\r\n" +
                                                        "Parameters AS Parameters_IsObtainStatus ON \r\n" +
                                                        "tb_Person.IsObtainStatus = Parameters_IsObtainStatus.Value INNER JOIN\r\n" +
                                                        "Parameters AS Parameters_PsychologicalProblems ON \r\n" +
                                                        "tb_Person.PsychologicalProblems = Parameters_PsychologicalProblems.Value INNER JOIN\r\n" +
                                                        "Parameters ON tb_Person.ReligiousBeliefs = Parameters.Value LEFT OUTER JOIN\r\n" +
                                                        "EmploymentStatistics ON tb_Person.isid = EmploymentStatistics.isid LEFT OUTER JOIN\r\n" +
                                                        "Professional AS ClassesProfessional INNER JOIN\r\n" +
                                                        "Classes ON ClassesProfessional.ID = Classes.Professional_ID ON \r\n" +
                                                        "tb_Person.Classes_ID = Classes.ID LEFT OUTER JOIN\r\n" +
                                                        "tb_MyUser ON Classes.MyUser_ID = tb_MyUser.isid\r\n" +
                                        "{0} ORDER BY EmploymentStatistics.CreateDate DESC", str);

            Ds = DoWebService.GetSqlDataSet(DoWebService.CurrentUser, strsql, out Error);
            if (Error != "没有错误!")
            {
                ShowAlert(string.Format("{0}", Error), "提示");
                return;
            }
            // DT_Student is assigned before the empty check, so btnSave_T_Click sees an empty
            // table, not null, when nothing matched.
            DT_Student = Ds.Tables[0];
            if (DT_Student.Rows.Count == 0)
            {
                return;
            }


            // Photo sources are tried in order: Photo, then ID_Photo, then HeadPortrait_Photo. The
            // first non-empty name is formatted into CommonParameters.httpServerUri and
            // downloaded, and PhotoType names the source.
            PicName = DT_Student.Rows[0]["Photo"].ToString();

            if (!string.IsNullOrEmpty(PicName))
            {
                Photo.SetImageBitmap(await CEncoder.GetImageBitmapFromUrl(string.Format(CommonParameters.httpServerUri, PicName)));
                PhotoType.Text = "学籍相片";
            }
            else
            {
                PicName = DT_Student.Rows[0]["ID_Photo"].ToString();

                if (!string.IsNullOrEmpty(PicName))
                {
                    Photo.SetImageBitmap(await CEncoder.GetImageBitmapFromUrl(string.Format(CommonParameters.httpServerUri, PicName)));

                    PhotoType.Text = "身份证相片";
                }
                else
                {
                    PicName = DT_Student.Rows[0]["HeadPortrait_Photo"].ToString();

                    if (!string.IsNullOrEmpty(PicName))
                    {
                        Photo.SetImageBitmap(await CEncoder.GetImageBitmapFromUrl(string.Format(CommonParameters.httpServerUri, PicName)));
                        PhotoType.Text = "个人上传的相片";
                    }
                    else
                    {
                        // No name in any of the three columns clears the image.
                        Photo.SetImageBitmap(null);
                    }
                }
            }

            // Three em spaces pad the name label.
            MyName_T.Text = "\u2003\u2003\u2003姓名:" + DT_Student.Rows[0]["Name"].ToString();
            Tel_T.Text = DT_Student.Rows[0]["Tel"].ToString();
            Email_T.Text = DT_Student.Rows[0]["Email"].ToString();
            Unit_seat_T.Text = DT_Student.Rows[0]["Unit_seat"].ToString();
            Unit_contact_T.Text = DT_Student.Rows[0]["Unit_contact"].ToString();
            Unit_tel_T.Text = DT_Student.Rows[0]["Unit_tel"].ToString();
            // IsIndustry_employment is saved as the text '是' or '否', or NULL, so only an exact '是'
            // checks the box.
            IsIndustry_employment_T.Checked = (DT_Student.Rows[0]["IsIndustry_employment"].ToString() == "是") ? true : false;
            // IsWork "0" means the IsWork_T box is checked, the same mapping btnSave_T_Click
            // writes. A change of Checked here raises IsWork_T_CheckedChange, which resets phone
            // and email and clears the unit seat, contact and phone set just above; the two fields
            // below are assigned after it.
            IsWork_T.Checked = (DT_Student.Rows[0]["IsWork"].ToString() == "0") ? true : false;
            Employment_unit_T.Text = DT_Student.Rows[0]["Employment_unit"].ToString();
            Organization_code_T.Text = DT_Student.Rows[0]["Organization_code"].ToString();
        }

        /// <summary>
        /// Rebuilds the list for the class at the spinner's current position, giving each person of
        /// that class once with only their newest EmploymentStatistics entry. It needs DT_Classes,
        /// spClasses_T, IsIndustry_employment_T and _lv to be set already.
        /// </summary>
        private void BindQuery()
        {
            string str = " WHERE   (Parameters_Grade.ID = 37) AND (tb_Person.IsDele = 0) " +
                        " AND (Parameters_Auditing.ID = 39) " +
            " AND (Parameters_Sex.ID = 38) AND (Parameters_CandidateType_ID.ID = 42) AND (Parameters_RegisterStatus.ID = 43) AND (Parameters_IsNonresidential.ID = 2) AND (Parameters_CurrentStatus.ID = 61) AND (Parameters_SourceTypesID.ID = 85) " +
            " AND (Parameters_IsObtainStatus.ID = 2)  AND (Parameters.ID = 96) AND (Parameters_PsychologicalProblems.ID = 97) AND tb_Person.RegisterStatus = 1";

            // The spinner position indexes DT_Classes directly, which relies on AL having been
            // filled in the same row order.
            str += string.Format(" AND tb_Person.Classes_ID = {0}", DT_Classes.Rows[spClasses_T.SelectedItemPosition]["Classes_ID"].ToString());
            str += string.Format(" AND (tb_Person.DataSetID = '{0}')", DoWebService.CurrentUser.DataSetID);
            string strs = "";
            // When the form's industry box is checked, this filter is placed inside derived table
            // A, not the outer WHERE. Because A is left-joined, people whose latest entry fails it
            // still appear, only with empty employment columns.
            if (IsIndustry_employment_T.Checked) { strs = string.Format(" AND (A.IsIndustry_employment = '是')"); }


            // Derived table A keeps, for each isid, the rows whose CreateDate equals that person's
            // maximum CreateDate, which is the latest entry; two entries sharing that exact time
            // would both be kept. Rows are ordered by StudentID.
            strsql = string.Format("SELECT   tb_Person.isid, tb_Person.StudentID, tb_Person.Code, tb_Person.Name, tb_Person.Sex, \r\n" +
                                                    "Parameters_Sex.Name AS SexName, tb_Person.DateOfBirth, tb_Person.Nationality, tb_Person.ID_Number, \r\n" +
                                                    "tb_Person.PoliticalStatus, tb_Person.Password, tb_Person.Tel, tb_Person.FatherTel, tb_Person.MotherTel, \r\n" +
                                                    "tb_Person.QQ, tb_Person.Email, tb_Person.Photo, tb_Person.ConstructionBank, tb_Person.HomeAddress, \r\n" +
                                                    "tb_Person.ResidentialAddress, tb_Person.TicketNumber, tb_Person.DataSetID, tb_Person.cDepCode, \r\n" +
                                                    "Department.cDepName, tb_Person.Grade_ID, Parameters_Grade.Name AS GradeName, \r\n" +
                                                    "Parameters_Grade.Value1 AS GradeValue, tb_Person.Professional_ID AS StudentProfessional_ID, \r\n" +
                                                    "Professional.Name AS StudentProfessionalName, tb_Person.Classes_ID, Classes.Name AS ClassesName, \r\n" +
                                                    "tb_MyUser.UserName, tb_MyUser.Tel AS UserTel, tb_Person.Classes_Role, tb_Person.College_Role, tb_Person.IsDele, \r\n" +
                                                    "tb_Person.AuditingStatus, Parameters_Auditing.Name AS AuditingStatusName, tb_Person.SchoolOfGraduation, \r\n" +
                                                    "tb_Person.SpecialSkill, tb_Person.AccountNo, tb_Person.RegisterStatus, \r\n" +
                                                    "Parameters_RegisterStatus.Name AS RegisterStatusName, tb_Person.CandidateType_ID, \r\n" +
                                                    "Parameters_CandidateType_ID.Name AS CandidateTypeName, Classes.Professional_ID AS ClassesProfessional_ID, \r\n" +
                                                    "ClassesProfessional.Name AS ClassesProfessional_Name, tb_Person.IsNonresidential, \r\n" +
                                                    "Parameters_IsNonresidential.Name AS IsNonresidentialName, tb_Person.CurrentStatus, \r\n" +
                                                    "Parameters_CurrentStatus.Name AS CurrentStatusName, tb_Person.OriginalStudentID, tb_Person.ZipCode, \r\n" +
                                                    "tb_Person.ID_Photo, tb_Person.IsNonresidential_Number, tb_Person.SourceTypesID, \r\n" +
                                                    "Parameters_SourceTypesID.Name AS SourceTypesName, tb_Person.IsObtainStatus, tb_Person.AdmissionScore, \r\n" +
                                                    "Parameters_IsObtainStatus.Name AS IsObtainStatusName, tb_Person.ReligiousBeliefs, \r\n" +
                                                    "Parameters.Name AS ReligiousBeliefs_Name, tb_Person.PsychologicalProblems, \r\n" +
                                                    "Parameters_PsychologicalProblems.Name AS PsychologicalProblems_Name, tb_Person.PsychologicalDescription, \r\n" +
                                                    "A.ID, A.Employment_unit, A.Organization_code, A.Unit_seat, A.Unit_contact, A.Unit_tel, A.CreateDate, \r\n" +
                                                    "A.IsIndustry_employment, A.IsWork\r\n" +
                                    "FROM      Parameters AS Parameters_IsNonresidential INNER JOIN\r\n" +
                                                    "tb_Person INNER JOIN\r\n" +
                                                    "Professional ON tb_Person.Professional_ID = Professional.ID INNER JOIN\r\n" +
                                                    "Department ON tb_Person.cDepCode = Department.cDepCode INNER JOIN\r\n" +
                                                    "Parameters AS Parameters_Grade ON tb_Person.Grade_ID = Parameters_Grade.Value INNER JOIN\r\n" +
                                                    "Parameters AS Parameters_Auditing ON tb_Person.AuditingStatus = Parameters_Auditing.Value INNER JOIN\r\n" +
                                                    "Parameters AS Parameters_Sex ON tb_Person.Sex = Parameters_Sex.Value INNER JOIN\r\n" +
                                                    "Parameters AS Parameters_CandidateType_ID ON \r\n" +
                                                    "tb_Person.CandidateType_ID = Parameters_CandidateType_ID.Value INNER JOIN\r\n" +
                                                    "Parameters AS Parameters_RegisterStatus ON tb_Person.RegisterStatus = Parameters_RegisterStatus.Value ON \r\n" +
                                                    "Parameters_IsNonresidential.Value = tb_Person.IsNonresidential INNER JOIN\r\n" +
                                                    "Parameters AS Parameters_CurrentStatus ON tb_Person.CurrentStatus = Parameters_CurrentStatus.Value INNER JOIN\r\n" +
                                                    "Parameters AS Parameters_SourceTypesID ON \r\n" +
                                                    "tb_Person.SourceTypesID = Parameters_SourceTypesID.Value INNER JOIN\r\n" +
                                                    "Parameters AS Parameters_IsObtainStatus ON \r\n" +
                                                    "tb_Person.IsObtainStatus = Parameters_IsObtainStatus.Value INNER JOIN\r\n" +
                                                    "Parameters AS Parameters_PsychologicalProblems ON \r\n" +
                                                    "tb_Person.PsychologicalProblems = Parameters_PsychologicalProblems.Value INNER JOIN\r\n" +
                                                    "Parameters ON tb_Person.ReligiousBeliefs = Parameters.Value LEFT OUTER JOIN\r\n" +
                                                    "    (SELECT   ID, isid, Employment_unit, Organization_code, Unit_seat, Unit_contact, Unit_tel, CreateDate, \r\n" +
                                                                        "IsIndustry_employment, IsWork\r\n" +
                                                        "FROM      EmploymentStatistics AS A\r\n" +
                                                        "WHERE   (CreateDate =\r\n" +
                                                                            "(SELECT   MAX(CreateDate) AS CreateDate\r\n" +
                                                                            "FROM      EmploymentStatistics AS B\r\n" +
                                                                            "WHERE   (A.isid = isid))) {1}) AS A ON tb_Person.isid = A.isid LEFT OUTER JOIN\r\n" +
                                                    "Professional AS ClassesProfessional INNER JOIN\r\n" +
                                                    "Classes ON ClassesProfessional.ID = Classes.Professional_ID ON \r\n" +
                                                    "tb_Person.Classes_ID = Classes.ID LEFT OUTER JOIN\r\n" +
                                                    "tb_MyUser ON Classes.MyUser_ID = tb_MyUser.isid\r\n" +
                                    "{0} ORDER BY  tb_Person.StudentID", str, strs);

            Ds = DoWebService.GetSqlDataSet(DoWebService.CurrentUser, strsql, out Error);
            if (Error != "没有错误!")
            {
                ShowAlert(string.Format("{0}", Error), "提示");
                return;
            }
            // The list table is replaced on every selection, so earlier in-memory patches are
            // dropped.
            DT_Students = Ds.Tables[0];


            // A new adapter is made for each selection; btnSave_T_Click calls NotifyDataSetChanged
            // on whichever adapter is current.
            adapter = new Adapter_EmploymentStatistics(this, DT_Students);
            _lv.Adapter = adapter;

        }
        Adapter_EmploymentStatistics adapter;
        /// <summary>
        /// Every spinner selection queries the list again.
        /// </summary>
        private void spClasses_T_SelectedIndexChanged(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            BindQuery();
        }

        List<string> Records = new List<string>();
        /// <summary>
        /// Batch of SQL statements that btnSave_T_Click sends together; cleared at the start of
        /// each save.
        /// </summary>
        List<string> L = new List<string>();
        /// <summary>
        /// Validates the form, chooses between inserting a new EmploymentStatistics row and
        /// updating the latest one, and sends that statement together with an update of the
        /// person's phone and email. On success it copies the saved values into the matching
        /// DT_Students row so the list shows them without a new query.
        /// </summary>
        private void btnSave_T_Click(object sender, EventArgs e)
        {
            if (DT_Student == null || DT_Student.Rows.Count == 0)
            {
                ShowAlert(string.Format("没有这个学生记录！"), "提示");
                return;
            }
            // With IsWork_T unchecked, phone, email and all five employer fields are required;
            // with it checked, only phone and email.
            if (!IsWork_T.Checked)
            {
                if (string.IsNullOrEmpty(Tel_T.Text.Trim()) || string.IsNullOrEmpty(Email_T.Text.Trim()) ||
                string.IsNullOrEmpty(Employment_unit_T.Text.Trim()) || string.IsNullOrEmpty(Unit_seat_T.Text.Trim()) ||
                string.IsNullOrEmpty(Unit_contact_T.Text.Trim()) || string.IsNullOrEmpty(Unit_tel_T.Text.Trim()) ||
                    string.IsNullOrEmpty(Organization_code_T.Text.Trim()))
                {
                    ShowAlert(string.Format("个人电话、邮箱、单位全称、单位所在地、单位联系人、单位电话、组织机构代码或工商注册号不能为空！"), "提示");
                    return;
                }
            }
            else
            {
                if (string.IsNullOrEmpty(Tel_T.Text.Trim()) || string.IsNullOrEmpty(Email_T.Text.Trim()))
                {
                    ShowAlert(string.Format("个人电话、邮箱不能为空！"), "提示");
                    return;
                }
            }
            // isid here holds the chosen action, "Insert" or "Update", not a person id; S0 carries
            // the person id.
            string isid = "";

            string ID;
            // An empty CreateDate in row 0 means the LEFT JOIN found no entry for this person, so
            // a new ID is taken from DoWebService.SeedValue for the EmploymentStatistics table.
            if (string.IsNullOrEmpty(DT_Student.Rows[0]["CreateDate"].ToString()))
            {
                //尚未有这个学生的记录
                ID = DoWebService.SeedValue(DoWebService.CurrentUser, "EmploymentStatistics", out Error);
                isid = "Insert";
            }
            else
            {
                DateTime CreateDate = Convert.ToDateTime(DT_Student.Rows[0]["CreateDate"].ToString());
                // TimeSpan.Days counts whole days only. Example: an entry 40 days old gives 40 >
                // 30, so a new row is inserted and the old one kept; an entry 30 days and 20 hours
                // old gives 30, so that entry is updated in place.
                if ((Convert.ToDateTime(DateTime.Now) - CreateDate).Days > 30)
                {
                    //超过30天了
                    ID = DoWebService.SeedValue(DoWebService.CurrentUser, "EmploymentStatistics", out Error);
                    isid = "Insert";
                }
                else
                {
                    // The update reuses row 0's ID, and row 0 is the newest entry because of
                    // BindStudent's ORDER BY.
                    ID = DT_Student.Rows[0]["ID"].ToString();
                    isid = "Update";
                }
            }


            // Person id of the logged-in record, used in both statements and to find the list row
            // afterwards.
            string S0 = DT_Student.Rows[0]["isid"].ToString();
            // Each text field becomes a SQL literal: blank after trimming gives NULL, otherwise it
            // is wrapped in single quotes with inner quotes doubled. Example: a'b becomes 'a''b'.
            string S1 = string.IsNullOrEmpty(Employment_unit_T.Text.Trim()) ? "NULL" : "'" + Employment_unit_T.Text.Trim().Replace("'", "''") + "'";
            string S2 = string.IsNullOrEmpty(Organization_code_T.Text.Trim()) ? "NULL" : "'" + Organization_code_T.Text.Trim().Replace("'", "''") + "'";
            string S3 = string.IsNullOrEmpty(Unit_seat_T.Text.Trim()) ? "NULL" : "'" + Unit_seat_T.Text.Trim().Replace("'", "''") + "'";
            string S4 = string.IsNullOrEmpty(Unit_contact_T.Text.Trim()) ? "NULL" : "'" + Unit_contact_T.Text.Trim().Replace("'", "''") + "'";
            string S5 = string.IsNullOrEmpty(Unit_tel_T.Text.Trim()) ? "NULL" : "'" + Unit_tel_T.Text.Trim().Replace("'", "''") + "'";
            // isid6 is '是' or '否' for the industry box and isid7 is "0" when IsWork_T is checked,
            // "1" otherwise.
            string isid6 = IsIndustry_employment_T.Checked ? "'是'" : "'否'";
            string isid7 = IsWork_T.Checked ? "0" : "1";
            // With isid7 "0" the industry value is written as NULL whatever the box shows.
            if (isid7 == "0") { isid6 = "NULL"; }
            string isid8 = string.IsNullOrEmpty(Tel_T.Text.Trim()) ? "NULL" : "'" + Tel_T.Text.Trim().Replace("'", "''") + "'";
            string isid9 = string.IsNullOrEmpty(Email_T.Text.Trim()) ? "NULL" : "'" + Email_T.Text.Trim().Replace("'", "''") + "'";
            L.Clear();
            if (isid == "Insert")
            {
                // CreateDate comes from the server's getdate(); IsWork is written as a quoted
                // string.
                strsql = string.Format("INSERT INTO EmploymentStatistics\r\n" +
                                                        "(ID, isid, Employment_unit, Organization_code, Unit_seat, Unit_contact, Unit_tel, CreateDate, IsIndustry_employment, IsWork)\r\n" +
                                        "VALUES   ({0}, {1}, {2}, {3}, {4}, {5}, {6}, getdate(), {7}, '{8}')", ID, S0, S1, S2, S3, S4, S5, isid6, isid7);
                L.Add(strsql);
            }
            if (isid == "Update")
            {
                // The WHERE matches the ID and the exact CreateDate read earlier, formatted as
                // yyyy-MM-dd HH:mm:ss.fff to fit CONVERT style 121, so no row changes if that
                // entry's CreateDate differs from what BindStudent loaded. The same statement then
                // moves CreateDate to the current server time.
                strsql = string.Format("UPDATE  EmploymentStatistics\r\n" +
                                        "SET         Employment_unit = {2}, Organization_code = {3}, Unit_seat = {4}, Unit_contact = {5}, Unit_tel = {6}, \r\n" +
                                                        "CreateDate = GETDATE(), IsIndustry_employment ={7}, IsWork = N'{8}'\r\n" +
                                        "WHERE   (ID = {0}) AND (CreateDate = CONVERT(DATETIME, '{1}', 121))", ID, Convert.ToDateTime(DT_Student.Rows[0]["CreateDate"]).ToString("yyyy-MM-dd HH:mm:ss.fff", System.Globalization.CultureInfo.InvariantCulture), S1, S2, S3, S4, S5, isid6, isid7);
                L.Add(strsql);
            }

            //修改学生信息表的手机号及邮箱
            strsql = string.Format("UPDATE  tb_Person\r\n" +
                                    "SET         Tel = {1}, Email = {2}\r\n" +
                                    "WHERE   (isid = {0})", S0, isid8, isid9);
            // The phone and email update is added after the employment statement and sent in the
            // same batch.
            L.Add(strsql);

            // ExecSqlCommandExt returns -1 on failure; both messages name the logged-in account.
            if (DoWebService.ExecSqlCommandExt(DoWebService.CurrentUser, L.ToArray(), out Error) == -1)
            {
                ShowAlert(string.Format("{0}的工作信息登记失败，请重试！", DoWebService.CurrentUser.AccountName), "提示");
                return;
            }

            Toast.MakeText(this, string.Format("{0}的工作信息登记完成！", DoWebService.CurrentUser.AccountName), ToastLength.Long).Show();

            // Runs only once a class list has been loaded; the row is located by isid.
            if (DT_Students != null && DT_Students.Rows.Count > 0)
            {
                DataRow[] _dr = DT_Students.Select(string.Format("isid='{0}'", S0));
                // CreateDate is set to the local short date string, not the server time written by
                // the SQL.
                _dr[0]["CreateDate"] = System.DateTime.Now.ToShortDateString();
                _dr[0]["Employment_unit"] = Employment_unit_T.Text.Trim();
                _dr[0]["Organization_code"] = Organization_code_T.Text.Trim();
                _dr[0]["Unit_seat"] = Unit_seat_T.Text.Trim();
                _dr[0]["Unit_contact"] = Unit_contact_T.Text.Trim();
                _dr[0]["Unit_tel"] = Unit_tel_T.Text.Trim();
                // NULL text is stored as a blank so the list shows nothing for it.
                _dr[0]["IsIndustry_employment"] = (isid6=="NULL"?"":isid6);
                _dr[0]["IsWork"] = isid7;
                _dr[0]["Tel"] = Tel_T.Text.Trim();
                _dr[0]["Email"] = Email_T.Text.Trim();

                // Redraws the list from the patched table.
                adapter.NotifyDataSetChanged();

            }

        }


        #region Title
        /// <summary>
        /// Spinner item names, rebuilt in DT_Classes row order in OnCreate.
        /// </summary>
        ArrayList AL = new ArrayList();
        TextView tvLabel;
        /// <summary>
        /// Tab widget kept from the sizing loop in OnCreate.
        /// </summary>
        TabWidget tabs;
        /// <summary>
        /// Shows a one-button dialog built from the NStudent_DDH layout with the given title and
        /// message. Showing goes through RunOnUiThread, so callers on other threads can use it; the
        /// second button is hidden and the confirm button dismisses the dialog.
        /// </summary>
        public void ShowAlert(string message, string Title)
        {
            //方式一，使自定义的layout文件
            View v = LayoutInflater.Inflate(Resource.Layout.NStudent_DDH, null);
            AlertDialog alertDialog = new AlertDialog.Builder(this).Create();
            TextView tvTitle = (TextView)v.FindViewById(Resource.Id.alert_message);
            TextView tvLabel = (TextView)v.FindViewById(Resource.Id.tvLabel);
            Button btnConfirm = (Button)v.FindViewById(Resource.Id.btnConfirm);
            Button btnClose = (Button)v.FindViewById(Resource.Id.btnConfirm1);
            // 获取到LayoutInflater的setContetnView中的View对象，即自定义的layout文件

            tvLabel.Text = Title;
            tvTitle.Text = message;
            btnConfirm.Click += delegate
            {
                // 退出alert对话框，就是当用户点击确定的时候调用dismiss方法退出
                alertDialog.Dismiss();
            };
            btnClose.Visibility = ViewStates.Gone;

            alertDialog.SetView(v);
            RunOnUiThread(() =>
            {
                alertDialog.Show();
                // Removes the dialog window's own background so only the custom layout is drawn,
                // and dims the screen behind to 0.4.
                alertDialog.Window.SetBackgroundDrawable(null);
                alertDialog.Window.SetDimAmount(0.4f);
            });
        }
        protected override void OnDestroy()
        {
            base.OnDestroy();
        }
        #endregion
    }

}
