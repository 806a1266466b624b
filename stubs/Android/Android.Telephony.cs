// Stands in for Android.Telephony: the SIM's number (a device setting) and text messages sent into an outbox the device shows.
using System.Collections.Generic;

namespace Android.Telephony
{
    public class TelephonyManager : Java.Lang.Object
    {
        public static string DeviceLine1Number = "";

        public string Line1Number => DeviceLine1Number;
    }

    public class SmsManager : Java.Lang.Object
    {
        public static readonly List<(string To, string Text)> Outbox = new List<(string To, string Text)>();

        public static SmsManager Default { get; } = new SmsManager();

        public void SendTextMessage(string destinationAddress, string scAddress, string text, Java.Lang.Object sentIntent, Java.Lang.Object deliveryIntent)
        {
            lock (Outbox)
                Outbox.Add((destinationAddress, text));
        }
    }
}
