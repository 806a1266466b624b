/*
 * Loads the signed-in user's profile row through DoWebService, fills the form and its photos, and
 * on Save checks the input and sends one UPDATE statement back. Replacing the head portrait runs
 * as a chain of activity results: the camera or gallery returns an image, CropRawPhoto starts a
 * crop that writes to finalFile, and PicToString resizes that file, uploads it by FTP and shows it
 * again from the HTTP server. The uploaded name is kept only in HeadPortrait_Photo_Name, so it
 * reaches the database only if Save is pressed after the upload has finished. Error and strsql are
 * fields shared by every service call.
 */
using System;
using System.Net;
using System.Collections.Generic;
using System.Data;
using System.IO;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Provider;
using Android.OS;
using Android.Support.V4.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

using static Android.Support.V4.Content.FileProvider;


namespace APP_WebServers
{
	// 个人资料修改
	[Activity(Label = "个人资料修改", Theme = "@style/AppTheme.NoActionBar")]
    public class WorkerMaintenance : Activity, View.IOnClickListener
    {
        /// <summary>
        /// Holds the SQL statements passed to ExecSqlCommandExt. Save_Click clears it first, so
        /// each save sends exactly one UPDATE.
        /// </summary>
        private List<string> L = new List<string>();

        /// <summary>
        /// OnActivityResult uses these codes to tell which started activity returned, so the three
        /// values must stay distinct.
        /// </summary>
        private const int Display_RequestCode = 161;
        private const int Camera_RequestCode = 162;
        private const int PhotoGallery_RequestCode = 163;

        /// <summary>
        /// finalFile receives the cropped image and is the file that gets uploaded; originalFile is
        /// where the camera writes the raw photo.
        /// </summary>
        private Java.IO.File finalFile;
        private Java.IO.File originalFile;

        /// <summary>
        /// Out-parameter for the service calls; any text other than the success message is treated
        /// as failure and shown to the user.
        /// </summary>
        string Error;
        string strsql;
        string Photo_Name;
        /// <summary>
        /// Starts as the stored HeadPortrait_Photo value and is replaced only after a successful
        /// upload; Save_Click writes whatever it holds back to the row.
        /// </summary>
        string HeadPortrait_Photo_Name;
        DataTable DT_Student = null;
        DataSet Ds = null;

        TextView DateOfBirth;
        TextView Nationality;
        TextView ID_Number;
        TextView PoliticalStatus;
        TextView Password;
        TextView RePassword;
        TextView Tel;
        TextView QQ;
        TextView WeiXin;
        TextView Email;
        ImageView Photo;
        ImageView HeadPortrait_Photo;
        TextView ConstructionBank;
        TextView Address;
        TextView SpecialSkill;
        TextView JobTitleName;
        TextView tvcDepName;
        TextView LoginCounter;
        TextView LoginAppCounter;
        TextView tvLabel;

        RadioButton Sex1;
        RadioButton Sex0;
        Button Save;
        Button btn_take_photo;
        Button btn_pick_photo;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            // Orientation is fixed before the layout is set, so the screen is always built in
            // portrait.
            RequestedOrientation = Android.Content.PM.ScreenOrientation.Portrait;

            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.PC_WorkerMaintenance);

            tvLabel = FindViewById<TextView>(Resource.Id.formhead_label);
            tvLabel.Text = "个人资料修改";

            FindViewById<TextView>(Resource.Id.tvlsjg).Text = "姓名:" + DoWebService.CurrentUser.AccountName;
            tvcDepName = FindViewById<TextView>(Resource.Id.tvcDepName);
            DateOfBirth = FindViewById<TextView>(Resource.Id.DateOfBirth);
            Nationality = FindViewById<TextView>(Resource.Id.Nationality);
            ID_Number = FindViewById<TextView>(Resource.Id.ID_Number);
            PoliticalStatus = FindViewById<TextView>(Resource.Id.PoliticalStatus);
            Password = FindViewById<TextView>(Resource.Id.Password);
            RePassword = FindViewById<TextView>(Resource.Id.RePassword);
            Tel = FindViewById<TextView>(Resource.Id.Tel);
            QQ = FindViewById<TextView>(Resource.Id.QQ);
            WeiXin = FindViewById<TextView>(Resource.Id.WeiXin);
            Email = FindViewById<TextView>(Resource.Id.Email);
            Photo = FindViewById<ImageView>(Resource.Id.Photo);
            HeadPortrait_Photo = FindViewById<ImageView>(Resource.Id.HeadPortrait_Photo);
            ConstructionBank = FindViewById<TextView>(Resource.Id.ConstructionBank);
            JobTitleName = FindViewById<TextView>(Resource.Id.JobTitleName);
            LoginCounter = FindViewById<TextView>(Resource.Id.LoginCounter);
            LoginAppCounter = FindViewById<TextView>(Resource.Id.LoginAppCounter);
            Address = FindViewById<TextView>(Resource.Id.Address);
            SpecialSkill = FindViewById<TextView>(Resource.Id.SpecialSkill);

            Sex1 = FindViewById<RadioButton>(Resource.Id.Sex1);
            Sex0 = FindViewById<RadioButton>(Resource.Id.Sex0);
            Save = FindViewById<Button>(Resource.Id.Save);
            // The two photo buttons go through the OnClick interface method instead, but Save gets
            // its own handler.
            Save.Click += Save_Click;

            // 创建供相机拍照后存储图片的文件对象
            // 项目中需要用到FileProvider，并在AndroidManifest.xml文件中进行相关配置
            originalFile = new Java.IO.File(Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryPictures), "garlelix_pic_" + SystemClock.CurrentThreadTimeMillis() + ".png");
            // 创建供系统截图后存储图片的文件对象
            // 项目中需要用到FileProvider，并在AndroidManifest.xml文件中进行相关配置
            finalFile = new Java.IO.File(Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryPictures), "garlelix_pic_" + SystemClock.CurrentThreadTimeMillis() + ".png");

            btn_take_photo = FindViewById<Button>(Resource.Id.btn_take_photo);
            btn_pick_photo = FindViewById<Button>(Resource.Id.btn_pick_photo);

            // Both buttons pass this activity as listener, so their clicks arrive in OnClick and
            // are told apart by view id.
            btn_take_photo.SetOnClickListener(this);
            btn_pick_photo.SetOnClickListener(this);

            // Sets the window width to the display's full pixel width.
            DisplayMetrics displaymetrics = new DisplayMetrics();
            WindowManager.DefaultDisplay.GetMetrics(displaymetrics);
            WindowManagerLayoutParams p = Window.Attributes;
            p.Width = displaymetrics.WidthPixels;
            Window.Attributes = p;//该函数不会引发新的 Configure 通知,使生效  

            // BindStudent is async void, so OnCreate returns while the remote images are still
            // loading, and any exception inside it is not seen here.
            BindStudent();
        }

        //学生信息绑定
        async void BindStudent()
        {
            // Limits the Parameters subquery to the rows matching this ID, so the joined job title
            // names come only from those rows.
            string sqlw1 = " WHERE   (ID = 36)";

            // Both user values pass through SqlText before being placed in the WHERE clause. The
            // LIKE test is a substring match: a DataSets value of "A1,B2" matches a DataSetID of
            // "B2".
            string strApplyDataSets = string.Format(" WHERE (tb_MyUser.isid = '{0}')", SqlText(DoWebService.CurrentUser.isid));
            strApplyDataSets += string.Format(" AND (tb_MyUser.DataSets like '%{0}%')", SqlText(DoWebService.CurrentUser.DataSetID));

            strsql = string.Format(@"SELECT   Department.cDepName, Parameters_JobTitle.Name AS JobTitleName, tb_MyUser.*
                                    FROM      tb_MyUser LEFT OUTER JOIN
                                                    Department ON tb_MyUser.cDepCode = Department.cDepCode LEFT OUTER JOIN
                                                        (SELECT   Value, Name
                                                         FROM      Parameters
                                                         {0}) AS Parameters_JobTitle ON tb_MyUser.JobTitleID = Parameters_JobTitle.Value
                                    {1}", sqlw1, strApplyDataSets);

            // The data set is fetched synchronously. Only the status text in Error tells success
            // from failure.
            Ds = DoWebService.GetSqlDataSet(DoWebService.CurrentUser, strsql, out Error);
            if (Error != "没有错误!")
            {
                ShowAlert(string.Format("{0}", Error), "提示");
                return;
            }

            // 仅仅取查询的第一个表，如果表太多，还需要再独立取回来
            DT_Student = Ds.Tables[0];

            // 赋值
            string Date = DT_Student.Rows[0]["DateOfBirth"].ToString().Trim();
            // Every read below uses Rows[0], so the query is expected to return the user's row. A
            // stored date such as "1977/9/12 0:00:00" becomes "1977-09-12", an unparsable value
            // becomes empty, and an empty value stays empty.
            if (!string.IsNullOrEmpty(Date))
            {
                try
                {
                    Date = Convert.ToDateTime(DT_Student.Rows[0]["DateOfBirth"].ToString().Trim()).ToString("yyyy-MM-dd");
                }
                catch
                {
                    Date = "";
                }
            }
            DateOfBirth.Text = Date;
            tvcDepName.Text = "所属部门:" + DT_Student.Rows[0]["cDepName"].ToString();
            //部门岗位
            JobTitleName.Text = DT_Student.Rows[0]["JobTitleName"].ToString();
            // Job title and the two login counters are shown disabled so they cannot be edited;
            // none of them is part of the UPDATE in Save_Click.
            JobTitleName.Enabled = false;
            //登入次数
            LoginCounter.Text = DT_Student.Rows[0]["LoginCounter"].ToString() + "次";
            LoginCounter.Enabled = false;
            LoginAppCounter.Text = DT_Student.Rows[0]["LoginAppCounter"].ToString() + "次";
            LoginAppCounter.Enabled = false;

            Nationality.Text = DT_Student.Rows[0]["Nationality"].ToString();
            ID_Number.Text = DT_Student.Rows[0]["ID_Number"].ToString();
            PoliticalStatus.Text = DT_Student.Rows[0]["PoliticalStatus"].ToString();
            Tel.Text = DT_Student.Rows[0]["Tel"].ToString();
            QQ.Text = DT_Student.Rows[0]["QQ"].ToString();
            WeiXin.Text = DT_Student.Rows[0]["WeiXin"].ToString();
            Email.Text = DT_Student.Rows[0]["Email"].ToString();
            // The Photo column is preferred and ID_Photo is the fallback. The name is formatted
            // into httpServerUri to build the image URL. Neither column is written on save.
            Photo_Name = DT_Student.Rows[0]["Photo"].ToString();
            if (!string.IsNullOrEmpty(Photo_Name))
            {
                Photo.SetImageBitmap(await CEncoder.GetImageBitmapFromUrl(string.Format(CommonParameters.httpServerUri, Photo_Name)));
            }
            else
            {
                Photo_Name = DT_Student.Rows[0]["ID_Photo"].ToString();
                if (!string.IsNullOrEmpty(Photo_Name))
                {
                    Photo.SetImageBitmap(await CEncoder.GetImageBitmapFromUrl(string.Format(CommonParameters.httpServerUri, Photo_Name)));
                }
            }
            // The head portrait is loaded only when a name is stored, and its name is kept for
            // Save_Click even if the image view stays empty.
            HeadPortrait_Photo_Name = DT_Student.Rows[0]["HeadPortrait_Photo"].ToString();
            if (!string.IsNullOrEmpty(HeadPortrait_Photo_Name))
            {
                HeadPortrait_Photo.SetImageBitmap(await CEncoder.GetImageBitmapFromUrl(string.Format(CommonParameters.httpServerUri, HeadPortrait_Photo_Name)));
            }
            ConstructionBank.Text = DT_Student.Rows[0]["ConstructionBank"].ToString();
            Address.Text = DT_Student.Rows[0]["Address"].ToString();
            SpecialSkill.Text = DT_Student.Rows[0]["SpecialSkill"].ToString();

            // Only the text "1" selects Sex1; any other value, including empty, selects Sex0.
            // Save_Click writes 1 or 0 back from that choice.
            if (DT_Student.Rows[0]["Sex"].ToString() == "1")
            {
                Sex1.Checked = true;
            }
            else
            {
                Sex0.Checked = true;
            }
        }

        /// <summary>
        /// The checks run in order; the first one that fails shows an alert and returns before
        /// anything is sent.
        /// </summary>
        private void Save_Click(object sender, EventArgs e)
        {
            // 检查
            if (Password.Text != RePassword.Text)
            {
                ShowAlert(string.Format("两次输入的密码不一致！"), "提示");
                return;
            }
            // Only the length is checked: a non-empty phone number must be exactly 11 characters,
            // e.g. "12345678901" passes but "1234567890" does not. Empty is allowed.
            if (!string.IsNullOrEmpty(Tel.Text) && Tel.Text.Length != 11)
            {
                ShowAlert(string.Format("电话号码位数不对！！"), "提示");
                return;
            }
            // A non-empty ID number must be exactly 18 characters long; the characters themselves
            // are not checked.
            if (!string.IsNullOrEmpty(ID_Number.Text) && ID_Number.Text.Length != 18)
            {
                ShowAlert(string.Format("身份证位数不对！！"), "提示");
                return;
            }

            // The parse only proves the date is readable. Its formatted result is thrown away, and
            // the raw text is what goes into the UPDATE.
            if (!string.IsNullOrEmpty(DateOfBirth.Text))
            {
                try
                {
                    Convert.ToDateTime(DateOfBirth.Text).ToString("yyyy-MM-dd");
                }
                catch
                {
                    ShowAlert(string.Format("出生日期格式不对！“例:1977-09-12”"), "提示");
                    return;
                }
            }
            L.Clear();
            // Every value passes through SqlText. An empty password becomes '', and NULLIF/ISNULL
            // then keep the stored password; otherwise the text is put through CEncoder.Encode
            // first. Placeholder {0} is the isid used in the WHERE clause.
            strsql = string.Format(@"UPDATE  tb_MyUser
                                    SET         Sex ='{1}', DateOfBirth ='{2}', PoliticalStatus ='{3}', Nationality ='{4}', ID_Number ='{5}', Address ='{6}', Tel ='{7}', QQ ='{8}', WeiXin ='{9}', 
                                                    ConstructionBank ='{10}', Email ='{11}', Password =ISNULL(NULLIF('{12}', ''), Password), HeadPortrait_Photo ='{13}', SpecialSkill ='{14}'
                                    WHERE   (isid = '{0}')",
                                    SqlText(DoWebService.CurrentUser.isid)
                                    , Sex1.Checked == true ? 1 : 0
                                    , SqlText(DateOfBirth.Text)
                                    , SqlText(PoliticalStatus.Text)
                                    , SqlText(Nationality.Text)
                                    , SqlText(ID_Number.Text)
                                    , SqlText(Address.Text)
                                    , SqlText(Tel.Text)
                                    , SqlText(QQ.Text)
                                    , SqlText(WeiXin.Text)
                                    , SqlText(ConstructionBank.Text)
                                    , SqlText(Email.Text)
                                    , SqlText(string.IsNullOrEmpty(Password.Text) ? "" : CEncoder.Encode(Password.Text))
                                    , SqlText(HeadPortrait_Photo_Name)
                                    , SqlText(SpecialSkill.Text)
                                    );
            L.Add(strsql);

            // A return of -1 means failure and keeps the activity open. On success a toast is
            // shown and Finish closes this screen.
            if (DoWebService.ExecSqlCommandExt(DoWebService.CurrentUser, L.ToArray(), out Error) == -1)
            {
                ShowAlert(string.Format("{0}的个人资料保存失败！: {1}", DoWebService.CurrentUser.AccountName, Error), "提示");
                return;
            }
            Toast.MakeText(this, string.Format("{0}的个人资料保存完成！", DoWebService.CurrentUser.AccountName), ToastLength.Long).Show();
            Finish();
        }

        // 转义SQL字符串中的单引号
        private static string SqlText(object value)
        {
            // Doubles each single quote, e.g. O'Neil becomes O''Neil, so the value fits inside a
            // quoted SQL literal. Convert.ToString turns null into an empty string.
            return Convert.ToString(value).Replace("'", "''");
        }

        /// <summary>
        /// Writes a resized copy next to the source, named Worker_ plus a yyyyMMddHHmmssfff
        /// timestamp plus the original extension, then checks the size of that copy. It uploads the
        /// copy under the same name and finally reloads it from the HTTP server. Because it is
        /// async void, the caller does not wait for any of this.
        /// </summary>
        private async void PicToString(string sourceFile)
        {
            FileInfo finfo = new FileInfo(sourceFile);
            string NewPhoto_Name = "Worker_" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + Path.GetExtension(finfo.Name);
            string ObjFileName = Path.GetDirectoryName(sourceFile) + "/" + NewPhoto_Name;

            ZipTools.ResizeImage(sourceFile, ObjFileName, CommonParameters.PhotoMaxWidth, CommonParameters.PhotoMaxHeight);

            finfo = new FileInfo(ObjFileName);
            // 判断图片大小
            if (finfo.Length > CommonParameters.PhotoSize)
            {
                // PhotoSize is in bytes and is shown in MB with one decimal; for example 2097152
                // bytes shows as "2.0".
                ShowAlert(string.Format("图片大小需要在{0}M以内！", ((double)CommonParameters.PhotoSize / 1048576).ToString("0.0")), "提示");
                return;
            }

            FtpWebRequest request = (FtpWebRequest)WebRequest.Create("ftp://" + CommonParameters.ftpServerIP + "/" + NewPhoto_Name);

            // 获取用户名和密码
            if (Guide.FTP_User == null)
            {
                // FTP credentials are requested only while Guide.FTP_User is null. After the first
                // success, later uploads reuse the cached values.
                DoWebService.GetFTP(DoWebService.CurrentUser, "120", out Guide.FTP_User, out Guide.FTP_Pass, out Error);
                if (Error != "没有错误!")
                {
                    ShowAlert(Error, "提示");
                    return;
                }
            }

            request.Credentials = new NetworkCredential(Guide.FTP_User, Guide.FTP_Pass);
            // The upload is a binary upload on a non-persistent connection, and the declared
            // length is the size of the resized file.
            request.KeepAlive = false;
            request.Method = WebRequestMethods.Ftp.UploadFile;
            request.UseBinary = true;
            request.ContentLength = finfo.Length;
            // Copies the file in 2048-byte chunks until Read returns 0, which marks the end of the
            // file.
            int buffLength = 2048;//缓冲区大小
            byte[] buff = new byte[buffLength];
            int contentLen;
            FileStream fs = finfo.OpenRead();
            try
            {
                Stream strm = request.GetRequestStream();

                contentLen = fs.Read(buff, 0, buffLength);
                while (contentLen != 0)
                {
                    strm.Write(buff, 0, contentLen);
                    contentLen = fs.Read(buff, 0, buffLength);
                }
                strm.Close();
                fs.Close();

            }
            catch (Exception ex)
            {
                // On any upload error the method returns before HeadPortrait_Photo_Name changes,
                // so a later Save keeps the previous portrait name.
                ShowAlert(ex.Message, "上传出错");
                return;
            }
            // The name is recorded only after the stream is written, and the portrait is redrawn
            // from the server copy rather than the local file.
            HeadPortrait_Photo_Name = NewPhoto_Name;
            HeadPortrait_Photo.SetImageBitmap(await CEncoder.GetImageBitmapFromUrl(string.Format(CommonParameters.httpServerUri, HeadPortrait_Photo_Name)));
        }

        //弹出框
        public void ShowAlert(string message, string Title)
        {
            // Builds a one-button dialog from SimpleDialog, with tvLine1 as the title and tvLine2
            // as the message. The cancel button is hidden and the OK button only dismisses the
            // dialog.
            View layout = LayoutInflater.Inflate(Resource.Layout.SimpleDialog, null);
            AlertDialog alertDialog = new AlertDialog.Builder(this).Create();

            TextView txt1 = (TextView)layout.FindViewById(Resource.Id.tvLine2);
            TextView txt2 = (TextView)layout.FindViewById(Resource.Id.tvLine1);

            Button btnSENT = (Button)layout.FindViewById(Resource.Id.btnSet);
            Button btnCancel = (Button)layout.FindViewById(Resource.Id.btnCancel);

            txt2.Text = Title;
            txt1.Text = message;

            btnSENT.Click += (a, b) =>
            {
                alertDialog.Dismiss();
            };

            btnCancel.Visibility = ViewStates.Gone;

            alertDialog.SetView(layout);

            // Showing the dialog goes through RunOnUiThread, so ShowAlert can be called from code
            // that is not on the UI thread.
            RunOnUiThread(() =>
            {
                alertDialog.Show();
                // Removes the window background so the inflated layout supplies its own look, and
                // dims the screen behind it to 0.4.
                alertDialog.Window.SetBackgroundDrawable(null);
                alertDialog.Window.SetDimAmount(0.4f);

            });
        }

        #region 更换照片
        // 按钮响应
        public void OnClick(View v)
        {
            // An exception from either launcher is turned into a short toast that shows its
            // InnerException instead of crashing the activity.
            switch (v.Id)
            {
                // 拍照
                case Resource.Id.btn_take_photo:
                    //要想不让出错，要授权给APP,不然 Environment.GetExternalStoragePublicDirectory会有问题
                    //<uses - permission android:name = "android.permission.WRITE_EXTERNAL_STORAGE"/>
                    try
                    {
                        CutImageByCamera();
                    }
                    catch (Exception ex)
                    {
                        Toast toast = Toast.MakeText(this, "App Camera Error:" + ex.InnerException, ToastLength.Short);
                        toast.Show();
                    }
                    break;
                // 图库
                case Resource.Id.btn_pick_photo:
                    try
                    {
                        CutImageByImgStore();
                    }
                    catch (Exception ex)
                    {
                        Toast toast = Toast.MakeText(this, "App Select Photo Gallery Error:" + ex.InnerException, ToastLength.Short);
                        toast.Show();
                    }
                    break;
                default:
                    break;
            }
        }

        // 响应Activity成功并返回到此Activity时相应的动作
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result ResultStatus, Intent data)
        {
            // -1 is the value of Result.Ok; a cancelled or failed result falls through, and no
            // further step of the photo chain runs.
            if ((int)ResultStatus == -1)
            {
                // The crop has finished writing finalFile. This activity's own result is set to
                // that file, and PicToString starts the resize and upload.
                if (requestCode == Display_RequestCode) // 展示图片
                {
                    Intent i = new Intent();
                    i.SetData(Android.Net.Uri.FromFile(finalFile));
                    SetResult(Result.Ok, i);
                    PicToString(finalFile.ToString());
                }
                // The camera saved to originalFile through ExtraOutput, so the crop starts from
                // that file rather than from data.
                if (requestCode == Camera_RequestCode) // 相机
                {

                    // 截取原始图片
                    CropRawPhoto(Android.Net.Uri.FromFile(originalFile));
                }
                if (requestCode == PhotoGallery_RequestCode) // 图库
                {
                    if ((int)Android.OS.Build.VERSION.SdkInt >= 19)
                    {
                        string realPath = GetPath(BaseContext, data.Data);
                        if (!string.IsNullOrEmpty(realPath) && File.Exists(realPath))
                        {
                            Android.Net.Uri contenturi = Android.Net.Uri.Parse("file://" + realPath);

                            // 假如是相册图片，则用到如下处理
                            data.SetData(contenturi);
                        }
                    }
                    // 截取原始图片
                    CropRawPhoto(data.Data);
                }
            }
        }

        // 相机拍原始图片
        private void CutImageByCamera()
        {
            var context = this;
            if (context == null)
            {
                return;
            }
            // 下面这句指定调用相机拍照后的照片存储的路径
            var intent = new Intent(MediaStore.ActionImageCapture);
            // On API 24 and later the camera gets a FileProvider content URI for originalFile with
            // read and write grants. Older versions get a plain file URI.
            if ((int)Android.OS.Build.VERSION.SdkInt >= 24)
            {
                // 打开相机，并将拍取的图片保存到 originalFile 中
                Java.IO.File temp = new Java.IO.File(originalFile.AbsolutePath);
                Android.Net.Uri imageUri = GetUriForFile(context, "taldefen.XST.fileProvider", temp);

                // 加入如下两个Flag以授予FileProvider生成好的临时URI以写入权限
                intent.AddFlags(ActivityFlags.GrantReadUriPermission);
                intent.AddFlags(ActivityFlags.GrantWriteUriPermission);
                intent.PutExtra(MediaStore.ExtraOutput, imageUri);
            }
            else
            {
                intent.PutExtra(MediaStore.ExtraOutput, Android.Net.Uri.FromFile(originalFile));
            }

            // The same extra is added to the camera, gallery and crop intents.
            intent.PutExtra("android.intent.extra.videoQuality", 1);
            StartActivityForResult(intent, Camera_RequestCode);
        }

        // 相册取原始图片
        private void CutImageByImgStore()
        {
            var context = this;
            if (context == null)
            {
                return;
            }
            // 下面这句指定调用相册
            var intent = new Intent("android.intent.action.GET_CONTENT", (Android.Net.Uri)null);
            // 设置文件类型
            intent.SetType("image/*");
            // The gallery picker also gets ExtraOutput for originalFile, but OnActivityResult uses
            // the URI returned in data, not that file.
            if ((int)Android.OS.Build.VERSION.SdkInt >= 24)
            {
                Java.IO.File temp = new Java.IO.File(originalFile.AbsolutePath);
                Android.Net.Uri imageUri = GetUriForFile(context, "taldefen.XST.fileProvider", temp);

                // 加入如下两个Flag以授予FileProvider生成好的临时URI以写入权限
                intent.AddFlags(ActivityFlags.GrantReadUriPermission | ActivityFlags.GrantWriteUriPermission);
                intent.PutExtra(MediaStore.ExtraOutput, imageUri);
            }
            else
            {
                intent.PutExtra(MediaStore.ExtraOutput, Android.Net.Uri.FromFile(originalFile));
            }

            intent.PutExtra("android.intent.extra.videoQuality", 1);
            StartActivityForResult(intent, PhotoGallery_RequestCode);
        }

        // 截取原始图片
        public void CropRawPhoto(Android.Net.Uri uri)
        {

            // Nothing is cropped unless external storage is mounted, because the crop output goes
            // to finalFile in the public Pictures directory.
            if (!HasSdcard)
            {
                Toast.MakeText(this, "无法存储截取后的图片", ToastLength.Short).Show();
                return;
            }
            // 启动图片库进行图片截取处理。
            var context = this;
            if (context == null)
            {
                return;
            }

            // The crop uses a 5:7 aspect ratio, while outputX and outputY are passed as the string
            // "500".
            Intent intent = new Intent("com.android.camera.action.CROP");

            intent.PutExtra("crop", "true"); // 进入剪辑图片功能

            // 裁切宽高比 5:7
            intent.PutExtra("aspectX", 5); // 宽
            intent.PutExtra("aspectY", 7); // 长

            intent.PutExtra("outputX", "500"); // 剪裁图片宽度
            intent.PutExtra("outputY", "500"); // 剪裁图片长度

            if ((int)Android.OS.Build.VERSION.SdkInt >= 24)
            {
                // 加入如下语句以授予临时的URI读写权限
                intent.AddFlags(ActivityFlags.GrantReadUriPermission);
                intent.AddFlags(ActivityFlags.GrantWriteUriPermission);

                // 直接通过 Uri 方式调用裁剪会没有权限（裁剪后输出文件的错误异常）
                // 因此，需要进行Uri转换为临时可用的 temp.Path
                Java.IO.File temp = new Java.IO.File(uri.Path);
                // A content URI is passed on as it is. A file URI is rebuilt from its path and
                // wrapped through the FileProvider so the crop activity is granted access to it.
                Android.Net.Uri imageUri = "content".Equals(uri.Scheme) ? uri : GetUriForFile(context, "taldefen.XST.fileProvider", temp);
                intent.SetDataAndType(imageUri, "image/*");

                // 输出文件（此方法仅复制到临时的URI还是可用的，而之前的方法将文件直接保存到物理URL无法读取）
                intent.PutExtra(MediaStore.ExtraOutput, Android.Net.Uri.FromFile(finalFile));
            }
            else
            {
                // Below API 24 the given URI is handed over directly; in both branches the output
                // goes to finalFile, which the Display_RequestCode result then uploads.
                intent.SetDataAndType(uri, "image/*");
                // 输出文件
                intent.PutExtra(MediaStore.ExtraOutput, Android.Net.Uri.FromFile(finalFile));
            }

            intent.PutExtra("android.intent.extra.videoQuality", 1);
            // 启动展示图片Activity
            StartActivityForResult(intent, Display_RequestCode);
        }

        // 判断SD卡是否可用
        public static bool HasSdcard
        {
            get
            {
                // Only the MediaMounted state counts as available; read-only or removed storage
                // returns false.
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
        #endregion

        #region 转换为真实路径==供重新拍照后选择替换图片所用
        /// <summary>
        /// Resolves a picked URI to a filesystem path, or returns null when it cannot. Document
        /// URIs are handled by provider authority, then content URIs through the _data column, then
        /// file URIs through their path.
        /// </summary>
        public static string GetPath(Context context, Android.Net.Uri uri)
        {
            // 只有设备号大于等于API 19 才执行下面的方法
            if ((int)Android.OS.Build.VERSION.SdkInt >= 19 && DocumentsContract.IsDocumentUri(context, uri))
            {
                if (isExternalStorageDocument(uri))
                {
                    // ExternalStorageProvider
                    string docId = DocumentsContract.GetDocumentId(uri);
                    // A document id such as "primary:DCIM/a.png" becomes the external storage
                    // directory + "/DCIM/a.png". Any volume other than primary falls through to
                    // the final return null.
                    string[] split = docId.Split(':');
                    string type = split[0];

                    if ("primary".Equals(type.ToLower()))
                    {
                        return Android.OS.Environment.ExternalStorageDirectory + "/" + split[1];
                    }
                }
                else if (isDownloadsDocument(uri))
                {
                    // 判断是否是downloads的uri
                    // DownloadsProvider
                    string id = DocumentsContract.GetDocumentId(uri);
                    long numericId;
                    // The downloads id must parse as a long to be appended to the public_downloads
                    // URI; any other id returns null.
                    if (!long.TryParse(id, out numericId))
                    {
                        return null;
                    }
                    Android.Net.Uri contentUri = ContentUris.WithAppendedId(Android.Net.Uri.Parse("content://downloads/public_downloads"), numericId);
                    return getDataColumn(context, contentUri, null, null);
                }
                else if (isMediaDocument(uri))
                {
                    // 判断是否是media的uri
                    // MediaProvider
                    string docId = DocumentsContract.GetDocumentId(uri);
                    string[] split = docId.Split(':');
                    string type = split[0];

                    Android.Net.Uri contentUri = null;
                    // The prefix picks the media collection. Any other prefix leaves contentUri
                    // null for the query.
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

                    // The part after the colon is used as the _id, e.g. "image:42" looks up row 42
                    // in the images collection.
                    string selection = "_id=?";
                    string[] selectionArgs = new string[] { split[1] };

                    return getDataColumn(context, contentUri, selection, selectionArgs);
                }
            }

            // 如果是content类型的Uri
            else if ("content".Equals(uri.Scheme.ToLower()))
            {
                // 判断是否是google相册的图片，属于content类型Uri
                if (isGooglePhotosUri(uri))
                {
                    // For this authority no query is made; the last path segment of the URI is
                    // returned as the path.
                    return uri.LastPathSegment;
                }
                return getDataColumn(context, uri, null, null);
            }

            // 如果是file类型的Uri,直接获取图片对应的路径
            else if ("file".Equals(uri.Scheme.ToLower()))
            {
                return uri.Path;
            }
            return null;
        }

        /// <summary>
        /// Reads the _data column of the first matching row and returns null when there is no row.
        /// The finally block closes the cursor on every path, including the early return.
        /// </summary>
        public static string getDataColumn(Context context, Android.Net.Uri uri, string selection, string[] selectionArgs)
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
                    cursor.Close();
            }
            return null;
        }

        /// <summary>
        /// These four checks compare only the URI authority to a fixed provider name, and GetPath
        /// uses them to choose how to resolve the URI.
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
        #endregion
    }
}
