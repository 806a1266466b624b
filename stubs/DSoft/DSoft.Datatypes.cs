// Stands in for the DSoft data grid's data types: colours, fonts, alignments and the grid's table of columns and rows.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace DSoft.Datatypes.Enums
{
    public enum TextAlignment
    {
        TopLeft,
        Center,
    }

    public enum GridHeaderStyle
    {
        Color,
        Flat,
        Style3DShine,
    }

    public enum BorderStyle
    {
        SingleLine,
        Solid,
        Dotted,
    }
}

namespace DSoft.Datatypes.Types
{
    public class DSColor
    {
        public DSColor(string hex)
        {
            uint argb = uint.Parse(hex.TrimStart('#'), NumberStyles.HexNumber);
            if (hex.Length <= 7)
                argb |= 0xFF000000;
            A = (byte)(argb >> 24);
            R = (byte)(argb >> 16);
            G = (byte)(argb >> 8);
            B = (byte)argb;
        }

        public byte A { get; }
        public byte R { get; }
        public byte G { get; }
        public byte B { get; }
    }

    public class DSFont
    {
        public float FontSize { get; set; } = 14f;
    }
}

namespace DSoft.Datatypes.Grid.Data
{
    public class DSDataColumn
    {
        public DSDataColumn(string columnName)
        {
            ColumnName = columnName;
            Caption = columnName;
        }

        public string ColumnName { get; set; }
        public string Caption { get; set; }
        public float Width { get; set; }
        public Type DataType { get; set; } = typeof(string);
        public bool ReadOnly { get; set; }
        public bool AllowSort { get; set; }
    }

    public class DSDataRow
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public object this[string columnName]
        {
            get => values.TryGetValue(columnName, out var value) ? value : null;
            set => values[columnName] = value;
        }
    }

    public class DSDataTable
    {
        public DSDataTable()
        {
        }

        public DSDataTable(string name)
        {
            Name = name;
        }

        public string Name { get; set; }
        public List<DSDataColumn> Columns { get; } = new List<DSDataColumn>();
        public List<DSDataRow> Rows { get; } = new List<DSDataRow>();
    }
}
