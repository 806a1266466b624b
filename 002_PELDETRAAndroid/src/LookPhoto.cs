/*
 * Shows a swipeable series of images fetched from the server, one ViewPager page per entry in the
 * comma-separated intent extra "Values", with a row of indicator dots beneath. OnCreate builds the
 * pages and dots. OnPageSelected keeps the dot highlight and the text view in step with the
 * current page, and the text view is shown only on the last page. Tapping it or pressing Back sets
 * Guide.LookPhoto_Exit, which OnCreate checks on a later launch.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Runtime;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Support.V7.App;
using Android.Support.V4.View;

namespace APP_WebServers
{
    [Activity(Label = "显示图片", NoHistory = true, Theme = "@android:style/Theme.Black.NoTitleBar")]
    public class LookPhoto : Activity, View.IOnClickListener, ViewPager.IOnPageChangeListener
    {
        private LinearLayout linearLayout_Point;
        private ViewPager viewpage;
        private TextView tv;
        private Bitmap Bm;
        private List<View> list;
        private string[] PotoLists;

        protected async override void OnCreate(Bundle savedInstanceState)
        {
            // Finish only requests that the activity close; execution continues through the rest
            // of OnCreate.
            if (Guide.LookPhoto_Exit == true)
            {
                this.Finish();
            }
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.lookphoto);

            // Entries are separated by ", ", and the last entry is never shown because both loops
            // stop at Length - 1. For example "a, b, " splits into a, b and an empty entry, which
            // gives two pages.
            PotoLists = Intent.GetStringExtra("Values").Split(new[] { ", " }, StringSplitOptions.None);
            if (PotoLists.Length == 0)
            {
                return;
            }

            linearLayout_Point = FindViewById<LinearLayout>(Resource.Id.lookphoto_linearlayout);
            viewpage = FindViewById<ViewPager>(Resource.Id.lookphoto_viewpage);
            tv = FindViewById<TextView>(Resource.Id.lookphoto_textview);

            tv.SetOnClickListener(this);
            viewpage.AddOnPageChangeListener(this);

            list = new List<View>();
            LinearLayout.LayoutParams ps = new LinearLayout.LayoutParams(
                    ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            for (int i = 0; i < PotoLists.Length - 1; i++)
            {
                ImageView iv = new ImageView(this);
                iv.LayoutParameters = ps;
                // Each image is awaited in turn, so the pages load one after another and the
                // adapter is set only after all of them have loaded; each entry is placed into the
                // CommonParameters.httpServerUri format string.
                Bm = await CEncoder.GetImageBitmapFromUrl(string.Format(CommonParameters.httpServerUri, PotoLists[i]));
                iv.SetImageBitmap(Bm);
                list.Add(iv);
            }
            viewpage.Adapter = new GuideAdapter(list);

            for (int i = 0; i < PotoLists.Length - 1; i++)
            {
                int size = Resources.GetDimensionPixelSize(Resource.Dimension.point_small);
                LinearLayout.LayoutParams ps_point = new LinearLayout.LayoutParams(size, size);
                // The first dot gets no left margin and each later dot gets 10 pixels, which
                // spaces the dots evenly.
                if (i < 1)
                {
                    ps_point.SetMargins(0, 0, 0, 0);
                }
                else
                {
                    ps_point.SetMargins(10, 0, 0, 0);
                }
                ImageView point = new ImageView(this);
                point.LayoutParameters = ps_point;
                point.SetBackgroundResource(Resource.Drawable.point_shape);
                linearLayout_Point.AddView(point);
            }
            // The first page starts out selected, so its dot is highlighted here.
            linearLayout_Point.GetChildAt(0).SetBackgroundResource(Resource.Drawable.point_focused);
        }

        public void OnClick(View v)
        {
            Guide.LookPhoto_Exit = true;
            this.OnBackPressed();
        }

        public void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels)
        {

        }

        public void OnPageScrollStateChanged(int state)
        {

        }

        public void OnPageSelected(int position)
        {
            for (int i = 0; i < PotoLists.Length - 1; i++)
            {
                if (i == position)
                {
                    linearLayout_Point.GetChildAt(position).SetBackgroundResource(Resource.Drawable.point_focused);
                }
                else
                {
                    linearLayout_Point.GetChildAt(i).SetBackgroundResource(Resource.Drawable.point_shape);
                }
            }
            // Length - 2 is the index of the last page built, so with entries a, b and an empty
            // one the text view appears at position 1.
            if (position == PotoLists.Length - 1 - 1)
            {
                tv.Visibility = ViewStates.Visible;
            }
            else
            {
                tv.Visibility = ViewStates.Gone;
            }
        }

        //重写返回按键
        public override bool OnKeyDown(Keycode keyCode, KeyEvent e)
        {
            if (keyCode == Keycode.Back && e.Action == KeyEventActions.Down)
            {
                Guide.LookPhoto_Exit = true;
            }
            return base.OnKeyDown(keyCode, e);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }
    }
}
