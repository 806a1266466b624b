/*
 * Binds DataTable rows to list items that show a serial number, a Name label and two values, Value
 * and Value1. GetView inflates the item layout only when no recycled view is given, caches four
 * TextViews in a ViewHolder on the view's Tag, and then rewrites them from the row at the given
 * position. Odd positions get a fixed background color when first inflated.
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
    public class Adapter_DepartmentOfThePhone : BaseAdapter
    {
        DataTable DT;
        LayoutInflater mInflater;

        public Adapter_DepartmentOfThePhone(Activity context, DataTable DT_Rows)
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
            // Returns the row's Classes_ID as text; a table lacking that column makes the indexer
            // throw.
            return this.DT.Rows[position]["Classes_ID"].ToString();
        }

        public override long GetItemId(int position)
        {
            // The position doubles as the id and is valid only for the current order.
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            ViewHolder holder;

            if (convertView == null)
            {
                holder = new ViewHolder();
                convertView = mInflater.Inflate(Resource.Layout.item_DepartmentOfThePhone, null);

                holder.SerialNumber = convertView.FindViewById<TextView>(Resource.Id.SerialNumber);
                holder.Name = convertView.FindViewById<TextView>(Resource.Id.Name);
                holder.Value = convertView.FindViewById<TextView>(Resource.Id.Value);
                holder.Value1 = convertView.FindViewById<TextView>(Resource.Id.Value1);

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
            // A colon is appended to Name in code, so "Office" displays as "Office:". An empty
            // Name still shows the colon.
            holder.Name.Text = DT.Rows[position]["Name"].ToString() + ":";
            holder.Value.Text = DT.Rows[position]["Value"].ToString();
            holder.Value1.Text = DT.Rows[position]["Value1"].ToString();
            

            return convertView;
        }

        class ViewHolder : Java.Lang.Object
        {
            public TextView SerialNumber;
            public TextView Name;
            public TextView Value;
            public TextView Value1;
        }

    }
}
