// Stand-in for Unity's Android Java bridge (AndroidJavaObject, AndroidJavaClass, AndroidJavaProxy):
// there is no Java VM; a Java class is a C# class of the same full name in stubs/, reached by
// reflection. Written from how src/ calls it.
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        readonly Type type;
        readonly object instance;

        public AndroidJavaObject(string className, params object[] args)
        {
            type = JavaType(className);
            instance = Activator.CreateInstance(type, Unwrap(args));
        }

        protected AndroidJavaObject(Type type, object instance)
        {
            this.type = type;
            this.instance = instance;
        }

        protected static Type JavaType(string className)
        {
            Type found = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(className)).FirstOrDefault(t => t != null);
            if (found == null) throw new Exception("java.lang.ClassNotFoundException: " + className);
            return found;
        }

        static object[] Unwrap(object[] args)
        {
            return args.Select(a => a is AndroidJavaObject ? ((AndroidJavaObject)a).instance : a).ToArray();
        }

        public void Call(string methodName, params object[] args)
        {
            MethodInfo method = type.GetMethods().First(m => m.Name == methodName && m.GetParameters().Length == args.Length);
            method.Invoke(instance, Unwrap(args));
        }

        public T GetStatic<T>(string fieldName)
        {
            FieldInfo field = type.GetField(fieldName, BindingFlags.Public | BindingFlags.Static);
            object value = field.GetValue(null);
            if (typeof(T) == typeof(AndroidJavaObject)) value = new AndroidJavaObject(value.GetType(), value);
            return (T)value;
        }

        /// <summary>Releases the Java reference in Unity; nothing is held here.</summary>
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(JavaType(className), null) { }
    }

    /// <summary>A C# object that Java calls through an interface: Invoke calls the method of that name.</summary>
    public class AndroidJavaProxy
    {
        /// <summary>The Java interface is only a name here: Invoke finds the method on this object.</summary>
        public AndroidJavaProxy(string javaInterface) { }

        public virtual object Invoke(string methodName, object[] args)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return method.Invoke(this, args);
        }
    }
}
