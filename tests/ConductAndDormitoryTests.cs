using System;
using System.Linq;
using System.Text.RegularExpressions;
using Android.App;
using Android.Widget;
using APP_WebServers;
using Xunit;

namespace XST.Tests
{
    // Conduct grades (M3), declarations (M2), classroom events (M9), dormitory information (M25), conduct records.
    [Collection("phone")]
    public class ConductAndDormitoryTests
    {
        static string Row(string screen, string list, params string[] texts) => DeviceRun.Row(screen, list, texts);

        static DeviceRun Student(string menu) => DeviceRun.Open("学生", "2024001", menu);

        static int Count(string sql) => TestDb.Query(sql).Tables[0].Rows.Count;

        [Fact]
        public void ConductGradesRankTheClassAndDrillDownToTheLessons()
        {
            var run = Student("3");
            string screen = run.Do("tap ibtSearch");
            screen = run.Do("row xlv1 " + Row(screen, "xlv1", "张三"));
            Assert.Equal("llAttendClassStatus", ((TabHost)Host.Top.FindViewById(APP_WebServers.Resource.Id.tabHost_Select)).CurrentTabTag);
            Assert.Contains("日常素质评价 | 好人好事 | 校级 | 3", screen);
            screen = run.Do("row xlv2 " + Row(screen, "xlv2", "迟到"));
            screen = run.Do("row xlv3 " + Row(screen, "xlv3", "迟到"));
            Assert.Contains("迟到 | 第1-2节 | -1", screen);
            Assert.Contains("迟到 | 第3-4节 | -1", screen);
            Assert.Contains("toast \"上课迟到\"", run.Do("row xlv4 0"));
        }

        [Fact]
        public void ConductGradesKeepToTheYearAndTheAttendanceType()
        {
            var run = Student("3");
            string screen = run.Do("pick spStudentsConductType_T 病假", "tab tabHost_Select 3", "tap ibtSearch");
            Assert.DoesNotContain("迟到", screen[screen.IndexOf("xlv4")..]);
            screen = run.Do("tab tabHost_Select 2", "tap ibtSearch");
            Assert.Contains("toast \"拾金不昧\"", run.Do("row xlv3 " + Row(screen, "xlv3", "好人好事")));
            screen = run.Do("pick spYear_T 1", "tab tabHost_Select 0", "tap ibtSearch");
            Assert.Contains("张三 | 0 | 0 | 100", screen);
        }

        [Fact]
        public void DeclarationSavesAnUnauditedRecordListedAndDeletable()
        {
            var run = Student("2");
            string screen = run.Do("pick spRewardsAndPunishmentsType_T 奖励", "pick spAttendClassStatus_T 志愿服务");
            Assert.Contains("spLevels_T Spinner \"班级\" (1/1)", screen);
            Assert.Contains("分值:1", screen);
            run.Do("type etCause_T 帮同学补课", "tap btnSave_T");
            Assert.Equal(1, Count("SELECT * FROM AttendClassStatus WHERE Cause = '帮同学补课' AND AuditingStatus = 0 AND TotalScore = 1 AND Student_isid = 1 AND QualityTypeMaintenances_IDs = 6121"));
            screen = run.Do("tab tabHost_Select 1");
            run.Do("row lvQuery " + Row(screen, "lvQuery", "志愿服务", "未审核"));
            Assert.Contains(Host.Dialogs, d => d.Window.DecorView.FindViewById<TextView>(APP_WebServers.Resource.Id.tvMessage)?.Text is "帮同学补课" or "参加社区志愿服务");
            run.Do("longrow lvQuery " + Row(screen, "lvQuery", "好人好事", "同意"));
            Assert.Contains(Host.Dialogs, d => d.Window.DecorView.FindViewById<TextView>(APP_WebServers.Resource.Id.tvMessage)?.Text == "该记录已经被审核了");
            Assert.Contains("toast \"删除完成！\"", run.Do("longrow lvQuery " + Row(screen, "lvQuery", "志愿服务", "未审核"), "button 确定"));
            Assert.Equal(1, Count("SELECT * FROM AttendClassStatus WHERE QualityTypeMaintenances_IDs = 6121"));
        }

        [Fact]
        public void DeclarationWithoutAReasonIsRefused()
        {
            var run = Student("2");
            int before = Count("SELECT * FROM AttendClassStatus");
            run.Do("tap btnSave_T");
            Assert.Contains(Host.Dialogs, d => d.Window.DecorView.FindViewById<TextView>(APP_WebServers.Resource.Id.tvMessage)?.Text == "没有填写情况说明！");
            Assert.Equal(before, Count("SELECT * FROM AttendClassStatus"));
        }

        [Fact]
        public void ClassroomEventsOpenTheCardAndDeleteOrLowerTheRecord()
        {
            var run = new DeviceRun();
            TestDb.Exec("INSERT INTO AttendClassStatuss (ID, isid, Score, Section_ID, Section_Name) VALUES (605, 606, 1, 2, '第1-2节')");   // not listed: above zero
            run.Start();
            run.LogIn("教职工", "t001", "123456");
            string screen = run.Do("tap 9");
            run.Do("row lstBoard " + Row(screen, "lstBoard", "张三", "第1-2节"));
            Assert.Equal("StudentInformation", Host.Top.GetType().Name);
            screen = run.Do("back", "longrow lstBoard " + Row(screen, "lstBoard", "张三", "第1-2节"), "button negative");
            Assert.Equal(0, Count("SELECT * FROM AttendClassStatuss WHERE isid = 601"));
            Assert.Equal(-1.0, Convert.ToDouble(TestDb.Query("SELECT TotalScore FROM AttendClassStatus WHERE ID = 601").Tables[0].Rows[0][0]));
            run.Do("longrow lstBoard " + Row(screen, "lstBoard", "李四", "第5-6节"), "button negative");
            Assert.Equal(0, Count("SELECT * FROM AttendClassStatus WHERE ID = 603"));
            Assert.Equal(0, Count("SELECT * FROM AttendClassStatuss WHERE ID = 603"));
            run.Do("longrow lstBoard " + Row(run.Do("screen"), "lstBoard", "冯一", "早自习"), "button negative");
            Assert.Equal(1, Count("SELECT * FROM AttendClassStatus WHERE ID = 605"));
        }

        [Fact]
        public void DormitoryListsOccupantsByRoomOrNameAndOpensTheirRecords()
        {
            var run = Student("25");
            run.Do("tap btnSearch_T");
            Assert.Contains(Host.Dialogs, d => d.Window.DecorView.FindViewById<TextView>(APP_WebServers.Resource.Id.AlertDialogMessage)?.Text == "寝室号不能为空");
            string screen = run.Do("back", "type etDormitory_Name_T 101", "tap btnSearch_T");
            Assert.Contains("班级:软件1班   寝室号:101", screen);
            Assert.Contains("软件1班 | 冯一 | 101 | 早自习", screen);
            screen = run.Do("tap btnUp_T");
            Assert.Contains("褚二 | 102 | 请假离校", screen);
            Assert.Contains("寝室号必须为数字", run.Do("type etDormitory_Name_T 1A", "tap btnUp_T"));
            run.Do("back");
            screen = run.Do("type etStudentName_T 冯", "tap btnSearchStudent_Name_T");
            run.Do("row lvDormitory_StudentName_T " + Row(screen, "lvDormitory_StudentName_T", "冯一"));
            Assert.IsType<StudentConductRecords>(Host.Top);
            Assert.Equal(new[] { "1", "1", "" }, Host.Top.Intent.GetStringArrayExtra("Values"));
        }

        static DeviceRun Records(string name)
        {
            var run = Student("25");
            string screen = run.Do("type etDormitory_Name_T 101", "tap btnSearch_T");
            run.Do("row lvDormitory_StudentName_T " + Row(screen, "lvDormitory_StudentName_T", name));
            return run;
        }

        [Fact]
        public void ConductRecordsRecordAndCancelTodaysAbsences()
        {
            var run = Records("张三");
            string today = "lessonDate = '" + DateTime.Now.ToString("yyyy-MM-dd") + " 00:00:00' AND Student_isid = 1 AND AuditingStatus = 1";
            Assert.Contains("btnConfirm_NotInBed Button \"未归消到\"", run.Do("tap btnConfirm_NotInBed"));
            Assert.Equal(1, Count($"SELECT * FROM AttendClassStatus WHERE {today} AND Cause = '宿管部记录：未归' AND TotalScore = -2"));
            Assert.Contains("btnConfirm_NotInBed Button \"未归确认\"", run.Do("tap btnConfirm_NotInBed"));
            Assert.Equal(0, Count($"SELECT * FROM AttendClassStatus WHERE {today} AND Cause = '宿管部记录：未归'"));
            run.Do("tap btnConfirm_MorningStudy");
            Assert.Equal(1, Count($"SELECT * FROM AttendClassStatus WHERE {today} AND Cause = '宿管部记录：未早自习/晨练' AND QualityTypeMaintenances_IDs = 6151"));
        }

        [Fact]
        public void ConductRecordsOnlyInsideTheTimeWindowAndForTheDormitoryRole()
        {
            var run = new DeviceRun();
            TestDb.Exec("UPDATE Parameters SET Value2 = '00:00:00' WHERE ID = 115 AND Sort = 1", "UPDATE tb_Person_College_Role_Permissions SET Dormitory = '3' WHERE isid = 1");
            run.Start();
            run.LogIn("学生", "2024001", "123456");
            string screen = run.Do("tap 25", "type etDormitory_Name_T 101", "tap btnSearch_T");
            screen = run.Do("row lvDormitory_StudentName_T " + Row(screen, "lvDormitory_StudentName_T", "张三"));
            Assert.Contains("btnConfirm_MorningStudy Button \"未早自习/晨练确认时间未到\" disabled", screen);
            Assert.Contains("btnConfirm_NotInBed Button \"未归确认\" disabled", screen);
        }

        [Fact]
        public void ConductRecordsAbsenceConfirmedByARoleThatMayNotCancelLeavesTheButtonDisabled()
        {
            var run = new DeviceRun();
            TestDb.Exec("UPDATE tb_Person_College_Role_Permissions SET Dormitory = '5' WHERE isid = 1");
            run.Start();
            run.LogIn("学生", "2024001", "123456");
            string screen = run.Do("tap 25", "type etDormitory_Name_T 101", "tap btnSearch_T");
            run.Do("row lvDormitory_StudentName_T " + Row(screen, "lvDormitory_StudentName_T", "张三"));
            Assert.Contains("btnConfirm_NotInBed Button \"未归消到\" disabled", run.Do("tap btnConfirm_NotInBed"));
        }

        [Fact]
        public void ConductRecordsOfAStudentAwayHideTheButtonsAndRefuseABadNumber()
        {
            var run = Student("25");
            string screen = run.Do("type etDormitory_Name_T 102", "tap btnSearch_T");
            screen = run.Do("row lvDormitory_StudentName_T " + Row(screen, "lvDormitory_StudentName_T", "褚二"));
            Assert.DoesNotContain("btnConfirm", screen);
            run.Do("tap Tel");
            Assert.Contains(Host.Dialogs, d => d.Window.DecorView.FindViewById<TextView>(APP_WebServers.Resource.Id.alert_msg)?.Text == "褚二的电话号码无效！");
        }

        [Fact]
        public void ConductRecordsCallTheStudentOrTheHeadTeacher()
        {
            var run = Records("张三");
            run.Do("tap Tel", "button 情况记录");
            Assert.Equal("ToCallInfo", Host.Top.GetType().Name);
            run.Do("back", "tap HeadTel", "button 打电话");
            Assert.Contains(Host.OutsideIntents, i => i.Action == "android.intent.action.CALL" && i.Data.ToString() == "tel:13900000001");
        }
    }
}
