/*
 * Binds each DataTable row to a list item with a photo, student name, type name, level, lesson
 * date, a sections-or-score line and an optional cause. GetView inflates the layout only when no
 * view is passed in for reuse, and keeps the views in a ViewHolder on the view's Tag. It chooses a
 * picture name from up to three columns and starts SetImage, which downloads the image
 * asynchronously. SetImage applies the bitmap only if the holder still wants that same picture.
 * The holder's CurrentPicName is the state that GetView and SetImage share across view reuse.
 */
using System;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using System.Data;

namespace APP_WebServers
{
    public class Adapter_StudentApplicationReview : BaseAdapter
    {
        private DataTable DT;
        private LayoutInflater mInflater;
        public Adapter_StudentApplicationReview(Activity context, DataTable DT_Rows)
        {
            DT = DT_Rows;
            mInflater = LayoutInflater.From(context);
        }

        public override int Count
        {
            get
            {
                return this.DT.Rows.Count;
            }
        }
        public override Java.Lang.Object GetItem(int position)
        {
            // Returns the first column by index, so the result depends on column order.
            return this.DT.Rows[position][0].ToString();
        }
        public override long GetItemId(int position)
        {
            return position;
        }
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            string PicName;
            ViewHolder myViews;
            if (convertView == null)
            {
                myViews = new ViewHolder();//创建视图对象
                // This adapter inflates the DV_CheckOnWorkAttendance_Manage layout, so that layout
                // must contain every id looked up below.
                convertView = mInflater.Inflate(Resource.Layout.DV_CheckOnWorkAttendance_Manage, null);
                myViews.Photo = convertView.FindViewById<ImageView>(Resource.Id.Photo);
                myViews.StudentName = convertView.FindViewById<TextView>(Resource.Id.StudentName);
                myViews.QualityTypeMaintenance_Name = convertView.FindViewById<TextView>(Resource.Id.QualityTypeMaintenance_Name);
                myViews.QualityTypeMaintenances_Levels = convertView.FindViewById<TextView>(Resource.Id.QualityTypeMaintenances_Levels);
                myViews.lessonDate = convertView.FindViewById<TextView>(Resource.Id.lessonDate);
                myViews.Section_Names = convertView.FindViewById<TextView>(Resource.Id.Section_Names);
                myViews.Cause = convertView.FindViewById<TextView>(Resource.Id.Cause);
                convertView.Tag = myViews;

                if (position % 2 == 1)
                {
                    convertView.SetBackgroundColor(Color.ParseColor("#FFF8FBFB"));
                }
            }
            else
            {
                myViews = (ViewHolder)convertView.Tag;
            }
            // CurrentPicName is cleared before a new picture is chosen. A download still running
            // for this reused holder will then see a different name when it finishes and will not
            // set its bitmap.
            myViews.CurrentPicName = null;
            try
            {
                // Columns are tried in the order Photo, ID_Photo, HeadPortrait_Photo. The first
                // non-empty name is loaded, and when all three are empty the image is cleared.
                PicName = this.DT.Rows[position]["Photo"].ToString();
                if (!string.IsNullOrEmpty(PicName))
                {
                    SetImage(myViews, PicName);
                }
                else
                {
                    PicName = this.DT.Rows[position]["ID_Photo"].ToString();
                    if (!string.IsNullOrEmpty(PicName))
                    {
                        SetImage(myViews, PicName);
                    }
                    else
                    {
                        PicName = this.DT.Rows[position]["HeadPortrait_Photo"].ToString();
                        if (!string.IsNullOrEmpty(PicName))
                        {
                            SetImage(myViews, PicName);
                        }
                        else
                        {
                            myViews.Photo.SetImageBitmap(null);
                        }
                    }
                }
            }
            catch
            {
                // Only exceptions from reading the columns reach this handler. SetImage is async
                // void, so errors inside its download are not raised here.
                myViews.Photo.SetImageBitmap(null);
            }
            myViews.StudentName.Text = this.DT.Rows[position]["StudentName"].ToString();
            myViews.QualityTypeMaintenance_Name.Text = this.DT.Rows[position]["QualityTypeMaintenance_Name"].ToString();
            myViews.QualityTypeMaintenances_Levels.Text = this.DT.Rows[position]["QualityTypeMaintenances_Levels"].ToString();
            myViews.lessonDate.Text = Convert.ToDateTime(this.DT.Rows[position]["lessonDate"].ToString()).ToString("MM-dd");
            if (!string.IsNullOrEmpty(this.DT.Rows[position]["Section_Names"].ToString()))
            {
                // A non-empty Section_Names is shown without its last two characters. For example,
                // "AB, " (four characters) shows as "AB".
                myViews.Section_Names.Text = this.DT.Rows[position]["Section_Names"].ToString().Substring(0, this.DT.Rows[position]["Section_Names"].ToString().Length - 2);
            }
            else
            {
                // With no sections, TotalScore is shown instead, with at most two decimals and no
                // trailing zeros, plus the 分 suffix. For example, 3.50 shows as 3.5分 and 4.00 as
                // 4分.
                myViews.Section_Names.Text = Convert.ToDecimal(this.DT.Rows[position]["TotalScore"]).ToString("0.##") + "分";
            }
            if (!string.IsNullOrEmpty(this.DT.Rows[position]["Cause"].ToString()))
            {
                // Visibility is set in both branches because a reused view may come from a row
                // with the opposite state.
                myViews.Cause.Visibility = ViewStates.Visible;
                myViews.Cause.Text = this.DT.Rows[position]["Cause"].ToString();
            }
            else
            {
                myViews.Cause.Visibility = ViewStates.Gone;
            }
            return convertView;
        }

        async private void SetImage(ViewHolder myViews, string PicName)
        {
            ImageView img=myViews.Photo;
            // The name is recorded before the await, so a later GetView on the same holder can
            // overwrite it while the download runs.
            myViews.CurrentPicName = PicName;
            // The picture name is inserted into the CommonParameters.httpServerUri format string.
            // GetView does not wait for this call, so the row shows its text before the image
            // arrives.
            var imageBitmap = await CEncoder.GetImageBitmapFromUrl(string.Format(CommonParameters.httpServerUri, PicName));
            // The bitmap is applied only if the holder still wants this picture, so a slow
            // response for an earlier row cannot replace a newer row's image.
            if (myViews.CurrentPicName == PicName)
            {
                img.SetImageBitmap(imageBitmap);
            }
        }
        private class ViewHolder : Java.Lang.Object
        {
            public ImageView Photo;
            public TextView StudentName;
            public TextView QualityTypeMaintenance_Name;
            public TextView QualityTypeMaintenances_Levels;
            public TextView lessonDate;
            public TextView Section_Names;
            public TextView Cause;
            /// <summary>
            /// Name of the picture most recently requested for this holder, or null once GetView
            /// has reset it.
            /// </summary>
            public string CurrentPicName;
        }
    }
}
