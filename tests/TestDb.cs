using System;
using System.Data;
using System.IO;
using APP_WebServers;
using APP_WebServers.seltefen;
using Xunit;

namespace XST.Tests
{
    // A fresh SQLite database from the schema for each test, and the server replacement's two calls.
    public static class TestDb
    {
        public static readonly CommonService_App WS = new CommonService_App();

        public static void Fresh()
        {
            string file = Path.Combine(Path.GetTempPath(), "xst-tests-" + Environment.ProcessId + ".db");
            Environment.SetEnvironmentVariable("XST_DB", file);
            File.Delete(file);
        }

        public static void Exec(params string[] sql)
        {
            Assert.True(WS.ExecSqlCommandExt(new Loginer(), sql, out string error) >= 0, error);
        }

        public static DataSet Query(string sql) => ZipTools.DecompressionDataSet(WS.GetDataSet(new Loginer(), sql));

        public static object Cell(string sql) => Query(sql).Tables[0].Rows[0][0];
    }
}
