// Stands in for the DSoft data grid view (DSoft.UI.Grid.DSGridView): holds its table, theme and selection; the device taps rows with SelectRow.
using Android.Content;
using DSoft.Datatypes.Enums;
using DSoft.Datatypes.Grid.Data;
using DSoft.Datatypes.Types;

namespace DSoft.UI
{
    public partial class Resource
    {
        public class Drawable
        {
            public static int checkmark = 2130837504;
        }

        public class String
        {
            public static int library_name = 2131034112;
        }
    }
}

namespace DSoft.UI.Grid
{
    public delegate void RowSelectedEventHandler(object sender, int rowIndex);

    public class DSGridTheme
    {
        public float RowHeight { get; set; } = 30f;
        public float HeaderHeight { get; set; } = 30f;
        public DSFont CellTextFont { get; set; } = new DSFont();
        public DSFont HeaderTextFont { get; set; } = new DSFont();
        public TextAlignment CellContentAlignment { get; set; } = TextAlignment.TopLeft;
        public TextAlignment HeaderTextAlignment { get; set; } = TextAlignment.TopLeft;
        public GridHeaderStyle HeaderStyle { get; set; } = GridHeaderStyle.Flat;
        public DSColor HeaderTextForeground { get; set; }
        public DSColor HeaderBackground { get; set; }
        public DSColor CellBackgroundHighlight { get; set; }
        public DSColor CellTextHighlight { get; set; }
        public DSColor BorderColor { get; set; }
        public float CellBorderWidth { get; set; }
        public float BorderWidth { get; set; }
        public BorderStyle CellBorderStyle { get; set; } = BorderStyle.Solid;
    }

    public class DSGridView : Android.Views.View
    {
        public DSGridView(Context context) : base(context)
        {
        }

        public DSDataTable DataSource { get; set; }
        public string TableName { get; set; }
        public DSGridTheme Theme { get; set; } = new DSGridTheme();
        public int SelectedRow { get; private set; } = -1;

        public event RowSelectedEventHandler OnRowSelect;

        public void SelectRow(int rowIndex)
        {
            SelectedRow = rowIndex;
            OnRowSelect?.Invoke(this, rowIndex);
        }
    }
}
