// Stands in for the school's web service CommonService_App (web reference seltefen): runs the app's SQL on a SQLite file.
using System;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Microsoft.Data.Sqlite;

namespace APP_WebServers.seltefen
{
    public class CommonService_App
    {
        static readonly object Gate = new();

        public int Timeout { get; set; } = 100000;

        // Setting XST_DB names the database file (default xst.db in the current directory); a missing file is made from schema.sql.
        public static string DatabaseFile => Environment.GetEnvironmentVariable("XST_DB") ?? Path.Combine(Environment.CurrentDirectory, "xst.db");

        // The result sets as a DataSet written with its schema, gzipped, in Base64 (ZipTools.DecompressionDataSet reads it back).
        public string GetDataSet(Loginer loginer, string sql)
        {
            var ds = Run(new[] { sql }).Result;
            using var ms = new MemoryStream();
            using (var gz = new GZipStream(ms, CompressionLevel.Optimal, true))
                ds.WriteXml(gz, XmlWriteMode.WriteSchema);
            return Convert.ToBase64String(ms.ToArray());
        }

        public int ExecSqlCommandExt(Loginer loginer, string[] sql, out string Error)
        {
            try
            {
                int n = Run(sql).Changes;
                Error = "没有错误!";
                return n;
            }
            catch (SqliteException e)
            {
                Error = e.Message;
                return -1;
            }
        }

        public DataTable GetSystemParameters(Loginer loginer, string ID, string cDepCode) =>
            Table("SELECT * FROM Parameters WHERE (ID = @ID) AND (@cDepCode IS NULL OR cDepCode = @cDepCode) AND (IsDelete = 0) AND (Status = 1) ORDER BY Sort",
                ("@ID", ID), ("@cDepCode", cDepCode));

        public DataTable GetSystemDataSet() => Table("SELECT * FROM SystemDataSet ORDER BY Sort");

        public string GetNumSeedValue(Loginer loginer, string seedkey) =>
            Table(@"INSERT OR IGNORE INTO SeedValue (SeedKey, Value) VALUES (@Key, 0);
                    UPDATE SeedValue SET Value = Value + 1 WHERE SeedKey = @Key;
                    SELECT Value FROM SeedValue WHERE SeedKey = @Key", ("@Key", seedkey)).Rows[0][0].ToString();

        // The text message goes to the SmsOutbox table instead of an SMS gateway.
        public bool SendPassSMS(string Role, string isid, string Account, string Name, string Tel, string Pass, string unit, out string Info)
        {
            if (Tel == null || Tel.Length != 11 || !Tel.All(char.IsDigit))
            {
                Info = $"手机号码{Tel}不正确，短信没有发送。";
                return false;
            }
            Run(new[] { "INSERT INTO SmsOutbox (Role, isid, Account, Tel, Content, SendTime) VALUES (@Role, @isid, @Account, @Tel, @Content, GETDATE())" },
                ("@Role", Role), ("@isid", isid), ("@Account", Account), ("@Tel", Tel),
                ("@Content", $"【{unit}】{Name}您好，您的学生通账号{Account}的密码是{Pass}，请妥善保管。"));
            Info = $"{Name}的密码已经发送到手机{Tel}上了，请注意查收。";
            return true;
        }

        static DataTable Table(string sql, params (string, object)[] vars)
        {
            var ds = Run(new[] { sql }, vars).Result;
            var t = ds.Tables[0];
            ds.Tables.Remove(t);
            return t;
        }

        // One batch: every statement of every string, in one transaction.
        static Batch Run(string[] sql, params (string, object)[] vars)
        {
            lock (Gate)
            {
                string file = DatabaseFile;
                bool fresh = !File.Exists(file);
                using var db = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = file, Pooling = false }.ToString());
                db.Open();
                if (fresh)
                {
                    using var c = db.CreateCommand();
                    c.CommandText = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "schema.sql"));
                    c.ExecuteNonQuery();
                }
                using var tx = db.BeginTransaction();
                var batch = new Batch(db, tx, vars);
                try
                {
                    foreach (var s in sql)
                        batch.Run(s);
                }
                catch (SqliteException e)
                {
                    Console.Error.WriteLine($"server: {e.Message} in: {string.Join("; ", sql)}");
                    throw;
                }
                tx.Commit();
                return batch;
            }
        }
    }
}
