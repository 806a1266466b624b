/*
 * Binds the rows of a DataTable to list items, one row per item. Each item shows Name, UserName,
 * StudentsNum, the section's actual number, the difference of those two counts, and a section
 * value as a percentage. The DataTable's TableName picks which section columns are read, so the
 * caller must name the table to match those column suffixes. GetView inflates the item layout only
 * when no recycled view is passed in, caches its TextViews in a ViewHolder stored on the view's
 * Tag, and then refills every field from the row at the requested position.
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
    public class Adapter_ClassAttendance_Query_1 : BaseAdapter
    {
        /// <summary>
        /// The table is held by reference, so Count, GetItem and GetView read whatever rows it
        /// holds at the time of each call.
        /// </summary>
        DataTable DT;
        LayoutInflater mInflater;

        public Adapter_ClassAttendance_Query_1(Activity context, DataTable DT_Rows)
        {
            this.DT = DT_Rows;
            mInflater = LayoutInflater.From(context);
        }
        public override int Count
        {
            get { return this.DT.Rows.Count; }
        }

        /// <summary>
        /// Returns the row's Classes_ID as text, wrapped as a Java object. A table without that
        /// column makes the row indexer throw.
        /// </summary>
        public override Java.Lang.Object GetItem(int position)
        {
            return this.DT.Rows[position]["Classes_ID"].ToString();
        }

        /// <summary>
        /// The id is just the position, so it identifies a row only within the table's current
        /// order.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            ViewHolder holder;

            // A null convertView means the list has no view to recycle. A new item is inflated
            // with no parent, and its child views are looked up once and cached in the holder.
            if (convertView == null)
            {
                holder = new ViewHolder();
                convertView = mInflater.Inflate(Resource.Layout.item_ClassAttendance_Query_1, null);

                holder.Name = convertView.FindViewById<TextView>(Resource.Id.Name);
                holder.UserName = convertView.FindViewById<TextView>(Resource.Id.UserName);
                holder.StudentsNum = convertView.FindViewById<TextView>(Resource.Id.StudentsNum);
                holder.CurrnetSectionID_Actual_number = convertView.FindViewById<TextView>(Resource.Id.CurrnetSectionID_Actual_number);
                holder.Absenteeism = convertView.FindViewById<TextView>(Resource.Id.Absenteeism);
                holder.CurrnetSectionID = convertView.FindViewById<TextView>(Resource.Id.CurrnetSectionID);
                convertView.Tag = holder;

                // Odd positions (1, 3, 5 and so on) get a fixed background color at inflation,
                // giving striped rows. Even positions keep the layout's own background.
                if (position % 2 == 1)
                {
                    convertView.SetBackgroundColor(Color.ParseColor("#FFF8FBFB"));
                }
            }

            else
            {
                // A recycled view carries the holder set when it was first inflated, so no
                // FindViewById calls are repeated.
                holder = (ViewHolder)(convertView.Tag);
            }
            // Section column names are built from the table name. With TableName "3", the code
            // reads SectionID_3 and Actual_number_SectionID_3.
            string strCurrnetSectionIDName = string.Format("SectionID_{0}", DT.TableName);
            string strCurrnetSectionID_Actual_numberName = string.Format("Actual_number_SectionID_{0}", DT.TableName);
            holder.Name.Text = DT.Rows[position]["Name"].ToString();
            holder.UserName.Text = DT.Rows[position]["UserName"].ToString();
            // StudentsNum is parsed as a double and rounded to two decimals for display, so a
            // stored 40 shows as 40.
            holder.StudentsNum.Text = Math.Round(Convert.ToDouble(DT.Rows[position]["StudentsNum"].ToString()),2).ToString();
            holder.CurrnetSectionID_Actual_number.Text = DT.Rows[position][strCurrnetSectionID_Actual_numberName].ToString();

            // The absentee count is StudentsNum minus the section's actual number, with both
            // parsed as Int32. For example, 40 and 37 give 3. A value that does not parse as an
            // integer throws a FormatException.
            int number = Convert.ToInt32(DT.Rows[position]["StudentsNum"].ToString()) - Convert.ToInt32(DT.Rows[position][strCurrnetSectionID_Actual_numberName].ToString());
            holder.Absenteeism.Text = number.ToString();
            // The section value is taken as a fraction and formatted as a percent with one
            // decimal. For example, 0.925 displays as 92.5 with the current culture's percent
            // sign.
            holder.CurrnetSectionID.Text = string.Format("{0:P1}", Convert.ToDouble(DT.Rows[position][strCurrnetSectionIDName].ToString()));
            return convertView;
        }

        /// <summary>
        /// Caches the item's TextViews so that recycled views skip lookups. It derives from
        /// Java.Lang.Object because View.Tag holds Java objects.
        /// </summary>
        class ViewHolder : Java.Lang.Object
        {
            public TextView Name;
            public TextView UserName;
            public TextView StudentsNum;
            public TextView CurrnetSectionID_Actual_number;
            public TextView Absenteeism;
            public TextView CurrnetSectionID;
        }

    }
}
