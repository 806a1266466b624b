// Stands in for Java.Lang: Object (the managed peer of a "Java" object, its handle kept in the JNI stand-in), Thread, IRunnable.
using System;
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
    }

    public interface IRunnable : IJavaObject
    {
        void Run();
    }

    public class Runnable : Object, IRunnable
    {
        readonly Action action;

        public Runnable(Action handler)
        {
            action = handler;
        }

        public void Run() => action();
    }

    public class Thread : Object, IRunnable
    {
        readonly System.Threading.Thread thread;
        readonly Action action;

        public Thread(Action runHandler)
        {
            action = runHandler;
            thread = new System.Threading.Thread(Run) { IsBackground = true };
        }

        public Thread(IRunnable runnable) : this(runnable.Run)
        {
        }

        public void Start() => thread.Start();

        public virtual void Run() => action();

        public static void Sleep(long millis) => System.Threading.Thread.Sleep((int)millis);
    }
}
