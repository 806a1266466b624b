/*
 * Exposes the static methods of the Java class cn/jiguang/api/JCoreManager to managed code, plus a
 * no-argument constructor. Each wrapper packs its arguments into a stack-allocated
 * JniArgumentValue block and invokes the Java method through the shared _members table, using a
 * "name.signature" key. Strings and arrays become JNI local references that a finally block
 * releases, so they are freed even when the Java call throws. Object results are wrapped with
 * GetObject, which takes ownership of the returned local reference.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace CN.Jiguang.Api {

	/// <summary>
	/// DoNotGenerateAcw = true binds this type to the existing Java class by its JNI name instead
	/// of generating a new Java wrapper class for it.
	/// </summary>
	[Register ("cn/jiguang/api/JCoreManager", DoNotGenerateAcw = true)]
	public class JCoreManager : Java.Lang.Object {

		/// <summary>
		/// Every member below looks up its Java method through this one table, so its class name
		/// must match the Register attribute above.
		/// </summary>
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("cn/jiguang/api/JCoreManager", typeof (JCoreManager));

		/// <summary>
		/// Raw JNI handle of the Java class, taken from the same _members table.
		/// </summary>
		internal static IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		public override JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Reports this binding's Java class to the base Java.Lang.Object, using the same _members
		/// data as class_ref.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// The managed counterpart of ThresholdClass, likewise read from _members.
		/// </summary>
		protected override Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java reference; transfer decides whether this wrapper takes ownership
		/// of that handle.
		/// </summary>
		protected JCoreManager (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		[Register (".ctor", "()V", "")]
		public unsafe JCoreManager () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A handle is already present when the object is being wrapped for an existing Java
			// instance, so creating a second Java object here would leak it.
			if (Handle != IntPtr.Zero)
				return;

			// Creates the Java object with the no-argument constructor "()V"; passing GetType()
			// lets a managed subclass be instantiated through its own Java type.
			JniObjectReference reference = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
			// The handle must be set before FinishCreateInstance runs, and TransferLocalRef makes
			// this wrapper responsible for the local reference.
			SetHandle (reference.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		public static unsafe bool DebugMode {
			[Register ("getDebugMode", "()Z", "GetGetDebugModeHandler")]
			get {
				// A null argument pointer is valid here because getDebugMode takes no parameters.
				return _members.StaticMethods.InvokeBooleanMethod ("getDebugMode.()Z", null);
			}
			[Register ("setDebugMode", "(Z)V", "GetSetDebugMode_ZHandler")]
			set {
				// One slot matches the single boolean in the (Z)V signature; the stack memory only
				// needs to live for the synchronous call.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.StaticMethods.InvokeVoidMethod ("setDebugMode.(Z)V", __args);
			}
		}

		/// <summary>
		/// Read-only: only a getter is bound.
		/// </summary>
		public static unsafe bool IsInternal {
			[Register ("isInternal", "()Z", "GetIsInternalHandler")]
			get {
				return _members.StaticMethods.InvokeBooleanMethod ("isInternal.()Z", null);
			}
		}

		/// <summary>
		/// Read-only like IsInternal, bound to the Java getter isTestEnv.
		/// </summary>
		public static unsafe bool IsTestEnv {
			[Register ("isTestEnv", "()Z", "GetIsTestEnvHandler")]
			get {
				return _members.StaticMethods.InvokeBooleanMethod ("isTestEnv.()Z", null);
			}
		}

		static IntPtr HandleOf (Java.Lang.Object value)
		{
			// A null managed object becomes IntPtr.Zero, which the Java side receives as null.
			return value == null ? IntPtr.Zero : value.Handle;
		}

		[Register ("addDispatchAction", "(Ljava/lang/String;Ljava/lang/String;)V", "")]
		public static unsafe void AddDispatchAction (string p0, string p1)
		{
			// Both strings become local references that the finally block deletes after the call.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			IntPtr native_p1 = JNIEnv.NewString (p1);
			// The slot order in __args must follow the parameter order of the signature key.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_p0);
				__args [1] = new JniArgumentValue (native_p1);
				_members.StaticMethods.InvokeVoidMethod ("addDispatchAction.(Ljava/lang/String;Ljava/lang/String;)V", __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
				JNIEnv.DeleteLocalRef (native_p1);
			}
		}

		/// <summary>
		/// One boolean slot, passed straight through without conversion.
		/// </summary>
		[Register ("changeLiveStatus", "(Z)V", "")]
		public static unsafe void ChangeLiveStatus (bool p0)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (p0);
			_members.StaticMethods.InvokeVoidMethod ("changeLiveStatus.(Z)V", __args);
		}

		[Register ("getAppContext", "(Landroid/content/Context;)Landroid/content/Context;", "")]
		public static unsafe global::Android.Content.Context GetAppContext (global::Android.Content.Context p0)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (HandleOf (p0));
			// The key encodes both the Context parameter and the Context return type, and it must
			// match the Java declaration exactly.
			JniObjectReference __rm = _members.StaticMethods.InvokeObjectMethod ("getAppContext.(Landroid/content/Context;)Landroid/content/Context;", __args);
			// TransferLocalRef hands the returned local reference to the new wrapper, so it is not
			// deleted here.
			return Java.Lang.Object.GetObject<global::Android.Content.Context> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		[Register ("getConnectionState", "(Landroid/content/Context;)Z", "")]
		public static unsafe bool GetConnectionState (global::Android.Content.Context p0)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (HandleOf (p0));
			// The boolean result comes back directly, so there is nothing to release.
			return _members.StaticMethods.InvokeBooleanMethod ("getConnectionState.(Landroid/content/Context;)Z", __args);
		}

		[Register ("init", "(Landroid/content/Context;)V", "")]
		public static unsafe void Init (global::Android.Content.Context p0)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (HandleOf (p0));
			_members.StaticMethods.InvokeVoidMethod ("init.(Landroid/content/Context;)V", __args);
		}

		[Register ("initCrashHandler", "(Landroid/content/Context;)V", "")]
		public static unsafe void InitCrashHandler (global::Android.Content.Context p0)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (HandleOf (p0));
			_members.StaticMethods.InvokeVoidMethod ("initCrashHandler.(Landroid/content/Context;)V", __args);
		}

		/// <summary>
		/// Seven slots, filled in signature order: Context, String, int, boolean, String, Bundle,
		/// Object[].
		/// </summary>
		[Register ("onEvent", "(Landroid/content/Context;Ljava/lang/String;IZLjava/lang/String;Landroid/os/Bundle;[Ljava/lang/Object;)Ljava/lang/Object;", "")]
		public static unsafe Java.Lang.Object OnEvent (global::Android.Content.Context p0, string p1, int p2, bool p3, string p4, global::Android.OS.Bundle p5, params Java.Lang.Object[] p6)
		{
			IntPtr native_p1 = JNIEnv.NewString (p1);
			IntPtr native_p4 = JNIEnv.NewString (p4);
			// The params array becomes a Java Object[] local reference that is passed as the last
			// argument.
			IntPtr native_p6 = JNIEnv.NewArray<Java.Lang.Object> (p6);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [7];
				__args [0] = new JniArgumentValue (HandleOf (p0));
				__args [1] = new JniArgumentValue (native_p1);
				__args [2] = new JniArgumentValue (p2);
				__args [3] = new JniArgumentValue (p3);
				__args [4] = new JniArgumentValue (native_p4);
				__args [5] = new JniArgumentValue (HandleOf (p5));
				__args [6] = new JniArgumentValue (native_p6);
				JniObjectReference __rm = _members.StaticMethods.InvokeObjectMethod ("onEvent.(Landroid/content/Context;Ljava/lang/String;IZLjava/lang/String;Landroid/os/Bundle;[Ljava/lang/Object;)Ljava/lang/Object;", __args);
				// The Java result is wrapped as a plain Java.Lang.Object; callers must cast it
				// themselves.
				return Java.Lang.Object.GetObject<Java.Lang.Object> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_p1);
				JNIEnv.DeleteLocalRef (native_p4);
				// Only a non-null managed array is copied back, so elements the Java method
				// replaced become visible in the caller's array before its reference is deleted.
				if (p6 != null) {
					JNIEnv.CopyArray<Java.Lang.Object> (native_p6, p6);
					JNIEnv.DeleteLocalRef (native_p6);
				}
			}
		}

		/// <summary>
		/// Overload without the boolean; the JNI key, not the C# name, selects which Java onEvent
		/// runs.
		/// </summary>
		[Register ("onEvent", "(Landroid/content/Context;Ljava/lang/String;ILjava/lang/String;Landroid/os/Bundle;[Ljava/lang/Object;)Ljava/lang/Object;", "")]
		public static unsafe Java.Lang.Object OnEvent (global::Android.Content.Context p0, string p1, int p2, string p3, global::Android.OS.Bundle p4, params Java.Lang.Object[] p5)
		{
			IntPtr native_p1 = JNIEnv.NewString (p1);
			IntPtr native_p3 = JNIEnv.NewString (p3);
			IntPtr native_p5 = JNIEnv.NewArray<Java.Lang.Object> (p5);
			try {
				// Six slots: Context, String, int, String, Bundle, Object[].
				JniArgumentValue* __args = stackalloc JniArgumentValue [6];
				__args [0] = new JniArgumentValue (HandleOf (p0));
				__args [1] = new JniArgumentValue (native_p1);
				__args [2] = new JniArgumentValue (p2);
				__args [3] = new JniArgumentValue (native_p3);
				__args [4] = new JniArgumentValue (HandleOf (p4));
				__args [5] = new JniArgumentValue (native_p5);
				JniObjectReference __rm = _members.StaticMethods.InvokeObjectMethod ("onEvent.(Landroid/content/Context;Ljava/lang/String;ILjava/lang/String;Landroid/os/Bundle;[Ljava/lang/Object;)Ljava/lang/Object;", __args);
				return Java.Lang.Object.GetObject<Java.Lang.Object> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_p1);
				JNIEnv.DeleteLocalRef (native_p3);
				// Same copy-back and release as the seven-argument overload.
				if (p5 != null) {
					JNIEnv.CopyArray<Java.Lang.Object> (native_p5, p5);
					JNIEnv.DeleteLocalRef (native_p5);
				}
			}
		}

		[Register ("register", "(Landroid/content/Context;Ljava/lang/String;)V", "")]
		public static unsafe void Register (global::Android.Content.Context p0, string p1)
		{
			// Only the string needs a local reference; the Context handle belongs to its own
			// wrapper.
			IntPtr native_p1 = JNIEnv.NewString (p1);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (HandleOf (p0));
				__args [1] = new JniArgumentValue (native_p1);
				_members.StaticMethods.InvokeVoidMethod ("register.(Landroid/content/Context;Ljava/lang/String;)V", __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_p1);
			}
		}

		[Register ("requestPermission", "(Landroid/content/Context;)V", "")]
		public static unsafe void RequestPermission (global::Android.Content.Context p0)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (HandleOf (p0));
			_members.StaticMethods.InvokeVoidMethod ("requestPermission.(Landroid/content/Context;)V", __args);
		}

		[Register ("setAnalysisAction", "(Lcn/jiguang/api/JAnalyticsAction;)V", "")]
		public static unsafe void SetAnalysisAction (IJAnalyticsAction p0)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			// The interface value is cast to Java.Lang.Object to reach its handle, so an
			// implementation that does not derive from Java.Lang.Object throws
			// InvalidCastException here.
			__args [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : ((Java.Lang.Object) p0).Handle);
			_members.StaticMethods.InvokeVoidMethod ("setAnalysisAction.(Lcn/jiguang/api/JAnalyticsAction;)V", __args);
		}

		[Register ("setLBSEnable", "(Landroid/content/Context;Z)V", "")]
		public static unsafe void SetLBSEnable (global::Android.Content.Context p0, bool p1)
		{
			// Context first, then the boolean, as in the (Landroid/content/Context;Z)V signature.
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			__args [0] = new JniArgumentValue (HandleOf (p0));
			__args [1] = new JniArgumentValue (p1);
			_members.StaticMethods.InvokeVoidMethod ("setLBSEnable.(Landroid/content/Context;Z)V", __args);
		}

		[Register ("setSDKConfigs", "(Landroid/content/Context;Landroid/os/Bundle;)V", "")]
		public static unsafe void SetSDKConfigs (global::Android.Content.Context p0, global::Android.OS.Bundle p1)
		{
			// Either argument may be null; HandleOf passes each one as a Java null.
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			__args [0] = new JniArgumentValue (HandleOf (p0));
			__args [1] = new JniArgumentValue (HandleOf (p1));
			_members.StaticMethods.InvokeVoidMethod ("setSDKConfigs.(Landroid/content/Context;Landroid/os/Bundle;)V", __args);
		}

		[Register ("stopCrashHandler", "(Landroid/content/Context;)V", "")]
		public static unsafe void StopCrashHandler (global::Android.Content.Context p0)
		{
			// Bound to the Java stopCrashHandler; it takes only a Context.
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (HandleOf (p0));
			_members.StaticMethods.InvokeVoidMethod ("stopCrashHandler.(Landroid/content/Context;)V", __args);
		}

		[Register ("unRegister", "(Landroid/content/Context;)V", "")]
		public static unsafe void UnRegister (global::Android.Content.Context p0)
		{
			// Bound to the Java method spelled unRegister; the key must keep that exact spelling.
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (HandleOf (p0));
			_members.StaticMethods.InvokeVoidMethod ("unRegister.(Landroid/content/Context;)V", __args);
		}
	}
}
