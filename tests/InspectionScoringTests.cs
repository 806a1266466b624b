using System;
using System.IO;
using System.Linq;
using Android.App;
using Android.Graphics;
using Android.Support.V4.View;
using Android.Widget;
using APP_WebServers;
using Xunit;

namespace XST.Tests
{
    // Classroom, dormitory, blackboard, league class and psychology course scoring; LookPhoto; quantified class evaluation.
    [Collection("phone")]
    public class InspectionScoringTests
    {
        // 2024701 is today's scorer of every kind; 2024702 has the same menu but scores nothing today.
        static DeviceRun Open(string menu, string account = "2024701") => DeviceRun.Open("学生", account, menu);

        static string Score(DeviceRun run, int row, string value) => run.Do("wait 600", $"row lvRecord {row}", "type - " + value, "button 确定");

        static string Picture()
        {
            string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "xst-i7-" + Guid.NewGuid().ToString("N") + ".png");
            using (var stream = File.Create(file))
                Bitmap.CreateBitmap(1600, 1200, Bitmap.Config.Argb8888).Compress(Bitmap.CompressFormat.Png, 100, stream);
            return file;
        }

        [Fact]
        public void ScorerScoresEveryItemAndSavesOneRowThenSeesTheStoredScores()
        {
            var run = Open("18");
            Score(run, 0, "8");
            string screen = Score(run, 1, "9.5");
            Assert.Contains("讲台(10)                       9.5", screen);
            Assert.Contains("2024级软件1班班教室卫生评分成功记载！", run.Do("wait 600", "tap btnSave_T"));
            var row = TestDb.Query("SELECT * FROM HealthExaminationScores WHERE HealthExaminationPerson_ID = 710").Tables[0].Rows.Cast<System.Data.DataRow>().Single();
            Assert.Equal(("7", "17.5", "2", "地面#10#8", "讲台#10#9.5"), (row["Classes_ID"].ToString(), row["Results"].ToString(), row["C_Number"].ToString(), row["C1"].ToString(), row["C2"].ToString()));
            screen = run.Do("pick spClasses_T 1", "pick spClasses_T 0");
            Assert.Contains("地面(10)                         8", screen);
            Assert.Contains("btnPhoto_T Button \"拍照(0)\"", screen);
            Assert.Contains("2024级软件1班班的记录已经录入！", run.Do("wait 600", "tap btnSave_T"));
        }

        [Fact]
        public void OthersGetNoScoringTab()
        {
            Open("18", "2024702");
            var tabs = ((TabHost)Host.Top.FindViewById(APP_WebServers.Resource.Id.tabHost_Select)).TabWidget;
            Assert.Equal(2, tabs.ChildCount);
            Assert.Equal(Android.Views.ViewStates.Invisible, Host.Top.FindViewById(APP_WebServers.Resource.Id.llRecord).Visibility);
        }

        [Fact]
        public void ScoreOutsideZeroToMaximumIsRefused()
        {
            var run = Open("18");
            string screen = Score(run, 0, "11");
            Assert.Contains("输入的值只能在0-10之间！", screen);
            Assert.Contains("[0]  1 地面(10)                          \n", screen.Replace("\r", ""));
            run.Do("button 确定");
            Assert.Contains("输入的值只能在0-10之间！", Score(run, 0, "-1"));
        }

        [Fact]
        public void SaveWithAnItemUnscoredIsRefused()
        {
            var run = Open("18");
            Score(run, 0, "8");
            Assert.Contains("2024级软件1班班的记录没有录入完整！请检查。", run.Do("wait 600", "tap btnSave_T"));
            Assert.Empty(TestDb.Query("SELECT ID FROM HealthExaminationScores WHERE HealthExaminationPerson_ID = 710").Tables[0].Rows);
        }

        [Fact]
        public void PhotoFromCameraIsCroppedResizedUploadedAndSavedWithTheScore()
        {
            var run = Open("18");
            Score(run, 0, "8");
            Score(run, 1, "9");
            Assert.Contains("intent android.media.action.IMAGE_CAPTURE", run.Do("tap btnPhoto_T"));
            Assert.Contains("intent com.android.camera.action.CROP", run.Do("picture " + Picture()));
            Assert.Contains("btnPhoto_T Button \"拍照(2)\"", run.Do("picture"));
            run.Do("wait 600", "tap btnSave_T");
            string name = TestDb.Query("SELECT Photo1 FROM HealthExaminationScores WHERE HealthExaminationPerson_ID = 710").Tables[0].Rows[0][0].ToString();
            Assert.StartsWith("Score_", name);
            using var uploaded = BitmapFactory.DecodeFile(System.IO.Path.Combine(FileServers.Files, name));
            Assert.Equal((768, 576), (uploaded.Width, uploaded.Height));
        }

        [Fact]
        public void PhotoOverTheSizeLimitIsRefused()
        {
            var run = Open("18");
            int limit = CommonParameters.ImageSize;
            CommonParameters.ImageSize = 10;
            try
            {
                run.Do("tap btnPhoto_T", "picture " + Picture());
                string screen = run.Do("picture");
                Assert.Contains("图片大小需要在0.0M以内！", screen);
                Assert.Contains("btnPhoto_T Button \"拍照(3)\"", screen);
            }
            finally
            {
                CommonParameters.ImageSize = limit;
            }
        }

        [Fact]
        public void RankingByDateAndGradeThenItemAveragesAndLookPhotoPagesBack()
        {
            var run = Open("18", "2024702");
            Assert.Contains("lvRanking ListView 0 rows", run.Do("tab tabHost_Select 0"));
            string screen = run.Do("pick spCheck_Date_T 1");
            Assert.Contains("[0] 1 | 2024级软件1班 | 18 | 1", screen);
            Assert.Contains("[1] 2 | 2024级软件2班 | 15 | 2", screen);
            screen = run.Do("row lvRanking 0");
            Assert.Contains("[0] 1 | 地面 | 10 | 9.5", screen);
            Assert.Contains("[1] 2 | 讲台 | 10 | 8.5", screen);
            Assert.Contains("btnLookPhoto_T Button \"显示照片(2张)\"", screen);
            run.Do("tap btnLookPhoto_T");
            var pager = (ViewPager)Host.Top.FindViewById(APP_WebServers.Resource.Id.lookphoto_viewpage);
            Assert.Contains("ImageView bitmap 40x48", run.Until(() => pager.Adapter?.Count == 2));
            Assert.Contains("lookphoto_textview TextView \"返回\"", run.Do("tab lookphoto_viewpage 1"));
            run.Do("tap lookphoto_textview");
            Assert.IsType<ClassroomHealthCheck>(Host.Top);
        }

        [Fact]
        public void BlackboardLeagueClassAndPsychologyCourseEachSaveTheirOwnKind()
        {
            var run = Open("20");
            foreach (var (menu, person, kind) in new[] { ("20", 730, "黑板报"), ("21", 740, "团课"), ("26", 750, "心理课") })
            {
                if (menu != "20")
                    run.Do("back", "tap " + menu);
                Score(run, 0, "7");
                Score(run, 1, "6");
                Assert.Contains($"2024级软件1班班{kind}评分成功记载！", run.Do("wait 600", "tap btnSave_T"));
                Assert.Equal("13", TestDb.Query($"SELECT Results FROM HealthExaminationScores WHERE HealthExaminationPerson_ID = {person}").Tables[0].Rows[0][0].ToString());
            }
        }

        [Fact]
        public void DormitoryScoresARoomByDeductionAndRanksClassThenRoomsThenItems()
        {
            var run = Open("27");
            string screen = run.Do("type etDormitory_Name_T 102", "tap btnDown_T");
            Assert.Contains("tvDormitory_Title_T TextView \"班级:软件1班     寝室号:101\"", screen);
            Score(run, 0, "8");
            Assert.Contains("床铺是必选项。", run.Do("wait 600", "tap btnSave_T"));
            run.Do("button 确定");
            Score(run, 1, "10");
            Assert.Contains("101寝室评分成功记载！", run.Do("wait 600", "tap btnSave_T"));
            Assert.Equal("98", TestDb.Query("SELECT Results FROM HealthExaminationScores WHERE HealthExaminationPerson_ID = 720 AND ResidentialAddress = 701").Tables[0].Rows[0][0].ToString());
            Assert.Contains("寝室号:102", run.Do("tap btnUp_T"));
            run.Do("tab tabHost_Select 1", "pick spCheck_Date_T 1");
            Assert.Contains("[0] 1 | 1号楼-1-101 | 98 | 1", run.Do("row lvRanking 0"));
            screen = run.Do("row lvDetail 0");
            Assert.Contains("[1] 2 | 床铺 | -10 | -1.5", screen);
            Assert.Contains("btnLookPhoto_T Button \"显示照片(2张)\"", screen);
        }

        [Fact]
        public void QuantifiedEvaluationGridShowsItemAveragesTotalAndRankInGrade()
        {
            var run = new DeviceRun();
            run.Start();
            run.LogIn("教职工", "t001", "123456");
            if (Host.Dialogs.Count > 0)
                run.Do("button 取消");
            string screen = run.Do("tap 7", "tap ibClassesCheck_Query_T");
            Assert.Contains("年级 | 班级 | 班主任 | 纪律 | 卫生 | 总分 | 名次", screen);
            Assert.Contains("[0] 2024级 | 2024级软件1班 | 王老师 | 9 | 7 | 16 | 2", screen);
            Assert.Contains("[1] 2024级 | 2024级软件2班 | 王老师 | 9 | 9 | 18 | 1", screen);
            Assert.Contains("2024级软件2班 | 王老师 | 9 | 9 | 18 | 1", run.Do("tap rbSchoolTerm", "tap ibClassesCheck_Query_T"));
            Assert.Contains("没有可显示的记录，后台数据没有生成。", run.Do("tap rbMonth", $"pick spMonth {DateTime.Now.Month % 12}", "tap ibClassesCheck_Query_T"));
        }
    }
}
