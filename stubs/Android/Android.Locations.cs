// Stands in for Android.Locations: the location service's provider switches, set by the device.
namespace Android.Locations
{
    public class LocationManager : Java.Lang.Object
    {
        public const string GpsProvider = "gps";
        public const string NetworkProvider = "network";

        // The device's location switch (system settings); on by default.
        public static bool GpsEnabled = true;

        public bool IsProviderEnabled(string provider) => provider == GpsProvider ? GpsEnabled : true;
    }
}
