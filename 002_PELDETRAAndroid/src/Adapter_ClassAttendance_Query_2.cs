/*
 * Binds DataTable rows to list items that show an icon, a running serial number, a
 * QualityTypeMaintenance_Name and a Num value. GetView reuses a recycled view when one is passed
 * in; otherwise it inflates the item layout and caches the four child views in a ViewHolder on the
 * view's Tag. Every call then sets all four fields from the row at the given position. The icon is
 * chosen by the row's QualityTypeMaintenance_ID.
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
    public class Adapter_ClassAttendance_Query_2 : BaseAdapter
    {
        DataTable DT;
        LayoutInflater mInflater;

        public Adapter_ClassAttendance_Query_2(Activity context, DataTable DT_Rows)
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
            // Returns the row's first column as text, whatever that column is named, wrapped as a
            // Java object.
            return this.DT.Rows[position][0].ToString();
        }

        public override long GetItemId(int position)
        {
            // The position serves as the id, so ids follow the table's current row order.
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            ViewHolder holder;

            // Only a new view needs inflating and lookups. The holder on a recycled view's Tag
            // already points at its children.
            if (convertView == null)
            {
                holder = new ViewHolder();
                convertView = mInflater.Inflate(Resource.Layout.item_ClassAttendance_Query_2, null);

                holder.Ranking_Pic = convertView.FindViewById<ImageView>(Resource.Id.Ranking_Pic);
                holder.SerialNumber = convertView.FindViewById<TextView>(Resource.Id.SerialNumber);
                holder.QualityTypeMaintenance_Name = convertView.FindViewById<TextView>(Resource.Id.QualityTypeMaintenance_Name);
                holder.Num = convertView.FindViewById<TextView>(Resource.Id.Num);

                convertView.Tag = holder;

                // Odd positions get a fixed background color when the view is first inflated.
                if (position % 2 == 1)
                {
                    convertView.SetBackgroundColor(Color.ParseColor("#FFF8FBFB"));
                }
            }

            else
            {
                holder = (ViewHolder)(convertView.Tag);
            }

            // The ID is compared as text. "2", "3" and "4" each select their own drawable. Any
            // other value, including the empty string that DBNull gives, falls back to the
            // Absenteeism drawable.
            switch (DT.Rows[position]["QualityTypeMaintenance_ID"].ToString())
            {
                case "2":
                    holder.Ranking_Pic.SetImageResource(Resource.Drawable.LatenessEarlyDeparture);
                    break;
                case "3":
                    holder.Ranking_Pic.SetImageResource(Resource.Drawable.Advice);
                    break;
                case "4":
                    holder.Ranking_Pic.SetImageResource(Resource.Drawable.Leave);
                    break;
                default:
                    holder.Ranking_Pic.SetImageResource(Resource.Drawable.Absenteeism);
                    break;
            }
            // Serial numbers count list positions from one and come from no column, so row 0 shows
            // 1.
            holder.SerialNumber.Text = (position + 1).ToString();
            holder.QualityTypeMaintenance_Name.Text = DT.Rows[position]["QualityTypeMaintenance_Name"].ToString();
            holder.Num.Text = DT.Rows[position]["Num"].ToString();

            return convertView;
        }

        class ViewHolder : Java.Lang.Object
        {
            public ImageView Ranking_Pic;
            public TextView SerialNumber;
            public TextView QualityTypeMaintenance_Name;
            public TextView Num;
        }

    }
}
