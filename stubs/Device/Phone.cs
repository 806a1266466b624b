// The console device's hands: runs one command line against the stand-in's host (tap, type, pick, back...) and prints the screen.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace XST.Device
{
    public class Phone
    {
        const string Help = @"commands:
  type <id> <text>          type text into a field (replaces its text; id - : the field without id, as in a dialog)
  tap <id> / longtap <id>   tap or long-tap a view
  pick <spinnerId> <index|text>
  row <listId> <n> / longrow <listId> <n>
  button <positive|negative|neutral|text>   press a button of the open dialog
  item <n|text>             tap a row of the list in the open dialog
  date <yyyy-MM-dd>         set the date picker of the open dialog (press its button after)
  menu <itemId>             choose a toolbar/menu item
  tab <tabhostId> <n|tag>   switch a tab (or a ViewPager's page: tab <pagerId> <n>)
  focus <id> / blur <id>    give or take away a field's focus
  back                      the back key (leaves an outside app that owes a result first)
  allow / deny              answer a runtime permission request
  picture [file]            hand a picture file to the waiting camera, crop or gallery (crop: none keeps the picture)
  wait <ms>                 let background work run, pumping the UI queue
  vpn on|off / proxy <host:port>|off   the phone's network: a VPN, a Wi-Fi proxy
  notification <n>          open the n-th notification of the status bar (the screen lists them)
  gps on|off                the phone's location switch
  position <lat> <lon> [address] / position none   where the phone is (none: no fix)
  notifications on|off      whether the app may show notifications
  whitelist on|off          whether the app is on the battery-optimisation white list
  install <package>         an app installed on the phone (QQ: com.tencent.mobileqq, maps: com.baidu.searchbox, com.autonavi.minimap)
  screen / help / quit
start arguments: vpn on, proxy <host:port>   the phone's network before the app starts";

        readonly TextReader input;
        readonly TextWriter output;
        readonly bool echo;
        const string Pick = "android.intent.action.PICK";
        static readonly HashSet<Intent> answered = new HashSet<Intent>();
        int shownIntents;

        public Phone(TextReader input, TextWriter output, bool echo)
        {
            this.input = input;
            this.output = output;
            this.echo = echo;
            Host.PermissionAnswer = Ask;
        }

        public void Start(Assembly app)
        {
            Host.Launch(app);
            Host.RunPending();
            output.Write(Screen());
        }

        // Reads commands until the end of input or quit.
        public void Run()
        {
            string line;
            while ((line = input.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                    continue;
                if (line == "quit")
                    return;
                if (echo)
                    output.WriteLine("> " + line);
                try
                {
                    if (Do(line))
                        continue;
                }
                catch (UsageException e)
                {
                    output.WriteLine("? " + e.Message);
                    continue;
                }
                Host.RunPending();
                output.Write(Screen());
            }
        }

        // The system's permission dialog: the next input line answers it.
        bool Ask(string permission)
        {
            output.WriteLine("permission " + permission + " requested: allow or deny?");
            string line;
            while ((line = input.ReadLine()) != null)
            {
                line = line.Trim();
                if (echo)
                    output.WriteLine("> " + line);
                if (line == "allow" || line == "deny")
                    return line == "allow";
                output.WriteLine("? answer allow or deny");
            }
            return false;
        }

        // Runs one command; true when it printed its own answer instead of a screen.
        public bool Do(string line)
        {
            var parts = line.Split(' ', 2);
            var rest = parts.Length > 1 ? parts[1].Trim() : "";
            var args = rest.Split(' ', 2);
            string arg2 = args.Length > 1 ? args[1] : "";
            switch (parts[0])
            {
                case "help":
                    output.WriteLine(Help);
                    return true;
                case "screen":
                    break;
                case "type":
                    Find<TextView>(args[0]).Text = arg2;
                    break;
                case "tap":
                    var tapped = Reachable(Find<View>(rest), rest);
                    if (!tapped.DispatchTouchEvent(new MotionEvent { Action = MotionEventActions.Down }))
                        tapped.PerformClick();
                    break;
                case "longtap":
                    Reachable(Find<View>(rest), rest).PerformLongClick();
                    break;
                case "pick":
                    var spinner = Find<Spinner>(args[0]);
                    spinner.SetSelection(Position(spinner.Adapter, spinner, arg2));
                    break;
                case "row":
                case "longrow":
                    var list = Reachable(Find<View>(args[0]), args[0]);
                    int n = Number(arg2);
                    if (list is DSoft.UI.Grid.DSGridView grid && parts[0] == "row")
                        grid.SelectRow(n >= 0 && n < (grid.DataSource?.Rows.Count ?? 0) ? n : throw new UsageException("no row " + n));
                    else
                        ClickRow(list as AdapterView ?? throw new UsageException(args[0] + " is not a list"), n, parts[0] == "longrow");
                    break;
                case "button":
                    PressButton(rest);
                    break;
                case "item":
                    var inDialog = TopDialog()?.Window.DecorView is ViewGroup d ? All(d).OfType<ListView>().FirstOrDefault() : null;
                    if (inDialog == null)
                        throw new UsageException("no list in an open dialog");
                    ClickRow(inDialog, Position(inDialog.Adapter, inDialog, rest), false);
                    break;
                case "menu":
                    ChooseMenu(rest);
                    break;
                case "date":
                    var picker = All(Front).OfType<DatePicker>().FirstOrDefault() ?? throw new UsageException("no date picker on the screen");
                    picker.DateTime = DateTime.TryParseExact(rest, "yyyy-MM-dd", null, System.Globalization.DateTimeStyles.None, out DateTime date) ? date : throw new UsageException("not a date: " + rest);
                    break;
                case "tab":
                    var tabs = Find<View>(args[0]);
                    if (tabs is Android.Support.V4.View.ViewPager pager)
                        pager.CurrentItem = Number(arg2);
                    else if (tabs is not TabHost host)
                        throw new UsageException(args[0] + " is neither a TabHost nor a ViewPager");
                    else if (int.TryParse(arg2, out int tab))
                        host.TabWidget.GetChildAt(tab).PerformClick();
                    else
                        host.SetCurrentTabByTag(arg2);
                    break;
                case "focus":
                    Find<View>(rest).RequestFocus();
                    break;
                case "blur":
                    var blurred = Find<View>(rest);
                    if (blurred.IsFocused)
                        Front.RequestFocus();
                    break;
                case "back":
                    Host.Back();
                    break;
                case "allow":
                case "deny":
                    throw new UsageException("no permission request is waiting");
                case "picture":
                    Picture(rest);
                    break;
                case "wait":
                    Wait(Number(rest));
                    break;
                case "vpn":
                    Java.Net.NetworkInterface.VpnOn = rest == "on";
                    break;
                case "proxy":
                    Java.Lang.JavaSystem.SetProperty("http.proxyHost", rest == "off" ? null : rest.Split(':')[0]);
                    Java.Lang.JavaSystem.SetProperty("http.proxyPort", rest == "off" ? null : rest.Split(':').Last());
                    break;
                case "notification":
                    CN.Jpush.Android.Api.NotificationMessage shown;
                    lock (CN.Jpush.Android.Api.JPushDevice.Notifications)
                        shown = CN.Jpush.Android.Api.JPushDevice.Notifications.ElementAtOrDefault(Number(rest)) ?? throw new UsageException("no notification " + rest);
                    CN.Jpush.Android.Api.JPushDevice.OpenNotification(shown);
                    break;
                case "gps":
                    Android.Locations.LocationManager.GpsEnabled = rest == "on";
                    break;
                case "notifications":
                    Host.NotificationsEnabled = rest == "on";
                    break;
                case "whitelist":
                    if (rest == "on")
                        Android.OS.PowerManager.IgnoredPackages.Add(Host.Application.PackageName);
                    else
                        Android.OS.PowerManager.IgnoredPackages.Remove(Host.Application.PackageName);
                    break;
                case "install":
                    Host.InstalledPackages.Add(rest);
                    break;
                case "position":
                    var where = rest.Split(' ', 3);
                    Com.Baidu.Location.LocationDevice.HasFix = rest != "none";
                    if (rest != "none")
                    {
                        Com.Baidu.Location.LocationDevice.Latitude = Degrees(where[0]);
                        Com.Baidu.Location.LocationDevice.Longitude = Degrees(where.ElementAtOrDefault(1) ?? "");
                        Com.Baidu.Location.LocationDevice.Address = where.ElementAtOrDefault(2) ?? "";
                    }
                    break;
                default:
                    throw new UsageException("unknown command " + parts[0] + " (help lists them)");
            }
            return false;
        }

        public static void Wait(int ms)
        {
            var until = DateTime.Now.AddMilliseconds(ms);
            do
            {
                Host.RunPending();
                Thread.Sleep(10);
            }
            while (DateTime.Now < until);
            Host.RunPending();
        }

        static int Number(string s) => int.TryParse(s, out int n) ? n : throw new UsageException("not a number: " + s);

        static double Degrees(string s) => double.TryParse(s, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double d) ? d : throw new UsageException("not a number: " + s);

        // A view by id name (or number), looked up in the open dialog first, then in the top activity.
        static T Find<T>(string name) where T : View
        {
            if (name == "-")
                return All(Front).OfType<EditText>().FirstOrDefault(v => v.Id <= 0) as T ?? throw new UsageException("no field without id on the screen");
            int id = int.TryParse(name, out int n) ? n : Host.ResourceId("Id", name);
            if (id == 0)
                throw new UsageException("no id named " + name);
            var view = TopDialog()?.Window.FindViewById(id) ?? Host.Top?.Window.FindViewById(id);
            if (view == null)
                throw new UsageException("no view " + name + " on the screen");
            return view as T ?? throw new UsageException(name + " is a " + view.GetType().Name + ", not a " + typeof(T).Name);
        }

        // A touch reaches only a view the phone shows (it and its parents visible) and that is enabled.
        static View Reachable(View view, string name)
        {
            if (!view.Enabled)
                throw new UsageException("nothing happened: " + name + " is disabled");
            for (var v = view; v != null; v = v.Parent as View)
                if (v.Visibility != ViewStates.Visible)
                    throw new UsageException("nothing happened: " + name + " is not shown");
            return view;
        }

        // What the user looks at: the open dialog, else the top activity.
        static View Front => (TopDialog()?.Window ?? Host.Top.Window).DecorView;

        static Dialog TopDialog()
        {
            lock (Host.Dialogs)
                return Host.Dialogs.LastOrDefault();
        }

        static IEnumerable<View> All(View v)
        {
            yield return v;
            if (v is ViewGroup g)
                for (int i = 0; i < g.ChildCount; i++)
                    foreach (var c in All(g.GetChildAt(i)))
                        yield return c;
        }

        // A position given as a number or as the text shown for it.
        static int Position(IAdapter adapter, ViewGroup parent, string which)
        {
            int count = adapter?.Count ?? 0;
            if (int.TryParse(which, out int n))
                return n >= 0 && n < count ? n : throw new UsageException("no position " + n + " of " + count);
            for (int i = 0; i < count; i++)
                if (Screens.ItemText(adapter, i, parent) == which)
                    return i;
            throw new UsageException("no item \"" + which + "\"");
        }

        // Taps row n of the adapter's items; the position handed on counts the list's header views, as Android does.
        static void ClickRow(AdapterView list, int n, bool longClick)
        {
            var adapter = Screens.AdapterOf(list);
            if (adapter == null || n < 0 || n >= adapter.Count)
                throw new UsageException("no row " + n + " of " + (adapter?.Count ?? 0));
            int position = n + ((list as ListView)?.HeaderViewsCount ?? 0);
            var row = list.GetChildAt(position) ?? adapter.GetView(n, null, list);
            if (longClick)
                list.PerformItemLongClick(row, position, adapter.GetItemId(n));
            else
                list.PerformItemClick(row, position, adapter.GetItemId(n));
        }

        static void PressButton(string which)
        {
            var dialog = TopDialog() ?? throw new UsageException("no dialog is open");
            var button = (dialog as AlertDialog)?.Buttons.Where(b => b.Key.ToString().Equals(which, StringComparison.OrdinalIgnoreCase) || b.Value.Text == which)
                .Select(b => (DialogButtonType?)b.Key).FirstOrDefault();
            if (button != null)
                ((AlertDialog)dialog).Press(button.Value);
            else
                (All(dialog.Window.DecorView).OfType<Button>().FirstOrDefault(b => b.Text == which) ?? throw new UsageException("the dialog has no button " + which)).PerformClick();
        }

        // A menu item of the open popup, else of a toolbar on the screen.
        static void ChooseMenu(string name)
        {
            int id = int.TryParse(name, out int n) ? n : Host.ResourceId("Id", name);
            var roots = new List<View>();
            if (TopDialog() is Dialog d)
                roots.Add(d.Window.DecorView);
            if (Host.Top != null)
                roots.Add(Host.Top.Window.DecorView);
            var menu = roots.SelectMany(All).Select(v => v.GetType().GetProperty("Menu")?.GetValue(v) as IMenu)
                .FirstOrDefault(m => m?.FindItem(id) != null) ?? throw new UsageException("no menu item " + name + " on the screen");
            menu.PerformIdentifierAction(id, 0);
        }

        // The camera, crop or gallery answers with a picture file the user names.
        static void Picture(string file)
        {
            var asked = Host.OutsideIntents.LastOrDefault(i => !answered.Contains(i) && (i.Action == Android.Provider.MediaStore.ActionImageCapture || i.Action == "com.android.camera.action.CROP"
                || i.Action == Intent.ActionGetContent || i.Action == Pick)) ?? throw new UsageException("no camera, crop or gallery is waiting");
            if (file == "" && asked.Action != "com.android.camera.action.CROP")
                throw new UsageException("name a picture file");
            var source = file == "" ? ContentResolver.PathOf(asked.Data) : Path.GetFullPath(file);
            if (!File.Exists(source))
                throw new UsageException("no file " + source);
            answered.Add(asked);
            if (asked.Action == Intent.ActionGetContent || asked.Action == Pick)
            {
                Host.DeliverResult(Result.Ok, new Intent().SetData(ContentResolver.AddMedia(source)));
                return;
            }
            var output = (Android.Net.Uri)asked.Extras.Get(Android.Provider.MediaStore.ExtraOutput);
            var target = ContentResolver.PathOf(output);
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            if (target != source)
                File.Copy(source, target, true);
            Host.DeliverResult(Result.Ok, asked.Action == Android.Provider.MediaStore.ActionImageCapture ? null : new Intent().SetData(output));
        }

        public string Screen()
        {
            if (shownIntents > Host.OutsideIntents.Count)
                shownIntents = 0;
            var intents = Host.OutsideIntents.Skip(shownIntents).ToList();
            shownIntents = Host.OutsideIntents.Count;
            return Screens.Print(intents);
        }
    }

    public class UsageException : Exception
    {
        public UsageException(string message) : base(message)
        {
        }
    }
}
