// Stand-in for Unity's engine: the Java bridge. Classes are reached by their Java name; static fields
// are kept per class, and CallStatic is dispatched to the Java-side stand-in of that name (stubs/Android).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        static readonly Dictionary<string, Dictionary<string, object>> statics = new Dictionary<string, Dictionary<string, object>>();
        internal readonly string className;

        /// <summary>
        /// The constructor ignores its arguments and creates no Java object, unlike Unity, where it
        /// builds a Java instance of that class.
        /// </summary>
        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        internal static void Reset() { statics.Clear(); }

        /// <summary>A static field as the Java side sees it (null when never set).</summary>
        internal static object Static(string className, string fieldName)
        {
            return statics.TryGetValue(className, out var fields) && fields.TryGetValue(fieldName, out object v) ? v : null;
        }

        static Type JavaClass(string className)
        {
            Type t = typeof(AndroidJavaObject).Assembly.GetType(className);
            if (t == null) throw new Exception("java.lang.ClassNotFoundException: " + className);
            return t;
        }

        public void SetStatic<FieldType>(string fieldName, FieldType val)
        {
            if (!statics.TryGetValue(className, out var fields)) statics[className] = fields = new Dictionary<string, object>();
            fields[fieldName] = val;
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            if (statics.TryGetValue(className, out var fields) && fields.TryGetValue(fieldName, out object v)) return (FieldType)v;
            FieldInfo f = JavaClass(className).GetField(fieldName, BindingFlags.Public | BindingFlags.Static);
            if (f == null) throw new Exception("java.lang.NoSuchFieldError: " + fieldName);
            return (FieldType)f.GetValue(null);
        }

        public void CallStatic(string methodName, params object[] args) { Invoke(methodName, args); }
        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) { return (ReturnType)Invoke(methodName, args); }

        object Invoke(string methodName, object[] args)
        {
            MethodInfo m = JavaClass(className).GetMethod(methodName, BindingFlags.Public | BindingFlags.Static);
            if (m == null) throw new Exception("java.lang.NoSuchMethodError: " + className + "." + methodName);
            return m.Invoke(null, args);
        }

        /// <summary>
        /// Dispose does nothing in this stub, while Unity's releases the reference to the Java
        /// object.
        /// </summary>
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
