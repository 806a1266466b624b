/*
 * Runs a dormitory repair screen. It loads parameter tables from a web service and lets the
 * current student file, edit, extend, complete or delete repair requests. It also shows a price
 * list and a call option for the charged repair method. OnCreate must fill DT_RepairMethods and
 * the department's repairer rows first, because every spinner handler and SQL builder indexes
 * those tables by spinner position. Each write puts one SQL string into L, sends it through
 * DoWebService.ExecSqlCommandExt and, on success, calls BindRepairMethodsLis to reload the record
 * list. Tapping a list row sets Current_ID, which the update and completion buttons require before
 * they act.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;

namespace APP_WebServers
{

    /// <summary>
    /// Activity hosting three tabs: the record list, the request form and the price list. The
    /// price-list tab is added only when at least one kept repair method has Value2 '1'.
    /// </summary>
    [Activity(Label = "寝室报修", Theme = "@style/AppTheme.NoActionBar")]
    public class PropertyManagementService : Android.App.Activity
    {
        /// <summary>
        /// Batch of SQL statements passed to ExecSqlCommandExt; each write clears it and then adds
        /// exactly one statement.
        /// </summary>
        private List<string> L = new List<string>();
        private DataTable DT = new DataTable();
        /// <summary>
        /// Receives the error text from every web service call; a call counts as successful only
        /// when this equals the fixed no-error message.
        /// </summary>
        private string Error;
        private string strsql;
        /// <summary>
        /// Reused for two unrelated strings: the WHERE clause built in BindRepairMethodsLis and the
        /// countdown text built in the item click handler.
        /// </summary>
        private string str;

        private DataTable DT_State;
        /// <summary>
        /// Repair methods, kept in the same row order as the spinner items, so spinner position i
        /// always reads row i.
        /// </summary>
        private DataTable DT_RepairMethods;
        private DataTable DT_PriceList;
        /// <summary>
        /// Holds only rows for the current user's department, or null when there are none.
        /// Charged-method code reads the first row whose Value3 equals the charged-option text.
        /// </summary>
        private DataTable DT_MaintenanceMasterTelephoneMessages;
        /// <summary>
        /// Loaded records; record row i appears at list position i + 1 because the header view
        /// takes position 0.
        /// </summary>
        private DataTable DT_PropertyManagementService;

        private Spinner spRepairMethods_T;
        private Spinner spRepairMethodsList_T;
        /// <summary>
        /// Shared by both spinners, so they list the same method names in the same order and their
        /// positions index the same rows.
        /// </summary>
        private ArrayAdapter AA;

        private Button  btnInsert_T;
        private Button  btnChange_T;
        private Button  btnExtendedMaintenanceTime_T;
        private Button  btnMaintenanceCompleteConfirmation_T;
        private Button btnCallTel_T;

        private ListView _lvPropertyManagementService;
        private ListView _lvPriceList;

        private View HeaderView;
        private View FooterView2;

        private TextView tvRepairDate_T;
        private TextView tvStudentInfo_T;
        private TextView tvCurrentStudentInfo_T;
        private TextView tvRepairMethods_T;
        private TextView tvInstructions_T;
        private TextView tvMaster_T;
        

        private EditText etProblemDescription_T;
        private EditText etRemark_T;

        private LinearLayout llMasterInformation_T;
        private LinearLayout llCurrentStudentInfo_T;

        private ArrayAdapter<string> _adapter;
        /// <summary>
        /// ID of the record last tapped in the list. It stays empty until a tap, and the update and
        /// completion buttons refuse to act while it is empty.
        /// </summary>
        private string Current_ID;
        /// <summary>
        /// Number to dial. It is set before the permission check so the later permission callback
        /// can still place the call.
        /// </summary>
        private Android.Net.Uri CurrentCallTel;

        private TextView tvLabel;

        private ArrayList AL = new ArrayList();
        private List<string> Records = new List<string>();

        private TabWidget tabs;

        private TabHost tabHost_Select;

        private Adapter_PropertyManagementService_1 adapter;

        /// <summary>
        /// Lines of the selected method's description after splitting on '#'.
        /// </summary>
        String[] str_Temp;
        private String MessageInfo;

        /// <summary>
        /// If any web service load fails, an alert is shown and the method returns at once. The
        /// views, handlers and lists set up further down are therefore wired only when every
        /// earlier load succeeds.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.PropertyManagementService);

            tvLabel = FindViewById<TextView>(Resource.Id.tvTitle);
            tvLabel.Text = "寝室报修";

            // An empty result for this parameter set also stops setup here, but silently, without
            // an alert.
            DT_State = DoWebService.GetSystemParameters(DoWebService.CurrentUser, "99", null, out Error);
            if (Error != "没有错误!")
            {
                ShowAlert(string.Format("{0}", Error), "提示");
                return;
            }
            else
            {
                if (DT_State.Rows.Count == 0)
                {
                    return;
                }
            }

            DT_MaintenanceMasterTelephoneMessages = DoWebService.GetSystemParameters(DoWebService.CurrentUser, "103", null, out Error);
            if (Error != "没有错误!")
            {
                ShowAlert(string.Format("{0}", Error), "提示");
                return;
            }
            // Keeps only rows for the user's department; ToDataTable turns an empty match into
            // null, which the repair-method filter below tests.
            DT_MaintenanceMasterTelephoneMessages = ToDataTable(DT_MaintenanceMasterTelephoneMessages.Select(string.Format("cDepCode='{0}'", DoWebService.CurrentUser.cDepCode)));

            tvRepairDate_T = FindViewById<TextView>(Resource.Id.tvRepairDate_T);
            // Starts as today's date and is replaced by the tapped record's RepairDate in the item
            // click handler.
            tvRepairDate_T.Text = "报修日期：" + DateTime.Now.ToShortDateString();

            DT_RepairMethods = DoWebService.GetSystemParameters(DoWebService.CurrentUser, "100", null, out Error);
            if (Error != "没有错误!")
            {
                ShowAlert(string.Format("{0}", Error), "提示");
                return;
            }
            //本部门没有配置收费维修师傅时，不提供收费的维修方式
            DT_RepairMethods = ToDataTable(DT_RepairMethods.Select(string.Format(DT_MaintenanceMasterTelephoneMessages == null ? "Value1='1' AND Value2='0'" : "Value1='1'")));

            // AL is filled in DT_RepairMethods row order, so the selected spinner position doubles
            // as the row index used by every handler and SQL builder.
            AL.Clear();
            for (int i = 0; i < DT_RepairMethods.Rows.Count; i++)
            {
                AL.Add(DT_RepairMethods.Rows[i]["Name"].ToString());
            }

            AA = new ArrayAdapter(this, Resource.Layout.SimpleSpanner, AL);
            AA.SetDropDownViewResource(Resource.Layout.SimpleSpanner_Down);

            spRepairMethods_T = FindViewById<Spinner>(Resource.Id.spRepairMethods_T);
            // Selecting a method here rewrites the instruction text on the form tab.
            spRepairMethods_T.ItemSelected += new EventHandler<AdapterView.ItemSelectedEventArgs>(SpRepairMethods_T_ItemSelected);
            spRepairMethods_T.Adapter = AA;

            llMasterInformation_T = FindViewById<LinearLayout>(Resource.Id.llMasterInformation_T);
            tvMaster_T = FindViewById<TextView>(Resource.Id.tvMaster_T);
            btnCallTel_T = FindViewById<Button>(Resource.Id.btnCallTel_T);
            btnCallTel_T.Click += BtnCallTel_T_Click;


            // This second spinner drives the price-list tab's instructions and shows or hides the
            // repairer phone row.
            spRepairMethodsList_T = FindViewById<Spinner>(Resource.Id.spRepairMethodsList_T);
            spRepairMethodsList_T.ItemSelected += new EventHandler<AdapterView.ItemSelectedEventArgs>(SpRepairMethodsList_T_ItemSelected);
            spRepairMethodsList_T.Adapter = AA;

            btnInsert_T = FindViewById<Button>(Resource.Id.btnInsert_T);
            btnInsert_T.Click += BtnInsert_T_Click;

            btnChange_T = FindViewById<Button>(Resource.Id.btnChange_T);
            btnChange_T.Click += BtnChange_T_Click;

            btnExtendedMaintenanceTime_T = FindViewById<Button>(Resource.Id.btnExtendedMaintenanceTime_T);
            btnExtendedMaintenanceTime_T.Click += BtnExtendedMaintenanceTime_T_Click;

            btnMaintenanceCompleteConfirmation_T = FindViewById<Button>(Resource.Id.btnMaintenanceCompleteConfirmation_T);
            btnMaintenanceCompleteConfirmation_T.Click += BtnMaintenanceCompleteConfirmation_T_Click;


            etProblemDescription_T = FindViewById<EditText>(Resource.Id.etProblemDescription_T);
            etRemark_T = FindViewById<EditText>(Resource.Id.etRemark_T);


            tabHost_Select = FindViewById<TabHost>(Resource.Id.tabhost_Select);
            // Setup must run before tabs are added when the TabHost is found by id instead of
            // being hosted by a TabActivity.
            tabHost_Select.Setup();

            LinearLayout llList = FindViewById<LinearLayout>(Resource.Id.llRecord);
            LinearLayout llRanking = FindViewById<LinearLayout>(Resource.Id.llRanking);
            LinearLayout llDetail = FindViewById<LinearLayout>(Resource.Id.llDetail);

            TabHost.TabSpec Record = tabHost_Select.NewTabSpec("llRecord");
            Record.SetIndicator("报修列表");
            Record.SetContent(Resource.Id.llRecord);
            tabHost_Select.AddTab(Record);

            TabHost.TabSpec Ranking = tabHost_Select.NewTabSpec("llRanking");
            Ranking.SetIndicator("报修");
            Ranking.SetContent(Resource.Id.llRanking);
            tabHost_Select.AddTab(Ranking);


            TabHost.TabSpec Details = tabHost_Select.NewTabSpec("llDetail");
            Details.SetIndicator("校外维修\n 价 格 单");
            Details.SetContent(Resource.Id.llDetail);
            // The price-list tab is added only when some kept method is charged. Otherwise its
            // content is set to Invisible rather than Gone, so it is hidden but still takes layout
            // space.
            if (DT_RepairMethods.Select(string.Format("Value2='1'")).Length != 0)
            {
                tabHost_Select.AddTab(Details);
            }
            else
            {
                llDetail.Visibility = ViewStates.Invisible;
            }

            tabs = tabHost_Select.TabWidget;
            for (int i = 0; i < tabs.ChildCount; i++)
            {
                // Each tab is made 120 pixels tall. Titles of at most four characters get 15dip
                // text and longer ones get 14dip, so the two-line price-list title gets the
                // smaller size.
                tabs.GetChildAt(i).LayoutParameters.Height = 120;
                TextView tv = (TextView)tabs.GetChildAt(i).FindViewById(Android.Resource.Id.Title);
                if (tv.Text.Length <= 4)
                {
                    tv.SetTextSize(Android.Util.ComplexUnitType.Dip, 15);
                }
                else
                {
                    tv.SetTextSize(Android.Util.ComplexUnitType.Dip, 14);
                }
            }


            _lvPriceList = FindViewById<ListView>(Resource.Id.lvPriceList);
            // Header and footer are added before the adapter is set. Each list gets its own
            // inflated views, and HeaderView and FooterView2 end up holding only the record list's
            // views.
            HeaderView = LayoutInflater.Inflate(Resource.Layout.XLHeader, null);
            _lvPriceList.AddHeaderView(HeaderView);
            HeaderView.FindViewById<TextView>(Resource.Id.tvXLHeader).Text = "序号            类型                                价格     单位";
            FooterView2 = LayoutInflater.Inflate(Resource.Layout.FuToView, null);
            _lvPriceList.AddFooterView(FooterView2);

            DT_PriceList = DoWebService.GetSystemParameters(DoWebService.CurrentUser, "101", null, out Error);
            if (Error != "没有错误!")
            {
                ShowAlert(string.Format("{0}", Error), "提示");
                return;
            }
            // Price rows are shown as returned, without the department filter applied to the
            // repairer rows.
            Adapter_PropertyManagementService_2 sPL = new Adapter_PropertyManagementService_2(this, DT_PriceList);
            _lvPriceList.Adapter = sPL;


            tvStudentInfo_T = FindViewById<TextView>(Resource.Id.tvStudentInfo_T);
            // Shows the account name next to the residential address name held in Guide.
            tvStudentInfo_T.Text = string.Format("{0}  {1}", DoWebService.CurrentUser.AccountName, Guide.Message_Student_ResidentialAddressName);

            tvCurrentStudentInfo_T = FindViewById<TextView>(Resource.Id.tvCurrentStudentInfo_T);
            llCurrentStudentInfo_T = FindViewById<LinearLayout>(Resource.Id.llCurrentStudentInfo_T);

            tvRepairMethods_T = FindViewById<TextView>(Resource.Id.tvRepairMethods_T);

            tvInstructions_T = FindViewById<TextView>(Resource.Id.tvInstructions_T);

            _lvPropertyManagementService = FindViewById<ListView>(Resource.Id.lvPropertyManagementService);
            _lvPropertyManagementService.ItemClick += _lvPropertyManagementService_ItemClick;
            _lvPropertyManagementService.ItemLongClick += _lvPropertyManagementService_ItemLongClick;

            // Because of this header, list position p maps to record row p - 1, and the footer
            // sits at position Rows.Count + 1.
            HeaderView = LayoutInflater.Inflate(Resource.Layout.XLHeader, null);
            _lvPropertyManagementService.AddHeaderView(HeaderView);
            HeaderView.FindViewById<TextView>(Resource.Id.tvXLHeader).Text = "序号 报修人   报修方式   维修状态           故障描述";
            FooterView2 = LayoutInflater.Inflate(Resource.Layout.FuToView, null);
            _lvPropertyManagementService.AddFooterView(FooterView2);

            // The record list is loaded last, after every view it uses has been found.
            BindRepairMethodsLis();
        }

        /// <summary>
        /// Accepts only a number whose trimmed text is exactly 11 characters, then asks for
        /// confirmation before dialing. The neutral button just closes the dialog.
        /// </summary>
        private void BtnCallTel_T_Click(object sender, EventArgs e)
        {
            if (btnCallTel_T.Text.Trim().Length != 11)
            {
                ShowAlert(string.Format("{0}的电话号码无效,长度不够！", btnCallTel_T.Text.Trim(), Error), "提示");
                return;
            }

            Android.App.AlertDialog.Builder alertDiag = new Android.App.AlertDialog.Builder(this);
            alertDiag.SetNeutralButton("放弃", delegate
            {
                return;
            });
            alertDiag.SetPositiveButton("打电话", delegate
            {
                // Stored in a field because on API 23 and later the call may have to wait for
                // OnRequestPermissionsResult.
                CurrentCallTel = Android.Net.Uri.Parse("tel:" + btnCallTel_T.Text.Trim());
                CheckAppPermissions(1);

            });
            alertDiag.Show();
        }


        /// <summary>
        /// Only request code 1, the phone call, is handled. Below API 23 permissions are granted at
        /// install, so the call starts at once. Otherwise CALL_PHONE is checked; if it is not
        /// granted, the permission is requested and the method returns, leaving the call to
        /// OnRequestPermissionsResult.
        /// </summary>
        private void CheckAppPermissions(Int32 requestCode)
        {
            if(requestCode==1)
            {
                if ((int)Android.OS.Build.VERSION.SdkInt < 23)
                {
                    var intent2 = new Intent(Intent.ActionCall);
                    intent2.SetData(CurrentCallTel);
                    this.StartActivity(intent2);
                    return;
                }

                String[] permissions2 = {

                Android.Manifest.Permission.CallPhone,
            };
                if (  PackageManager.CheckPermission(Android.Manifest.Permission.CallPhone, this.PackageName) != Permission.Granted)
                {
                    RequestPermissions(permissions2,  requestCode);
                    return;

                }


                var intent = new Intent(Intent.ActionCall);
                intent.SetData(CurrentCallTel);
                this.StartActivity(intent);
            }
        }

        /// <summary>
        /// Places the pending call when request code 1 comes back with a single permission that was
        /// granted; otherwise it shows a toast. The base method is called in every case.
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            if (requestCode==1)
            {
                if (permissions.Length == 1)
                {
                    if (grantResults.Length >= 1 && grantResults[0]==Permission.Granted)
                    {
                        //等于授权成功
                        var intent = new Intent(Intent.ActionCall);
                        intent.SetData(CurrentCallTel);
                        this.StartActivity(intent);
                    }
                    else
                    //授权失败
                    {
                        Toast.MakeText(this, string.Format("需要打电话权限，请重试并允许授权。", Error), ToastLength.Long).Show();
                    }
                }

            }
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
           
        }

        /// <summary>
        /// Builds the form tab's method text from the selected row's Value3. For Value2 '0', Value3
        /// is split on '#' as it is. Otherwise Value3 is first used as a format string, with {0} as
        /// the repairer's Name, {1} as Value and {2} as Value2 from the first charged-option row.
        /// Example: 'Call {0}#at {1}' with Name X and Value 55 gives 'Call X' and 'at 55'.
        /// </summary>
        private void SpRepairMethods_T_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            MessageInfo = "";
            if (DT_RepairMethods.Rows[e.Position]["Value2"].ToString() == "0")
            {
                str_Temp = DT_RepairMethods.Rows[e.Position]["Value3"].ToString().Split('#');
            }
            else
            {
                str_Temp = string.Format(DT_RepairMethods.Rows[e.Position]["Value3"].ToString(), DT_MaintenanceMasterTelephoneMessages.Select("Value3='校外-收费维修'")[0]["Name"].ToString(), DT_MaintenanceMasterTelephoneMessages.Select("Value3='校外-收费维修'")[0]["Value"].ToString(), DT_MaintenanceMasterTelephoneMessages.Select("Value3='校外-收费维修'")[0]["Value2"].ToString()).Split('#');
            }

            // Each piece gets a trailing newline, so 'A#B' becomes 'A\nB\n'.
            for (int i = 0; i < str_Temp.Length; i++)
            {
                MessageInfo = MessageInfo + str_Temp[i] + "\n";
            }
            tvRepairMethods_T.Text = string.Format(MessageInfo);
        }

        /// <summary>
        /// Fills the price-list tab's instructions the same way as the form spinner. For a charged
        /// method (Value2 '1') it also shows the repairer's name and number; for any other method
        /// it hides that row with Gone. The number placed on btnCallTel_T is the text the call
        /// button later reads and checks.
        /// </summary>
        private void SpRepairMethodsList_T_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            MessageInfo = "";
            if (DT_RepairMethods.Rows[e.Position]["Value2"].ToString() == "0")
            {
                llMasterInformation_T.Visibility = ViewStates.Gone;
                str_Temp = DT_RepairMethods.Rows[e.Position]["Value3"].ToString().Split('#');
            }
            else
            {
                llMasterInformation_T.Visibility = ViewStates.Visible;
                tvMaster_T.Text= string.Format("{0}电话:", DT_MaintenanceMasterTelephoneMessages.Select("Value3='校外-收费维修'")[0]["Name"].ToString());
                btnCallTel_T.Text= DT_MaintenanceMasterTelephoneMessages.Select("Value3='校外-收费维修'")[0]["Value"].ToString();
                str_Temp = string.Format(DT_RepairMethods.Rows[e.Position]["Value3"].ToString(), DT_MaintenanceMasterTelephoneMessages.Select("Value3='校外-收费维修'")[0]["Name"].ToString(), DT_MaintenanceMasterTelephoneMessages.Select("Value3='校外-收费维修'")[0]["Value"].ToString(), DT_MaintenanceMasterTelephoneMessages.Select("Value3='校外-收费维修'")[0]["Value2"].ToString()).Split('#');
            }

            for (int i = 0; i < str_Temp.Length; i++)
            {
                MessageInfo = MessageInfo + str_Temp[i] + "\n";
            }
            tvInstructions_T.Text = string.Format(MessageInfo);

        }


        /// <summary>
        /// Copies the given rows into a new table that has the source schema, adding each row's
        /// ItemArray. A null or empty array gives null rather than an empty table, so callers must
        /// test for null.
        /// </summary>
        public DataTable ToDataTable(DataRow[] rows)
        {
            if (rows == null || rows.Length == 0)
            {
                return null;
            }

            DataTable tmp = rows[0].Table.Clone(); // 复制DataRow的表结构
            foreach (DataRow row in rows)
            {
                tmp.Rows.Add(row.ItemArray);   // 将DataRow添加到DataTable中
            }
            return tmp;
        }

        /// <summary>
        /// Offers deletion only for a record row owned by the signed-in student. Position 0 is the
        /// header and position Rows.Count + 1 is the footer, where e.Position - 1 equals
        /// Rows.Count. Rows whose Person_isid differs from Guide.Message_Student_isid are ignored.
        /// </summary>
        private void _lvPropertyManagementService_ItemLongClick(object sender, AdapterView.ItemLongClickEventArgs e)
        {
            if (e.Position == 0 || DT_PropertyManagementService.Rows.Count == e.Position - 1 || DT_PropertyManagementService.Rows[e.Position - 1]["Person_isid"].ToString() != Guide.Message_Student_isid)
            {
                return;
            }

            View view_0 = LayoutInflater.Inflate(Resource.Layout.message1, null);
            Android.App.AlertDialog alertDialog = new Android.App.AlertDialog.Builder(this).Create();
            TextView message_Text_0 = (TextView)view_0.FindViewById(Resource.Id.message_Text);
            TextView title_Text_0 = (TextView)view_0.FindViewById(Resource.Id.title_Text);
            Button btn_Sure_0 = (Button)view_0.FindViewById(Resource.Id.btn_Sure);
            Button btn_Cancel = (Button)view_0.FindViewById(Resource.Id.btn_Cancel);
            title_Text_0.Text = "提示";
            message_Text_0.Text = string.Format("确定删除 {0} 吗？", DT_PropertyManagementService.Rows[e.Position - 1]["ProblemDescription"].ToString());

            // Captured now so the confirm handler deletes the row that was long-pressed.
            int Position_1 = e.Position - 1;

            btn_Sure_0.Click += (a, b) =>
            {

                L.Clear();
                strsql = string.Format(@"DELETE FROM PropertyManagementService
                                    WHERE   (ID = {0})", DT_PropertyManagementService.Rows[Position_1]["ID"].ToString());
                L.Add(strsql);
                if (DoWebService.ExecSqlCommandExt(DoWebService.CurrentUser, L.ToArray(), out Error) == -1)
                {
                    ShowAlert(String.Format("删除 {0} 记录失败,请重试。", DT_PropertyManagementService.Rows[Position_1]["ProblemDescription"].ToString()), "提示");
                    return;
                }
                // Once the server delete succeeds, Delete marks the local row and AcceptChanges
                // removes it from Rows. This keeps list positions aligned with the table without
                // reloading from the server.
                DT_PropertyManagementService.Rows[Position_1].Delete();
                DT_PropertyManagementService.AcceptChanges();
                adapter.NotifyDataSetChanged();
                Toast.MakeText(this, String.Format("删除完成"), ToastLength.Long).Show();
                alertDialog.Dismiss();
            };
            btn_Cancel.Click += (a, b) =>
            {

                alertDialog.Dismiss();
            };

            alertDialog.SetView(view_0);
            // Shown on the UI thread. The null background drops the default dialog background, and
            // the 0.4 dim sets how much the screen behind it darkens.
            this.RunOnUiThread(delegate
            {
                alertDialog.Show();
                alertDialog.Window.SetBackgroundDrawable(null);
                alertDialog.Window.SetDimAmount(0.4f);
            });

        }

        /// <summary>
        /// Loads the tapped record into the form tab and stores its ID in Current_ID. Header and
        /// footer taps are ignored, as in the long-click handler.
        /// </summary>
        private void _lvPropertyManagementService_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            if (e.Position == 0 || DT_PropertyManagementService.Rows.Count == e.Position - 1)
            {
                return;
            }
             this.tabHost_Select.SetCurrentTabByTag("llRanking");

            Current_ID = DT_PropertyManagementService.Rows[e.Position - 1]["ID"].ToString();

            DateTime dateTime;
            // The countdown starts from ConfirmDate when it is set, otherwise from RepairDate.
            // Extending the repair time writes today's ConfirmDate, so it restarts the countdown.
            if (string.IsNullOrEmpty(DT_PropertyManagementService.Rows[e.Position - 1]["ConfirmDate"].ToString()))
            {
                dateTime = Convert.ToDateTime(DT_PropertyManagementService.Rows[e.Position - 1]["RepairDate"].ToString());
            }
            else
            {
                dateTime = Convert.ToDateTime(DT_PropertyManagementService.Rows[e.Position - 1]["ConfirmDate"].ToString());
            }

            str = "";
            // Whole days elapsed since that date; while the total is 10 or less, the remaining
            // days are shown. Example: 3 days gives 10 - 3 = 7 days left. At 11 days str stays
            // empty and no countdown appears.
            TimeSpan timeSpan_1 = Convert.ToDateTime(DateTime.Now) - dateTime;
            int timeSpan_temp = timeSpan_1.Days;
            if (timeSpan_temp <= 10)
            {
                str = string.Format("  还有{0}天超过维修时间", (10 - timeSpan_temp).ToString());
            }
            llCurrentStudentInfo_T.Visibility = ViewStates.Visible;
            tvCurrentStudentInfo_T.Text = string.Format("报修人:{0}  报修单号:{1}{2}", DT_PropertyManagementService.Rows[e.Position - 1]["Person_Name"].ToString(), DT_PropertyManagementService.Rows[e.Position - 1]["ID"].ToString(), str);


            etProblemDescription_T.Text = DT_PropertyManagementService.Rows[e.Position - 1]["ProblemDescription"].ToString();
            etRemark_T.Text = DT_PropertyManagementService.Rows[e.Position - 1]["Remark"].ToString();
            // Selects the form spinner entry whose Value matches the record's RepairMethods; if
            // none matches, the current selection stays.
            for (int i = 0; i < DT_RepairMethods.Rows.Count; i++)
            {
                if (DT_RepairMethods.Rows[i]["Value"].ToString() == DT_PropertyManagementService.Rows[e.Position - 1]["RepairMethods"].ToString())
                {
                    spRepairMethods_T.SetSelection(i);
                    break;
                }
            }

            // Shows the record's own RepairDate instead of today's date.
            tvRepairDate_T.Text = "报修日期：" + Convert.ToDateTime(DT_PropertyManagementService.Rows[e.Position - 1]["RepairDate"].ToString()).ToShortDateString();

        }

        /// <summary>
        /// Marks Current_ID as completed, with State 2 and today's CompletionDate. The list selects
        /// only States 1 and 3, so the record drops out of the list after the reload.
        /// </summary>
        private void BtnMaintenanceCompleteConfirmation_T_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(Current_ID))
            {
                ShowAlert(string.Format("请选择要更新的报修单！"), "提示");
                return;
            }

            L.Clear();
            strsql = string.Format(@"UPDATE  PropertyManagementService
                                    SET          State = 2,  CompletionDate = '{1}'
                                    WHERE   (ID = {0})", Current_ID, DateTime.Now.ToShortDateString());
            L.Add(strsql);
            if (DoWebService.ExecSqlCommandExt(DoWebService.CurrentUser, L.ToArray(), out Error) == -1)
            {
                ShowAlert(string.Format("完成确认失败，请再试！", Error), "提示");
                return;
            }
            BindRepairMethodsLis();
            this.tabHost_Select.SetCurrentTabByTag("llRecord");
            Toast.MakeText(this, string.Format("已完成确认！"), ToastLength.Long).Show();
        }

        /// <summary>
        /// Resets the record to State 1 with today's ConfirmDate and a null CompletionDate, which
        /// restarts the 10-day countdown shown on tap. It also saves the edited description, method
        /// and remark.
        /// </summary>
        private void BtnExtendedMaintenanceTime_T_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(etProblemDescription_T.Text.Trim()))
            {
                ShowAlert(string.Format("寝室故障描述不能为空！"), "提示");
                return;
            }
            if (string.IsNullOrEmpty(Current_ID))
            {
                ShowAlert(string.Format("请选择要更新的报修单！"), "提示");
                return;
            }
            L.Clear();
            // The method comes from the form spinner's position. A charged method (Value2 '1')
            // copies the department repairer's Value, Name and Value1 into RepairTel, RepairName
            // and Repair_ID_Number; other methods leave them blank. Single quotes in the free text
            // are doubled so they stay inside the N'' literals.
            if(DT_RepairMethods.Rows[spRepairMethods_T.SelectedItemPosition]["Value2"].ToString()=="1")
            {
                strsql = string.Format(@"UPDATE  PropertyManagementService
                                    SET          ProblemDescription = N'{1}', RepairMethods = {2}, RepairTel = N'{3}', RepairName = N'{4}', Repair_ID_Number = N'{5}', 
                                                    Repair_Photo = N'{6}', Remark = N'{7}',  State = 1,  ConfirmDate = '{8}', CompletionDate=NULL
                                    WHERE   (ID = {0})", Current_ID, etProblemDescription_T.Text.Trim().Replace("'", "''"), DT_RepairMethods.Rows[spRepairMethods_T.SelectedItemPosition]["Value"].ToString(), DT_MaintenanceMasterTelephoneMessages.Select("Value3='校外-收费维修'")[0]["Value"].ToString(), DT_MaintenanceMasterTelephoneMessages.Select("Value3='校外-收费维修'")[0]["Name"].ToString(), DT_MaintenanceMasterTelephoneMessages.Select("Value3='校外-收费维修'")[0]["Value1"].ToString(), "", etRemark_T.Text.Trim().Replace("'", "''"), DateTime.Now.ToShortDateString());

            }
            else
            {
                strsql = string.Format(@"UPDATE  PropertyManagementService
                                    SET          ProblemDescription = N'{1}', RepairMethods = {2}, RepairTel = N'{3}', RepairName = N'{4}', Repair_ID_Number = N'{5}', 
                                                    Repair_Photo = N'{6}', Remark = N'{7}',  State = 1,  ConfirmDate = '{8}', CompletionDate=NULL
                                    WHERE   (ID = {0})", Current_ID, etProblemDescription_T.Text.Trim().Replace("'", "''"), DT_RepairMethods.Rows[spRepairMethods_T.SelectedItemPosition]["Value"].ToString(), "","", "", "", etRemark_T.Text.Trim().Replace("'", "''"), DateTime.Now.ToShortDateString());

            }
            L.Add(strsql);
            if (DoWebService.ExecSqlCommandExt(DoWebService.CurrentUser, L.ToArray(), out Error) == -1)
            {
                ShowAlert(string.Format("更新寝室报修单失败，请再试！", Error), "提示");
                return;
            }
            BindRepairMethodsLis();
            this.tabHost_Select.SetCurrentTabByTag("llRecord");
            Toast.MakeText(this, string.Format("寝室报修期已延长10天。"), ToastLength.Long).Show();
        }


        /// <summary>
        /// Saves the edited description, method, remark and repairer fields for Current_ID without
        /// changing State or any date.
        /// </summary>
        private void BtnChange_T_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(etProblemDescription_T.Text.Trim()))
            {
                ShowAlert(string.Format("寝室故障描述不能为空！"), "提示");
                return;
            }
            if (string.IsNullOrEmpty(Current_ID))
            {
                ShowAlert(string.Format("请选择要更新的报修单！"), "提示");
                return;
            }
            L.Clear();
            // Same charged and uncharged split as in the extend handler: only a method with Value2
            // '1' copies the repairer row's Value, Name and Value1.
            if (DT_RepairMethods.Rows[spRepairMethods_T.SelectedItemPosition]["Value2"].ToString() == "1")
            {
                strsql = string.Format(@"UPDATE  PropertyManagementService
                                    SET          ProblemDescription = N'{1}', RepairMethods = {2}, RepairTel = N'{3}', RepairName = N'{4}', Repair_ID_Number = N'{5}', 
                                                    Repair_Photo = N'{6}', Remark = N'{7}'
                                    WHERE   (ID = {0})", Current_ID, etProblemDescription_T.Text.Trim().Replace("'", "''"), DT_RepairMethods.Rows[spRepairMethods_T.SelectedItemPosition]["Value"].ToString(), DT_MaintenanceMasterTelephoneMessages.Select("Value3='校外-收费维修'")[0]["Value"].ToString(), DT_MaintenanceMasterTelephoneMessages.Select("Value3='校外-收费维修'")[0]["Name"].ToString(), DT_MaintenanceMasterTelephoneMessages.Select("Value3='校外-收费维修'")[0]["Value1"].ToString(), "", etRemark_T.Text.Trim().Replace("'", "''"));
            }
            else
            {
                strsql = string.Format(@"UPDATE  PropertyManagementService
                                    SET          ProblemDescription = N'{1}', RepairMethods = {2}, RepairTel = N'{3}', RepairName = N'{4}', Repair_ID_Number = N'{5}', 
                                                    Repair_Photo = N'{6}', Remark = N'{7}'
                                    WHERE   (ID = {0})", Current_ID, etProblemDescription_T.Text.Trim().Replace("'", "''"), DT_RepairMethods.Rows[spRepairMethods_T.SelectedItemPosition]["Value"].ToString(), "","", "", "", etRemark_T.Text.Trim().Replace("'", "''"));
            }

            L.Add(strsql);
            if (DoWebService.ExecSqlCommandExt(DoWebService.CurrentUser, L.ToArray(), out Error) == -1)
            {
                ShowAlert(string.Format("更新寝室报修单失败，请再试！", Error), "提示");
                return;
            }
            BindRepairMethodsLis();
            this.tabHost_Select.SetCurrentTabByTag("llRecord");
            Toast.MakeText(this, string.Format("寝室报修成功更新。"), ToastLength.Long).Show();

        }

        /// <summary>
        /// Creates a new record with an ID from SeedValue, the student's address and isid from
        /// Guide, State 1 and today's RepairDate. Repairer fields are filled as in the update
        /// handlers. No record has to be selected first.
        /// </summary>
        private void BtnInsert_T_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(etProblemDescription_T.Text.Trim()))
            {
                ShowAlert(string.Format("寝室故障描述不能为空！"), "提示");
                return;
            }
            string ld_isid = DoWebService.SeedValue(DoWebService.CurrentUser, "PropertyManagementService", out Error);
            L.Clear();
            // The spinner position picks the DT_RepairMethods row; its Value is stored as
            // RepairMethods, and Value2 '1' decides whether the repairer details are written.
            if (DT_RepairMethods.Rows[spRepairMethods_T.SelectedItemPosition]["Value2"].ToString()=="1")
            {
                strsql = string.Format(@"INSERT INTO PropertyManagementService
                                                    (ID, ProblemDescription, DormitoryBuildingConfiguration_ID, Person_isid, RepairMethods, RepairTel, RepairName, 
                                                    Repair_ID_Number, Repair_Photo, State, Remark, RepairDate)
                                    VALUES   ({0}, N'{1}', {2}, {3}, {4}, N'{5}', N'{6}', N'{7}', N'{8}', {9}, N'{10}', '{11}')", ld_isid, etProblemDescription_T.Text.Trim().Replace("'", "''"), Guide.Message_Student_ResidentialAddress, Guide.Message_Student_isid, DT_RepairMethods.Rows[spRepairMethods_T.SelectedItemPosition]["Value"].ToString(), DT_MaintenanceMasterTelephoneMessages.Select("Value3='校外-收费维修'")[0]["Value"].ToString(), DT_MaintenanceMasterTelephoneMessages.Select("Value3='校外-收费维修'")[0]["Name"].ToString(), DT_MaintenanceMasterTelephoneMessages.Select("Value3='校外-收费维修'")[0]["Value1"].ToString(), "", 1, etRemark_T.Text.Trim().Replace("'", "''"), DateTime.Now.ToShortDateString());

            }
            else
            {
                strsql = string.Format(@"INSERT INTO PropertyManagementService
                                                    (ID, ProblemDescription, DormitoryBuildingConfiguration_ID, Person_isid, RepairMethods, RepairTel, RepairName, 
                                                    Repair_ID_Number, Repair_Photo, State, Remark, RepairDate)
                                    VALUES   ({0}, N'{1}', {2}, {3}, {4}, N'{5}', N'{6}', N'{7}', N'{8}', {9}, N'{10}', '{11}')", ld_isid, etProblemDescription_T.Text.Trim().Replace("'", "''"), Guide.Message_Student_ResidentialAddress, Guide.Message_Student_isid, DT_RepairMethods.Rows[spRepairMethods_T.SelectedItemPosition]["Value"].ToString(), "","", "", "", 1, etRemark_T.Text.Trim().Replace("'", "''"), DateTime.Now.ToShortDateString());
            }

            L.Add(strsql);
            if (DoWebService.ExecSqlCommandExt(DoWebService.CurrentUser, L.ToArray(), out Error) == -1)
            {
                ShowAlert(string.Format("增加寝室报修失败，请再试！", Error), "提示");
                return;
            }
            // After each successful write the list is reloaded and the record tab is shown, so
            // list positions again match DT_PropertyManagementService.
            BindRepairMethodsLis();
            this.tabHost_Select.SetCurrentTabByTag("llRecord");
            Toast.MakeText(this, string.Format("寝室报修成功记载,正常情况一周左右会上门修理。"), ToastLength.Long).Show();

        }


        /// <summary>
        /// Loads records at the student's residential address with State 1 or 3, oldest RepairDate
        /// first. Each record is joined with person, parameter, class, dormitory and department
        /// data, then the list adapter is replaced. On a failed load the previous table and adapter
        /// stay in place.
        /// </summary>
        private void BindRepairMethodsLis()
        {
            // Each Parameters alias is joined on Value only, so these fixed IDs are what restrict
            // each alias to its own parameter set.
            str = " WHERE (Parameters_2.ID = 100) AND (Parameters.ID = 99) AND (Parameters_1.ID = 38) AND (PropertyManagementService.State in (1,3)) ";
            str = str + string.Format(@" AND tb_Person.ResidentialAddress = '{0}'", Guide.Message_Student_ResidentialAddress);



            strsql = String.Format(@"SELECT   tb_Person.Name AS Person_Name, tb_Person.ID_Photo, tb_Person.Photo, tb_Person.Tel, tb_Person.QQ, 
                                                    tb_Person.Email, tb_Person.ResidentialAddressName, Parameters_2.Name AS RepairMethods_Name, 
                                                    Parameters.Name AS State_Name, Parameters_1.Name AS Sex_Name, Classes.SimpleName, Dormitorys.Name, 
                                                    Dormitorys.Sex, PropertyManagementService.ID, PropertyManagementService.ProblemDescription, 
                                                    PropertyManagementService.DormitoryBuildingConfiguration_ID, PropertyManagementService.Person_isid, 
                                                    PropertyManagementService.RepairMethods, PropertyManagementService.State, 
                                                    PropertyManagementService.RepairDate, PropertyManagementService.CompletionDate, 
                                                    PropertyManagementService.ConfirmDate, PropertyManagementService.Remark, Department.cDepName, tb_Person.StudentID
                                    FROM      PropertyManagementService INNER JOIN
                                                    tb_Person ON PropertyManagementService.Person_isid = tb_Person.isid AND 
                                                    PropertyManagementService.DormitoryBuildingConfiguration_ID = tb_Person.ResidentialAddress INNER JOIN
                                                    Parameters AS Parameters_2 ON PropertyManagementService.RepairMethods = Parameters_2.Value INNER JOIN
                                                    Parameters ON PropertyManagementService.State = Parameters.Value INNER JOIN
                                                    Parameters AS Parameters_1 ON tb_Person.Sex = Parameters_1.Value INNER JOIN
                                                    Classes ON tb_Person.Classes_ID = Classes.ID INNER JOIN
                                                    Dormitorys ON PropertyManagementService.DormitoryBuildingConfiguration_ID = Dormitorys.ID INNER JOIN
                                                    Department ON tb_Person.cDepCode = Department.cDepCode
                                    {0}           
                                    ORDER BY PropertyManagementService.RepairDate", str);


            DataSet DS_PropertyManagementService = DoWebService.GetSqlDataSet(DoWebService.CurrentUser, strsql, out Error);
            if (Error != "没有错误!")
            {
                ShowAlert(string.Format("{0}", Error), "提示");
                return;
            }
            // The adapter is rebuilt rather than notified, because a new DataTable instance
            // replaces the old one.
            DT_PropertyManagementService = DS_PropertyManagementService.Tables[0];
            adapter = new Adapter_PropertyManagementService_1(this, DT_PropertyManagementService);
            _lvPropertyManagementService.Adapter = adapter;
        }

        /// <summary>
        /// Shows a message using the message1 layout with the cancel button hidden, so the single
        /// confirm button only dismisses it. It uses the same UI-thread display, null background
        /// and 0.4 dim as the delete prompt.
        /// </summary>
        public void ShowAlert(string message, string Title)
        {
            View view_0 = LayoutInflater.Inflate(Resource.Layout.message1, null);
            Android.App.AlertDialog alertDialog = new Android.App.AlertDialog.Builder(this).Create();
            TextView message_Text_0 = (TextView)view_0.FindViewById(Resource.Id.message_Text);
            TextView title_Text_0 = (TextView)view_0.FindViewById(Resource.Id.title_Text);
            Button btn_Sure_0 = (Button)view_0.FindViewById(Resource.Id.btn_Sure);
            Button btn_Cancel = (Button)view_0.FindViewById(Resource.Id.btn_Cancel);
            title_Text_0.Text = Title;
            message_Text_0.Text = message;

            btn_Sure_0.Click += (a, b) =>
            {
                alertDialog.Dismiss();
            };
            btn_Cancel.Visibility = ViewStates.Gone;
            alertDialog.SetView(view_0);
            this.RunOnUiThread(delegate
            {
                alertDialog.Show();
                alertDialog.Window.SetBackgroundDrawable(null);
                alertDialog.Window.SetDimAmount(0.4f);
            });
        }

        /// <summary>
        /// Adds nothing to the base teardown.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
        }


    }
}
