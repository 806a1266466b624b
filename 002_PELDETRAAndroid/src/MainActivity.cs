/*
 * Drives the login screen: it fills the data set, department and role spinners from tables held in
 * Guide, restores saved login values from shared preferences, and on login builds a role-specific
 * SQL batch that runs through DoWebService.GetSqlDataSet on a worker thread. A successful login
 * copies the returned row into DoWebService.CurrentUser and Guide, merges menu codes from role
 * tables, saves the chosen settings and opens MenuMain. The screen also offers a password recovery
 * dialog that sends an SMS at most once per two hours, and an update check that can download and
 * install a new package. Two background threads run alongside: one sets the push alias after
 * login, and one watches for a VPN or Wi-Fi proxy. Dialogs and queries share fields such as AL,
 * AA, L, DS, strsql, content and alertDialog, so each user refills them before use.
 */
using System;
using System.Threading;
using System.Collections.Generic;
using System.Data;
using System.Collections;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Telephony;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Android.Graphics;
using Java.Net;
using Java.IO;
using Android.Support.V4.Content;
using Java.Lang.Reflect;
using System.IO;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using Android.Text;
using Android.Net;
using System.Linq;
using Android.Util;
using Org.Json;
using Android.Support.V4.App;
using Android.Preferences;
using Android.Provider;

namespace APP_WebServers
{
    /// <summary>
    /// NoHistory keeps this activity out of the back stack, so once runLogin starts MenuMain, going
    /// back does not return here. The activity is not the launcher; it expects a string array extra
    /// named Values from the screen that starts it.
    /// </summary>
    [Activity(Label = "学生通", MainLauncher = false, Icon = "@drawable/logico", Theme = "@style/AppTheme.NoActionBar", NoHistory = true)]
    public class MainActivity : Activity
    {
        /// <summary>
        /// strsql, L, DS, DT and Error are scratch state shared by every query in this class. L
        /// collects statements that are later joined into one batch. Error receives the text the
        /// web service reports, and success is tested by comparing it with the sentinel 没有错误!.
        /// </summary>
        private string strsql;
        private string Error = "";
        DataSet DS;
        DataTable DT;
        List<string> L = new List<string>();
        /// <summary>
        /// Set to 1 or 0 from the save-password box near the end of runLogin and stored as the
        /// IsSavePass preference; the initial 1 is replaced before it is ever saved.
        /// </summary>
        int IsSavePass = 1;
        /// <summary>
        /// AL and AA are reused by every spinner binding: each binding clears AL, refills it, then
        /// builds a fresh adapter over it.
        /// </summary>
        ArrayList AL = new ArrayList();
        EditText tboxID_I;
        EditText tboxPass_I;
        ProgressBar Main_pbUpdate_ProgressBar;
        ProgressBar Main_pbLoadWait_ProgressBar;
        TextView Main_TvUpdate_T;
        TextView tvRoleLogin;
        string CurrentVersionName;
        /// <summary>
        /// Department code restored from preferences by GetLocalInfo. BindDepCode selects the
        /// spinner row whose cDepCode equals it, so the default 0 selects nothing unless some row
        /// has that code.
        /// </summary>
        string CurrentLoginDepCode = "0";
        Spinner spRole_T, spcDepCode_T, spDataSetID_T;
        LinearLayout llcDepCode_T, llPass_T, llWaitUpdate_T;
        CheckBox cboxIsSavePass_T;
        Button btnBackPass_T, btnLogin_C;
        ArrayAdapter AA;
        /// <summary>
        /// Receives the comma-split menu codes of one role at a time from the Value1 column while
        /// runLogin merges role permissions.
        /// </summary>
        private string[] AttendClassStatusRecordRole;
        /// <summary>
        /// Extras passed in by the starting screen. run_Version reads Values[0] as the update mode
        /// and Values[1] as the text shown while downloading, so the array needs at least two
        /// entries when Values[0] is 1.
        /// </summary>
        private string[] Values;
        ImageView Login_Photo;
        string PicName;
        Android.Telephony.SmsManager smsMan = Android.Telephony.SmsManager.Default;
        View content;
        /// <summary>
        /// content, alertDialog, textView, alertTitle and the two dialog buttons are shared.
        /// OnCreate prepares them for the update prompt, and every ShowAlert or ConnectionShowAlert
        /// call replaces all of them with a new dialog.
        /// </summary>
        AlertDialog alertDialog;
        TextView textView;
        TextView alertTitle;
        Button Dialog_button1;
        Button Dialog_button2;

        TextView tvRoleLogin_Back_T;
        EditText tboxAccount_Back_T, tboxTel_Back_T;
        Spinner spDataSetID_Back_T, spRole_Back_T;
        RelativeLayout Rl_Back_T;
        LinearLayout LLStudent_Back_T;
        /// <summary>
        /// Role value chosen in the recovery dialog. SpRole_Back_T_ItemSelected sets it, and the
        /// send button acts only when it is 1 or 2.
        /// </summary>
        string BackPass_Role;
        /// <summary>
        /// Message body that the permission paths pass to SmsManager.SendTextMessage.
        /// </summary>
        string info;
        InputMethodManager imm;
        /// <summary>
        /// Milliseconds the alias thread waits before each alias action, so 30000 gives a 30 second
        /// gap.
        /// </summary>
        int SenseSeparate = 30000;



        protected override void OnCreate(Bundle bundle)
        {
            // The no-title feature has to be requested before SetContentView adds content, which
            // is why this comes first; the flags then make the window full screen.
            this.RequestWindowFeature(WindowFeatures.NoTitle);
            this.Window.SetFlags(WindowManagerFlags.Fullscreen, WindowManagerFlags.Fullscreen);

            Values = Intent.GetStringArrayExtra("Values"); //接游客版界面传过来的值

            // Guide.thListenFingerprint is static, so only the first instance that finds it null
            // starts the checking thread, and that thread keeps running across later instances.
            if (Guide.thListenFingerprint == null)
            {
                Guide.thListenFingerprint = new Thread(SafetyInspection);
                Guide.thListenFingerprint.Start();
            }

            base.OnCreate(bundle);

            SetContentView(Resource.Layout.activity_main);

            imm = (InputMethodManager)GetSystemService(Context.InputMethodService);
            //账套
            spDataSetID_T = FindViewById<Spinner>(Resource.Id.spDataSetID_T);
            // Choosing a data set copies its DB name, ID and name into DoWebService.CurrentUser
            // and rebinds departments, so later queries use the newly chosen set.
            spDataSetID_T.ItemSelected += new EventHandler<AdapterView.ItemSelectedEventArgs>(CboxDataSetID_T_ItemSelected);
            //角色
            spRole_T = FindViewById<Spinner>(Resource.Id.spRole_T);
            spRole_T.ItemSelected += new EventHandler<AdapterView.ItemSelectedEventArgs>(cboxRole_T_SelectedIndexChanged);

            //登录服务器
            spcDepCode_T = FindViewById<Spinner>(Resource.Id.spcDepCode_T);
            llcDepCode_T = FindViewById<LinearLayout>(Resource.Id.llcDepCode_T);
            //密码
            llPass_T = FindViewById<LinearLayout>(Resource.Id.llPass_T);
            //版本更新
            llWaitUpdate_T = FindViewById<LinearLayout>(Resource.Id.llWaitUpdate_T);
            Main_pbUpdate_ProgressBar = FindViewById<ProgressBar>(Resource.Id.Main_pbUpdate_ProgressBar);
            Main_pbLoadWait_ProgressBar = FindViewById<ProgressBar>(Resource.Id.Main_pbLoadWait_ProgressBar);

            tvRoleLogin = FindViewById<TextView>(Resource.Id.tvRoleLogin);

            btnLogin_C = FindViewById<Button>(Resource.Id.btnLogin_C);
            btnLogin_C.Click += btnLogin_Click;

            btnBackPass_T = FindViewById<Button>(Resource.Id.btnBackPass_T);
            btnBackPass_T.Click += btnBackPass_Click;

            tboxID_I = FindViewById<EditText>(Resource.Id.tboxID_I);
            // Leaving the ID box triggers a photo lookup for the typed ID under the current role;
            // clearing the box restores the default picture.
            tboxID_I.FocusChange += TboxID_I_FocusChange;
            tboxID_I.TextChanged += TboxID_I_TextChanged;
            tboxPass_I = FindViewById<EditText>(Resource.Id.tboxPass_I);
            cboxIsSavePass_T = FindViewById<CheckBox>(Resource.Id.cboxIsSavePass_T);

            Main_TvUpdate_T = FindViewById<TextView>(Resource.Id.Main_TvUpdate_T);

            Login_Photo = FindViewById<ImageView>(Resource.Id.Login_Photo);

            //新版更新
            LayoutInflater inflater = (LayoutInflater)LayoutInflater.From(this);
            // The update prompt is built once here; run_Version only fills in its text and buttons
            // before showing it.
            content = inflater.Inflate(Resource.Layout.Dialog_Model, null);
            //支持KITKAT
            alertDialog = new AlertDialog.Builder(this).Create();
            textView = content.FindViewById(Resource.Id.tv_content) as TextView;
            alertTitle = content.FindViewById(Resource.Id.alertTitle) as TextView;
            Dialog_button1 = content.FindViewById(Resource.Id.button1) as Button;
            Dialog_button2 = content.FindViewById(Resource.Id.button2) as Button;

            //得到当前版本
            Android.Content.PM.PackageInfo pInfo = PackageManager.GetPackageInfo(PackageName, Android.Content.PM.PackageInfoFlags.Activities);
            CurrentVersionName = pInfo.VersionName;
            //绑定账套
            AL.Clear();
            // Spinner rows are added in DT_DataSetID row order, so the selection handlers and
            // runLogin use a spinner position directly as a row index.
            for (int j = 0; j < Guide.DT_DataSetID.Rows.Count; j++)
            {
                AL.Add(Guide.DT_DataSetID.Rows[j]["DataSetName"].ToString());
            }
            AA = new ArrayAdapter(this, Resource.Layout.Spinner_item, AL);
            AA.SetDropDownViewResource(Resource.Layout.Spinner_item_dropdown);
            spDataSetID_T.Adapter = AA;

            //绑定教学部门登录
            BindDepCode();
            //绑定角色
            BindCboxRole();
            // Restoring saved values needs the spinners bound above. OnCreate already runs on the
            // UI thread, so this block runs at once. The version check starts only when
            // GetLocalInfo finds a saved data set and nothing throws.
            RunOnUiThread(() =>
            {
                if (GetLocalInfo())
                {
                    Update_Version();
                }
            });

            // The alias thread is static and marked as background, so it is created once per
            // process and does not keep the process alive.
            if (thListenSet_Alias == null)
            {
                thListenSet_Alias = new Thread(Alias);
                thListenSet_Alias.IsBackground = true;
                thListenSet_Alias.Start();
            }
        }


        //设置或取消账户别名
        private static Thread thListenSet_Alias = null;
        /// <summary>
        /// thListenSignSet_Alias keeps the loop running; runLogin sets thStateSet_Alias after a
        /// successful login, and the loop clears it once the alias work is done.
        /// </summary>
        private static bool thListenSignSet_Alias = true;
        private static bool thStateSet_Alias = false;
        /// <summary>
        /// Polls the request flag. When it is set, the loop waits SenseSeparate and deletes the
        /// alias on the UI thread. For roles 1 and 2 it then waits again and sets the alias to the
        /// logged-in account; role 3 ends with the alias deleted. With 30000 ms that is about 30
        /// seconds to the delete and 60 to the set.
        /// </summary>
        void Alias()
        {
            while (thListenSignSet_Alias)
            {
                if (thStateSet_Alias)
                {
                    Thread.Sleep(SenseSeparate);
                    this.RunOnUiThread(() =>
                    {
                        Del_Alias();
                    });
                    if (Guide.CurrentRole == "1" || Guide.CurrentRole == "2")
                    {
                        Thread.Sleep(SenseSeparate);
                        RunOnUiThread(() =>
                        {
                            Set_Alias(DoWebService.CurrentUser.Account);
                        });
                    }

                    // The flag is cleared only after both steps, so a request set again while this
                    // pass is sleeping is absorbed by this same pass.
                    thStateSet_Alias = false;
                }
            }
        }

        private void TboxID_I_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            if (tboxID_I.Text.Length == 0)
            {
                //用户名为空时默认头像
                Login_Photo.SetImageResource(Resource.Drawable.ic_cmnphotol);
            }
        }

        private void TboxID_I_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            if (!e.HasFocus)
            {
                // Losing focus is the only trigger for the lookup, so typing alone does not fetch
                // a photo.
                GetPhoto(Guide.CurrentRole, tboxID_I.Text.Trim());
            }
        }

        private void CboxDataSetID_T_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            //得到当前账套ID，
            DoWebService.CurrentUser.DBName = Guide.DT_DataSetID.Rows[e.Position]["DBName"].ToString();
            DoWebService.CurrentUser.DataSetID = Guide.DT_DataSetID.Rows[e.Position]["DataSetID"].ToString();
            DoWebService.CurrentUser.DataSetName = Guide.DT_DataSetID.Rows[e.Position]["DataSetName"].ToString();

            //绑定教学部门登录
            this.BindDepCode();
        }

        private void SaveLoginInfo(string DataSetID, string LogincDepCode, string CurrentRole, string ID, string Pass, int IsSavePass)
        {
        }

        /// <summary>
        /// Restores the last login from preferences. It returns false when no data set was saved
        /// (the lookup gives the 空值 default) or when anything throws, and true otherwise. For each
        /// saved value every matching spinner row is selected in turn, so with duplicate codes the
        /// last match stays selected.
        /// </summary>
        private bool GetLocalInfo()
        {
            //得到登录的账套
            try
            {
                string Local_DataSetID = GetLocalInfo("DataSetID");
                if (Local_DataSetID != "空值")
                {
                    DoWebService.CurrentUser.DataSetID = Local_DataSetID;
                    for (int i = 0; i < Guide.DT_DataSetID.Rows.Count; i++)
                    {
                        if (Guide.DT_DataSetID.Rows[i]["DataSetID"].ToString() == DoWebService.CurrentUser.DataSetID)
                        {
                            spDataSetID_T.SetSelection(i);
                        }
                    }
                }
                else
                {
                    return false;
                }

                //教学部
                CurrentLoginDepCode = GetLocalInfo("CurrentLoginDepCode");
                for (int i = 0; i < Guide.DT_LoginDepCode.Rows.Count; i++)
                {
                    if (Guide.DT_LoginDepCode.Rows[i]["cDepCode"].ToString() == CurrentLoginDepCode)
                    {
                        spcDepCode_T.SetSelection(i);
                    }
                }

                //角色
                Guide.CurrentRole = GetLocalInfo("CurrentRole");
                for (int i = 0; i < Guide.DT_CurrentRole.Rows.Count; i++)
                {
                    if (Guide.DT_CurrentRole.Rows[i]["Value"].ToString() == Guide.CurrentRole)
                    {
                        spRole_T.SetSelection(i);
                    }
                }

                string cID = GetLocalInfo("ID");
                // The photo is looked up for the saved ID even when the ID itself is not put back
                // into the box.
                GetPhoto(Guide.CurrentRole, cID);

                // The stored password is decoded at once, but it and the ID are copied into the
                // boxes only when the saved IsSavePass flag is 1.
                string cPass = CEncoder.Decode(GetLocalInfo("Pass"));
                cboxIsSavePass_T.Checked = GetLocalInfo("IsSavePass") == "1" ? true : false;
                if (cboxIsSavePass_T.Checked)
                {
                    tboxID_I.Text = cID;
                    // Placing the caret at the end lets the user keep typing after the restored
                    // text.
                    tboxID_I.SetSelection(tboxID_I.Text.Length);

                    tboxPass_I.Text = cPass;
                    tboxPass_I.SetSelection(tboxPass_I.Text.Length);
                }
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Doubles single quotes so a value can sit inside a quoted SQL literal: O'Brien becomes
        /// O''Brien. Null stays null, and string.Format writes a null argument as an empty string.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Runs as async void from the focus handler and GetLocalInfo, so callers never wait for
        /// it. Roles 1 and 3 look up tb_Person by StudentID inside the chosen data set. Role 2
        /// looks up tb_MyUser by Account where DataSets contains the data set ID. Any other role
        /// shows the default picture, and an empty ID returns at once.
        /// </summary>
        private async void GetPhoto(string CurrentRole, string ID)
        {
            if (string.IsNullOrEmpty(ID))
            {
                return;
            }
            L.Clear();
            switch (CurrentRole)
            {
                case "1":
                    strsql = string.Format(@"SELECT   Photo, ID_Photo, HeadPortrait_Photo
                                    FROM      tb_Person
                                    WHERE   (StudentID = N'{0}') AND (DataSetID = '{1}')", SqlText(ID), DoWebService.CurrentUser.DataSetID);
                    L.Add(strsql);
                    break;
                case "3":
                    strsql = string.Format(@"SELECT   Photo, ID_Photo, HeadPortrait_Photo
                                    FROM      tb_Person
                                    WHERE   (StudentID = N'{0}') AND (DataSetID = '{1}')", SqlText(ID), DoWebService.CurrentUser.DataSetID);
                    L.Add(strsql);
                    break;
                case "2":
                    strsql = string.Format(@"SELECT   Photo, ID_Photo, HeadPortrait_Photo
                                    FROM      tb_MyUser
                                    WHERE   (Account = N'{0}') AND (DataSets  like '%{1}%')", SqlText(ID), DoWebService.CurrentUser.DataSetID);
                    L.Add(strsql);
                    break;
                default:
                    Login_Photo.SetImageResource(Resource.Drawable.ic_cmnphotol);
                    return;
            }
            // L holds only one statement here, so the join passes it through unchanged. A null
            // DataSet or zero rows fall back to the default picture.
            DS = DoWebService.GetSqlDataSet(DoWebService.CurrentUser, string.Join("; ", L.ToArray()), out Error);
            if (DS == null)
            {
                Login_Photo.SetImageResource(Resource.Drawable.ic_cmnphotol);
                return;
            }
            if (DS.Tables[0].Rows.Count == 0)
            {
                Login_Photo.SetImageResource(Resource.Drawable.ic_cmnphotol);
                return;
            }
            //自定义头像优先
            PicName = DS.Tables[0].Rows[0]["HeadPortrait_Photo"].ToString();
            if (!string.IsNullOrEmpty(PicName))
            {
                try
                {
                    Login_Photo.SetImageBitmap(await CEncoder.GetImageBitmapFromUrl(string.Format(CommonParameters.httpServerUri, PicName)));
                }
                catch
                {
                }
                // The return follows the try even when loading fails, so a failed download for a
                // non-empty name keeps the previous picture and does not move on to the next
                // column.
                return;
            }
            //一寸照其次
            PicName = DS.Tables[0].Rows[0]["Photo"].ToString();
            if (!string.IsNullOrEmpty(PicName))
            {
                try
                {
                    Login_Photo.SetImageBitmap(await CEncoder.GetImageBitmapFromUrl(string.Format(CommonParameters.httpServerUri, PicName)));
                }
                catch
                {
                }
                return;
            }
            //最后是校徽照
            PicName = DS.Tables[0].Rows[0]["ID_Photo"].ToString();
            if (!string.IsNullOrEmpty(PicName))
            {
                try
                {
                    Login_Photo.SetImageBitmap(await CEncoder.GetImageBitmapFromUrl(string.Format(CommonParameters.httpServerUri, PicName)));
                }
                catch
                {
                }
                return;
            }
            // Reached only when all three columns are empty.
            Login_Photo.SetImageResource(Resource.Drawable.ic_cmnphotol);
        }

        /// <summary>
        /// Fills the role spinner from the Name column of DT_CurrentRole; the handlers then read
        /// the Value and Value1 columns of the same row index.
        /// </summary>
        private void BindCboxRole()
        {
            AL.Clear();
            for (int i = 0; i < Guide.DT_CurrentRole.Rows.Count; i++)
            {
                AL.Add(Guide.DT_CurrentRole.Rows[i]["Name"].ToString());
            }
            AA = new ArrayAdapter(this, Resource.Layout.Spinner_item, AL);
            AA.SetDropDownViewResource(Resource.Layout.Spinner_item_dropdown);
            spRole_T.Adapter = AA;
        }

        /// <summary>
        /// Rebuilds the department spinner and reselects CurrentLoginDepCode. It runs from OnCreate
        /// and on every data set change, which is why the selection is reapplied after each
        /// rebuild.
        /// </summary>
        private void BindDepCode()
        {
            AL.Clear();
            for (int i = 0; i < Guide.DT_LoginDepCode.Rows.Count; i++)
            {
                AL.Add(Guide.DT_LoginDepCode.Rows[i]["cDepName"].ToString());
            }
            AA = new ArrayAdapter(this, Resource.Layout.Spinner_item, AL);
            AA.SetDropDownViewResource(Resource.Layout.Spinner_item_dropdown);
            spcDepCode_T.Adapter = AA;

            for (int i = 0; i < Guide.DT_LoginDepCode.Rows.Count; i++)
            {
                if (Guide.DT_LoginDepCode.Rows[i]["cDepCode"].ToString() == CurrentLoginDepCode)
                {
                    spcDepCode_T.SetSelection(i);
                }
            }
        }

        /// <summary>
        /// Reads the role value through the spinner's current position rather than e.Position.
        /// Roles 1 and 2 show the password area and the recovery button, and role 2 also shows the
        /// department choice. Role 3 hides password, department and recovery, matching runLogin,
        /// which checks no password for role 3. Other values leave the layout unchanged.
        /// </summary>
        private void cboxRole_T_SelectedIndexChanged(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            Guide.CurrentRole = Guide.DT_CurrentRole.Rows[spRole_T.SelectedItemPosition]["Value"].ToString();

            switch (Guide.CurrentRole)
            {
                case "1":
                    tvRoleLogin.Text = "学号:";
                    tboxID_I.Hint = "请输入学号";
                    llcDepCode_T.Visibility = ViewStates.Gone;
                    llPass_T.Visibility = ViewStates.Visible;
                    btnBackPass_T.Visibility = ViewStates.Visible;
                    break;
                case "2":
                    tvRoleLogin.Text = "工号:";
                    tboxID_I.Hint = "请输入工号";
                    llcDepCode_T.Visibility = ViewStates.Visible;
                    llPass_T.Visibility = ViewStates.Visible;
                    btnBackPass_T.Visibility = ViewStates.Visible;
                    break;
                case "3":
                    tvRoleLogin.Text = "学号:";
                    tboxID_I.Hint = "请输入孩子的学号";
                    llcDepCode_T.Visibility = ViewStates.Gone;
                    llPass_T.Visibility = ViewStates.Gone;
                    btnBackPass_T.Visibility = ViewStates.Gone;
                    break;
            }
        }

        /// <summary>
        /// Clicks within 500 ms of the last accepted one are ignored. The wait spinner is shown,
        /// then runLogin runs on a new thread so the network query does not block the UI; runLogin
        /// hides the spinner through Gone on every exit.
        /// </summary>
        private void btnLogin_Click(object sender, EventArgs e)
        {
            if (Utils.isFastDoubleClick())
            {
                return;
            }

            base.RunOnUiThread(() =>
            {
                Main_pbLoadWait_ProgressBar.Visibility = ViewStates.Visible;
            });
            new System.Threading.Thread(new System.Threading.ThreadStart(this.runLogin)).Start();
        }

        /// <summary>
        /// Each alias call bumps the shared sequence number first, so every request passed to
        /// handleAction carries a new number.
        /// </summary>
        private void Del_Alias()
        {
            //删除别名
            TagAliasOperatorHelper.sequence++;
            TagAliasOperatorHelper.TagAliasBean tagAliasBean = new TagAliasOperatorHelper.TagAliasBean();
            tagAliasBean.action = TagAliasOperatorHelper.ACTION_DELETE;
            tagAliasBean.isAliasAction = true;
            TagAliasOperatorHelper.Instance.handleAction(ApplicationContext, TagAliasOperatorHelper.sequence, tagAliasBean);
        }

        private void Set_Alias(string Value)
        {
            //传入别名
            TagAliasOperatorHelper.sequence++;
            TagAliasOperatorHelper.TagAliasBean tagAliasBean = new TagAliasOperatorHelper.TagAliasBean();
            tagAliasBean.action = TagAliasOperatorHelper.ACTION_SET;
            tagAliasBean.alias = Value;
            tagAliasBean.isAliasAction = true;
            TagAliasOperatorHelper.Instance.handleAction(ApplicationContext, TagAliasOperatorHelper.sequence, tagAliasBean);
        }

        /// <summary>
        /// Returns the alias field of the bean after handleAction returns; the code here never sets
        /// an alias on it.
        /// </summary>
        private string Get_Alias()
        {
            //获取别名
            TagAliasOperatorHelper.sequence++;
            TagAliasOperatorHelper.TagAliasBean tagAliasBean = new TagAliasOperatorHelper.TagAliasBean();
            tagAliasBean.action = TagAliasOperatorHelper.ACTION_GET;
            tagAliasBean.isAliasAction = true;
            TagAliasOperatorHelper.Instance.handleAction(ApplicationContext, TagAliasOperatorHelper.sequence, tagAliasBean);
            return tagAliasBean.alias;
        }


        //找回密码
        private void btnBackPass_Click(object sender, EventArgs e)
        {
            // Builds a fresh recovery dialog on each click. Its role spinner lists every role
            // except the one named 家长. Its button checks the two-hour limit and then sends the
            // stored password by SMS to the phone on record.
            View content = LayoutInflater.Inflate(Resource.Layout.Backup_Pass, null);
            AlertDialog alertDialog = new AlertDialog.Builder(this).Create();
            Button Back_button1 = content.FindViewById(Resource.Id.btn_BackPass_1)as Button;

            imm.ToggleSoftInput(ShowFlags.Forced, HideSoftInputFlags.None);
            //账号
            tboxAccount_Back_T = content.FindViewById(Resource.Id.tboxAccount_Back_T) as EditText;
            //角色
            spRole_Back_T = content.FindViewById(Resource.Id.spRole_Back_T)as Spinner;
            AL.Clear();
            for (int i = 0; i < Guide.DT_CurrentRole.Rows.Count; i++)
            {
                // Rows named 家长 are left out, so spinner positions match DT_CurrentRole rows only
                // up to the first omitted row, while SpRole_Back_T_ItemSelected indexes the table
                // by spinner position.
                if (Guide.DT_CurrentRole.Rows[i]["Name"].ToString() != "家长")
                {
                    AL.Add(Guide.DT_CurrentRole.Rows[i]["Name"].ToString());
                }
            }
            AA = new ArrayAdapter(this, Resource.Layout.Spinner_item, AL);
            AA.SetDropDownViewResource(Resource.Layout.Spinner_item_dropdown);
            spRole_Back_T.Adapter = AA;
            // The handler also sets BackPass_Role. Until the spinner reports a selection, the send
            // button does nothing, because neither role branch matches.
            spRole_Back_T.ItemSelected += SpRole_Back_T_ItemSelected;

            tvRoleLogin_Back_T = content.FindViewById(Resource.Id.tvRoleLogin_Back_T) as TextView;
            tboxTel_Back_T = content.FindViewById(Resource.Id.tboxTel_Back_T) as EditText;
            spDataSetID_Back_T = content.FindViewById(Resource.Id.spDataSetID_Back_T) as Spinner;
            Rl_Back_T = content.FindViewById(Resource.Id.Rl_Back_T) as RelativeLayout;
            LLStudent_Back_T = content.FindViewById(Resource.Id.LLStudent_Back_T) as LinearLayout;
            // Info receives the service's message from SendPassSMS and IsSuccess its result; both
            // role branches below share them through the closure.
            string Info = "";
            bool IsSuccess = false;
            //绑定账套
            if (Guide.DT_DataSetID.Rows.Count == 0)
            {
                ConnectionShowAlert(string.Format("{0}", "没有账套信息，请与系统管理员联系！"), "提示");
                return;
            }

            AL.Clear();

            for (int j = 0; j < Guide.DT_DataSetID.Rows.Count; j++)
            {
                AL.Add(Guide.DT_DataSetID.Rows[j]["DataSetName"].ToString());
            }
            AA = new ArrayAdapter(this, Resource.Layout.Spinner_item, AL);
            AA.SetDropDownViewResource(Resource.Layout.Spinner_item_dropdown);
            // This data set spinner is filled but has no handler; the queries below filter by
            // DoWebService.CurrentUser.DataSetID, which follows the choice made on the main
            // screen.
            spDataSetID_Back_T.Adapter = AA;

            Back_button1.Click += delegate
            {
                // Role 1 needs both the student ID and the phone, and both must match a tb_Person
                // row of the current data set.
                if (BackPass_Role == "1")
                {
                    if (string.IsNullOrEmpty(tboxAccount_Back_T.Text.Trim()) || string.IsNullOrEmpty(tboxTel_Back_T.Text.Trim()))
                    {
                        ShowAlert("学号和电话不能为空！", "提示");
                        return;
                    }
                    strsql = string.Format(@"SELECT   isid, Password, Name, SendSMSDateTime, Tel, StudentID
                                                    FROM      tb_Person
                                                    WHERE   (DataSetID = '{0}') AND (StudentID = N'{1}') AND (Tel = N'{2}')", DoWebService.CurrentUser.DataSetID, SqlText(tboxAccount_Back_T.Text.Trim()), SqlText(tboxTel_Back_T.Text.Trim()));
                    DS = DoWebService.GetSqlDataSet(DoWebService.CurrentUser, strsql, out Error);
                    // Any Error text other than the sentinel 没有错误! is shown and stops the flow.
                    if (Error != "没有错误!")
                    {
                        ShowAlert(string.Format("{0}", Error), "提示");
                        return;
                    }
                    // An empty result means the ID and phone do not match; otherwise only the
                    // first row is used.
                    if (DS.Tables[0].Rows.Count == 0)
                    {
                        ShowAlert("学号或电话有误，请检查或联系班主任找回。", "提示");
                        return;
                    }
                    //两小时内只能发一次短信
                    if (DS.Tables[0].Rows[0]["SendSMSDateTime"] == null ||
                        string.IsNullOrEmpty(DS.Tables[0].Rows[0]["SendSMSDateTime"].ToString()) ||
                        Convert.ToDateTime(DS.Tables[0].Rows[0]["SendSMSDateTime"].ToString()).AddHours(2) < DateTime.Now)
                    {
                        //发短信
                        IsSuccess = DoWebService.SendPassSMS(BackPass_Role, DS.Tables[0].Rows[0]["isid"].ToString(),
                                                             DS.Tables[0].Rows[0]["StudentID"].ToString(),
                                                             DS.Tables[0].Rows[0]["Name"].ToString(),
                                                             DS.Tables[0].Rows[0]["Tel"].ToString(),
                                                             DS.Tables[0].Rows[0]["Password"].ToString(),
                                                             DoWebService.CurrentUser.DataSetName, out Info);
                        // A send is allowed when the stored SendSMSDateTime is empty or more than
                        // two hours old. Example: after a send at 09:00, a request at 10:30 gets
                        // the wait message and one at 11:01 sends again. Only a successful send is
                        // recorded, by setting the time to the server's GETDATE().
                        if (IsSuccess)
                        {
                            //记录该用户刚刚发过短信
                            L.Clear();
                            strsql = string.Format(@"UPDATE  tb_Person
                                                    SET         SendSMSDateTime = GETDATE()
                                                    WHERE   (isid = {0})", DS.Tables[0].Rows[0]["isid"].ToString());
                            L.Add(strsql);
                            // A return of -1 from ExecSqlCommandExt counts as failure; the dialog
                            // then stays open and Info is not shown.
                            if (DoWebService.ExecSqlCommandExt(DoWebService.CurrentUser, L.ToArray(), out Error) == -1)
                            {
                                ShowAlert("网络不稳定或远程服务器正在维护，请稍后再试。", "提示");
                                return;
                            }
                        }
                        // Info is shown whether or not the send succeeded.
                        ShowAlert(Info, "提示");
                    }
                    else
                    {
                        ShowAlert("正在为您努力找回密码，请耐心等待，如两小时后未收到可联系班主任找回", "请稍后");
                    }

                    // After a send attempt or the wait message, the dialog closes and the password
                    // box is cleared and focused for the recovered password.
                    this.RunOnUiThread(() =>
                    {
                        alertDialog.Dismiss();
                    });

                    tboxPass_I.Text = "";
                    tboxPass_I.RequestFocus();
                }
                // Role 2 matches by phone alone among tb_MyUser rows whose DataSets contains the
                // data set ID. If several users share the phone, only the first row's details are
                // sent.
                if (BackPass_Role == "2")
                {
                    if (string.IsNullOrEmpty(tboxTel_Back_T.Text.Trim()))
                    {
                        ShowAlert("电话不能为空！", "提示");
                        return;
                    }
                    strsql = string.Format(@"SELECT   isid, Account, Password, UserName, Tel, SendSMSDateTime
                                                    FROM      tb_MyUser
                                                    WHERE   (DataSets  like '%{0}%') AND (Tel = N'{1}')", DoWebService.CurrentUser.DataSetID, SqlText(tboxTel_Back_T.Text.Trim()));
                    DS = DoWebService.GetSqlDataSet(DoWebService.CurrentUser, strsql, out Error);
                    if (Error != "没有错误!")
                    {
                        ShowAlert(string.Format("{0}", Error), "提示");
                        return;
                    }
                    if (DS.Tables[0].Rows.Count == 0)
                    {
                        ShowAlert("没有找到这个电话号码，请检查或联系学工管理员做电话号码登记。", "提示");
                        return;
                    }
                    //两小时内只能发一次短信
                    if (DS.Tables[0].Rows[0]["SendSMSDateTime"] == null ||
                        string.IsNullOrEmpty(DS.Tables[0].Rows[0]["SendSMSDateTime"].ToString()) ||
                        Convert.ToDateTime(DS.Tables[0].Rows[0]["SendSMSDateTime"].ToString()).AddHours(2) < DateTime.Now)
                    {
                        // tb_MyUser passwords are stored in the encoded form that runLogin
                        // compares against, so this value is decoded before it goes into the
                        // message; role 1 passes the tb_Person value as stored.
                        IsSuccess = DoWebService.SendPassSMS(BackPass_Role, DS.Tables[0].Rows[0]["isid"].ToString(),
                                                             DS.Tables[0].Rows[0]["Account"].ToString(),
                                                             DS.Tables[0].Rows[0]["UserName"].ToString(),
                                                             DS.Tables[0].Rows[0]["Tel"].ToString(),
                                                             CEncoder.Decode(DS.Tables[0].Rows[0]["Password"].ToString()),
                                                             DoWebService.CurrentUser.DataSetName, out Info);
                        if (IsSuccess)
                        {
                            //记录该用户刚刚发过短信
                            L.Clear();
                            strsql = string.Format(@"UPDATE  tb_MyUser
                                                    SET         SendSMSDateTime = GETDATE()
                                                    WHERE(isid = {0})", DS.Tables[0].Rows[0]["isid"].ToString());
                            L.Add(strsql);
                            if (DoWebService.ExecSqlCommandExt(DoWebService.CurrentUser, L.ToArray(), out Error) == -1)
                            {
                                ShowAlert("网络不稳定或远程服务器正在维护，请稍后再试。", "提示");
                                return;
                            }
                        }
                        ShowAlert(Info, "提示");
                    }
                    else
                    {
                        ShowAlert("正在为您努力找回密码，请耐心等待，如两小时后未收到可联系学工管理员", "请稍后");
                    }

                    this.RunOnUiThread(() =>
                    {
                        alertDialog.Dismiss();
                    });

                    tboxPass_I.Text = "";
                    tboxPass_I.RequestFocus();
                }

            };

            alertDialog.SetView(content);
            RunOnUiThread(() =>
            {
                alertDialog.Show();
                alertDialog.Window.SetBackgroundDrawable(null);
                alertDialog.Window.SetDimAmount(0.4f);
            });
        }

        private void SpRole_Back_T_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            // Indexes DT_CurrentRole by spinner position (see the 家长 filter in btnBackPass_Click).
            // Role 1 shows the student ID row and focuses it; role 2 hides it.
            BackPass_Role = Guide.DT_CurrentRole.Rows[e.Position]["Value"].ToString();

            switch (BackPass_Role)
            {
                case "1":
                    tvRoleLogin_Back_T.Text = "学号:";
                    LLStudent_Back_T.Visibility = ViewStates.Visible;
                    tboxAccount_Back_T.RequestFocus();
                    break;
                case "2":
                    tvRoleLogin_Back_T.Text = "工号:";
                    LLStudent_Back_T.Visibility = ViewStates.Gone;
                    break;
            }
        }

        //弹出键盘
        private void displayInput()
        {
            // Toggles the keyboard only when the input method manager reports itself active.
            InputMethodManager inputMethodManager = (InputMethodManager)GetSystemService(Context.InputMethodService);
            if (inputMethodManager.IsActive)
                inputMethodManager.ToggleSoftInput(ShowFlags.Implicit, HideSoftInputFlags.NotAlways);
        }

        /// <summary>
        /// Runs on a worker thread started by btnLogin_Click. It builds one SQL batch for the
        /// selected role and sends it in a single GetSqlDataSet call. If the first table has a row,
        /// it copies that row into DoWebService.CurrentUser and Guide, saves preferences and starts
        /// MenuMain. Every failure path calls Gone, shows a message and returns without saving
        /// anything.
        /// </summary>
        public void runLogin()
        {

            // LoginType is set before the query, so it changes even when the login then fails.
            DoWebService.CurrentUser.LoginType = Guide.CurrentRole;

            L.Clear();

            #region 校验登录

            string c_Pass;
            if (Guide.CurrentRole == "1")
            {
                // Role 1 compares the typed password as plain text with single quotes removed, so
                // a'b is checked as ab.
                c_Pass = tboxPass_I.Text.Trim().Replace("'", "");
                strsql = string.Format(@"SELECT   tb_Person.isid, tb_Person.StudentID, tb_Person.Code, tb_Person.Name, tb_Person.Sex, tb_Person.DateOfBirth, 
                                                        tb_Person.Nationality, tb_Person.ID_Number, tb_Person.PoliticalStatus, tb_Person.Password, tb_Person.Tel, 
                                                        tb_Person.FatherTel, tb_Person.MotherTel, tb_Person.QQ, tb_Person.Email, tb_Person.Photo, 
                                                        tb_Person.ConstructionBank, tb_Person.HomeAddress, tb_Person.ResidentialAddress, tb_Person.CandidateType_ID, 
                                                        tb_Person.TicketNumber, tb_Person.SchoolOfGraduation, tb_Person.SpecialSkill, tb_Person.AccountNo, 
                                                        tb_Person.DataSetID, tb_Person.cDepCode, Department.cDepName, tb_Person.Grade_ID, Department.ServiceMode, Department.ServicePeriod_StartDate, Department.ServicePeriod_EndDate, 
                                                        tb_Person.ResidentialAddressName, Parameters_Grade.Name AS Grade_Name, tb_Person.Professional_ID, 
                                                        Professional.Name AS Professional_Name, tb_Person.Classes_ID, Classes.Name AS Classes_Name, 
                                                        tb_Person.Classes_Role, tb_Person.College_Role, tb_Person.IsDele, tb_Person.AuditingStatus, 
                                                        tb_Person.RegisterStatus, Classes.MyUser_ID AS MyUser_isid, tb_MyUser.UserName AS MyUser_Name, 
                                                        aa.ActualDispositionName, tb_Person_College_Role_Permissions.Dormitory
                                        FROM      tb_Person_College_Role_Permissions RIGHT OUTER JOIN
                                                        tb_Person INNER JOIN
                                                        Department ON tb_Person.cDepCode = Department.cDepCode INNER JOIN
                                                        Professional ON tb_Person.Professional_ID = Professional.ID INNER JOIN
                                                        Parameters AS Parameters_Grade ON tb_Person.Grade_ID = Parameters_Grade.Value ON 
                                                        tb_Person_College_Role_Permissions.isid = tb_Person.isid LEFT OUTER JOIN
                                                        tb_MyUser RIGHT OUTER JOIN
                                                        Classes ON tb_MyUser.isid = Classes.MyUser_ID ON tb_Person.Classes_ID = Classes.ID LEFT OUTER JOIN
                                                            (SELECT   Name AS ActualDispositionName, Value
                                                             FROM      Parameters
                                                             WHERE   (ID = 65)) AS aa ON aa.Value = tb_Person.ActualDispositionID
                                        WHERE   (Parameters_Grade.ID = 37) AND (tb_Person.IsDele = 0) AND (tb_Person.RegisterStatus = 1) AND (Department.IsEnable = 1) AND 
                                                        (tb_Person.DataSetID = '{2}') AND (tb_Person.StudentID = N'{0}') AND (tb_Person.Password = N'{1}')",
                                    SqlText(tboxID_I.Text.Trim()), c_Pass, DoWebService.CurrentUser.DataSetID);

                // Role 1 sends four statements. Table 0 is the person row and table 1 holds
                // department settings from Parameters ID 55. Tables 2 and 3 are the role tables
                // from IDs 40 and 41, and the menu merge below depends on this order.
                L.Add(strsql);

                strsql = string.Format(@"SELECT    Name, Value, Value1, Value2, cDepCode
                                    FROM      Parameters
                                    WHERE   (ID = 55) AND (IsDelete = 0) AND (Status = 1)
                                    ORDER BY Sort");
                L.Add(strsql);
                strsql = string.Format(@"SELECT    Name, Value, Value1, Value2
                                    FROM      Parameters
                                    WHERE   (ID = 40) AND (IsDelete = 0) AND (Status = 1)
                                    ORDER BY Sort");
                L.Add(strsql);
                strsql = string.Format(@"SELECT    Name, Value, Value1, Value2
                                    FROM      Parameters
                                    WHERE   (ID = 41) AND (IsDelete = 0) AND (Status = 1)
                                    ORDER BY Sort");
                L.Add(strsql);



            }
            if (Guide.CurrentRole == "2")
            {
                // Role 2 compares the encoded form of the typed password with tb_MyUser.Password.
                // The Department.IsEnable filter also drops users whose department has no match in
                // the outer join.
                c_Pass = CEncoder.Encode(tboxPass_I.Text.Trim());
                strsql = string.Format(@"SELECT   tb_MyUser.*, Department.cDepName, Department.ServiceMode, Department.ServicePeriod_StartDate, Department.ServicePeriod_EndDate 
                                        FROM      tb_MyUser LEFT OUTER JOIN
                                                        Department ON tb_MyUser.cDepCode = Department.cDepCode
                                        WHERE   (tb_MyUser.IsDel = 0) AND (tb_MyUser.IsLocked = 0) AND (tb_MyUser.DataSets like '%{2}%') AND (tb_MyUser.Account = N'{0}') AND (tb_MyUser.Password = N'{1}') AND (Department.IsEnable = 1)",
                                   SqlText(tboxID_I.Text.Trim()), c_Pass, DoWebService.CurrentUser.DataSetID);
                L.Add(strsql);
            }
            // Role 3 checks only the student ID within the data set; no password is compared.
            if (Guide.CurrentRole == "3")
            {
                strsql = string.Format(@"SELECT   tb_Person.isid, tb_Person.StudentID, tb_Person.Code, tb_Person.Name, tb_Person.Sex, tb_Person.DateOfBirth, 
                                                        tb_Person.Nationality, tb_Person.ID_Number, tb_Person.PoliticalStatus, tb_Person.Password, tb_Person.Tel, 
                                                        tb_Person.FatherTel, tb_Person.MotherTel, tb_Person.QQ, tb_Person.Email, tb_Person.Photo, 
                                                        tb_Person.ConstructionBank, tb_Person.HomeAddress, tb_Person.ResidentialAddress, tb_Person.CandidateType_ID, 
                                                        tb_Person.TicketNumber, tb_Person.SchoolOfGraduation, tb_Person.SpecialSkill, tb_Person.AccountNo, 
                                                        tb_Person.DataSetID, tb_Person.cDepCode, Department.cDepName, tb_Person.Grade_ID, tb_Person.ResidentialAddressName, 
                                                        Parameters_Grade.Name AS Grade_Name, tb_Person.Professional_ID, Professional.Name AS Professional_Name, 
                                                        tb_Person.Classes_ID, Classes.Name AS Classes_Name, tb_Person.Classes_Role, tb_Person.College_Role, 
                                                        tb_Person.IsDele, tb_Person.AuditingStatus, tb_Person.RegisterStatus, Classes.MyUser_ID AS MyUser_isid, 
                                                        tb_MyUser.UserName AS MyUser_Name, Department.ServiceMode, Department.ServicePeriod_StartDate, Department.ServicePeriod_EndDate 
                                        FROM      tb_MyUser RIGHT OUTER JOIN
                                                        Classes ON tb_MyUser.isid = Classes.MyUser_ID RIGHT OUTER JOIN
                                                        tb_Person INNER JOIN
                                                        Department ON tb_Person.cDepCode = Department.cDepCode INNER JOIN
                                                        Professional ON tb_Person.Professional_ID = Professional.ID INNER JOIN
                                                        Parameters AS Parameters_Grade ON tb_Person.Grade_ID = Parameters_Grade.Value ON 
                                                        Classes.ID = tb_Person.Classes_ID
                                        WHERE   (Parameters_Grade.ID = 37) AND (tb_Person.IsDele = 0) AND (tb_Person.RegisterStatus = 1) AND (Department.IsEnable = 1) AND 
                                                        (tb_Person.DataSetID = '{1}') AND (tb_Person.StudentID = N'{0}')",
                                   SqlText(tboxID_I.Text.Trim()), DoWebService.CurrentUser.DataSetID);
                L.Add(strsql);
            }


            // Statements are joined with a semicolon into one batch, and each SELECT comes back as
            // its own table in order. A null DataSet means the call failed, and Error holds the
            // reason.
            DS = DoWebService.GetSqlDataSet(DoWebService.CurrentUser, string.Join(";", L.ToArray()), out Error);
            if (DS == null)
            {
                Gone();
                this.RunOnUiThread(() =>
                {
                    ShowAlert(Error, "提示");
                });
                return;
            }
            DT = DS.Tables[0];
            // No matching row is reported as a wrong user name or password for every role,
            // including role 3, where only the ID is checked.
            if (DT.Rows.Count == 0)
            {
                Gone();
                this.RunOnUiThread(() =>
                {
                    ShowAlert("用户名或密码错误！", "提示");
                });
                return;
            }

            // ServiceMode 2 limits use to a period: the current time must lie strictly after
            // ServicePeriod_StartDate and strictly before ServicePeriod_EndDate. With a start of
            // 08:00 and an end of 18:00 on the same day, a login at exactly 18:00 is refused.
            if (DT.Rows[0]["ServiceMode"].ToString() == "2")
            {
                if (!(DateTime.Now > Convert.ToDateTime(DT.Rows[0]["ServicePeriod_StartDate"].ToString()) && DateTime.Now < Convert.ToDateTime(DT.Rows[0]["ServicePeriod_EndDate"].ToString())))
                {
                    Gone();
                    this.RunOnUiThread(() =>
                    {
                        ShowAlert("网络带宽受限或服务器故障，请联系管理员！", "提示");
                    });
                    return;
                }
            }


            if (Guide.CurrentRole == "1")
            {
                // Table 1 is searched for the student's department code. The first match's Value
                // becomes the attendance-record role type; a department with no row stops the
                // login.
                DataRow[] DataRow_Position2 = DS.Tables[1].Select(string.Format("cDepCode='{0}'", DT.Rows[0]["cDepCode"].ToString()));
                if (DataRow_Position2.Length == 0)
                {
                    Gone();
                    this.RunOnUiThread(() =>
                    {
                        ShowAlert("在参数设置中没有为这个学生所在的教学部门配置课堂考勤记载角色！", "提示");
                    });
                    return;
                }
                Guide.AttendClassStatusRecordRoleType = DataRow_Position2[0]["Value"].ToString();
                Guide.DT_College_Role = DS.Tables[2];
                Guide.DT_Classes_Role = DS.Tables[3];
                DoWebService.CurrentUser.isid = DT.Rows[0]["isid"].ToString();
                DoWebService.CurrentUser.Account = DT.Rows[0]["StudentID"].ToString();
                DoWebService.CurrentUser.Code = DT.Rows[0]["Code"].ToString();
                DoWebService.CurrentUser.Password = DT.Rows[0]["Password"].ToString();
                DoWebService.CurrentUser.AccountName = DT.Rows[0]["Name"].ToString();
                DoWebService.CurrentUser.MyUser_Name = DT.Rows[0]["MyUser_Name"].ToString();
                DoWebService.CurrentUser.MyUser_isid = DT.Rows[0]["MyUser_isid"].ToString();
                DoWebService.CurrentUser.cDepCode = DT.Rows[0]["cDepCode"].ToString();
                DoWebService.CurrentUser.cDepName = DT.Rows[0]["cDepName"].ToString();
                DoWebService.CurrentUser.Classes_ID = DT.Rows[0]["Classes_ID"].ToString();
                DoWebService.CurrentUser.Classes_Name = DT.Rows[0]["Classes_Name"].ToString();
                DoWebService.CurrentUser.Classes_Role = DT.Rows[0]["Classes_Role"].ToString();
                DoWebService.CurrentUser.College_Role = DT.Rows[0]["College_Role"].ToString();
                DoWebService.CurrentUser.Email = DT.Rows[0]["Email"].ToString();
                DoWebService.CurrentUser.Grade_ID = DT.Rows[0]["Grade_ID"].ToString();
                DoWebService.CurrentUser.Grade_Name = DT.Rows[0]["Grade_Name"].ToString();
                DoWebService.CurrentUser.Professional_ID = DT.Rows[0]["Professional_ID"].ToString();
                DoWebService.CurrentUser.Professional_Name = DT.Rows[0]["Professional_Name"].ToString();
                Guide.Message_Student_isid = DT.Rows[0]["isid"].ToString();
                Guide.Message_Student_ResidentialAddress = DT.Rows[0]["ResidentialAddress"].ToString();
                Guide.Message_Student_ResidentialAddressName = DT.Rows[0]["ResidentialAddressName"].ToString();
                Guide.Person_College_Role_Permissions_Dormitory = DT.Rows[0]["Dormitory"].ToString();

                // The menu starts as the Value1 list of the selected role row and grows with codes
                // from the person's roles below.
                Guide.Menu = Guide.DT_CurrentRole.Rows[spRole_T.SelectedItemPosition]["Value1"].ToString();

                //得到教学系或者学工系的角色判断权限
                string[] Temp_AttendClassStatusRecordRole2 = DoWebService.CurrentUser.College_Role.Split(',');
                if (Temp_AttendClassStatusRecordRole2.Length != 0)
                {
                    for (int i = 0; i < Temp_AttendClassStatusRecordRole2.Length - 1; i++)
                    {
                        AttendClassStatusRecordRole = Guide.DT_College_Role.Select(string.Format("Value='{0}'", Temp_AttendClassStatusRecordRole2[i]))[0]["Value1"].ToString().Split(',');
                        for (int j = 0; j < AttendClassStatusRecordRole.Length; j++)
                        {
                            // Rules for each code of the role: M5 is skipped when the type is 1,
                            // and M5 turns type 3 into 2. M6 sets the daily-duty type to 2, and
                            // any code not yet in Menu is appended. Example: type 3, Menu M1 and
                            // codes M5,M6 give type 2, duty type 2 and Menu M1,M5,M6.
                            if (Guide.AttendClassStatusRecordRoleType == "1" && AttendClassStatusRecordRole[j] == "M5")
                            {

                            }
                            else
                            {
                                if (Guide.AttendClassStatusRecordRoleType == "3" && AttendClassStatusRecordRole[j] == "M5")
                                {
                                    Guide.AttendClassStatusRecordRoleType = "2";
                                }
                                if (AttendClassStatusRecordRole[j] == "M6")
                                {
                                    Guide.DailyDutyStatusRecordRoleType = "2";
                                }
                                if (Array.IndexOf(Guide.Menu.Split(','), AttendClassStatusRecordRole[j]) == -1)
                                {
                                    Guide.Menu = Guide.Menu + "," + AttendClassStatusRecordRole[j];
                                }
                            }
                        }
                    }
                }
                // Class roles follow the same pattern with mirrored rules: M5 is skipped when the
                // type is 2, type 3 becomes 1, and M6 sets the duty type to 1. College roles run
                // first, so under type 3 a college M5 turns the type into 2 and any class M5 is
                // then skipped.
                string[] Temp_AttendClassStatusRecordRole3 = DoWebService.CurrentUser.Classes_Role.Split(',');
                if (Temp_AttendClassStatusRecordRole3.Length != 0)
                {
                    for (int i = 0; i < Temp_AttendClassStatusRecordRole3.Length - 1; i++)
                    {
                        AttendClassStatusRecordRole = Guide.DT_Classes_Role.Select(string.Format("Value='{0}'", Temp_AttendClassStatusRecordRole3[i]))[0]["Value1"].ToString().Split(',');
                        for (int j = 0; j < AttendClassStatusRecordRole.Length; j++)
                        {
                            if (Guide.AttendClassStatusRecordRoleType == "2" && AttendClassStatusRecordRole[j] == "M5")
                            {

                            }
                            else
                            {
                                if (Guide.AttendClassStatusRecordRoleType == "3" && AttendClassStatusRecordRole[j] == "M5")
                                {
                                    Guide.AttendClassStatusRecordRoleType = "1";
                                }
                                if (AttendClassStatusRecordRole[j] == "M6")
                                {
                                    Guide.DailyDutyStatusRecordRoleType = "1";
                                }
                                if (Array.IndexOf(Guide.Menu.Split(','), AttendClassStatusRecordRole[j]) == -1)
                                {
                                    Guide.Menu = Guide.Menu + "," + AttendClassStatusRecordRole[j];
                                }
                            }

                        }
                    }
                }

                // For students this also records the device's line number, asking for the
                // phone-state permission first on API 23 and later.
                CheckAppPermissions(1);

                // Signals the alias thread, which acts after its SenseSeparate wait.
                thStateSet_Alias = true;  //通知子线程去设置或取消别名
            }
            if (Guide.CurrentRole == "2")
            {
                DoWebService.CurrentUser.isid = DT.Rows[0]["isid"].ToString();
                DoWebService.CurrentUser.Account = DT.Rows[0]["Account"].ToString();
                DoWebService.CurrentUser.Password = DT.Rows[0]["Password"].ToString();
                DoWebService.CurrentUser.AccountName = DT.Rows[0]["UserName"].ToString();
                DoWebService.CurrentUser.cDepCode = DT.Rows[0]["cDepCode"].ToString();
                DoWebService.CurrentUser.cDepName = DT.Rows[0]["cDepName"].ToString();
                // The login department comes from the department spinner and is kept separate from
                // the user's own cDepCode.
                DoWebService.CurrentUser.LogincDepCode = Guide.DT_LoginDepCode.Rows[spcDepCode_T.SelectedItemPosition]["cDepCode"].ToString();
                DoWebService.CurrentUser.LogincDepName = Guide.DT_LoginDepCode.Rows[spcDepCode_T.SelectedItemPosition]["cDepName"].ToString();
                DoWebService.CurrentUser.Email = DT.Rows[0]["Email"].ToString();
                DoWebService.CurrentUser.FlagAdmin = DT.Rows[0]["FlagAdmin"].ToString();

                Guide.Menu = Guide.DT_CurrentRole.Rows[spRole_T.SelectedItemPosition]["Value1"].ToString();
                // A user with IsAttendClassStatusRecordRole of 1 gets M5 added to the menu and
                // attendance type 4.
                if (DT.Rows[0]["IsAttendClassStatusRecordRole"].ToString() == "1")
                {
                    Guide.Menu += ",M5";
                    Guide.AttendClassStatusRecordRoleType = "4";
                }
                //登陆的次数加1
                CommonLogic.LoginAppCounter(DoWebService.CurrentUser.isid);

                thStateSet_Alias = true;  //通知子线程去设置或取消别名

            }
            if (Guide.CurrentRole == "3")
            {
                DoWebService.CurrentUser.isid = DT.Rows[0]["isid"].ToString();
                DoWebService.CurrentUser.Account = DT.Rows[0]["StudentID"].ToString();
                DoWebService.CurrentUser.Code = DT.Rows[0]["Code"].ToString();
                DoWebService.CurrentUser.Password = DT.Rows[0]["Password"].ToString();
                DoWebService.CurrentUser.AccountName = DT.Rows[0]["Name"].ToString();
                DoWebService.CurrentUser.MyUser_Name = DT.Rows[0]["MyUser_Name"].ToString();
                DoWebService.CurrentUser.MyUser_isid = DT.Rows[0]["MyUser_isid"].ToString();
                DoWebService.CurrentUser.cDepCode = DT.Rows[0]["cDepCode"].ToString();
                DoWebService.CurrentUser.cDepName = DT.Rows[0]["cDepName"].ToString();
                DoWebService.CurrentUser.Classes_ID = DT.Rows[0]["Classes_ID"].ToString();
                DoWebService.CurrentUser.Classes_Name = DT.Rows[0]["Classes_Name"].ToString();
                DoWebService.CurrentUser.Classes_Role = DT.Rows[0]["Classes_Role"].ToString();
                DoWebService.CurrentUser.College_Role = DT.Rows[0]["College_Role"].ToString();
                DoWebService.CurrentUser.Email = DT.Rows[0]["Email"].ToString();
                DoWebService.CurrentUser.Grade_ID = DT.Rows[0]["Grade_ID"].ToString();
                DoWebService.CurrentUser.Grade_Name = DT.Rows[0]["Grade_Name"].ToString();
                DoWebService.CurrentUser.Professional_ID = DT.Rows[0]["Professional_ID"].ToString();
                DoWebService.CurrentUser.Professional_Name = DT.Rows[0]["Professional_Name"].ToString();
                Guide.Message_Student_isid = DT.Rows[0]["isid"].ToString();
                Guide.Message_Student_ResidentialAddress = DT.Rows[0]["ResidentialAddress"].ToString();
                Guide.Message_Student_ResidentialAddressName = DT.Rows[0]["ResidentialAddressName"].ToString();


                // Role 3 adds no codes from role tables; its menu is the Value1 of the role row as
                // stored.
                Guide.Menu = Guide.DT_CurrentRole.Rows[spRole_T.SelectedItemPosition]["Value1"].ToString();

                thStateSet_Alias = true;  //通知子线程去设置或取消别名
            }

            if (cboxIsSavePass_T.Checked)
            {
                IsSavePass = 1;
            }
            else
            {
                IsSavePass = 0;
            }
            // These are saved only after a successful login, each in its own preferences file
            // named after its key. The password is stored encoded, and only when the save box is
            // checked; otherwise an empty string is stored.
            SaveLocalInfo("DataSetID", Guide.DT_DataSetID.Rows[spDataSetID_T.SelectedItemPosition]["DataSetID"].ToString());
            SaveLocalInfo("CurrentLoginDepCode", Guide.DT_LoginDepCode.Rows[spcDepCode_T.SelectedItemPosition]["cDepCode"].ToString());
            SaveLocalInfo("CurrentRole", Guide.CurrentRole);
            SaveLocalInfo("ID", tboxID_I.Text.Trim());
            SaveLocalInfo("Pass", IsSavePass == 1 ? CEncoder.Encode(tboxPass_I.Text.Trim()) : "");
            SaveLocalInfo("IsSavePass", IsSavePass.ToString());

            #endregion

            // The wait spinner is hidden before MenuMain starts; NoHistory then drops this screen
            // from the back stack.
            Gone();

            Intent MenuIntent = new Intent();
            MenuIntent.SetClass(this, typeof(MenuMain));
            StartActivity(MenuIntent);
        }

        #region 读取短信的权限
        /// <summary>
        /// Writes the SIM's Line1Number into LastLocalPhoneTel for the logged-in person; any
        /// exception is swallowed, so login goes on either way.
        /// </summary>
        private void GetReadPhoneState()
        {
            //获取手机SIM卡的号码
            TelephonyManager phoneMgr = (TelephonyManager)this.GetSystemService(Context.TelephonyService);
            try
            {
                L.Clear();
                strsql = string.Format(@"UPDATE  tb_Person
                                    SET             LastLocalPhoneTel = '{1}'
                                    WHERE   (isid = {0})", DoWebService.CurrentUser.isid, SqlText(phoneMgr.Line1Number));
                L.Add(strsql);
                DoWebService.ExecSqlCommandExt(DoWebService.CurrentUser, L.ToArray(), out Error);
            }
            catch
            {

            }
        }
        //发送短信的权限
        private void CheckAppPermissions(int requestCode)
        {
            // Request code 1 covers the phone-state read; code 2 covers an SMS to the number typed
            // in the recovery dialog. Below API 23 permissions are granted at install, so the
            // action runs directly. Otherwise a missing permission is requested, and the action
            // resumes in OnRequestPermissionsResult under the same code.
            if (requestCode == 1)
            {
                if ((int)Build.VERSION.SdkInt < 23)
                {
                    GetReadPhoneState();
                    return;
                }
                if (PackageManager.CheckPermission(Android.Manifest.Permission.ReadPhoneState, PackageName) != Android.Content.PM.Permission.Granted)
                {
                    string[] PERMISSIONS_STORAGE = {       Android.Manifest.Permission.ReadPhoneState  };
                    RequestPermissions(PERMISSIONS_STORAGE, requestCode);
                    return;
                }
                GetReadPhoneState();
            }
            if (requestCode == 2)
            {
                if ((int)Build.VERSION.SdkInt < 23)
                {
                    //发送短信
                    smsMan.SendTextMessage(tboxTel_Back_T.Text.Trim(), null, info, null, null);

                    // This toast reads Name from the first row of DS, so it expects the recovery
                    // query result to still be in DS.
                    Toast.MakeText(this, string.Format("{0}的密码已经发送到这个手机号上了,请注意查收。", DS.Tables[0].Rows[0]["Name"].ToString()), ToastLength.Long).Show();
                    return;
                }

                if (PackageManager.CheckPermission(Android.Manifest.Permission.SendSms, PackageName) != Android.Content.PM.Permission.Granted)
                {
                    string[] PERMISSIONS_STORAGE = {       Android.Manifest.Permission.SendSms   };
                    RequestPermissions(PERMISSIONS_STORAGE, requestCode);
                    return;
                }
                //发送短信
                smsMan.SendTextMessage(tboxTel_Back_T.Text.Trim(), null, info, null, null);
            }
        }

        //回调方法
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults)
        {
            // Acts only when exactly one permission was requested, matching the single-item arrays
            // above; a denial shows a toast and nothing is retried.
            if (requestCode == 1)
            {

                if (permissions.Length == 1)
                {
                    if (grantResults.Length >= 1 && grantResults[0] == Android.Content.PM.Permission.Granted)
                    {
                        GetReadPhoneState();
                    }
                    else
                    {
                        Toast.MakeText(this, string.Format("需要发送短信的权限，请重试并允许授权。"), ToastLength.Long).Show();
                    }
                }
            }
            if (requestCode == 2)
            {
                if (permissions.Length == 1)
                {
                    if (grantResults.Length >= 1 && grantResults[0] == Android.Content.PM.Permission.Granted)
                    {
                        //发送短信
                        smsMan.SendTextMessage(tboxTel_Back_T.Text.Trim(), null, info, null, null);
                    }
                    else
                    {
                        Toast.MakeText(this, string.Format("需要发送短信的权限，请重试并允许授权。"), ToastLength.Long).Show();
                    }
                }
            }
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        #endregion

        /// <summary>
        /// Posts to the UI thread, so runLogin can call it from its worker thread.
        /// </summary>
        private void Gone()
        {
            RunOnUiThread(() =>
            {
                Main_pbLoadWait_ProgressBar.Visibility = ViewStates.Gone;
            });
        }

        /// <summary>
        /// run_Version runs on its own thread so the parameter query does not block the UI.
        /// </summary>
        private void Update_Version()
        {

            new System.Threading.Thread(new System.Threading.ThreadStart(this.run_Version)).Start();
        }

        /// <summary>
        /// Values[0] of 1 shows the update prompt. Any other value skips it, and if the password
        /// was saved and Values[0] is not 2, logs in automatically. If the server version in
        /// Parameters 113 is greater than the installed VersionName, compared as doubles, the skip
        /// button is hidden and login disabled, so only upgrade remains. Otherwise skip closes the
        /// prompt and auto-logs in when the password was saved.
        /// </summary>
        public void run_Version()
        {
            if (Values[0].ToString() == "1")
            {
                //强制升级
                alertDialog.SetCancelable(false);

                alertTitle.Text = "学生通升级提示";

                Dialog_button1.Text = "升级";
                // Upgrade shows the download panel with Values[1], closes the prompt and starts
                // run on a new thread.
                Dialog_button1.Click += delegate
                {
                    RunOnUiThread(() =>
                    {
                        Main_TvUpdate_T.Text = Values[1].ToString();
                        llWaitUpdate_T.Visibility = ViewStates.Visible;
                    });

                    //取消点击框体对话框消失
                    alertDialog.Dismiss();
                    //取下载地址下载更新
                    new System.Threading.Thread(new System.Threading.ThreadStart(this.run)).Start();
                };
                // A service error shows a normal alert; a null or empty table shows
                // ConnectionShowAlert, whose button ends the process.
                DataTable dtVersion = DoWebService.GetSystemParameters(DoWebService.CurrentUser, "113", null, out Error);
                if (Error != "没有错误!")
                {
                    RunOnUiThread(() => ShowAlert(string.Format("{0}", Error), "提示"));
                    return;
                }
                if (dtVersion == null || dtVersion.Rows.Count == 0)
                {
                    RunOnUiThread(() => ConnectionShowAlert(string.Format("{0}", Error), "提示"));
                    return;
                }
                // Example: a server value of 2.5 against an installed 2.4 takes the forced branch;
                // 2.4 against 2.4 offers to skip.
                if (Convert.ToDouble(dtVersion.Rows[0]["Value"].ToString()) > Convert.ToDouble(CurrentVersionName))
                {
                    textView.Text = string.Format("{0}", dtVersion.Rows[0]["Value1"].ToString());
                    RunOnUiThread(() =>
                    {
                        btnLogin_C.Enabled = false;
                    });

                    Dialog_button2.Visibility = ViewStates.Gone;
                }
                else
                {
                    textView.Text = "有新版本，需要更新吗？";
                    Dialog_button2.Text = "跳过";
                    Dialog_button2.Click += delegate
                    {
                        alertDialog.Dismiss();
                        if (cboxIsSavePass_T.Checked)
                        {
                            base.RunOnUiThread(() =>
                            {
                                btnLogin_Click(null, null);
                            });
                        }
                    };
                }
                // Every dialog field used here refers to whatever OnCreate, ShowAlert or
                // ConnectionShowAlert built last.
                alertDialog.SetView(content);

                RunOnUiThread(() =>
                {
                    alertDialog.Show();
                    alertDialog.Window.SetBackgroundDrawable(null);
                    alertDialog.Window.SetDimAmount(0.4f);
                });

            }
            else
            {
                if (cboxIsSavePass_T.Checked && Values[0].ToString() != "2")
                {
                    base.RunOnUiThread(() =>
                    {
                        btnLogin_Click(null, null);
                    });
                }
            }
        }

        /// <summary>
        /// Builds a new one-button dialog on each call and stores it in the shared dialog fields;
        /// the button only dismisses it. The dialog is shown through RunOnUiThread, so worker
        /// threads can call this.
        /// </summary>
        public void ShowAlert(string message, string Title)
        {
            LayoutInflater inflater1 = (LayoutInflater)LayoutInflater.From(this);
            content = inflater1.Inflate(Resource.Layout.Dialog_Model, null);
            //支持KITKAT
            alertDialog = new AlertDialog.Builder(this).Create();
            textView = content.FindViewById(Resource.Id.tv_content) as TextView;
            alertTitle = content.FindViewById(Resource.Id.alertTitle) as TextView;
            Dialog_button1 = content.FindViewById(Resource.Id.button1) as Button;
            Dialog_button2 = content.FindViewById(Resource.Id.button2) as Button;

            alertTitle.Text = Title;
            textView.Text = message;

            Dialog_button1.Click += delegate
            {
                alertDialog.Dismiss();
            };
            Dialog_button2.Visibility = ViewStates.Gone;
            alertDialog.SetView(content);

            RunOnUiThread(() =>
            {
                alertDialog.Show();
                alertDialog.Window.SetBackgroundDrawable(null);
                alertDialog.Window.SetDimAmount(0.4f);
            });
        }

        /// <summary>
        /// Uses the same layout as ShowAlert, but its button kills the app's process, so it suits
        /// cases where the screen cannot continue.
        /// </summary>
        public void ConnectionShowAlert(string message, string Title)
        {
            LayoutInflater inflater1 = (LayoutInflater)LayoutInflater.From(this);
            content = inflater1.Inflate(Resource.Layout.Dialog_Model, null);
            //支持KITKAT
            alertDialog = new AlertDialog.Builder(this).Create();
            textView = content.FindViewById(Resource.Id.tv_content) as TextView;
            alertTitle = content.FindViewById(Resource.Id.alertTitle) as TextView;
            Dialog_button1 = content.FindViewById(Resource.Id.button1) as Button;
            Dialog_button2 = content.FindViewById(Resource.Id.button2) as Button;

            alertTitle.Text = Title;
            textView.Text = message;

            Dialog_button1.Click += delegate
            {
                Android.OS.Process.KillProcess(Android.OS.Process.MyPid());
            };
            Dialog_button2.Visibility = ViewStates.Gone;
            alertDialog.SetView(content);

            RunOnUiThread(() =>
            {
                alertDialog.Show();
                alertDialog.Window.SetBackgroundDrawable(null);
                alertDialog.Window.SetDimAmount(0.4f);
            });
        }

        /// <summary>
        /// Each key is read from a preferences file of the same name. A missing key returns the
        /// text 空值, which GetLocalInfo() treats as nothing saved.
        /// </summary>
        private string GetLocalInfo(string key)
        {
            ISharedPreferences sharedPreferences = this.GetSharedPreferences(key, FileCreationMode.Private);
            string value = sharedPreferences.GetString(key, "空值");
            return value;
        }

        /// <summary>
        /// Commit writes synchronously before returning, so the values are stored by the time
        /// runLogin moves on to MenuMain.
        /// </summary>
        private void SaveLocalInfo(string key, string value)
        {
            ISharedPreferences sharedPreferences = this.GetSharedPreferences(key, FileCreationMode.Private);
            ISharedPreferencesEditor editor = sharedPreferences.Edit();
            editor.PutString(key, value);
            editor.Commit();
        }

        //文件的下载
        public void run()
        {
            // Sets isFirstUse to 是 before downloading; this method runs on its own thread, started
            // from the upgrade button.
            SaveLocalInfo("isFirstUse", "是");//有新版本下载安装

            //下载
            int progress = 0;//更新进度
            int lengthofFile = 0; //文件大小

            // Downloads the package from CommonParameters.urlToDownload_Apk and writes it over any
            // earlier file, advancing the progress bar by the bytes read; the bar's maximum is the
            // reported content length.
            HttpURLConnection conn = (HttpURLConnection)new URL(CommonParameters.urlToDownload_Apk).OpenConnection();
            Stream inputStream = null;
            try
            {
                conn.Connect();
                inputStream = conn.InputStream;
                lengthofFile = conn.ContentLength;
                Main_pbUpdate_ProgressBar.Max = lengthofFile;

                // The directory is created when missing; when it already exists, an earlier
                // package file is deleted before FileMode.Create opens a new one.
                if (!Directory.Exists(CommonParameters.LocalLogindirPath))
                {
                    Directory.CreateDirectory(CommonParameters.LocalLogindirPath);
                }
                else
                {
                    if (System.IO.File.Exists(CommonParameters.LocalUpdatefilePath_Apk))
                    {
                        System.IO.File.Delete(CommonParameters.LocalUpdatefilePath_Apk);
                    }
                }

                using (var fileOutputStream = new FileStream(CommonParameters.LocalUpdatefilePath_Apk, FileMode.Create))
                {

                    byte[] buffer = new byte[512];
                    while (true)
                    {
                        int readCount = inputStream.Read(buffer, 0, 512);
                        // A read of 0 ends the loop, and adding it first leaves the total
                        // unchanged. Example: a 1300-byte file gives reads of 512, 512 and 276, so
                        // progress ends at 1300.
                        progress += readCount;
                        if (readCount <= 0)
                        {
                            break;
                        }
                        fileOutputStream.Write(buffer, 0, readCount);
                        if (Main_pbUpdate_ProgressBar != null)
                        {
                            Main_pbUpdate_ProgressBar.Progress = progress;

                        }
                    }
                }
            }
            catch
            {
                // Any failure hides the download panel, shows a retry message and skips
                // installation; finally still closes the stream and the connection.
                RunOnUiThread(() =>
                {
                    llWaitUpdate_T.Visibility = ViewStates.Gone;
                    ShowAlert("网络不稳定或远程服务器正在维护，请稍后再试。", "提示");
                });
                return;
            }
            finally
            {
                inputStream?.Close();
                conn.Disconnect();
            }
            // 安装新版本
            installApk(CommonParameters.LocalUpdatefilePath_Apk);
        }
        // 安装apk
        private void installApk(string filePath)
        {
            Context ctx = this;
            if (null == ctx)
            {
                return;
            }
            var file = new Java.IO.File(filePath);
            Android.Net.Uri uri;
            var intent = new Intent(Intent.ActionInstallPackage);
            intent.SetFlags(ActivityFlags.NewTask);
            if ((int)Build.VERSION.SdkInt >= 24)
            {
                intent.SetFlags(ActivityFlags.GrantReadUriPermission);
                uri = FileProvider.GetUriForFile(ctx, "taldefen.XST.fileProvider", file);
            }
            else
            {
                uri = Android.Net.Uri.FromFile(file);
            }
            intent.SetDataAndType(uri, "application/vnd.android.package-archive");
            ctx.StartActivity(intent);
        }
        //安全检测子线程
        private void SafetyInspection()
        {
            // Loops while Guide.thListenSignFingerprint is true and sleeps Guide.SenseSeparate
            // between checks. If a VPN or Wi-Fi proxy is found while the app is in the foreground,
            // it sets Guide.IsSVN, clears the loop flag so the thread ends, and opens
            // Login_Error_Info. In the background, continue goes straight to the next check
            // without the sleep.
            while (Guide.thListenSignFingerprint)
            {
                if (APP_WebServers.SafetyInspection.isVpnUsed(this) || APP_WebServers.SafetyInspection.isWifiProxy(this))
                {
                    if (isApplicationInTheBackground())
                    {
                        continue;
                    }
                    Guide.IsSVN = true;
                    Guide.thListenSignFingerprint = false;
                    RunOnUiThread(() =>
                    {
                        Intent gotoBdServicesIntent = new Intent();
                        gotoBdServicesIntent.SetClass(this, typeof(Login_Error_Info));
                        StartActivity(gotoBdServicesIntent);
                    });
                }
                Thread.Sleep(Guide.SenseSeparate);//线程睡眠
            }
        }
        /// <summary>
        /// 判断app是否在后台
        /// </summary>
        /// <returns></returns>
        private static bool isApplicationInTheBackground()
        {
            // GetMyMemoryState fills in the info for this process. Any importance other than
            // Foreground counts as background, so a visible but unfocused app counts too.
            ActivityManager.RunningAppProcessInfo runningAppProcessInfo = new ActivityManager.RunningAppProcessInfo();
            ActivityManager.GetMyMemoryState(runningAppProcessInfo);
            return runningAppProcessInfo.Importance == Importance.Foreground ? false : true;
        }

        /// <summary>
        /// 防止连续点击
        /// </summary>
        public class Utils
        {
            /// <summary>
            /// Static and shared by all callers, so the 500 ms window applies across every use of
            /// the check.
            /// </summary>
            private static long lastClickTime;

            public static bool isFastDoubleClick()
            {
                // Milliseconds since the Unix epoch. Clicks at 1000 and 1300 give 300 < 500, so
                // the second is rejected and lastClickTime stays 1000; a click at 1600 gives 600
                // and is accepted. A rejected click does not restart the window.
                long time = (long)(System.DateTime.UtcNow - new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc)).TotalMilliseconds;
                if (time - lastClickTime < 500)
                {
                    return true;
                }
                lastClickTime = time;
                return false;
            }
        }

        public override bool OnKeyDown([GeneratedEnum] Keycode keyCode, KeyEvent e)
        {
            return base.OnKeyDown(keyCode, e);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        private string channel_ID = "0"; //通信机制
    }
}
