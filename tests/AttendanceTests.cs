using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Android.App;
using Android.Widget;
using APP_WebServers;
using Xunit;

namespace XST.Tests
{
    // Leave requests (M1), lesson records (M5), attendance statistics (M15), application review (M8), daily duty (M6).
    [Collection("phone")]
    public class AttendanceTests
    {
        static readonly string Today = DateTime.Now.ToString("yyyy-MM-dd");

        static DeviceRun Open(string role, string account, string menu, params string[] sql) => DeviceRun.Open(role, account, menu, sql);

        static string Row(string screen, string list, params string[] texts) => DeviceRun.Row(screen, list, texts);

        static object Scalar(string sql) => TestDb.Cell(sql);

        static long Count(string sql) => Convert.ToInt64(Scalar("SELECT COUNT(*) " + sql));

        // The evening section (晚自习, 5) taking place between the given minutes from now; a time that would fall on another day is held at 00:00 or 23:59.
        static string Window(int from, int to) =>
            $"UPDATE Parameters SET Value1 = '{TodayAt(from):HH:mm}-{TodayAt(to):HH:mm}', Value2 = Value1 WHERE ID = 45 AND Value = '5'";

        static DateTime TodayAt(int minutes)
        {
            var t = DateTime.Now.AddMinutes(minutes);
            return t < DateTime.Today ? DateTime.Today : t >= DateTime.Today.AddDays(1) ? DateTime.Today.AddMinutes(24 * 60 - 1) : t;
        }

        [Fact]
        public void LeaveRequestSavesTheRecordAndItsSections()
        {
            var run = Open("学生", "2024001", "1");
            Assert.Contains("toast \"增加张三的考勤记载完成！\"", run.Do("tap 100", "tap 104", "tap 202", "type etCause_T 参加市技能大赛", "tap btnSave_T"));
            var id = Scalar("SELECT Value FROM SeedValue WHERE SeedKey = 'AttendClassStatus'");
            var row = TestDb.Query($"SELECT * FROM AttendClassStatus WHERE ID = {id}").Tables[0].Rows[0];
            Assert.Equal(("事假", "参加市技能大赛", 0, 1, DateTime.Parse(Today)), ((string)row["QualityTypeMaintenance_Name"], (string)row["Cause"], (int)row["AuditingStatus"], (int)row["MyUser_isid"], (DateTime)row["lessonDate"]));
            Assert.Equal(-1.5, (double)row["TotalScore"]);
            var sections = TestDb.Query($"SELECT Section_Name, WorkStartTime, Score FROM AttendClassStatuss WHERE ID = {id} ORDER BY Section_ID").Tables[0].Rows;
            Assert.Equal("第1节 08:00 -0.5|晚自习 18:30 -1", string.Join("|", sections.Cast<System.Data.DataRow>().Select(r => $"{r[0]} {r[1]} {r[2]}")));
        }

        [Fact]
        public void LeaveRequestForAnAlreadyRecordedSectionIsRefused()
        {
            var run = Open("学生", "2024001", "1");
            run.Do("tap 104", "tap 201", "type etCause_T 发烧", "tap btnSave_T");
            string screen = run.Do("tap 200", "tap btnSave_T");
            Assert.Contains($"张三 {Today}号的考勤 晚自习 已经记载！", screen);
            Assert.Equal(1L, Count("FROM AttendClassStatuss s JOIN AttendClassStatus a ON a.ID = s.ID WHERE a.Student_isid = 1 AND s.Section_ID = 5"));
        }

        [Fact]
        public void LeaveQueryShowsDetailsAndDeletesOnlyUnauditedRecords()
        {
            var run = Open("学生", "2024001", "1");
            string screen = run.Do("tab tabHost_Select 1");
            screen = run.Do("row lv " + Row(screen, "lv", "事假", "未审核"));
            Assert.Contains("情况说明:回家办理身份证", screen);
            Assert.Contains("第2节", screen);
            screen = run.Do("tap ok", "longrow lv " + Row(screen, "lv", "病假", "同意"));
            Assert.Contains("该记录已经被审核了", screen);
            Assert.Contains("toast \"删除完成！\"", run.Do("tap ok", "longrow lv " + Row(screen, "lv", "事假", "未审核"), "button 确定"));
            Assert.Equal(0L, Count("FROM AttendClassStatus WHERE ID = 502"));
            Assert.Equal(0L, Count("FROM AttendClassStatuss WHERE ID = 502"));
        }

        [Fact]
        public void LessonRecordSavesAbsencesWithinAnHourAfterTheLesson()
        {
            var run = Open("学生", "2024001", "5", Window(-120, -30));
            string screen = run.Do("pick spSection_T 晚自习", "type etCodes_T 2，502", "tap 400", "type etCause_T 未到教室", "tap btSave_T");
            Assert.Contains("toast \"增加张三的考勤记载完成！\"", screen);
            Assert.Contains("李四 | 旷课 | 张三", screen);
            Assert.Contains("钱七 | 旷课 | 张三", screen);
            Assert.Equal(2L, Count($"FROM AttendClassStatus a JOIN AttendClassStatuss s ON a.ID = s.ID WHERE s.Section_ID = 5 AND a.AuditingStatus = 1 AND a.Cause = '来自干部的报告:未到教室' AND a.lessonDate = '{Today} 00:00:00'"));
            screen = run.Do("row icList_T " + Row(screen, "icList_T", "钱七"));
            Assert.Contains("来自干部的报告:未到教室", screen);
        }

        [Fact]
        public void LessonRecordOutsideTheWindowOrForAStudentAwayIsRefused()
        {
            var run = Open("学生", "2024001", "5", Window(70, 180));
            string screen = run.Do("pick spSection_T 晚自习", "type etCodes_T 2", "tap 400", "tap btSave_T");
            Assert.Contains("当前时间不在范围内！", screen);
            TestDb.Exec(Window(-10, 30));
            screen = run.Do("tap btnOK", "back", "tap 5", "pick spSection_T 晚自习", "type etCodes_T 501", "tap 400", "tap btSave_T");
            Assert.Contains("王五 的在校状态为离校：【请假离校】", screen);
            Assert.Equal(0L, Count("FROM AttendClassStatuss WHERE Section_ID = 5"));
        }

        [Fact]
        public void LessonRecordsAreDeletedOnlyByTheirMaker()
        {
            var run = Open("学生", "2024001", "5");
            string screen = run.Do("longrow icList_T " + Row(run.Do("screen"), "icList_T", "李四", "旷课"));
            Assert.Contains("班级纪检委员的权限无删除功能", screen);
            run = Open("教职工", "t001", "5");
            screen = run.Do("longrow icList_T " + Row(run.Do("screen"), "icList_T", "钱七", "迟到"));
            Assert.Contains("删除操作需要审核人张三来完成!", screen);
            screen = run.Do("tap btnOK", "longrow icList_T " + Row(screen, "icList_T", "李四", "旷课"), "button 确定");
            Assert.Contains("toast \"删除完成！\"", screen);
            Assert.DoesNotContain("李四 | 旷课", screen);
            Assert.Equal(0L, Count("FROM AttendClassStatus WHERE ID = 507"));
        }

        [Fact]
        public void StatisticsFillTheTabsAndDrillDownToTheAbsences()
        {
            var run = Open("教职工", "t001", "15");
            string screen = run.Do("tap btnSearch_T");
            long students = Count("FROM tb_Person WHERE Classes_ID = 7 AND CurrentStatus = 1 AND IsDele = 0 AND RegisterStatus = 1");
            long absent = Count($"FROM AttendClassStatus a JOIN AttendClassStatuss s ON a.ID = s.ID JOIN tb_Person p ON p.isid = a.Student_isid WHERE p.Classes_ID = 7 AND p.CurrentStatus = 1 AND p.IsDele = 0 AND p.RegisterStatus = 1 AND s.Section_ID = 1 AND a.AuditingStatus = 1 AND a.QualityTypeMaintenance_ID IN (SELECT Value FROM Parameters WHERE ID = 47 AND Value5 = '1') AND a.lessonDate = '{Today} 00:00:00'");
            Assert.Contains($"2024级软件1班 | 王老师 | {students} | {students - absent} | {absent} | {(students - absent) / (double)students:P1}", screen);
            screen = run.Do("row lvstatistical " + Row(screen, "lvstatistical", "2024级软件1班"));
            Assert.Contains("tab 1 \"llAbsenteeism\"", screen);
            Assert.Contains("旷课 | 1", screen);
            screen = run.Do("row lvAbsenteeism " + Row(screen, "lvAbsenteeism", "旷课"));
            Assert.Contains("tab 2 \"lldetail\"", screen);
            Assert.Contains("2024002 | 李四 | 旷课 | -2", screen);
            Assert.DoesNotContain("迟到", screen[screen.IndexOf("lvdetail")..]);
        }

        [Fact]
        public void ReviewListsPendingApplicationsWithTheirSectionsAndRecordsTheDecision()
        {
            var run = Open("教职工", "t001", "8");
            string screen = run.Do("wait 1000");
            Assert.Contains("张三 | 事假 | " + DateTime.Now.AddDays(1).ToString("MM-dd") + " | 第1节, 第2节 | 回家办理身份证", screen);
            Assert.Contains("李四 | 卫生 | 一般 | " + DateTime.Now.ToString("MM-dd") + " | -1分 | 课桌未整理", screen);
            Assert.DoesNotContain("已过期的申请", screen);
            var list = Host.Top.FindViewById<ListView>(APP_WebServers.Resource.Id.lvStudentApplicationReview_T);
            var item = list.Adapter.GetView(int.Parse(Row(screen, "lvStudentApplicationReview_T", "张三", "事假")), null, list);
            run.Do("wait 1000");
            Assert.Equal("bitmap 40x48", item.FindViewById<ImageView>(APP_WebServers.Resource.Id.Photo).Shown);
            screen = run.Do("row lvStudentApplicationReview_T " + Row(screen, "lvStudentApplicationReview_T", "张三", "事假"));
            Assert.Contains($"张三在{DateTime.Now.AddDays(1):yyyy-MM-dd}申请事假是否同意？", screen);
            screen = run.Do("tap dialog_button1", "wait 600");
            TestDb.Exec("UPDATE AttendClassStatus SET AuditingPerson = '李老师' WHERE ID = 502");   // changed meanwhile: the next decision leaves it
            screen = run.Do("row lvStudentApplicationReview_T " + Row(screen, "lvStudentApplicationReview_T", "李四", "卫生"), "tap dialog_button2");
            Assert.Contains("toast \"审核完成！\"", screen);
            Assert.Equal("1 同意 李老师|2 不同意 王老师", string.Join("|", TestDb.Query("SELECT AuditingStatus, AuditingStatusName, AuditingPerson FROM AttendClassStatus WHERE ID IN (502, 503) ORDER BY ID").Tables[0].Rows.Cast<System.Data.DataRow>().Select(r => $"{r[0]} {r[1]} {r[2]}")));
        }

        [Fact]
        public void ReviewOffersACallAndSaysWhenNothingIsPending()
        {
            var run = Open("教职工", "t001", "8");
            string screen = run.Do("longrow lvStudentApplicationReview_T " + Row(run.Do("screen"), "lvStudentApplicationReview_T", "钱七"));
            Assert.Contains("打电话给钱七:13800000502?", screen);
            run.Do("button 打电话");
            Assert.Equal("tel:13800000502", Host.OutsideIntents.Last().Data.ToString());
            TestDb.Exec("UPDATE AttendClassStatus SET AuditingStatus = 1");
            Assert.DoesNotContain("钱七", run.Do("tap btnRefresh"));
            Assert.Contains("toast \"没有学生提交申请\"", Open("教职工", "t001", "8", "UPDATE AttendClassStatus SET AuditingStatus = 1").Do("tap btnRefresh"));
        }

        [Fact]
        public void DutySavesARecordForTheStudentFound()
        {
            var run = Open("学生", "2024001", "6");
            string screen = run.Do("type etName 李四", "tap btnNameSearch", "wait 500", "pick spRewardsAndPunishmentsType_T 日常素质", "pick spAttendClassStatus_T 卫生", "pick spLevels_T 严重", "type etCause_T 值日未打扫", "tap btnSave_T");
            Assert.Contains("toast \"增加李四的日常素质记载完成！\"", screen);
            var row = TestDb.Query("SELECT * FROM AttendClassStatus WHERE Cause = '值日未打扫'").Tables[0].Rows[0];
            Assert.Equal((2, "卫生", "严重", -3.0, 4, "张三", DateTime.Parse(Today)), ((int)row["StudentsConductType"], (string)row["QualityTypeMaintenance_Name"], (string)row["QualityTypeMaintenances_Levels"], (double)row["TotalScore"], (int)row["ConductRecordsRole"], (string)row["Maker"], (DateTime)row["lessonDate"]));
            Assert.Contains("李四 | 卫生 | 严重", run.Do("tab tabHost_Select 1"));
        }

        [Fact]
        public void DutyRecordsAreDeletedOnlyByTheirMakerBeforeAudit()
        {
            var run = Open("学生", "2024001", "6");
            string screen = run.Do("tab tabHost_Select 1");
            Assert.Contains("该记录已经被审核了", run.Do("longrow lv " + Row(screen, "lv", "李四", "纪律")));
            Assert.Contains("仅限记载本条记录的人做删除操作", run.Do("tap btnAlertYes", "longrow lv " + Row(screen, "lv", "钱七", "纪律")));
            screen = run.Do("tap btnAlertYes", "longrow lv " + Row(screen, "lv", "李四", "卫生"), "button 确定");
            Assert.Contains("toast \"删除完成！\"", screen);
            Assert.DoesNotContain("李四 | 卫生", screen);
            Assert.Equal(0L, Count("FROM AttendClassStatus WHERE ID = 503"));
        }
    }
}
