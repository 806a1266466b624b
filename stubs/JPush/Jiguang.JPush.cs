// Stands in for the JPush server SDK (Jiguang.JPush): SendPush hands the payload to the push cloud and answers as the v3 push API does.
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Jiguang.JPush.Model;

namespace Jiguang.JPush
{
    public class JPushClient
    {
        public JPushClient(string appKey, string masterSecret)
        {
            AppKey = appKey;
            MasterSecret = masterSecret;
        }

        public string AppKey { get; }
        public string MasterSecret { get; }

        public HttpResponse SendPush(PushPayload payload)
        {
            var platforms = payload.Platform as IEnumerable<string>;
            bool android = payload.Platform as string == "all" || platforms != null && platforms.Contains("android");
            var aliases = (payload.Audience as Audience)?.Alias;
            if (payload.Notification == null && payload.Message == null || payload.Audience as string != "all" && aliases == null)
                return Error(HttpStatusCode.BadRequest, 1003, "Parameter value is invalid");
            var item = payload.Message != null
                ? new PushItem { Type = "message", Title = payload.Message.Title, Content = payload.Message.Content, Extras = payload.Message.Extras }
                : new PushItem { Type = "notification", Title = payload.Notification.Android?.Title, Content = payload.Notification.Android?.Alert ?? payload.Notification.Alert, Extras = payload.Notification.Android?.Extras };
            if (!android || PushCloud.Deliver(aliases, item) == 0)
                return Error(HttpStatusCode.BadRequest, 1011, "cannot find user by this audience or has been inactive for more than 255 days");
            return new HttpResponse(HttpStatusCode.OK, "{\"sendno\":\"0\",\"msg_id\":\"" + item.MsgId + "\"}");
        }

        static HttpResponse Error(HttpStatusCode status, int code, string message) =>
            new HttpResponse(status, "{\"error\":{\"code\":" + code + ",\"message\":\"" + message + "\"}}");
    }
}

namespace Jiguang.JPush.Model
{
    public class HttpResponse
    {
        public HttpResponse(HttpStatusCode statusCode, string content)
        {
            StatusCode = statusCode;
            Content = content;
        }

        public HttpStatusCode StatusCode { get; }
        public string Content { get; }
    }

    public class PushPayload
    {
        public object Platform { get; set; } = "all";
        public object Audience { get; set; } = "all";
        public Notification Notification { get; set; }
        public Message Message { get; set; }
    }

    public class Audience
    {
        public List<string> Alias { get; set; }
    }

    public class Message
    {
        public string Title { get; set; }
        public string Content { get; set; }
        public Dictionary<string, string> Extras { get; set; }
    }

    public class Notification
    {
        public string Alert { get; set; }
        public Android Android { get; set; }
    }

    public class Android
    {
        public string Alert { get; set; }
        public string Title { get; set; }
        public Dictionary<string, string> Extras { get; set; }
    }
}
