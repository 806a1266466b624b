/*
 * Wraps one shared web-service proxy so the app can run SQL reads and batched writes, fetch system
 * parameters, FTP credentials, numbering seeds and account sets, and send a password-reset SMS.
 * Most wrappers set the proxy timeout and refuse the call when Guide.IsSVN is true. They turn any
 * exception into a message in Error with a null or -1 result, so callers check the return value
 * rather than catching. CurrentUser holds the login for code that passes no Loginer of its own.
 */
using System.Collections;
using System.Data;
using System.Web;
using APP_WebServers.seltefen;
using System.Xml.Serialization;

namespace APP_WebServers
{
    public static class DoWebService
    {

        /// <summary>
        /// Starts as a freshly constructed Loginer, so anything read from it before it is filled in
        /// holds that object's initial values.
        /// </summary>
        public static Loginer CurrentUser = new Loginer();//字段：记录当前登录者验证信息 
        /// <summary>
        /// One proxy instance serves every call, so each wrapper's Timeout setting carries over
        /// into later calls.
        /// </summary>
        private static CommonService_App WS = new CommonService_App();

        /// <summary>
        /// 取得返回数据集
        /// </summary>
        /// <param name="loginer">操作者</param>
        /// <param name="strsql">sql语句串</param>
        /// <param name="Error">处理时出现错误则返回</param>
        /// <returns></returns>
        public static DataSet GetSqlDataSet(Loginer loginer, string strsql, out string Error)
        {
            WS.Timeout = 60000;
            // Error is preset to the no-error text, so a successful call still leaves a non-null
            // message; failure shows as a null result.
            Error = "没有错误!";
            try
            {
                if (Guide.IsSVN) { Error = "您当前可能处于不安全的网络环境中，请切换网络或机器重启。"; return null; }
                string MyStr = WS.GetDataSet(loginer, strsql);

                // The service returns the data set as a string that ZipTools.DecompressionDataSet
                // turns back into a DataSet. An exception there is caught like a network failure.
                return ZipTools.DecompressionDataSet(MyStr);
            }
            catch { Error = string.Format("网络竟然崩溃了，请稍后再试。[调用方法：GetSqlDataSet]"); return null; }
        }

       
        /// <summary>
        /// 取得返回数据集
        /// </summary>
        /// <param name="loginer"></param>
        /// <param name="ID"></param>
        /// <param name="Error"></param>
        /// <returns></returns>
        public static DataTable GetSystemParameters(Loginer loginer, string ID,string cDepCode, out string Error)
        {
            WS.Timeout = 60000;
            Error = "没有错误!";
            try
            {
                if (Guide.IsSVN) { Error = "您当前可能处于不安全的网络环境中，请切换网络或机器重启。"; return null; }
                return WS.GetSystemParameters(loginer, ID,cDepCode);
            }
            catch { Error = string.Format("网络竟然崩溃了，请稍后再试。[调用方法：GetSystemParameters]"); return null; }
        }

        /// <summary>
        ///用于上传和下载FTP的账户密码 
        /// </summary>
        /// <param name="ID"></param>
        /// <param name="FTP_User"></param>
        /// <param name="FTP_Pass"></param>
        public static void GetFTP(Loginer loginer, string ID, out string FTP_User, out string FTP_Pass, out string Error)
        {
            // No department code is passed, so only ID selects the parameter rows.
            DataTable dataTable = GetSystemParameters(loginer, ID,null, out Error);
            // A null table means GetSystemParameters failed, and the Error it set is kept.
            if (dataTable == null)
            {
                FTP_User = null; FTP_Pass = null;
                return;
            }
            if (dataTable.Rows.Count == 0)
            {
                Error = "FTP账户没有配置，请联系管理员。";
                FTP_User = null; FTP_Pass = null;
                return;
            }
            Error = "没有错误!";
            // Only the first row is read: Value fills FTP_User and Value1 fills FTP_Pass.
            FTP_User = dataTable.Rows[0]["Value"].ToString();
            FTP_Pass = dataTable.Rows[0]["Value1"].ToString();
        }

        /// <summary>
        /// 编号    
        /// </summary>
        /// <param name="loginer"></param>
        /// <param name="seedkey"></param>
        /// <param name="Error"></param>
        /// <returns></returns>
        public static string SeedValue(Loginer loginer, string seedkey, out string Error)
        {
            WS.Timeout = 60000;
            Error = "没有错误!";
            try
            {
                if (Guide.IsSVN) { Error = "您当前可能处于不安全的网络环境中，请切换网络或机器重启。"; return null; }
                return WS.GetNumSeedValue(loginer, seedkey);
            }
            catch { Error = string.Format("网络竟然崩溃了，请稍后再试。[调用方法：SeedValue]"); return null; }
        }

        /// <summary>
        /// 插入表名体和表值体
        /// </summary>
        /// <param name="loginer"></param>
        /// <param name="stringSQL"></param>
        /// <param name="Error"></param>
        /// <returns></returns>
        public static int ExecSqlCommandExt(Loginer loginer, string[] stringSQL, out string Error)
        {
            WS.Timeout = 60000;
            Error = "没有错误!";
            try
            {
                if (Guide.IsSVN) { Error = "您当前可能处于不安全的网络环境中，请切换网络或机器重启。"; return -1; }
                // On a completed call, both the return value and Error come from the service. -1
                // is this wrapper's result for a blocked or failed call, and LoginAppCounter tests
                // for it.
                return WS.ExecSqlCommandExt(loginer, stringSQL, out Error);
            }
            catch { Error = string.Format("网络竟然崩溃了，请稍后再试。[调用方法：ExecSqlCommandExt]"); return -1; }
        }

        /// <summary>
        /// Builds a one-table DataSet named Parameters with cKey and cValue columns and one row per
        /// Hashtable entry. Row order follows Hashtable enumeration, which is not insertion order,
        /// and an empty Hashtable yields a table with no rows.
        /// </summary>
        public static DataSet CreateParameterDataSet(Hashtable hash)
        {
            DataSet ds = new DataSet();
            DataTable table = new DataTable("Parameters");
            System.Data.DataColumn column = new DataColumn();
            //添加一个key列，用来与hashtable中关联 
            column.ColumnName = "cKey";
            table.Columns.Add(column);
            //添加一个value列，用来与hashtable中值关联 
            column = new DataColumn();
            column.ColumnName = "cValue";
            table.Columns.Add(column);
            ds.Tables.Add(table);

            //用hashtable向datatable中添值 
            foreach (DictionaryEntry de in hash)
            {
                System.Data.DataRow dataRow = table.NewRow();
                dataRow[0] = de.Key;
                dataRow[1] = de.Value;
                table.Rows.Add(dataRow);
            }

            return ds;
        }       

        /// <summary>
        /// 取系统账套
        /// </summary>
        /// <param name="Error"></param>
        /// <returns></returns>
        public static DataTable GetSystemDataSet(out string Error)
        {
            // Uses a 20-second timeout instead of the 60 seconds set elsewhere, and this call
            // takes no Loginer.
            WS.Timeout = 20000;
            Error = "没有错误!";
            try
            {

                if (Guide.IsSVN) { Error = "您当前可能处于不安全的网络环境中，请切换网络或机器重启。"; return null; }
                return WS.GetSystemDataSet();
            }
            catch { Error = string.Format("网络竟然崩溃了，请稍后再试。[调用方法：GetSystemDataSet-取系统账套]"); return null; }
        }

       
        /// <summary>
        /// 短信发送修改密码，即密码忘记情况下调用
        /// </summary>
        /// <param name="Role">角色</param>
        /// <param name="isid">登录账户（可为教职工号学生学号或用户名）</param>
        /// <param name="Account">账户的主键ID</param>
        /// <param name="Name">姓名</param>
        /// <param name="Tel">手机号</param>
        /// <param name="Pass">重设的密码</param>
        /// <param name="unit">企业分校系部代码（单位代码）</param>
        /// <param name="Info">短信发送错误返回错误信息</param>
        /// <returns></returns>
        public static bool SendPassSMS(string Role, string isid, string Account, string Name, string Tel, string Pass, string unit, out string Info)
        {
            // This wrapper sets no timeout, skips the Guide.IsSVN check and has no catch. It runs
            // with whatever Timeout the previous call left, and any exception reaches the caller.
            return WS.SendPassSMS(Role, isid, Account, Name, Tel, Pass, unit, out Info);
        }
    }
}
