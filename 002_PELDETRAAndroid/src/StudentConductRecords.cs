/*
 * Shows one student's profile and lets the user add or remove today's "未归" (not back) and "未晨练"
 * (missed morning study) conduct records for that student. OnCreate takes the student id from
 * DormitoryInformationQuery and flags from the launching Intent, then loads the time windows and
 * the conduct levels. It looks up today's matching AttendClassStatus rows and sets each record
 * button's text, visibility and enabled state from those rows, the user's role values and the
 * clock. It then loads the person row into DR, which every click handler needs before it does
 * anything. Each record button toggles: with no row for today it inserts one built from DR and the
 * first level row, and with rows it deletes all of them. The phone buttons share CurrentCallTel
 * with the runtime permission callback, so a call can resume after the user grants access.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.Data;

namespace APP_WebServers
{
    [Activity(Label = "学生操行记载", Theme = "@style/AppTheme.NoActionBar")]
    public class StudentConductRecords : Activity
    {
        /// <summary>
        /// The single person row loaded at the end of OnCreate. It stays null when any earlier step
        /// returns or the query finds nobody, and every click handler tests it first, so they all
        /// do nothing in that state.
        /// </summary>
        DataRow DR;
        /// <summary>
        /// Error receives the message from every DoWebService call and is compared with the fixed
        /// success text. strsql and str are scratch SQL buffers that each query overwrites.
        /// </summary>
        string Error, strsql, str;
        string PicName, ID_PhotoName;
        TextView Name, Code, Classes_Name, Professional_Name, Nationality, PoliticalStatus, PhotoType;
        Button Tel;
        ImageView Photo, ID_Photo;
        TextView tvID_Photo, ResidentialAddressName;
        TextView Head;
        Button HeadTel, btnConfirm_MorningStudy, btnConfirm_NotInBed;
        /// <summary>
        /// Copied from DormitoryInformationQuery only when that value isn't -1. Otherwise it keeps
        /// its default of 0, and that value is used in the person query.
        /// </summary>
        int CurrnetStudent_isid;
        /// <summary>
        /// DT_AccessTime rows hold time windows read from Value1 and Value2: row 0 gates the
        /// morning-study button and row 1 gates the not-back button. The two AttendClassStatus
        /// tables hold today's existing records and decide whether a button inserts or deletes.
        /// </summary>
        DataTable DT_Levels_NotInBed, DT_Levels_MorningStudy, DT_AttendClassStatus_NotInBed, DT_AttendClassStatus_MorningStudy, DT_AccessTime;
        /// <summary>
        /// Launch flags from the Intent extra "Values". Element 0 must be "1" for either button to
        /// show; element 2 equal to "7" hides the not-back button, and element 1 equal to "1" hides
        /// the morning-study button.
        /// </summary>
        string[] Values;
        TextView tvLabel;
        /// <summary>
        /// Number to dial. The confirmation dialog sets it before calling CheckAppPermissions, so
        /// both that method and OnRequestPermissionsResult can start the call from it.
        /// </summary>
        Android.Net.Uri CurrentCallTel;
        /// <summary>
        /// Scratch dataset reused by every query. Each block copies Tables[0] into its own field
        /// before the next query replaces it.
        /// </summary>
        DataSet Ds;
        /// <summary>
        /// Declared async so that the photo downloads at the end can be awaited after all text and
        /// buttons are already set.
        /// </summary>
        protected override async void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.ActivityMyFormInputInformationPerfection_);
            tvLabel = FindViewById<TextView>(Resource.Id.label);
            tvLabel.Text = "学生操行记载";
            Name = FindViewById<TextView>(Resource.Id.Name);
            Code = FindViewById<TextView>(Resource.Id.Code);
            Classes_Name = FindViewById<TextView>(Resource.Id.Classes_Name);
            Professional_Name = FindViewById<TextView>(Resource.Id.Professional_Name);
            Nationality = FindViewById<TextView>(Resource.Id.Nationality);
            PoliticalStatus = FindViewById<TextView>(Resource.Id.PoliticalStatus);
            Tel = FindViewById<Button>(Resource.Id.Tel);
            Tel.Click += Tel_Click;
            PhotoType = FindViewById<TextView>(Resource.Id.PhotoType);
            Photo = FindViewById<ImageView>(Resource.Id.Photo);
            ID_Photo = FindViewById<ImageView>(Resource.Id.ID_Photo);
            tvID_Photo = FindViewById<TextView>(Resource.Id.textView51);
            ResidentialAddressName = FindViewById<TextView>(Resource.Id.ResidentialAddressName);
            Head = FindViewById<TextView>(Resource.Id.Head);
            HeadTel = FindViewById<Button>(Resource.Id.HeadTel);
            HeadTel.Click += HeadTel_Click;
           
            // The morning-study button goes to BtnConfirm_Click and the not-back button to
            // BtnConfirm_NotInBed_Click. Each handler flips between insert and delete based on its
            // own record table.
            btnConfirm_MorningStudy = FindViewById<Button>(Resource.Id.btnConfirm_MorningStudy);
            btnConfirm_MorningStudy.Click += BtnConfirm_Click;

            btnConfirm_NotInBed = FindViewById<Button>(Resource.Id.btnConfirm_NotInBed);
            btnConfirm_NotInBed.Click += BtnConfirm_NotInBed_Click; ;

            // Button setup runs only when a student was selected. With -1, both record tables stay
            // null, the buttons keep their layout state, and their handlers return at the null
            // check.
            if (DormitoryInformationQuery.CurrnetStudent_isid != -1)
            {
                CurrnetStudent_isid = DormitoryInformationQuery.CurrnetStudent_isid;
                // The returned table supplies the two time windows used below. On failure the
                // message is shown and the method returns before the person row is loaded, so DR
                // stays null.
                DT_AccessTime = DoWebService.GetSystemParameters(DoWebService.CurrentUser, "115", null, out Error);
                if (Error != "没有错误!")
                {
                    ShowAlert(string.Format("{0}", Error), "提示");
                    return;
                }
                Values = Intent.GetStringArrayExtra("Values");

                // The not-back section runs only for flag 0 equal to "1" and flag 2 not equal to
                // "7"; otherwise the button is hidden.
                if (Values[0] == "1" && Values[2]!="7")
                {
                    // GetLevels returns active levels ordered by Sort. With none configured there
                    // is nothing to record against, so a toast is shown and the activity closes.
                    DT_Levels_NotInBed = GetLevels("未归");
                    if (DT_Levels_NotInBed.Rows.Count == 0)
                    {
                        Toast.MakeText(this, string.Format("学生操行类型(未归)没有设置，请联系系统管理员。"), ToastLength.Long).Show();
                        Finish();
                        return;
                    }
                    // Today's range runs from 00:00:00 to 23:59:59, built from the same yyyy-MM-dd
                    // string, so only records dated today match.
                    string Where = string.Format(" WHERE (lessonDate >= CONVERT(DATETIME, '{0} 00:00:00', 102)) AND " +
                                                                    "(lessonDate <= CONVERT(DATETIME, '{1} 23:59:59', 102))", DateTime.Now.ToString("yyyy-MM-dd"), DateTime.Now.ToString("yyyy-MM-dd"));
                    Where += string.Format(" AND (Student_isid = {0})", CurrnetStudent_isid);
                    Where += string.Format(" AND (StudentsConductType = 2)");
                    string IDs = "";
                    // Builds a comma list of every level's IDs and trims the trailing comma: for
                    // IDs 5 and 9, "5,9," becomes "5,9". Rows.Count is above zero here, so the
                    // list is never empty.
                    for (int i = 0; i < DT_Levels_NotInBed.Rows.Count; i++)
                    {
                        IDs += DT_Levels_NotInBed.Rows[i]["IDs"].ToString()+",";
                    }
                    Where += string.Format(" AND (QualityTypeMaintenances_IDs in ({0}))", IDs.Substring(0,IDs.Length-1));

                    strsql = string.Format(@"SELECT   *
                                    FROM      AttendClassStatus
                                    {0} 
                                    ORDER BY lessonDate", Where);
                    // A failed query shows the error and returns. The morning-study section and
                    // the person load are then skipped, so DR stays null.
                    Ds = DoWebService.GetSqlDataSet(DoWebService.CurrentUser, strsql, out Error);
                    if (Error != "没有错误!")
                    {
                        ShowAlert(string.Format("{0}", Error), "提示");
                        return;
                    }
                    // Zero rows means there is no record today, so the button offers to confirm;
                    // otherwise it offers to cancel the existing record.
                    DT_AttendClassStatus_NotInBed = Ds.Tables[0];
                    if (DT_AttendClassStatus_NotInBed.Rows.Count == 0)
                    {
                        btnConfirm_NotInBed.Text = "未归确认";
                        // Confirming is allowed for dormitory permission values 1, 2, 5 and 6, or
                        // CurrentRole 2. Anyone else sees the button disabled with the confirm
                        // text.
                        if (Guide.Person_College_Role_Permissions_Dormitory == "1" ||  Guide.Person_College_Role_Permissions_Dormitory == "2" 
                            || Guide.Person_College_Role_Permissions_Dormitory == "5" || Guide.Person_College_Role_Permissions_Dormitory == "6" || Guide.CurrentRole == "2") 
                        {
                            // Both window ends are parsed with Convert.ToDateTime and compared
                            // inclusively with DateTime.Now. DT_AccessTime needs at least two rows
                            // for this lookup.
                            if (DateTime.Now >= Convert.ToDateTime(DT_AccessTime.Rows[1]["Value1"].ToString()) && DateTime.Now <= Convert.ToDateTime(DT_AccessTime.Rows[1]["Value2"].ToString()))
                            {
                                btnConfirm_NotInBed.Enabled = true;
                            }
                            else
                            {
                                btnConfirm_NotInBed.Text = "未归确认时间未到";
                                btnConfirm_NotInBed.Enabled = false;
                            }
                        }
                        else
                        {
                            btnConfirm_NotInBed.Enabled = false;
                        }
                    }
                    else
                    {
                        btnConfirm_NotInBed.Text = "未归消到";
                        // Cancelling is limited to permission values 2 and 6, or CurrentRole 2,
                        // which is a narrower set than confirming. It uses the same row 1 window.
                        if (Guide.Person_College_Role_Permissions_Dormitory == "2" || Guide.Person_College_Role_Permissions_Dormitory == "6" || Guide.CurrentRole == "2")
                        {
                            if (DateTime.Now >= Convert.ToDateTime(DT_AccessTime.Rows[1]["Value1"].ToString()) && DateTime.Now <= Convert.ToDateTime(DT_AccessTime.Rows[1]["Value2"].ToString()))
                            {
                                btnConfirm_NotInBed.Enabled = true;
                            }
                            else
                            {
                                btnConfirm_NotInBed.Text = "未归消到时间已过";
                                btnConfirm_NotInBed.Enabled = false;
                            }
                        }
                        else
                        {
                            btnConfirm_NotInBed.Enabled = false;
                        }
                    }

                }
                else
                {
                    // Hidden rather than disabled, so the not-back button takes no space when the
                    // launch flags exclude it.
                    btnConfirm_NotInBed.Visibility = Android.Views.ViewStates.Gone;
                }

                // The morning-study section needs flag 0 equal to "1" and flag 1 not equal to "1".
                if (Values[0] == "1" && Values[1] != "1")
                {
                    // Same sequence as the not-back section, but with the "未晨练" levels and
                    // DT_AccessTime row 0. Both sections reuse Ds and strsql, which is why each
                    // copies its result into its own table first.
                    DT_Levels_MorningStudy = GetLevels("未晨练");
                    if (DT_Levels_MorningStudy.Rows.Count == 0)
                    {
                        Toast.MakeText(this, string.Format("学生操行类型(未晨练)没有设置，请联系系统管理员。"), ToastLength.Long).Show();
                        Finish();
                        return;
                    }
                    string Where = string.Format(" WHERE (lessonDate >= CONVERT(DATETIME, '{0} 00:00:00', 102)) AND " +
                                                                    "(lessonDate <= CONVERT(DATETIME, '{1} 23:59:59', 102))", DateTime.Now.ToString("yyyy-MM-dd"), DateTime.Now.ToString("yyyy-MM-dd"));
                    Where += string.Format(" AND (Student_isid = {0})", CurrnetStudent_isid);
                    Where += string.Format(" AND (StudentsConductType = 2)");
                    string IDs = "";
                    for (int i = 0; i < DT_Levels_MorningStudy.Rows.Count; i++)
                    {
                        IDs += DT_Levels_MorningStudy.Rows[i]["IDs"].ToString() + ",";
                    }
                    Where += string.Format(" AND (QualityTypeMaintenances_IDs in ({0}))", IDs.Substring(0, IDs.Length - 1));

                    strsql = string.Format(@"SELECT   *
                                    FROM      AttendClassStatus
                                    {0} 
                                    ORDER BY lessonDate", Where);
                    Ds = DoWebService.GetSqlDataSet(DoWebService.CurrentUser, strsql, out Error);
                    if (Error != "没有错误!")
                    {
                        ShowAlert(string.Format("{0}", Error), "提示");
                        return;
                    }
                    DT_AttendClassStatus_MorningStudy = Ds.Tables[0];
                    if (DT_AttendClassStatus_MorningStudy.Rows.Count == 0)
                    {
                        btnConfirm_MorningStudy.Text = "未早自习/晨练确认";
                        // Confirming needs permission values 3, 4, 5 or 6, or CurrentRole 2.
                        if (Guide.Person_College_Role_Permissions_Dormitory == "3" || Guide.Person_College_Role_Permissions_Dormitory == "4" 
                            || Guide.Person_College_Role_Permissions_Dormitory == "5" || Guide.Person_College_Role_Permissions_Dormitory == "6" || Guide.CurrentRole == "2") 
                        {
                            if (DateTime.Now >= Convert.ToDateTime(DT_AccessTime.Rows[0]["Value1"].ToString()) && DateTime.Now <= Convert.ToDateTime(DT_AccessTime.Rows[0]["Value2"].ToString()))
                            {
                                btnConfirm_MorningStudy.Enabled = true;
                            }
                            else
                            {
                                btnConfirm_MorningStudy.Text = "未早自习/晨练确认时间未到";
                                btnConfirm_MorningStudy.Enabled = false;
                            }
                        }
                        else
                        {
                            btnConfirm_MorningStudy.Enabled = false;
                        }
                    }
                    else
                    {
                        btnConfirm_MorningStudy.Text = "未早自习/晨练消到";

                        // Cancelling narrows to permission values 4 and 6, or CurrentRole 2, and
                        // still requires the row 0 window.
                        if (Guide.Person_College_Role_Permissions_Dormitory == "4" || Guide.Person_College_Role_Permissions_Dormitory == "6" || Guide.CurrentRole == "2")
                        {
                            if (DateTime.Now >= Convert.ToDateTime(DT_AccessTime.Rows[0]["Value1"].ToString()) && DateTime.Now <= Convert.ToDateTime(DT_AccessTime.Rows[0]["Value2"].ToString()))
                            {
                                btnConfirm_MorningStudy.Enabled = true;
                            }
                            else
                            {
                                btnConfirm_MorningStudy.Text = "未早自习/晨练消到时间已过";
                                btnConfirm_MorningStudy.Enabled = false;
                            }
                        }
                        else
                        {
                            btnConfirm_MorningStudy.Enabled = false;
                        }
                    }
                }
                else
                {
                    // Hidden so the morning-study button takes no space when the launch flags
                    // exclude it.
                    btnConfirm_MorningStudy.Visibility = Android.Views.ViewStates.Gone;
                }

            }

            // Each Parameters alias is pinned to one fixed Parameters.ID and matched on Value, so
            // it turns one code column of tb_Person into a name. The filter also keeps only
            // non-deleted persons in the current user's DataSetID.
            str = " WHERE   (Parameters_Grade.ID = 37) AND (tb_Person.IsDele = 0)  AND (Parameters_Auditing.ID = 39)  AND (Parameters_Sex.ID = 38) AND (Parameters_CandidateType_ID.ID = 42) AND (Parameters_RegisterStatus.ID = 43)";
            str += string.Format(" AND (tb_Person.isid = '{0}')", CurrnetStudent_isid);
            str += string.Format(" AND (tb_Person.DataSetID = '{0}')", DoWebService.CurrentUser.DataSetID);
            // Those Parameters joins are INNER, so a person missing any of the codes yields no
            // row. The class and head-teacher joins are LEFT OUTER, so Classes_Name, UserName,
            // MyUser_Tel and User_isid can be empty while the row still returns.
            strsql = string.Format(@"SELECT   tb_Person.isid, tb_Person.StudentID, tb_Person.Code, tb_Person.Name, tb_Person.Sex, 
                                                        Parameters_Sex.Name AS SexName, tb_Person.DateOfBirth, tb_Person.Nationality, tb_Person.ID_Number, tb_Person.ID_Photo, 
                                                        tb_Person.PoliticalStatus, tb_Person.Password, tb_Person.Tel, tb_Person.FatherTel, tb_Person.MotherTel, 
                                                        tb_Person.QQ, tb_Person.Email, tb_Person.Photo, tb_Person.ConstructionBank, tb_Person.HomeAddress, 
                                                        tb_Person.ResidentialAddressName, tb_Person.TicketNumber, tb_Person.DataSetID, tb_Person.cDepCode, 
                                                        Department.cDepName, tb_Person.Grade_ID, Parameters_Grade.Name AS GradeName, tb_Person.Professional_ID, 
                                                        Professional.Name AS Professional_Name, tb_Person.Classes_ID, Classes.Name AS Classes_Name, 
                                                       tb_MyUser.isid as User_isid, tb_MyUser.UserName,tb_MyUser.Tel as MyUser_Tel, tb_Person.Classes_Role, tb_Person.College_Role, tb_Person.IsDele, tb_Person.AuditingStatus, 
                                                        Parameters_Auditing.Name AS AuditingStatusName, tb_Person.SchoolOfGraduation, tb_Person.SpecialSkill, 
                                                        tb_Person.AccountNo, tb_Person.RegisterStatus, Parameters_RegisterStatus.Name AS RegisterStatusName, 
                                                        tb_Person.CandidateType_ID, Parameters_CandidateType_ID.Name AS CandidateTypeName, tb_Person.LastLocalPhoneTel, tb_Person.PositionReport, tb_Person.HeadPortrait_Photo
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
            // A failure here also leaves DR null after showing the error.
            Ds = DoWebService.GetSqlDataSet(DoWebService.CurrentUser, strsql, out Error);
            if (Error != "没有错误!")
            {
                ShowAlert(string.Format("{0}", Error), "提示");
                return;
            }
            // No matching person leaves DR null, which turns every click handler into a no-op
            // through its null check.
            if (Ds.Tables[0].Rows.Count == 0) return;
            DR = Ds.Tables[0].Rows[0];

            Name.Text = "姓名：" + DR["Name"].ToString();
            Code.Text = "编码：" + DR["Code"].ToString();
            Classes_Name.Text = "班级：" + DR["Classes_Name"].ToString();
            Professional_Name.Text = "专业：" + DR["Professional_Name"].ToString();
            Nationality.Text = "民族：" + DR["Nationality"].ToString();
            PoliticalStatus.Text = "政治面貌：" + DR["PoliticalStatus"].ToString();
            // The Tel button shows the number itself; Tel_Click requires it to be exactly 11
            // characters.
            Tel.Text = DR["Tel"].ToString();

            // Prefers the Photo column and falls back to HeadPortrait_Photo, labelling which one
            // is shown. With both empty, the image and label keep their layout defaults.
            PicName = DR["Photo"].ToString();
            
            if (!string.IsNullOrEmpty(PicName))
            {
                // httpServerUri is a format string whose {0} receives the stored file name.
                Photo.SetImageBitmap(await CEncoder.GetImageBitmapFromUrl(string.Format(CommonParameters.httpServerUri, PicName)));
                PhotoType.Text = "学籍相片";
            }
            else
            {
                PicName = DR["HeadPortrait_Photo"].ToString();
                if (!string.IsNullOrEmpty(PicName))
                {
                    Photo.SetImageBitmap(await CEncoder.GetImageBitmapFromUrl(string.Format(CommonParameters.httpServerUri, PicName)));
                    PhotoType.Text = "个人上传的相片";
                }
            }

            // Without an ID photo only the caption is hidden; the ImageView keeps its layout
            // state.
            ID_PhotoName = DR["ID_Photo"].ToString();
            if (!string.IsNullOrEmpty(ID_PhotoName))
            {
                ID_Photo.SetImageBitmap(await CEncoder.GetImageBitmapFromUrl(string.Format(CommonParameters.httpServerUri, ID_PhotoName)));
            }
            else
            {
                tvID_Photo.Visibility = Android.Views.ViewStates.Gone;
            }

            ResidentialAddressName.Text = "住宿住址：" + DR["ResidentialAddressName"].ToString();


            Head.Text = "班主任：" + DR["UserName"].ToString();
            // The head teacher's number comes from tb_MyUser through the class join and is
            // length-checked in HeadTel_Click.
            HeadTel.Text = DR["MyUser_Tel"].ToString();
        }

        /// <summary>
        /// Doubles single quotes so a value can sit inside a SQL string literal: O'Neil becomes
        /// O''Neil. Null passes through as null, which string.Format renders as empty text.
        /// </summary>
        static string SqlText(string Value)
        {
            return Value == null ? null : Value.Replace("'", "''");
        }

        /// <summary>
        /// Toggles today's not-back record: with no row it inserts one, and with existing rows it
        /// deletes them all. It refuses to run until OnCreate has set both DR and the not-back
        /// table.
        /// </summary>
        private void BtnConfirm_NotInBed_Click(object sender, EventArgs e)
        {
            if (DR == null || DT_AttendClassStatus_NotInBed == null) return;
            // Checks the shared static id again at click time, so the click does nothing if it has
            // become -1 since OnCreate.
            if (DormitoryInformationQuery.CurrnetStudent_isid != -1)
            {
                if (DT_AttendClassStatus_NotInBed.Rows.Count == 0)
                {
                    // SeedValue supplies the new row's ID from the server for AttendClassStatus.
                    // The ID is inserted as an unquoted number.
                    string ID = DoWebService.SeedValue(DoWebService.CurrentUser, "AttendClassStatus", out Error);
                    string Student_isid = DR["isid"].ToString();
                    string StudentName = SqlText(DR["Name"].ToString());
                    string StudentID = SqlText(DR["StudentID"].ToString());
                    // Numeric columns become the literal NULL when empty because their
                    // placeholders aren't quoted. Text columns go through SqlText instead and sit
                    // inside N'...' or '...' literals.
                    string StudentCode = string.IsNullOrEmpty(DR["Code"].ToString()) ? "NULL" : DR["Code"].ToString();
                    string DataSetID = SqlText(DR["DataSetID"].ToString());
                    string MyUser_Name = SqlText(DR["UserName"].ToString());
                    string MyUser_isid = string.IsNullOrEmpty(DR["User_isid"].ToString()) ? "NULL" : DR["User_isid"].ToString();
                    string Classes_Name = SqlText(DR["Classes_Name"].ToString());
                    string Classes_ID = string.IsNullOrEmpty(DR["Classes_ID"].ToString()) ? "NULL" : DR["Classes_ID"].ToString();
                    string Grade_Name = SqlText(DR["GradeName"].ToString());
                    string Grade_ID = string.IsNullOrEmpty(DR["Grade_ID"].ToString()) ? "NULL" : DR["Grade_ID"].ToString();
                    string Professional_Name = SqlText(DR["Professional_Name"].ToString());
                    string Professional_ID = string.IsNullOrEmpty(DR["Professional_ID"].ToString()) ? "NULL" : DR["Professional_ID"].ToString();
                    string cDepCode = SqlText(DR["cDepCode"].ToString());
                    string cDepName = SqlText(DR["cDepName"].ToString());
                    // The first level row, which has the lowest Sort in GetLevels order, supplies
                    // the type, name, score, IDs and Levels of the new record.
                    int QualityTypeMaintenance_ID = Convert.ToInt32(DT_Levels_NotInBed.Rows[0]["ID"].ToString());
                    string QualityTypeMaintenance_Name = SqlText(DT_Levels_NotInBed.Rows[0]["Name"].ToString());
                    string Cause = "宿管部记录：未归";
                    string lessonDate = DateTime.Now.ToString("yyyy-MM-dd");
                    // Score is read as text, converted to int, and placed unquoted in the insert.
                    int TotalScore = Convert.ToInt32(DT_Levels_NotInBed.Rows[0]["Score"].ToString());
                    string Maker = SqlText(DoWebService.CurrentUser.AccountName);
                    string AuditingStatus = "1";
                    string AuditingStatusName = "同意";
                    string StudentsConductType = "2";
                    string StudentsConductType_Name = "日常素质评价";
                    // IDs is inserted unquoted, so the column takes the first level's numeric
                    // value.
                    string QualityTypeMaintenances_IDs = DT_Levels_NotInBed.Rows[0]["IDs"].ToString();
                    string QualityTypeMaintenances_Levels = SqlText(DT_Levels_NotInBed.Rows[0]["Levels"].ToString());

                    // L is shared by both handlers and is cleared so that only this statement is
                    // sent.
                    L.Clear();


                    // The column list and the VALUES placeholders are positional. {0} to {27} must
                    // stay in the same order as the argument list, and the unquoted placeholders
                    // carry numbers or NULL.
                    strsql = string.Format(@"INSERT INTO AttendClassStatus
                                                    (Student_isid, StudentID, StudentName, Classes_ID, Classes_Name, MyUser_isid, MyUser_Name, DataSetID, 
                                                    cDepCode, cDepName, QualityTypeMaintenance_ID, QualityTypeMaintenance_Name, Cause, lessonDate, TotalScore, Maker, 
                                                    AuditingStatus, AuditingStatusName, ID, StudentsConductType, StudentsConductType_Name, QualityTypeMaintenances_IDs, QualityTypeMaintenances_Levels, StudentCode, Grade_ID, Grade_Name, Professional_ID, Professional_Name)
                                    VALUES   ({0}, N'{1}', N'{2}', {3}, N'{4}', {5}, N'{6}', '{7}', '{8}', N'{9}', {10}, N'{11}', N'{12}', '{13}', {14}, N'{15}', {16}, N'{17}', {18}, {19}, '{20}', {21}, '{22}', {23}, {24}, '{25}', {26}, '{27}')",
                                                 Student_isid, StudentID, StudentName, Classes_ID, Classes_Name, MyUser_isid, MyUser_Name, DataSetID, cDepCode, cDepName, QualityTypeMaintenance_ID, QualityTypeMaintenance_Name,
                                                 Cause, lessonDate, TotalScore, Maker, AuditingStatus, AuditingStatusName, ID, StudentsConductType, StudentsConductType_Name, QualityTypeMaintenances_IDs, QualityTypeMaintenances_Levels,
                                                 StudentCode, Grade_ID, Grade_Name, Professional_ID, Professional_Name);
                    L.Add(strsql);
                   
                    // A return of -1 is treated as failure: the error is shown and the button
                    // state is left untouched.
                    if (DoWebService.ExecSqlCommandExt(DoWebService.CurrentUser, L.ToArray(), out Error) == -1)
                    {
                        ShowAlert(string.Format("增加{0}的未归记录失败！: {1}", DR["Name"].ToString(), Error), "提示");
                        return;
                    }

                    // Reloads today's records to capture the inserted row. This filter matches the
                    // first level's IDs exactly, unlike the IN list used in OnCreate, so the table
                    // holds only records of that level.
                    string Where = string.Format(" WHERE (lessonDate >= CONVERT(DATETIME, '{0} 00:00:00', 102)) AND " +
                                                                    "(lessonDate <= CONVERT(DATETIME, '{1} 23:59:59', 102))", DateTime.Now.ToString("yyyy-MM-dd"), DateTime.Now.ToString("yyyy-MM-dd"));
                    Where += string.Format(" AND (Student_isid = {0})", CurrnetStudent_isid);
                    Where += string.Format(" AND (StudentsConductType = 2)");
                    Where += string.Format(" AND (QualityTypeMaintenances_IDs = {0})", DT_Levels_NotInBed.Rows[0]["IDs"].ToString());
                    strsql = string.Format(@"SELECT   *
                                    FROM      AttendClassStatus
                                    {0} 
                                    ORDER BY lessonDate", Where);
                    Ds = DoWebService.GetSqlDataSet(DoWebService.CurrentUser, strsql, out Error);
                    if (Error != "没有错误!")
                    {
                        ShowAlert(string.Format("{0}", Error), "提示");
                        return;
                    }
                    DT_AttendClassStatus_NotInBed = Ds.Tables[0];
                    // Switches to cancel mode. Enabled is set from the cancel permission values
                    // only, without the time-window check used in OnCreate.
                    btnConfirm_NotInBed.Text = "未归消到";
                    btnConfirm_NotInBed.Enabled = Guide.Person_College_Role_Permissions_Dormitory == "2" || Guide.Person_College_Role_Permissions_Dormitory == "6" || Guide.CurrentRole == "2";
                    Toast.MakeText(this, string.Format("增加{0}的未归记录完成！", DR["Name"].ToString()), ToastLength.Long).Show();
                }
                else
                {
                    // Builds one DELETE per loaded row by ID and sends them as one batch; for
                    // three rows, L holds three statements.
                    L.Clear();
                    for (int i = 0; i < DT_AttendClassStatus_NotInBed.Rows.Count; i++)
                    {
                        strsql = string.Format(@"DELETE FROM AttendClassStatus
                                    WHERE   (ID = {0})", DT_AttendClassStatus_NotInBed.Rows[i]["ID"].ToString());
                        L.Add(strsql);
                    }

                    if (DoWebService.ExecSqlCommandExt(DoWebService.CurrentUser, L.ToArray(), out Error) == -1)
                    {
                        ShowAlert(string.Format("删除{0}的未归记录失败！: {1}", DR["Name"].ToString(), Error), "提示");
                        return;
                    }
                    // Clearing the local rows makes the next click take the insert path. The
                    // button's Enabled state is left as it was.
                    DT_AttendClassStatus_NotInBed.Rows.Clear();
                    btnConfirm_NotInBed.Text = "未归确认";
                    Toast.MakeText(this, string.Format("删除{0}的未归记录完成！", DR["Name"].ToString()), ToastLength.Long).Show();

                }
            }
        }
        /// <summary>
        /// Turns a comma-separated list of Levels names into a quoted IN list, doubling quotes
        /// inside each name: "A,B" becomes "'A','B'". Only levels with IsDelete 0 and Status 1 come
        /// back, ordered by Sort, so callers use row 0 as the default level.
        /// </summary>
        public static DataTable GetLevels(string Levels)
        {
            string Error;
            string IDs="";
            string[] Value = Levels.Split(',');
            for (int i = 0; i < Value.Length; i++)
            {
                IDs += "'"+ Value[i].Replace("'", "''") + "',";
            }
            string SQL = string.Format(@"SELECT   QualityTypeMaintenance.Name, QualityTypeMaintenances.*
                                            FROM      QualityTypeMaintenances INNER JOIN
                                                            QualityTypeMaintenance ON QualityTypeMaintenances.ID = QualityTypeMaintenance.ID
                                            WHERE   (QualityTypeMaintenances.Levels in ({0})) AND (QualityTypeMaintenances.IsDelete = 0) AND 
                                                            (QualityTypeMaintenances.Status = 1)
                                            ORDER BY QualityTypeMaintenances.Sort ", IDs.Substring(0, IDs.Length - 1));
            // Returns the first table directly; callers check Rows.Count before using it.
            return DoWebService.GetSqlDataSet(DoWebService.CurrentUser, SQL, out Error).Tables[0];
        }

        /// <summary>
        /// Morning-study counterpart of BtnConfirm_NotInBed_Click. It uses the same
        /// insert-or-delete toggle with DT_Levels_MorningStudy and its own record table.
        /// </summary>
        private void BtnConfirm_Click(object sender, EventArgs e)
        {
            if (DR == null || DT_AttendClassStatus_MorningStudy == null) return;
            if (DormitoryInformationQuery.CurrnetStudent_isid != -1)
            {
                if(DT_AttendClassStatus_MorningStudy.Rows.Count==0)
                {
                    string ID = DoWebService.SeedValue(DoWebService.CurrentUser, "AttendClassStatus", out Error);
                    string Student_isid = DR["isid"].ToString();
                    string StudentName = SqlText(DR["Name"].ToString());
                    string StudentID = SqlText(DR["StudentID"].ToString());
                    string StudentCode = string.IsNullOrEmpty(DR["Code"].ToString())?"NULL":DR["Code"].ToString();
                    string DataSetID = SqlText(DR["DataSetID"].ToString());
                    string MyUser_Name = SqlText(DR["UserName"].ToString());
                    string MyUser_isid = string.IsNullOrEmpty(DR["User_isid"].ToString()) ? "NULL" : DR["User_isid"].ToString();
                    string Classes_Name = SqlText(DR["Classes_Name"].ToString());
                    string Classes_ID = string.IsNullOrEmpty(DR["Classes_ID"].ToString()) ? "NULL" : DR["Classes_ID"].ToString();
                    string Grade_Name = SqlText(DR["GradeName"].ToString());
                    string Grade_ID = string.IsNullOrEmpty(DR["Grade_ID"].ToString()) ? "NULL" : DR["Grade_ID"].ToString();
                    string Professional_Name = SqlText(DR["Professional_Name"].ToString());
                    string Professional_ID = string.IsNullOrEmpty(DR["Professional_ID"].ToString()) ? "NULL" : DR["Professional_ID"].ToString();
                    string cDepCode = SqlText(DR["cDepCode"].ToString());
                    string cDepName = SqlText(DR["cDepName"].ToString());
                    // Takes the first morning-study level, in Sort order, as the record's type and
                    // score.
                    int QualityTypeMaintenance_ID = Convert.ToInt32(DT_Levels_MorningStudy.Rows[0]["ID"].ToString());
                    string QualityTypeMaintenance_Name = SqlText(DT_Levels_MorningStudy.Rows[0]["Name"].ToString());
                    string Cause= "宿管部记录：未早自习/晨练";
                    string lessonDate = DateTime.Now.ToString("yyyy-MM-dd");
                    int TotalScore = Convert.ToInt32(DT_Levels_MorningStudy.Rows[0]["Score"].ToString());
                    string Maker = SqlText(DoWebService.CurrentUser.AccountName);
                    string AuditingStatus = "1";
                    string AuditingStatusName = "同意";
                    string StudentsConductType = "2";
                    string StudentsConductType_Name = "日常素质评价";
                    string QualityTypeMaintenances_IDs = DT_Levels_MorningStudy.Rows[0]["IDs"].ToString();
                    string QualityTypeMaintenances_Levels = SqlText(DT_Levels_MorningStudy.Rows[0]["Levels"].ToString());
            
                    // Shared batch list, cleared so that only this insert is sent.
                    L.Clear();

                   
                    strsql = string.Format(@"INSERT INTO AttendClassStatus
                                                    (Student_isid, StudentID, StudentName, Classes_ID, Classes_Name, MyUser_isid, MyUser_Name, DataSetID, 
                                                    cDepCode, cDepName, QualityTypeMaintenance_ID, QualityTypeMaintenance_Name, Cause, lessonDate, TotalScore, Maker, 
                                                    AuditingStatus, AuditingStatusName, ID, StudentsConductType, StudentsConductType_Name, QualityTypeMaintenances_IDs, QualityTypeMaintenances_Levels, StudentCode, Grade_ID, Grade_Name, Professional_ID, Professional_Name)
                                    VALUES   ({0}, N'{1}', N'{2}', {3}, N'{4}', {5}, N'{6}', '{7}', '{8}', N'{9}', {10}, N'{11}', N'{12}', '{13}', {14}, N'{15}', {16}, N'{17}', {18}, {19}, '{20}', {21}, '{22}', {23}, {24}, '{25}', {26}, '{27}')",
                                                 Student_isid, StudentID, StudentName, Classes_ID, Classes_Name, MyUser_isid, MyUser_Name, DataSetID, cDepCode, cDepName, QualityTypeMaintenance_ID, QualityTypeMaintenance_Name,
                                                 Cause, lessonDate, TotalScore, Maker, AuditingStatus, AuditingStatusName, ID, StudentsConductType, StudentsConductType_Name, QualityTypeMaintenances_IDs, QualityTypeMaintenances_Levels,
                                                 StudentCode, Grade_ID, Grade_Name, Professional_ID, Professional_Name);
                    L.Add(strsql);
                    if (DoWebService.ExecSqlCommandExt(DoWebService.CurrentUser, L.ToArray(), out Error) == -1)
                    {
                        ShowAlert(string.Format("增加{0}的未归记录失败！: {1}", DR["Name"].ToString(), Error), "提示");
                        return;
                    }

                    string Where = string.Format(" WHERE (lessonDate >= CONVERT(DATETIME, '{0} 00:00:00', 102)) AND " +
                                                                    "(lessonDate <= CONVERT(DATETIME, '{1} 23:59:59', 102))", DateTime.Now.ToString("yyyy-MM-dd"), DateTime.Now.ToString("yyyy-MM-dd"));
                    Where += string.Format(" AND (Student_isid = {0})", CurrnetStudent_isid);
                    Where += string.Format(" AND (StudentsConductType = 2)");
                    // Narrows the reload to the first level's IDs, matching the row just inserted.
                    Where += string.Format(" AND (QualityTypeMaintenances_IDs = {0})", DT_Levels_MorningStudy.Rows[0]["IDs"].ToString());
                    strsql = string.Format(@"SELECT   *
                                    FROM      AttendClassStatus
                                    {0} 
                                    ORDER BY lessonDate", Where);
                    Ds = DoWebService.GetSqlDataSet(DoWebService.CurrentUser, strsql, out Error);
                    if (Error != "没有错误!")
                    {
                        ShowAlert(string.Format("{0}", Error), "提示");
                        return;
                    }
                    DT_AttendClassStatus_MorningStudy = Ds.Tables[0];
                    btnConfirm_MorningStudy.Text = "未早自习/晨练消到";
                    // Cancel mode is enabled for permission values 4 and 6, or CurrentRole 2, with
                    // no time-window check.
                    btnConfirm_MorningStudy.Enabled = Guide.Person_College_Role_Permissions_Dormitory == "4" || Guide.Person_College_Role_Permissions_Dormitory == "6" || Guide.CurrentRole == "2";
                    Toast.MakeText(this, string.Format("增加{0}的未早自习/晨练记录完成！", DR["Name"].ToString()), ToastLength.Long).Show();
                }
                else
                {
                    // One DELETE per loaded row, sent together in one call.
                    L.Clear();
                    for (int i = 0; i < DT_AttendClassStatus_MorningStudy.Rows.Count; i++)
                    {
                        strsql = string.Format(@"DELETE FROM AttendClassStatus
                                    WHERE   (ID = {0})", DT_AttendClassStatus_MorningStudy.Rows[i]["ID"].ToString());
                        L.Add(strsql);
                    }

                    if (DoWebService.ExecSqlCommandExt(DoWebService.CurrentUser, L.ToArray(), out Error) == -1)
                    {
                        ShowAlert(string.Format("删除{0}的未早自习/晨练记录失败！: {1}", DR["Name"].ToString(), Error), "提示");
                        return;
                    }
                    // An empty local table sends the next click back to the insert path; Enabled
                    // is not changed.
                    DT_AttendClassStatus_MorningStudy.Rows.Clear();
                    btnConfirm_MorningStudy.Text = "未早自习/晨练确认";
                    Toast.MakeText(this, string.Format("删除{0}的未早自习/晨练记录完成！", DR["Name"].ToString()), ToastLength.Long).Show();

                }
            }
        }

        /// <summary>
        /// Dials the head teacher after confirmation. The number must be exactly 11 characters; the
        /// dial choice stores a tel: Uri in CurrentCallTel and goes through CheckAppPermissions.
        /// </summary>
        private void HeadTel_Click(object sender, EventArgs e)
        {
            if (DR == null) return;
            // A number of any other length shows an alert naming the head teacher and stops.
            if (DR["MyUser_Tel"].ToString().Length != 11)
            {
                ShowAlert(string.Format("{0}的电话号码无效！", DR["UserName"].ToString()), "提示");
                return;
            }
            var alert = new AlertDialog.Builder(this);
            alert.SetMessage(string.Format("打电话给{0}的班主任:{1}", DR["Name"].ToString(), DR["MyUser_Tel"].ToString()));
            alert.SetNeutralButton("放弃", delegate { return; });
            // Here the dial choice is the negative button, while Tel_Click puts it on the positive
            // button.
            alert.SetNegativeButton("打电话", delegate { CurrentCallTel = Android.Net.Uri.Parse("tel:" + DR["MyUser_Tel"].ToString()); CheckAppPermissions(1); });
            alert.Show();
        }
        /// <summary>
        /// Only request code 1 is handled. Below Android 6.0 (API 23) the call starts at once. From
        /// 6.0 on, a missing CALL_PHONE grant triggers a runtime request and the call is deferred.
        /// </summary>
        void CheckAppPermissions(int requestCode)
        {
            if (requestCode == 1)
            {
                if (Android.OS.Build.VERSION.SdkInt < Android.OS.BuildVersionCodes.M)
                {
                    Intent intent = new Intent(Intent.ActionCall);
                    intent.SetData(CurrentCallTel);
                    StartActivity(intent);
                }
                else//android 6.0后特殊处理
                {
                    if (PackageManager.CheckPermission(Android.Manifest.Permission.CallPhone, PackageName) != Android.Content.PM.Permission.Granted)
                    {
                        //请求获取打电话权限
                        String[] permissionList = new String[] { Android.Manifest.Permission.CallPhone};
                        // Returning leaves the call pending. The result arrives in
                        // OnRequestPermissionsResult under the same code and reads the same
                        // CurrentCallTel.
                        RequestPermissions(permissionList, requestCode);
                        return;
                    }
                    else//已授权直接打电话
                    {
                        Intent intent = new Intent(Intent.ActionCall);
                        intent.SetData(CurrentCallTel);
                        StartActivity(intent);
                    }
                }
            }
        }

        /// <summary>
        /// Resumes the deferred call only when exactly one permission was requested under code 1
        /// and its first result is Granted. A denial shows a toast asking to retry, and the base
        /// call runs for every request code.
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults)
        {
            if (requestCode == 1)
            {
                if (permissions.Length == 1)//请求的单个权限
                {
                    //判断是打电话权限
                    if(grantResults.Length >= 1 && grantResults[0] == Android.Content.PM.Permission.Granted)
                    {
                        //此处使用已获取权限进行打电话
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
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }
        
        /// <summary>
        /// Opens the ToCallInfo activity with a five-element Values extra: "1", the student id, the
        /// name, the number and the status string, in that order.
        /// </summary>
        private void ToCallInfo(string Student_isid, string ToCallName, string CallNumber, string Status)
        {
            Intent intent = new Intent();
            intent.SetClass(this, typeof(ToCallInfo));
            string[] Values = new string[]
            {
                "1", Student_isid, ToCallName, CallNumber, Status
            };
            intent.PutExtra("Values", Values);
            StartActivity(intent);
        }

        /// <summary>
        /// Like HeadTel_Click but for the student's own number, with an extra choice that opens
        /// ToCallInfo instead of dialing.
        /// </summary>
        private void Tel_Click(object sender, EventArgs e)
        {
            if (DR == null) return;
            if (DR["Tel"].ToString().Length != 11)
            {
                ShowAlert(string.Format("{0}的电话号码无效！", DR["Name"].ToString()), "提示");
                return;
            }
            var alert = new AlertDialog.Builder(this);
            alert.SetMessage(string.Format("打电话给{0}:{1}?", DR["Name"].ToString(), DR["Tel"].ToString()));
            alert.SetNeutralButton("放弃", delegate
            {
                return;
            });
            // Passes CurrnetStudent_isid with status "1"; this id equals DR's isid because the
            // person query filtered on it.
            alert.SetNegativeButton("情况记录", delegate { ToCallInfo(CurrnetStudent_isid.ToString(), DR["Name"].ToString(), DR["Tel"].ToString(), 1.ToString()); });
            alert.SetPositiveButton("打电话", delegate { CurrentCallTel = Android.Net.Uri.Parse("tel:" + DR["Tel"].ToString()); CheckAppPermissions(1); });
            alert.Show();
        }
        /// <summary>
        /// Shows a message with the custom dialog layout, keeping only the Yes button, which
        /// dismisses the dialog. It can be called from any handler because Show runs through
        /// RunOnUiThread.
        /// </summary>
        public void ShowAlert(string message, string Title)
        {
            View view = LayoutInflater.Inflate(Resource.Layout.CustomAlertDialog, null);
            //创建一个AlertDialog对话框
            var alertDialog = new AlertDialog.Builder(this).Create();

            //获取控件
            TextView dialogMsgShow = (TextView)(view.FindViewById(Resource.Id.alert_msg));
            TextView dialogTitle = (TextView)(view.FindViewById(Resource.Id.alert_title));
            Button btnYes = (Button)(view.FindViewById(Resource.Id.alert_yes));
            Button btnNo = (Button)(view.FindViewById(Resource.Id.alert_no));
            //填充值
            dialogTitle.Text = Title;
            dialogMsgShow.Text = message;
            //确定按钮事件
            btnYes.Click += delegate
            {
                alertDialog.Dismiss();
            };
            //隐藏取消按钮
            btnNo.Visibility = Android.Views.ViewStates.Gone;
            //把布局设置到AlertDialog中
            alertDialog.SetView(view);
            //显示AlertDialog  Message形式
            RunOnUiThread(() =>
            {
                alertDialog.Show();
                alertDialog.Window.SetBackgroundDrawable(null);//去掉对话框的边框
                alertDialog.Window.SetDimAmount(0.4f);//设置对话框显示时背景变暗
            });

        }
        public void ShowAlert() 
        {
            AlertDialog.Builder alert = new AlertDialog.Builder(this);
            alert.SetTitle("情况说明");
            alert.SetIcon(Resource.Mipmap.Report);
            EditText Input = new EditText(this);
           
            alert.SetView(Input);

            alert.SetPositiveButton("保存", (senderAlert, args) => 
            {
              
                return;
            });

            alert.SetNegativeButton("放弃", (senderAlert, args) => 
            {
                return;
            });

            alert.SetNeutralButton("不保存通话记录", (senderAlert, args) => 
            {
                return;
            });
            //run the alert in UI thread to display in the screen
            RunOnUiThread(() => 
            {
                alert.Show();
            });
        }
        /// <summary>
        /// Statement batch shared by both record handlers. Each handler clears it before filling
        /// it, so nothing carries over between clicks.
        /// </summary>
        List<string> L = new List<string>();
        protected override void OnDestroy()
        {
            base.OnDestroy();
        }
    }
   
}
