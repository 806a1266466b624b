using System;
using System.Linq;
using System.Threading;
using Android.App;
using Android.Content;
using APP_WebServers;
using CN.Jpush.Android.Api;
using Xunit;

namespace XST.Tests
{
    [Collection("phone")]
    public class MenuTests
    {
        static DeviceRun Student(string account = "2024001")
        {
            var run = new DeviceRun();
            run.Start();
            run.LogIn("学生", account, "123456");
            Assert.IsType<MenuMain>(Host.Top);
            Host.Dialogs.Clear();
            return run;
        }

        [Fact]
        public void RepairsEntryNeedsAResidentialAddress()
        {
            Assert.DoesNotContain("\"寝室报修\"", Student("2024002").Phone.Screen());
        }

        [Fact]
        public void SwitchAccountGoesBackToLoginWithValues2()
        {
            var run = Student();
            run.Do("menu action_library");
            Assert.IsType<MainActivity>(Host.Top);
            Assert.Equal(new[] { "2" }, Host.Top.Intent.GetStringArrayExtra("Values"));
        }

        [Fact]
        public void FeedbackRefusesEmptyTextAndWritesTheRow()
        {
            var run = Student();
            Assert.Contains("没有反馈任何建议。", run.Do("menu action_search", "tap btn_submit"));
            run.Do("button 确定", "pick spType 问题反馈", "type tboxInformation 希望增加成绩推送", "tap btn_submit");
            var row = TestDb.Query("SELECT isid, Role, Information, Type FROM Feedback").Tables[0].Rows.Cast<System.Data.DataRow>().Single();
            Assert.Equal("1|1|希望增加成绩推送|2", string.Join("|", row.ItemArray));
        }

        [Fact]
        public void AboutCopiesTheDownloadLinkVibratesAndOpensThePortal()
        {
            var run = Student();
            run.Do("menu action_about");
            Assert.Contains("tbQQ TextView \"QQ客服:10001\"", run.Until(() => run.Phone.Screen().Contains("QQ客服:10001")));
            Assert.Contains("vibrate 300 ms", run.Do("longtap ivBarcode"));
            var clipboard = (ClipboardManager)Host.Top.GetSystemService(Context.ClipboardService);
            Assert.Equal("https://school.example/xst.apk", clipboard.PrimaryClip.Text);
            run.Do("tap tvUri");
            Assert.IsType<Internalbrowser>(Host.Top);
            Assert.Equal("https://school.example/portal", ((Android.Webkit.WebView)Host.Top.FindViewById(Resource.Id.wvBrowser)).Url.Split('?')[0]);
        }

        [Fact]
        public void PermissionsSetupAsksTheDeviceAndShowsTheDenial()
        {
            var run = Student();
            run.Do("menu action_security", "button 取消");
            Assert.IsType<Permissions_Setup>(Host.Top);
            Assert.Contains("Call_permissions TextView \"拨打电话：已允许\"", run.Do("tap btCall_permissions", "wait 200"));
            run.Allow = false;
            Assert.Contains("请允许学生通获取位置信息", run.Do("tap btLocation_permissions", "wait 200"));
        }

        [Fact]
        public void LoginDeletesThenSetsThePushAliasHalfAMinuteApart()
        {
            // MainActivity's one alias thread takes one login at a time: an earlier test's login finishes first
            var pending = typeof(MainActivity).GetField("thStateSet_Alias", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
            SpinWait.SpinUntil(() => !(bool)pending.GetValue(null), 61000);
            Student();
            PushCloudAlias("old");
            Thread.Sleep(31000);
            Host.RunPending();
            Assert.Null(JPushDevice.Alias);
            Thread.Sleep(30000);
            Host.RunPending();
            Assert.Equal("2024001", JPushDevice.Alias);
        }

        static void PushCloudAlias(string alias)
        {
            JPushInterface.SetAlias(Host.Application, 999, alias);
            Host.RunPending();
            Assert.Equal(alias, JPushDevice.Alias);
        }
    }
}
