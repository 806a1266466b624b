/*
 * Application object that writes a debug log line on process start and then initializes the JPush
 * library with debug mode off, before any activity is created.
 */
using Android.App;
using Android.Content;
using CN.Jpush.Android.Api;
using System;

namespace APP_WebServers
{
    [Application]
    public class MyApplication : Application
    {
        const string TAG = "JIGUANG-Example";
        protected MyApplication(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        { }

        public override void OnCreate()
        {
            Logger.d(TAG, "[ExampleApplication] onCreate");
            base.OnCreate();

            //调试模式
            JPushInterface.SetDebugMode(false);

            //集成初始化代码
            JPushInterface.Init(this);
        }
    }
}
