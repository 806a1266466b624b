/*
 * Lists class fund entries of one type within a date range and lets users holding role "M14"
 * delete an entry with a long press. The "Values" extra supplies type, class ID, start date and
 * end date. One query joins the summary table, the detail table and the parameter names for that
 * type, and the rows it returns are kept in DT and shown through Adapter_ClassExpenses. Deleting
 * subtracts the price from the class totals and removes the detail row in one batch, then drops
 * the row from DT so list positions keep matching DT rows.
 */
using Android.App;
using Android.Widget;
using Android.OS;
using System.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Views;
using Android.Views.InputMethods;
using Android.Text;
using Android.Support.V4.Widget;
using static Android.Support.V4.Widget.SwipeRefreshLayout;
using Android.Support.V7.Widget;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using Android.Content;

namespace APP_WebServers
{
    [Activity(Label = "班费明细", Theme = "@style/AppTheme.NoActionBar")]
    public class ClassExpenses : Activity
    {
        string[] Values;
        string ClassesID;
        string StartDate, EndDate, Type;
        string strsql;
        System.Data.DataTable DT;
        string Error;
        TextView tvTitle_ClassExpense_T;
        ListView lvList_T;
        /// <summary>
        /// L collects the statements of one delete batch and is cleared before each use.
        /// </summary>
        List<string> L = new List<string>(), Records = new List<string>();
        string[] AttendClassStatusRecordRole;
        Adapter_ClassExpenses adapter;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            Values = Intent.GetStringArrayExtra("Values");

            base.OnCreate(savedInstanceState);
            // Set our view from the "班费明细" layout resource
            SetContentView(Resource.Layout.classexpenses);

            tvTitle_ClassExpense_T = FindViewById<TextView>(Resource.Id.tvLabel);
            lvList_T = FindViewById<ListView>(Resource.Id.lvList_T);

            // Only for LoginType "1" does the role check run to attach the delete handler; other
            // users get a read-only list.
            if (DoWebService.CurrentUser.LoginType == "1")
            {
                string[] ss = DoWebService.CurrentUser.Classes_Role.Split(',');
                if (ss.Length != 0)
                {
                    // The loop stops before the last split element, so for "A,B," it checks A and
                    // B and skips the empty tail.
                    for (int i = 0; i < ss.Length - 1; i++)
                    {
                        AttendClassStatusRecordRole = Guide.DT_Classes_Role.Select(string.Format("Value='{0}'", ss[i]))[0]["Value1"].ToString().Split(',');
                        for (int k = 0; k < AttendClassStatusRecordRole.Length; k++)
                        {
                            if (AttendClassStatusRecordRole[k] == "M14")
                            {
                                // Removing before adding keeps one handler attached even when
                                // several roles grant "M14".
                                lvList_T.ItemLongClick -= LvList_T_LongClick;
                                lvList_T.ItemLongClick += LvList_T_LongClick;
                            }
                        }
                    }
                }

            }

            // Values order is type ("1" income, "0" spending), class ID, start date, end date.
            Type = Values[0];
            ClassesID = Values[1];
            StartDate = Values[2];
            EndDate = Values[3];
            if (Type == "1")
            {
                tvTitle_ClassExpense_T.Text = "班费-收入明细";
                // Covers whole days, from 00:00:00 on the start date through 23:59:59 on the end
                // date.
                string search = string.Format(@" (ClassExpenses.MakeDate >= CONVERT(DATETIME, '{0} 00:00:00', 102)) AND 
                                                    (ClassExpenses.MakeDate <= CONVERT(DATETIME, '{1} 23:59:59', 102))", StartDate, EndDate);
                strsql = string.Format(@"SELECT   Parameters.Name, ClassExpenses.Remarks, ClassExpenses.Price, ClassExpenses.Maker, 
                                                        ClassExpenses.MakeDate, ClassExpenses.IDs
                                        FROM      ClassExpense INNER JOIN
                                                        ClassExpenses ON ClassExpense.Classes_ID = ClassExpenses.Classes_ID INNER JOIN
                                                        Parameters ON ClassExpenses.Project = Parameters.Value
                                        WHERE   (ClassExpense.Classes_ID = '{0}') AND (ClassExpenses.Type = N'1') AND ({1}) AND 
                                                        (Parameters.ID = 86)", ClassesID, search);
            }
            if (Type == "0")
            {
                tvTitle_ClassExpense_T.Text = "班费-支出明细";
                string search = string.Format(@" (ClassExpenses.MakeDate >= CONVERT(DATETIME, '{0} 00:00:00', 102)) AND 
                                                        (ClassExpenses.MakeDate <= CONVERT(DATETIME, '{1} 23:59:59', 102))", StartDate, EndDate);
                strsql = string.Format(@"SELECT   Parameters.Name, ClassExpenses.Remarks, ClassExpenses.Price, ClassExpenses.Maker, 
                                                        ClassExpenses.MakeDate, ClassExpenses.IDs
                                        FROM      ClassExpense INNER JOIN
                                                        ClassExpenses ON ClassExpense.Classes_ID = ClassExpenses.Classes_ID INNER JOIN
                                                        Parameters ON ClassExpenses.Project = Parameters.Value
                                        WHERE   (ClassExpense.Classes_ID = '{0}') AND (ClassExpenses.Type = N'0') AND ({1}) AND 
                                                        (Parameters.ID = 87)", ClassesID, search);
            }

            DataSet DS_ClassExpenses = DoWebService.GetSqlDataSet(DoWebService.CurrentUser, strsql, out Error);
            if (Error != "没有错误!")
            {
                ShowAlert(string.Format("{0}", Error), "提示");
                return;
            }
            DT = DS_ClassExpenses.Tables[0];

            // A null table stops loading and shows whatever is in Error.
            if (DT == null)
            {
                ShowAlert(Error, "提示");
                return;
            }

            // With no matching rows a toast is shown and no adapter is set, so the list stays
            // empty.
            if (DT.Rows.Count == 0)
            {
                Toast.MakeText(this, string.Format("本学期生活委员还没有记载"), ToastLength.Long).Show();
                return;
            }

            adapter = new Adapter_ClassExpenses(this, DT);
            lvList_T.Adapter = adapter;
        }

        /// <summary>
        /// e.Position indexes DT directly, which holds because deleted rows are also removed from
        /// DT.
        /// </summary>
        private void LvList_T_LongClick(object sender, AdapterView.ItemLongClickEventArgs e)
        {
            AlertDialog.Builder alert = new AlertDialog.Builder(this);
            alert.SetTitle("提示");
            alert.SetIcon(Resource.Drawable.Xiaotu);
            alert.SetMessage(string.Format("确定删除{0}:{1} 金额:{2}的记录吗？", Type == "1" ? "收入" : "支出", DT.Rows[e.Position]["Remarks"].ToString(), DT.Rows[e.Position]["Price"].ToString()));
            alert.SetPositiveButton("确定", (senderAlert, args) =>
            {
                L.Clear();
                // Reverses the amount in the matching total: an income row priced 30 gives Income
                // - '30' and Spending - '0.00'.
                strsql = string.Format(@"UPDATE  ClassExpense
                                        SET         Income = Income - '{1}', Spending = Spending - '{2}'
                                        WHERE   (Classes_ID = '{0}')", ClassesID, Type == "1" ? DT.Rows[e.Position]["Price"].ToString() : "0.00", Type == "0" ? DT.Rows[e.Position]["Price"].ToString() : "0.00");
                L.Add(strsql);
                strsql = string.Format(@"DELETE FROM ClassExpenses
                                        WHERE   (IDs = {0})", DT.Rows[e.Position]["IDs"].ToString());
                L.Add(strsql);
                // On failure DT and the list are left unchanged, so they still match the server.
                if (DoWebService.ExecSqlCommandExt(DoWebService.CurrentUser, L.ToArray(), out Error) == -1)
                {
                    ShowAlert(string.Format("删除{0}:{1} 金额:{2}的记录失败", Type == "1" ? "收入" : "支出", DT.Rows[e.Position]["Remarks"].ToString(), DT.Rows[e.Position]["Price"].ToString()), "提示");
                    return;
                }

                // AcceptChanges removes the deleted row from DT, so later positions shift down to
                // match the refreshed list.
                DT.Rows[e.Position].Delete();
                DT.AcceptChanges();
                adapter.NotifyDataSetChanged();
                Toast.MakeText(this, string.Format("删除完成"), ToastLength.Long).Show();
            });
            alert.SetNegativeButton("取消", (senderAlert, args) =>
            {
            });

            RunOnUiThread(() => {
                alert.Show();
            });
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
    }
}
