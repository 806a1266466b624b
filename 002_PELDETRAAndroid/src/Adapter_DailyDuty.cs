/*
 * Binds each DataTable row to a list item showing a lesson date, a class name, a student name, a
 * type name and a level. GetView inflates the layout only when no view is passed in for reuse,
 * caches the five TextViews in a ViewHolder held by the view's Tag, and fills them from the row's
 * named columns. Count and GetItemId come from the row count and the position.
 */
using System;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using System.Data;

namespace APP_WebServers
{
    public class Adapter_DailyDuty : BaseAdapter
    {
        private DataTable DT;
        private LayoutInflater mInflater;
        public Adapter_DailyDuty(Activity context, DataTable DT_Rows)
        {
            DT = DT_Rows;
            mInflater = LayoutInflater.From(context);
        }

        public override int Count
        {
            get
            {
                return this.DT.Rows.Count;
            }
        }
        public override Java.Lang.Object GetItem(int position)
        {
            // Returns the first column by index, so the result depends on the table's column
            // order.
            return this.DT.Rows[position][0].ToString();
        }
        public override long GetItemId(int position)
        {
            return position;
        }
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            ViewHolder myViews;
            if (convertView == null)
            {
                myViews = new ViewHolder();//创建视图对象
                convertView = mInflater.Inflate(Resource.Layout.DV_DailyDuty, null);
                myViews.lessonDate = convertView.FindViewById<TextView>(Resource.Id.lessonDate);
                myViews.Classes_Name = convertView.FindViewById<TextView>(Resource.Id.Classes_Name);
                myViews.StudentName = convertView.FindViewById<TextView>(Resource.Id.StudentName);
                myViews.QualityTypeMaintenance_Name = convertView.FindViewById<TextView>(Resource.Id.QualityTypeMaintenance_Name);
                myViews.QualityTypeMaintenances_Levels = convertView.FindViewById<TextView>(Resource.Id.QualityTypeMaintenances_Levels);
                convertView.Tag = myViews;

                // Positions 1, 3, 5 and so on get the tinted background when their view is first
                // inflated.
                if (position % 2 == 1)
                {
                    convertView.SetBackgroundColor(Color.ParseColor("#FFF8FBFB"));
                }
            }
            else
            {
                myViews = (ViewHolder)convertView.Tag;
            }
            // The date is parsed from the column text with the current culture and shown as
            // month-day. Unparseable text throws FormatException.
            myViews.lessonDate.Text = Convert.ToDateTime(this.DT.Rows[position]["lessonDate"].ToString()).ToString("MM-dd");
            myViews.Classes_Name.Text = this.DT.Rows[position]["Classes_Name"].ToString();
            // DBNull columns become empty text through ToString.
            myViews.StudentName.Text = this.DT.Rows[position]["StudentName"].ToString();
            myViews.QualityTypeMaintenance_Name.Text = this.DT.Rows[position]["QualityTypeMaintenance_Name"].ToString();
            myViews.QualityTypeMaintenances_Levels.Text = this.DT.Rows[position]["QualityTypeMaintenances_Levels"].ToString();
            return convertView;
        }

        private class ViewHolder : Java.Lang.Object
        {
            public TextView lessonDate;
            public TextView Classes_Name;
            public TextView StudentName;
            public TextView QualityTypeMaintenance_Name;
            public TextView QualityTypeMaintenances_Levels;
        }
    }
}
