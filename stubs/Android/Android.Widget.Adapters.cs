// Stands in for Android.Widget's adapters and adapter views: ListView lays out its rows from the adapter, Spinner its selection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;

namespace Android.Widget
{
    public interface IAdapter : IJavaObject
    {
        int Count { get; }
        Java.Lang.Object GetItem(int position);
        long GetItemId(int position);
        View GetView(int position, View convertView, ViewGroup parent);
    }

    public interface IListAdapter : IAdapter
    {
    }

    public interface ISpinnerAdapter : IAdapter
    {
    }

    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter, ISpinnerAdapter
    {
        internal event Action Changed;

        public abstract int Count { get; }

        public abstract Java.Lang.Object GetItem(int position);

        public abstract long GetItemId(int position);

        public abstract View GetView(int position, View convertView, ViewGroup parent);

        public void NotifyDataSetChanged() => Changed?.Invoke();
    }

    // Keeps its own copy of the items it is given; a row is the resource's TextView showing the item's text.
    public class ArrayAdapter : BaseAdapter
    {
        readonly Context context;
        readonly int resource;
        internal readonly List<object> Items;

        public ArrayAdapter(Context context, int textViewResourceId, IList objects) : this(context, textViewResourceId, objects.Cast<object>())
        {
        }

        internal ArrayAdapter(Context context, int resource, IEnumerable<object> objects)
        {
            this.context = context;
            this.resource = resource;
            Items = objects.ToList();
        }

        public int DropDownViewResource { get; private set; }

        public override int Count => Items.Count;

        public void SetDropDownViewResource(int resource) => DropDownViewResource = resource;

        public override Java.Lang.Object GetItem(int position) => Items[position] as Java.Lang.Object ?? (Java.Lang.Object)Items[position]?.ToString();

        public override long GetItemId(int position) => position;

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var view = (TextView)(convertView ?? LayoutInflater.From(context).Inflate(resource, parent, false));
            view.Text = Items[position]?.ToString();
            return view;
        }
    }

    public class ArrayAdapter<T> : ArrayAdapter
    {
        public ArrayAdapter(Context context, int textViewResourceId, IList<T> objects) : base(context, textViewResourceId, objects.Cast<object>())
        {
        }

        public new T GetItem(int position) => (T)Items[position];
    }

    // Lays out its children from the adapter on the UI thread's next turn, as a phone does on its next frame.
    public abstract class AdapterView : ViewGroup
    {
        public const int InvalidPosition = -1;
        bool layoutQueued;

        protected AdapterView(Context context) : base(context)
        {
        }

        internal IAdapter RawAdapter { get; private set; }
        public int Count => RawAdapter?.Count ?? 0;
        public int SelectedItemPosition { get; protected set; } = InvalidPosition;
        // The device lays out every row, so the first one is always the first shown.
        public int FirstVisiblePosition => 0;
        public Java.Lang.Object SelectedItem => SelectedItemPosition < 0 ? null : RawAdapter.GetItem(SelectedItemPosition);

        public event EventHandler<ItemClickEventArgs> ItemClick;
        public event EventHandler<ItemLongClickEventArgs> ItemLongClick;
        public event EventHandler<ItemSelectedEventArgs> ItemSelected;
        public event EventHandler<NothingSelectedEventArgs> NothingSelected;

        public bool PerformItemClick(View view, int position, long id)
        {
            ItemClick?.Invoke(this, new ItemClickEventArgs(this, view, position, id));
            return ItemClick != null;
        }

        public bool PerformItemLongClick(View view, int position, long id)
        {
            var e = new ItemLongClickEventArgs(true, this, view, position, id);
            ItemLongClick?.Invoke(this, e);
            return ItemLongClick != null && e.Handled;
        }

        protected void SetAdapter(IAdapter adapter)
        {
            if (RawAdapter is BaseAdapter old)
                old.Changed -= QueueLayout;
            RawAdapter = adapter;
            if (adapter is BaseAdapter now)
                now.Changed += QueueLayout;
            QueueLayout();
        }

        protected void QueueLayout()
        {
            if (layoutQueued)
                return;
            layoutQueued = true;
            Host.Enqueue(() =>
            {
                layoutQueued = false;
                LayoutChildren();
            }, 0);
        }

        protected abstract void LayoutChildren();

        protected void RaiseSelected(View view, int position, long id)
        {
            if (position < 0)
                NothingSelected?.Invoke(this, new NothingSelectedEventArgs(this));
            else
                ItemSelected?.Invoke(this, new ItemSelectedEventArgs(this, view, position, id));
        }

        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(AdapterView parent, View view, int position, long id)
            {
                Parent = parent;
                View = view;
                Position = position;
                Id = id;
            }

            public AdapterView Parent { get; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }

        public class ItemLongClickEventArgs : ItemClickEventArgs
        {
            public ItemLongClickEventArgs(bool handled, AdapterView parent, View view, int position, long id) : base(parent, view, position, id)
            {
                Handled = handled;
            }

            public bool Handled { get; set; }
        }

        public class ItemSelectedEventArgs : ItemClickEventArgs
        {
            public ItemSelectedEventArgs(AdapterView parent, View view, int position, long id) : base(parent, view, position, id)
            {
            }
        }

        public class NothingSelectedEventArgs : EventArgs
        {
            public NothingSelectedEventArgs(AdapterView parent)
            {
                Parent = parent;
            }

            public AdapterView Parent { get; }
        }
    }

    // Its children are the header views, one row per adapter item (from GetView), then the footer views.
    public class ListView : AdapterView
    {
        readonly List<View> headers = new List<View>();
        readonly List<View> footers = new List<View>();
        List<View> rows = new List<View>();

        public ListView(Context context) : base(context)
        {
        }

        public IListAdapter Adapter
        {
            get => (IListAdapter)RawAdapter;
            set => SetAdapter(value);
        }

        public int HeaderViewsCount => headers.Count;

        public void AddHeaderView(View v)
        {
            headers.Add(v);
            QueueLayout();
        }

        public void AddFooterView(View v)
        {
            footers.Add(v);
            QueueLayout();
        }

        protected override void LayoutChildren()
        {
            var old = rows;
            RemoveAllViews();
            headers.ForEach(AddView);
            rows = new List<View>();
            for (int i = 0; i < Count; i++)
                rows.Add(RawAdapter.GetView(i, i < old.Count ? old[i] : null, this));
            rows.ForEach(AddView);
            footers.ForEach(AddView);
        }
    }

    // Shows the selected item (the adapter's view for it) and tells ItemSelected when the shown selection changes.
    public class Spinner : AdapterView
    {
        int reported = InvalidPosition;

        public Spinner(Context context) : base(context)
        {
        }

        public ISpinnerAdapter Adapter
        {
            get => (ISpinnerAdapter)RawAdapter;
            set
            {
                reported = InvalidPosition;
                SetAdapter(value);
                SelectedItemPosition = Count > 0 ? 0 : InvalidPosition;
            }
        }

        public void SetSelection(int position)
        {
            SelectedItemPosition = position;
            QueueLayout();
        }

        protected override void LayoutChildren()
        {
            var old = GetChildAt(0);
            RemoveAllViews();
            int count = Count;
            SelectedItemPosition = count == 0 ? InvalidPosition : Math.Min(Math.Max(SelectedItemPosition, 0), count - 1);
            if (SelectedItemPosition < 0)
                old = null;
            else
                AddView(old = RawAdapter.GetView(SelectedItemPosition, old, this));
            if (SelectedItemPosition == reported)
                return;
            reported = SelectedItemPosition;
            RaiseSelected(old, reported, reported < 0 ? -1 : RawAdapter.GetItemId(reported));
        }
    }
}
