/*
 * Binds DataTable rows to a ranked list. Each item has a rank icon, a serial number, StudentName,
 * the StudentCheckOnWorkAttendance and StudentCommonlyQualityEvaluation values, ConductGrade, and
 * the row's Sort rank. GetView inflates the item layout only when no recycled view is passed in,
 * caches seven child views in a ViewHolder on the view's Tag, and then fills every field from the
 * row at the given position. The Sort column drives both the icon choice and the rank text.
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
    public class Adapter_ConductGradeStudents_Query_1 : BaseAdapter
    {
        DataTable DT;
        LayoutInflater mInflater;

        public Adapter_ConductGradeStudents_Query_1(Activity context, DataTable DT_Rows)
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
            // The id is the position, so it follows the table's current order.
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            ViewHolder holder;

            // Only a newly inflated view needs child lookups. A recycled one brings its holder on
            // Tag.
            if (convertView == null)
            {
                holder = new ViewHolder();
                convertView = mInflater.Inflate(Resource.Layout.item_conductgradestudents_4, null);

                holder.Ranking_Pic = convertView.FindViewById<ImageView>(Resource.Id.Ranking_Pic);
                holder.SerialNumber = convertView.FindViewById<TextView>(Resource.Id.SerialNumber);
                holder.StudentName = convertView.FindViewById<TextView>(Resource.Id.StudentName);
                holder.StudentCheckOnWorkAttendance = convertView.FindViewById<TextView>(Resource.Id.StudentCheckOnWorkAttendance);
                holder.StudentCommonlyQualityEvaluation = convertView.FindViewById<TextView>(Resource.Id.StudentCommonlyQualityEvaluation);
                holder.ConductGrade = convertView.FindViewById<TextView>(Resource.Id.ConductGrade);
                holder.Sort = convertView.FindViewById<TextView>(Resource.Id.Sort);
                convertView.Tag = holder;

                // Odd positions get a fixed background color at inflation time.
                if (position % 2 == 1)
                {
                    convertView.SetBackgroundColor(Color.ParseColor("#FFF8FBFB"));
                }
            }

            else
            {
                holder = (ViewHolder)(convertView.Tag);
            }

            // Sort is compared as text. "1", "2" and "3" get their own ranking drawables. Any
            // other value, such as "10" or the empty string from DBNull, gets the generic Ranking
            // drawable.
            switch (DT.Rows[position]["Sort"].ToString())
            {
                case "1":
                    holder.Ranking_Pic.SetImageResource(Resource.Drawable.Ranking_1);
                    break;

                case "2":
                    holder.Ranking_Pic.SetImageResource(Resource.Drawable.Ranking_2);
                    break;
                case "3":
                    holder.Ranking_Pic.SetImageResource(Resource.Drawable.Ranking_3);
                    break;

                default:
                    holder.Ranking_Pic.SetImageResource(Resource.Drawable.Ranking);
                    break;
            }
            // SerialNumber counts list positions from one, while the Sort text shows the row's own
            // rank. The two differ when the table is not ordered by Sort or when ranks tie.
            holder.SerialNumber.Text = (position + 1).ToString();
            holder.StudentName.Text = DT.Rows[position]["StudentName"].ToString();
            holder.StudentCheckOnWorkAttendance.Text = DT.Rows[position]["StudentCheckOnWorkAttendance"].ToString();
            holder.StudentCommonlyQualityEvaluation.Text = DT.Rows[position]["StudentCommonlyQualityEvaluation"].ToString();
            holder.ConductGrade.Text = DT.Rows[position]["ConductGrade"].ToString();
            holder.Sort.Text = DT.Rows[position]["Sort"].ToString();

            return convertView;
        }

        /// <summary>
        /// Caches the icon and six TextViews of one item so recycled views skip lookups.
        /// </summary>
        class ViewHolder : Java.Lang.Object
        {
            public ImageView Ranking_Pic;
            public TextView SerialNumber;
            public TextView StudentName;
            public TextView StudentCheckOnWorkAttendance;
            public TextView StudentCommonlyQualityEvaluation;
            public TextView ConductGrade;
            public TextView Sort;
        }

    }
}
