/*
 * Binds DataTable rows to list items that show a serial number, Person_Name, RepairMethods_Name,
 * State_Name and ProblemDescription. GetView inflates the item layout only when no recycled view
 * is given, caches five TextViews in a ViewHolder on the view's Tag, and then refills them from
 * the row at the given position. Odd positions get a fixed background color when first inflated,
 * and every value is shown as its plain text.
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
    public class Adapter_PropertyManagementService_1 : BaseAdapter
    {
        DataTable DT;
        LayoutInflater mInflater;

        public Adapter_PropertyManagementService_1(Activity context, DataTable DT_Rows)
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
            // Returns the row's ID column as text, wrapped as a Java object. A table without an ID
            // column makes the indexer throw.
            return this.DT.Rows[position]["ID"].ToString();
        }

        public override long GetItemId(int position)
        {
            // The id equals the position, so it follows the table's current order.
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            ViewHolder holder;

            // Only a newly inflated view needs its children looked up. A recycled one already
            // carries them in the holder on Tag.
            if (convertView == null)
            {
                holder = new ViewHolder();
                convertView = mInflater.Inflate(Resource.Layout.item_PropertyManagementService_1, null);

                holder.SerialNumber = convertView.FindViewById<TextView>(Resource.Id.SerialNumber);
                holder.Person_Name = convertView.FindViewById<TextView>(Resource.Id.Person_Name);
                holder.RepairMethods_Name = convertView.FindViewById<TextView>(Resource.Id.RepairMethods_Name);
                holder.State_Name = convertView.FindViewById<TextView>(Resource.Id.State_Name);
                holder.ProblemDescription = convertView.FindViewById<TextView>(Resource.Id.ProblemDescription);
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
            // Serial numbers count list positions from one and come from no column, so position 0
            // shows 1.
            holder.SerialNumber.Text = (position + 1).ToString();
            holder.Person_Name.Text = DT.Rows[position]["Person_Name"].ToString();
            holder.RepairMethods_Name.Text = DT.Rows[position]["RepairMethods_Name"].ToString();
            holder.State_Name.Text = DT.Rows[position]["State_Name"].ToString();
            holder.ProblemDescription.Text = DT.Rows[position]["ProblemDescription"].ToString();
            return convertView;
        }

        /// <summary>
        /// Holds one item's five TextViews so recycling can skip FindViewById.
        /// </summary>
        class ViewHolder : Java.Lang.Object
        {
            public TextView SerialNumber;
            public TextView Person_Name;
            public TextView RepairMethods_Name;
            public TextView State_Name;
            public TextView ProblemDescription;

        }

    }
}
