// Stands in for Android.Provider: MediaStore's actions, extras and content URIs, DocumentsContract's document URIs, Settings actions, ContactsContract.
using Android.Content;

namespace Android.Provider
{
    public static class MediaStore
    {
        public const string ActionImageCapture = "android.media.action.IMAGE_CAPTURE";
        public const string ExtraOutput = "output";
        public const string ExtraVideoQuality = "android.intent.extra.videoQuality";

        public static class Images
        {
            public static class Media
            {
                public static Net.Uri ExternalContentUri { get; } = Net.Uri.Parse("content://media/external/images/media");
            }
        }

        public static class Video
        {
            public static class Media
            {
                public static Net.Uri ExternalContentUri { get; } = Net.Uri.Parse("content://media/external/video/media");
            }
        }

        public static class Audio
        {
            public static class Media
            {
                public static Net.Uri ExternalContentUri { get; } = Net.Uri.Parse("content://media/external/audio/media");
            }
        }
    }

    public static class DocumentsContract
    {
        public static bool IsDocumentUri(Context context, Net.Uri uri)
        {
            var segments = uri?.PathSegments;
            return uri?.Scheme == "content" && (segments.Count == 2 && segments[0] == "document" || segments.Count == 4 && segments[0] == "tree" && segments[2] == "document");
        }

        public static string GetDocumentId(Net.Uri documentUri)
        {
            var segments = documentUri.PathSegments;
            return segments[segments.Count - 2] == "document" ? segments[segments.Count - 1] : throw new System.ArgumentException("Invalid URI: " + documentUri);
        }
    }

    public static class Settings
    {
        public const string ActionLocationSourceSettings = "android.settings.LOCATION_SOURCE_SETTINGS";
    }

    public static class ContactsContract
    {
        public static class CommonDataKinds
        {
        }
    }
}
