/*
 * Records one class fund income or spending entry for a class. OnCreate takes the class ID from
 * the "Values" extra and fills the project spinner from the spending parameters, because spending
 * is checked by default. It then loads a contact value into a clickable label. The radio buttons
 * reload the spinner from their own parameter table, and the save handler indexes whichever table
 * matches the checked button by the spinner position, so the spinner and that table must stay in
 * step. Saving checks the amount and the remarks, then sends a summary statement and a detail
 * insert as one batch through ExecSqlCommandExt.
 */
using Android.App;
using Android.Widget;
using Android.OS;
using System.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using Android.Views;
using Android.Views.InputMethods;
using Android.Text;
using Android.Support.V4.Widget;
using static Android.Support.V4.Widget.SwipeRefreshLayout;
using Android.Support.V7.Widget;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using Android.Content;
using Android.Content.PM;
using Android.Net;

namespace APP_WebServers
{
    [Activity(Label = "班费记载", Theme = "@style/AppTheme.NoActionBar")]
    public class ClassExpenseRecord : Activity
    {
        /// <summary>
        /// String array from the launching intent; only index 0, the class ID, is read here.
        /// </summary>
        string[] Values;
        RadioButton rbIncome_T, rbSpending_T;
        Spinner spProject_T;
        EditText etRemarks_T, etPrice_T;
        Button btnSave_T;
        string Error;
        string strsql;
        System.Data.DataTable DT;
        /// <summary>
        /// Stays null until the income radio button is clicked, because only RbIncome_T_Click loads
        /// it; the save handler treats null as no project chosen.
        /// </summary>
        System.Data.DataTable DT_Income;
        System.Data.DataTable DT_Spending;
        ArrayAdapter AA;
        /// <summary>
        /// Backing list shared by every spinner adapter built here; it is cleared and refilled on
        /// each reload.
        /// </summary>
        ArrayList AL = new ArrayList();
        string ClassesID;
        System.Data.DataTable DT_QQ;
        TextView QQ, tvLabel;
        /// <summary>
        /// Statement batch for one save; it is cleared at the start of each save.
        /// </summary>
        List<string> L = new List<string>();

        protected override void OnCreate(Bundle savedInstanceState)
        {
            Values = Intent.GetStringArrayExtra("Values");
            // Read before any query, because every statement built on save filters or inserts by
            // this class ID.
            ClassesID = Values[0];

            base.OnCreate(savedInstanceState);

            // Set our view from the "班费记载" layout resource
            SetContentView(Resource.Layout.classexpenserecord);

            tvLabel = FindViewById<TextView>(Resource.Id.tvLabel);
            tvLabel.Text = "班费记载";

            // Create your application here
            rbIncome_T = FindViewById<RadioButton>(Resource.Id.rbIncome_T);
            rbIncome_T.Click += RbIncome_T_Click;
            rbSpending_T = FindViewById<RadioButton>(Resource.Id.rbSpending_T);
            // Spending starts checked so that it matches the spinner contents loaded below from
            // DT_Spending.
            rbSpending_T.Checked = true;
            rbSpending_T.Click += RbSpending_T_Click;
            spProject_T = FindViewById<Spinner>(Resource.Id.spProject_T);
            etRemarks_T = FindViewById<EditText>(Resource.Id.etRemarks_T);
            etPrice_T = FindViewById<EditText>(Resource.Id.etPrice_T);
            btnSave_T = FindViewById<Button>(Resource.Id.btnSave_T);
            btnSave_T.Click += BtnSave_T_Click;

            // Web service calls report through the shared Error field, and any text other than the
            // fixed success string counts as failure.
            DT_Spending = DoWebService.GetSystemParameters(DoWebService.CurrentUser, "87", null, out Error);
            if (Error != "没有错误!")
            {
                ShowAlert(string.Format("{0}", Error), "提示");
                // An early return here or below skips the rest of setup, leaving the spinner empty
                // and the contact label without a click handler.
                return;
            }
            if (DT_Spending.Rows.Count == 0)
                return;
            AL.Clear();
            for (int i = 0; i < DT_Spending.Rows.Count; i++)
            {
                AL.Add(DT_Spending.Rows[i]["Name"].ToString());
            }
            AA = new ArrayAdapter(this, Resource.Layout.item_spinner, AL);
            AA.SetDropDownViewResource(Resource.Layout.item_spinner_dropdown);
            spProject_T.Adapter = AA;

            DT_QQ = DoWebService.GetSystemParameters(DoWebService.CurrentUser, "117", null, out Error);
            if (Error != "没有错误!")
            {
                ShowAlert(string.Format("{0}", Error), "提示");
                return;
            }

            if (DT_QQ.Rows.Count == 0)
                return;
            QQ = FindViewById<TextView>(Resource.Id.QQ);
            // Takes the first row whose Name equals the label prefix and appends its Value column.
            QQ.Text = "QQ客服:" + DT_QQ.Select(string.Format("Name='{0}'", "QQ客服:"))[0]["Value"].ToString();
            QQ.Click += QQ_Click;
        }

        private void QQ_Click(object sender, EventArgs e)
        {
            // The chat intent is started only when one of the two expected packages is installed;
            // otherwise a toast is shown.
            if (isAvilible())
            {
                string url = string.Format("mqqwpa://im/chat?chat_type=wpa&uin={0}", DT_QQ.Select(string.Format("Name='{0}'", "QQ客服:"))[0]["Value"].ToString());
                Android.Net.Uri uri = Android.Net.Uri.Parse(url);
                Intent intent = new Intent(Intent.ActionView, uri);
                StartActivity(intent);
            }
            else
            {
                Toast.MakeText(this, string.Format("您的系统没有安装QQ，无法开启应用。"), ToastLength.Long).Show();
            }
        }

        /// <summary>
        /// Scans every installed package and returns true on the first exact name match, false if
        /// none matches.
        /// </summary>
        private bool isAvilible()
        {
            var packages = PackageManager.GetInstalledPackages(Android.Content.PM.PackageInfoFlags.Activities);
            for (int i = 0; i < packages.Count; i++)
            {
                PackageInfo packageInfo = packages[i];
                if (packageInfo.PackageName== "com.tencent.qqlite"|| packageInfo.PackageName == "com.tencent.mobileqq")
                {
                    return true;
                }
            }
            return false;
        }

        private void BtnSave_T_Click(object sender, EventArgs e)
        {
            // Ignores a tap that comes within 500 ms of the last accepted tap, so one double tap
            // cannot save twice.
            if (Utils.isFastDoubleClick())
            {
                return;
            }

            if (string.IsNullOrEmpty(etPrice_T.Text.Trim()))
            {
                Guide.vibrator.Vibrate(VibrationEffect.CreateOneShot(300, VibrationEffect.DefaultAmplitude));
                Toast.MakeText(this, string.Format("金额不能为空！"), ToastLength.Long).Show();
                return;
            }

            try
            {
                // Convert.ToDecimal throws on text that is not a number, which lands in the catch
                // below; "12.5" passes, "0" or "-3" is rejected here, and "abc" goes to the catch.
                if (Convert.ToDecimal(etPrice_T.Text) <= 0)
                {
                    Guide.vibrator.Vibrate(VibrationEffect.CreateOneShot(300, VibrationEffect.DefaultAmplitude));
                    Toast.MakeText(this, string.Format("金额小于等于0没有意义！"), ToastLength.Long).Show();
                    return;
                }
            }
            catch
            {
                Guide.vibrator.Vibrate(VibrationEffect.CreateOneShot(300, VibrationEffect.DefaultAmplitude));
                Toast.MakeText(this, string.Format("金额格式不合要求！"), ToastLength.Long).Show();
                return;
            }

            if (string.IsNullOrEmpty(etRemarks_T.Text))
            {
                Toast.MakeText(this, string.Format("在说明里写点什么吧，这是同学们期望的！"), ToastLength.Long).Show();
                return;
            }

            // The project table follows the checked radio button; a null table or an out-of-range
            // position stops the save before any row is indexed.
            System.Data.DataTable DT_Project = rbIncome_T.Checked ? DT_Income : DT_Spending;
            if (DT_Project == null || spProject_T.SelectedItemPosition < 0 || spProject_T.SelectedItemPosition >= DT_Project.Rows.Count)
            {
                Toast.MakeText(this, string.Format("请选择项目！"), ToastLength.Long).Show();
                return;
            }

            L.Clear();
            strsql = string.Format(@"SELECT  *
                                    FROM      ClassExpense
                                    WHERE   (Classes_ID = '{0}')", ClassesID);
            DataSet DS_ClassExpense = DoWebService.GetSqlDataSet(DoWebService.CurrentUser, strsql, out Error);
            if (Error != "没有错误!")
            {
                ShowAlert(string.Format("{0}", Error), "提示");
                return;
            }
            DT = DS_ClassExpense.Tables[0];
            // With no summary row for the class one is inserted with the amount; otherwise the
            // amount is added to the existing totals. An income of 50 gives Income + '50' and
            // Spending + '0.00'.
            if (DT.Rows.Count == 0)
            {
                strsql = string.Format(@"INSERT INTO ClassExpense
                                                        (Classes_ID, Income, Spending)
                                        VALUES   ('{0}', '{1}', '{2}')", ClassesID, rbIncome_T.Checked ? etPrice_T.Text : "0.00", rbSpending_T.Checked ? etPrice_T.Text : "0.00");
                L.Add(strsql);
                strsql = string.Format(@"INSERT INTO ClassExpenses
                                                        (Classes_ID, Type, Project, Remarks, Price, Maker, MakeDate)
                                        VALUES   ('{0}', N'{1}', {2}, N'{3}', {4}, N'{5}', {6})", ClassesID, rbIncome_T.Checked ? "1" : "0", rbIncome_T.Checked ? DT_Income.Rows[spProject_T.SelectedItemPosition]["value"].ToString() : DT_Spending.Rows[spProject_T.SelectedItemPosition]["value"].ToString(), etRemarks_T.Text.Replace("'", "''"), etPrice_T.Text, DoWebService.CurrentUser.AccountName?.Replace("'", "''"), "getdate()");
                L.Add(strsql);
            }
            else
            {
                strsql = string.Format(@"UPDATE  ClassExpense
                                        SET         Income = Income + '{1}', Spending = Spending + '{2}'
                                        WHERE   (Classes_ID = '{0}')", ClassesID, rbIncome_T.Checked ? etPrice_T.Text : "0.00", rbSpending_T.Checked ? etPrice_T.Text : "0.00");
                L.Add(strsql);
                strsql = string.Format(@"INSERT INTO ClassExpenses
                                                        (Classes_ID, Type, Project, Remarks, Price, Maker, MakeDate)
                                        VALUES   ('{0}', N'{1}', {2}, N'{3}', {4}, N'{5}', {6})", ClassesID, rbIncome_T.Checked ? "1" : "0", rbIncome_T.Checked ? DT_Income.Rows[spProject_T.SelectedItemPosition]["value"].ToString() : DT_Spending.Rows[spProject_T.SelectedItemPosition]["value"].ToString(), etRemarks_T.Text.Replace("'", "''"), etPrice_T.Text, DoWebService.CurrentUser.AccountName?.Replace("'", "''"), "getdate()");
                L.Add(strsql);
            }

            // A result of -1 means the batch failed; the inputs are kept so the entry can be sent
            // again.
            if (DoWebService.ExecSqlCommandExt(DoWebService.CurrentUser, L.ToArray(), out Error) == -1)
            {
                ShowAlert(string.Format("班费收支记载失败！:\\n{0}", Error), "提示");
                return;
            }

            // Only amount and remarks are cleared; the chosen type and project stay selected for
            // the next entry.
            etRemarks_T.Text = "";
            etPrice_T.Text = "";

            Toast.MakeText(this, string.Format("班费收支记载完成！"), ToastLength.Long).Show();
        }

        private void RbSpending_T_Click(object sender, EventArgs e)
        {
            // Fetched again on each click, so the spinner always matches the current DT_Spending,
            // which the save handler indexes.
            DT_Spending = DoWebService.GetSystemParameters(DoWebService.CurrentUser, "87", null, out Error);
            if (Error != "没有错误!")
            {
                ShowAlert(string.Format("{0}", Error), "提示");
                return;
            }

            AL.Clear();
            for (int i = 0; i < DT_Spending.Rows.Count; i++)
            {
                AL.Add(DT_Spending.Rows[i]["Name"].ToString());
            }
            AA = new ArrayAdapter(this, Resource.Layout.item_spinner, AL);
            AA.SetDropDownViewResource(Resource.Layout.item_spinner_dropdown);
            spProject_T.Adapter = AA;
        }

        private void RbIncome_T_Click(object sender, EventArgs e)
        {
            // Fills DT_Income, which the save handler needs before an income entry can pass its
            // project check.
            DT_Income = DoWebService.GetSystemParameters(DoWebService.CurrentUser, "86", null, out Error);
            if (Error != "没有错误!")
            {
                ShowAlert(string.Format("{0}", Error), "提示");
                return;
            }

            AL.Clear();
            for (int i = 0; i < DT_Income.Rows.Count; i++)
            {
                AL.Add(DT_Income.Rows[i]["Name"].ToString());
            }
            AA = new ArrayAdapter(this, Resource.Layout.item_spinner, AL);
            AA.SetDropDownViewResource(Resource.Layout.item_spinner_dropdown);
            spProject_T.Adapter = AA;
        }

        /// <summary>
        /// Shows a message in the custom dialog layout with only an OK button, which dismisses it;
        /// display runs on the UI thread with no window background and 0.4 dimming.
        /// </summary>
        public void ShowAlert(string message, string Title)
        {
            View view = LayoutInflater.Inflate(Resource.Layout.dialog, null);
            AlertDialog alertDialog = new AlertDialog.Builder(this).Create();

            // txtMessage
            TextView txtMessage = (TextView)view.FindViewById(Resource.Id.txtMessage);
            // txtTitle
            TextView txtTitle = (TextView)view.FindViewById(Resource.Id.txtTitle);
            // btnOk
            Button btnOk = (Button)view.FindViewById(Resource.Id.btnOk);
            // btnCancel
            Button btnCancel = (Button)view.FindViewById(Resource.Id.btnCancel);

            txtTitle.Text = Title;
            txtMessage.Text = message;

            btnOk.Click += (sender, e) =>
            {
                alertDialog.Dismiss();
            };

            btnCancel.Visibility = ViewStates.Gone;

            alertDialog.SetView(view);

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
        /// lastClickTime is static, so the 500 ms window is shared across every caller of
        /// isFastDoubleClick.
        /// </summary>
        public class Utils
        {
            private static long lastClickTime;

            public static bool isFastDoubleClick()
            {
                // Milliseconds since the Unix epoch. With accepted clicks at 1000 and a tap at
                // 1300, 300 < 500 returns true; lastClickTime stays 1000, so the window counts
                // from the last accepted click.
                long time = (long)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;
                if (time - lastClickTime < 500)
                {
                    return true;
                }
                lastClickTime = time;
                return false;
            }
        }
    }
}
