// Stands in for Android.Support.V7.App: AppCompatActivity is a plain Activity here.
using System;
using Android.Runtime;

namespace Android.Support.V7.App
{
    public class AppCompatActivity : Android.App.Activity
    {
        public AppCompatActivity()
        {
        }

        public AppCompatActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }
}
