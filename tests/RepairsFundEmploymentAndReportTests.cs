using System;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using APP_WebServers;
using Xunit;

namespace XST.Tests
{
    // Dormitory repairs (M22), class fund (M14) with its record and detail screens, employment (M19), material reports (M23).
    [Collection("phone")]
    public class RepairsFundEmploymentAndReportTests
    {
        static DeviceRun Open(string role, string account, string menu) => DeviceRun.Open(role, account, menu);

        // Starts a screen the way its caller does, with the caller's Values.
        static string Start(DeviceRun run, Type screen, params string[] values)
        {
            Host.StartActivity(Host.Top, new Intent(Host.Top, screen).PutExtra("Values", values));
            return run.Do();
        }

        static string Cell(string sql) => TestDb.Cell(sql).ToString();

        [Fact]
        public void RepairsListTheRoomsOpenOrdersAndTakeNewEditExtendAndDone()
        {
            var run = Open("学生", "2024001", "22");
            string screen = run.Do();
            Assert.Contains("[0] 1 | 郑八 | 校外维修 | 已延期 | 门锁坏了", screen);
            Assert.Contains("[1] 2 | 张三 | 校内维修 | 待维修 | 台灯插座没电", screen);
            Assert.DoesNotContain("窗帘杆掉了", screen);   // done
            screen = run.Do("row lvPropertyManagementService 1");
            Assert.Contains("报修人:张三  报修单号:801  还有7天超过维修时间", screen);
            Assert.Contains("etRemark_T EditText \"靠窗一侧\"", screen);
            Assert.Contains("toast \"寝室报修成功更新。\"", run.Do("type etRemark_T 靠门一侧", "tap btnChange_T"));
            Assert.Equal("靠门一侧", Cell("SELECT Remark FROM PropertyManagementService WHERE ID = 801"));
            Assert.Contains("toast \"已完成确认！\"", run.Do("row lvPropertyManagementService 1", "tap btnMaintenanceCompleteConfirmation_T"));
            Assert.Equal("2", Cell("SELECT State FROM PropertyManagementService WHERE ID = 801"));
            Assert.Contains("toast \"寝室报修期已延长10天。\"", run.Do("row lvPropertyManagementService 0", "tap btnExtendedMaintenanceTime_T"));
            Assert.Equal("1", Cell("SELECT State FROM PropertyManagementService WHERE ID = 802 AND date(ConfirmDate) = date('now', 'localtime')"));
            screen = run.Do("tab tabhost_Select llRanking", "pick spRepairMethods_T 0", "type etProblemDescription_T 空调不制冷", "tap btnInsert_T");
            Assert.Contains("[1] 2 | 张三 | 校内维修 | 待维修 | 空调不制冷", screen);
            Assert.Equal("811|11|1|1|1", Cell("SELECT ID || '|' || DormitoryBuildingConfiguration_ID || '|' || Person_isid || '|' || RepairMethods || '|' || State FROM PropertyManagementService WHERE ProblemDescription = '空调不制冷'"));
        }

        [Fact]
        public void RepairsWithoutAMasterForTheDepartmentOfferOnlyTheFreeMethod()
        {
            var run = DeviceRun.Open("学生", "2024001", "22", "DELETE FROM Parameters WHERE ID = 103");
            Assert.Contains("spRepairMethods_T Spinner \"校内维修\" (1/1)", run.Do("tab tabhost_Select llRanking"));
            run.Do("type etProblemDescription_T 空调不制冷", "tap btnInsert_T");
            Assert.Equal("1", Cell("SELECT RepairMethods FROM PropertyManagementService WHERE ProblemDescription = '空调不制冷'"));
        }

        [Fact]
        public void RepairNeedsADescriptionAndASelectedOrder()
        {
            var run = Open("学生", "2024001", "22");
            Assert.Contains("寝室故障描述不能为空！", run.Do("tab tabhost_Select llRanking", "tap btnInsert_T"));
            run.Do("tap btn_Sure");
            Assert.Contains("请选择要更新的报修单！", run.Do("tap btnMaintenanceCompleteConfirmation_T"));
            Assert.Equal("3", Cell("SELECT COUNT(*) FROM PropertyManagementService"));
        }

        [Fact]
        public void LongPressDeletesOnlyOnesOwnOrder()
        {
            var run = Open("学生", "2024001", "22");
            Assert.DoesNotContain("确定删除", run.Do("longrow lvPropertyManagementService 0"));
            Assert.Contains("确定删除 台灯插座没电 吗？", run.Do("longrow lvPropertyManagementService 1"));
            Assert.Contains("toast \"删除完成\"", run.Do("tap btn_Sure"));
            Assert.Equal("802,803", Cell("SELECT group_concat(ID) FROM PropertyManagementService"));
        }

        [Fact]
        public void OffCampusRepairShowsInstructionsPricesAndHandsTheCallToTheDevice()
        {
            var run = Open("学生", "2024001", "22");
            string screen = run.Do("tab tabhost_Select llDetail");
            Assert.Contains("[0] 1 | 水龙头更换 | 30 | 个", screen);
            screen = run.Do("tab tabhost_Select llRanking", "pick spRepairMethodsList_T 1");
            Assert.Contains("tvInstructions_T TextView \"由刘师傅上门维修\\n电话13900000801\\n上门费20元\\n\"", screen);
            Assert.Contains("btnCallTel_T Button \"13900000801\"", screen);
            run.Do("tap btnCallTel_T", "button 打电话");
            Assert.Equal("tel:13900000801", Host.OutsideIntents.Single(i => i.Action == Intent.ActionCall).Data.ToString());
        }

        [Fact]
        public void ClassFundShowsTheTermAndOpensItsDetails()
        {
            var run = Open("学生", "2024001", "14");
            string screen = run.Do();
            Assert.Contains("tvIncome_T TextView \"500\"", screen);
            Assert.Contains("tvSpending_T TextView \"120\"", screen);
            Assert.Contains("tvSurplus_T TextView \"380\"", screen);
            Assert.Contains("btnRecord Button", screen);
            screen = run.Do("tap tvSpending_T");
            Assert.Contains("班费-支出明细", screen);
            Assert.Contains("[0] 1. | 项目:清洁用品 | 用途:购买拖把 | 金额:80 | 会计:张三", screen);
            Assert.Contains("[1] 2. | 项目:打印复印 | 用途:打印资料 | 金额:40", screen);
            Assert.Contains("[0] 1. | 项目:班费收缴 | 用途:每人收十元 | 金额:500", run.Do("back", "tap tvIncome_T"));
        }

        [Fact]
        public void ClassFundWithoutRoleM14HasNoRecordButtonNorDeleting()
        {
            var run = new DeviceRun();
            run.Start();
            run.LogIn("学生", "2024002", "123456");
            Start(run, typeof(ClassExpense));
            Assert.Equal(ViewStates.Invisible, Host.Top.FindViewById<Button>(Resource.Id.btnRecord).Visibility);
            Start(run, typeof(ClassExpenses), "0", "7", DateTime.Today.AddDays(-30).ToShortDateString(), DateTime.Today.ToShortDateString(), "0");
            Assert.DoesNotContain("确定删除", run.Do("longrow lvList_T 0"));
            Assert.Equal("3", Cell("SELECT COUNT(*) FROM ClassExpenses"));
        }

        [Fact]
        public void FundDetailLongPressDeletesTheRowAndLowersTheTotal()
        {
            var run = Open("学生", "2024001", "14");
            Assert.Contains("确定删除支出:购买拖把 金额:80的记录吗？", run.Do("tap tvSpending_T", "longrow lvList_T 0"));
            Assert.Contains("toast \"删除完成\"", run.Do("button 确定"));
            Assert.Equal("40", Cell("SELECT Spending FROM ClassExpense WHERE Classes_ID = 7"));
            Assert.Equal("0", Cell("SELECT COUNT(*) FROM ClassExpenses WHERE IDs = 802"));
            Assert.Contains("tvSpending_T TextView \"40\"", run.Do("back", "tap ibtnSearch"));
        }

        [Fact]
        public void FundRecordAddsToTheTotalsAndWritesTheDetail()
        {
            var run = Open("学生", "2024001", "14");
            string screen = run.Do("tap btnRecord", "wait 600", "tap rbIncome_T", "pick spProject_T 1", "type etPrice_T 100", "type etRemarks_T 活动剩余", "tap btnSave_T");
            Assert.Contains("toast \"班费收支记载完成！\"", screen);
            run.Do("wait 600", "tap rbSpending_T", "type etPrice_T 25.5", "type etRemarks_T 买垃圾袋", "tap btnSave_T");
            Assert.Equal("600.0|145.5", Cell("SELECT Income || '|' || Spending FROM ClassExpense WHERE Classes_ID = 7"));
            Assert.Equal("1|2|活动剩余|100.0|张三", Cell("SELECT Type || '|' || Project || '|' || Remarks || '|' || Price || '|' || Maker FROM ClassExpenses WHERE Remarks = '活动剩余'"));
            Assert.Contains("tvSpending_T TextView \"145.5\"", run.Do("back", "tap ibtnSearch"));
        }

        [Fact]
        public void FirstFundRecordOfAClassCreatesItsTotals()
        {
            var run = Open("学生", "2024001", "14");
            Start(run, typeof(ClassExpenseRecord), "8");
            run.Do("wait 600", "type etPrice_T 12", "type etRemarks_T 扫帚", "tap btnSave_T");
            Assert.Equal("0.0|12.0", Cell("SELECT Income || '|' || Spending FROM ClassExpense WHERE Classes_ID = 8"));
        }

        [Theory]
        [InlineData("", "备注", "金额不能为空！")]
        [InlineData("abc", "备注", "金额格式不合要求！")]
        [InlineData("0", "备注", "金额小于等于0没有意义！")]
        [InlineData("-5", "备注", "金额小于等于0没有意义！")]
        [InlineData("10", "", "在说明里写点什么吧，这是同学们期望的！")]
        public void FundRecordRefusesBadAmountOrNoRemarks(string price, string remarks, string message)
        {
            var run = Open("学生", "2024001", "14");
            Assert.Contains($"toast \"{message}\"", run.Do("tap btnRecord", "wait 600", $"type etPrice_T {price}", $"type etRemarks_T {remarks}", "tap btnSave_T"));
            Assert.Equal("3", Cell("SELECT COUNT(*) FROM ClassExpenses"));
        }

        [Fact]
        public void FundRecordQQLinkOpensQQOnlyWhenInstalled()
        {
            var run = Open("学生", "2024001", "14");
            Assert.Contains("toast \"您的系统没有安装QQ，无法开启应用。\"", run.Do("tap btnRecord", "tap QQ"));
            run.Do("install com.tencent.mobileqq", "tap QQ");
            Assert.Equal("mqqwpa://im/chat?chat_type=wpa&uin=10001", Host.OutsideIntents.Single(i => i.Action == Intent.ActionView).Data.ToString());
        }

        [Fact]
        public void EmploymentAddsANewRecordWhenTheLastIsOverThirtyDaysOld()
        {
            var run = Open("学生", "2024001", "19");
            string screen = run.Do("wait 500");
            Assert.Contains("Employment_unit1 EditText \"杭州软件公司\"", screen);
            Assert.Contains("toast \"张三的工作信息登记完成！\"", run.Do("type Employment_unit1 西湖科技公司", "type Tel1 13800001111", "tap btnSave1"));
            Assert.Equal("811|西湖科技公司", Cell("SELECT ID || '|' || Employment_unit FROM EmploymentStatistics WHERE isid = 1 ORDER BY CreateDate DESC"));
            Assert.Equal("3", Cell("SELECT COUNT(*) FROM EmploymentStatistics WHERE isid = 1"));
            Assert.Equal("13800001111", Cell("SELECT Tel FROM tb_Person WHERE isid = 1"));
        }

        [Fact]
        public void EmploymentUpdatesARecentRecordAndRefusesEmptyFields()
        {
            var run = Open("学生", "2024801", "19");
            Assert.Contains("不能为空！", run.Do("wait 500", "type Unit_contact1 ", "tap btnSave1"));
            run.Do("tap btnConfirm", "type Unit_contact1 吴经理", "tap btnSave1");
            Assert.Equal("802|吴经理|1", Cell("SELECT ID || '|' || Unit_contact || '|' || COUNT(*) FROM EmploymentStatistics WHERE isid = 801"));
        }

        [Fact]
        public void TeacherSeesEachStudentsLatestUnitAndCallsByTappingARow()
        {
            var run = Open("教职工", "t001", "19");
            string screen = run.Do();
            Assert.Contains("[0] 1 | " + DateTime.Today.AddDays(-40).ToString("yy-MM-dd") + " | 张三 | 杭州软件公司 | 杭州", screen);
            Assert.DoesNotContain("临安五金店", screen);
            Assert.Contains("冯九的电话号码无效！", run.Do("row lv1 3"));
            Assert.Contains("打电话给郑八:13800000801?", run.Do("tap btnConfirm", "row lv1 2"));
            run.Do("button 打电话");
            Assert.Equal("tel:13800000801", Host.OutsideIntents.Single(i => i.Action == Intent.ActionCall).Data.ToString());
        }

        [Fact]
        public void MaterialReportUploadsTheAttachmentAndInsertsTheReport()
        {
            var run = Open("学生", "2024001", "23");
            string screen = run.Do();
            Assert.Contains("spProject_T Spinner \"困难补助申请\" (1/2)", screen);
            Assert.Contains("tvFree2_T TextView \"年收入:\"", screen);
            string file = Path.Combine(Path.GetTempPath(), "i8-proof-" + Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllText(file, "收入证明");
            Assert.Contains("toast \"附件已上传\"", run.Do("type etFree1_T 4", "type etFree2_T 30000", "tap btUpLoadFile_T", $"picture {file}", "wait 500"));
            run.Do("wait 600", "tap btSave_T");
            Assert.IsType<MenuMain>(Host.Top);
            string name = Cell("SELECT UpLoadFileName FROM ClassStudentListReport_Person WHERE IDs = 8011 AND Student_isid = 1 AND Free1 = '4' AND Free2 = '30000'");
            Assert.Equal("收入证明", File.ReadAllText(Path.Combine(FileServers.Files, name)));
            Assert.Equal("1", Cell("SELECT RealityNumberOfPeople FROM ClassStudentListReport_Class WHERE IDs = 8011"));
        }

        [Fact]
        public void MaterialReportUpdatesOnesEarlierReport()
        {
            var run = Open("学生", "2024001", "23");
            Assert.Contains("etFree1_T EditText \"示范科技公司\"", run.Do("pick spProject_T 1"));
            run.Do("wait 600", "type etFree1_T 示范软件公司", "tap btSave_T");
            Assert.Equal("示范软件公司|1", Cell("SELECT Free1 || '|' || COUNT(*) FROM ClassStudentListReport_Person WHERE IDs = 8021"));
        }

        [Fact]
        public void MaterialReportWithoutAnOpenNoticeSaysSo()
        {
            var run = new DeviceRun();
            TestDb.Exec("UPDATE ClassStudentListReport SET EndDate = date('now', 'localtime', '-1 day')");
            run.Start();
            run.LogIn("学生", "2024001", "123456");
            Assert.Contains("目前学工办没有发布材料上报的通知", run.Do("tap 23"));
        }
    }
}
