// Stands in for Android.Widget: text, buttons, images, layouts, tabs, toolbar and toasts, each holding its state.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Util;
using Android.Views;

namespace Android
{
    public static class Resource
    {
        public static class Id
        {
            public const int Tabcontent = 16908305;
            public const int Tabs = 16908307;
            public const int Title = 16908310;
        }
    }
}

namespace Android.Widget
{
    public enum Orientation
    {
        Horizontal = 0,
        Vertical = 1,
    }

    public class TextView : View
    {
        string text = "";

        public TextView(Context context) : base(context)
        {
        }

        // Setting the text tells the text watchers, as on a phone, even when it is the same text.
        public string Text
        {
            get => text;
            set
            {
                var before = text.Length;
                text = value ?? "";
                TextChanged?.Invoke(this, new TextChangedEventArgs(text, 0, before, text.Length));
            }
        }

        public string Hint { get; set; }
        public float TextSize { get; set; } = 14;
        public int CurrentTextColor { get; private set; } = Color.Black.ToArgb();
        public GravityFlags Gravity { get; set; }
        public InputTypes InputType { get; set; } = InputTypes.ClassText;
        public PaintFlags PaintFlags { get; set; }

        public event EventHandler<TextChangedEventArgs> TextChanged;

        public void SetTextSize(ComplexUnitType unit, float size) => TextSize = size;

        public void SetTextColor(Color color) => CurrentTextColor = color.ToArgb();

        public void SetSingleLine(bool singleLine)
        {
        }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context)
        {
        }

        public int SelectionStart { get; private set; }

        public void SetSelection(int index) => SelectionStart = index;
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context)
        {
        }
    }

    public abstract class CompoundButton : Button
    {
        bool isChecked;

        protected CompoundButton(Context context) : base(context)
        {
        }

        public virtual bool Checked
        {
            get => isChecked;
            set
            {
                if (isChecked == value)
                    return;
                isChecked = value;
                CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value));
            }
        }

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        public virtual void Toggle() => Checked = !Checked;

        public override bool PerformClick()
        {
            Toggle();
            base.PerformClick();
            return true;
        }

        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(bool isChecked)
            {
                IsChecked = isChecked;
            }

            public bool IsChecked { get; }
        }
    }

    public class CheckBox : CompoundButton
    {
        public CheckBox(Context context) : base(context)
        {
        }
    }

    public class Switch : CompoundButton
    {
        public Switch(Context context) : base(context)
        {
        }
    }

    // Checking a radio button unchecks the others in its group.
    public class RadioButton : CompoundButton
    {
        public RadioButton(Context context) : base(context)
        {
        }

        public override bool Checked
        {
            get => base.Checked;
            set
            {
                base.Checked = value;
                if (value && Parent is RadioGroup group)
                    group.ChildChecked(this);
            }
        }

        public override void Toggle()
        {
            if (!Checked)
                Checked = true;
        }
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context)
        {
        }

        public Drawable Drawable { get; private set; }

        // What the view shows: the drawable's resource name or the bitmap's size.
        public string Shown { get; private set; }

        public void SetImageBitmap(Bitmap bm)
        {
            Drawable = bm == null ? null : new BitmapDrawable(bm);
            Shown = bm == null ? null : "bitmap " + bm.Width + "x" + bm.Height;
        }

        public void SetImageResource(int resId)
        {
            Drawable = null;
            Shown = Host.ResourceName("Drawable", resId) ?? Host.ResourceName("Mipmap", resId) ?? "#" + resId;
        }

        public void SetScaleType(ScaleType scaleType)
        {
        }

        public sealed class ScaleType : Java.Lang.Object
        {
            public static readonly ScaleType FitXy = new ScaleType();
            public static readonly ScaleType CenterCrop = new ScaleType();
            public static readonly ScaleType FitCenter = new ScaleType();
        }
    }

    public class ImageButton : ImageView
    {
        public ImageButton(Context context) : base(context)
        {
        }
    }

    public class ProgressBar : View
    {
        public ProgressBar(Context context) : base(context)
        {
        }

        public int Progress { get; set; }
        public int Max { get; set; } = 100;
    }

    public class RatingBar : ProgressBar
    {
        public RatingBar(Context context) : base(context)
        {
        }

        public float Rating { get; set; }
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context)
        {
        }

        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(LayoutParams.MatchParent, LayoutParams.MatchParent);

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }
        }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context)
        {
        }

        public Orientation Orientation { get; set; }
        public GravityFlags Gravity { get; private set; }

        public void SetGravity(GravityFlags gravity) => Gravity = gravity;

        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }

            public LayoutParams(int width, int height, float weight) : base(width, height)
            {
                Weight = weight;
            }

            public float Weight { get; set; }
        }
    }

    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context) : base(context)
        {
        }

        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }
        }
    }

    public class GridLayout : ViewGroup
    {
        public GridLayout(Context context) : base(context)
        {
        }
    }

    public class TableLayout : LinearLayout
    {
        public TableLayout(Context context) : base(context)
        {
        }
    }

    public class TableRow : LinearLayout
    {
        public TableRow(Context context) : base(context)
        {
        }
    }

    public class ScrollView : FrameLayout
    {
        public ScrollView(Context context) : base(context)
        {
        }
    }

    public class HorizontalScrollView : FrameLayout
    {
        public HorizontalScrollView(Context context) : base(context)
        {
        }
    }

    public class RadioGroup : LinearLayout
    {
        public RadioGroup(Context context) : base(context)
        {
        }

        public int CheckedRadioButtonId { get; private set; } = -1;

        internal void ChildChecked(RadioButton button)
        {
            CheckedRadioButtonId = button.Id;
            for (int i = 0; i < ChildCount; i++)
                if (GetChildAt(i) is RadioButton other && other != button)
                    other.Checked = false;
        }
    }

    public class DatePicker : FrameLayout
    {
        public DatePicker(Context context) : base(context)
        {
        }

        public DateTime DateTime { get; set; } = DateTime.Today;
    }

    // The tabs: each added tab puts an indicator (a title text) into the TabWidget; tapping it shows that tab's content.
    public class TabHost : FrameLayout
    {
        readonly List<TabSpec> tabs = new List<TabSpec>();

        public TabHost(Context context) : base(context)
        {
        }

        public TabWidget TabWidget { get; private set; }
        public int CurrentTab { get; private set; } = -1;
        public string CurrentTabTag => CurrentTab < 0 ? null : tabs[CurrentTab].Tag;

        public void Setup() =>
            TabWidget = FindViewById<TabWidget>(Android.Resource.Id.Tabs) ?? throw new InvalidOperationException("Your TabHost must have a TabWidget whose id attribute is 'android.R.id.tabs'");

        public TabSpec NewTabSpec(string tag) => new TabSpec(tag);

        public void AddTab(TabSpec tabSpec)
        {
            var indicator = new LinearLayout(Context);
            indicator.AddView(new TextView(Context) { Id = Android.Resource.Id.Title, Text = tabSpec.Label });
            indicator.SetOnClickListener(new TabClick(this, tabs.Count));
            TabWidget.AddView(indicator);
            tabs.Add(tabSpec);
            Content(tabSpec).Visibility = ViewStates.Gone;
            if (CurrentTab == -1)
                SetCurrentTab(0);
        }

        public void SetCurrentTab(int index)
        {
            if (index < 0 || index >= tabs.Count || index == CurrentTab)
                return;
            if (CurrentTab >= 0)
            {
                Content(tabs[CurrentTab]).Visibility = ViewStates.Gone;
                TabWidget.GetChildAt(CurrentTab).Selected = false;
            }
            CurrentTab = index;
            Content(tabs[index]).Visibility = ViewStates.Visible;
            TabWidget.GetChildAt(index).Selected = true;
        }

        public void SetCurrentTabByTag(string tag) => SetCurrentTab(tabs.FindIndex(t => t.Tag == tag));

        View Content(TabSpec spec) => FindViewById(spec.ContentId) ?? throw new InvalidOperationException("Could not create tab content because could not find view with id " + spec.ContentId);

        class TabClick : Java.Lang.Object, IOnClickListener
        {
            readonly TabHost host;
            readonly int index;

            public TabClick(TabHost host, int index)
            {
                this.host = host;
                this.index = index;
            }

            public void OnClick(View v) => host.SetCurrentTab(index);
        }

        public class TabSpec : Java.Lang.Object
        {
            internal TabSpec(string tag)
            {
                Tag = tag;
            }

            public string Tag { get; }
            public string Label { get; private set; }
            public int ContentId { get; private set; }

            public TabSpec SetIndicator(string label)
            {
                Label = label;
                return this;
            }

            public TabSpec SetContent(int viewId)
            {
                ContentId = viewId;
                return this;
            }
        }
    }

    public class TabWidget : LinearLayout
    {
        public TabWidget(Context context) : base(context)
        {
        }
    }

    // A toolbar whose menu items the user can choose (IMenu.PerformIdentifierAction).
    public class Toolbar : ViewGroup
    {
        public Toolbar(Context context) : base(context)
        {
            Menu = new MenuBuilder(item => MenuItemClick?.Invoke(this, new MenuItemClickEventArgs(item)));
        }

        public IMenu Menu { get; }

        public event EventHandler<MenuItemClickEventArgs> MenuItemClick;

        public void InflateMenu(int resId) => new MenuInflater(Context).Inflate(resId, Menu);

        public class MenuItemClickEventArgs : EventArgs
        {
            public MenuItemClickEventArgs(IMenuItem item)
            {
                Item = item;
            }

            public IMenuItem Item { get; }
            public bool Handled { get; set; } = true;
        }
    }

    public class MediaController : FrameLayout
    {
        public MediaController(Context context) : base(context)
        {
        }
    }

    // Plays a stream as far as this device can: it reaches the file or the server, or reports the error to the listener.
    public class VideoView : View
    {
        Android.Net.Uri uri;
        Android.Media.MediaPlayer.IOnErrorListener errorListener;

        public VideoView(Context context) : base(context)
        {
        }

        public bool IsPlaying { get; private set; }
        public Android.Net.Uri VideoUri => uri;
        public MediaController MediaController { get; private set; }

        public void SetMediaController(MediaController controller) => MediaController = controller;

        public void SetOnErrorListener(Android.Media.MediaPlayer.IOnErrorListener l) => errorListener = l;

        public void SetVideoURI(Android.Net.Uri uri) => this.uri = uri;

        public void Start()
        {
            var target = uri;
            System.Threading.Tasks.Task.Run(() =>
            {
                var error = Open(target);
                if (target != uri)
                    return;
                IsPlaying = error == null;
                if (error != null)
                    Host.Post(() => errorListener?.OnError(null, error.Value, 0));
            });
        }

        public void StopPlayback()
        {
            uri = null;
            IsPlaying = false;
        }

        static Android.Media.MediaError? Open(Android.Net.Uri uri)
        {
            try
            {
                var u = new System.Uri(uri.ToString());
                if (u.IsFile)
                    return System.IO.File.Exists(u.LocalPath) ? null : Android.Media.MediaError.Io;
                if (u.Scheme == "http" || u.Scheme == "https")
                {
                    new Java.Net.URL(u.ToString()).OpenConnection().Connect();
                    return null;
                }
                int port = u.Port > 0 ? u.Port : u.Scheme == "rtsp" ? 554 : u.Scheme == "rtmp" ? 1935 : 80;
                using var tcp = new System.Net.Sockets.TcpClient();
                return tcp.ConnectAsync(u.Host, port).Wait(5000) ? null : Android.Media.MediaError.TimedOut;
            }
            catch (Exception)
            {
                return Android.Media.MediaError.Io;
            }
        }
    }

    public enum ToastLength
    {
        Short = 0,
        Long = 1,
    }

    public class Toast : Java.Lang.Object
    {
        public Toast(Context context)
        {
        }

        public string Text { get; private set; }
        public ToastLength Duration { get; set; }

        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(context) { Text = text, Duration = duration };

        public void Show()
        {
            lock (Host.Toasts)
                Host.Toasts.Add(Text);
        }
    }
}
