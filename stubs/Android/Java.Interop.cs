// Stands in for Java.Interop: peer members that dispatch "name.(signature)" calls to "Java" classes written in C#, found by their JNI name.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.Runtime;

namespace Java.Interop
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class JavaClassAttribute : Attribute
    {
        public JavaClassAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Constructor)]
    public sealed class JavaMethodAttribute : Attribute
    {
        public JavaMethodAttribute(string name, string signature)
        {
            Name = name;
            Signature = signature;
        }

        public string Name { get; }
        public string Signature { get; }
    }

    public readonly struct JniObjectReference
    {
        public JniObjectReference(IntPtr handle)
        {
            Handle = handle;
        }

        public IntPtr Handle { get; }
    }

    public readonly struct JniArgumentValue
    {
        internal readonly bool Z;
        internal readonly int I;
        internal readonly IntPtr L;

        public JniArgumentValue(bool value) : this()
        {
            Z = value;
        }

        public JniArgumentValue(int value) : this()
        {
            I = value;
        }

        public JniArgumentValue(IntPtr value) : this()
        {
            L = value;
        }
    }

    public sealed class JniType
    {
        static readonly object gate = new object();

        internal JniType(string name)
        {
            Class = Find(name) ?? Find(name, loadAll: true) ?? throw new TypeLoadException(name);
            PeerReference = new JniObjectReference(JNIEnv.NewRef(Class));
        }

        internal Type Class { get; }

        public JniObjectReference PeerReference { get; }

        static Type Find(string name, bool loadAll = false)
        {
            lock (gate) {
                if (loadAll)
                    foreach (var file in Directory.GetFiles(AppContext.BaseDirectory, "*.dll")) {
                        try {
                            Assembly.Load(AssemblyName.GetAssemblyName(file));
                        } catch (Exception) {
                            // not a managed assembly, or not loadable here: it holds no "Java" class
                        }
                    }
                return AppDomain.CurrentDomain.GetAssemblies()
                    .Where(a => !a.IsDynamic && (a.GetName().Name == "Mono.Android" || a.GetReferencedAssemblies().Any(r => r.Name == "Mono.Android")))
                    .SelectMany(a => a.GetTypes())
                    .FirstOrDefault(t => t.GetCustomAttribute<JavaClassAttribute>()?.Name == name);
            }
        }

        internal MethodBase Method(string name, string signature)
        {
            return Class.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance)
                .Concat<MethodBase>(Class.GetConstructors())
                .FirstOrDefault(m => m.GetCustomAttribute<JavaMethodAttribute>() is JavaMethodAttribute a && a.Name == name && a.Signature == signature)
                ?? throw new MissingMethodException(Class.FullName, name + signature);
        }
    }

    public class JniPeerMembers
    {
        readonly string jniPeerTypeName;
        JniType type;

        public JniPeerMembers(string jniPeerTypeName, Type managedPeerType)
        {
            this.jniPeerTypeName = jniPeerTypeName;
            ManagedPeerType = managedPeerType;
            InstanceMethods = new JniInstanceMethods(this);
            StaticMethods = new JniStaticMethods(this);
        }

        public Type ManagedPeerType { get; }

        public JniType JniPeerType => type ??= new JniType(jniPeerTypeName);

        public JniInstanceMethods InstanceMethods { get; }

        public JniStaticMethods StaticMethods { get; }

        internal unsafe object Invoke(object self, string name, string signature, JniArgumentValue* parameters)
        {
            var method = JniPeerType.Method(name, signature);
            var args = new List<object>();
            for (int i = 1; signature[i] != ')'; i++) {
                var value = parameters[args.Count];
                switch (signature[i]) {
                case 'Z':
                    args.Add(value.Z);
                    break;
                case 'I':
                    args.Add(value.I);
                    break;
                default:
                    while (signature[i] == '[')
                        i++;
                    if (signature[i] == 'L')
                        i = signature.IndexOf(';', i);
                    args.Add(JNIEnv.Resolve(value.L));
                    break;
                }
            }
            const BindingFlags flags = BindingFlags.DoNotWrapExceptions;
            return method is ConstructorInfo ctor
                ? ctor.Invoke(flags, null, args.ToArray(), null)
                : method.Invoke(self, flags, null, args.ToArray(), null);
        }

        internal unsafe object Invoke(object self, string encodedMember, JniArgumentValue* parameters)
        {
            int dot = encodedMember.IndexOf(".(");
            return Invoke(self, encodedMember.Substring(0, dot), encodedMember.Substring(dot + 1), parameters);
        }
    }

    public sealed class JniInstanceMethods
    {
        readonly JniPeerMembers members;

        internal JniInstanceMethods(JniPeerMembers members)
        {
            this.members = members;
        }

        public unsafe JniObjectReference StartCreateInstance(string constructorSignature, Type declaringType, JniArgumentValue* parameters)
        {
            return new JniObjectReference(JNIEnv.NewRef(members.Invoke(null, "<init>", constructorSignature, parameters)));
        }

        public unsafe void FinishCreateInstance(string constructorSignature, IJavaObject self, JniArgumentValue* parameters)
        {
            // StartCreateInstance ran the constructor already, as for a bound (non-subclassed) type
        }
    }

    public sealed class JniStaticMethods
    {
        readonly JniPeerMembers members;

        internal JniStaticMethods(JniPeerMembers members)
        {
            this.members = members;
        }

        public unsafe void InvokeVoidMethod(string encodedMember, JniArgumentValue* parameters) => members.Invoke(null, encodedMember, parameters);

        public unsafe bool InvokeBooleanMethod(string encodedMember, JniArgumentValue* parameters) => (bool)members.Invoke(null, encodedMember, parameters);

        public unsafe JniObjectReference InvokeObjectMethod(string encodedMember, JniArgumentValue* parameters)
        {
            return new JniObjectReference(JNIEnv.NewRef(members.Invoke(null, encodedMember, parameters)));
        }
    }
}
