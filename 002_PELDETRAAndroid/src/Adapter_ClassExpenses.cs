/*
 * Binds DataTable rows to list items for expense records: a numbered entry with Name, Remarks,
 * Price, Maker and a short MakeDate. GetView inflates the item layout only when no recycled view
 * is given, caches six TextViews in a ViewHolder on the view's Tag, and then rewrites each field
 * from the row at the given position. Every value is displayed after a fixed label written in
 * code, not in the layout.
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
    public class Adapter_ClassExpenses : BaseAdapter
    {
        DataTable DT;
        LayoutInflater mInflater;

        public Adapter_ClassExpenses(Activity context, DataTable DT_Rows)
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
            // Returns the row's IDs column as text; the column must exist or the row indexer
            // throws.
            return this.DT.Rows[position]["IDs"].ToString();
        }

        public override long GetItemId(int position)
        {
            // The id is the position itself, so it holds only for the current row order.
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            ViewHolder holder;

            // Lookups run once per inflated view; recycled views reuse the holder kept on Tag.
            if (convertView == null)
            {
                holder = new ViewHolder();
                convertView = mInflater.Inflate(Resource.Layout.item_ClassExpenses, null);
                holder.SerialNumber = convertView.FindViewById<TextView>(Resource.Id.SerialNumber);
                holder.Name = convertView.FindViewById<TextView>(Resource.Id.Name);
                holder.Remarks = convertView.FindViewById<TextView>(Resource.Id.Remarks);
                holder.Price = convertView.FindViewById<TextView>(Resource.Id.Price);

                holder.Maker = convertView.FindViewById<TextView>(Resource.Id.Maker);
                holder.MakeDate = convertView.FindViewById<TextView>(Resource.Id.MakeDate);

                convertView.Tag = holder;
            }

            else
            {
                holder = (ViewHolder)(convertView.Tag);
            }

            // The serial number is one-based and followed by a period, so position 0 shows "1.".
            holder.SerialNumber.Text = (position + 1).ToString()+".";
            // Each field gets its fixed label prepared in code, so a DBNull value shows the label
            // alone.
            holder.Name.Text = "项目:"+DT.Rows[position]["Name"].ToString();
            holder.Remarks.Text = "用途:"+DT.Rows[position]["Remarks"].ToString();
            holder.Price.Text = "金额:"+DT.Rows[position]["Price"].ToString();

            holder.Maker.Text = "会计:"+DT.Rows[position]["Maker"].ToString();
            // MakeDate is parsed from its string form with the current culture and shown as month
            // and day only, two digits each. An empty or DBNull value has no date to parse and
            // throws a FormatException.
            holder.MakeDate.Text = "日期:"+Convert.ToDateTime(DT.Rows[position]["MakeDate"].ToString()).ToString("MM-dd");

            return convertView;
        }

        /// <summary>
        /// Caches the six TextViews of one item, stored on the view's Tag.
        /// </summary>
        class ViewHolder : Java.Lang.Object
        {
            public TextView SerialNumber;
            public TextView Name;
            public TextView Remarks;
            public TextView Price;
            public TextView Maker;
            public TextView MakeDate;


        }

    }
}
