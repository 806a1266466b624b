using System;
using System.Data;
using System.Globalization;
using APP_WebServers;
using CN.Jiguang.Api;
using Xunit;

namespace XST.Tests
{
    [Collection("phone")]
    public class ServerTests
    {
        public ServerTests()
        {
            TestDb.Fresh();
            TestDb.Exec(
                "INSERT INTO Department (cDepCode, cDepName, DataSetID, IsCollege, IsDel, IsEnable, Sort) VALUES (N'101', N'信息系', '1', 1, 0, 1, 2)",
                "INSERT INTO Department (cDepCode, cDepName, DataSetID, IsCollege, IsDel, IsEnable, Sort) VALUES ('102', N'机电系', '1', 1, 0, 1, 1)",
                "INSERT INTO Classes (ID, cDepCode, Name, Grade_ID, Professional_ID, MyUser_ID) VALUES (7, '101', N'软件1班', 3, 5, NULL)",
                "INSERT INTO Professional (ID, cDepCode, Name, IsDele, Status) VALUES (5, '101', N'软件技术', 0, 1)",
                "INSERT INTO tb_Person (isid, Name, Classes_ID, cDepCode) VALUES (1, N'张三', 7, '101')");
        }

        [Fact]
        public void TSqlFormsGiveSqlServersRows()
        {
            DataTable top = TestDb.Query("SELECT TOP 1 cDepName FROM Department WHERE cDepName <> N'x' ORDER BY Sort").Tables[0];
            Assert.Equal(new[] { "机电系" }, new[] { top.Rows[0][0].ToString() });
            Assert.Single(top.Rows);

            DataTable t = TestDb.Query(@"SELECT ISNULL(MyUser_ID, 0) AS U, CONVERT(int, '42') AS N,
                        CONVERT(DATETIME, '2026.12.10', 102) AS D, DATENAME(YYYY, GETDATE()) AS Y FROM Classes").Tables[0];
            Assert.Equal(0, Convert.ToInt32(t.Rows[0]["U"]));
            Assert.Equal(42, Convert.ToInt32(t.Rows[0]["N"]));
            Assert.Equal(new DateTime(2026, 12, 10), Convert.ToDateTime(t.Rows[0]["D"].ToString()));
            Assert.Equal(DateTime.Now.Year.ToString(), t.Rows[0]["Y"].ToString());

            DataTable nested = TestDb.Query(@"SELECT tb_Person.Name, Classes.Name AS ClassName, Professional.Name AS ProName
                        FROM tb_Person INNER JOIN Classes INNER JOIN Professional ON Classes.Professional_ID = Professional.ID
                        ON tb_Person.Classes_ID = Classes.ID").Tables[0];
            Assert.Equal("张三|软件1班|软件技术", string.Join("|", nested.Rows[0].ItemArray));

            DataSet two = TestDb.Query("SELECT cDepCode FROM Department ORDER BY Sort SELECT Name FROM Classes");
            Assert.Equal(2, two.Tables.Count);
            Assert.Equal("102", two.Tables[0].Rows[0][0].ToString());
            Assert.Equal("软件1班", two.Tables[1].Rows[0][0].ToString());
        }

        [Fact]
        public void DatesWrittenInTheDeviceCultureCompareAsDates()
        {
            CultureInfo.CurrentCulture = new CultureInfo("zh-CN");
            TestDb.Exec(string.Format("INSERT INTO AttendClassStatus (ID, lessonDate) VALUES (1, '{0}')", new DateTime(2026, 3, 5).ToShortDateString()));
            DataTable t = TestDb.Query("SELECT ID FROM AttendClassStatus WHERE lessonDate >= '2026-03-05' AND lessonDate < '2026/3/6'").Tables[0];
            Assert.Single(t.Rows);
        }

        [Fact]
        public void CursorBatchJoinsSectionsIntoTempTable()
        {
            TestDb.Exec("INSERT INTO AttendClassStatus (ID, StudentName) VALUES (9, N'李四')",
                "INSERT INTO AttendClassStatuss (ID, Section_Name) VALUES (9, N'第1节')",
                "INSERT INTO AttendClassStatuss (ID, Section_Name) VALUES (9, N'第2节')");
            DataTable t = TestDb.Query(@"SELECT DISTINCT ID, ISNULL(Section_Names, '') AS Section_Names INTO [#t] FROM AttendClassStatus
                DECLARE @ID bigint,@Section_Name nvarchar(50)
                Declare c CURSOR FOR SELECT AttendClassStatus.ID, AttendClassStatuss.Section_Name
                    FROM AttendClassStatus LEFT OUTER JOIN AttendClassStatuss ON AttendClassStatus.ID = AttendClassStatuss.ID
                open c
                FETCH NEXT FROM c INTO @ID,@Section_Name
                WHILE @@FETCH_STATUS=0
                BEGIN
                    if(@Section_Name is not null)
                    begin
                        UPDATE #t SET Section_Names = Section_Names+ @Section_Name+', ' WHERE (ID = @ID)
                    end
                    FETCH NEXT FROM c INTO @ID,@Section_Name
                END
                CLOSE c
                DEALLOCATE c
                select * from #t
                drop table #t").Tables[0];
            Assert.Equal("第1节, 第2节, ", t.Rows[0]["Section_Names"]);
        }

        [Fact]
        public void FailedBatchRollsBackWhole()
        {
            Assert.Equal(-1, TestDb.WS.ExecSqlCommandExt(new APP_WebServers.seltefen.Loginer(),
                new[] { "UPDATE Classes SET Name = N'改' WHERE ID = 7", "INSERT INTO NoSuchTable VALUES (1)" }, out string error));
            Assert.NotEqual("没有错误!", error);
            Assert.Equal("软件1班", TestDb.Query("SELECT Name FROM Classes").Tables[0].Rows[0][0]);
        }

        [Fact]
        public void DecompressionReadsBackSeveralTablesAndAnEmptyOne()
        {
            DataSet ds = TestDb.Query("SELECT cDepCode, Sort FROM Department ORDER BY Sort; SELECT Name FROM Classes WHERE ID = -1; SELECT isid, Name FROM tb_Person");
            Assert.Equal(3, ds.Tables.Count);
            Assert.Equal(2, ds.Tables[0].Rows.Count);
            Assert.Equal(typeof(int), ds.Tables[0].Columns["Sort"].DataType);
            Assert.Empty(ds.Tables[1].Rows);
            Assert.Equal("Name", ds.Tables[1].Columns[0].ColumnName);
            Assert.Equal("张三", ds.Tables[2].Rows[0]["Name"]);
        }
    }

    public class EncoderTests
    {
        [Fact]
        public void EncodeIsReversibleAndHidesThePassword()
        {
            string coded = CEncoder.Encode("密码123");
            Assert.NotEqual("密码123", coded);
            Assert.Equal(coded, CEncoder.Encode("密码123"));
            Assert.Equal("密码123", CEncoder.Decode(coded));
        }

        [Fact]
        public void PadsCountChineseAsTwoColumns()
        {
            Assert.Equal("张三  ", "张三".GetFixedLength_PadRight(6, ' '));
            Assert.Equal("  张三", CEncoder.GetFixedLength_PadLeft("张三", 6, ' '));
            Assert.Equal("张三", "张三丰".GetFixedLength_PadRight(5, ' ', true).TrimEnd());
        }
    }

    [Collection("phone")]
    public class BindingTests
    {
        [Fact]
        public void JCoreManagerCallsReachTheJCoreSideAndComeBack()
        {
            var context = new Android.App.Application();
            JCoreManager.DebugMode = true;
            Assert.True(JCoreManager.DebugMode);
            JCoreManager.Init(context);
            Assert.True(JCore.JCoreState.Inited);
            Assert.Same(context.ApplicationContext, JCoreManager.GetAppContext(context));
            JCoreManager.Register(context, "JPUSH");
            Assert.Contains("JPUSH", JCore.JCoreState.Registrations);
            JCoreManager.DebugMode = false;
            Assert.False(JCore.JCoreState.DebugMode);
        }
    }
}
