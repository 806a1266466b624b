// Stands in for Android.Runtime: Register, GeneratedEnum, ResourceIdManager, JavaCast, and JNIEnv: the JNI stand-in's table of handles to strings, arrays and objects.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Java.Interop;

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
    public sealed class RegisterAttribute : Attribute
    {
        public RegisterAttribute(string name)
        {
            Name = name;
        }

        public RegisterAttribute(string name, string signature, string connector) : this(name)
        {
            Signature = signature;
            Connector = connector;
        }

        public string Name { get; }
        public string Signature { get; }
        public string Connector { get; }
        public bool DoNotGenerateAcw { get; set; }
    }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute
    {
    }

    public static class ResourceIdManager
    {
        static bool updated;

        public static void UpdateIdValues()
        {
            if (updated || Android.App.Host.ResourceClass == null)
                return;
            updated = true;
            Android.App.Host.ResourceClass.GetMethod("UpdateIdValues")?.Invoke(null, null);
        }
    }

    public enum JniHandleOwnership
    {
        DoNotTransfer = 0,
        TransferLocalRef = 1,
        TransferGlobalRef = 2,
    }

    public interface IJavaObject : IDisposable
    {
        IntPtr Handle { get; }
    }

    public static class Extensions
    {
        public static TResult JavaCast<TResult>(this IJavaObject instance) where TResult : class, IJavaObject => (TResult)instance;
    }

    public class XAPeerMembers : JniPeerMembers
    {
        public XAPeerMembers(string jniPeerTypeName, Type managedPeerType) : base(jniPeerTypeName, managedPeerType)
        {
        }
    }

    public static class JNIEnv
    {
        static readonly Dictionary<IntPtr, object> refs = new Dictionary<IntPtr, object>();
        static readonly ConditionalWeakTable<object, Java.Lang.Object> peers = new ConditionalWeakTable<object, Java.Lang.Object>();
        static long last;

        internal static IntPtr NewRef(object value)
        {
            if (value == null)
                return IntPtr.Zero;
            lock (refs) {
                var handle = (IntPtr)(++last);
                refs[handle] = value;
                return handle;
            }
        }

        internal static object Resolve(IntPtr handle)
        {
            lock (refs)
                return refs.GetValueOrDefault(handle);
        }

        internal static void SetPeer(IntPtr handle, Java.Lang.Object peer)
        {
            var value = Resolve(handle);
            if (value != null && value != peer)
                peers.AddOrUpdate(value, peer);
        }

        internal static T GetObject<T>(IntPtr handle, JniHandleOwnership transfer) where T : class
        {
            var value = Resolve(handle);
            if (transfer == JniHandleOwnership.TransferLocalRef)
                DeleteLocalRef(handle);
            if (value != null && peers.TryGetValue(value, out var peer))
                return peer as T;
            return value as T;
        }

        public static IntPtr NewString(string text) => NewRef(text);

        public static IntPtr NewArray<T>(T[] array) => NewRef(array?.Clone());

        public static void CopyArray<T>(IntPtr source, T[] destination) => Array.Copy((T[])Resolve(source), destination, destination.Length);

        public static void DeleteLocalRef(IntPtr handle)
        {
            lock (refs)
                refs.Remove(handle);
        }
    }
}
