/*
 * Binds DataTable rows to list items that show a serial number, Person_Classes_SimpleName,
 * StudentName, Name, CurrentStatusName and a combined section text. GetView inflates the item
 * layout only when no recycled view is passed in, caches six TextViews in a ViewHolder on its Tag,
 * and refills them from the row at the given position. The section text joins two optional section
 * columns with commas. It is shown only when the row's ActualNumber is nonzero.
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
    public class Adapter_DormitoryInformationQuery : BaseAdapter
    {
        DataTable DT;
        LayoutInflater mInflater;

        public Adapter_DormitoryInformationQuery(Activity context, DataTable DT_Rows)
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
            // Returns the row's Classes_ID as text; the column must be present or the indexer
            // throws.
            return this.DT.Rows[position]["Classes_ID"].ToString();
        }

        public override long GetItemId(int position)
        {
            // The id is the position, so it holds only for the table's current row order.
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            ViewHolder holder;

            if (convertView == null)
            {
                holder = new ViewHolder();
                convertView = mInflater.Inflate(Resource.Layout.item_DormitoryInformationQuery_4, null);

                holder.SerialNumber = convertView.FindViewById<TextView>(Resource.Id.SerialNumber);
                holder.Person_Classes_SimpleName = convertView.FindViewById<TextView>(Resource.Id.Person_Classes_SimpleName);
                holder.StudentName = convertView.FindViewById<TextView>(Resource.Id.StudentName);
                holder.Name = convertView.FindViewById<TextView>(Resource.Id.Name);
                holder.CurrentStatusName = convertView.FindViewById<TextView>(Resource.Id.CurrentStatusName);
                holder.SectionName = convertView.FindViewById<TextView>(Resource.Id.SectionName);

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

            holder.SerialNumber.Text = (position + 1).ToString();
            holder.Person_Classes_SimpleName.Text = DT.Rows[position]["Person_Classes_SimpleName"].ToString();
            holder.StudentName.Text = DT.Rows[position]["StudentName"].ToString();
            holder.Name.Text = DT.Rows[position]["Name"].ToString();
            holder.CurrentStatusName.Text = DT.Rows[position]["CurrentStatusName"].ToString();

            // SectionName collects the non-empty section columns, each followed by a comma.
            // MorningStudy "A" and NotInBed "B" give "A,B"; a single non-empty value gives just
            // that value; two empty values give "".
            string SectionName = "";

            if (!string.IsNullOrEmpty(DT.Rows[position]["Section_Name_MorningStudy"].ToString()))
            {
                SectionName = SectionName + DT.Rows[position]["Section_Name_MorningStudy"].ToString()+",";
            }
            if (!string.IsNullOrEmpty(DT.Rows[position]["Section_Name_NotInBed"].ToString()))
            {
                SectionName = SectionName + DT.Rows[position]["Section_Name_NotInBed"].ToString() + ",";
            }
            // Drops the trailing comma after the last part. The guard keeps Substring from running
            // on an empty string, where the length minus one would be -1.
            if (!string.IsNullOrEmpty(SectionName))
            {
                SectionName = SectionName.Substring(0, SectionName.Length - 1);
            }

            // The joined text appears only when ActualNumber parses to a nonzero integer.
            // Otherwise the field is cleared so a recycled view keeps no earlier row's text. A
            // non-integer ActualNumber throws a FormatException.
            if (Convert.ToInt32(DT.Rows[position]["ActualNumber"].ToString())!=0)
            {
                holder.SectionName.Text = SectionName;
            }
            else
            {
                holder.SectionName.Text = "";
            }
            return convertView;
        }

        class ViewHolder : Java.Lang.Object
        {
            public TextView SerialNumber;
            public TextView Person_Classes_SimpleName;
            public TextView StudentName;
            public TextView Name;
            public TextView CurrentStatusName;
            public TextView SectionName;

        }

    }
}
