// Stands in for Android.Content.Res: Resources reads strings from the app's values/*.xml under the host's resources folder.
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.App;

namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        public string GetString(int id)
        {
            var name = Host.ResourceName("String", id);
            return Directory.GetFiles(Path.Combine(Host.ResourcesRoot, "values"), "*.xml")
                .SelectMany(f => XDocument.Load(f).Root.Elements("string"))
                .FirstOrDefault(e => (string)e.Attribute("name") == name)?.Value;
        }
    }
}
