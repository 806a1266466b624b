// Stands in for Android.Icu.Text: only imported by the app (Login_Error_Info), nothing of it is called.
namespace Android.Icu.Text
{
    public class SimpleDateFormat : Java.Lang.Object
    {
    }
}
