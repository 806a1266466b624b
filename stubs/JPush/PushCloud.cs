// Stands in for the JPush cloud: a shared folder (setting XST_PUSH_DIR) where each device keeps its alias and an inbox, so pushes reach devices in other processes too.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace Jiguang.JPush
{
    // One pushed item as it lies in a device's inbox: "notification" or "message".
    public class PushItem
    {
        public string MsgId { get; set; }
        public string Type { get; set; }
        public string Title { get; set; }
        public string Content { get; set; }
        public Dictionary<string, string> Extras { get; set; }
    }

    public static class PushCloud
    {
        static readonly object gate = new object();
        static long lastId;

        public static readonly JsonSerializerOptions Json = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        public static string Folder => Environment.GetEnvironmentVariable("XST_PUSH_DIR") ?? Path.Combine(Path.GetTempPath(), "xst-push");

        public static string DeviceFolder(string registrationId) => Path.Combine(Folder, registrationId);

        public static string GetAlias(string registrationId)
        {
            string file = Path.Combine(DeviceFolder(registrationId), "alias");
            return File.Exists(file) ? File.ReadAllText(file) : null;
        }

        public static void SetAlias(string registrationId, string alias)
        {
            string file = Path.Combine(DeviceFolder(registrationId), "alias");
            Directory.CreateDirectory(DeviceFolder(registrationId));
            if (alias == null)
                File.Delete(file);
            else
                File.WriteAllText(file, alias);
        }

        // Drops the item into the inbox of every registered device the audience names (null = all); returns the devices reached.
        public static int Deliver(ICollection<string> aliases, PushItem item)
        {
            Directory.CreateDirectory(Folder);
            lock (gate)
                item.MsgId = (lastId = Math.Max(DateTime.UtcNow.Ticks, lastId + 1)).ToString();
            int count = 0;
            foreach (string device in Directory.GetDirectories(Folder))
            {
                string rid = Path.GetFileName(device);
                if (aliases != null && !aliases.Contains(GetAlias(rid) ?? ""))
                    continue;
                string inbox = Path.Combine(device, "inbox");
                Directory.CreateDirectory(inbox);
                string temp = Path.Combine(inbox, item.MsgId + ".tmp");
                File.WriteAllText(temp, JsonSerializer.Serialize(item, Json));
                File.Move(temp, Path.Combine(inbox, item.MsgId.PadLeft(20, '0') + ".json"));
                count++;
            }
            return count;
        }

        // Takes the items waiting in a device's inbox, oldest first.
        public static List<PushItem> Collect(string registrationId)
        {
            var items = new List<PushItem>();
            string inbox = Path.Combine(DeviceFolder(registrationId), "inbox");
            if (!Directory.Exists(inbox))
                return items;
            foreach (string file in Directory.GetFiles(inbox, "*.json").OrderBy(f => f, StringComparer.Ordinal))
            {
                items.Add(JsonSerializer.Deserialize<PushItem>(File.ReadAllText(file), Json));
                File.Delete(file);
            }
            return items;
        }
    }
}
