using System;
using System.IO;
using System.Linq;
using System.Threading;
using Android.App;
using APP_WebServers;
using Xunit;

namespace XST.Tests
{
    [Collection("phone")]
    public class LoginTests
    {
        static string Version => Path.Combine(FileServers.Files, "DownLoad/SELTEFEN_Update/SELTEFEN_Android_Version.xml");
        static string Apk => Path.Combine(FileServers.Files, "DownLoad/SELTEFEN_Update/taldefen.XST-Signed.apk");

        [Fact]
        public void StartShowsLoginWithAccountSetsAndRoles()
        {
            var run = new DeviceRun();
            string screen = run.Start();
            Assert.IsType<MainActivity>(Host.Top);
            Assert.Contains("spDataSetID_T Spinner \"示范职业学校\" (1/1)", screen);
            Assert.Contains("spRole_T Spinner \"学生\" (1/3)", screen);
        }

        [Fact]
        public void StudentLogsInToMenuBuiltFromRoleAndCadreRoles()
        {
            var run = new DeviceRun();
            TestDb.Exec("UPDATE Parameters SET Value1 = 'M11,M12,M19,M22' WHERE ID = 112 AND Value = '1'", "UPDATE Parameters SET Value1 = Value1 || ',M1' WHERE ID = 41");
            run.Start();
            string screen = run.LogIn("学生", "2024001", "123456");
            Assert.IsType<MenuMain>(Host.Top);
            Assert.Contains("\"课堂请假\"", screen);    // M1 from the class role, though the menu holds M11
            Assert.Contains("本周五下午开展消防演练。", screen);
            Assert.DoesNotContain("上学期的公告。", screen);
            Assert.Contains("\"寝室报修\"", screen);      // M22: the student has a residential address
            Assert.Contains("\"寝室信息查询\"", screen);  // M25 from the college role
            Assert.Contains("\"班费\"", screen);          // M14 from the class role
        }

        [Fact]
        public void StaffLogsInWithEncodedPasswordAndLoginDepartment()
        {
            var run = new DeviceRun();
            run.Start();
            string screen = run.LogIn("教职工", "t001", "123456");
            Assert.IsType<MenuMain>(Host.Top);
            Assert.Equal("101", DoWebService.CurrentUser.LogincDepCode);
            Assert.Contains("周三例会改到报告厅。", screen);
            Assert.Contains("\"课堂考勤记载\"", screen);  // M5: the teacher records lesson attendance
        }

        [Fact]
        public void ParentLogsInWithTheStudentNumberOnly()
        {
            var run = new DeviceRun();
            run.Start();
            Assert.DoesNotContain("tboxPass_I", run.Do("pick spRole_T 家长"));
            System.Threading.Thread.Sleep(600);
            run.Do("type tboxID_I 2024001", "tap btnLogin_C");
            string screen = run.Until(() => Host.Top is MenuMain);
            Assert.IsType<MenuMain>(Host.Top);
            Assert.Contains("\"学生信息查询\"", screen);
            Assert.DoesNotContain("\"寝室报修\"", screen);
        }

        [Fact]
        public void WrongPasswordAndExpiredServicePeriodAreRefused()
        {
            var run = new DeviceRun();
            run.Start();
            Assert.Contains("用户名或密码错误！", run.LogIn("教职工", "t001", "654321"));
            Assert.IsType<MainActivity>(Host.Top);
            run.Do("button 确定");
            Assert.Contains("网络带宽受限或服务器故障，请联系管理员！", run.LogIn("学生", "2024101", "123456"));
            Assert.IsType<MainActivity>(Host.Top);
        }

        [Fact]
        public void SavedPasswordFillsTheNextStart()
        {
            var run = new DeviceRun();
            run.Start();
            run.LogIn("教职工", "t001", "123456");
            Assert.DoesNotContain(CEncoder.Encode("123456"), File.ReadAllText(Path.Combine(run.Storage, "shared_prefs", "Pass.xml")));
            run = new DeviceRun(false, run.Storage);
            run.Start();
            run.Do("tap cboxIsSavePass_T");
            run.LogIn("教职工", "t001", "123456");
            string screen = new DeviceRun(false, run.Storage).Start();
            Assert.Contains("tboxID_I EditText \"t001\"", screen);
            Assert.Contains("tboxPass_I EditText \"123456\"", screen);
            Assert.Contains("spRole_T Spinner \"教职工\"", screen);
        }

        [Fact]
        public void LeavingTheAccountFieldShowsThePhotoFromTheFileServer()
        {
            var run = new DeviceRun();
            run.Start();
            run.Do("type tboxID_I 2024001", "focus tboxID_I", "blur tboxID_I");
            Assert.Contains("Login_Photo ImageView bitmap 40x48", run.Until(() => run.Phone.Screen().Contains("bitmap")));
            Assert.Contains("Login_Photo ImageView ic_cmnphotol", run.Do("type tboxID_I "));
            Assert.Contains("Login_Photo ImageView ic_cmnphotol", run.Do("type tboxID_I 2024002", "focus tboxID_I", "blur tboxID_I", "wait 500"));
        }

        [Fact]
        public void PasswordRecoverySendsTheTextOnceInTwoHours()
        {
            var run = new DeviceRun();
            run.Start();
            run.Do("tap btnBackPass_T", "pick spRole_Back_T 学生", "type tboxAccount_Back_T 2024001", "type tboxTel_Back_T 13800000001", "tap btn_BackPass_1");
            Assert.Contains("123456", TestDb.Query("SELECT Content FROM SmsOutbox WHERE Tel = '13800000001'").Tables[0].Rows[0][0].ToString());
            Assert.NotEqual(DBNull.Value, TestDb.Query("SELECT SendSMSDateTime FROM tb_Person WHERE isid = 1").Tables[0].Rows[0][0]);
            string again = run.Do("button 确定", "tap btnBackPass_T", "pick spRole_Back_T 学生", "type tboxAccount_Back_T 2024001", "type tboxTel_Back_T 13800000001", "tap btn_BackPass_1");
            Assert.Contains("正在为您努力找回密码", again);
            Assert.Single(TestDb.Query("SELECT * FROM SmsOutbox").Tables[0].Rows);

            run.Do("button 确定", "tap btnBackPass_T", "pick spRole_Back_T 教职工", "type tboxTel_Back_T 13900000001", "tap btn_BackPass_1");
            Assert.Contains("123456", TestDb.Query("SELECT Content FROM SmsOutbox WHERE Tel = '13900000001'").Tables[0].Rows[0][0].ToString());
        }

        [Fact]
        public void NewerVersionOffersTheUpdateAndParameter113ForcesIt()
        {
            var run = new DeviceRun();
            run.Start();
            run.LogIn("学生", "2024001", "123456");
            File.WriteAllText(Version, "<update><version>1.1</version></update>");
            try
            {
                TestDb.Exec("UPDATE Parameters SET Value = '2.0' WHERE ID = 113");
                var forced = new DeviceRun(false, run.Storage);
                forced.Start();
                string screen = forced.Until(() => Host.Dialogs.Count > 0);
                Assert.Contains("当前版本已停用，请升级后使用。", screen);
                Assert.DoesNotContain("跳过", screen);
                Assert.Contains("btnLogin_C Button \"登录\" disabled", screen);

                TestDb.Exec("UPDATE Parameters SET Value = '0.5' WHERE ID = 113");
                File.Move(Apk, Apk + ".away");
                var failed = new DeviceRun(false, run.Storage);
                failed.Start();
                failed.Until(() => Host.Dialogs.Count > 0);
                failed.Do("button 升级");
                Assert.Contains("网络不稳定或远程服务器正在维护，请稍后再试。", failed.Until(() => failed.Phone.Screen().Contains("网络不稳定")));
                File.Move(Apk + ".away", Apk);
                File.Delete(Path.Combine(run.Storage, "shared_prefs", "isFirstUse.xml"));   // each download marks the next start as a first use
                var optional = new DeviceRun(false, run.Storage);
                optional.Start();
                Assert.Contains("有新版本，需要更新吗？", optional.Until(() => Host.Dialogs.Count > 0));
                optional.Do("button 升级");
                optional.Until(() => Host.OutsideIntents.Count > 0);
                Assert.Single(Host.OutsideIntents, i => i.Action == "android.intent.action.INSTALL_PACKAGE");
                Assert.Equal(256 * 1024, new FileInfo(APP_WebServers.CommonParameters.LocalUpdatefilePath_Apk).Length);
            }
            finally
            {
                if (File.Exists(Apk + ".away"))
                    File.Move(Apk + ".away", Apk);
                File.WriteAllText(Version, "<update><version>1.0</version></update>");
            }
        }

        [Fact]
        public void VpnOrProxyRefusesEveryWebCallAndEndsTheApp()
        {
            Java.Net.NetworkInterface.VpnOn = true;
            try
            {
                new DeviceRun().Start();
                Assert.IsType<Login_Error_Info>(Host.Top);
                Assert.Null(DoWebService.GetSqlDataSet(DoWebService.CurrentUser, "SELECT 1", out string error));
                Assert.Equal("您当前可能处于不安全的网络环境中，请切换网络或机器重启。", error);
                new DeviceRun(false).Do("tap Login_Error_Info_imageView1");
                Assert.True(Host.Killed);
            }
            finally
            {
                Java.Net.NetworkInterface.VpnOn = false;
                Guide.IsSVN = false;
                Guide.thListenSignFingerprint = true;
            }
        }
    }
}
