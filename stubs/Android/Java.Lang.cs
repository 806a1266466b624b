// Stands in for Java.Lang: Object (the managed peer of a "Java" object, its handle kept in the JNI stand-in), String, JavaSystem (its properties).
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace Java.Lang
{
    public class Object : IJavaObject, IDisposable
    {
        IntPtr handle;
        bool own;

        public Object()
        {
            own = true;
        }

        public Object(IntPtr handle, JniHandleOwnership transfer)
        {
            own = JniPeerMembers == null;
            SetHandle(handle, transfer);
        }

        public IntPtr Handle
        {
            get
            {
                if (handle == IntPtr.Zero && own)
                    handle = JNIEnv.NewRef(this);
                return handle;
            }
        }

        public virtual JniPeerMembers JniPeerMembers => null;

        protected virtual IntPtr ThresholdClass => IntPtr.Zero;

        protected virtual Type ThresholdType => GetType();

        protected void SetHandle(IntPtr value, JniHandleOwnership transfer)
        {
            handle = value;
            JNIEnv.SetPeer(value, this);
        }

        public static T GetObject<T>(IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject
        {
            return JNIEnv.GetObject<T>(handle, transfer);
        }

        public void Dispose()
        {
            Dispose(true);
            JNIEnv.DeleteLocalRef(handle);
            handle = IntPtr.Zero;
            own = false;
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        public static implicit operator Object(string value) => value == null ? null : new String(value);
    }

    public sealed class String : Object
    {
        readonly string value;

        public String(string original)
        {
            value = original;
        }

        public override string ToString() => value;
    }

    public static class JavaSystem
    {
        static readonly Dictionary<string, string> properties = new Dictionary<string, string>();

        public static string GetProperty(string name)
        {
            lock (properties)
                return properties.GetValueOrDefault(name);
        }

        public static string SetProperty(string name, string value)
        {
            lock (properties) {
                var old = properties.GetValueOrDefault(name);
                properties[name] = value;
                return old;
            }
        }
    }
}
