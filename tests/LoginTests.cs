using System;
using System.Data;
using Android.App;
using APP_WebServers;
using Xunit;

namespace XST.Tests
{
    [Collection("phone")]
    public class LoginTests
    {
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
            run.Start();
            string screen = run.LogIn("学生", "2024001", "123456");
            Assert.IsType<MenuMain>(Host.Top);
            Assert.Contains("本周五下午开展消防演练。", screen);
            Assert.Contains("\"寝室报修\"", screen);      // M22: the student has a residential address
            Assert.Contains("\"寝室信息查询\"", screen);  // M25 from the college role
            Assert.Contains("\"班费\"", screen);          // M14 from the class role
        }
    }
}
