/*
 * Shows the signed-in user's class roster in a grid, and tapping a row dials that student's phone.
 * OnCreate styles the grid, then loads the class role list and the students of the user's
 * department and class through DoWebService. It fills up to seven Role columns per student from
 * that student's comma-separated role codes and binds the table to the grid. Tapping a row asks
 * for confirmation and stores the tel: URI in CurrentCallTel. It then runs the call-permission
 * check, which either dials at once or leaves dialing to OnRequestPermissionsResult. Web service
 * errors are shown through ShowAlert and stop the loading.
 */
using System;
using System.IO;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using System.Data;
using DSoft.Datatypes.Grid.Data;
using DSoft.UI.Grid;
using DSoft.Datatypes.Grid;
using DSoft.Datatypes.Types;
using DSoft.Datatypes.Enums;
using Android.Net;

namespace APP_WebServers
{
    [Activity(Label = "班级通讯录", Theme = "@style/AppTheme.NoActionBar")]
    public class ClassAddressBook : Activity
    {
        #region 变量
        /// <summary>
        /// Filled by each DoWebService call; success is detected only by comparing it with the
        /// exact text "没有错误!".
        /// </summary>
        string Error;//错误信息
        string strsql;
        string str;
        /// <summary>
        /// Student rows behind the grid. It stays null if OnCreate returns early, and
        /// MDataGrid_OnRowSelect indexes it directly by grid row.
        /// </summary>
        DataTable DT_ClassCommittee;
        /// <summary>
        /// Role lookup rows, matched by their Value column against each student's role codes, with
        /// the display text taken from Name.
        /// </summary>
        DataTable DT_Classes_Role;
        TextView tvLabel;
        /// <summary>
        /// Kept as a field because, when permission must be requested, dialing happens later in
        /// OnRequestPermissionsResult, which reads this value.
        /// </summary>
        Android.Net.Uri CurrentCallTel;
        #endregion

        #region 表格控件
        private DSGridView mDataGrid;
        private DSDataTable aDataSource;
        #endregion

        #region 初始化函数
        /// <summary>
        /// 功能:初始化程序
        /// </summary>
        /// <param name="savedInstanceState">消息捆绑</param>
        /// <date>2017-12-19</date>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.ClassAddressBook);
            tvLabel = FindViewById<TextView>(Resource.Id.tvLabel);
            tvLabel.Text = "班级通讯录";
            // The empty grid source with its columns is built first, so the grid can show headers
            // even if loading stops below.
            aDataSource = DSoft_Class.AddColumn_ClassAddressBook();
            mDataGrid = FindViewById<DSGridView>(Resource.Id.mDataGrid);
            mDataGrid.DataSource = aDataSource;
            mDataGrid.TableName = "AddressBook";
            mDataGrid.OnRowSelect += MDataGrid_OnRowSelect;
            mDataGrid.TextAlignment = Android.Views.TextAlignment.Center;
            mDataGrid.Theme.RowHeight = 33f;
            mDataGrid.Theme.HeaderHeight = 33f;
            DSFont CellTextFont = new DSFont();
            CellTextFont.FontSize = 13f;
            mDataGrid.Theme.CellTextFont = CellTextFont;
            DSFont HeaderTextFont = new DSFont();
            HeaderTextFont.FontSize = 15f;
            mDataGrid.Theme.HeaderTextFont = HeaderTextFont;
            mDataGrid.Theme.CellContentAlignment = DSoft.Datatypes.Enums.TextAlignment.Center;
            mDataGrid.Theme.HeaderTextAlignment = DSoft.Datatypes.Enums.TextAlignment.Center;
            mDataGrid.Theme.HeaderTextForeground = new DSColor("#FFFFFFFF");
            mDataGrid.Theme.HeaderStyle = GridHeaderStyle.Color;
            DSColor HeaderBackground = new DSColor("#ff6ecbdd");
            mDataGrid.Theme.HeaderBackground = HeaderBackground;
            DSColor CellBackgroundHighlight = new DSColor("#FFA2E1EE");
            mDataGrid.Theme.CellBackgroundHighlight = CellBackgroundHighlight;
            DSColor CellTextHighlight = new DSColor("#FF000000");
            mDataGrid.Theme.CellTextHighlight = CellTextHighlight;
            mDataGrid.Theme.CellBorderWidth = 2f;
            mDataGrid.Theme.BorderWidth = 1f;
            DSColor BorderColor = new DSColor("#FF000000");
            mDataGrid.Theme.BorderColor = BorderColor;
            mDataGrid.Theme.CellBorderStyle = BorderStyle.Solid;
            DT_Classes_Role = DoWebService.GetSystemParameters(DoWebService.CurrentUser, "41", null, out Error);
            // Any error text other than the success message aborts loading, leaving the grid
            // empty.
            if (Error != "没有错误!")
            {
                ShowAlert(string.Format("{0}", Error), "提示");
                return;
            }
            // With no roles defined there is nothing to translate role codes into, so the roster
            // is not loaded at all.
            if (DT_Classes_Role.Rows.Count == 0)//未设置角色，
                return;
            // User values pass through SqlText before being placed inside quoted SQL literals.
            string SqlWhere = string.Format(" Where (Parameters.ID = 38) AND (tb_Person.cDepCode = '{0}') ", SqlText(DoWebService.CurrentUser.cDepCode));
            SqlWhere = SqlWhere + string.Format(" AND tb_Person.Classes_ID = '{0}'", SqlText(DoWebService.CurrentUser.Classes_ID));
            // Role1 to Role7 start as empty strings so the loop below has seven writable text
            // columns per row.
            strsql = string.Format(@"SELECT   tb_Person.isid, tb_Person.StudentID, tb_Person.Code, tb_Person.Name, Parameters.Name AS Sex, tb_Person.Tel, 
                                                    tb_Person.Classes_ID, Classes.Name AS Classes_Name, tb_Person.QQ, tb_Person.Photo, tb_Person.ID_Photo, 
                                                    tb_Person.Classes_Role, tb_Person.College_Role, '' AS Role1, '' AS Role2, '' AS Role3, '' AS Role4, '' AS Role5, 
                                                    '' AS Role6, '' AS Role7
                                    FROM      tb_Person INNER JOIN
                                                    Parameters ON tb_Person.Sex = Parameters.Value INNER JOIN
                                                    Classes ON tb_Person.Classes_ID = Classes.ID
                                   {0}
                                    ORDER BY tb_Person.Code", SqlWhere);
            DataSet DS_ClassCommittee = DoWebService.GetSqlDataSet(DoWebService.CurrentUser, strsql, out Error);
            if (Error != "没有错误!")
            {
                ShowAlert(string.Format("{0}", Error), "提示");
                return;
            }
            DT_ClassCommittee = DS_ClassCommittee.Tables[0];
            int NumClassRole = 0;
            //查找班委的角色
            for (int i = 0; i < DT_ClassCommittee.Rows.Count; i++)//遍历班级的学生
            {
                // Classes_Role holds comma-separated role codes, for example "3,5"; entries are
                // compared as strings, so a code with spaces around it will not match.
                string[] Class_Role = DT_ClassCommittee.Rows[i]["Classes_Role"].ToString().Split(',');
                // At most the first seven codes are examined.
                for (int j = 0; j < (Class_Role.Length > 7 ? 7 : Class_Role.Length); j++)//遍历班级学生的每个角色
                {
                    for (int k = 0; k < DT_Classes_Role.Rows.Count; k++)
                    {
                        // NumClassRole counts the columns already filled for this student, and the
                        // check keeps writes within Role1 to Role7. For codes "3,5" with roles 3
                        // and 5 defined, Role1 receives the name for 3 and Role2 the name for 5. A
                        // code with no match fills no column.
                        if (DT_Classes_Role.Rows[k]["Value"].ToString() == Class_Role[j] && (NumClassRole + (1)) < 8)//生成某学生班级角色的一列
                        {
                            // The counter is incremented inside the column name, so the first
                            // match writes Role1. The break means that only the first lookup row
                            // with a matching Value is used.
                            DT_ClassCommittee.Rows[i][string.Format("Role{0}", NumClassRole = NumClassRole + 1)] = DT_Classes_Role.Rows[k]["Name"].ToString();
                            break;
                        }
                    }
                }
                // Reset so that the next student starts again at Role1.
                NumClassRole = 0;
            }
            // Clearing before binding prevents rows from being added twice to the shared source.
            aDataSource.Rows.Clear();//先清空，再添加
            mDataGrid.DataSource = DSoft_Class.Bind_ClassAddressBook(aDataSource, DT_ClassCommittee);
        }

        /// <summary>
        /// 功能:SQL 文本值转义
        /// </summary>
        /// <param name="value">原始值</param>
        /// <returns>转义后的文本</returns>
        private static string SqlText(object value)
        {
            // Doubles single quotes so the value stays inside its SQL literal, for example O'Neil
            // becomes O''Neil. A null value becomes an empty string through Convert.ToString.
            return Convert.ToString(value).Replace("'", "''");
        }

        /// <summary>
        /// 功能:提示信息弹窗
        /// </summary>
        /// <param name="message">提示内容</param>
        /// <param name="Title">提示标题</param>
        /// <date>2018-01-29</date>
        public void ShowAlert(string message, string Title)
        {
            // Uses a custom dialog layout; only its OK button is wired, and that button just
            // closes the dialog.
            View dialogView = LayoutInflater.Inflate(Resource.Layout.Dialog_TimerTips, null);
            AlertDialog alertDialog = new AlertDialog.Builder(this).Create();
            TextView tView = (TextView)dialogView.FindViewById(Resource.Id.ContentView);
            TextView tView2 = (TextView)dialogView.FindViewById(Resource.Id.TitleView);
            Button btnSure = (Button)dialogView.FindViewById(Resource.Id.btnSure);
            Button btnCancel = (Button)dialogView.FindViewById(Resource.Id.btnCancel);
            tView2.Text = Title;
            tView.Text = message;
            btnSure.Click += (a, b) =>
            {
                alertDialog.Dismiss();
            };
            btnCancel.Visibility = ViewStates.Gone;//不显示取消
            alertDialog.SetView(dialogView);
            // Showing is posted to the UI thread so the method can be called from any thread.
            // Window changes are made after Show, once the window exists.
            RunOnUiThread(() =>
            {
                alertDialog.Show();
                alertDialog.Window.SetBackgroundDrawable(null);
                alertDialog.Window.SetDimAmount(0.4f);
            });
        }

        /// <summary>
        /// Joins role names with ", " starting at the second row, so the first row is skipped. For
        /// example, names A, B, C give "B, C". A table with zero or one row gives "". The final
        /// Substring removes the trailing ", ".
        /// </summary>
        private string BindClass_Role(DataTable DT_Classes_Role)
        {
            string Role_Name = "";
            for (int i = 1; i < DT_Classes_Role.Rows.Count; i++)
            {
                Role_Name = Role_Name + DT_Classes_Role.Rows[i]["Name"].ToString() + ", ";
            }
            if (!string.IsNullOrEmpty(Role_Name))
                Role_Name = Role_Name.Substring(0, Role_Name.Length - 2);
            return Role_Name;
        }

        private void MDataGrid_OnRowSelect(object sender, int RowIndex)
        {
            // Guards an empty roster. RowIndex is then used as a direct row index, so grid rows
            // are taken to line up with DT_ClassCommittee rows.
            if (DT_ClassCommittee.Rows.Count == 0)
                return;
            AlertDialog.Builder callDialog = new AlertDialog.Builder(this);
            callDialog.SetMessage(string.Format("打电话给{0}?", DT_ClassCommittee.Rows[RowIndex]["Name"].ToString()));
            // The neutral button only closes the dialog.
            callDialog.SetNeutralButton("放弃", delegate { });
            callDialog.SetNegativeButton("打电话", delegate
            {
                // The number is taken from the tapped row's Tel column without checking it, and it
                // is saved before the permission check that may dial later.
                CurrentCallTel = Android.Net.Uri.Parse("tel:" + DT_ClassCommittee.Rows[RowIndex]["Tel"].ToString());//打电话通讯录，直接打电话
                CheckAppPermissions(1);
            });
            RunOnUiThread(() =>
            {
                callDialog.Show();
            });
        }

        #region 判断应用是否有权限

        /// <summary>
        /// Only request code 1 is handled; other codes do nothing.
        /// </summary>
        private void CheckAppPermissions(int requestCode)
        {
            if (requestCode == 1)  //判断是否有电话打入权限
            {
                // Below API 23 the permission is granted at install, so the call starts directly.
                if ((int)Build.VERSION.SdkInt < 23)
                {
                    Intent intent = new Intent(Intent.ActionCall);
                    intent.SetData(CurrentCallTel);
                    StartActivity(intent);
                }
                else
                {
                    if (PackageManager.CheckPermission(Android.Manifest.Permission.CallPhone, PackageName) != Android.Content.PM.Permission.Granted)
                    {
                        string[] CallPhone = { Android.Manifest.Permission.CallPhone };
                        // The result arrives asynchronously in OnRequestPermissionsResult with the
                        // same code, which then dials CurrentCallTel.
                        RequestPermissions(CallPhone, requestCode);
                    }
                    else
                    {
                        Intent intent = new Intent(Intent.ActionCall);
                        intent.SetData(CurrentCallTel);
                        StartActivity(intent);
                    }
                }
            }
        }
        /// <summary>
        /// 权限设置回调
        /// </summary>
        /// <param name="requestCode"></param>
        /// <param name="permissions"></param>
        /// <param name="grantResults"></param>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults)
        {
            // Only the single-permission request made by CheckAppPermissions is handled here.
            if (requestCode == 1 && permissions.Length == 1)
            {
                // Dials only when the first result is Granted; anything else, including an empty
                // result array, shows the retry toast.
                if (grantResults.Length >= 1 && grantResults[0] == Android.Content.PM.Permission.Granted)
                {
                    Intent intent = new Intent(Intent.ActionCall);
                    intent.SetData(CurrentCallTel);
                    StartActivity(intent);
                }
                else
                {
                    Toast.MakeText(this, string.Format("需要打电话权限，请重试并允许授权。"), ToastLength.Long).Show();
                }
            }
            // The base call is made for every request code.
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }
        #endregion
        /// <summary>
        /// 功能：DataRow[] 转化为 DataTable
        /// </summary>
        /// <param name="rows"></param>
        /// <returns></returns>
        public DataTable ToDataTable(DataRow[] rows)
        {
            // An empty or null array gives null rather than an empty table, so callers must check
            // for null.
            if (rows == null || rows.Length == 0) return null;
            // Clone copies only the schema of the first row's table. Rows from other tables must
            // have the same column layout for the Add below to work.
            DataTable tmp = rows[0].Table.Clone();  // 复制DataRow的表结构
            foreach (DataRow row in rows)
                tmp.Rows.Add(row.ItemArray);
            return tmp;
        }

        /// <summary>
        /// 功能:程序释放
        /// </summary>
        /// <date>2017-12-19</date>
        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        #endregion
    }
}
