/*
 * Five Android list adapters turn rows of a System.Data.DataTable into rows of a list view, each
 * with its own row layout and columns. Each adapter keeps the table and a LayoutInflater from its
 * constructor. Count and GetItemId come straight from the table's row count and the row position.
 * GetView inflates a row layout only when the list passes no recycled view, caches that layout's
 * child views in a nested ViewHolder kept in the view's Tag, and then fills the children from the
 * row at the position on every call. Three of the adapters also pick a medal icon from a rank
 * column.
 */
using System;

using Android.App;
using Android.Widget;
using Android.Views;
using Android.OS;
using Android.Content;
using Android.Runtime;
using DSoft.UI;
using Newtonsoft.Json.Linq;
using Android.Graphics;

namespace APP_WebServers
{
    //学生信息查询
    public class Adapter_StudentInformation_Query : BaseAdapter
    {
        /// <summary>
        /// Rows shown by this adapter; Count, GetItem and GetView all read it directly on every
        /// call, so they see the table's current state rather than a copy taken at construction.
        /// </summary>
        System.Data.DataTable DT;
        /// <summary>
        /// Created once from the activity passed in, then reused for every row layout that has to
        /// be inflated.
        /// </summary>
        private LayoutInflater mInflater;

        /// <summary>
        /// DT_Rows must not be null, since Count dereferences it as soon as the list asks for the
        /// item count.
        /// </summary>
        public Adapter_StudentInformation_Query(Activity context, System.Data.DataTable DT_Rows)
        {
            DT = DT_Rows;
            mInflater = LayoutInflater.From(context);
        }

        /// <summary>
        /// One list row per table row; an empty table gives an empty list.
        /// </summary>
        public override int Count
        {
            get { return DT.Rows.Count; }
        }

        /// <summary>
        /// The item handed back for a position is that row's Classes_ID value as text, not the
        /// whole row.
        /// </summary>
        public override Java.Lang.Object GetItem(int position)
        {
            return DT.Rows[position]["Classes_ID"].ToString();
        }

        /// <summary>
        /// The id is just the position, so ids change whenever rows are inserted or removed before
        /// a given row.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        /// <summary>
        /// The list calls this for each visible position; convertView is either null or a row view
        /// made earlier by this same method, which is why its Tag can be cast back to a ViewHolder.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {

            ViewHolder viewHolder;
            // Inflating and running FindViewById only for new views lets a scrolled-off row be
            // reused with just its texts and icon replaced.
            if (convertView == null)
            {
                viewHolder = new ViewHolder();

                convertView = mInflater.Inflate(Resource.Layout.activity_StudentInformation_Query_child, null);

                viewHolder.Ranking_Pic = (ImageView)convertView.FindViewById(Resource.Id.Ranking_Pic);
                viewHolder.SerialNumber = (TextView)convertView.FindViewById(Resource.Id.SerialNumber);
                viewHolder.StudentName = (TextView)convertView.FindViewById(Resource.Id.StudentName);
                viewHolder.StudentCheckOnWorkAttendance = (TextView)convertView.FindViewById(Resource.Id.StudentCheckOnWorkAttendance);
                viewHolder.StudentCommonlyQualityEvaluation = (TextView)convertView.FindViewById(Resource.Id.StudentCommonlyQualityEvaluation);
                viewHolder.ConductGrade = (TextView)convertView.FindViewById(Resource.Id.ConductGrade);
                viewHolder.Sort = (TextView)convertView.FindViewById(Resource.Id.Sort);
                convertView.Tag = viewHolder;

                // The tint is applied only when the view is first inflated; with positions
                // counting from zero, 1, 3, 5 and so on get it. A view reused at another position
                // keeps the background it was created with.
                if (position % 2 == 1)
                {
                    convertView.SetBackgroundColor(Color.ParseColor("#FFF8FBFB"));
                }
            }
            else
            {
                // A recycled view already has its ViewHolder, so none of its child views need to
                // be looked up again.
                viewHolder = (ViewHolder)convertView.Tag;
            }

            // The Sort column is compared as text. "1", "2" and "3" get their own drawables, and
            // any other value, including a blank one, falls to the shared one. All branches set an
            // image, so a recycled view never keeps a stale icon.
            switch (DT.Rows[position]["Sort"].ToString())
            {
                case "1":
                    viewHolder.Ranking_Pic.SetImageResource(Resource.Drawable.frist);
                    break;
                case "2":
                    viewHolder.Ranking_Pic.SetImageResource(Resource.Drawable.second);
                    break;
                case "3":
                    viewHolder.Ranking_Pic.SetImageResource(Resource.Drawable.third);
                    break;
                default:
                    viewHolder.Ranking_Pic.SetImageResource(Resource.Drawable.other);
                    break;
            }

            // The serial number comes from the position, not from the data: row 0 shows "1", row 9
            // shows "10".
            viewHolder.SerialNumber.Text = (position + 1).ToString();
            viewHolder.StudentName.Text = DT.Rows[position]["StudentName"].ToString();
            // Column values are shown as their ToString text with no formatting; a DBNull cell
            // shows as empty text.
            viewHolder.StudentCheckOnWorkAttendance.Text = DT.Rows[position]["StudentCheckOnWorkAttendance"].ToString();
            viewHolder.StudentCommonlyQualityEvaluation.Text = DT.Rows[position]["StudentCommonlyQualityEvaluation"].ToString();
            viewHolder.ConductGrade.Text = DT.Rows[position]["ConductGrade"].ToString();
            viewHolder.Sort.Text = DT.Rows[position]["Sort"].ToString();

            return convertView;
        }
        /// <summary>
        /// Derives from Java.Lang.Object because View.Tag takes a Java object, so a plain C# class
        /// could not be stored there.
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

    //课堂动态
    public class Adapter_ClassroomDynamics : BaseAdapter
    {
        /// <summary>
        /// Rows for this adapter must have the StudentName, QualityTypeMaintenance_ID,
        /// QualityTypeMaintenance_Name, Section_Name and lessonDate columns that GetView reads.
        /// </summary>
        System.Data.DataTable DT;
        private LayoutInflater mInflater;

        public Adapter_ClassroomDynamics(Activity context, System.Data.DataTable DT_Rows)
        {
            DT = DT_Rows;
            mInflater = LayoutInflater.From(context);
        }

        public override int Count
        {
            get { return DT.Rows.Count; }
        }

        /// <summary>
        /// Unlike the first adapter, the item is the first column of the row, whatever that column
        /// is.
        /// </summary>
        public override Java.Lang.Object GetItem(int position)
        {
            return DT.Rows[position][0].ToString();
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {

            ViewHolder viewHolder;
            if (convertView == null)
            {
                viewHolder = new ViewHolder();

                convertView = mInflater.Inflate(Resource.Layout.activity_ClassroomDynamics_child, null);

                viewHolder.Ranking_Pic = (ImageView)convertView.FindViewById(Resource.Id.Ranking_Pic);
                viewHolder.SerialNumber = (TextView)convertView.FindViewById(Resource.Id.SerialNumber);
                viewHolder.StudentName = (TextView)convertView.FindViewById(Resource.Id.StudentName);
                viewHolder.QualityTypeMaintenance_Name = (TextView)convertView.FindViewById(Resource.Id.QualityTypeMaintenance_Name);
                viewHolder.Section_Name = (TextView)convertView.FindViewById(Resource.Id.Section_Name);
                viewHolder.lessonDate = (TextView)convertView.FindViewById(Resource.Id.lessonDate);
                convertView.Tag = viewHolder;

                if (position % 2 == 1)
                {
                    convertView.SetBackgroundColor(Color.ParseColor("#FFF8FBFB"));
                }
            }
            else
            {
                viewHolder = (ViewHolder)convertView.Tag;
            }

            // The icon depends on QualityTypeMaintenance_ID as text: "2", "3" and "4" each get
            // their own drawable. Every other value, including "1" or a blank, gets the
            // full-attendance drawable.
            switch (DT.Rows[position]["QualityTypeMaintenance_ID"].ToString())
            {
                case "2":
                    viewHolder.Ranking_Pic.SetImageResource(Resource.Drawable.Rectification_Name);
                    break;
                case "3":
                    viewHolder.Ranking_Pic.SetImageResource(Resource.Drawable.Tardiness_Name);
                    break;
                case "4":
                    viewHolder.Ranking_Pic.SetImageResource(Resource.Drawable.Trusteeship_Name);
                    break;
                default:
                    viewHolder.Ranking_Pic.SetImageResource(Resource.Drawable.full_attendance_Name);
                    break;
            }

            viewHolder.SerialNumber.Text = (position + 1).ToString();
            viewHolder.StudentName.Text = DT.Rows[position]["StudentName"].ToString();
            viewHolder.QualityTypeMaintenance_Name.Text = DT.Rows[position]["QualityTypeMaintenance_Name"].ToString();
            viewHolder.Section_Name.Text = DT.Rows[position]["Section_Name"].ToString();
            // lessonDate is turned into a string and parsed back with Convert.ToDateTime, which
            // uses the current culture. The list then shows only a two-digit month and day joined
            // by a hyphen, and a value that does not parse as a date throws while the row is being
            // drawn.
            viewHolder.lessonDate.Text = Convert.ToDateTime(DT.Rows[position]["lessonDate"].ToString()).ToString("MM-dd");

            return convertView;
        }
        class ViewHolder : Java.Lang.Object
        {
            public ImageView Ranking_Pic;
            public TextView SerialNumber;
            public TextView StudentName;
            public TextView QualityTypeMaintenance_Name;
            public TextView Section_Name;
            public TextView lessonDate;
        }
    }

    //宿舍查询
    public class Adapter_DormitoryHealthCheck_2 : BaseAdapter
    {
        /// <summary>
        /// The table must have the Building_StoriedBuilding_Name, Sex, Dormitorys_Name, Results and
        /// Ranking columns used by GetView.
        /// </summary>
        System.Data.DataTable DT;
        private LayoutInflater mInflater;

        public Adapter_DormitoryHealthCheck_2(Activity context, System.Data.DataTable DT_Rows)
        {
            DT = DT_Rows;
            mInflater = LayoutInflater.From(context);
        }

        public override int Count
        {
            get { return DT.Rows.Count; }
        }

        public override Java.Lang.Object GetItem(int position)
        {
            // As in the other adapters that do this, the item is the text of column 0.
            return DT.Rows[position][0].ToString();
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {

            ViewHolder viewHolder;
            if (convertView == null)
            {
                viewHolder = new ViewHolder();

                convertView = mInflater.Inflate(Resource.Layout.activity_DormitoryHealthCheck_2_child, null);

                viewHolder.Ranking_Pic = (ImageView)convertView.FindViewById(Resource.Id.Ranking_Pic);
                viewHolder.SerialNumber = (TextView)convertView.FindViewById(Resource.Id.SerialNumber);
                viewHolder.Building_StoriedBuilding_Name = (TextView)convertView.FindViewById(Resource.Id.Building_StoriedBuilding_Name);
                viewHolder.Results = (TextView)convertView.FindViewById(Resource.Id.Results);
                viewHolder.Ranking = (TextView)convertView.FindViewById(Resource.Id.Ranking);
                convertView.Tag = viewHolder;

                if (position % 2 == 1)
                {
                    convertView.SetBackgroundColor(Color.ParseColor("#FFF8FBFB"));
                }
            }
            else
            {
                viewHolder = (ViewHolder)convertView.Tag;
            }

            // The medal is chosen by the Ranking column, the same way as the Sort column in the
            // student adapter: "1" to "3" get medals and everything else gets the shared icon.
            switch (DT.Rows[position]["Ranking"].ToString())
            {
                case "1":
                    viewHolder.Ranking_Pic.SetImageResource(Resource.Drawable.frist);
                    break;
                case "2":
                    viewHolder.Ranking_Pic.SetImageResource(Resource.Drawable.second);
                    break;
                case "3":
                    viewHolder.Ranking_Pic.SetImageResource(Resource.Drawable.third);
                    break;
                default:
                    viewHolder.Ranking_Pic.SetImageResource(Resource.Drawable.other);
                    break;
            }

            viewHolder.SerialNumber.Text = (position + 1).ToString();
            // Three columns are joined with hyphens into one label, building, then Sex, then
            // dormitory, so empty cells leave adjacent hyphens.
            viewHolder.Building_StoriedBuilding_Name.Text = DT.Rows[position]["Building_StoriedBuilding_Name"].ToString() + "-" + DT.Rows[position]["Sex"].ToString() + "-" + DT.Rows[position]["Dormitorys_Name"].ToString();
            viewHolder.Results.Text = Math.Round(Convert.ToDouble(DT.Rows[position]["Results"].ToString()), 2).ToString();
            viewHolder.Ranking.Text = DT.Rows[position]["Ranking"].ToString();

            return convertView;
        }
        class ViewHolder : Java.Lang.Object
        {
            public ImageView Ranking_Pic;
            public TextView SerialNumber;
            public TextView Building_StoriedBuilding_Name;
            public TextView Results;
            public TextView Ranking;
        }
    }

    //班级 详情
    public class Adapter_Check_3 : BaseAdapter  //详情
    {
        /// <summary>
        /// Rows here need the 评分项, 满分 and 得分 columns read by GetView. This adapter has no rank
        /// icon, so its ViewHolder holds only text views.
        /// </summary>
        System.Data.DataTable DT;
        private LayoutInflater mInflater;

        public Adapter_Check_3(Activity context, System.Data.DataTable DT_Rows)
        {
            DT = DT_Rows;
            mInflater = LayoutInflater.From(context);
        }

        public override int Count
        {
            get { return DT.Rows.Count; }
        }

        public override Java.Lang.Object GetItem(int position)
        {
            // The item is the text of column 0.
            return DT.Rows[position][0].ToString();
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {

            ViewHolder viewHolder;
            if (convertView == null)
            {
                viewHolder = new ViewHolder();

                convertView = mInflater.Inflate(Resource.Layout.activity_Check_3_child, null);

                viewHolder.SerialNumber = (TextView)convertView.FindViewById(Resource.Id.SerialNumber);
                viewHolder.Categories = (TextView)convertView.FindViewById(Resource.Id.Categories);
                viewHolder.FullMarks = (TextView)convertView.FindViewById(Resource.Id.FullMarks);
                viewHolder.Results = (TextView)convertView.FindViewById(Resource.Id.Results);
                convertView.Tag = viewHolder;

                if (position % 2 == 1)
                {
                    convertView.SetBackgroundColor(Color.ParseColor("#FFF8FBFB"));
                }
            }
            else
            {
                viewHolder = (ViewHolder)convertView.Tag;
            }

            viewHolder.SerialNumber.Text = (position + 1).ToString();
            // The columns are looked up by these exact names, so a table whose headers differ
            // throws when the row is drawn.
            viewHolder.Categories.Text = DT.Rows[position]["评分项"].ToString();
            viewHolder.FullMarks.Text = DT.Rows[position]["满分"].ToString();
            // The 得分 value is rounded to two decimals the same way as Results in the dormitory
            // adapter. The 满分 value above is shown unrounded.
            viewHolder.Results.Text = Math.Round(Convert.ToDouble(DT.Rows[position]["得分"].ToString()), 2).ToString();

            return convertView;
        }
        class ViewHolder : Java.Lang.Object
        {
            public TextView SerialNumber;
            public TextView Categories;
            public TextView FullMarks;
            public TextView Results;
        }
    }

    //班级查询  班级列表
    public class Adapter_Check_2 : BaseAdapter
    {
        /// <summary>
        /// Rows need Classes_ID, Classes_Name, Results and Ranking columns.
        /// </summary>
        System.Data.DataTable DT;
        private LayoutInflater mInflater;

        public Adapter_Check_2(Activity context, System.Data.DataTable DT_Rows)
        {
            DT = DT_Rows;
            mInflater = LayoutInflater.From(context);
        }

        public override int Count
        {
            get { return DT.Rows.Count; }
        }

        public override Java.Lang.Object GetItem(int position)
        {
            // As in the student adapter, the item is the row's Classes_ID as text, which a caller
            // can use to identify the tapped class.
            return DT.Rows[position]["Classes_ID"].ToString();
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {

            ViewHolder viewHolder;
            if (convertView == null)
            {
                viewHolder = new ViewHolder();

                convertView = mInflater.Inflate(Resource.Layout.activity_Check_2_child, null);

                viewHolder.Ranking_Pic = (ImageView)convertView.FindViewById(Resource.Id.Ranking_Pic);
                viewHolder.SerialNumber = (TextView)convertView.FindViewById(Resource.Id.SerialNumber);
                // The class name is shown in the child view whose resource id is 学生姓名, so that id
                // must exist in activity_Check_2_child.
                viewHolder.Classes_Name = (TextView)convertView.FindViewById(Resource.Id.学生姓名);
                viewHolder.Results = (TextView)convertView.FindViewById(Resource.Id.Results);
                viewHolder.Ranking = (TextView)convertView.FindViewById(Resource.Id.Ranking);
                convertView.Tag = viewHolder;

                if (position % 2 == 1)
                {
                    convertView.SetBackgroundColor(Color.ParseColor("#FFF8FBFB"));
                }
            }
            else
            {
                viewHolder = (ViewHolder)convertView.Tag;
            }

            // The Ranking text picks the medal: "1" to "3" map to their drawables, and any other
            // rank uses the shared icon.
            switch (DT.Rows[position]["Ranking"].ToString())
            {
                case "1":
                    viewHolder.Ranking_Pic.SetImageResource(Resource.Drawable.frist);
                    break;
                case "2":
                    viewHolder.Ranking_Pic.SetImageResource(Resource.Drawable.second);
                    break;
                case "3":
                    viewHolder.Ranking_Pic.SetImageResource(Resource.Drawable.third);
                    break;
                default:
                    viewHolder.Ranking_Pic.SetImageResource(Resource.Drawable.other);
                    break;
            }

            viewHolder.SerialNumber.Text = (position + 1).ToString();
            viewHolder.Classes_Name.Text = DT.Rows[position]["Classes_Name"].ToString();
            // Results is parsed and rounded to two decimals before display, so a non-numeric cell
            // throws here.
            viewHolder.Results.Text = Math.Round(Convert.ToDouble(DT.Rows[position]["Results"].ToString()), 2).ToString();
            viewHolder.Ranking.Text = DT.Rows[position]["Ranking"].ToString();

            return convertView;
        }
        class ViewHolder : Java.Lang.Object
        {
            public ImageView Ranking_Pic;
            public TextView SerialNumber;
            public TextView Classes_Name;
            public TextView Results;
            public TextView Ranking;
        }
    }
}
