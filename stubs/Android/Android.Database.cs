// Stands in for Android.Database: the cursor a ContentResolver query returns, and MatrixCursor holding its rows.
using System.Collections.Generic;
using Android.Runtime;

namespace Android.Database
{
    public interface ICursor : IJavaObject
    {
        bool MoveToFirst();
        int GetColumnIndexOrThrow(string columnName);
        string GetString(int columnIndex);
        void Close();
    }

    public class MatrixCursor : Java.Lang.Object, ICursor
    {
        readonly string[] columns;
        readonly List<object[]> rows = new List<object[]>();
        int position = -1;

        public MatrixCursor(string[] columnNames)
        {
            columns = columnNames;
        }

        public void AddRow(object[] columnValues) => rows.Add(columnValues);

        public bool MoveToFirst()
        {
            position = 0;
            return rows.Count > 0;
        }

        public int GetColumnIndexOrThrow(string columnName)
        {
            int index = System.Array.IndexOf(columns, columnName);
            return index >= 0 ? index : throw new System.ArgumentException("column '" + columnName + "' does not exist");
        }

        public string GetString(int columnIndex) => rows[position][columnIndex]?.ToString();

        public void Close()
        {
            rows.Clear();
            position = -1;
        }
    }
}
