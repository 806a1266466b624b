/*
 * Declares a service that subclasses the push SDK's common service under a fixed Java name.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;

namespace APP_WebServers
{
    [Service(Name="taldefen.XST.MyJCommonService")]
    public class PushService : CN.Jpush.Android.Service.JCommonService
    {
    }
}
