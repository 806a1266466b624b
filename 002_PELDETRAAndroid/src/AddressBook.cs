/*
 * Shows a grid of people chosen by two spinners, one for grade and one for office. OnCreate styles
 * the grid, loads parameter groups "37" and "40", keeps the rows whose Value2 is "1" and binds
 * their names to the spinners. A selection in either spinner runs BtnSearch_T_Click, which builds
 * a SQL query from both current positions and rebinds the grid. Selecting a row opens student
 * details when Guide.CurrentRole is "2"; otherwise it offers a phone call. The call stores a tel
 * URI in CurrentCallTel, then goes through CheckAppPermissions and, if needed,
 * OnRequestPermissionsResult before dialing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Collections;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Util;

using static Android.Provider.ContactsContract.CommonDataKinds;
using Android.Content.PM;
using Android.Net;

namespace APP_WebServers
{
    [Activity(Label = "院干部通讯录", Theme = "@style/AppTheme.NoActionBar")]
    public class AddressBook : Activity
    {
        string Error;
        /// <summary>
        /// str holds the WHERE clause and strsql the full SELECT; both are rebuilt on each search.
        /// </summary>
        string strsql, str;
        /// <summary>
        /// DT_Grade and DT_Office row indexes line up with their spinner positions.
        /// DT_Student_Records holds the last search result, and its row indexes are used as grid
        /// row indexes.
        /// </summary>
        DataTable DT_Grade, DT_Office, DT_Temp, DT_Student_Records;
        Spinner spGrade_T, spOffice_T;
        /// <summary>
        /// Shared list that is cleared and refilled for each spinner before a new adapter is built
        /// on it.
        /// </summary>
        ArrayList AL = new ArrayList();
        ArrayAdapter AA;
        List<string> Records = new List<string>();

        ArrayAdapter<string> _adapter;

        /// <summary>
        /// Set from the first two characters of a clicked list item's text.
        /// </summary>
        int Currnetindex;
        /// <summary>
        /// Static so that another activity can read which person was picked. It is set just before
        /// StudentInformation starts.
        /// </summary>
        public static int CurrnetStudent_isid = 0;

        TextView tvLabel;
        /// <summary>
        /// Holds the number between the confirm dialog and the permission result, since the call
        /// may be placed from OnRequestPermissionsResult.
        /// </summary>
        Android.Net.Uri CurrentCallTel;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.AddressBook);

            tvLabel = FindViewById<TextView>(Resource.Id.tb_Content1);
            tvLabel.Text = "院干部通讯录";

            // The grid's columns come from DSoft_Class.AddColumn_AddressBook, and every search
            // refills this same source.
            aDataSource = DSoft_Class.AddColumn_AddressBook();

            mDataGrid = FindViewById<DSoft.UI.Grid.DSGridView>(Resource.Id.AddressBookTheme);
            mDataGrid.DataSource = aDataSource;
            mDataGrid.TableName = "AddressBook";
            mDataGrid.OnRowSelect += MDataGrid_OnRowSelect;
            mDataGrid.TextAlignment = Android.Views.TextAlignment.Center;
            mDataGrid.Theme.RowHeight = 33;
            mDataGrid.Theme.HeaderHeight = 33;

            DSoft.Datatypes.Types.DSFont _Font = new DSoft.Datatypes.Types.DSFont();
            _Font.FontSize = 13;
            mDataGrid.Theme.CellTextFont = _Font;
            _Font = new DSoft.Datatypes.Types.DSFont();
            _Font.FontSize = 15;
            mDataGrid.Theme.HeaderTextFont = _Font;

            mDataGrid.Theme.CellContentAlignment = DSoft.Datatypes.Enums.TextAlignment.Center;
            mDataGrid.Theme.HeaderTextAlignment = DSoft.Datatypes.Enums.TextAlignment.Center;
            mDataGrid.Theme.HeaderTextForeground = new DSoft.Datatypes.Types.DSColor("#FFFFFFFF");

            mDataGrid.Theme.HeaderStyle = DSoft.Datatypes.Enums.GridHeaderStyle.Style3DShine;
            DSoft.Datatypes.Types.DSColor _DSColor = new DSoft.Datatypes.Types.DSColor("#ff6ecbdd");
            mDataGrid.Theme.HeaderBackground = _DSColor;

            _DSColor = new DSoft.Datatypes.Types.DSColor("#FFA2E1EE");
            mDataGrid.Theme.CellBackgroundHighlight = _DSColor;

            _DSColor = new DSoft.Datatypes.Types.DSColor("#FF000000");
            mDataGrid.Theme.CellTextHighlight = _DSColor;
            mDataGrid.Theme.CellBorderWidth = 2;
            mDataGrid.Theme.BorderWidth = 1;
            _DSColor = new DSoft.Datatypes.Types.DSColor("#FF000000");
            mDataGrid.Theme.BorderColor = _DSColor;

            mDataGrid.Theme.CellBorderStyle = DSoft.Datatypes.Enums.BorderStyle.SingleLine;

            // Group "37" supplies the grades. An error or an empty result returns before any
            // spinner gets an adapter, so no search can run.
            DT_Temp = DoWebService.GetSystemParameters(DoWebService.CurrentUser, "37", null, out Error);
            if (Error != "没有错误!")
            {
                ShowAlert(string.Format("{0}", Error), "提示");
                return;
            }
            if (DT_Temp.Rows.Count == 0)
                return;

            // Clone copies only the schema, so DT_Grade holds just the rows with Value2 "1".
            DT_Grade = DT_Temp.Clone();
            for (int i = 0; i < DT_Temp.Rows.Count; i++)
            {
                if (DT_Temp.Rows[i]["Value2"].ToString() == "1")
                    DT_Grade.Rows.Add(DT_Temp.Rows[i].ItemArray);
            }
            AL.Clear();
            for (int i = 0; i < DT_Grade.Rows.Count; i++)
                AL.Add(DT_Grade.Rows[i]["Name"].ToString());
            // Setting the adapter normally triggers an initial ItemSelected during layout, and
            // that event runs the first search.
            AA = new ArrayAdapter(this, Resource.Layout.MySpinnerItem, AL);
            AA.SetDropDownViewResource(Resource.Layout.MySpinnerDropDownItem);
            spGrade_T = FindViewById<Spinner>(Resource.Id.spGrade_T);
            spGrade_T.ItemSelected += SpGrade_T_ItemSelected;
            spGrade_T.Adapter = AA;

            // Group "40" supplies the offices. It has no empty check here; an empty DT_Office is
            // reported by BtnSearch_T_Click instead.
            DT_Temp = DoWebService.GetSystemParameters(DoWebService.CurrentUser, "40", null, out Error);
            if (Error != "没有错误!")
            {
                ShowAlert(string.Format("{0}", Error), "提示");
                return;
            }
            DT_Office = DT_Temp.Clone();
            for (int i = 0; i < DT_Temp.Rows.Count; i++)
            {
                if (DT_Temp.Rows[i]["Value2"].ToString() == "1")
                    DT_Office.Rows.Add(DT_Temp.Rows[i].ItemArray);
            }
            AL.Clear();
            for (int i = 0; i < DT_Office.Rows.Count; i++)
                AL.Add(DT_Office.Rows[i]["Name"].ToString());
            AA = new ArrayAdapter(this, Resource.Layout.MySpinnerItem, AL);
            AA.SetDropDownViewResource(Resource.Layout.MySpinnerDropDownItem);
            spOffice_T = FindViewById<Spinner>(Resource.Id.spOffice_T);
            spOffice_T.ItemSelected += SpOffice_T_ItemSelected;
            spOffice_T.Adapter = AA;
        }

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

        /// <summary>
        /// The grid and its data source are set up in OnCreate and refilled by BtnSearch_T_Click.
        /// </summary>
        DSoft.UI.Grid.DSGridView mDataGrid;
        DSoft.Datatypes.Grid.Data.DSDataTable aDataSource;
        /// <summary>
        /// RowIndex indexes DT_Student_Records directly, which relies on Bind_AddressBook keeping
        /// the query's order. In role "2" it resets the static isid of two other screens to -1
        /// before setting its own. Otherwise "放弃" does nothing and "打电话" starts the call flow with
        /// request code 1.
        /// </summary>
        private void MDataGrid_OnRowSelect(object sender, int RowIndex)
        {
            if (DT_Student_Records.Rows.Count == 0)
                return;

            if (Guide.CurrentRole == "2")
            {
                StudentInformation_Query.CurrnetStudent_isid = -1;
                ClassroomDynamics.CurrnetStudent_isid = -1;
                CurrnetStudent_isid = Convert.ToInt32(DT_Student_Records.Rows[RowIndex]["isid"].ToString());
                Intent intent = new Intent();
                intent.SetClass(this, typeof(Resources.StudentInformation));
                StartActivity(intent);
            }
            else
            {
                AlertDialog.Builder callDialog = new AlertDialog.Builder(this);
                callDialog.SetMessage(string.Format("打电话给{0}?", DT_Student_Records.Rows[RowIndex]["Name"].ToString()));
                callDialog.SetNeutralButton("放弃", delegate
                {
                    return;
                });
                callDialog.SetNegativeButton("打电话", delegate
                {
                    CurrentCallTel = Android.Net.Uri.Parse("tel:" + DT_Student_Records.Rows[RowIndex]["Tel"].ToString());
                    CheckAppPermissions(1);
                });
                RunOnUiThread(() =>
                {
                    callDialog.Show();
                }
                );
            }
        }

        /// <summary>
        /// Returns with a toast when either lookup table is empty. It then filters on active
        /// classes, the grade row selected in spGrade_T and the office row selected in spOffice_T.
        /// College_Role is matched as a comma-terminated list: office Value "5" gives LIKE '%5,%',
        /// which matches "2,5,". Single quotes in the office value and in cDepCode are doubled, and
        /// a null cDepCode becomes an empty string.
        /// </summary>
        private void BtnSearch_T_Click()
        {
            if (DT_Grade.Rows.Count == 0)
            {
                Toast.MakeText(this, string.Format("没有年级，请与管理员联系！"), ToastLength.Long).Show();
                return;
            }
            if (DT_Office.Rows.Count == 0)
            {
                Toast.MakeText(this, string.Format("没有学生干部职位，请与管理员联系！"), ToastLength.Long).Show();
                return;
            }
            str = "WHERE  (Classes.Status = 1) AND (Parameters.ID = 37) AND  (Parameters.Value2 = N'1')";
            str += string.Format(" AND (tb_Person.Grade_ID =  {0})", DT_Grade.Rows[spGrade_T.SelectedItemPosition]["Value"].ToString());
            str += string.Format(" AND (tb_Person.College_Role LIKE '%{0},%')", DT_Office.Rows[spOffice_T.SelectedItemPosition]["Value"].ToString().Replace("'", "''"));
            str += string.Format(" AND (tb_Person.cDepCode = '{0}')", (DoWebService.CurrentUser.cDepCode ?? string.Empty).Replace("'", "''"));
            // Joins each person to their class, and to Parameters for the grade name, and sorts by
            // class name.
            strsql = string.Format(@"SELECT   tb_Person.isid, Parameters.Name AS Grade_Name, Classes.Name AS Classes_Name, tb_Person.StudentID,
                                                    tb_Person.Name, tb_Person.Tel, tb_Person.QQ
                                    FROM      tb_Person INNER JOIN
                                                    Classes ON tb_Person.Classes_ID = Classes.ID LEFT OUTER JOIN
                                                    Parameters ON tb_Person.Grade_ID = Parameters.Value
                                    {0}
                                    ORDER BY  Classes.Name", str);
            DataSet DS_Student_Records = DoWebService.GetSqlDataSet(DoWebService.CurrentUser, strsql, out Error);
            if (Error != "没有错误!")
            {
                ShowAlert(string.Format("{0}", Error), "提示");
                return;
            }
            // Only the first table of the result set is used. The grid source is cleared before
            // rebinding so old rows do not stay.
            DT_Student_Records = DS_Student_Records.Tables[0];
            aDataSource.Rows.Clear();
            mDataGrid.DataSource = DSoft_Class.Bind_AddressBook(aDataSource, DT_Student_Records);
        }

        /// <summary>
        /// Both spinners run the same search, which always reads the current positions of both.
        /// </summary>
        private void SpGrade_T_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            BtnSearch_T_Click();
        }

        private void SpOffice_T_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            BtnSearch_T_Click();
        }

        /// <summary>
        /// List-view counterpart of the grid handler, where position 0 is treated as a header, so
        /// data row n sits at position n+1. In role "2" the index is parsed from the first two
        /// characters of the item text: "03..." gives 3, which reads row 2.
        /// </summary>
        private void _lvAddressBook_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            if (Guide.CurrentRole == "2")
            {
                if (e.Position == 0 || DT_Student_Records.Rows.Count == e.Position - 1)
                    return;

                Currnetindex = Convert.ToInt32(((TextView)e.View).Text.Substring(0, 2));
                StudentInformation_Query.CurrnetStudent_isid = -1;
                ClassroomDynamics.CurrnetStudent_isid = -1;
                CurrnetStudent_isid = Convert.ToInt32(DT_Student_Records.Rows[Currnetindex - 1]["isid"].ToString());
                Intent intent = new Intent();
                intent.SetClass(this, typeof(Resources.StudentInformation));
                StartActivity(intent);
            }
            else
            {
                if (e.Position == 0)
                    return;
                AlertDialog.Builder callDialog = new AlertDialog.Builder(this);
                callDialog.SetMessage(string.Format("打电话给{0}?", DT_Student_Records.Rows[e.Position - 1]["Name"].ToString()));
                callDialog.SetNeutralButton("放弃", delegate
                {
                    return;
                });
                callDialog.SetNegativeButton("打电话", delegate
                {
                    CurrentCallTel = Android.Net.Uri.Parse("tel:" + DT_Student_Records.Rows[e.Position - 1]["Tel"].ToString());
                    CheckAppPermissions(1);
                });
                callDialog.Show();
            }
        }

        /// <summary>
        /// Only request code 1 is handled. Below API 23 the call starts at once; otherwise
        /// CALL_PHONE is checked, and if it is missing the request is made and the call continues
        /// in OnRequestPermissionsResult.
        /// </summary>
        private void CheckAppPermissions(int requestCode)
        {
            if (requestCode == 1)
            {
                if ((int)Android.OS.Build.VERSION.SdkInt < 23)
                {
                    Intent intent = new Intent(Intent.ActionCall);
                    intent.SetData(CurrentCallTel);
                    StartActivity(intent);
                }
                else if (PackageManager.CheckPermission(Android.Manifest.Permission.CallPhone, PackageName) != Permission.Granted)
                {
                    string[] permissions = { Android.Manifest.Permission.CallPhone };
                    RequestPermissions(permissions, requestCode);
                }
                else
                {
                    Intent intent = new Intent(Intent.ActionCall);
                    intent.SetData(CurrentCallTel);
                    StartActivity(intent);
                }
            }
        }

        /// <summary>
        /// Dials only for request code 1 with exactly one permission that was granted, and shows a
        /// toast when it was denied. Base handling runs for every request code.
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            if (requestCode == 1)
            {
                if (permissions.Length == 1)
                {
                    if (grantResults.Length >= 1 && grantResults[0] == Permission.Granted)
                    {
                        Intent intent = new Intent(Intent.ActionCall);
                        intent.SetData(CurrentCallTel);
                        StartActivity(intent);
                    }
                    else
                        Toast.MakeText(this, string.Format("需要打电话权限，请重试并允许授权。"), ToastLength.Long).Show();
                }
            }
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }
    }
}
