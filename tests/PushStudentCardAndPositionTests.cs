using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Android.App;
using APP_WebServers;
using CN.Jpush.Android.Api;
using Jiguang.JPush;
using Jiguang.JPush.Model;
using Xunit;

namespace XST.Tests
{
    // Push set-up and alias results, notifications, student query (M10) and card, talk records (ToCallInfo),
    // position report (M11) and the remote position ("GPS" push to a student's device in another process).
    [Collection("phone")]
    public class PushStudentCardAndPositionTests
    {
        static DeviceRun Teacher(params string[] sql)
        {
            var run = new DeviceRun();
            foreach (var s in sql)
                TestDb.Exec(s);
            run.Start();
            run.LogIn("教职工", "t001", "123456");
            return run;
        }

        // The student card of a student of class 7, opened from the teacher's query (M10).
        static string Card(DeviceRun run, string name)
        {
            string list = run.Do("tap 10", "tap ibQuery_T");
            return run.Do("row lv1 " + Row(list, @"\d+ \| " + name + " "), "wait 1500");
        }

        // The number of the list row whose text begins with the pattern.
        static int Row(string screen, string pattern) => int.Parse(Regex.Match(screen, @"\[(\d+)\] " + pattern, RegexOptions.Multiline).Groups[1].Value);

        static void Alias(string action, TagAliasOperatorHelper.TagAliasBean bean)
        {
            bean.isAliasAction = true;
            bean.action = action == "set" ? TagAliasOperatorHelper.ACTION_SET : TagAliasOperatorHelper.ACTION_GET;
            TagAliasOperatorHelper.Instance.handleAction(Host.Application, Interlocked.Increment(ref TagAliasOperatorHelper.sequence), bean);
            Host.RunPending();
        }

        static object Cell(string sql) => TestDb.Cell(sql);

        [Fact]
        public void PushIsSetUpThroughJCoreAndAliasResultsReachTheHelper()
        {
            new DeviceRun().Start();
            Assert.True(JCore.JCoreState.Inited);
            Assert.False(JCore.JCoreState.DebugMode);

            Alias("set", new TagAliasOperatorHelper.TagAliasBean { alias = "2024401" });
            Alias("set", new TagAliasOperatorHelper.TagAliasBean { alias = "not valid" });   // 6003: the alias stays
            var get = new TagAliasOperatorHelper.TagAliasBean();
            Alias("get", get);
            Assert.Equal("2024401", get.alias);
        }

        [Fact]
        public void NotificationToTheAliasShowsAndOpensMessage()
        {
            var run = new DeviceRun();
            run.Start();
            Alias("set", new TagAliasOperatorHelper.TagAliasBean { alias = "2024402" });
            var push = new PushPayload
            {
                Audience = new Audience { Alias = new List<string> { "2024402" } },
                Notification = new Notification { Android = new Jiguang.JPush.Model.Android { Title = "放假通知", Alert = "元旦放假三天。" } },
            };
            Assert.Contains("msg_id", new JPushClient("key", "secret").SendPush(push).Content);
            Assert.Contains("notification [0] \"放假通知\": \"元旦放假三天。\"", run.Do("wait 800"));

            string screen = run.Do("notification 0");
            Assert.IsType<APP_WebServers.Message>(Host.Top);
            Assert.Contains("tvError_title TextView \"放假通知\"", screen);
            Assert.Contains("tv_RetrunData TextView \"元旦放假三天。\"", screen);
        }

        [Fact]
        public void StudentQueryRanksByConductGradeAndLongPressCalls()
        {
            var run = Teacher();
            string list = run.Do("tap 10", "tap ibQuery_T");
            int Row(string name) => PushStudentCardAndPositionTests.Row(list, @"\d+ \| " + name + " ");
            Assert.Contains("孙七 | -2 | 3 | 101 |", list);
            Assert.Contains("周八 | -5 | 0 | 95 |", list);
            Assert.True(Row("孙七") < Row("吴十") && Row("吴十") < Row("周八"));

            Assert.Contains("周八的电话号码无效！", run.Do("longrow lv1 " + Row("周八")));
            run.Do("tap button1", "longrow lv1 " + Row("孙七"), "button 打电话");
            Assert.Equal("tel:13800000401", Host.OutsideIntents.Last().Data.ToString());
        }

        [Fact]
        public void CardShowsRecordPhotosAndLastPosition()
        {
            var run = Teacher();
            string card = Card(run, "孙七");
            Assert.Contains("Name TextView \"姓名：孙七\"", card);
            Assert.Contains("Head TextView \"班主任：王老师\"", card);
            Assert.Contains("Photo ImageView bitmap 40x48", card);
            Assert.Contains("ID_Photo ImageView bitmap 64x40", card);
            Assert.Matches(@"CoordinateTime TextView "" \d{4}-\d\d-\d\d \d\d:\d\d:\d\d""", card);
        }

        [Fact]
        public void GetPositionShowsOnlyWithinTheAuthorisationPeriod()
        {
            var run = Teacher();
            Assert.Contains("btnGetPosition", Card(run, "孙七"));
            run.Do("back", "back");
            Assert.DoesNotContain("btnGetPosition", Card(run, "吴十"));   // authorised 60 days ago, for 30 days
            run.Do("back", "back");
            Assert.DoesNotContain("btnGetPosition", Card(run, "周八"));   // never authorised
        }

        [Fact]
        public void ParentCallWithRecordOpensToCallInfoAndWritesRows()
        {
            var run = Teacher();
            Card(run, "孙七");
            string talk = run.Do("tap FatherTel", "button 打电话并记录", "back");
            Assert.IsType<ToCallInfo>(Host.Top);
            Assert.Contains("rbParents_T RadioButton [x] \"家长\" disabled", talk);
            Assert.Contains("[0] 孙七的父亲", talk);
            Assert.Equal(1, Convert.ToInt32(Cell("SELECT COUNT(*) FROM ToCallInfo WHERE Cause = '拨打电话' AND CallNumber = '13900000401'")));

            run.Do("type etConversationLocation_T 办公室", "type etProblem_T 旷课", "tap btSave_T");
            var row = TestDb.Query("SELECT * FROM ToCallInfo WHERE Problem = '旷课'").Tables[0].Rows[0];
            Assert.Equal("孙七的父亲", row["ToCallName"]);
            Assert.Equal(-2, Convert.ToInt32(row["CurrentCutSchoolHours"]));   // this term's attendance deduction
            Assert.Equal(2, Convert.ToInt32(row["Status"]));
        }

        [Fact]
        public void ScheduledTalkSavesOneRowPerChosenStudent()
        {
            var run = Teacher("UPDATE Parameters SET Value1 = Value1 || ',M13' WHERE ID = 112 AND Value = '2' AND Value1 NOT LIKE '%M13%'");   // as sample-push-card.sql, whichever sample loads first
            string screen = run.Do("tap 13", "tap btSave_T");
            Assert.Contains("没有选择要交谈的人！", screen);
            int sun = Row(screen, "孙七$"), zhou = Row(screen, "周八$");
            Assert.Contains("已经增加！", run.Do("longrow lvStudents_T " + sun, "longrow lvStudents_T " + zhou, "longrow lvStudents_T " + sun));

            run.Do("type etConversationLocation_T 教室", "type etProblem_T 作业", "tap btSave_T");
            var rows = TestDb.Query("SELECT Student_isid, CurrentCutSchoolHours, ToCallNames FROM ToCallInfo ORDER BY Student_isid").Tables[0].Rows;
            Assert.Equal(2, rows.Count);
            Assert.Equal(-2, Convert.ToInt32(rows[0]["CurrentCutSchoolHours"]));
            Assert.Equal(-5, Convert.ToInt32(rows[1]["CurrentCutSchoolHours"]));
            Assert.Equal("孙七, 周八, ", rows[0]["ToCallNames"]);
        }

        [Fact]
        public void PositionReportWritesTheFixOrRefuses()
        {
            var run = new DeviceRun();
            run.Start();
            run.LogIn("学生", "2024401", "123456");
            Android.Locations.LocationManager.GpsEnabled = false;
            try
            {
                run.Do("position none");
                Assert.Contains("txt_msg TextView \"开启位置服务，获取精准定位\"", run.Do("tap btn_negative", "tap 11"));
                Assert.Contains("位置上报失败，请确认位置服务(GPS)已经打开。", run.Do("tap btn_cancel", "tap btnStep1", "wait 100"));
                Android.Locations.LocationManager.GpsEnabled = true;
                Assert.Contains("当前位置上报成功", run.Do("position 30.27 120.15 学院路", "tap btnStep1", "wait 100"));
                Assert.Contains("纬度: 30.27\n经度: 120.15", (string)Cell("SELECT PositionReport FROM tb_Person WHERE isid = 401"));
            }
            finally
            {
                Android.Locations.LocationManager.GpsEnabled = true;
                run.Do("position none");
            }
        }

        // The student's phone is a second device process (its registration and alias kept from an earlier run);
        // the teacher's card sends "GPS" and, after the command waiting time, shows the position the student's phone wrote.
        [Fact]
        public void RemotePositionComesFromTheStudentsDevice()
        {
            var run = Teacher();
            string storage = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "xst-tests-student-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(System.IO.Path.Combine(storage, "jpush"));
            File.WriteAllText(System.IO.Path.Combine(storage, "jpush", "registration_id"), "student" + Environment.ProcessId);
            PushCloud.SetAlias("student" + Environment.ProcessId, "2024401");
            var info = new ProcessStartInfo("dotnet", typeof(XST.Device.Phone).Assembly.Location) { RedirectStandardInput = true, RedirectStandardOutput = true };
            info.Environment["XST_STORAGE"] = storage;
            info.Environment["XST_HTTP_SERVER"] = FileServers.Https;
            info.Environment["XST_FTP_SERVER"] = FileServers.Ftp;
            using var student = Process.Start(info);
            student.StandardInput.Write("position 30.31 120.09\ntype tboxID_I 2024401\ntype tboxPass_I 123456\ntap btnLogin_C\nwait 1500\nallow\ntap btn_negative\ntap 11\ntap btn_cancel\ntap btnStep1\nallow\nallow\nposition 30.35 120.01\nwait 20000\n");
            student.StandardInput.Flush();
            student.BeginOutputReadLine();
            Thread.Sleep(10000);
            try
            {
                Card(run, "孙七");
                string screen = run.Do("tap btnGetPosition", "wait 500");
                Assert.Contains("指令发送成功", screen);
                Assert.Contains("获取到近10分钟内的位置", run.Do("wait 4000"));
                Assert.Contains("纬度: 30.35\n经度: 120.01", (string)Cell("SELECT PositionReport FROM tb_Person WHERE isid = 401"));
            }
            finally
            {
                student.Kill();
            }
        }
    }
}
