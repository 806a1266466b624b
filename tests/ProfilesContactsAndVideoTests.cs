using System;
using System.IO;
using System.Linq;
using Android.App;
using Android.Graphics;
using APP_WebServers;
using Xunit;

namespace XST.Tests
{
    // Student (M4) and staff (M35) profiles, timetable (M12), cadre (M17) and class (M34) address books,
    // department phones (M30), video monitoring (M28).
    [Collection("phone")]
    public class ProfilesContactsAndVideoTests
    {
        static DeviceRun Open(string role, string account, string menu) => DeviceRun.Open(role, account, menu);

        // A JPEG of the given size: under the file server's root when name is relative, else at the path.
        static string Picture(string name, int width, int height)
        {
            string path = System.IO.Path.Combine(FileServers.Files, name);
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(path));
            using var file = File.Create(path);
            Bitmap.CreateBitmap(width, height, Bitmap.Config.Argb8888).Compress(Bitmap.CompressFormat.Jpeg, 90, file);
            return path;
        }

        static object Cell(string sql) => TestDb.Cell(sql);

        [Fact]
        public void StudentProfileShowsTheRecordAndSavesIt()
        {
            var run = Open("学生", "2024901", "4");
            string screen = run.Do();
            Assert.Contains("ID_Number EditText \"330100200605010021\"\n", screen.Replace("\r", ""));   // 111: 身份证 editable
            Assert.Contains("Nationality EditText \"汉族\" disabled", screen);                            // 111: 民族 not
            Assert.Contains("btn_take_photo Button", screen);
            Assert.Contains("Password EditText \"\" hint \"密码\"", screen);
            Assert.Contains("toast \"保存陈九的个人资料完成！\"", run.Do("type Tel 13800009999", "type ZipCode 310013", "tap Save"));
            Assert.IsType<MenuMain>(Host.Top);
            Assert.Equal("13800009999", Cell("SELECT Tel FROM tb_Person WHERE isid = 901"));
            Assert.Equal("310013", Cell("SELECT ZipCode FROM tb_Person WHERE isid = 901"));
            Assert.Equal("123456", Cell("SELECT Password FROM tb_Person WHERE isid = 901"));
        }

        [Fact]
        public void StudentUnderReviewCannotChangeTheReviewedFields()
        {
            string screen = Open("学生", "2024001", "4").Do();
            Assert.Contains("ID_Number EditText \"\" hint \"身份证号\" disabled", screen);
            Assert.Contains("HomeAddress EditText \"\" hint \"家庭住址\" disabled", screen);
            Assert.DoesNotContain("btn_take_photo", screen);
            Assert.Contains("Tel EditText \"13800000001\"\n", screen.Replace("\r", ""));
        }

        [Theory]
        [InlineData("RePassword", "654321", "两次输入的密码不一致！")]
        [InlineData("Tel", "1380000", "电话号码位数不对！！")]
        [InlineData("FatherTel", "139", "父亲电话号码位数不对！！")]
        [InlineData("ID_Number", "33010020060501", "身份证位数不对！！")]
        [InlineData("ZipCode", "3100", "邮政编码位数不对！！")]
        [InlineData("DateOfBirth", "2006-13-45", "出生日期格式不对！“例:1977-09-12”")]
        public void StudentProfileRefusesBadInput(string field, string value, string message)
        {
            var run = Open("学生", "2024901", "4");
            string screen = run.Do("type Tel 13800009999", $"type {field} {value}", "tap Save");
            Assert.Contains($"textview TextView \"{message}\"", screen);
            Assert.IsType<StudentMaintenance>(Host.Top);
            Assert.Equal("13800000901", Cell("SELECT Tel FROM tb_Person WHERE isid = 901"));
        }

        [Fact]
        public void StudentHeadPhotoIsCroppedResizedAndUploaded()
        {
            var run = Open("学生", "2024901", "4");
            run.Do("tap btn_take_photo", "picture " + Picture("camera/big.jpg", 1200, 1600), "picture", "wait 1500");
            string name = Directory.GetFiles(FileServers.Files, "Student_*").Select(System.IO.Path.GetFileName).Single();
            var uploaded = BitmapFactory.DecodeFile(System.IO.Path.Combine(FileServers.Files, name));
            Assert.True(uploaded.Width <= CommonParameters.PhotoMaxWidth && uploaded.Height <= CommonParameters.PhotoMaxHeight);
            Assert.Contains("HeadPortrait_Photo ImageView bitmap " + uploaded.Width + "x" + uploaded.Height, run.Do());
            run.Do("tap Save");
            Assert.Equal(name, Cell("SELECT HeadPortrait_Photo FROM tb_Person WHERE isid = 901"));
            File.Delete(System.IO.Path.Combine(FileServers.Files, name));
        }

        [Fact]
        public void StaffProfileChecksAndSavesTheOwnRecordAndPhoto()
        {
            var run = Open("教职工", "t001", "35");
            Assert.Contains("tvlsjg TextView \"姓名:王老师\"", run.Do());
            Assert.Contains("Password EditText \"\" hint \"密码\"", run.Do());
            Assert.Contains("tvLine2 TextView \"电话号码位数不对！！\"", run.Do("type Tel 1390000", "tap Save"));
            run.Do("tap btnSet", "type Tel 13900000011", "tap btn_pick_photo", "picture " + Picture("camera/staff.jpg", 300, 400), "picture", "wait 1500");
            Assert.Contains("toast \"王老师的个人资料保存完成！\"", run.Do("tap Save"));
            Assert.Equal("13900000011", Cell("SELECT Tel FROM tb_MyUser WHERE isid = 1"));
            Assert.Equal(CEncoder.Encode("123456"), Cell("SELECT Password FROM tb_MyUser WHERE isid = 1"));
            string photo = (string)Cell("SELECT HeadPortrait_Photo FROM tb_MyUser WHERE isid = 1");
            Assert.True(File.Exists(System.IO.Path.Combine(FileServers.Files, photo)));
        }

        [Fact]
        public void StudyCommitteeMemberUploadsTheTimetable()
        {
            var run = Open("学生", "2024901", "12");
            Assert.Contains("tvLabel TextView \" 课程表上传 \"", run.Do());
            string screen = run.Do("tap btn_pick_photo", "picture " + Picture("camera/timetable.jpg", 200, 150), "picture", "wait 1500");
            Assert.Contains("toast \"课程表上传成功！\"", screen);
            string name = (string)Cell("SELECT CurriculumTable FROM Classes WHERE ID = 7");
            Assert.StartsWith("Curriculum_", name);
            Assert.True(File.Exists(System.IO.Path.Combine(FileServers.Files, name)));
            Assert.Contains("ivCurriculumTable_T ImageView bitmap 200x150", run.Do());
        }

        [Fact]
        public void OtherStudentsOnlySeeTheTimetable()
        {
            string screen = Open("学生", "2024001", "12").Do();
            Assert.Contains("tvLabel TextView \" 课程表 - 由学习委员更新 \"", screen);
            Assert.Contains("ivCurriculumTable_T ImageView bitmap 96x64", screen);
            Assert.DoesNotContain("btn_pick_photo", screen);
        }

        [Fact]
        public void CadreAddressBookOpensTheStudentCardForStaff()
        {
            var run = Open("教职工", "t001", "17");
            string screen = run.Do("pick spOffice_T 系宣传部长");
            Assert.Contains("2024级软件1班 | 陈九 | 13800000901", screen);
            run.Do("row AddressBookTheme 0");
            Assert.IsType<APP_WebServers.Resources.StudentInformation>(Host.Top);
            Assert.Equal(901, AddressBook.CurrnetStudent_isid);
        }

        [Fact]
        public void CadreAddressBookOffersStudentsACall()
        {
            var run = Open("学生", "2024901", "17");
            Assert.Contains("dialog: \"打电话给张三?\"", run.Do("row AddressBookTheme 0"));
            run.Do("button 打电话");
            Assert.Equal("tel:13800000001", Host.OutsideIntents.Last().Data.ToString());
        }

        [Fact]
        public void CadreAddressBookWithoutCallPermissionOrOfficesSaysSo()
        {
            var run = Open("学生", "2024901", "17");
            run.Allow = false;
            Assert.Contains("toast \"需要打电话权限，请重试并允许授权。\"", run.Do("row AddressBookTheme 0", "button 打电话"));
            run = new DeviceRun();
            TestDb.Exec("UPDATE Parameters SET Value2 = NULL WHERE ID = 40");
            run.Start();
            run.LogIn("教职工", "t001", "123456");
            Assert.Contains("toast \"没有学生干部职位，请与管理员联系！\"", run.Do("tap 17"));
        }

        [Fact]
        public void ClassAddressBookShowsClassRolesAndOffersACall()
        {
            var run = Open("学生", "2024001", "34");
            string screen = run.Do();
            Assert.Contains("2024001 | 张三 | 男 | 班长 | 13800000001", screen);
            Assert.Contains("2024901 | 陈九 | 女 | 学习委员 | 13800000901", screen);
            Assert.Contains("dialog: \"打电话给李四?\"", run.Do("row mDataGrid 1"));
            run.Do("button 打电话");
            Assert.Equal("tel:13800000002", Host.OutsideIntents.Last().Data.ToString());
        }

        [Fact]
        public void DepartmentPhonesShowTheHeadTeacherAndTheDepartmentsPhones()
        {
            var run = Open("学生", "2024901", "30");
            string screen = run.Do();
            Assert.Contains("[0] 1 | 班主任: | 13900000001 | 王老师", screen);
            Assert.Contains("[2] 3 | 学工办: | 0571-00000902 | 周老师", screen);
            Assert.Contains("dialog: \"打电话给系办公室:0571-00000901?\"", run.Do("row lvDepartmentOfThePhone_T 1"));
            run.Do("button 打电话");
            Assert.Equal("tel:0571-00000901", Host.OutsideIntents.Last().Data.ToString());
        }

        [Fact]
        public void VideoMonitoringPlaysACameraAndTogglesFullScreen()
        {
            var run = new DeviceRun();
            TestDb.Exec($"UPDATE RemoteMonitoring_Camera SET BroadcastAddress = 'https://{FileServers.Https}/video/gate.mp4' WHERE CameraCode = 'C901'");
            run.Start();
            run.LogIn("教职工", "t001", "123456");
            string screen = run.Do("tap 28", "row lvCameraGroup 0");
            Assert.Contains("[0]   1  信息工程系-教学楼", screen);
            Assert.Contains("[2]   3  操场", screen);
            Assert.Contains("playing \"https://" + FileServers.Https + "/video/gate.mp4\"", run.Do("row lvCameraList 0", "wait 1200"));
            screen = run.Do("tap videoView");
            Assert.DoesNotContain("linearLayoutMain1", screen);
            Assert.Contains("linearLayoutMain1", run.Do("tap videoView"));
        }

        [Fact]
        public void VideoMonitoringReportsAMissingAddressAndAStreamError()
        {
            var run = Open("教职工", "t001", "28");
            Assert.Contains("toast \"没有配置监控设备，请与学工管理员联系。\"", run.Do("row lvCameraGroup 0", "row lvCameraList 2"));
            string screen = run.Do("row lvCameraList 1", "wait 1500");
            Assert.Contains("toast \"文件不存在或错误，或网络不可访问错误，请重试。\"", screen);
            Assert.Contains("progressBar_LoadWait ProgressBar", screen);
        }
    }
}
