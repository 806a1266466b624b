/*
 * Lets a logged-in student fill in and submit material for a report notice. On creation it asks
 * DoWebService for the notices open today for the student's class, lists their titles in a
 * spinner, and each selection reloads that student's earlier submission and shows only the fields
 * and upload button that notice defines. An optional attachment is picked through the system file
 * chooser, resolved to a local path and sent by FTP under a generated name kept in UpLoadFileName.
 * Saving builds SQL text with quotes doubled by SqlText and sends it to the service. It either
 * inserts a new submission plus a class counter update or rewrites the existing one, chosen by the
 * Insert_OR_Update state set on selection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Net;

using Android.App;
using Android.Content;
using Android.Database;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace APP_WebServers
{
    [Activity(Label = "材料上报", Theme = "@style/AppTheme.NoActionBar")]
    public class MaterialReport : Activity
    {
        #region 字段
        /// <summary>
        /// Error receives each service call's message and is compared against the success sentinel.
        /// strsql is reused for every statement built here. str holds the WHERE clause assembled in
        /// OnCreate.
        /// </summary>
        string Error, strsql, str;
        /// <summary>
        /// Collects the SQL statements sent together in one ExecSqlCommandExt call; it is cleared
        /// before each save so statements from an earlier attempt are not resent.
        /// </summary>
        List<string> L = new List<string>();
        /// <summary>
        /// DT_Project holds one row per open notice, in the same order as the spinner titles.
        /// DT_Student holds the current student's existing submission for the selected notice, if
        /// any, and is refreshed on every selection.
        /// </summary>
        DataTable DT_Project, DT_Student, DT = new DataTable();
        DataSet Ds;

        /// <summary>
        /// Notice titles in DT_Project row order, so a spinner position can be used directly as a
        /// DT_Project row index.
        /// </summary>
        ArrayList AL = new ArrayList();
        ArrayAdapter AA;

        Spinner spProject_T;
        TextView tvProjectCause_T, tvFree1_T, tvFree2_T, tvFree3_T, tvFree4_T, tvFree5_T, tvFree6_T, tvFree7_T, tvFree8_T, tvFree9_T, tvFree10_T;
        EditText etFree1_T, etFree2_T, etFree3_T, etFree4_T, etFree5_T, etFree6_T, etFree7_T, etFree8_T, etFree9_T, etFree10_T;

        LinearLayout llProject_T, llFree1_T, llFree2_T, llFree3_T, llFree4_T, llFree5_T, llFree6_T, llFree7_T, llFree8_T, llFree9_T, llFree10_T, llOP_T;

        /// <summary>
        /// Generated name of a freshly uploaded attachment, or the stored name loaded from an
        /// existing submission; null when nothing is attached.
        /// </summary>
        string UpLoadFileName;
        Button btUpLoadFile_T, btSave_T;

        /// <summary>
        /// Save mode: null until a notice is selected (saving then does nothing), "Insert" when the
        /// student has no submission, "Update" when one exists, and "Exit" once a save has
        /// succeeded.
        /// </summary>
        string Insert_OR_Update;
        TextView tvLabel;
        #endregion
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Create your application here
            SetContentView(Resource.Layout.AC_ClassStudentListReport);
            // The layout is shared, so the header text is set here in code.
            tvLabel = FindViewById<TextView>(Resource.Id.tvLabel);
            tvLabel.Text = "材料上报";

            llProject_T = FindViewById<LinearLayout>(Resource.Id.llProject_T);
            llFree1_T = FindViewById<LinearLayout>(Resource.Id.llFree1_T);
            llFree2_T = FindViewById<LinearLayout>(Resource.Id.llFree2_T);
            llFree3_T = FindViewById<LinearLayout>(Resource.Id.llFree3_T);
            llFree4_T = FindViewById<LinearLayout>(Resource.Id.llFree4_T);
            llFree5_T = FindViewById<LinearLayout>(Resource.Id.llFree5_T);
            llFree6_T = FindViewById<LinearLayout>(Resource.Id.llFree6_T);
            llFree7_T = FindViewById<LinearLayout>(Resource.Id.llFree7_T);
            llFree8_T = FindViewById<LinearLayout>(Resource.Id.llFree8_T);
            llFree9_T = FindViewById<LinearLayout>(Resource.Id.llFree9_T);
            llFree10_T = FindViewById<LinearLayout>(Resource.Id.llFree10_T);
            llOP_T = FindViewById<LinearLayout>(Resource.Id.llOP_T);

            tvProjectCause_T = FindViewById<TextView>(Resource.Id.tvProjectCause_T);
            tvFree1_T = FindViewById<TextView>(Resource.Id.tvFree1_T);
            tvFree2_T = FindViewById<TextView>(Resource.Id.tvFree2_T);
            tvFree3_T = FindViewById<TextView>(Resource.Id.tvFree3_T);
            tvFree4_T = FindViewById<TextView>(Resource.Id.tvFree4_T);
            tvFree5_T = FindViewById<TextView>(Resource.Id.tvFree5_T);
            tvFree6_T = FindViewById<TextView>(Resource.Id.tvFree6_T);
            tvFree7_T = FindViewById<TextView>(Resource.Id.tvFree7_T);
            tvFree8_T = FindViewById<TextView>(Resource.Id.tvFree8_T);
            tvFree9_T = FindViewById<TextView>(Resource.Id.tvFree9_T);
            tvFree10_T = FindViewById<TextView>(Resource.Id.tvFree10_T);

            etFree1_T = FindViewById<EditText>(Resource.Id.etFree1_T);
            etFree2_T = FindViewById<EditText>(Resource.Id.etFree2_T);
            etFree3_T = FindViewById<EditText>(Resource.Id.etFree3_T);
            etFree4_T = FindViewById<EditText>(Resource.Id.etFree4_T);
            etFree5_T = FindViewById<EditText>(Resource.Id.etFree5_T);
            etFree6_T = FindViewById<EditText>(Resource.Id.etFree6_T);
            etFree7_T = FindViewById<EditText>(Resource.Id.etFree7_T);
            etFree8_T = FindViewById<EditText>(Resource.Id.etFree8_T);
            etFree9_T = FindViewById<EditText>(Resource.Id.etFree9_T);
            etFree10_T = FindViewById<EditText>(Resource.Id.etFree10_T);

            // Keeps notices for the user's own class (joined through tb_Person.Classes_ID),
            // flagged for student app reporting, within the user's data set.
            str = string.Format(" WHERE (tb_Person.isid = '{0}') AND (ClassStudentListReport.IsStudents_through_app_to_report = 1)", DoWebService.CurrentUser.isid);
            str += string.Format(" AND (tb_Person.DataSetID = '{0}')", DoWebService.CurrentUser.DataSetID);
            // The same day string fills both placeholders. A notice matches only if it started by
            // today's midnight and ends at or after today's last second, so one ending earlier
            // today is excluded. The day string comes from ToShortDateString, i.e. the device's
            // current culture.
            str += string.Format(" AND  (StartDate <= CONVERT(DATETIME, '{0} 00:00:00', 102)) AND " +
                             "                                        (EndDate >= CONVERT(DATETIME, '{0} 23:59:59', 102))", DateTime.Now.ToShortDateString());

            // Joins each notice to its per-class row and to the person row. The class row's Cause
            // is aliased apart from ClassStudentListReport.*, whose Title, Cause, FreeN_Name and
            // IsUpLoadFile columns are what drive the form.
            strsql = string.Format("SELECT   ClassStudentListReport_Class.IDs, ClassStudentListReport_Class.Grade_ID, " +
                                                 "                 ClassStudentListReport_Class.Grade_Name, ClassStudentListReport_Class.Classes_ID, " +
                                                 "                 ClassStudentListReport_Class.Classes_Name, ClassStudentListReport_Class.Professional_ID, " +
                                                 "                 ClassStudentListReport_Class.Professional_Name, ClassStudentListReport_Class.MyUser_isid, " +
                                                 "                 ClassStudentListReport_Class.MyUser_Name, " +
                                                 "                 ClassStudentListReport_Class.Cause AS ClassStudentListReport_Class_Cause, " +
                                                 "                 ClassStudentListReport_Class.NumberState, ClassStudentListReport_Class.NumberStateName, " +
                                                 "                 ClassStudentListReport_Class.NumberOfPeople, ClassStudentListReport_Class.RealityNumberOfPeople, " +
                                                 "                 ClassStudentListReport_Class.Status, ClassStudentListReport_Class.Status_Name, ClassStudentListReport.*" +
                                 "    FROM      ClassStudentListReport INNER JOIN " +
                                                 "                 ClassStudentListReport_Class ON ClassStudentListReport.ID = ClassStudentListReport_Class.ID INNER JOIN " +
                                                 "                 tb_Person ON ClassStudentListReport_Class.Classes_ID = tb_Person.Classes_ID " +
                                 " {0} " +
                                 "    ORDER BY CraeteDate", str);

            // Any message other than the sentinel ends creation before the spinner and buttons are
            // wired, leaving the screen without working handlers.
            Ds = DoWebService.GetSqlDataSet(DoWebService.CurrentUser, strsql, out Error);
            if (Error != "没有错误!")
            {
                ShowAlert(string.Format("{0}", Error), "提示");
                return;
            }
            DT_Project = Ds.Tables[0];
            // With no open notice, the cause text shows the message and every input section,
            // including the operation row, is hidden.
            if (DT_Project.Rows.Count == 0)
            {
                tvProjectCause_T.Text = "目前学工办没有发布材料上报的通知";
                llProject_T.Visibility = ViewStates.Gone;
                llFree1_T.Visibility = ViewStates.Gone;
                llFree2_T.Visibility = ViewStates.Gone;
                llFree3_T.Visibility = ViewStates.Gone;
                llFree4_T.Visibility = ViewStates.Gone;
                llFree5_T.Visibility = ViewStates.Gone;
                llFree6_T.Visibility = ViewStates.Gone;
                llFree7_T.Visibility = ViewStates.Gone;
                llFree8_T.Visibility = ViewStates.Gone;
                llFree9_T.Visibility = ViewStates.Gone;
                llFree10_T.Visibility = ViewStates.Gone;
                llOP_T.Visibility = ViewStates.Gone;
                return;
            }

            spProject_T = FindViewById<Spinner>(Resource.Id.spProject_T);
            // The handler is attached before the adapter is set. Android reports the initial
            // selection once the spinner is laid out, so the first notice's form is filled without
            // a tap.
            spProject_T.ItemSelected += SpProject_T_ItemSelected;
            AL.Clear();
            for (int i = 0; i < DT_Project.Rows.Count; i++)
            {
                // Only the Title column is shown; every other notice value is read back from
                // DT_Project by position.
                AL.Add(DT_Project.Rows[i]["Title"].ToString());
            }
            // Spinner rows and drop-down rows use the app's own layouts.
            AA = new ArrayAdapter(this, Resource.Layout.SpinnerLayout, AL);
            AA.SetDropDownViewResource(Resource.Layout.SpinnerDropDownLayout);
            spProject_T.Adapter = AA;

            btUpLoadFile_T = FindViewById<Button>(Resource.Id.btUpLoadFile_T);
            btUpLoadFile_T.Click += BtUpLoadFile_T_Click;

            btSave_T = FindViewById<Button>(Resource.Id.btSave_T);
            btSave_T.Click += BtSave_T_Click;
        }

        /// <summary>
        /// Doubles each single quote so a value can sit inside a quoted SQL literal: it's becomes
        /// it''s. Null stays null, which string.Format writes as an empty string, giving N''.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        private void BtSave_T_Click(object sender, EventArgs e)
        {
            // Ignores taps within 500 ms of the last accepted one, so a quick double tap cannot
            // submit twice.
            if (Utils.isFastDoubleClick()) { return; }
            if (Insert_OR_Update == "Insert")
            {
                L.Clear();
                // The spinner position indexes DT_Project because AL was filled in row order.
                int position = spProject_T.SelectedItemPosition;
                // Adds one to the class's count of actual reporters and sets its status to 2 with
                // its status name. This runs on every insert, never on an update, so each student
                // counts once.
                strsql = string.Format("UPDATE  ClassStudentListReport_Class" +
                                "    SET         RealityNumberOfPeople = RealityNumberOfPeople+1, Status = {1}, Status_Name = N'{2}'" +
                                "    WHERE   (IDs = {0})", DT_Project.Rows[position]["IDs"].ToString(), 2, "已完整上报");
                L.Add(strsql);
                
                // Key for the new submission row, taken from the service's seed for
                // ClassStudentListReport_Person.
                string IDss_ = DoWebService.SeedValue(DoWebService.CurrentUser, "ClassStudentListReport_Person", out Error);
                strsql = string.Format("INSERT INTO ClassStudentListReport_Person" +
                                                "                                (IDs, IDss, Student_isid, Free1, Free2, Free3, Free4, Free5, Free6, Free7, Free8, Free9, Free10, UpLoadFileName)" +
                                                "                VALUES   ({0}, {1}, {2}, N'{3}', N'{4}', N'{5}', N'{6}', N'{7}', N'{8}', N'{9}', N'{10}', N'{11}', N'{12}', N'{13}')",
                                                DT_Project.Rows[position]["IDs"].ToString(), IDss_, DoWebService.CurrentUser.isid,
                                                SqlText(etFree1_T.Text.Trim()), SqlText(etFree2_T.Text.Trim()), SqlText(etFree3_T.Text.Trim()), SqlText(etFree4_T.Text.Trim()), SqlText(etFree5_T.Text.Trim()), SqlText(etFree6_T.Text.Trim()),
                                                SqlText(etFree7_T.Text.Trim()), SqlText(etFree8_T.Text.Trim()), SqlText(etFree9_T.Text.Trim()), SqlText(etFree10_T.Text.Trim()), SqlText(UpLoadFileName));
                L.Add(strsql);
                // Both statements go in one call. A result of -1 is treated as failure and the
                // form stays open for another try.
                if (DoWebService.ExecSqlCommandExt(DoWebService.CurrentUser, L.ToArray(), out Error) == -1)
                {
                    ShowAlert(string.Format("材料上报失败，请重试。"), "提示");
                    return;
                }
                // On success the screen reports completion and closes.
                Toast.MakeText(this, string.Format("上报完成！"), ToastLength.Long).Show();

                // Setting "Exit" makes the Update check below false, so one tap never runs both
                // branches.
                Insert_OR_Update = "Exit";
                Finish();
            }
            if (Insert_OR_Update == "Update")
            {
                L.Clear();
                // Rewrites all ten fields and the attachment name on the submission found at
                // selection time, keyed by its IDss; the class counter is left alone.
                strsql = string.Format("UPDATE  ClassStudentListReport_Person" +
                                     "                SET      Free1 = N'{1}', Free2 = N'{2}', Free3 = N'{3}', Free4 = N'{4}', Free5 = N'{5}', Free6 = N'{6}', Free7 = N'{7}', Free8 = N'{8}', Free9 = N'{9}', Free10 = N'{10}', UpLoadFileName = N'{11}'" +
                                     "                WHERE   (IDss = {0})",
                                                DT_Student.Rows[0]["IDss"].ToString(),
                                                SqlText(etFree1_T.Text.Trim()), SqlText(etFree2_T.Text.Trim()), SqlText(etFree3_T.Text.Trim()), SqlText(etFree4_T.Text.Trim()), SqlText(etFree5_T.Text.Trim()), SqlText(etFree6_T.Text.Trim()),
                                                SqlText(etFree7_T.Text.Trim()), SqlText(etFree8_T.Text.Trim()), SqlText(etFree9_T.Text.Trim()), SqlText(etFree10_T.Text.Trim()), SqlText(UpLoadFileName));
                L.Add(strsql);

                if (DoWebService.ExecSqlCommandExt(DoWebService.CurrentUser, L.ToArray(), out Error) == -1)
                {
                    ShowAlert(string.Format("材料上报失败，请重试。"), "提示");
                    return;
                }
                Toast.MakeText(this, string.Format("上报完成！"), ToastLength.Long).Show();

                Insert_OR_Update = "Exit";
                Finish();
            }
        }

        private void BtUpLoadFile_T_Click(object sender, EventArgs e)
        {
            // Opens the system chooser for any openable file type. The pick comes back in
            // OnActivityResult under request code 1.
            Intent i = new Intent(Intent.ActionGetContent);
            i.SetType("*/*");
            i.AddCategory(Intent.CategoryOpenable);
            StartActivityForResult(i, 1);
        }
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            // Cancelled picks are ignored entirely, including the base call.
            if (resultCode == Result.Ok)
            {
                switch (requestCode)
                {
                    case 1:
                        // data.Data is the URI of the chosen document.
                        Android.Net.Uri uri = data.Data;
                        // Resolution yields null for URIs GetActualPathFromFile cannot map, such
                        // as a non-numeric download id or a secondary storage volume.
                        string filePath = GetActualPathFromFile(uri);
                        if (filePath == null)
                        {
                            ShowAlert("无法读取所选文件，请重新选择。", "提示");
                            break;
                        }
                        // FileToString uploads the file and records its remote name.
                        FileToString(filePath);
                        break;
                }
                base.OnActivityResult(requestCode, resultCode, data);
            }
        }
        private void FileToString(string uploadFile)
        {
            FileInfo fi = new FileInfo(uploadFile);
            // 10485760 bytes is 10 × 1024 × 1024. Larger files are rejected before any network
            // work.
            if (fi.Length > 10485760)
            {
                ShowAlert("文件大小需要在10M以内，建议压缩后上传。", "提示");
                return;
            }
            // The remote name is Attachment_ followed by a 17-digit timestamp down to milliseconds
            // and the original extension, e.g. scan.pdf becomes Attachment_ plus 17 digits plus
            // .pdf, so uploads made in different milliseconds get different names.
            string newFileName = "Attachment_" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + Path.GetExtension(fi.Name);

            FtpWebRequest ftpRequest = (FtpWebRequest)WebRequest.Create("ftp://" + CommonParameters.ftpServerIP + "/" + newFileName);
            // FTP credentials are cached in static Guide fields and fetched from the service only
            // while the user name is still null; later uploads reuse them.
            if (Guide.FTP_User == null)
            {
                DoWebService.GetFTP(DoWebService.CurrentUser, "120", out Guide.FTP_User, out Guide.FTP_Pass, out Error);
                if (Error != "没有错误!")
                {
                    ShowAlert(Error, "提示");
                    return;
                }
            }
            ftpRequest.Credentials = new NetworkCredential(Guide.FTP_User, Guide.FTP_Pass);
            // STOR in binary mode with the known length sends the file as raw bytes over a
            // connection that is not kept open afterwards.
            ftpRequest.KeepAlive = false; ftpRequest.Method = "STOR";
            ftpRequest.UseBinary = true;
            ftpRequest.ContentLength = fi.Length;
            int buffLength = 2048;
            byte[] buff = new byte[buffLength];
            int contentLength;
            FileStream fs = fi.OpenRead();
            // Copies in 2048-byte chunks until Read returns 0 at end of file.
            try
            {
                //把上传的文件写入流
                Stream strem = ftpRequest.GetRequestStream();
                //每次读文件流的2KB
                contentLength = fs.Read(buff, 0, buffLength);
                //流内容没有结束
                while (contentLength != 0)
                {
                    //把内容从file stream 写入到upload stream
                    strem.Write(buff, 0, contentLength);
                    contentLength = fs.Read(buff, 0, buffLength);
                }
                //关闭两个流
                strem.Close();
                fs.Close();
            }
            catch (Exception ex)
            {
                // On any failure UpLoadFileName keeps its previous value, so a later save does not
                // record the name of a file that was not stored.
                ShowAlert(ex.Message, "上传出错，请重试。");
                return;
            }
            // The name is only held locally here; it reaches the database when the form is saved.
            UpLoadFileName = newFileName;
            btUpLoadFile_T.Text = "附件已上传";
            Toast.MakeText(this, string.Format("附件已上传"), ToastLength.Long).Show();
        }
        private void SpProject_T_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            // Clears all ten boxes first so values from the previously selected notice do not
            // carry over.
            etFree1_T.Text = ""; etFree2_T.Text = ""; etFree3_T.Text = ""; etFree4_T.Text = ""; etFree5_T.Text = ""; etFree6_T.Text = ""; etFree7_T.Text = ""; etFree8_T.Text = ""; etFree9_T.Text = ""; etFree10_T.Text = "";
            // Looks up this student's submission for the selected notice. Only the first row
            // returned is used.
            strsql = string.Format("SELECT   ClassStudentListReport_Person.*" +
                                     "    FROM      ClassStudentListReport_Person" +
                                     "    WHERE   (Student_isid = {0}) AND (IDs = {1})", DoWebService.CurrentUser.isid, DT_Project.Rows[e.Position]["IDs"].ToString());
            Ds = DoWebService.GetSqlDataSet(DoWebService.CurrentUser, strsql, out Error);
            if (Error != "没有错误!")
            {
                ShowAlert(string.Format("{0}", Error), "提示");
                return;
            }
            DT_Student = Ds.Tables[0];
            // An existing row refills the form and switches saving to Update. Otherwise the
            // attachment name is reset so a new Insert does not reuse another notice's file.
            if (DT_Student.Rows.Count != 0)
            {
                etFree1_T.Text = DT_Student.Rows[0]["Free1"].ToString(); etFree2_T.Text = DT_Student.Rows[0]["Free2"].ToString(); etFree3_T.Text = DT_Student.Rows[0]["Free3"].ToString();
                etFree4_T.Text = DT_Student.Rows[0]["Free4"].ToString(); etFree5_T.Text = DT_Student.Rows[0]["Free5"].ToString(); etFree6_T.Text = DT_Student.Rows[0]["Free6"].ToString();
                etFree7_T.Text = DT_Student.Rows[0]["Free7"].ToString(); etFree8_T.Text = DT_Student.Rows[0]["Free8"].ToString(); etFree9_T.Text = DT_Student.Rows[0]["Free9"].ToString();
                // The stored name is trimmed before the empty check, so a blank stored value
                // counts as no attachment.
                etFree10_T.Text = DT_Student.Rows[0]["Free10"].ToString(); UpLoadFileName = DT_Student.Rows[0]["UpLoadFileName"].ToString().Trim();

                if (string.IsNullOrEmpty(UpLoadFileName))
                {
                    btUpLoadFile_T.Text = "附件上传";
                }
                else
                {
                    btUpLoadFile_T.Text = "附件已上传";
                }
                Insert_OR_Update = "Update";
            }
            else
            {
                UpLoadFileName = null;
                btUpLoadFile_T.Text = "附件上传";
                Insert_OR_Update = "Insert";
            }

            // Each of the ten field rows is shown only when the notice gives a label in its
            // FreeN_Name column. The label gets a colon appended; an empty or null label hides the
            // row.
            if (string.IsNullOrEmpty(DT_Project.Rows[e.Position]["Free1_Name"].ToString()))
            {
                llFree1_T.Visibility = ViewStates.Gone;
            }
            else
            {
                tvFree1_T.Text = DT_Project.Rows[e.Position]["Free1_Name"].ToString() + ":";
                llFree1_T.Visibility = ViewStates.Visible;
            }
            if (string.IsNullOrEmpty(DT_Project.Rows[e.Position]["Free2_Name"].ToString()))
            {
                llFree2_T.Visibility = ViewStates.Gone;
            }
            else
            {
                tvFree2_T.Text = DT_Project.Rows[e.Position]["Free2_Name"].ToString() + ":";
                llFree2_T.Visibility = ViewStates.Visible;
            }
            if (string.IsNullOrEmpty(DT_Project.Rows[e.Position]["Free3_Name"].ToString()))
            {
                llFree3_T.Visibility = ViewStates.Gone;
            }
            else
            {
                tvFree3_T.Text = DT_Project.Rows[e.Position]["Free3_Name"].ToString() + ":";
                llFree3_T.Visibility = ViewStates.Visible;
            }
            if (string.IsNullOrEmpty(DT_Project.Rows[e.Position]["Free4_Name"].ToString()))
            {
                llFree4_T.Visibility = ViewStates.Gone;
            }
            else
            {
                tvFree4_T.Text = DT_Project.Rows[e.Position]["Free4_Name"].ToString() + ":";
                llFree4_T.Visibility = ViewStates.Visible;
            }
            if (string.IsNullOrEmpty(DT_Project.Rows[e.Position]["Free5_Name"].ToString()))
            {
                llFree5_T.Visibility = ViewStates.Gone;
            }
            else
            {
                tvFree5_T.Text = DT_Project.Rows[e.Position]["Free5_Name"].ToString() + ":";
                llFree5_T.Visibility = ViewStates.Visible;
            }
            if (string.IsNullOrEmpty(DT_Project.Rows[e.Position]["Free6_Name"].ToString()))
            {
                llFree6_T.Visibility = ViewStates.Gone;
            }
            else
            {
                tvFree6_T.Text = DT_Project.Rows[e.Position]["Free6_Name"].ToString() + ":";
                llFree6_T.Visibility = ViewStates.Visible;
            }
            if (string.IsNullOrEmpty(DT_Project.Rows[e.Position]["Free7_Name"].ToString()))
            {
                llFree7_T.Visibility = ViewStates.Gone;
            }
            else
            {
                tvFree7_T.Text = DT_Project.Rows[e.Position]["Free7_Name"].ToString() + ":";
                llFree7_T.Visibility = ViewStates.Visible;
            }
            if (string.IsNullOrEmpty(DT_Project.Rows[e.Position]["Free8_Name"].ToString()))
            {
                llFree8_T.Visibility = ViewStates.Gone;
            }
            else
            {
                tvFree8_T.Text = DT_Project.Rows[e.Position]["Free8_Name"].ToString() + ":";
                llFree8_T.Visibility = ViewStates.Visible;
            }
            if (string.IsNullOrEmpty(DT_Project.Rows[e.Position]["Free9_Name"].ToString()))
            {
                llFree9_T.Visibility = ViewStates.Gone;
            }
            else
            {
                tvFree9_T.Text = DT_Project.Rows[e.Position]["Free9_Name"].ToString() + ":";
                llFree9_T.Visibility = ViewStates.Visible;
            }
            if (string.IsNullOrEmpty(DT_Project.Rows[e.Position]["Free10_Name"].ToString()))
            {
                llFree10_T.Visibility = ViewStates.Gone;
            }
            else
            {
                tvFree10_T.Text = DT_Project.Rows[e.Position]["Free10_Name"].ToString() + ":";
                llFree10_T.Visibility = ViewStates.Visible;
            }
            // An IsUpLoadFile of "0" hides the upload button. Any other value shows it and adds a
            // note allowing a single attachment, with several files to be packed into one archive.
            if (DT_Project.Rows[e.Position]["IsUpLoadFile"].ToString() == "0")
            {
                // Two full-width spaces indent the cause text like a paragraph.
                tvProjectCause_T.Text = "　　" + DT_Project.Rows[e.Position]["Cause"].ToString();
                btUpLoadFile_T.Visibility = ViewStates.Gone;
            }
            else
            {
                tvProjectCause_T.Text = "　　" + DT_Project.Rows[e.Position]["Cause"].ToString() + "\n　　注：仅允许上传一个附件，多个文件请打包压缩。";
                btUpLoadFile_T.Visibility = ViewStates.Visible;
            }
        }
        /// <summary>
        /// Shows a message in the single-button prompt layout: the second button is hidden and the
        /// first dismisses the dialog.
        /// </summary>
        public void ShowAlert(string message, string Title)
        {
            View myView = LayoutInflater.Inflate(Resource.Layout.PromptSingleButton, null);
            AlertDialog alertDialog = new AlertDialog.Builder(this).Create();

            TextView tv1 = (TextView)myView.FindViewById(Resource.Id.tip);
            TextView tvTitle = (TextView)myView.FindViewById(Resource.Id.dialogTitle);
            Button btn1 = (Button)myView.FindViewById(Resource.Id.Btn1);
            Button btn2 = (Button)myView.FindViewById(Resource.Id.Btn2);

            tvTitle.Text = Title;
            tv1.Text = message;

            btn1.Click += ((object sender, EventArgs e) =>
            {
                alertDialog.Dismiss();
            });
            btn2.Visibility = ViewStates.Gone;

            alertDialog.SetView(myView);
            // Display is posted to the UI thread. The window background is cleared so the inflated
            // layout supplies its own look, and the screen behind it is dimmed to 40%.
            RunOnUiThread(() =>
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

        /// <summary>
        /// Maps a picked URI to a file-system path, or returns null when no mapping is known.
        /// </summary>
        private string GetActualPathFromFile(Android.Net.Uri uri)
        {
            // Document URIs (API 19 and later) are routed by provider authority; all other URIs
            // are routed by scheme.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.Kitkat &&
                             DocumentsContract.IsDocumentUri(this, uri))
            {
                if (isExternalStorageDocument(uri))
                {
                    string docId = DocumentsContract.GetDocumentId(uri);
                    // External-storage ids have the form volume:relative path. Only the primary
                    // volume is mapped, under the external storage directory; other volumes fall
                    // through to null.
                    string[] split = docId.Split(':');
                    string type = split[0];

                    if ("primary".Equals(type, StringComparison.OrdinalIgnoreCase))
                    {
                        return Android.OS.Environment.ExternalStorageDirectory + "/" + split[1];
                    }
                }
                else if (isDownloadsDocument(uri))
                {
                    string id = DocumentsContract.GetDocumentId(uri);
                    long numericId;
                    // Download document ids must be numeric to be appended to the public downloads
                    // URI; any other id yields null.
                    if (!long.TryParse(id, out numericId))
                    {
                        return null;
                    }
                    Android.Net.Uri contentUri = ContentUris.WithAppendedId(
                             Android.Net.Uri.Parse("content://downloads/public_downloads"), numericId);

                    // The downloads URI is queried without a filter, since the id is already in
                    // the URI.
                    return getDataColumn(this, contentUri, null, null);
                }
                else if (isMediaDocument(uri))
                {
                    string docId = DocumentsContract.GetDocumentId(uri);
                    // Media ids have the form type:row id. The type picks the MediaStore table,
                    // and the row id is bound to the _id selection.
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

                    string selection = "_id=?";
                    string[] selectionArgs = new string[] {
                                         split[1]
                             };

                    return getDataColumn(this, contentUri, selection, selectionArgs);
                }
            }
            else
            {

                // For non-document URIs, content URIs are queried and file URIs already carry
                // their path.
                if ("content".Equals(uri.Scheme, StringComparison.OrdinalIgnoreCase))
                {

                    // For the photos provider authority, the last path segment is returned as it
                    // is, without a query.
                    if (isGooglePhotosUri(uri))
                    {
                        return uri.LastPathSegment;
                    }

                    return getDataColumn(this, uri, null, null);
                }
                else if ("file".Equals(uri.Scheme, StringComparison.OrdinalIgnoreCase))
                {
                    return uri.Path;
                }
            }
            return null;
        }
        /// <summary>
        /// Queries the _data column of the URI with the given filter and returns its value from the
        /// first row. Returns null when the cursor is null or empty.
        /// </summary>
        public static string getDataColumn(Context context, Android.Net.Uri uri, string selection, string[] selectionArgs)
        {

            ICursor cursor = null;
            string column = "_data";
            string[] projection = {
                                 column
                      };

            try
            {
                cursor = context.ContentResolver.Query(uri, projection,
                                     selection, selectionArgs, null);
                if (cursor != null && cursor.MoveToFirst())
                {
                    int index = cursor.GetColumnIndexOrThrow(column);
                    return cursor.GetString(index);
                }
            }
            finally
            {
                // The finally block closes the cursor even when the value is returned from inside
                // the try.
                if (cursor != null)
                    cursor.Close();
            }
            return null;
        }
        /// <summary>
        /// Provider authority checks used to route document URIs in GetActualPathFromFile.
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
        /// <summary>
        /// Tap throttle; lastClickTime is static, so every MaterialReport instance shares it.
        /// </summary>
        public class Utils
        {
            private static long lastClickTime;

            public static bool isFastDoubleClick()
            {
                // Milliseconds since the Unix epoch; dividing by 1 changes nothing.
                long time = (((long)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc)).TotalMilliseconds) / 1); //当前时间的总毫秒数
                long timeD = time - lastClickTime;
                // lastClickTime moves only on accepted taps. After an accepted tap at 1000 ms, a
                // tap at 1300 ms (300 < 500) is rejected and 1000 stays; a tap at 1600 ms (600) is
                // accepted.
                if (timeD < 500)
                {
                    return true;
                }
                lastClickTime = time;
                return false;
            }
        }
    }
}
