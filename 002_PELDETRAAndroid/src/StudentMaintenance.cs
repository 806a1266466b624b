/*
 * Lets the logged-in student view and edit their own personal record. It loads the record from the
 * server when the page is created, locks or unlocks fields, and writes the record back with one
 * SQL UPDATE on save. OnCreate binds the views and calls BindStudent, which runs a SELECT through
 * DoWebService, fills the form, and then enables or disables fields. Which fields are locked
 * depends on the record's auditing status or, failing that, on a parameter table. Changing the
 * head portrait runs as a chain of activity results: a button starts the camera or a content
 * picker, OnActivityResult hands the image to CropRawPhoto, and the crop result is resized and
 * uploaded over FTP by PicToString, which stores the new name in HeadPortrait_Photo_Name.
 * Save_Click validates lengths and the date, then writes HeadPortrait_Photo_Name with the form
 * values, so a new portrait reaches the database with the next save, while GetPath and its helpers
 * turn picker URIs into file system paths.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Database;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using DSoft.UI;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Net;
using static Android.Graphics.Bitmap;
using Environment = Android.OS.Environment;

namespace APP_WebServers
{
    /// <summary>
    /// Portrait-only page without an action bar; the same title text is also written into tvLabel
    /// at startup.
    /// </summary>
    [Activity(Label = "个人资料修改", Theme = "@style/AppTheme.NoActionBar")]
    public class StudentMaintenance : Activity,
        View.IOnClickListener
    {
        #region 变量
        /// <summary>
        /// Batch of SQL statements passed to ExecSqlCommandExt; Save_Click clears it before adding
        /// its UPDATE, so a second save does not resend the statement of the first.
        /// </summary>
        private List<string> L = new List<string>();

        /// <summary>
        /// The three request codes tell OnActivityResult which started activity is answering: the
        /// crop result, the camera capture or the picker selection.
        /// </summary>
        private const int Display_RequestCode = 161;
        private const int Camera_RequestCode = 162;
        private const int PhotoGallery_RequestCode = 163;

        /// <summary>
        /// Output target of the crop activity set in CropRawPhoto; after a successful crop its path
        /// is what PicToString resizes and uploads.
        /// </summary>
        private Java.IO.File
            finalFile; // 裁剪过的图片
        /// <summary>
        /// File the camera writes the captured image to; CutImageByCamera passes it as the capture
        /// output and the camera result is cropped from it.
        /// </summary>
        private Java.IO.File originalFile; // 原始图片

        /// <summary>
        /// Out-parameter filled by every DoWebService call; success is recognised by comparing it
        /// with the fixed success text, not by checking for null or empty.
        /// </summary>
        private string Error;
        /// <summary>
        /// Reused for the SELECT in BindStudent and for the UPDATE in Save_Click.
        /// </summary>
        private string strsql;
        /// <summary>
        /// Set in PhotoLoad from the Photo column, or from ID_Photo when Photo is empty; it is only
        /// used for display and Save_Click never writes it back.
        /// </summary>
        private string Photo_Name; //图片的文件名，服务器的路径保存在数据库中

        /// <summary>
        /// Starts as the stored HeadPortrait_Photo value and is replaced by the uploaded name when
        /// PicToString succeeds; Save_Click writes whatever it holds, so an upload without a save
        /// leaves the database unchanged.
        /// </summary>
        private string HeadPortrait_Photo_Name; //图片的文件名，服务器的路径保存在数据库中

        /// <summary>
        /// First table of the SELECT result; every read below uses row 0, the current student's
        /// record.
        /// </summary>
        DataTable DT_Student;
        TextView DateOfBirth, Nationality, ID_Number, PoliticalStatus, Password, RePassword,
          Tel, FatherTel, MotherTel, QQ,WeiXin, Email;
        ImageView Photo, HeadPortrait_Photo;

        TextView ConstructionBank, HouseholdRegister, HomeAddress, ZipCode,
            ResidentialAddressName, SpecialSkill, OriginalStudentID;
        TextView tvLabel;
        RadioButton Sex1, Sex0, RbCity, RbRural;
        Button Save, btn_take_photo, btn_pick_photo;
        /// <summary>
        /// Raw AuditingStatus text from the loaded row; "1" locks the sensitive fields in
        /// BindStudent, and Save_Click writes the same value back unchanged.
        /// </summary>
        string AuditingStatus;
        /// <summary>
        /// Name/Value rows from system parameter set "111", fetched only when the record is not in
        /// auditing status; each Name picks a field group and Value "1" enables it.
        /// </summary>
        DataTable DT_NotAuditingStatus;
        DataSet Ds;
        #endregion

        #region 页面加载开始

        /// <summary>
        /// Order matters here: views must be found and the photo buttons bound before BindStudent
        /// fills the form and shows, hides, enables or disables them.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            RequestedOrientation = ScreenOrientation.Portrait;
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_studentmaintenance);

            tvLabel = FindViewById<TextView>(Resource.Id.textviewFont);
            tvLabel.Text = "个人资料修改";

            // Name, class and major come from the logged-in user held by DoWebService rather than
            // from the queried row, so they appear even when the query fails.
            FindViewById<TextView>(Resource.Id.StudentName).Text =
                "姓名:" + DoWebService.CurrentUser.AccountName;
            FindViewById<TextView>(Resource.Id.tvClasses).Text =
                "班级:" + DoWebService.CurrentUser.Classes_Name;
            FindViewById<TextView>(Resource.Id.tvProfessional).Text =
                "专业:" + DoWebService.CurrentUser.Professional_Name;

            DateOfBirth = FindViewById<TextView>(Resource.Id.DateOfBirth);
            Nationality = FindViewById<TextView>(Resource.Id.Nationality);
            ID_Number = FindViewById<TextView>(Resource.Id.ID_Number);
            PoliticalStatus = FindViewById<TextView>(Resource.Id.PoliticalStatus);
            Password = FindViewById<TextView>(Resource.Id.Password);
            RePassword = FindViewById<TextView>(Resource.Id.RePassword);
            Tel = FindViewById<TextView>(Resource.Id.Tel);
            FatherTel = FindViewById<TextView>(Resource.Id.FatherTel);
            MotherTel = FindViewById<TextView>(Resource.Id.MotherTel);
            QQ = FindViewById<TextView>(Resource.Id.QQ);
            WeiXin= FindViewById<TextView>(Resource.Id.WeiXin);
            Email = FindViewById<TextView>(Resource.Id.Email);
            Photo = FindViewById<ImageView>(Resource.Id.Photo);
            HeadPortrait_Photo = FindViewById<ImageView>(Resource.Id.HeadPortrait_Photo);
            ConstructionBank = FindViewById<TextView>(Resource.Id.ConstructionBank);
            RbCity = FindViewById<RadioButton>(Resource.Id.rbCity);
            RbRural = FindViewById<RadioButton>(Resource.Id.rbRural);
            HomeAddress = FindViewById<TextView>(Resource.Id.HomeAddress);
            ZipCode = FindViewById<TextView>(Resource.Id.ZipCode);
            ResidentialAddressName = FindViewById<TextView>(Resource.Id.ResidentialAddressName);
            SpecialSkill = FindViewById<TextView>(Resource.Id.SpecialSkill);
            OriginalStudentID = FindViewById<TextView>(Resource.Id.OriginalStudentID);
            Sex1 = FindViewById<RadioButton>(Resource.Id.rb_Man);
            Sex0 = FindViewById<RadioButton>(Resource.Id.rb_Woman);
            Save = FindViewById<Button>(Resource.Id.Save);
            // Save is wired through a Click event, while the two photo buttons go through this
            // activity's IOnClickListener implementation.
            Save.Click += Save_Click;

            //为拍照的照片path设置文件名并实例化
            originalFile = new Java.IO.File(Environment.GetExternalStoragePublicDirectory(Environment.DirectoryPictures),
                        "zcb_pic_" + SystemClock.CurrentThreadTimeMillis() + ".png");
            // Built in the same public Pictures directory and with the same naming pattern as
            // originalFile; this one is the crop output.
            finalFile = new Java.IO.File(Environment.GetExternalStoragePublicDirectory(Environment.DirectoryPictures),
                        "zcb_pic_" + SystemClock.CurrentThreadTimeMillis() + ".png");

            btn_take_photo = FindViewById<Button>(Resource.Id.btn_take_photo);
            btn_pick_photo = FindViewById<Button>(Resource.Id.btn_pick_photo);
            // Both photo buttons share OnClick, which switches on the view id.
            btn_take_photo.SetOnClickListener(this);
            btn_pick_photo.SetOnClickListener(this);

            //调整窗口宽度
            IWindowManager WM = WindowManager;
            // Sets the window width to the full display width in pixels, read from the default
            // display's metrics.
            WindowManagerLayoutParams WMLP = Window.Attributes;
            DisplayMetrics DM = new DisplayMetrics();
            WM.DefaultDisplay.GetMetrics(DM);
            WMLP.Width = DM.WidthPixels;
            Window.Attributes = WMLP;

            // The loading call is synchronous, so OnCreate returns only after the record query has
            // come back and the form has been filled.
            BindStudent();

        }
        /// <summary>
        /// Selects the current user's row by isid and DataSetID, copies row 0 into the form, then
        /// applies field locks either from the auditing status or from the permission rows.
        /// </summary>
        private void BindStudent()
        {
            // Each Parameters alias is joined on Value and then restricted to one fixed ID, and
            // tb_Person.IsDele = 0 excludes deleted records; a student failing any of these
            // conditions gets an empty table.
            string Where = " WHERE   (Parameters_Grade.ID = 37) AND (tb_Person.IsDele = 0)  AND (Parameters_Auditing.ID = 39)  AND (Parameters_Sex.ID = 38) AND (Parameters_CandidateType_ID.ID = 42) AND (Parameters_RegisterStatus.ID = 43)";
            Where = Where + string.Format(" AND (tb_Person.isid = '{0}')", DoWebService.CurrentUser.isid);
            Where = Where + string.Format(" AND (tb_Person.DataSetID = '{0}')", DoWebService.CurrentUser.DataSetID);

         
            // Professional, Department and all parameter joins are inner joins, so a missing match
            // removes the row; Classes and the class owner's user are left joins, so a student
            // with no class still returns a row with null ClassesName and UserName.
            strsql = string.Format(@"SELECT   tb_Person.isid, tb_Person.StudentID, tb_Person.Code, tb_Person.Name, tb_Person.Sex, 
                                                        Parameters_Sex.Name AS SexName, tb_Person.DateOfBirth, tb_Person.Nationality, tb_Person.ID_Number, 
                                                        tb_Person.PoliticalStatus, tb_Person.Password, tb_Person.Tel, tb_Person.FatherTel, tb_Person.MotherTel, 
                                                        tb_Person.QQ, tb_Person.Email, tb_Person.Photo, tb_Person.ConstructionBank, tb_Person.HomeAddress, 
                                                        tb_Person.ResidentialAddress, tb_Person.ResidentialAddressName,tb_Person.TicketNumber, tb_Person.DataSetID, tb_Person.cDepCode, 
                                                        Department.cDepName, tb_Person.Grade_ID, Parameters_Grade.Name AS GradeName, tb_Person.Professional_ID, 
                                                        Professional.Name AS ProfessionalName, tb_Person.Classes_ID, Classes.Name AS ClassesName, 
                                                        tb_MyUser.UserName, tb_Person.Classes_Role, tb_Person.College_Role, tb_Person.IsDele, tb_Person.AuditingStatus, 
                                                        Parameters_Auditing.Name AS AuditingStatusName, tb_Person.SchoolOfGraduation, tb_Person.SpecialSkill, 
                                                        tb_Person.AccountNo, tb_Person.RegisterStatus, Parameters_RegisterStatus.Name AS RegisterStatusName, 
                                                        tb_Person.CandidateType_ID, Parameters_CandidateType_ID.Name AS CandidateTypeName, tb_Person.OriginalStudentID, tb_Person.ZipCode, tb_Person.ID_Photo, tb_Person.HeadPortrait_Photo,tb_Person.WeiXin,tb_Person.HouseholdRegister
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
                                    {0} ORDER BY  tb_Person.Professional_ID, tb_Person.Code",Where);

            // On any error text an alert is shown and the method returns before filling anything,
            // so the form stays empty and no field is locked.
            Ds = DoWebService.GetSqlDataSet(DoWebService.CurrentUser, strsql, out Error);
            if (Error != "没有错误!")
            {
                ShowAlert(string.Format("{0}", Error), "提示");
                return;
            }

            DT_Student = Ds.Tables[0];

            // Date of birth is normalised to yyyy-MM-dd, e.g. "2001-03-05 00:00:00" shows as
            // "2001-03-05"; text that cannot be parsed becomes empty instead of throwing.
            string Str = DT_Student.Rows[0]["DateOfBirth"].ToString().Trim();
            if (!string.IsNullOrEmpty(Str))
            {
                try
                {
                    Str = Convert.ToDateTime(DT_Student.Rows[0]["DateOfBirth"].ToString().Trim()).ToString("yyyy-MM-dd");
                }
                catch
                {
                    Str = "";
                }
            }

            DateOfBirth.Text = Str;
            Nationality.Text = DT_Student.Rows[0]["Nationality"].ToString();
            ID_Number.Text = DT_Student.Rows[0]["ID_Number"].ToString();
            PoliticalStatus.Text = DT_Student.Rows[0]["PoliticalStatus"].ToString();
            Tel.Text = DT_Student.Rows[0]["Tel"].ToString();
            FatherTel.Text = DT_Student.Rows[0]["FatherTel"].ToString();
            MotherTel.Text = DT_Student.Rows[0]["MotherTel"].ToString();
            QQ.Text = DT_Student.Rows[0]["QQ"].ToString();
            WeiXin.Text= DT_Student.Rows[0]["WeiXin"].ToString();
            Email.Text = DT_Student.Rows[0]["Email"].ToString();
            // PhotoLoad is async void, so it returns at its first await and the remaining fields
            // are filled while images download; it has to run after DT_Student is assigned.
            PhotoLoad();

            ConstructionBank.Text = DT_Student.Rows[0]["ConstructionBank"].ToString();
            HomeAddress.Text = DT_Student.Rows[0]["HomeAddress"].ToString();
            ZipCode.Text = DT_Student.Rows[0]["ZipCode"].ToString();

            ResidentialAddressName.Text = DT_Student.Rows[0]["ResidentialAddressName"].ToString();
            SpecialSkill.Text = DT_Student.Rows[0]["SpecialSkill"].ToString();
            OriginalStudentID.Text = DT_Student.Rows[0]["OriginalStudentID"].ToString();

            //性别，因为有两个单选
            if (DT_Student.Rows[0]["Sex"].ToString() == "1")
            {
                // Sex "1" checks Sex1; any other value, including empty, checks Sex0. Save_Click
                // maps Sex1 back to 1 and everything else to 0, so the two sides agree.
                Sex1.Checked = true;
            }
            else
            {
                Sex0.Checked = true;
            }

            //户籍 城镇0/农村1
            if (DT_Student.Rows[0]["HouseholdRegister"].ToString() == "0")
            {
                // Household register "0" shows as city and anything else as rural; Save_Click
                // writes 1 for rural and 0 otherwise, matching this mapping.
                RbCity.Checked = true;
            }
            else
            {
                RbRural.Checked = true;
            }

            // The residential address name can never be edited here, but its current text is still
            // written back on save.
            ResidentialAddressName.Enabled = false;
            // Status "1" locks identity, parent phones, original student ID, birth date,
            // nationality, home address, political status, sex, household type and the photo
            // buttons; any other status uses the permission rows instead.
            AuditingStatus = DT_Student.Rows[0]["AuditingStatus"].ToString();

            //审核中 可以 修改的信息
            //AuditingStatus=39 1 是 “审核中” 
            if (AuditingStatus == "1")
            {
                //'//--身份证号
                ID_Number.Enabled = false;

                //////--父母亲电话
                FatherTel.Enabled = false;
                // Fields that are not listed here, such as Tel, QQ, WeiXin, Email and the bank
                // card, are left untouched by the auditing branch.
                MotherTel.Enabled = false;

                ////////--原始学号
                OriginalStudentID.Enabled = false;

                ////////--出生日期
                DateOfBirth.Enabled = false;

                ////////--民族
                Nationality.Enabled = false;

                ////////--家庭地址
                HomeAddress.Enabled = false;

                ////////--政治面貌
                PoliticalStatus.Enabled = false;

                ////////--性别
                Sex1.Enabled = false;
                Sex0.Enabled = false;

                ////////--户口性质
                RbCity.Enabled = false;
                RbRural.Enabled = false;

                //////--头像
                btn_take_photo.Enabled = false;
                // Invisible rather than Gone keeps the buttons' layout space, so hiding them does
                // not shift the form; disabling as well removes the only way to start a portrait
                // change.
                btn_take_photo.Visibility = ViewStates.Invisible;
                btn_pick_photo.Enabled = false;
                btn_pick_photo.Visibility = ViewStates.Invisible;
            }
            else
            {
                // If this request fails, the form is already filled but no permission row is
                // applied, so every field keeps its layout state.
                DT_NotAuditingStatus = DoWebService.GetSystemParameters(DoWebService.CurrentUser, "111", null, out Error);
                if (Error != "没有错误!")
                {
                    ShowAlert(string.Format("{0}", Error), "提示");
                    return;
                }

                // Rows are applied in order; because each case sets the state both ways, a later
                // row with the same Name overrides an earlier one, and Names without a case are
                // ignored.
                int max = DT_NotAuditingStatus.Rows.Count;
                for (int i = 0; i < max; i++)
                {
                    switch (DT_NotAuditingStatus.Rows[i]["Name"].ToString())
                    {
                        // In every case below, Value "1" enables the group and any other value,
                        // including empty, disables it.
                        case "身份证":
                            if (DT_NotAuditingStatus.Rows[i]["Value"].ToString() == "1")
                            {
                                //'//--身份证号
                                ID_Number.Enabled = true;
                            }
                            else
                            {
                                //'//--身份证号
                                ID_Number.Enabled = false;
                            }
                            break;
                        // Father and mother phones share one permission and always change
                        // together.
                        case "父母电话":
                            if (DT_NotAuditingStatus.Rows[i]["Value"].ToString() == "1")
                            {
                                //'//--父母亲电话
                                FatherTel.Enabled = true;
                                MotherTel.Enabled = true;
                            }
                            else
                            {
                                //'//--父母亲电话
                                FatherTel.Enabled = false;
                                MotherTel.Enabled = false;
                            }
                            break;
                        // The photo permission shows and enables both buttons together, or hides
                        // and disables both.
                        case "头像":
                            if (DT_NotAuditingStatus.Rows[i]["Value"].ToString() == "1")
                            {
                                btn_take_photo.Enabled = true;
                                btn_take_photo.Visibility = ViewStates.Visible;
                                btn_pick_photo.Enabled = true;
                                btn_pick_photo.Visibility =ViewStates.Visible;
                            }
                            else
                            {
                                btn_take_photo.Enabled = false;
                                btn_take_photo.Visibility = ViewStates.Invisible;
                                btn_pick_photo.Enabled = false;
                                btn_pick_photo.Visibility = ViewStates.Invisible;

                            }
                            break;
                        case "家庭地址":
                            if (DT_NotAuditingStatus.Rows[i]["Value"].ToString() == "1")
                            {
                                //'//--家庭地址
                                HomeAddress.Enabled = true;
                            }
                            else
                            {
                                //'//--家庭地址
                                HomeAddress.Enabled = false;
                            }
                            break;
                        case "原始学号":
                            if (DT_NotAuditingStatus.Rows[i]["Value"].ToString() == "1")
                            {
                                //'//--原始学号
                                OriginalStudentID.Enabled = true;
                            }
                            else
                            {
                                //'//--原始学号
                                OriginalStudentID.Enabled = false;
                            }
                            break;
                        case "民族":
                            if (DT_NotAuditingStatus.Rows[i]["Value"].ToString() == "1")
                            {
                                //'//--民族
                                Nationality.Enabled = true;
                            }
                            else
                            {
                                //'//--民族
                                Nationality.Enabled = false;
                            }
                            break;
                        case "出生日期":
                            //'//--出生日期
                            if (DT_NotAuditingStatus.Rows[i]["Value"].ToString() == "1")
                            {
                                DateOfBirth.Enabled = true;
                            }
                            else
                            {
                                DateOfBirth.Enabled = false;
                            }
                            break;
                        // Both sex radio buttons follow one permission, so neither can be picked
                        // alone.
                        case "性别":
                            //'//--性别
                            if (DT_NotAuditingStatus.Rows[i]["Value"].ToString() == "1")
                            {
                                Sex1.Enabled = true;
                                Sex0.Enabled = true;
                            }
                            else
                            {
                                Sex1.Enabled = false;
                                Sex0.Enabled = false;
                            }
                            break;
                        // The city and rural buttons follow one permission together.
                        case "户口性质":
                            //'//--户口性质
                            if (DT_NotAuditingStatus.Rows[i]["Value"].ToString() == "1")
                            {
                                RbCity.Enabled = true;
                                RbRural.Enabled = true;
                            }
                            else
                            {
                                RbCity.Enabled = false;
                                RbRural.Enabled = false;
                            }
                            break;
                        case "政治面貌":
                            //'//--政治面貌
                            if (DT_NotAuditingStatus.Rows[i]["Value"].ToString() == "1")
                            {
                                PoliticalStatus.Enabled = true;
                            }
                            else
                            {
                                PoliticalStatus.Enabled = false;
                            }
                            break;
                        // This is the only case that can lock the bank card field; the auditing
                        // branch never touches it.
                        case "建行卡号":
                            if (DT_NotAuditingStatus.Rows[i]["Value"].ToString() == "1")
                            {
                                //'//--建行卡号
                                ConstructionBank.Enabled = true;
                            }
                            else
                            {
                                //'//--建行卡号
                                ConstructionBank.Enabled = false;
                            }
                            break;
                    }
                }
           
            }
        }


        /// <summary>
        /// 读取图片
        /// </summary>
        private async void PhotoLoad()
        {
            // One bitmap variable is reused for the photo download and for the head portrait
            // download.
            Bitmap bmp;

            //获取photo的文件名
            Photo_Name = DT_Student.Rows[0]["Photo"].ToString();

            //当文件名不为空时异步加载图片
            if (!string.IsNullOrEmpty(Photo_Name))
            {
                // The stored file name fills the first placeholder of the httpServerUri format
                // string to build the download URL; the result goes into the Photo view.
                bmp = await CEncoder.GetImageBitmapFromUrl(string.Format(CommonParameters.httpServerUri, Photo_Name));

                Photo.SetImageBitmap(bmp);
            }
            else
            {
                //获取ID_Photo的文件名
                Photo_Name = DT_Student.Rows[0]["ID_Photo"].ToString();
                if (!string.IsNullOrEmpty(Photo_Name))
                {
                    bmp = await CEncoder.GetImageBitmapFromUrl(string.Format(CommonParameters.httpServerUri, Photo_Name));

                    Photo.SetImageBitmap(bmp);
                }
            }
            //获取HeadPortrait_Photo的文件名
            HeadPortrait_Photo_Name = DT_Student.Rows[0]["HeadPortrait_Photo"].ToString();
            //当HeadPortrait_Photo的文件名不为空时,异步加载图片
            if (!string.IsNullOrEmpty(HeadPortrait_Photo_Name))
            {

                // The head portrait is loaded independently of the photo above and is skipped when
                // its name is empty.
                bmp = await CEncoder.GetImageBitmapFromUrl(string.Format(CommonParameters.httpServerUri, HeadPortrait_Photo_Name));

                HeadPortrait_Photo.SetImageBitmap(bmp);
            }

        }
        #endregion

        #region 点击保存资料
        /// <summary>
        /// Checks run in order, and the first failure shows an alert and returns without contacting
        /// the server; the length checks skip empty fields, so clearing a field is allowed.
        /// </summary>
        private void Save_Click(object sender, EventArgs e)
        {
            // Password and confirmation must match exactly; both empty passes, and the UPDATE then
            // keeps the stored password.
            if (Password.Text != RePassword.Text)
            {
                ShowAlert(string.Format("两次输入的密码不一致！"), "提示");
                return;
            }

            // Only the length is checked, e.g. "1380013800" has 10 characters and is rejected,
            // while any 11 characters pass.
            if (!string.IsNullOrEmpty(Tel.Text) && Tel.Text.Length != 11)
            {
                ShowAlert(string.Format("电话号码位数不对！！"), "提示");
                return;
            }

            if (!string.IsNullOrEmpty(FatherTel.Text) && FatherTel.Text.Length != 11)
            {
                ShowAlert(string.Format("父亲电话号码位数不对！！"), "提示");
                return;
            }

            if (!string.IsNullOrEmpty(MotherTel.Text) && MotherTel.Text.Length != 11)
            {
                ShowAlert(string.Format("母亲电话号码位数不对！！"), "提示");
                return;
            }

            // The ID number must be exactly 18 characters when filled in, and the zip code below
            // exactly 6.
            if (!string.IsNullOrEmpty(ID_Number.Text) && ID_Number.Text.Length != 18)
            {
                ShowAlert(string.Format("身份证位数不对！！"), "提示");
                return;
            }

            if (!string.IsNullOrEmpty(ZipCode.Text) && ZipCode.Text.Length != 6)
            {
                ShowAlert(string.Format("邮政编码位数不对！！"), "提示");
                return;
            }

            if (!string.IsNullOrEmpty(DateOfBirth.Text))
            {
                try
                {
                    // The date only has to parse; the UPDATE stores the text as typed, not this
                    // reformatted value.
                    Convert.ToDateTime(DateOfBirth.Text).ToString("yyyy-MM-dd");
                }
                catch
                {
                    ShowAlert(string.Format("出生日期格式不对！“例:1977-09-12”"), "提示");
                    return;
                }
            }

            // Clears the batch so it holds only this save's UPDATE.
            L.Clear();

            //'//------------------修改数据-----------------------
            strsql = string.Format(@"UPDATE  tb_Person
                                    SET             Sex = {1}, DateOfBirth = N'{2}', Nationality = N'{3}', ID_Number = N'{4}', 
                                                    PoliticalStatus = N'{5}', Password = ISNULL(NULLIF(N'{6}', N''), Password), Tel = N'{7}', FatherTel = N'{8}', MotherTel = N'{9}', QQ = N'{10}', Email = N'{11}', 
                                                    HeadPortrait_Photo = '{12}', ConstructionBank = N'{13}', HomeAddress = N'{14}', ResidentialAddressName = N'{15}', 
                                                    DataSetID = '{16}', AuditingStatus = {17}, SpecialSkill = '{18}', OriginalStudentID = '{19}', ZipCode = '{20}', WeiXin = '{21}', HouseholdRegister = '{22}'
                                    WHERE   (isid = {0})",
                        DoWebService.CurrentUser.isid, 
                        Sex1.Checked == true ? 1 : 0, 
                        SqlEscape(DateOfBirth.Text), 
                        SqlEscape(Nationality.Text), 
                        SqlEscape(ID_Number.Text), 
                        SqlEscape(PoliticalStatus.Text),
                        SqlEscape(Password.Text),
                        SqlEscape(Tel.Text),
                        SqlEscape(FatherTel.Text),
                        SqlEscape(MotherTel.Text),
                        SqlEscape(QQ.Text),
                        SqlEscape(Email.Text),
                        SqlEscape(HeadPortrait_Photo_Name),
                        SqlEscape(ConstructionBank.Text),
                        SqlEscape(HomeAddress.Text),
                        SqlEscape(ResidentialAddressName.Text),
                        DoWebService.CurrentUser.DataSetID,
                        AuditingStatus,
                        SqlEscape(SpecialSkill.Text),
                        SqlEscape(OriginalStudentID.Text),
                        SqlEscape(ZipCode.Text),
                        SqlEscape(WeiXin.Text),
                        RbRural.Checked == true ? 1 : 0);

            // In the UPDATE, {0} is the record key; {6} goes through NULLIF and ISNULL so an empty
            // password keeps the old one; Sex and HouseholdRegister are 1 or 0 from the radio
            // buttons; DataSetID and AuditingStatus are written back as loaded; text values pass
            // through SqlEscape.
            L.Add(strsql);

            // A result of -1 means failure, and the page stays open with the message; any other
            // result counts as saved, shows a toast and closes the page.
            if (DoWebService.ExecSqlCommandExt(DoWebService.CurrentUser, L.ToArray(), out Error) == -1)
            {
                ShowAlert(string.Format("保存{0}的个人资料失败！: {1}", DoWebService.CurrentUser.AccountName, Error), "提示");
                return;
            }

            Toast.MakeText(this, string.Format("保存{0}的个人资料完成！", DoWebService.CurrentUser.AccountName), ToastLength.Long).Show();
            this.Finish();
        }

        /// <summary>
        /// SQL字符串中的单引号转义
        /// </summary>
        private static string SqlEscape(string value)
        {
            // Doubles each single quote so the value stays inside its quoted literal, e.g. It's
            // becomes It''s; null stays null, which string.Format renders as empty text.
            return value == null ? null : value.Replace("'", "''");
        }


        #region 转头像的字符串
        /// <summary>
        /// Resizes the cropped image, enforces the size limit, uploads it by FTP under a new
        /// timestamped name and then shows the uploaded copy; being async void, it returns to
        /// OnActivityResult at its first await.
        /// </summary>
        private async void PicToString(string sourceFile)
        {
            // 图片名称（系统时间格式的图片名称）
            FileInfo localFileInfo = new FileInfo(sourceFile);
            // The name is "Student_" plus local time down to milliseconds (17 digits) plus the
            // source extension, e.g. a .png source gives Student_ followed by 17 digits and .png.
            string photoName = "Student_" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + System.IO.Path.GetExtension(localFileInfo.Name);
            // 图片路径
            string destinationFile = System.IO.Path.GetDirectoryName(sourceFile) + "/" + photoName;
            // The resized copy is written into the source's directory under the new name, bounded
            // by the configured maximum width and height.
            ZipTools.ResizeImage(sourceFile, destinationFile, CommonParameters.PhotoMaxWidth, CommonParameters.PhotoMaxHeight);

            localFileInfo = new FileInfo(destinationFile);
            // The limit applies to the resized copy; the message converts bytes to megabytes, e.g.
            // a limit of 2097152 bytes shows as 2.0.
            if (localFileInfo.Length > CommonParameters.PhotoSize)
            {
                this.ShowAlert(string.Format("图片大小需要在{0}M以内！", ((double)CommonParameters.PhotoSize / 1024.0 / 1024.0).ToString("0.0")), "提示");
                return;
            }

            //将图片上传到FTP服务器
            string remoteFile =
                "ftp://" + CommonParameters.ftpServerIP + "/" + photoName;

            // The remote path is the FTP server root plus the new name, so every upload gets a
            // distinct file.
            FtpWebRequest reqFTP = null;
            reqFTP = (FtpWebRequest)FtpWebRequest.Create(remoteFile);
            //从数据库获取用户名和密码
            if (Guide.FTP_User == null)
            {
                // FTP credentials are fetched from the server once and kept on Guide; later
                // uploads reuse them while FTP_User is non-null.
                DoWebService.GetFTP(DoWebService.CurrentUser, "120", out Guide.FTP_User, out Guide.FTP_Pass, out Error);
                if (Error != "没有错误!")
                {
                    this.ShowAlert(Error, "提示");
                    return;
                }
            }

            reqFTP.Credentials = new NetworkCredential(Guide.FTP_User, Guide.FTP_Pass);
            // KeepAlive false closes the control connection after this transfer, and binary mode
            // keeps the image bytes unaltered.
            reqFTP.KeepAlive = false;
            reqFTP.Method = WebRequestMethods.Ftp.UploadFile;
            reqFTP.UseBinary = true;
            reqFTP.ContentLength = localFileInfo.Length;
            // The file is copied in 2048-byte chunks until Read returns 0, e.g. a 5000-byte file
            // goes as 2048, 2048 and 904 bytes.
            int buffLength = 2048;
            byte[] buff = new byte[buffLength];
            int contentLen;
            FileStream fs = localFileInfo.OpenRead();
            try
            {
                Stream strem = reqFTP.GetRequestStream();
                contentLen = fs.Read(buff, 0, buffLength);
                while (contentLen != 0)
                {
                    strem.Write(buff, 0, contentLen);
                    contentLen = fs.Read(buff, 0, buffLength);
                }

                strem.Close();
                fs.Close();
            }
            catch (Exception ex)
            {
                // On an upload failure HeadPortrait_Photo_Name keeps its previous value, so a
                // later save keeps the earlier portrait.
                this.ShowAlert(ex.Message, "上传出错");
                return;
            }

            // The name changes only after a completed upload; the image is then downloaded from
            // the HTTP server and shown.
            HeadPortrait_Photo_Name = photoName;
            Bitmap bmp = await CEncoder.GetImageBitmapFromUrl(string.Format(CommonParameters.httpServerUri, HeadPortrait_Photo_Name));

            HeadPortrait_Photo.SetImageBitmap(bmp);
        }
        #endregion
        #endregion

        /// <summary>
        /// Builds a one-button dialog from a custom layout in which the cancel button is removed
        /// and the confirm button only dismisses; showing it runs through RunOnUiThread, and it
        /// clears the window background and dims what is behind to 0.4.
        /// </summary>
        public void ShowAlert(string message, string Title)
        {
            View view = LayoutInflater.Inflate(Resource.Layout.WebView_noImport, null);
            AlertDialog dialog = new AlertDialog.Builder(this).Create();
            TextView text = (TextView)view.FindViewById(Resource.Id.textview);
            TextView title = (TextView)view.FindViewById(Resource.Id.title);
            Button cancle = (Button)view.FindViewById(Resource.Id.Cancle);
            Button queding = (Button)view.FindViewById(Resource.Id.Queding);
            title.Text = Title;
            text.Text = message;
            queding.Click += delegate { dialog.Dismiss(); };//确定按钮的单击事件，点击确定没有什么的，只是终止对话框显示
            cancle.Visibility = ViewStates.Gone;
            dialog.SetView(view);
            RunOnUiThread(() =>
            {
                dialog.Show();
                dialog.Window.SetBackgroundDrawable(null);
                dialog.Window.SetDimAmount(0.4f);
            });
        }

        #region 触发点击事件
        /// <summary>
        /// Exceptions from starting the camera or the picker are caught and shown as a short toast
        /// with the inner exception instead of ending the activity.
        /// </summary>
        public void OnClick(View v)
        {
            switch (v.Id)
            {
                case Resource.Id.btn_take_photo:
                    try
                    {
                        CutImageByCamera();
                    }
                    catch (Exception ex)
                    {
                        Toast.MakeText(this, "App Camera Error:" + ex.InnerException, ToastLength.Short).Show();
                    }
                    break;
                case Resource.Id.btn_pick_photo:
                    try
                    {
                        CutImageByImgStore();
                    }
                    catch (Exception ex)
                    {
                        Toast.MakeText(this, "App Select Photo Gallery Error:" + ex.InnerException, ToastLength.Short).Show();
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Results that are not Ok are ignored. The camera result leads to a crop of originalFile,
        /// the picker result to a crop of the selected image, and the crop result to the upload of
        /// finalFile.
        /// </summary>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result ResultStatus, Intent data)
        {
            if (ResultStatus == Result.Ok)
            {
                if (requestCode == Display_RequestCode)
                {
                    // Also sets this activity's own result to the cropped file's URI, which only
                    // matters to whichever activity started this page.
                    Intent intent = new Intent();
                    intent.SetData(Android.Net.Uri.FromFile(finalFile));
                    SetResult(Result.Ok, intent);

                    PicToString(finalFile.ToString());
                }
                if (requestCode == Camera_RequestCode)
                {
                    CropRawPhoto(Android.Net.Uri.FromFile(originalFile));
                }
                if (requestCode == PhotoGallery_RequestCode)
                {
                    if ((int)Android.OS.Build.VERSION.SdkInt >= 19)
                    {
                        string path = GetPath(BaseContext, data.Data);
                        if (path != null)
                        {
                            Android.Net.Uri photoUri = Android.Net.Uri.Parse("file://" + path);
                            data.SetData(photoUri);
                        }
                    }

                    CropRawPhoto(data.Data);
                }
            }
        }

        /// <summary>
        /// 照相裁剪图片
        /// </summary>
        private void CutImageByCamera()
        {
            StudentMaintenance mActivity = this;
            if (mActivity == null)
            {
                return;
            }
            var intent = new Intent(MediaStore.ActionImageCapture);

            if ((int)Android.OS.Build.VERSION.SdkInt >= (int)BuildVersionCodes.N) // 24
            {
                Java.IO.File file = new Java.IO.File(originalFile.AbsolutePath);
                Android.Net.Uri outputFileUri = FileProvider.GetUriForFile(mActivity, "taldefen.PELDETRA.fileProvider", file); //_fileProvider是清单文件中provider的android:authorities属性值
                intent.AddFlags(ActivityFlags.GrantReadUriPermission);
                intent.AddFlags(ActivityFlags.GrantWriteUriPermission);

                intent.PutExtra(MediaStore.ExtraOutput, outputFileUri);
            }
            else
            {
                intent.PutExtra(MediaStore.ExtraOutput, Android.Net.Uri.FromFile(originalFile));
            }
            intent.PutExtra(MediaStore.ExtraVideoQuality, 1);

            // The camera answers with Camera_RequestCode, and OnActivityResult then crops
            // originalFile.
            StartActivityForResult(intent, Camera_RequestCode);
        }

        /// <summary>
        /// 打开系统图库裁剪图片
        /// </summary>
        private void CutImageByImgStore()
        {
            StudentMaintenance mActivity = this;
            if (mActivity == null)
            {
                return;
            }

            Intent intent = new Intent("android.intent.action.GET_CONTENT", null);

            intent.SetType("image/*");
            if ((int)Android.OS.Build.VERSION.SdkInt >= (int)BuildVersionCodes.N) // 24
            {
                Java.IO.File file = new Java.IO.File(originalFile.AbsolutePath);
                Android.Net.Uri outputFileUri = FileProvider.GetUriForFile(mActivity, "taldefen.PELDETRA.fileProvider", file); //_fileProvider是清单文件中provider的android:authorities属性值
                intent.AddFlags(ActivityFlags.GrantReadUriPermission);
                intent.AddFlags(ActivityFlags.GrantWriteUriPermission);
                intent.PutExtra(MediaStore.ExtraOutput, outputFileUri);
            }
            else
            {
                intent.PutExtra(MediaStore.ExtraOutput, Android.Net.Uri.FromFile(originalFile));
            }
            intent.PutExtra(MediaStore.ExtraVideoQuality, 1);

            // The selection comes back with PhotoGallery_RequestCode and its URI in the result
            // intent's data.
            StartActivityForResult(intent, PhotoGallery_RequestCode);
        }

        /// <summary>
        /// 裁剪原始的图片
        /// </summary>
        public void CropRawPhoto(Android.Net.Uri uri)
        {
            // Mounted external storage is required because the crop writes finalFile into the
            // public Pictures directory.
            if (!HasSdcard)
            {
                //必须要判断 我们需要把图片保存到手机里面  所以必须要有SD卡  当然现在你可以提示用户没有SD卡无法保存图片
                Toast.MakeText(this, "无法存储截取后的图片", ToastLength.Short).Show();
                return;
            }
            StudentMaintenance mActivity = this;
            if (mActivity == null)
            {
                return;
            }

            // Starts a crop activity by action name; its result returns with Display_RequestCode,
            // which triggers the upload.
            Intent intent = new Intent("com.android.camera.action.CROP");

            // 设置裁剪
            intent.PutExtra("crop", "true");
            // 裁剪宽高比  
            intent.PutExtra("aspectX", 5);
            intent.PutExtra("aspectY", 7);
            // 裁剪图片大小  
            intent.PutExtra("outputX", "500");
            intent.PutExtra("outputY", "500");


            // Android 7.0以上的URI与FILE的处理
            if ((int)Android.OS.Build.VERSION.SdkInt >= (int)BuildVersionCodes.N) // 24
            {
                // Android 7.0需要临时添加读取Url的权限
                intent.AddFlags(ActivityFlags.GrantReadUriPermission);
                intent.AddFlags(ActivityFlags.GrantWriteUriPermission);

                Java.IO.File file = new Java.IO.File(uri.Path);
                // A file URI, such as the camera file or one rewritten by GetPath, is turned into
                // a provider URI; content URIs pass through unchanged.
                Android.Net.Uri outputFileUri = "file".Equals(uri.Scheme) ? FileProvider.GetUriForFile(mActivity, "taldefen.PELDETRA.fileProvider", file) : uri; //_fileProvider是清单文件中provider的android:authorities属性值

               
                intent.SetDataAndType(outputFileUri, "image/*");

                // Both branches write the crop result to finalFile, which OnActivityResult later
                // passes to PicToString.
                intent.PutExtra(MediaStore.ExtraOutput, Android.Net.Uri.FromFile(finalFile));
            }
            else
            {
                //与原始图片相同的位置
                intent.SetDataAndType(uri, "image/*");
                intent.PutExtra(MediaStore.ExtraOutput, Android.Net.Uri.FromFile(finalFile));
            }

            intent.PutExtra(MediaStore.ExtraVideoQuality, 1);

            StartActivityForResult(intent, Display_RequestCode);
        }

        //判断sdcard卡是否被挂载  
        public static bool HasSdcard
        {
            get
            {
                // True only for the exact mounted state; a read-only mount has a different state
                // value and counts as unavailable.
                if (Environment.ExternalStorageState.Equals(Environment.MediaMounted))
                {
                    //有存储的SDCard
                    return true;
                }
                return false;
            }
        }
        #endregion

        #region 重写页面销毁
        protected override void OnDestroy()
        {
            // Adds nothing beyond the base teardown.
            base.OnDestroy();
        }

        #endregion

        #region API19上选择图片获取path路径

        /// <summary>
        /// 获取真实路径（API 19）
        /// 1)在Android Lollipop[5.0]上打开图片选择器，图片存储目录使用document provider。
        /// 2)此外，GET_CONTENT搜索内容的方式也有变化，
        ///     它现在将显示所有能访问内容的提供器上的图片。可能包括Google Drive或者第三方安装的Document Provider。
        /// </summary>
        /// <returns>The path.</returns>
        /// <param name="context">Context.</param>
        /// <param name="uri">URI.</param>
        public static string GetPath(Android.Content.Context context, Android.Net.Uri uri)
        {
            // Resolves a picker URI to a file system path, or returns null when no path can be
            // found; document URIs are handled per provider and other URIs by their scheme.
            string selection = null;
            string[] selectionArgs = null;
            // Uri is different in versions after KITKAT (Android 4.4)
            if ((int)Android.OS.Build.VERSION.SdkInt >= 19 && DocumentsContract.IsDocumentUri(context, uri))
            {
                if (isExternalStorageDocument(uri))
                {
                    string docId = DocumentsContract.GetDocumentId(uri);
                    // External storage ids look like primary:DCIM/a.jpg, giving the storage root
                    // plus "/DCIM/a.jpg"; ids on other volumes fall through to null.
                    string[] split = docId.Split(':');
                    string type = split[0];
                    if ("primary".Equals(type.ToLower()))
                    {
                        return Android.OS.Environment.ExternalStorageDirectory + "/" + split[1];
                    }
                }
                else if (isDownloadsDocument(uri))
                {
                    string id = DocumentsContract.GetDocumentId(uri);
                    // A raw: id carries the path itself, e.g. raw:/storage/x.jpg returns
                    // /storage/x.jpg; otherwise the id must be numeric, or the result is null.
                    if (id.StartsWith("raw:"))
                        return id.Substring(4);
                    long downloadId;
                    if (!long.TryParse(id, out downloadId))
                        return null;
                    // A numeric download id is appended to the public downloads URI, and its _data
                    // column is read.
                    Android.Net.Uri contentUri = ContentUris.WithAppendedId(
                             Android.Net.Uri.Parse("content://downloads/public_downloads"), downloadId);
                    return getDataColumn(context, contentUri, null, null);
                }
                else if (isMediaDocument(uri))
                {
                    // Media ids look like image:42, so the type picks the MediaStore table and the
                    // part after the colon is matched against _id.
                    string docId = DocumentsContract.GetDocumentId(uri);
                    string[] split = docId.Split(':');
                    string type = split[0];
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
                    selection = "_id=?";
                    selectionArgs = new string[]{
                         split[1]
                    };
                    return getDataColumn(context, contentUri, selection, selectionArgs);
                }
            }
            else
            {// MediaStore (and general)
                // For non-document URIs, photos-app content URIs return their last path segment,
                // other content URIs are queried for _data, file URIs return their path, and any
                // other scheme gives null.
                if ("content".Equals(uri.Scheme.ToLower()))
                {
                    // Return the remote address
                    if (isGooglePhotosUri(uri))
                        return uri.LastPathSegment;
                    return getDataColumn(context, uri, null, null);
                }
                else if ("file".Equals(uri.Scheme.ToLower()))
                {
                    return uri.Path;
                }
            }
            return null;
        }

        /// <summary>
        /// 媒体MediaStore (and general)
        /// </summary>
        /// <returns>The data column.</returns>
        /// <param name="context">Context.</param>
        /// <param name="uri">URI.</param>
        /// <param name="selection">Selection.</param>
        /// <param name="selectionArgs">Selection arguments.</param>
        /// 有时候你可以想要访问image URI的物理文件的存储空间。例如你可以想要保存图片的快照到你的图库中。
        /// 尽管资源的存储系统是可改变的，你仍然可以通过查询MediaStore.MediaColumns.Data列获得它的存储路径
        /// 如果该列是存在图像Uri里的，它返回一个字符串，用于标识文件在物理文件系统的绝对路径。
        public static string getDataColumn(Android.Content.Context context, Android.Net.Uri uri, string selection,
                                           string[] selectionArgs)
        {
            // Queries only the _data column and returns the first row's value, or null when there
            // is no cursor or no row; the finally block closes the cursor on every path, including
            // the early return.
            Android.Database.ICursor cursor = null;
            string column = "_data";
            string[] projection = { column };
            try
            {
                cursor = context.ContentResolver.Query(uri, projection, selection, selectionArgs, null);
                if (cursor != null && cursor.MoveToFirst())
                {
                    // Throws when the provider's result has no _data column; the exception leaves
                    // this method after the cursor is closed.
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


        /// <summary>
        /// 检测是否为ExternalStorageDocumentsProvider的URI
        /// </summary>
        /// <returns><c>true</c>, if external storage document was ised, <c>false</c> otherwise.</returns>
        /// <param name="uri">URI.</param>
        public static bool isExternalStorageDocument(Android.Net.Uri uri)
        {
            // Authority checks are exact and case-sensitive; calling Equals on the literal returns
            // false for a null authority instead of throwing.
            return "com.android.externalstorage.documents".Equals(uri.Authority);
        }

        /// <summary>
        /// Determines whether [is download document] [the specified uri].
        /// 检测是否为DownloadsDocumentsProvider的URI
        /// </summary>
        /// <returns><c>true</c> if [is download document] [the specified uri]; otherwise, <c>false</c>.</returns>
        /// <param name="uri">URI.</param>
        public static bool isDownloadsDocument(Android.Net.Uri uri)
        {
            // Matches only the downloads documents provider authority.
            return "com.android.providers.downloads.documents".Equals(uri.Authority);
        }

        /// <summary>
        /// 检测是否为MediaDocumentsProvider的URI
        /// 如image, video, or audio.
        /// </summary>
        /// <returns><c>true</c>, if media document was ised, <c>false</c> otherwise.</returns>
        /// <param name="uri">URI.</param>
        public static bool isMediaDocument(Android.Net.Uri uri)
        {
            // Matches only the media documents provider authority, whose ids carry an image, video
            // or audio type prefix.
            return "com.android.providers.media.documents".Equals(uri.Authority);
        }

        /// <summary>
        /// 检测是否为Google Photos content URI
        /// </summary>
        /// <returns><c>true</c>, if google photos URI was ised, <c>false</c> otherwise.</returns>
        /// <param name="uri">URI.</param>
        public static bool isGooglePhotosUri(Android.Net.Uri uri)
        {
            // Matches only the photos app content authority; GetPath returns the last path segment
            // of such URIs instead of querying them.
            return "com.google.android.apps.photos.content".Equals(uri.Authority);

        }

    }
    #endregion
}
