/*
 * Binds DataTable rows to list items that show a short lessonDate, QualityTypeMaintenance_Name,
 * QualityTypeMaintenances_Levels, TotalScore and AuditingStatusName. GetView inflates the item
 * layout only when no recycled view is passed in, caches five TextViews in a ViewHolder on the
 * view's Tag, and then rewrites every field from the row at the given position. Odd positions get
 * a fixed background color on first inflation.
 */
using System;
using System.Data;
using Android.Widget;
using Android.App;
using Android.Views;
using Android.Content;
using Android.Graphics;

namespace APP_WebServers
{
    public class Adapter_StudentCommonlyQualityEvaluation_Maintenance : BaseAdapter
    {
        DataTable DT;
        LayoutInflater mInflater;

        public Adapter_StudentCommonlyQualityEvaluation_Maintenance(Activity context, DataTable DT_Rows)
        {
            this.DT = DT_Rows;
            mInflater = LayoutInflater.From(context);
        }
        public override int Count
        {
            get { return this.DT.Rows.Count; }
        }

        public override Java.Lang.Object GetItem(int position)
        {
            // Returns the row's first column as text, whatever that column is named.
            return this.DT.Rows[position][0].ToString();
        }

        public override long GetItemId(int position)
        {
            // The id is just the position within the table's current order.
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            ViewHolder holder;

            // Lookups happen once per inflated view; a recycled view brings its holder on Tag.
            if (convertView == null)
            {
                holder = new ViewHolder();
                convertView = mInflater.Inflate(Resource.Layout.item_StudentCommonlyQualityEvaluation_Maintenance_4, null);
                holder.lessonDate = convertView.FindViewById<TextView>(Resource.Id.lessonDate);
                holder.QualityTypeMaintenance_Name = convertView.FindViewById<TextView>(Resource.Id.QualityTypeMaintenance_Name);
                holder.QualityTypeMaintenances_Levels = convertView.FindViewById<TextView>(Resource.Id.QualityTypeMaintenances_Levels);
                holder.TotalScore = convertView.FindViewById<TextView>(Resource.Id.TotalScore);
                holder.AuditingStatusName = convertView.FindViewById<TextView>(Resource.Id.AuditingStatusName);
                
                convertView.Tag = holder;

                if (position % 2 == 1)
                {
                    convertView.SetBackgroundColor(Color.ParseColor("#FFF8FBFB"));
                }
            }

            else
            {
                holder = (ViewHolder)(convertView.Tag);
            }
            // lessonDate is parsed from its string form with the current culture and shown as
            // month and day, two digits each. An empty or DBNull value throws a FormatException,
            // because there is no date to parse.
            holder.lessonDate.Text = Convert.ToDateTime(DT.Rows[position]["lessonDate"].ToString()).ToString("MM-dd");
            holder.QualityTypeMaintenance_Name.Text = DT.Rows[position]["QualityTypeMaintenance_Name"].ToString();
            holder.QualityTypeMaintenances_Levels.Text = DT.Rows[position]["QualityTypeMaintenances_Levels"].ToString();
            holder.TotalScore.Text = DT.Rows[position]["TotalScore"].ToString();
            holder.AuditingStatusName.Text = DT.Rows[position]["AuditingStatusName"].ToString();
            return convertView;
        }

        /// <summary>
        /// Caches the five TextViews of one item, kept on the view's Tag for reuse.
        /// </summary>
        class ViewHolder : Java.Lang.Object
        {
            public TextView lessonDate;
            public TextView QualityTypeMaintenance_Name;
            public TextView QualityTypeMaintenances_Levels;
            public TextView TotalScore;
            public TextView AuditingStatusName;
        }
    }
}
