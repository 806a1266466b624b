using Android.Content;

namespace APP_WebServers
{
    /// <summary>
    /// 网络安全检测：VPN、WIFI代理
    /// </summary>
    public static class SafetyInspection
    {
        /// <summary>
        /// 是否开着VPN（存在已启用的 tun0 或 ppp0 网络接口）
        /// </summary>
        public static bool isVpnUsed(Context context)
        {
            Java.Util.IEnumeration niList = Java.Net.NetworkInterface.NetworkInterfaces;
            while (niList != null && niList.HasMoreElements)
            {
                Java.Net.NetworkInterface intf = (Java.Net.NetworkInterface)niList.NextElement();
                if (intf.IsUp && (intf.Name == "tun0" || intf.Name == "ppp0"))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 是否设置了WIFI代理
        /// </summary>
        public static bool isWifiProxy(Context context)
        {
            string proxyAddress = Java.Lang.JavaSystem.GetProperty("http.proxyHost");
            string portStr = Java.Lang.JavaSystem.GetProperty("http.proxyPort");
            int proxyPort = int.Parse(string.IsNullOrEmpty(portStr) ? "-1" : portStr);
            return !string.IsNullOrEmpty(proxyAddress) && proxyPort != -1;
        }
    }
}
