/*
 * Shows an "about" screen filled from two server parameter groups, "117" for contact and developer
 * details and "92" for the portal link. OnCreate does all the loading and binding in one pass.
 * Each web call reports problems through the shared Error string, and any value other than the
 * success sentinel stops the rest of the setup. The loaded table DT is kept so the barcode
 * long-click and the QQ click can look up their values later. The portal row's fields are stored
 * in fields until TvUri_Click forwards them to Internalbrowser.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Content.PM;
using Android.Provider;
using static Android.Widget.AdapterView;
using static Android.Provider.ContactsContract;
using Android.Net;

namespace APP_WebServers
{
    [Activity(Label = "关于", Theme = "@style/AppTheme.NoActionBar")]
    public class About : Activity
    {
        /// <summary>
        /// Filled as the out parameter of each GetSystemParameters call and compared with the
        /// success sentinel right after.
        /// </summary>
        string Error;

        /// <summary>
        /// Parameter group "117", kept after OnCreate because the click handlers query it again by
        /// Name.
        /// </summary>
        DataTable DT;
        TextView TechnicalSupport, QQ, WeiXin, Tel, Email, tvUri;
        DataRow[] Drs;
        ImageView ivBarcode;
        /// <summary>
        /// Copied from the first portal row of group "92" in OnCreate and only read when the link
        /// is clicked.
        /// </summary>
        string Relation, HTML, IsGoBack;

        /// <summary>
        /// Each early return leaves the rest of the layout with its static content, and no click
        /// handlers are wired past that point.
        /// </summary>
        protected async override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.About);

            DT = DoWebService.GetSystemParameters(DoWebService.CurrentUser, "117", null, out Error);//关于
            if (Error != "没有错误!")
            {
                ShowAlert(string.Format("{0}", Error), "提示");
                return;
            }
            if (DT.Rows.Count == 0)
            {
                return;
            }

            // Appends the installed package's VersionName to the text the layout already holds.
            PackageInfo pinfo = PackageManager.GetPackageInfo(PackageName, PackageInfoFlags.Activities);
            FindViewById<TextView>(Resource.Id.tb_Content1).Text += pinfo.VersionName;

            // Row 0 gives the Name line plus Value to Value5, each on its own line, and empty
            // fields are skipped. For example, Name "A", Value "B", Value1 "" and Value2 "C" give
            // "A\nB\nC".
            TextView tvDevelopmentUnit = FindViewById<TextView>(Resource.Id.tv_Development_unit);
            tvDevelopmentUnit.Text = DT.Rows[0]["Name"].ToString();
            if (!string.IsNullOrEmpty(DT.Rows[0]["Value"].ToString()))
                tvDevelopmentUnit.Text += "\n" + DT.Rows[0]["Value"].ToString();
            if (!string.IsNullOrEmpty(DT.Rows[0]["Value1"].ToString()))
                tvDevelopmentUnit.Text += "\n" + DT.Rows[0]["Value1"].ToString();
            if (!string.IsNullOrEmpty(DT.Rows[0]["Value2"].ToString()))
                tvDevelopmentUnit.Text += "\n" + DT.Rows[0]["Value2"].ToString();
            if (!string.IsNullOrEmpty(DT.Rows[0]["Value3"].ToString()))
                tvDevelopmentUnit.Text += "\n" + DT.Rows[0]["Value3"].ToString();
            if (!string.IsNullOrEmpty(DT.Rows[0]["Value4"].ToString()))
                tvDevelopmentUnit.Text += "\n" + DT.Rows[0]["Value4"].ToString();
            if (!string.IsNullOrEmpty(DT.Rows[0]["Value5"].ToString()))
                tvDevelopmentUnit.Text += "\n" + DT.Rows[0]["Value5"].ToString();

            // Reads row 1 the same way, so this screen expects group "117" to return at least two
            // rows.
            TextView tvDevelopmentUnit1 = FindViewById<TextView>(Resource.Id.tv_Development_unit1);
            tvDevelopmentUnit1.Text = DT.Rows[1]["Name"].ToString();
            if (!string.IsNullOrEmpty(DT.Rows[1]["Value"].ToString()))
                tvDevelopmentUnit1.Text += "\n" + DT.Rows[1]["Value"].ToString();
            if (!string.IsNullOrEmpty(DT.Rows[1]["Value1"].ToString()))
                tvDevelopmentUnit1.Text += "\n" + DT.Rows[1]["Value1"].ToString();
            if (!string.IsNullOrEmpty(DT.Rows[1]["Value2"].ToString()))
                tvDevelopmentUnit1.Text += "\n" + DT.Rows[1]["Value2"].ToString();
            if (!string.IsNullOrEmpty(DT.Rows[1]["Value3"].ToString()))
                tvDevelopmentUnit1.Text += "\n" + DT.Rows[1]["Value3"].ToString();
            if (!string.IsNullOrEmpty(DT.Rows[1]["Value4"].ToString()))
                tvDevelopmentUnit1.Text += "\n" + DT.Rows[1]["Value4"].ToString();
            if (!string.IsNullOrEmpty(DT.Rows[1]["Value5"].ToString()))
                tvDevelopmentUnit1.Text += "\n" + DT.Rows[1]["Value5"].ToString();

            ivBarcode = FindViewById<ImageView>(Resource.Id.ivBarcode);
            try
            {
                // Looks up the row whose Name is the share label, formats its Value into
                // httpServerUri and awaits the bitmap download. Any exception in the lookup or the
                // download is swallowed, which leaves the image empty.
                Bitmap bt = await CEncoder.GetImageBitmapFromUrl(string.Format(CommonParameters.httpServerUri, DT.Select(string.Format("Name='{0}'", "分享应用给好友"))[0]["Value"].ToString()));
                ivBarcode.SetImageBitmap(bt);
                // The long-click handler is only attached once the image has loaded.
                ivBarcode.LongClick += IvBarcode_LongClick;
            }
            catch
            {
                
            }

            QQ = FindViewById<TextView>(Resource.Id.tbQQ);
            // DataTable.Select matches the Name exactly, including the trailing colon, and [0]
            // takes the first match, so each of these labels needs a row in group "117".
            QQ.Text = "QQ客服:" + DT.Select(string.Format("Name='{0}'", "QQ客服:"))[0]["Value"].ToString();
            QQ.Click += QQ_Click;

            TechnicalSupport = FindViewById<TextView>(Resource.Id.tbTechnicalSupport);
            TechnicalSupport.Text = "技术支持:" + DT.Select(string.Format("Name='{0}'", "技术支持:"))[0]["Value"].ToString();

            WeiXin = FindViewById<TextView>(Resource.Id.tbWeiXin);
            WeiXin.Text = "微信:" + DT.Select(string.Format("Name='{0}'", "微信:"))[0]["Value"].ToString();

            Tel = FindViewById<TextView>(Resource.Id.tbTel);
            Tel.Text = "电话:" + DT.Select(string.Format("Name='{0}'", "电话:"))[0]["Value"].ToString();

            Email = FindViewById<TextView>(Resource.Id.tbEmail);
            Email.Text = "邮箱:" + DT.Select(string.Format("Name='{0}'", "邮箱:"))[0]["Value"].ToString();

            tvUri = FindViewById<TextView>(Resource.Id.tvUri);

            // The second query, group "92", reuses the same Error field and the same sentinel
            // check.
            DataTable DT_Site = DoWebService.GetSystemParameters(DoWebService.CurrentUser, "92", null, out Error);//网站管理
            if (Error != "没有错误!")
            {
                ShowAlert(string.Format("{0}", Error), "提示");
                return;
            }
            if (DT_Site.Rows.Count == 0)
                return;
            // Keeps the rows whose Value equals 3, and only the first of them is used below.
            Drs = DT_Site.Select(string.Format("Value='{0}'", 3));//学生通网址设置

            if (Drs.Length == 0)
            {
                Toast.MakeText(this, string.Format("学生通门户网址没有添加，请联系管理员！"), ToastLength.Long).Show();
                return;
            }

            HTML = Drs[0]["Value1"].ToString();
            Relation = Drs[0]["Value2"].ToString();
            IsGoBack = Drs[0]["Value3"].ToString();

            tvUri.Text = HTML;
            // The underline makes the plain TextView look like a link; clicking it opens the page
            // inside the app.
            tvUri.PaintFlags = PaintFlags.UnderlineText;
            tvUri.Click += TvUri_Click;
        }

        /// <summary>
        /// Copies the Value of the row named "App下载地址" to the clipboard as plain text. It then
        /// vibrates for 300 ms at the default amplitude (-1) through the static Guide.vibrator and
        /// confirms with a toast.
        /// </summary>
        private void IvBarcode_LongClick(object sender, View.LongClickEventArgs e)
        {
            ClipboardManager clipboard = (ClipboardManager)GetSystemService(Context.ClipboardService);
            ClipData clip = ClipData.NewPlainText("学生通下载链接", DT.Select(string.Format("Name='{0}'", "App下载地址"))[0]["Value"].ToString());
            clipboard.PrimaryClip = clip;

            Guide.vibrator.Vibrate(VibrationEffect.CreateOneShot(300, -1));

            Toast.MakeText(this, string.Format("已复制，请去粘贴。"), ToastLength.Long).Show();
        }

        /// <summary>
        /// Builds a one-button dialog from the custom AlertDialog layout. The confirm button is
        /// hidden, so only cancel dismisses it. Showing is posted with RunOnUiThread, and after
        /// Show the window background is cleared and the dim is set to 0.4.
        /// </summary>
        public void ShowAlert(string message, string Title)
        {
            View dialogView = LayoutInflater.Inflate(Resource.Layout.AlertDialog, null);
            AlertDialog alertDialog = new AlertDialog.Builder(this).Create();

            TextView tvMessage = (TextView)dialogView.FindViewById(Resource.Id.app_messageTextView);
            TextView tvTitle = (TextView)dialogView.FindViewById(Resource.Id.app_titleTextView);
            Button btnCancel = (Button)dialogView.FindViewById(Resource.Id.app_cancelButton);
            Button btnAffirm = (Button)dialogView.FindViewById(Resource.Id.app_affirmButton);

            tvTitle.Text = Title;
            tvMessage.Text = message;
            btnCancel.Click += (object sender, EventArgs args) =>
            {
                alertDialog.Dismiss();
            };
            btnAffirm.Visibility = ViewStates.Gone;

            alertDialog.SetView(dialogView);
            RunOnUiThread(() =>
            {
                alertDialog.Show();
                alertDialog.Window.SetBackgroundDrawable(null);
                alertDialog.Window.SetDimAmount(0.4f);
            }
            );
        }

        private void TvUri_Click(object sender, EventArgs e)
        {
            // Sends a positional string array under "Values": "3", HTML, Relation, IsGoBack. The
            // receiving activity depends on this order.
            Intent intent = new Intent();
            intent.SetClass(this, typeof(Internalbrowser));
            string[] Values = new string[] { "3", HTML, Relation, IsGoBack, };
            intent.PutExtra("Values", Values);
            StartActivity(intent);
        }

        /// <summary>
        /// If one of the two known packages is installed, it builds a chat URI with the configured
        /// "QQ客服:" value as uin and starts an ACTION_VIEW intent. Otherwise it shows a toast.
        /// </summary>
        private void QQ_Click(object sender, EventArgs e)
        {
            if (isAvilible())
            {
                string url = string.Format("mqqwpa://im/chat?chat_type=wpa&uin={0}", DT.Select(string.Format("Name='{0}'", "QQ客服:"))[0]["Value"].ToString());
                Android.Net.Uri.Parse(url);
                Intent intent1 = new Intent("android.intent.action.VIEW", Android.Net.Uri.Parse(url));
                StartActivity(intent1);
            }
            else
                Toast.MakeText(this, string.Format("您的系统没有安装QQ，无法开启应用。"), ToastLength.Long).Show();
        }

        /// <summary>
        /// Scans every installed package and returns true at the first one whose name matches
        /// either of the two fixed package names. If none match it returns false.
        /// </summary>
        private bool isAvilible()
        {
            IList<PackageInfo> packages = PackageManager.GetInstalledPackages(PackageInfoFlags.Activities);
            foreach (PackageInfo pinfo in packages)
            {
                if ("com.tencent.qqlite" == pinfo.PackageName || "com.tencent.mobileqq" == pinfo.PackageName)
                {
                    return true;
                }
            }
            return false;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }
    }
}
