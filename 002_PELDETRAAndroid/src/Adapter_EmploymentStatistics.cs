/*
 * Binds DataTable rows to list items that show a serial number, a short CreateDate, Name,
 * Employment_unit and Unit_seat. GetView inflates the item layout only when no recycled view is
 * passed in, caches five TextViews in a ViewHolder on the view's Tag, and then rewrites every
 * field from the row at the given position. Odd positions get a fixed background color on first
 * inflation.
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
    public class Adapter_EmploymentStatistics : BaseAdapter
    {
        DataTable DT;
        LayoutInflater mInflater;

        public Adapter_EmploymentStatistics(Activity context, DataTable DT_Rows)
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
            // Returns the row's Classes_ID as text, wrapped as a Java object.
            return this.DT.Rows[position]["Classes_ID"].ToString();
        }

        public override long GetItemId(int position)
        {
            // The id is just the position within the current table order.
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            ViewHolder holder;

            // Child lookups run once per inflated view; recycled views bring their holder on Tag.
            if (convertView == null)
            {
                holder = new ViewHolder();
                convertView = mInflater.Inflate(Resource.Layout.item_EmploymentStatistics, null);

                holder.SerialNumber = convertView.FindViewById<TextView>(Resource.Id.SerialNumber);
                holder.CreateDate = convertView.FindViewById<TextView>(Resource.Id.CreateDate);
                holder.Name = convertView.FindViewById<TextView>(Resource.Id.Name);
                holder.Employment_unit = convertView.FindViewById<TextView>(Resource.Id.Employment_unit);
                holder.Unit_seat = convertView.FindViewById<TextView>(Resource.Id.Unit_seat);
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

            // The serial number is one-based, so position 0 shows 1.
            holder.SerialNumber.Text = (position + 1).ToString();
            // CreateDate shows blank when the column is empty or DBNull, which avoids parsing an
            // empty string. Otherwise it is parsed with the current culture and shown as two-digit
            // year, month and day, separated by hyphens.
            holder.CreateDate.Text = string.IsNullOrEmpty(DT.Rows[position]["CreateDate"].ToString()) ? "" : Convert.ToDateTime(DT.Rows[position]["CreateDate"].ToString()).ToString("yy-MM-dd");
            holder.Name.Text = DT.Rows[position]["Name"].ToString();
            holder.Employment_unit.Text = DT.Rows[position]["Employment_unit"].ToString();
            holder.Unit_seat.Text = DT.Rows[position]["Unit_seat"].ToString();
            return convertView;
        }

        /// <summary>
        /// Caches the five TextViews of one item for reuse across recycled views.
        /// </summary>
        class ViewHolder : Java.Lang.Object
        {
            public TextView SerialNumber;
            public TextView CreateDate;
            public TextView Name;
            public TextView Employment_unit;
            public TextView Unit_seat;

        }

    }
}
