/*
 * Shows a class's fund summary: income, spending and the remaining balance for a chosen class,
 * year and term, all read from a remote SQL service through DoWebService. OnCreate fills the
 * class, year and term spinners and works out the term's StartDate and EndDate, then shows a first
 * set of totals. btnSearch_Click recomputes the dates and totals from the current selections, and
 * a class selection calls it. The income and spending labels and the record button open other
 * activities, passing the selected class ID and the shared StartDate and EndDate fields.
 */
using Android.App;
using Android.OS;
using System;
using Android.Widget;
using Android.Views;
using System.Data;
using Android.Views.InputMethods;
using Android.Content;
using System.Collections;
using Android.Graphics.Drawables;
using Android.Graphics;

namespace APP_WebServers
{
    [Activity(Label = "班费", Theme = "@style/AppTheme.NoActionBar")]
    public class ClassExpense : Activity
    {
        /// <summary>
        /// Ds and DT are reused for every query result, so each holds only the latest response.
        /// </summary>
        DataSet Ds;
        DataRow DR;
        /// <summary>
        /// The Name and Value columns of DT_Year and DT_SchoolTerm line up row for row with their
        /// spinners' items. SelectedItemPosition is therefore used directly as a row index.
        /// </summary>
        DataTable DT_SchoolTerm, DT_Year, DT_Classes, DT;
        /// <summary>
        /// AL is reused as the item list for all three spinners and is cleared before each refill.
        /// </summary>
        ArrayList AL = new ArrayList();
        string Error, strsql;
        ArrayAdapter AA;
        Spinner spClasses_T, spYear_T, spSchoolTerm_T;
        TextView tvIncome_T, tvSpending_T, tvSurplus_T;
        /// <summary>
        /// StartDate and EndDate are date strings set by OnCreate and btnSearch_Click, and read by
        /// the income and spending handlers. A handler sends whatever values the last recomputation
        /// left.
        /// </summary>
        string StartDate, EndDate;
        /// <summary>
        /// AttendClassStatusRecordRole holds the split permission codes of the role being checked.
        /// Only the permission loop in OnCreate sets it.
        /// </summary>
        string[] AttendClassStatusRecordRole;

        TextView tvLabel;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.ClassExpense);

            tvLabel = FindViewById<TextView>(Resource.Id.tvLabel);
            tvLabel.Text = "班费";

            tvIncome_T = FindViewById<TextView>(Resource.Id.tvIncome_T);
            tvIncome_T.Click += TvIncome_T_Click;

            tvSpending_T = FindViewById<TextView>(Resource.Id.tvSpending_T);
            tvSpending_T.Click += TvSpending_T_Click;

            tvSurplus_T = FindViewById<TextView>(Resource.Id.tvSurplus_T);

            ImageButton ibtnSearch = FindViewById<ImageButton>(Resource.Id.ibtnSearch);
            ibtnSearch.Click += btnSearch_Click;

            Button btnRecord = FindViewById<Button>(Resource.Id.btnRecord);
            btnRecord.Click += btnRecord_Click;
            // The record button starts hidden and is shown only by the permission check further
            // down.
            btnRecord.Visibility = ViewStates.Invisible;

            spClasses_T = FindViewById<Spinner>(Resource.Id.spClasses_T);
            spClasses_T.ItemSelected += SpClasses_T_ItemSelected;

            // The class list depends on LoginType. Types "1" and "3" see only their own
            // Classes_ID, with the spinner locked. Type "2" sees every undeleted class with Status
            // 1 whose MyUser_ID is the user's isid, and may choose among them.
            if (DoWebService.CurrentUser.LoginType == "1" || DoWebService.CurrentUser.LoginType == "3")
            {
                spClasses_T.Enabled = false;
                string strwhere = " WHERE  (Classes.IsDele = 0)";
                strwhere += string.Format(" and Classes.ID = {0}", DoWebService.CurrentUser.Classes_ID);
                strsql = string.Format(@"SELECT   Classes.ID, Classes.Name, Classes.cDepCode, Department.cDepName, Classes.Grade_ID, Classes.Professional_ID, 
                                                        Professional.Name AS ProfessionalName, Classes.MyUser_ID, tb_MyUser.UserName, Classes.IsDele
                                        FROM      tb_MyUser RIGHT OUTER JOIN
                                                        Classes INNER JOIN
                                                        Department ON Classes.cDepCode = Department.cDepCode INNER JOIN
                                                        Professional ON Classes.Professional_ID = Professional.ID ON tb_MyUser.isid = Classes.MyUser_ID
                                                                            {0}
                                                                            ORDER BY Classes.Grade_ID desc, Classes.Name", strwhere);
            }
            if (DoWebService.CurrentUser.LoginType == "2")
            {
                spClasses_T.Enabled = true;
                string strwhere = " WHERE  (Classes.IsDele = 0)  AND (Classes.Status = 1)";
                strwhere += string.Format(" and Classes.MyUser_ID = {0}", DoWebService.CurrentUser.isid);
                strsql = string.Format(@"SELECT   Classes.ID, Classes.Name, Classes.cDepCode, Department.cDepName, Classes.Grade_ID, Classes.Professional_ID, 
                                                        Professional.Name AS ProfessionalName, Classes.MyUser_ID, tb_MyUser.UserName, Classes.IsDele
                                        FROM      tb_MyUser RIGHT OUTER JOIN
                                                        Classes INNER JOIN
                                                        Department ON Classes.cDepCode = Department.cDepCode INNER JOIN
                                                        Professional ON Classes.Professional_ID = Professional.ID ON tb_MyUser.isid = Classes.MyUser_ID
                                                                            {0}
                                                                            ORDER BY Classes.Grade_ID desc,  Classes.Name", strwhere);
            }

            Ds = DoWebService.GetSqlDataSet(DoWebService.CurrentUser, strsql, out Error);
            // Any Error text other than the service's success string is shown in an alert and ends
            // setup early. Spinners not yet filled then keep no adapter.
            if (Error != "没有错误!")
            {
                ShowAlert(String.Format("{0}", Error), "提示");
                return;
            }

            DT_Classes = Ds.Tables[0];
            AL.Clear();
            // Spinner position i shows DT_Classes row i, so later code finds a class ID with
            // DT_Classes.Rows[spClasses_T.SelectedItemPosition].
            for (int i = 0; i < DT_Classes.Rows.Count; i++)
            {
                AL.Add(DT_Classes.Rows[i]["Name"].ToString());
            }
            AA = new ArrayAdapter(this, Resource.Layout.simple_spinner_item, AL);
            AA.SetDropDownViewResource(Resource.Layout.simple_spinner_dropdown_item);
            spClasses_T.Adapter = AA;
            spYear_T = FindViewById<Spinner>(Resource.Id.spYear_T);
            DT_Year = new DataTable();
            DT_Year.Columns.Add("Name");
            DT_Year.Columns.Add("Value");
            int iThisYear = DateTime.Now.Year;

            // Builds four years counting down from the current one. For a current year Y the rows
            // are Y, Y-1, Y-2 and Y-3, with the same number in Name and Value.
            for (int i = iThisYear; i > iThisYear - 4; i--)
            {
                DR = DT_Year.NewRow();
                DR["Name"] = i;
                DR["Value"] = i;
                DT_Year.Rows.Add(DR);
            }

            AL.Clear();
            for (int i = 0; i < DT_Year.Rows.Count; i++)
            {
                AL.Add(DT_Year.Rows[i]["Name"].ToString());
            }
            AA = new ArrayAdapter(this, Resource.Layout.simple_spinner_item, AL);
            AA.SetDropDownViewResource(Resource.Layout.simple_spinner_dropdown_item);
            spYear_T.Adapter = AA;
            DT = DoWebService.GetSystemParameters(DoWebService.CurrentUser, "114", null, out Error);
            if (Error != "没有错误!")
            {
                ShowAlert(String.Format("{0}", Error), "提示");
                return;
            }
            string SchoolYear, Term;
            int WeeklyNo;
            // GetTermAndWeekly reads the parameter table fetched just above and returns the school
            // year, term and week number for today.
            CommonLogic.GetTermAndWeekly(DateTime.Now, DT, out SchoolYear, out Term, out WeeklyNo);
            // Only when WeeklyNo is 1 is the year spinner moved to the row whose Name equals the
            // computed SchoolYear. If no row matches, the selection stays where it was. Otherwise
            // the current year, row 0, is selected.
            if (WeeklyNo == 1)
            {
                for (int i = 0; i < DT_Year.Rows.Count; i++)
                {
                    if (DT_Year.Rows[i]["Name"].ToString() == SchoolYear)
                    {
                        spYear_T.SetSelection(i);
                    }
                }
            }
            else
            {
                spYear_T.SetSelection(0);
            }
            spSchoolTerm_T = FindViewById<Spinner>(Resource.Id.spSchoolTerm_T);
            DT_SchoolTerm = DoWebService.GetSystemParameters(DoWebService.CurrentUser, "46", null, out Error);
            if (Error != "没有错误!")
            {
                ShowAlert(String.Format("{0}", Error), "提示");
                return;
            }
            AL.Clear();
            for (int i = 0; i < DT_SchoolTerm.Rows.Count; i++)
            {
                AL.Add(DT_SchoolTerm.Rows[i]["Name"].ToString());
            }
            AA = new ArrayAdapter(this, Resource.Layout.simple_spinner_item, AL);
            AA.SetDropDownViewResource(Resource.Layout.simple_spinner_dropdown_item);
            spSchoolTerm_T.Adapter = AA;
            // Each term row's Value is read as a month number. Date_1 comes from row 0 and Date_2
            // from row 1. This needs at least two term rows.
            int Date_1 = Convert.ToInt32(DT_SchoolTerm.Rows[0]["Value"].ToString());
            int Date_2 = Convert.ToInt32(DT_SchoolTerm.Rows[1]["Value"].ToString());
            int ThisMonth = DateTime.Now.Month;
            // Row 1 is chosen when the month lies in [Date_2, Date_1). For example, with Date_1 =
            // 9 and Date_2 = 3, months 3 to 8 pick row 1 and the others pick row 0.
            if (Date_2 <= ThisMonth && ThisMonth < Date_1)
            {
                spSchoolTerm_T.SetSelection(1);
            }
            else
            {
                spSchoolTerm_T.SetSelection(0);
            }
            // StartDate is "year/startMonth/01". EndDate adds the term row's Value1 as a number of
            // months and formats the result with the device's short date pattern. For example,
            // year Y, month 9 and Value1 5 give Y/9/01 and the first of February of Y+1.
            SchoolYear = DT_Year.Rows[spYear_T.SelectedItemPosition]["Value"].ToString();
            StartDate = string.Format("{0}/{1}/01", SchoolYear, DT_SchoolTerm.Rows[spSchoolTerm_T.SelectedItemPosition]["Value"].ToString());
            EndDate = Convert.ToDateTime(StartDate).
                      AddMonths(Convert.ToInt32(DT_SchoolTerm.Select(String.Format("Name='{0}'", DT_SchoolTerm.Rows[spSchoolTerm_T.SelectedItemPosition]["Name"].ToString()))[0]["Value1"].ToString())).ToShortDateString();
            //权限
            if (DoWebService.CurrentUser.LoginType == "1")
            {
                // Classes_Role is a comma list of role values. The loop stops before the last
                // element, so a list like "a,b," checks a and b and skips the empty final piece.
                // Each role is looked up by Value in Guide.DT_Classes_Role, and [0] throws if no
                // row matches.
                string[] classrole;
                classrole = DoWebService.CurrentUser.Classes_Role.Split(',');
                if (classrole.Length != 0)
                {
                    for (int i = 0; i < classrole.Length - 1; i++)
                    {
                        AttendClassStatusRecordRole = Guide.DT_Classes_Role.Select(String.Format("Value='{0}'", classrole[i]))[0]["Value1"].ToString().Split(',');
                        for (int j = 0; j < AttendClassStatusRecordRole.Length; j++)
                        {
                            // The record button becomes visible if any checked role's Value1 list
                            // contains the code "M14". It is never hidden again here.
                            if (AttendClassStatusRecordRole[j] == "M14")
                            {
                                //2.基本权限
                                btnRecord.Visibility = ViewStates.Visible;
                            }
                        }
                    }
                }
            }
            // With no classes there is nothing to total, and the labels keep their layout text.
            if (DT_Classes.Rows.Count == 0)
            {
                return;
            }
            // The first totals come straight from the ClassExpense row of the selected class:
            // Income, Spending and their difference. With no row, all three labels show 0.00.
            // btnSearch_Click computes the same labels differently whenever the class spinner
            // reports a selection.
            strsql = String.Format(@"SELECT   Income, Spending 
                                    FROM      ClassExpense
                                    WHERE   (Classes_ID = '{0}')", DT_Classes.Rows[spClasses_T.SelectedItemPosition]["ID"].ToString());
            Ds = DoWebService.GetSqlDataSet(DoWebService.CurrentUser, strsql, out Error);
            if (Error != "没有错误!")
            {
                ShowAlert(String.Format("{0}", Error), "提示");
                return;
            }
            DT = Ds.Tables[0];
            if (DT.Rows.Count == 0)
            {
                tvIncome_T.Text = "0.00";
                tvSpending_T.Text = "0.00";
                tvSurplus_T.Text = "0.00";
            }
            else
            {
                tvIncome_T.Text = DT.Rows[0]["Income"].ToString();
                tvSpending_T.Text = DT.Rows[0]["Spending"].ToString();
                tvSurplus_T.Text = (Convert.ToDecimal(DT.Rows[0]["Income"].ToString()) - Convert.ToDecimal(DT.Rows[0]["Spending"].ToString())).ToString();
            }
        }

        /// <summary>
        /// 错误提示
        /// </summary>
        /// <param name="message"></param>
        /// <param name="Title"></param>
        public void ShowAlert(string message, string Title)
        {
            // Builds the dialog from the myalert layout, with the title and message set, the
            // cancel button removed, and OK only dismissing it.
            View alertView = LayoutInflater.Inflate(Resource.Layout.myalert, null);
            Android.App.AlertDialog alertDialog = new Android.App.AlertDialog.Builder(this).Create();
            TextView tvTitle = (TextView)alertView.FindViewById(Resource.Id.alert_title);
            TextView tvMessage = (TextView)alertView.FindViewById(Resource.Id.alert_message);
            Button btnOk = (Button)alertView.FindViewById(Resource.Id.alert_yes);
            Button btnCancel = (Button)alertView.FindViewById(Resource.Id.alert_no);
            tvTitle.Text = Title;
            tvMessage.Text = message;
            btnOk.Click += (a, b) =>
            {
                alertDialog.Dismiss();
            };
            btnCancel.Visibility = ViewStates.Gone;
            alertDialog.SetView(alertView);

            // Showing is posted to the UI thread so it can be called from any thread. The window
            // background is cleared and the dim set after Show, so only the inflated layout's own
            // look appears over a 0.4 dim.
            RunOnUiThread(() =>
            {
                alertDialog.Show();
                alertDialog.Window.SetBackgroundDrawable(null);
                alertDialog.Window.SetDimAmount(0.4f);
            });
        }

        /// <summary>
        /// 班级
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SpClasses_T_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            // A selection can be reported before OnCreate has given the term spinner its adapter.
            // Running the search then would read spinners that are not ready, so the event is
            // ignored.
            if (spSchoolTerm_T == null || spSchoolTerm_T.Adapter == null)
            {
                return;
            }
            btnSearch_Click(null, null);
        }

        /// <summary>
        /// 支出
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TvSpending_T_Click(object sender, EventArgs e)
        {
            // Opens ClassExpenses with five strings. The first, "0", is the same Type value that
            // btnSearch_Click sums as spending. Then come the class ID, the current StartDate and
            // EndDate, and "0".
            Intent Intent = new Intent();
            Intent.SetClass(this, typeof(ClassExpenses));
            string[] Values = { "0", DT_Classes.Rows[spClasses_T.SelectedItemPosition]["ID"].ToString(), StartDate, EndDate, "0" };
            Intent.PutExtra("Values", Values);
            this.StartActivity(Intent);
        }

        /// <summary>
        /// 收入
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TvIncome_T_Click(object sender, EventArgs e)
        {
            // Same launch as the spending handler, but with a first value of "1", the Type that
            // btnSearch_Click sums as income.
            Intent Intent = new Intent();
            Intent.SetClass(this, typeof(ClassExpenses));
            string[] Values = { "1", DT_Classes.Rows[spClasses_T.SelectedItemPosition]["ID"].ToString(), StartDate, EndDate, "0" };
            Intent.PutExtra("Values", Values);
            this.StartActivity(Intent);
        }

        /// <summary>
        /// 记录
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnRecord_Click(object sender, EventArgs e)
        {
            // Opens ClassExpenseRecord with the selected class ID as the only value. This button
            // is reachable only when the M14 check made it visible.
            Intent Intent = new Intent();
            Intent.SetClass(this, typeof(ClassExpenseRecord));
            string[] Values = { DT_Classes.Rows[spClasses_T.SelectedItemPosition]["ID"].ToString() };
            Intent.PutExtra("Values", Values);
            this.StartActivity(Intent);
        }

        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSearch_Click(object sender, EventArgs e)
        {
            // The dates are worked out again from the current year and term selections, exactly as
            // in OnCreate, so the income and spending handlers later send these values.
            string SchoolYear = DT_Year.Rows[spYear_T.SelectedItemPosition]["Value"].ToString();
            StartDate = string.Format("{0}/{1}/01", SchoolYear, DT_SchoolTerm.Rows[spSchoolTerm_T.SelectedItemPosition]["Value"].ToString());
            EndDate = Convert.ToDateTime(StartDate).
                      AddMonths(Convert.ToInt32(DT_SchoolTerm.Select(String.Format("Name='{0}'", DT_SchoolTerm.Rows[spSchoolTerm_T.SelectedItemPosition]["Name"].ToString()))[0]["Value1"].ToString())).ToShortDateString();
            // strwhere_1 covers the whole period, from StartDate at 00:00:00 to EndDate at
            // 23:59:59. strwhere_2 and strwhere_3 are midnight at the start of EndDate and of
            // StartDate.
            string strwhere_1 = String.Format(@" (ClassExpenses.MakeDate >= CONVERT(DATETIME, '{0} 00:00:00', 102)) AND 
                                        (ClassExpenses.MakeDate <= CONVERT(DATETIME, '{1} 23:59:59', 102))", StartDate, EndDate);
            string strwhere_2 = String.Format("CONVERT(DATETIME, '{0} 00:00:00', 102)", EndDate);
            string strwhere_3 = String.Format("CONVERT(DATETIME, '{0} 00:00:00', 102)", StartDate);
            // Returns three single-value rows, each 0.00 when nothing matches. Row 0 is all Type 1
            // amounts before EndDate. Row 1 is all Type 0 amounts before StartDate. Row 2 is Type
            // 0 amounts inside the period. The labels below read them by position.
            strsql = String.Format(@"SELECT   isnull(sum(ClassExpenses.Price),0.00) as ClassExpenses
                                    FROM      ClassExpense INNER JOIN
                                                    ClassExpenses ON ClassExpense.Classes_ID = ClassExpenses.Classes_ID
                                    WHERE   (ClassExpense.Classes_ID = '{0}') AND (ClassExpenses.Type = N'1') AND (ClassExpenses.MakeDate < {1})
                                    union all
                                    SELECT   isnull(sum(ClassExpenses.Price),0.00) as ClassExpenses
                                    FROM      ClassExpense INNER JOIN
                                                    ClassExpenses ON ClassExpense.Classes_ID = ClassExpenses.Classes_ID
                                    WHERE   (ClassExpense.Classes_ID = '{0}') AND (ClassExpenses.Type = N'0') AND (ClassExpenses.MakeDate < {2})
                                    union all
                                    SELECT   isnull(sum(ClassExpenses.Price),0.00)
                                    FROM      ClassExpense INNER JOIN
                                                    ClassExpenses ON ClassExpense.Classes_ID = ClassExpenses.Classes_ID
                                    WHERE   (ClassExpense.Classes_ID = '{0}') AND (ClassExpenses.Type = N'0') AND ({3})",
                                          DT_Classes.Rows[spClasses_T.SelectedItemPosition]["ID"].ToString(), strwhere_2, strwhere_3, strwhere_1);

            Ds = DoWebService.GetSqlDataSet(DoWebService.CurrentUser, strsql, out Error);
            if (Error != "没有错误!")
            {
                ShowAlert(String.Format("{0}", Error), "提示");
                return;
            }
            DT = Ds.Tables[0];
            // Income shows Type 1 amounts up to EndDate less earlier Type 0 amounts, spending
            // shows the period's Type 0 amounts, and surplus is their difference. For example,
            // rows of 500, 120 and 80 show 380, 80 and 300.
            tvIncome_T.Text = (Convert.ToDecimal(DT.Rows[0]["ClassExpenses"].ToString()) - Convert.ToDecimal(DT.Rows[1]["ClassExpenses"].ToString())).ToString();
            tvSpending_T.Text = DT.Rows[2]["ClassExpenses"].ToString();
            tvSurplus_T.Text = (Convert.ToDecimal(tvIncome_T.Text) - Convert.ToDecimal(tvSpending_T.Text)).ToString();

        }
        /// <summary>
        /// Only the base teardown runs. Event handlers and cached tables are not released here.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
        }
    }
}
