// Stands in for Org.Json: only imported by the app (MainActivity), nothing of it is called.
namespace Org.Json
{
    public class JSONObject : Java.Lang.Object
    {
    }
}
