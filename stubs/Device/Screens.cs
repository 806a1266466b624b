// The console device's screen as text: the top activity, its visible views by id name, list rows, dialogs, toasts, outside intents.
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.App;
using Android.Content;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;
using DSoft.UI.Grid;

namespace XST.Device
{
    public static class Screens
    {
        public static string Print(List<Intent> intents)
        {
            var sb = new StringBuilder();
            var top = Host.Top;
            sb.AppendLine(top == null ? "activity (none)" : "activity " + top.GetType().Name + (string.IsNullOrEmpty(top.Title) ? "" : " " + Quote(top.Title)));
            if (top != null)
                Tree(sb, top.Window.DecorView, 1);
            List<Dialog> dialogs;
            lock (Host.Dialogs)
                dialogs = Host.Dialogs.ToList();
            foreach (var d in dialogs)
            {
                sb.Append("dialog");
                if (d is AlertDialog a)
                {
                    if (a.Title != null)
                        sb.Append(' ').Append(Quote(a.Title));
                    if (a.Message != null)
                        sb.Append(": ").Append(Quote(a.Message));
                    foreach (var b in a.Buttons)
                        sb.Append(" [").Append(b.Key.ToString().ToLowerInvariant()).Append(' ').Append(Quote(b.Value.Text)).Append(']');
                }
                else
                    sb.Append(' ').Append(d.GetType().Name);
                sb.AppendLine();
                Tree(sb, d.Window.DecorView, 1);
            }
            lock (Host.Toasts)
            {
                foreach (var t in Host.Toasts)
                    sb.AppendLine("toast " + Quote(t));
                Host.Toasts.Clear();
            }
            if (ClipboardManager.Copied != null)
                sb.AppendLine("clipboard " + Quote(ClipboardManager.Copied));
            ClipboardManager.Copied = null;
            lock (Host.Vibrations)
            {
                foreach (var ms in Host.Vibrations)
                    sb.AppendLine("vibrate " + ms + " ms");
                Host.Vibrations.Clear();
            }
            lock (CN.Jpush.Android.Api.JPushDevice.Notifications)
                foreach (var (n, i) in CN.Jpush.Android.Api.JPushDevice.Notifications.Select((n, i) => (n, i)))
                    sb.AppendLine("notification [" + i + "] " + Quote(n.NotificationTitle ?? "") + ": " + Quote(n.NotificationContent ?? ""));
            foreach (var i in intents)
                sb.AppendLine("intent " + i);
            return sb.ToString();
        }

        static string Quote(string s) => "\"" + s.Replace("\r", "").Replace("\n", "\\n") + "\"";

        static string IdName(int id)
        {
            if (id <= 0)
                return null;
            var name = Host.ResourceName("Id", id);
            var android = typeof(Android.Resource.Id).GetFields().FirstOrDefault(f => (int)f.GetValue(null) == id);
            return name ?? (android == null ? id.ToString() : "android:" + android.Name.ToLowerInvariant());
        }

        // A view with an id (or a text) gets a line; list rows come from the adapter's GetView.
        static void Tree(StringBuilder sb, View v, int depth)
        {
            if (v.Visibility != ViewStates.Visible)
                return;
            var name = IdName(v.Id);
            if (name != null || v is TextView { Text.Length: > 0 } || v is EditText || v is ImageView { Shown: not null } || v is DatePicker)
            {
                sb.Append(' ', depth * 2).Append(name ?? "-").Append(' ').Append(v.GetType().Name).Append(State(v)).AppendLine();
                depth++;
            }
            if (v is Spinner)
                return;
            if (v is DSGridView grid && grid.DataSource != null)
            {
                var columns = grid.DataSource.Columns;
                sb.Append(' ', depth * 2).AppendLine(string.Join(" | ", columns.Select(c => c.Caption)));
                for (int i = 0; i < grid.DataSource.Rows.Count; i++)
                    sb.Append(' ', depth * 2).Append('[').Append(i).Append("] ").AppendLine(string.Join(" | ", columns.Select(c => grid.DataSource.Rows[i][c.ColumnName])));
                return;
            }
            if (v is AdapterView list)
            {
                var adapter = AdapterOf(list);
                int headers = (list as ListView)?.HeaderViewsCount ?? 0, count = adapter?.Count ?? 0;
                for (int i = 0; list is ListView && i < headers; i++)
                    Tree(sb, list.GetChildAt(i), depth);
                for (int i = 0; i < count; i++)
                    sb.Append(' ', depth * 2).Append('[').Append(i).Append("] ").AppendLine(RowText(adapter.GetView(i, null, list)));
                for (int i = headers + count; list is ListView && i < list.ChildCount; i++)
                    Tree(sb, list.GetChildAt(i), depth);
                return;
            }
            if (v is ViewPager pager && pager.ChildCount == pager.Adapter?.Count)
                Tree(sb, pager.GetChildAt(pager.CurrentItem), depth);
            else if (v is ViewGroup g)
                for (int i = 0; i < g.ChildCount; i++)
                    Tree(sb, g.GetChildAt(i), depth);
        }

        static string State(View v)
        {
            var s = new StringBuilder();
            if (v is CompoundButton cb)
                s.Append(cb.Checked ? " [x]" : " [ ]");
            if (v is TextView t)
            {
                s.Append(' ').Append(Quote(t.Text));
                if (t is EditText && t.Text.Length == 0 && t.Hint != null)
                    s.Append(" hint ").Append(Quote(t.Hint));
            }
            if (v is Spinner sp)
                s.Append(sp.SelectedItemPosition < 0 ? " (nothing of " + sp.Count + ")"
                    : " " + Quote(ItemText(sp.Adapter, sp.SelectedItemPosition, sp)) + " (" + (sp.SelectedItemPosition + 1) + "/" + sp.Count + ")");
            else if (v is AdapterView list)
                s.Append(' ').Append(list.Count).Append(" rows");
            if (v is DSGridView grid)
                s.Append(' ').Append(grid.DataSource?.Rows.Count ?? 0).Append(" rows").Append(grid.SelectedRow < 0 ? "" : ", row " + grid.SelectedRow + " selected");
            if (v is ImageView img && img.Shown != null)
                s.Append(' ').Append(img.Shown);
            if (v is DatePicker date)
                s.Append(' ').Append(date.DateTime.ToString("yyyy-MM-dd"));
            if (v is Android.Webkit.WebView web && web.Url != null)
                s.Append(' ').Append(web.Url);
            if (v is ProgressBar bar && bar.Max > 0)
                s.Append(' ').Append(bar.Progress).Append('/').Append(bar.Max);
            if (v is VideoView video && video.VideoUri != null)
                s.Append(video.IsPlaying ? " playing " : " opening ").Append(Quote(video.VideoUri.ToString()));
            if (v is TabHost tabs)
                s.Append(" tab ").Append(tabs.CurrentTab).Append(' ').Append(Quote(tabs.CurrentTabTag ?? ""));
            if (v is ViewPager pager)
                s.Append(" page ").Append(pager.CurrentItem + 1).Append('/').Append(pager.Adapter?.Count ?? 0);
            if (!v.Enabled)
                s.Append(" disabled");
            if (v.IsFocused)
                s.Append(" focused");
            return s.ToString();
        }

        internal static IAdapter AdapterOf(View v) => v.GetType().GetProperty("Adapter")?.GetValue(v) as IAdapter;

        // The text a spinner or list shows for an item: its row view's texts, else the item itself.
        public static string ItemText(IAdapter adapter, int position, ViewGroup parent)
        {
            var text = RowText(adapter.GetView(position, null, parent));
            return text.Length > 0 ? text : adapter.GetItem(position)?.ToString() ?? "";
        }

        // The visible texts of a row view (check boxes marked), joined.
        public static string RowText(View row)
        {
            var parts = new List<string>();
            void Walk(View v)
            {
                if (v == null || v.Visibility != ViewStates.Visible)
                    return;
                if (v is TextView t && (t.Text.Length > 0 || t is CompoundButton))
                    parts.Add((t is CompoundButton c ? (c.Checked ? "[x] " : "[ ] ") : "") + t.Text.Replace("\n", "\\n"));
                if (v is ViewGroup g)
                    for (int i = 0; i < g.ChildCount; i++)
                        Walk(g.GetChildAt(i));
            }
            Walk(row);
            return string.Join(" | ", parts);
        }
    }
}
