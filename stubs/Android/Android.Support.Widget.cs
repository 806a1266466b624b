// Stands in for the support library's views: ViewPager and PagerAdapter (V4.View), SwipeRefreshLayout (V4.Widget), Toolbar (V7.Widget).
using System.Collections.Generic;
using Android.Content;
using Android.Views;

namespace Android.Support.V4.View
{
    // Pages come from the adapter's InstantiateItem; CurrentItem tells the page-change listeners.
    public class ViewPager : ViewGroup
    {
        readonly List<IOnPageChangeListener> listeners = new List<IOnPageChangeListener>();
        PagerAdapter adapter;
        int currentItem;

        public ViewPager(Context context) : base(context)
        {
        }

        public PagerAdapter Adapter
        {
            get => adapter;
            set
            {
                RemoveAllViews();
                adapter = value;
                currentItem = 0;
                for (int i = 0; i < (value?.Count ?? 0); i++)
                    value.InstantiateItem(this, i);
            }
        }

        public int CurrentItem
        {
            get => currentItem;
            set
            {
                if (value == currentItem || value < 0 || value >= adapter.Count)
                    return;
                currentItem = value;
                listeners.ForEach(l => l.OnPageSelected(value));
            }
        }

        public void AddOnPageChangeListener(IOnPageChangeListener listener) => listeners.Add(listener);

        public interface IOnPageChangeListener
        {
            void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels);
            void OnPageScrollStateChanged(int state);
            void OnPageSelected(int position);
        }
    }

    public abstract class PagerAdapter : Java.Lang.Object
    {
        public abstract int Count { get; }

        public abstract bool IsViewFromObject(Android.Views.View view, Java.Lang.Object objectValue);

        public abstract Java.Lang.Object InstantiateItem(ViewGroup container, int position);

        public abstract void DestroyItem(ViewGroup container, int position, Java.Lang.Object objectValue);
    }
}

namespace Android.Support.V4.Widget
{
    public class SwipeRefreshLayout : Android.Views.ViewGroup
    {
        public SwipeRefreshLayout(Android.Content.Context context) : base(context)
        {
        }
    }
}

namespace Android.Support.V7.Widget
{
    public class Toolbar : Android.Widget.Toolbar
    {
        public Toolbar(Android.Content.Context context) : base(context)
        {
        }
    }
}
