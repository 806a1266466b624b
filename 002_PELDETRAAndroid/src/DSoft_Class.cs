using System;
using System.Data;

using DSoft.Datatypes.Grid.Data;

namespace APP_WebServers
{
    /// <summary>
    /// DSoft 表格的列定义和数据绑定
    /// </summary>
    public static class DSoft_Class
    {
        private static readonly string[] AddressBook_Columns = { "序号", "班级", "姓名", "电话", "QQ" };
        private static readonly string[] ClassAddressBook_Columns = { "学号", "姓名", "性别", "职务", "电话" };

        #region 院干部通讯录
        public static DSDataTable AddColumn_AddressBook()
        {
            return AddColumns("AddressBook", AddressBook_Columns, new float[] { 50, 150, 90, 130, 120 });
        }

        /// <param name="DT">isid, Grade_Name, Classes_Name, StudentID, Name, Tel, QQ</param>
        public static DSDataTable Bind_AddressBook(DSDataTable aDataSource, DataTable DT)
        {
            for (int i = 0; i < DT.Rows.Count; i++)
            {
                DataRow DR = DT.Rows[i];
                AddRow(aDataSource, AddressBook_Columns, i + 1, DR["Classes_Name"], DR["Name"], DR["Tel"], DR["QQ"]);
            }
            return aDataSource;
        }
        #endregion

        #region 班级通讯录
        public static DSDataTable AddColumn_ClassAddressBook()
        {
            return AddColumns("ClassAddressBook", ClassAddressBook_Columns, new float[] { 110, 90, 50, 150, 130 });
        }

        /// <param name="DT">StudentID, Name, Sex, Tel, Role1..Role7（班委职务名）等</param>
        public static DSDataTable Bind_ClassAddressBook(DSDataTable aDataSource, DataTable DT)
        {
            for (int i = 0; i < DT.Rows.Count; i++)
            {
                DataRow DR = DT.Rows[i];
                string Roles = "";
                for (int j = 1; j <= 7; j++)
                {
                    if (!string.IsNullOrEmpty(DR["Role" + j].ToString()))
                    {
                        Roles += (Roles.Length == 0 ? "" : "、") + DR["Role" + j].ToString();
                    }
                }
                AddRow(aDataSource, ClassAddressBook_Columns, DR["StudentID"], DR["Name"], DR["Sex"], Roles, DR["Tel"]);
            }
            return aDataSource;
        }
        #endregion

        #region 班级量化考评
        /// <summary>
        /// 列：年级、班级、班主任、每个考核项（按当前登录部门和账套取得）、总分、名次
        /// </summary>
        public static DSDataTable AddColumn_ClassesCheck_Query()
        {
            DSDataTable aDataSource = AddColumns("ClassesCheck_Query", new[] { "年级", "班级", "班主任" }, new float[] { 80, 120, 80 });
            string Error;
            string strsql = string.Format(@"SELECT   CheckTypeMaintenances.IDs, CheckTypeMaintenances.Levels
                                    FROM      CheckTypeMaintenance INNER JOIN
                                                    CheckTypeMaintenances ON CheckTypeMaintenance.ID = CheckTypeMaintenances.ID
                                    WHERE   (CheckTypeMaintenance.IsDelete = 0) AND (CheckTypeMaintenances.IsDelete = 0) AND 
                                                    (CheckTypeMaintenance.Status = 1) AND (CheckTypeMaintenances.Status = 1) AND 
                                                    (CheckTypeMaintenances.cDepCode = '{0}' OR CheckTypeMaintenances.IsSysParameter = 1) AND (CheckTypeMaintenance.DataSetID = '{1}')
                                    ORDER BY CheckTypeMaintenance.Sort, CheckTypeMaintenances.Sort", DoWebService.CurrentUser.LogincDepCode, DoWebService.CurrentUser.DataSetID);
            DataSet DS = DoWebService.GetSqlDataSet(DoWebService.CurrentUser, strsql, out Error);
            if (DS != null)
            {
                foreach (DataRow DR in DS.Tables[0].Rows)
                {
                    aDataSource.Columns.Add(NewColumn(DR["Levels"].ToString(), 70));
                }
            }
            aDataSource.Columns.Add(NewColumn("总分", 60));
            aDataSource.Columns.Add(NewColumn("名次", 50));
            return aDataSource;
        }

        /// <param name="DT">年级, 班级ID, 班级, 班主任, 各考核项, 总分, 名次</param>
        public static DSDataTable Bind_ClassesCheck_Query(DSDataTable aDataSource, DataTable DT)
        {
            foreach (DataRow DR in DT.Rows)
            {
                DSDataRow Row = new DSDataRow();
                foreach (DataColumn DC in DT.Columns)
                {
                    if (DC.ColumnName == "班级ID")
                    {
                        continue;
                    }
                    object Value = DR[DC];
                    Row[DC.ColumnName] = Value is double || Value is decimal || Value is float ? string.Format("{0:0.##}", Value) : Value.ToString();
                }
                aDataSource.Rows.Add(Row);
            }
            return aDataSource;
        }
        #endregion

        private static DSDataTable AddColumns(string TableName, string[] Names, float[] Widths)
        {
            DSDataTable aDataSource = new DSDataTable(TableName);
            for (int i = 0; i < Names.Length; i++)
            {
                aDataSource.Columns.Add(NewColumn(Names[i], Widths[i]));
            }
            return aDataSource;
        }

        private static DSDataColumn NewColumn(string Name, float Width)
        {
            DSDataColumn Column = new DSDataColumn(Name);
            Column.Caption = Name;
            Column.ReadOnly = true;
            Column.DataType = typeof(string);
            Column.AllowSort = false;
            Column.Width = Width;
            return Column;
        }

        private static void AddRow(DSDataTable aDataSource, string[] Names, params object[] Values)
        {
            DSDataRow Row = new DSDataRow();
            for (int i = 0; i < Names.Length; i++)
            {
                Row[Names[i]] = Values[i].ToString();
            }
            aDataSource.Rows.Add(Row);
        }
    }
}
