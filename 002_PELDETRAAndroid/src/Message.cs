/*
 * Shows a pushed notification on its own screen by copying the title and alert text that the JPush
 * library placed in the launching intent's extras into two text views under a fixed header.
 */
using Android.App;
using Android.OS;
using Android.Widget;

namespace APP_WebServers
{
    [Activity(Label = "通知", Theme = "@style/AppTheme.NoActionBar")]
    public class Message : Activity
    {
        TextView tvLabel;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.Message);
            tvLabel = FindViewById<TextView>(Resource.Id.tvLabel);
            tvLabel.Text = "通知";

            TextView tsTitle = FindViewById<TextView>(Resource.Id.tvError_title);
            TextView tsMsg = FindViewById<TextView>(Resource.Id.tv_RetrunData);

            // If reading the extras or setting the text throws, the screen closes instead of
            // showing partial content.
            try
            {
                tsTitle.Text = base.Intent.GetStringExtra("cn.jpush.android.NOTIFICATION_CONTENT_TITLE");
                tsMsg.Text = base.Intent.GetStringExtra("cn.jpush.android.ALERT");
            }
            catch
            {
                Finish();
            }
        }
        protected override void OnDestroy()
        {
            base.OnDestroy();
        }
    }
}
