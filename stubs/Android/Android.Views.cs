// Stands in for Android.Views: View, ViewGroup, LayoutInflater (builds views from the app's layout files), Window, Display, menus, keys.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;

namespace Android.Views
{
    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8,
    }

    [Flags]
    public enum GravityFlags
    {
        NoGravity = 0,
        CenterHorizontal = 1,
        Left = 3,
        Right = 5,
        CenterVertical = 16,
        Center = 17,
        Top = 48,
        Bottom = 80,
    }

    public enum TextAlignment
    {
        Inherit = 0,
        Gravity = 1,
        TextStart = 2,
        TextEnd = 3,
        Center = 4,
        ViewStart = 5,
        ViewEnd = 6,
    }

    public enum WindowFeatures
    {
        NoTitle = 1,
    }

    public enum Keycode
    {
        Back = 4,
    }

    public enum KeyEventActions
    {
        Down = 0,
        Up = 1,
    }

    public class KeyEvent : Java.Lang.Object
    {
        public KeyEvent(KeyEventActions action, Keycode code)
        {
            Action = action;
            KeyCode = code;
        }

        public KeyEventActions Action { get; }
        public Keycode KeyCode { get; }
    }

    public enum MotionEventActions
    {
        Down = 0,
        Up = 1,
    }

    public class MotionEvent : Java.Lang.Object
    {
        public MotionEventActions Action { get; set; }
    }

    public class InflateException : Exception
    {
        public InflateException(string message) : base(message)
        {
        }
    }

    public interface IViewParent
    {
        IViewParent Parent { get; }
    }

    public class View : Java.Lang.Object
    {
        internal static View Focused;
        EventHandler click;
        IOnClickListener clickListener;
        IOnTouchListener touchListener;

        public View(Context context)
        {
            Context = context;
        }

        public View(Context context, Android.Util.IAttributeSet attrs) : this(context)
        {
        }

        public Context Context { get; }
        public int Id { get; set; } = -1;
        public virtual ViewStates Visibility { get; set; }
        public virtual bool Enabled { get; set; } = true;
        public virtual bool Selected { get; set; }
        public Java.Lang.Object Tag { get; set; }
        public IViewParent Parent { get; internal set; }
        public ViewGroup.LayoutParams LayoutParameters { get; set; }
        public TextAlignment TextAlignment { get; set; }
        public Drawable Background { get; private set; }
        public int BackgroundResource { get; private set; }
        public bool IsFocused => Focused == this;
        public Android.OS.IBinder WindowToken => Android.OS.Binder.WindowToken;

        public event EventHandler Click
        {
            add
            {
                click += value;
                clickListener = null;
            }
            remove => click -= value;
        }

        public event EventHandler<LongClickEventArgs> LongClick;
        public event EventHandler<FocusChangeEventArgs> FocusChange;

        public void SetOnClickListener(IOnClickListener l)
        {
            clickListener = l;
            click = null;
        }

        public void SetOnTouchListener(IOnTouchListener l) => touchListener = l;

        public virtual bool PerformClick()
        {
            if (clickListener != null)
                clickListener.OnClick(this);
            else if (click != null)
                click(this, EventArgs.Empty);
            else
                return false;
            return true;
        }

        public bool PerformLongClick()
        {
            var e = new LongClickEventArgs(true);
            LongClick?.Invoke(this, e);
            return LongClick != null && e.Handled;
        }

        public bool RequestFocus()
        {
            if (Focused == this)
                return true;
            var old = Focused;
            Focused = this;
            old?.FocusChange?.Invoke(old, new FocusChangeEventArgs(false));
            FocusChange?.Invoke(this, new FocusChangeEventArgs(true));
            return true;
        }

        public virtual bool OnTouchEvent(MotionEvent e) => false;

        public bool DispatchTouchEvent(MotionEvent e) => touchListener?.OnTouch(this, e) == true || OnTouchEvent(e);

        public void SetBackgroundColor(Color color) => Background = new ColorDrawable(color);

        public void SetBackgroundResource(int resid)
        {
            BackgroundResource = resid;
            Background = null;
        }

        public void SetBackgroundDrawable(Drawable d) => Background = d;

        public void SetPadding(int left, int top, int right, int bottom)
        {
        }

        public View FindViewById(int id) => Find(id);

        public T FindViewById<T>(int id) where T : View => (T)Find(id);

        internal virtual View Find(int id) => Id == id ? this : null;

        public interface IOnClickListener
        {
            void OnClick(View v);
        }

        public interface IOnTouchListener
        {
            bool OnTouch(View v, MotionEvent e);
        }

        public class LongClickEventArgs : EventArgs
        {
            public LongClickEventArgs(bool handled)
            {
                Handled = handled;
            }

            public bool Handled { get; set; }
        }

        public class FocusChangeEventArgs : EventArgs
        {
            public FocusChangeEventArgs(bool hasFocus)
            {
                HasFocus = hasFocus;
            }

            public bool HasFocus { get; }
        }
    }

    public class ViewGroup : View, IViewParent
    {
        readonly List<View> children = new List<View>();

        public ViewGroup(Context context) : base(context)
        {
        }

        public int ChildCount => children.Count;

        public View GetChildAt(int index) => index >= 0 && index < children.Count ? children[index] : null;

        public void AddView(View child) => AddView(child, -1);

        public void AddView(View child, int index)
        {
            if (child.Parent != null)
                throw new InvalidOperationException("The specified child already has a parent.");
            child.LayoutParameters ??= GenerateDefaultLayoutParams();
            child.Parent = this;
            children.Insert(index < 0 ? children.Count : index, child);
        }

        public void AddView(View child, LayoutParams p)
        {
            child.LayoutParameters = p;
            AddView(child);
        }

        public void RemoveView(View child)
        {
            if (children.Remove(child))
                child.Parent = null;
        }

        public void RemoveAllViews()
        {
            foreach (var c in children)
                c.Parent = null;
            children.Clear();
        }

        protected virtual LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);

        internal LayoutParams DefaultLayoutParams() => GenerateDefaultLayoutParams();

        internal override View Find(int id) => base.Find(id) ?? children.Select(c => c.Find(id)).FirstOrDefault(v => v != null);

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int FillParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public int Width { get; set; }
            public int Height { get; set; }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height)
            {
            }

            public int LeftMargin { get; set; }
            public int TopMargin { get; set; }
            public int RightMargin { get; set; }
            public int BottomMargin { get; set; }

            public void SetMargins(int left, int top, int right, int bottom)
            {
                LeftMargin = left;
                TopMargin = top;
                RightMargin = right;
                BottomMargin = bottom;
            }
        }
    }

    public class LayoutInflater : Java.Lang.Object
    {
        const string AndroidNs = "http://schemas.android.com/apk/res/android";

        public LayoutInflater(Context context)
        {
            Context = context;
        }

        public Context Context { get; }

        public static LayoutInflater From(Context context) => new LayoutInflater(context);

        public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            var name = Host.ResourceName("Layout", resource) ?? "#" + resource;
            var file = System.IO.Path.Combine(Host.ResourcesRoot, "layout", name + ".axml");
            if (!File.Exists(file))
                throw new InflateException("layout " + name + " missing");
            var view = Create(XDocument.Load(file).Root, name);
            if (root == null)
                return view;
            view.LayoutParameters = root.DefaultLayoutParams();
            if (!attachToRoot)
                return view;
            root.AddView(view);
            return root;
        }

        View Create(XElement e, string layout)
        {
            var type = ViewType(e.Name.LocalName) ?? throw new InflateException("layout " + layout + ": no view type " + e.Name.LocalName);
            var view = (View)Activator.CreateInstance(type, Context);
            var id = Attr(e, "id");
            if (id != null)
                view.Id = id.StartsWith("@android:id/")
                    ? (int)typeof(Android.Resource.Id).GetField(id.Substring(12), BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase).GetValue(null)
                    : Host.ResourceId("Id", id.Substring(id.IndexOf('/') + 1));
            if (view is Android.Widget.TextView tv)
            {
                if (Attr(e, "text") is string text)
                    tv.Text = Text(text);
                if (Attr(e, "hint") is string hint)
                    tv.Hint = Text(hint);
            }
            if (view is Android.Widget.CompoundButton cb && Attr(e, "checked") == "true")
                cb.Checked = true;
            if (Attr(e, "enabled") == "false")
                view.Enabled = false;
            var visibility = Attr(e, "visibility");
            if (visibility != null)
                view.Visibility = visibility == "gone" ? ViewStates.Gone : visibility == "invisible" ? ViewStates.Invisible : ViewStates.Visible;
            foreach (var child in e.Elements())
                ((ViewGroup)view).AddView(Create(child, layout));
            return view;
        }

        internal static string Attr(XElement e, string name) => (string)e.Attribute(XName.Get(name, AndroidNs));

        internal static string Text(string value) =>
            value.StartsWith("@string/") ? new Android.Content.Res.Resources().GetString(Host.ResourceId("String", value.Substring(8))) : value;

        static Type ViewType(string name)
        {
            var own = typeof(View).Assembly;
            if (!name.Contains('.'))
                return own.GetType("Android.Widget." + name) ?? own.GetType("Android.Views." + name) ?? own.GetType("Android.Webkit." + name);
            var app = Host.ResourceClass?.Assembly;
            var assemblies = AppDomain.CurrentDomain.GetAssemblies().ToList();
            if (app != null)
                assemblies.AddRange(app.GetReferencedAssemblies().Select(Assembly.Load));
            return assemblies.Select(a => a.GetType(name, false, true)).FirstOrDefault(t => t != null);
        }
    }

    [Flags]
    public enum WindowManagerFlags
    {
        Fullscreen = 1024,
    }

    public class WindowManagerLayoutParams : ViewGroup.LayoutParams
    {
        public WindowManagerLayoutParams() : base(MatchParent, MatchParent)
        {
        }

        public WindowManagerFlags Flags { get; set; }
        public float DimAmount { get; set; }
    }

    public class Window : Java.Lang.Object
    {
        public Window(Context context)
        {
            Context = context;
            DecorView = new Android.Widget.FrameLayout(context);
        }

        public Context Context { get; }
        public ViewGroup DecorView { get; }
        public WindowManagerLayoutParams Attributes { get; set; } = new WindowManagerLayoutParams();
        public Drawable BackgroundDrawable { get; private set; }

        public void SetContentView(View view)
        {
            DecorView.RemoveAllViews();
            DecorView.AddView(view);
        }

        public View FindViewById(int id) => DecorView.FindViewById(id);

        public void SetBackgroundDrawable(Drawable drawable) => BackgroundDrawable = drawable;

        public void SetDimAmount(float amount) => Attributes.DimAmount = amount;

        public void SetFlags(WindowManagerFlags flags, WindowManagerFlags mask) => Attributes.Flags = (Attributes.Flags & ~mask) | (flags & mask);

        public void AddFlags(WindowManagerFlags flags) => Attributes.Flags |= flags;

        public void ClearFlags(WindowManagerFlags flags) => Attributes.Flags &= ~flags;
    }

    public interface IWindowManager : Android.Runtime.IJavaObject
    {
        Display DefaultDisplay { get; }
    }

    // The one screen of the device.
    public class WindowManager : Java.Lang.Object, IWindowManager
    {
        public static readonly WindowManager Instance = new WindowManager();

        public Display DefaultDisplay { get; } = new Display();
    }

    public class Display : Java.Lang.Object
    {
        public int Width => 1080;
        public int Height => 1920;

        public void GetMetrics(Android.Util.DisplayMetrics outMetrics)
        {
            outMetrics.WidthPixels = Width;
            outMetrics.HeightPixels = Height;
            outMetrics.Density = 3;
        }

        public void GetSize(Point outSize)
        {
            outSize.X = Width;
            outSize.Y = Height;
        }

        public void GetRealSize(Point outSize) => GetSize(outSize);
    }

    public enum MenuPerformFlags
    {
        None = 0,
    }

    public interface IMenuItem : Android.Runtime.IJavaObject
    {
        int ItemId { get; }
        string Title { get; }
    }

    public interface IMenu : Android.Runtime.IJavaObject
    {
        int Size();
        IMenuItem GetItem(int index);
        IMenuItem FindItem(int id);
        bool PerformIdentifierAction(int id, MenuPerformFlags flags);
    }

    public class MenuItemImpl : Java.Lang.Object, IMenuItem
    {
        public int ItemId { get; set; }
        public string Title { get; set; }
    }

    // The items of an inflated menu; choosing one hands it to the owner's callback.
    public class MenuBuilder : Java.Lang.Object, IMenu
    {
        readonly Action<IMenuItem> chosen;

        public MenuBuilder(Action<IMenuItem> chosen)
        {
            this.chosen = chosen;
        }

        public List<IMenuItem> Items { get; } = new List<IMenuItem>();

        public int Size() => Items.Count;

        public IMenuItem GetItem(int index) => Items[index];

        public IMenuItem FindItem(int id) => Items.FirstOrDefault(i => i.ItemId == id);

        public bool PerformIdentifierAction(int id, MenuPerformFlags flags)
        {
            var item = FindItem(id);
            if (item == null)
                return false;
            chosen?.Invoke(item);
            return true;
        }
    }

    public class MenuInflater : Java.Lang.Object
    {
        public MenuInflater(Context context)
        {
        }

        public void Inflate(int menuRes, IMenu menu)
        {
            var name = Host.ResourceName("Menu", menuRes) ?? "#" + menuRes;
            var file = System.IO.Path.Combine(Host.ResourcesRoot, "menu", name + ".xml");
            if (!File.Exists(file))
                throw new InflateException("menu " + name + " missing");
            foreach (var e in XDocument.Load(file).Root.Descendants("item"))
            {
                var id = LayoutInflater.Attr(e, "id");
                var title = LayoutInflater.Attr(e, "title");
                ((MenuBuilder)menu).Items.Add(new MenuItemImpl { ItemId = Host.ResourceId("Id", id.Substring(id.IndexOf('/') + 1)), Title = title == null ? null : LayoutInflater.Text(title) });
            }
        }
    }
}

namespace Android.OS
{
    public interface IBinder : Android.Runtime.IJavaObject
    {
    }

    // The token of the device's one window, handed out by views.
    public class Binder : Java.Lang.Object, IBinder
    {
        internal static readonly Binder WindowToken = new Binder();
    }
}
