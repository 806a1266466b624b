// Stands in for Android.Media: MediaPlayer's error listener and error codes, as a video view reports them.
namespace Android.Media
{
    public enum MediaError
    {
        Unknown = 1,
        ServerDied = 100,
        TimedOut = -110,
        Io = -1004,
        Malformed = -1007,
        Unsupported = -1010,
    }

    public class MediaPlayer : Java.Lang.Object
    {
        public interface IOnErrorListener : Android.Runtime.IJavaObject
        {
            bool OnError(MediaPlayer mp, MediaError what, int extra);
        }
    }
}
