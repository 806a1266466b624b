// Stands in for the Baidu location SDK (Com.Baidu.Location): the fix comes from LocationDevice, which the device or a test sets.
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;

namespace Com.Baidu.Location
{
    public static class LocationDevice
    {
        public static bool HasFix;
        public static int FailType = BDLocation.TypeCriteriaException;
        public static double Latitude;
        public static double Longitude;
        public static double Altitude;
        public static float Radius = 30f;
        public static string Address = "";
        public static List<Poi> Pois = new List<Poi>();
    }

    public interface IBDLocationListener
    {
        void OnReceiveLocation(BDLocation location);
        void OnConnectHotSpotMessage(string connectWifiMac, int hotSpotState);
    }

    public class Poi
    {
        public Poi(string id, string name, double rank)
        {
            Id = id;
            Name = name;
            Rank = rank;
        }

        public string Id { get; }
        public string Name { get; }
        public double Rank { get; }
    }

    public class BDLocation
    {
        public const int TypeGpsLocation = 61;
        public const int TypeCriteriaException = 62;
        public const int TypeNetWorkException = 63;
        public const int TypeNetWorkLocation = 161;
        public const int TypeServerError = 167;

        public string Time { get; set; }
        public int LocType { get; set; }
        public double Latitude { get; set; } = 4.9E-324;
        public double Longitude { get; set; } = 4.9E-324;
        public float Radius { get; set; }
        public float Speed { get; set; }
        public int SatelliteNumber { get; set; }
        public double Altitude { get; set; } = 4.9E-324;
        public float Direction { get; set; } = -1f;
        public string AddrStr { get; set; }
        public int Operators { get; set; }
        public string LocationDescribe { get; set; }
        public IList<Poi> PoiList { get; set; }
    }

    public class LocationClientOption
    {
        public enum LocationMode
        {
            HightAccuracy,
            BatterySaving,
            DeviceSensors,
        }

        public LocationMode Mode { get; private set; } = LocationMode.HightAccuracy;
        public string CoorType { get; set; } = "gcj02";
        public int ScanSpan { get; set; }
        public bool OpenGps { get; set; }
        public bool LocationNotify { get; set; }
        public bool EnableSimulateGps { get; set; }
        public bool IsNeedAddress { get; private set; }
        public bool IsNeedLocationDescribe { get; private set; }
        public bool IsNeedLocationPoiList { get; private set; }
        public bool IgnoreKillProcess { get; private set; } = true;
        public bool IgnoreCacheException { get; private set; }

        public void SetLocationMode(LocationMode mode) => Mode = mode;
        public void SetIsNeedAddress(bool need) => IsNeedAddress = need;
        public void SetIsNeedLocationDescribe(bool need) => IsNeedLocationDescribe = need;
        public void SetIsNeedLocationPoiList(bool need) => IsNeedLocationPoiList = need;
        public void SetIgnoreKillProcess(bool ignore) => IgnoreKillProcess = ignore;
        public void SetIgnoreCacheException(bool ignore) => IgnoreCacheException = ignore;
    }

    public class LocationClient
    {
        readonly List<IBDLocationListener> listeners = new List<IBDLocationListener>();

        public LocationClient(Context context)
        {
        }

        public LocationClientOption LocOption { get; set; } = new LocationClientOption();
        public bool IsStarted { get; private set; }

        public void RegisterLocationListener(IBDLocationListener listener) => listeners.Add(listener);

        public void Start()
        {
            IsStarted = true;
            RequestLocation();
        }

        public void Stop() => IsStarted = false;

        // Like the SDK, answers on the main thread after the call returns; nothing arrives once stopped.
        public int RequestLocation()
        {
            if (!IsStarted)
                return 1;
            Host.PostDelayed(() => {
                if (!IsStarted)
                    return;
                var location = Locate();
                foreach (var listener in listeners.ToArray())
                    listener.OnReceiveLocation(location);
            }, 0);
            return 0;
        }

        BDLocation Locate()
        {
            var location = new BDLocation { Time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") };
            bool gps = LocOption.OpenGps && LocOption.Mode != LocationClientOption.LocationMode.BatterySaving && Android.Locations.LocationManager.GpsEnabled;
            if (!LocationDevice.HasFix)
            {
                location.LocType = LocationDevice.FailType;
                return location;
            }
            location.LocType = gps ? BDLocation.TypeGpsLocation : BDLocation.TypeNetWorkLocation;
            location.Latitude = LocationDevice.Latitude;
            location.Longitude = LocationDevice.Longitude;
            location.Radius = LocationDevice.Radius;
            if (gps)
                location.Altitude = LocationDevice.Altitude;
            if (LocOption.IsNeedAddress)
                location.AddrStr = LocationDevice.Address;
            if (LocOption.IsNeedLocationDescribe && LocationDevice.Address != "")
                location.LocationDescribe = "在" + LocationDevice.Address + "附近";
            if (LocOption.IsNeedLocationPoiList)
                location.PoiList = new List<Poi>(LocationDevice.Pois);
            return location;
        }
    }
}
