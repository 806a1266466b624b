// Stands in for Android.Support.V4.App: fragments and the notification switch the device holds.
using Android.App;
using Android.Content;

namespace Android.Support.V4.App
{
    public class Fragment : Java.Lang.Object
    {
    }

    public class NotificationManagerCompat : Java.Lang.Object
    {
        public static NotificationManagerCompat From(Context context) => new NotificationManagerCompat();

        public bool AreNotificationsEnabled() => Host.NotificationsEnabled;
    }
}
