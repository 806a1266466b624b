using System.Collections.Generic;

using Android.Views;
using Android.Support.V4.View;

namespace APP_WebServers
{
    /// <summary>
    /// 引导页、看图页的翻页适配器
    /// </summary>
    public class GuideAdapter : PagerAdapter
    {
        private List<View> list;

        public GuideAdapter(List<View> list)
        {
            this.list = list;
        }

        public override int Count
        {
            get { return list.Count; }
        }

        public override bool IsViewFromObject(View view, Java.Lang.Object objectValue)
        {
            return view == objectValue;
        }

        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            container.AddView(list[position]);
            return list[position];
        }

        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object objectValue)
        {
            container.RemoveView((View)objectValue);
        }
    }
}
