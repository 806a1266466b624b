// Stands in for Android.Content.Res: Resources reads strings and dimensions from the app's values/*.xml under the host's resources folder.
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.App;
using Android.Util;

namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        public DisplayMetrics DisplayMetrics
        {
            get
            {
                var metrics = new DisplayMetrics();
                Android.Views.WindowManager.Instance.DefaultDisplay.GetMetrics(metrics);
                return metrics;
            }
        }

        string Value(string element, string kind, int id)
        {
            var name = Host.ResourceName(kind, id);
            return Directory.GetFiles(Path.Combine(Host.ResourcesRoot, "values"), "*.xml")
                .SelectMany(f => XDocument.Load(f).Root.Elements(element))
                .First(e => (string)e.Attribute("name") == name).Value;
        }

        public string GetString(int id) => Value("string", "String", id);

        // "10dp" or "10dip" scale by the screen density, "10px" is taken as is.
        public int GetDimensionPixelSize(int id)
        {
            var text = Value("dimen", "Dimension", id).Trim();
            var number = float.Parse(new string(text.TakeWhile(c => char.IsDigit(c) || c == '.').ToArray()), CultureInfo.InvariantCulture);
            return (int)(text.EndsWith("px") ? number : number * DisplayMetrics.Density + 0.5f);
        }
    }
}
