/*
 * Builds SQL queries for departments, majors, reward-and-penalty types and levels, and assessment
 * types and items. Each value placed in a query is escaped with SqlText, and the text is sent
 * through DoWebService.GetSqlDataSet. Each query returns the first table, or null with a message
 * in Error. The two GetTermAndWeekly overloads scan school-calendar rows for the one whose
 * Value1–Value2 range holds a given date; the week version spells the week number through
 * NumberToChinese. LoginAppCounter increments a per-user counter through
 * DoWebService.ExecSqlCommandExt using the shared DoWebService.CurrentUser.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using APP_WebServers.seltefen;

namespace APP_WebServers
{
    /// <summary>
    /// 开发中公共的逻辑处理 
    /// </summary>
    public static class CommonLogic
    {
        /// <summary>
        /// 取学校的学校和系部数据集
        /// </summary>
        /// <param name="loginer"></param>
        /// <param name="Error"></param>
        /// <returns></returns>
        public static DataTable GetCollege_Dep(Loginer loginer, out string Error)
        {
            // The data-set filter reads DoWebService.CurrentUser.DataSetID, not the loginer
            // argument, so it uses whatever CurrentUser holds at call time. Rows are limited to
            // enabled, undeleted colleges and ordered by Sort.
            string strsql = string.Format(string.Format(@"SELECT   cDepName, cDepCode
                                    FROM      Department
                                    WHERE   (IsCollege = 1) AND (IsDel = 0) AND (DataSetID = '{0}') AND (IsEnable = 1)
                                    ORDER BY Sort", SqlText(DoWebService.CurrentUser.DataSetID)));
            try
            {
                // When GetSqlDataSet returns null, Tables[0] throws, and the catch replaces the
                // message GetSqlDataSet put in Error with the generic network text. A successful
                // call leaves Error exactly as GetSqlDataSet set it.
                DataTable _DataTable = DoWebService.GetSqlDataSet(loginer, strsql, out Error).Tables[0];
                return _DataTable;
            }
            catch
            { Error = "网络不稳定或远程服务器正在维护,请稍后再试。"; return null; }
        }

        /// <summary>
        /// 取系部专业数据集
        /// </summary>
        /// <param name="loginer"></param>
        /// <param name="cDepCode"></param>
        /// <param name="Error"></param>
        /// <returns></returns>
        public static DataTable GetCollege_Professional(Loginer loginer, string cDepCode, out string Error)
        {
            // Returns every column of the enabled, undeleted majors of one department. A null
            // cDepCode passes through SqlText as null, and string.Format renders it as an empty
            // string inside the quotes.
            string strsql = string.Format(@"SELECT   *
                                        FROM      Professional
                                        WHERE   (cDepCode = '{0}') AND (IsDele = 0) AND (Status = 1)", SqlText(cDepCode));
            try
            {
                DataTable _DataTable = DoWebService.GetSqlDataSet(loginer, strsql, out Error).Tables[0];
                return _DataTable;
            }
            catch
            { Error = "网络不稳定或远程服务器正在维护,请稍后再试。"; return null; }
        }

        
        /// <summary>
        /// 取奖惩类型
        /// </summary>
        /// <param name="loginer"></param>
        /// <param name="RewardsAndPunishmentsType">奖惩类型</param>
        /// <param name="cDepCode"></param>
        /// <param name="DataSetID"></param>
        /// <param name="Error"></param>
        public static DataTable GetRewardsAndPunishmentsType(Loginer loginer, string RewardsAndPunishmentsType, string cDepCode, string DataSetID, out string Error)
        {
            // System-wide rows (IsSysParameter = 1) come back together with rows owned by
            // cDepCode. Ascending order on IsSysParameter puts department-owned rows (0) before
            // system rows (1), then sorts by Name.
            string strsql = string.Format(@"SELECT   *
                                    FROM      QualityTypeMaintenance
                                    WHERE   (RewardsAndPunishmentsType = '{0}') AND (IsDelete = 0) AND (Status = 1) AND (DataSetID = '{1}') AND ((IsSysParameter = 1) OR (cDepCode = '{2}'))  
                                    ORDER BY IsSysParameter, Name ", SqlText(RewardsAndPunishmentsType), SqlText(DataSetID), SqlText(cDepCode));
            try
            { return DoWebService.GetSqlDataSet(loginer, strsql, out Error).Tables[0]; }
            catch
            { Error = "网络不稳定或远程服务器正在维护,请稍后再试。"; return null; }
        }

        /// <summary>
        /// 取奖惩级别
        /// </summary>
        /// <param name="loginer"></param>
        /// <param name="Levels">取的是QualityTypeMaintenances ID（类型名）下面的子级</param>
        /// <param name="cDepCode"></param>
        /// <param name="Error"></param>
        public static DataTable GetLevels(Loginer loginer, string Levels, string cDepCode, out string Error)
        {
            // Levels is compared with the ID column, so every row sharing that ID is returned,
            // narrowed to system rows or rows of cDepCode and sorted by Sort.
            string strsql = string.Format(@"SELECT   *
                                    FROM      QualityTypeMaintenances
                                    WHERE   (ID = '{0}') AND (IsDelete = 0) AND (Status = 1)  AND ((IsSysParameter = 1) OR  (cDepCode = '{1}')) 
                                    ORDER BY Sort ", SqlText(Levels), SqlText(cDepCode));
            try
            { return DoWebService.GetSqlDataSet(loginer, strsql, out Error).Tables[0]; }
            catch
            { Error = "网络不稳定或远程服务器正在维护,请稍后再试。"; return null; }
        }

        /// <summary>
        /// 取考核类型
        /// </summary>
        /// <param name="loginer"></param>
        /// <param name="cDepCode"></param>
        /// <param name="DataSetID"></param>
        /// <param name="Error"></param>
        public static DataTable GetCheckTypeMaintenance(Loginer loginer, string cDepCode, string DataSetID, out string Error)
        {
            // Unlike the level and item queries, this one also filters on DataSetID. Ordering by
            // cDepCode first groups each department's types before Sort applies.
            string strsql = string.Format(@"SELECT   *
                                            FROM      CheckTypeMaintenance
                                            WHERE   (Status = 1) AND (IsDelete = 0) AND ((cDepCode = '{0}') OR (IsSysParameter = 1)) AND (DataSetID = '{1}')
                                            ORDER BY cDepCode, Sort", SqlText(cDepCode), SqlText(DataSetID));
            try
            { return DoWebService.GetSqlDataSet(loginer, strsql, out Error).Tables[0]; }
            catch
            { Error = "网络不稳定或远程服务器正在维护,请稍后再试。"; return null; }
        }

        /// <summary>
        /// 取考核的内容
        /// </summary>
        /// <param name="loginer"></param>
        /// <param name="ID">tb_CheckTypeMaintenance ID 类型名</param>
        /// <param name="Error"></param>
        public static DataTable GetCheckTypeMaintenances(Loginer loginer, string ID,string cDepCode, out string Error)
        {
            // ID is the key of the parent assessment type, and every matching active item row is
            // returned in Sort order.
            string strsql = string.Format(@"SELECT  *
                                            FROM      CheckTypeMaintenances
                                            WHERE   (ID = '{0}') AND ((IsSysParameter = 1) OR (cDepCode = '{1}')) AND (IsDelete = 0) AND (Status = 1)
                                            ORDER BY Sort",SqlText(ID),SqlText(cDepCode));
            try
            { return DoWebService.GetSqlDataSet(loginer, strsql, out Error).Tables[0]; }
            catch
            { Error = "网络不稳定或远程服务器正在维护,请稍后再试。"; return null; }
        }

        /// <summary>
        /// 根据当前时间和账套校历获取当前第几周和第几学期
        /// </summary>
        /// <param name="CurrentDate">当前时间</param>
        /// <param name="DT_Calendar">账套校历数据集（取一条）</param>
        /// <param name="Title">活动名称</param>
        /// <param name="State">是否在校历内（在内1在外0）</param>
        /// <param name="Term">学期</param>
        /// <param name="Weekly">第几周</param>
        public static void GetTermAndWeekly(DateTime CurrentDate, DataTable DT_Calendar, out string Title, out int State, out string Term, out string Weekly)
        {
            // An empty calendar gives State 0 and empty strings, the same result as a date outside
            // every row.
            if (DT_Calendar.Rows.Count == 0)
            {
                State = 0; Term = ""; Weekly = ""; Title = ""; return;
            }
            // Rows are checked in table order and the first whose range contains CurrentDate wins;
            // both bounds are inclusive. A Value2 holding only a date converts to midnight, so
            // later times that day fall outside. A non-date value, including DBNull (whose
            // ToString is empty), makes Convert.ToDateTime throw, and this method has no catch.
            DateTime startTime; DateTime EndTime; TimeSpan ts; for (int i = 0; i < DT_Calendar.Rows.Count; i++)
            {
                startTime = Convert.ToDateTime(DT_Calendar.Rows[i]["Value1"].ToString());
                EndTime = Convert.ToDateTime(DT_Calendar.Rows[i]["Value2"].ToString());
                ts = CurrentDate - startTime;
                if (CurrentDate >= startTime && CurrentDate <= EndTime)
                {
                    State = 1;
                    Term = DT_Calendar.Rows[i]["Name"].ToString();
                    // The cast truncates whole days before the integer division, so days 0–6 are
                    // week 1. Ten days after the start gives 10 / 7 + 1 = 2, spelled 二.
                    Weekly = NumberToChinese((int)ts.TotalDays / 7 + 1);
                    Title = DT_Calendar.Rows[i]["Value3"].ToString();
                    return;
                }
            }
            // Reached only when no row's range contains CurrentDate.
            State = 0; Term = ""; Weekly = ""; Title = "";
        }
        /// <summary>
        /// Spells an integer by taking its first digit, appending the unit for the digit count,
        /// then recursing on the remaining digits when they are not zero. For 15 this gives 一 + 十 +
        /// 五 = 一十五, for 20 it gives 二十, and for 105 the remainder "05" parses to 5, giving 一百五.
        /// </summary>
        public static string NumberToChinese(int number)
        {
            string result = string.Empty;
            // Zero and a leading minus sign both fall to the default 零.
            switch (number.ToString().Substring(0, 1))
            {
                case "1":
                    result = "一";
                    break;
                case "2":
                    result = "二";
                    break;
                case "3":
                    result = "三";
                    break;
                case "4":
                    result = "四";
                    break;
                case "5":
                    result = "五";
                    break;
                case "6":
                    result = "六";
                    break;
                case "7":
                    result = "七";
                    break;
                case "8":
                    result = "八";
                    break;
                case "9":
                    result = "九";
                    break;
                default:
                    result = "零";
                    break;
            }
            // Lengths 6 and 7 append 十 and 百, and numbers of eight or more digits append no unit.
            if (number.ToString().Length > 1)
            {
                switch (number.ToString().Length)
                {
                    case 2:
                    case 6:
                        result += "十";
                        break;
                    case 3:
                    case 7:
                        result += "百";
                        break;
                    case 4:
                        result += "千";
                        break;
                    case 5:
                        result += "万";
                        break;
                    default:
                        result = result ?? "";
                        break;
                }
                // Reparsing the remaining digits as an int drops leading zeros, so the recursion
                // starts from a nonzero digit. A zero remainder appends nothing.
                int rest = int.Parse(number.ToString().Substring(1, number.ToString().Length - 1));
                if (rest != 0) { result += NumberToChinese(rest); }
            }
            return result;
        }

        /// <summary>
        /// 根据当前时间和账套校历获取当前学年和学期
        /// </summary>
        /// <param name="CurrentDate">当前时间</param>
        /// <param name="DT_Calendar">账套校历数据集</param>
        /// <param name="State">是否在校历内（在内1在外0）</param>
        /// <param name="Year">学年</param>
        /// <param name="Term">学期</param>
        public static void GetTermAndWeekly(DateTime CurrentDate, DataTable DT_Calendar, out string Year, out string Term, out int State)
        {
            // Uses the same first-match, inclusive-range scan as the week overload, but reports a
            // year instead of a week number.
            if (DT_Calendar.Rows.Count == 0)
            {
                State = 0; Year = ""; Term = ""; return;
            }
            DateTime startTime; DateTime EndTime;
            for (int i = 0; i < DT_Calendar.Rows.Count; i++)
            {
                startTime = Convert.ToDateTime(DT_Calendar.Rows[i]["Value1"].ToString());
                EndTime = Convert.ToDateTime(DT_Calendar.Rows[i]["Value2"].ToString());
                if (CurrentDate >= startTime && CurrentDate <= EndTime)
                {
                    State = 1;
                    // Year is the calendar year of the matched row's Value1 alone, so a term that
                    // runs into the next calendar year still reports the year it began in.
                    Year = Convert.ToDateTime(DT_Calendar.Rows[i]["Value1"].ToString()).Date.Year.ToString();
                    Term = DT_Calendar.Rows[i]["Name"].ToString();
                    return;
                }
            }
            State = 0; Year = ""; Term = "";
        }

        /// <summary>
        /// 记录登录APP次数
        /// </summary>
        /// <param name="isid"></param>
        /// <returns></returns>
        public static bool LoginAppCounter(string isid)
        {
            List<string> list = new List<string>();
            string Error;

            // The call uses DoWebService.CurrentUser rather than a parameter, and the update is
            // sent as a one-element batch.
            string strsql = string.Format(@"UPDATE  tb_MyUser
                                            SET         LoginAppCounter = LoginAppCounter + 1
                                            WHERE   (isid = '{0}')", SqlText(isid));
            list.Add(strsql);
            // Only the -1 result that ExecSqlCommandExt returns for a blocked or failed call
            // counts as failure; any other return value gives true. The Error text is dropped.
            if (DoWebService.ExecSqlCommandExt(DoWebService.CurrentUser, list.ToArray(), out Error) == -1) { return false; }
            return true;
        }

        /// <summary>
        /// Doubles each single quote so the value stays inside the '…' literal that every query
        /// here wraps it in. A null value is returned as null.
        /// </summary>
        private static string SqlText(string value)
        {
            return value?.Replace("'", "''");
        }
    }
}
