/*
 * Shows the class timetable image and lets users whose class role includes code "M12" replace it.
 * OnCreate queries the Classes row for the current user's class, loads the image named there from
 * the HTTP server and sets the role-dependent label and buttons. A replacement passes through
 * activity results: a camera or gallery intent returns to OnActivityResult, which starts a crop
 * intent writing to finalFile. The crop result calls PicToString, which resizes and uploads the
 * file over FTP and then calls SavePhoto to store the new name. PicName, originalFile and
 * finalFile carry state between these steps, and GetPath turns gallery URIs into file paths.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Net;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Database;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Net;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Views;
using Android.Widget;
using Uri = Android.Net.Uri;

namespace APP_WebServers
{
    [Activity(Label = "课程表", Theme = "@style/AppTheme.NoActionBar")]
    public class CurriculumTable : Activity, View.IOnClickListener
    {
        #region 变量
        /// <summary>
        /// OnActivityResult tells the crop, camera and gallery results apart only by these request
        /// codes, so the three values must stay distinct.
        /// </summary>
        private const int Display_RequestCode = 0x000a1;
        private const int Camera_RequestCode = 0x000a2;
        private const int PhotoGallery_RequestCode = 0x000a3;
        /// <summary>
        /// Target of the crop intent; after a successful crop this file is resized and uploaded.
        /// </summary>
        private Java.IO.File finalFile;
        /// <summary>
        /// Target the camera writes the raw photo to, and the source CropRawPhoto crops after a
        /// camera result.
        /// </summary>
        private Java.IO.File originalFile;
        private Button btn_take_photo;
        private Button btn_pick_photo;
        private String  Error;
        private string strsql;
        private string PicName;
        private ImageView ivCurriculumTable_T;
        private DataRow DR;
        private LinearLayout LL_T;
        /// <summary>
        /// Batch of SQL statements for ExecSqlCommandExt; SavePhoto clears it before each use so
        /// only one UPDATE is sent.
        /// </summary>
        private List<string> L=new List<string>();
        private TextView tvLabel;
        private DataSet Ds;
        /// <summary>
        /// Role codes from the Value1 column of the matched role row; "M12" among them enables
        /// uploading.
        /// </summary>
        private string[] AttendClassStatusRecordRole;
        #endregion
        #region 界面初始
        /// <summary>
        /// Because the method is async void and awaits the image download, the buttons are looked
        /// up and their listeners attached only after the bitmap has loaded. If the query fails or
        /// finds no row, the method returns before this, so the buttons keep their layout defaults
        /// and have no listeners.
        /// </summary>
        protected override async void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.CurriculumTable);
            LL_T = FindViewById<LinearLayout>(Resource.Id.LL_T);
            ivCurriculumTable_T = FindViewById<ImageView>(Resource.Id.ivCurriculumTable_T);
            tvLabel = FindViewById<TextView>(Resource.Id.tvLabel);
             strsql = string.Format(@"SELECT   CurriculumTable
                                    FROM      Classes
                                    WHERE   (ID = '{0}')", DoWebService.CurrentUser.Classes_ID);
            Ds = DoWebService.GetSqlDataSet(DoWebService.CurrentUser, strsql, out Error);
            // The web service reports success by setting Error to exactly "没有错误!"; any other value
            // is shown and setup stops.
            if (Error != "没有错误!")
            {
                ShowAlert(string.Format("{0}", Error), "提示");
                return;
            }
            if (Ds.Tables[0].Rows.Count == 0)
            {
                return;
            }
            DR = Ds.Tables[0].Rows[0];
            // PicName is formatted into httpServerUri to build the download URL; PicToString later
            // overwrites it with the name of the uploaded file.
            PicName = DR["CurriculumTable"].ToString();
            if (!string.IsNullOrEmpty(PicName))
            {
                Bitmap bitmap = await CEncoder.GetImageBitmapFromUrl(string.Format(CommonParameters.httpServerUri, PicName));
                ivCurriculumTable_T.SetImageBitmap(bitmap);
                //宽度大于高度时横屏显示
                if (bitmap.Width > bitmap.Height)
                {
                    //横屏
                    this.RequestedOrientation = Android.Content.PM.ScreenOrientation.Landscape;
                }
            }
            //创建存储图片文件path
            originalFile = new Java.IO.File(Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryPictures), "zcb_pic_" + Android.OS.SystemClock.CurrentThreadTimeMillis() + ".png");
            // Both files sit in the public Pictures directory and are named from the thread's CPU
            // time in milliseconds. originalFile receives the camera photo and finalFile the
            // cropped result.
            finalFile = new Java.IO.File(Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryPictures), "zcb_pic_" + Android.OS.SystemClock.CurrentThreadTimeMillis() + ".png");
            btn_take_photo = FindViewById<Button>(Resource.Id.btn_take_photo);
            btn_pick_photo = FindViewById<Button>(Resource.Id.btn_pick_photo);
            btn_take_photo.SetOnClickListener(this);
            btn_pick_photo.SetOnClickListener(this);
            // Copies the display width into the window attributes so the activity window fills the
            // screen width.
            IWindowManager windowManager = this.WindowManager;
            WindowManagerLayoutParams attributes = this.Window.Attributes;
            Android.Util.DisplayMetrics metrics = new Android.Util.DisplayMetrics();
            windowManager.DefaultDisplay.GetMetrics(metrics);
            attributes.Width = metrics.WidthPixels;
            this.Window.Attributes = attributes;
            // Only users with LoginType "1" are checked for upload rights; every other user falls
            // through to the read-only label below.
            if (DoWebService.CurrentUser.LoginType == "1")
            {
                // Classes_Role is a comma-separated list of role values, each looked up in
                // Guide.DT_Classes_Role.
                string[] cr_Role = DoWebService.CurrentUser.Classes_Role.Split(',');
                if (cr_Role.Length != 0)
                {
                    // The loop stops one short of the split length, so for "a,b," it visits "a"
                    // and "b" but not the trailing empty entry.
                    for (int j = 0; j < cr_Role.Length - 1; j++)
                    {
                        // Assumes every visited role value has a matching row, since the first
                        // result of Select is indexed directly; Value1 holds that role's
                        // comma-separated codes.
                        AttendClassStatusRecordRole = Guide.DT_Classes_Role.Select(string.Format("Value='{0}'", cr_Role[j]))[0]["Value1"].ToString().Split(',');
                        for (int index = 0; index < AttendClassStatusRecordRole.Length; index++)
                        {
                            //学习委员
                            if (AttendClassStatusRecordRole[index] == "M12")
                            {
                                tvLabel.Text = " 课程表上传 ";//页头
                                btn_take_photo.Visibility = ViewStates.Visible;
                                btn_pick_photo.Visibility = ViewStates.Visible;

                                // Returning here skips the lines below that set the read-only
                                // label and hide both buttons.
                                return;
                            }
                        }
                    }
                }
            }
            // Reached by all users without "M12": the label reads "updated by the study committee
            // member" and both buttons are hidden.
            tvLabel.Text = " 课程表 - 由学习委员更新 ";//页头
            btn_take_photo.Visibility = ViewStates.Invisible;
            btn_pick_photo.Visibility = ViewStates.Invisible;
        }
        #endregion
        #region 提示框
        /// <summary>
        /// Builds a dialog from a custom layout with only the OK button visible. It is shown
        /// through RunOnUiThread, so callers such as the continuations of async methods can use it.
        /// </summary>
        public void ShowAlert(string message, string Title)
        {
            //设置对话框布局
            View view = LayoutInflater.Inflate(Resource.Layout.AlertDialog, null);
            Android.App.AlertDialog alertDialog = new AlertDialog.Builder(this).Create();

            TextView tvMessage = (TextView)view.FindViewById(Resource.Id.tvMessage);
            TextView tvTitle = (TextView)view.FindViewById(Resource.Id.tvTitle);
            Button btOK = (Button)view.FindViewById(Resource.Id.btOK);
            Button btNO = (Button)view.FindViewById(Resource.Id.btNO);
            tvTitle.Text = Title;
            tvMessage.Text = message;
            btOK.Click += (a, b) =>
            {
                alertDialog.Dismiss();
            };
            btNO.Visibility = ViewStates.Gone;
            alertDialog.SetView(view);
            RunOnUiThread(() =>
            {
                alertDialog.Show();
                // Clearing the window background leaves only the layout's own drawing visible,
                // while the 0.4 dim amount darkens the screen behind.
                alertDialog.Window.SetBackgroundDrawable(null);
                alertDialog.Window.SetDimAmount(0.4f);
            });
        }
        #endregion
        protected override void OnDestroy()
        {
            base.OnDestroy();
        }
        #region 上传课程表图片
        /// <summary>
        /// Runs after a successful crop. It resizes the image, checks the size limit, uploads the
        /// file over FTP, reloads it from the HTTP server and then calls SavePhoto. Any early
        /// return leaves the database entry unchanged.
        /// </summary>
        private async void PicToString(string sourceFile)
        {
            FileInfo fi = new FileInfo(sourceFile);
            // The new name is "Curriculum_" plus the local time to the millisecond plus the source
            // extension, so a cropped .png yields a name such as
            // "Curriculum_<yyyyMMddHHmmssfff>.png".
            PicName = "Curriculum_" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + Path.GetExtension(fi.Name);
            // The resized copy is written beside the source file under the new name, and that copy
            // is the one uploaded.
            string targetFile = Path.GetDirectoryName(sourceFile) + "/" + PicName;
            ZipTools.ResizeImage(sourceFile, targetFile, CommonParameters.PhotoMaxWidth, CommonParameters.PhotoMaxHeight);
            fi = new FileInfo(targetFile);
            // The limit applies to the resized file. The message gives it in MB to one decimal, so
            // a PhotoSize of 2097152 is shown as "2.0".
            if (fi.Length > CommonParameters.PhotoSize)
            {
                ShowAlert(string.Format("图片大小需要在{0}M以内！", (CommonParameters.PhotoSize / 1048576.0).ToString("0.0")), "提示");
                return;
            }
            FtpWebRequest ftp = (FtpWebRequest)WebRequest.Create("ftp://" + CommonParameters.ftpServerIP + "/" + PicName);
            // FTP credentials are fetched once and cached in Guide's static fields, so later
            // uploads reuse them without another service call.
            if (Guide.FTP_User == null)
            {
                DoWebService.GetFTP(DoWebService.CurrentUser, "120", out Guide.FTP_User, out Guide.FTP_Pass, out Error);
                if (Error != "没有错误!")
                {
                    ShowAlert(Error, "提示");
                    return;
                }
            }
            //得到用户名和密码
            ftp.Credentials = new NetworkCredential(Guide.FTP_User, Guide.FTP_Pass);
            ftp.KeepAlive = false;
            ftp.Method = WebRequestMethods.Ftp.UploadFile;
            ftp.UseBinary = true;
            // The declared length is that of the resized file, matching the bytes streamed below.
            ftp.ContentLength = fi.Length;
            int buffLength = 2048;
            byte[] buff = new byte[buffLength];
            int contentLen;
            FileStream fs = fi.OpenRead();
            try
            {
                Stream strem = ftp.GetRequestStream();
                // Copies the file in 2048-byte chunks until Read returns 0 at end of file.
                contentLen = fs.Read(buff, 0, buffLength);
                while (contentLen != 0)
                {
                    strem.Write(buff, 0, contentLen);
                    contentLen = fs.Read(buff, 0, buffLength);
                }
                strem.Close();
                fs.Close();
            }
            catch (Exception se)
            {
                ShowAlert(se.Message, "上传出错");
                return;
            }
            //显示已上传图片
            ivCurriculumTable_T.SetImageBitmap(await CEncoder.GetImageBitmapFromUrl(string.Format(CommonParameters.httpServerUri, PicName)));
            SavePhoto();
        }
        #endregion
        #region 保存照片
        /// <summary>
        /// Stores PicName in the CurriculumTable column of the current class's row; a return of -1
        /// from ExecSqlCommandExt is treated as failure.
        /// </summary>
        private void SavePhoto()
        {
            L.Clear();
             strsql = string.Format(@"UPDATE  Classes
                                    SET         CurriculumTable = N'{1}'
                                    WHERE   (ID = {0})",
                                     DoWebService.CurrentUser.Classes_ID, PicName);
            L.Add(strsql);
            if (DoWebService.ExecSqlCommandExt(DoWebService.CurrentUser, L.ToArray(), out Error) == -1)
            {
                // The format string has no placeholder, so only the fixed network message is shown
                // and Error's text is not.
                ShowAlert(string.Format("网络不稳定,请稍后再试。", Error), "提示");
                return;
            }
            Toast.MakeText(this, string.Format("课程表上传成功！"), ToastLength.Long).Show();
        }
        #endregion
        #region 拍照、相册
        /// <summary>
        /// Exceptions thrown while launching the camera or gallery become short toasts showing the
        /// exception's InnerException.
        /// </summary>
        public void OnClick(View v)
        {
            switch (v.Id)
            {
                case (Resource.Id.btn_take_photo):
                    try { CutImageByCamera(); }
                    catch (Exception ex) { Toast.MakeText(this, "App Camera Error:" + ex.InnerException, ToastLength.Short).Show(); }
                    break;
                case (Resource.Id.btn_pick_photo):
                    try { CutImageByImgStore(); }
                    catch (Exception ex) { Toast.MakeText(this, "App Select Photo Gallery Error:" + ex.InnerException, ToastLength.Short).Show(); }
                    break;
                default: break;
            }
        }
        /// <summary>
        /// Results other than Ok are ignored. The crop result is checked first and returns, while
        /// camera and gallery results both lead on to CropRawPhoto.
        /// </summary>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result ResultStatus, Intent data)
        {
            if (ResultStatus == Result.Ok)
            {
                if (requestCode == Display_RequestCode)
                {
                    // The activity's own result is set to the cropped file's URI before the upload
                    // starts.
                    Intent result = new Intent();
                    result.SetData(Uri.FromFile(finalFile));
                    SetResult(Result.Ok, result);
                    // Java.IO.File's string form is its path, which PicToString opens as a
                    // FileInfo.
                    PicToString(finalFile.ToString());
                    return;
                }
                if (requestCode == Camera_RequestCode)
                {
                    CropRawPhoto(Android.Net.Uri.FromFile(originalFile));
                }
                if (requestCode == PhotoGallery_RequestCode)
                {
                    if ((int)Android.OS.Build.VERSION.SdkInt >= 19)
                    {
                        var u = Uri.Parse("file://" + GetPath(this.BaseContext, data.Data));
                        data.SetData(u);
                    }
                    CropRawPhoto(data.Data);
                }
            }
        }
        private void CutImageByCamera()
        {
            CurriculumTable context = this;
            if (context == null)
            {
                return;
            }
            Intent intent = new Intent(MediaStore.ActionImageCapture);
            if ((int)Android.OS.Build.VERSION.SdkInt >= 24)
            {

                var file = new Java.IO.File(originalFile.AbsolutePath);
                var imageUri = FileProvider.GetUriForFile(context, "taldefen.XST.fileProvider", file);
                intent.AddFlags(ActivityFlags.GrantReadUriPermission);
                intent.AddFlags(ActivityFlags.GrantWriteUriPermission);
                intent.PutExtra(MediaStore.ExtraOutput, imageUri);
            }
            else
            {
                intent.PutExtra(MediaStore.ExtraOutput, Uri.FromFile(originalFile));
            }
            intent.PutExtra("android.intent.extra.videoQuality", 1);
            StartActivityForResult(intent, Camera_RequestCode);
        }
        /// <summary>
        /// Opens an image picker. The picked image comes back in data.Data, which OnActivityResult
        /// uses, rather than in originalFile.
        /// </summary>
        private void CutImageByImgStore()
        {
            CurriculumTable context = this;
            if (context == null)
            {
                return;
            }
            Intent intent = new Intent(Intent.ActionGetContent, null);
            intent.SetType("image/*");
            if ((int)Android.OS.Build.VERSION.SdkInt >= 24)
            {
                var file = new Java.IO.File(originalFile.AbsolutePath);
                var imageUri = FileProvider.GetUriForFile(context, "taldefen.XST.fileProvider", file);
                intent.AddFlags(ActivityFlags.GrantReadUriPermission);
                intent.AddFlags(ActivityFlags.GrantWriteUriPermission);
                intent.PutExtra(MediaStore.ExtraOutput, imageUri);
            }
            else
            {
                intent.PutExtra(MediaStore.ExtraOutput, Uri.FromFile(originalFile));
            }
            intent.PutExtra("android.intent.extra.videoQuality", 1);
            StartActivityForResult(intent, PhotoGallery_RequestCode);
        }
        /// <summary>
        /// Needs mounted external storage. Starts a crop intent on the given URI with 500x500
        /// output written to finalFile, and its result arrives under Display_RequestCode.
        /// </summary>
        public void CropRawPhoto(Android.Net.Uri uri)
        {
            if (!HasSdcard)
            {
                Toast.MakeText(this, "无法存储截取后的图片", ToastLength.Short).Show();
                return;
            }
            CurriculumTable context = this;
            if (context == null)
            {
                return;
            }
            Intent intent = new Intent("com.android.camera.action.CROP");
            intent.PutExtra("crop", "true");
            intent.PutExtra("outputX", "500");
            intent.PutExtra("outputY", "500");
            if ((int)Android.OS.Build.VERSION.SdkInt >= 24)
            {
                intent.AddFlags(ActivityFlags.GrantReadUriPermission);
                intent.AddFlags(ActivityFlags.GrantWriteUriPermission);
                // On API 24+ the URI's path is re-wrapped as a FileProvider content URI, so the
                // path must lie in a location the provider is configured to share.
                Java.IO.File file = new Java.IO.File(uri.Path);
                Android.Net.Uri contentUri = FileProvider.GetUriForFile(context, "taldefen.XST.fileProvider", file);
                intent.SetDataAndType(contentUri, "image/*");
                intent.PutExtra(MediaStore.ExtraOutput, Uri.FromFile(finalFile));
            }
            else
            {
                intent.SetDataAndType(uri, "image/*");
                intent.PutExtra(MediaStore.ExtraOutput, Uri.FromFile(finalFile));
            }
            intent.PutExtra("android.intent.extra.videoQuality", 1);
            StartActivityForResult(intent, Display_RequestCode);
        }
        /// <summary>
        /// True only when the external storage state is the string "mounted".
        /// </summary>
        public static bool HasSdcard
        {
            get
            {
                return Android.OS.Environment.ExternalStorageState.Equals("mounted") ? true : false;
            }
        }
        /// <summary>
        /// Turns a content or document URI into a file-system path, returning null for document
        /// types it does not handle or cannot resolve.
        /// </summary>
        public static string GetPath(Context context, Uri uri)
        {
            if ((int)Android.OS.Build.VERSION.SdkInt >= 19 && DocumentsContract.IsDocumentUri(context, uri))
            {
                if (isExternalStorageDocument(uri))
                {
                    string docId = DocumentsContract.GetDocumentId(uri);
                    // A document id such as "primary:DCIM/a.jpg" splits into type "primary" and a
                    // relative path, giving ExternalStorageDirectory + "/DCIM/a.jpg"; other volume
                    // types fall through to null.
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
                    long numericId;
                    // Downloads ids must be numeric to append to the public downloads URI; any
                    // other id yields null.
                    if (!long.TryParse(id, out numericId))
                    {
                        return null;
                    }
                    Uri contentUri = ContentUris.WithAppendedId(
                            Uri.Parse("content://downloads/public_downloads"), numericId);

                    return getDataColumn(context, contentUri, null, null);
                }
                else if (isMediaDocument(uri))
                {
                    string docId = DocumentsContract.GetDocumentId(uri);
                    // An id such as "image:42" selects the Images collection and queries it with
                    // _id = "42". For any other type contentUri stays null.
                    string[] split = docId.Split(':');
                    string type = split[0];
                    Uri contentUri = null;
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
                    string[] selectionArgs = new string[]
                    {
                            split[1]
                    };

                    return getDataColumn(context, contentUri, selection, selectionArgs);
                }
            }
            else
            {
                // For non-document URIs, content URIs are queried for their _data column, except
                // Google Photos URIs, which return their last path segment; file URIs return their
                // path.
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
        /// Reads the _data column from the first row of the query. The finally block closes the
        /// cursor on every exit, including the early return, and null is returned when there is no
        /// cursor or no row.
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
        /// Each of these checks compares the URI's authority with one provider name, so GetPath can
        /// pick how to resolve it.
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
