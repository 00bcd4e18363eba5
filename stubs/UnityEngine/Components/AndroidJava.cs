// Stand-in for Unity's Android Java bridge (AndroidJavaObject, AndroidJavaClass, AndroidJavaRunnable): a plain device side that records every call in AndroidJavaObject.calls, answers static fields, and runs runOnUiThread work at once.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public delegate void AndroidJavaRunnable();

    /// <summary>One call made on the Java side: the object or class, the method and its arguments.</summary>
    public sealed class AndroidJavaCall
    {
        internal AndroidJavaCall(AndroidJavaObject target, string method, object[] args, bool isStatic)
        {
            this.target = target;
            this.method = method;
            this.args = args;
            this.isStatic = isStatic;
        }

        public AndroidJavaObject target { get; private set; }
        public string className { get { return target.className; } }
        public string method { get; private set; }
        public object[] args { get; private set; }
        public bool isStatic { get; private set; }

        public override string ToString() { return className + (isStatic ? "." : "#") + method + "(" + string.Join(", ", Array.ConvertAll(args, a => Convert.ToString(a))) + ")"; }
    }

    public class AndroidJavaObject : IDisposable
    {
        /// <summary>Every call the scripts asked the device to make, oldest first (constructions appear as "&lt;init&gt;").</summary>
        public static readonly List<AndroidJavaCall> calls = new List<AndroidJavaCall>();

        // Static field values by "class.field"; the Toast lengths are the platform's own values.
        static readonly Dictionary<string, object> statics = new Dictionary<string, object>
        {
            { "android.widget.Toast.LENGTH_SHORT", 0 },
            { "android.widget.Toast.LENGTH_LONG", 1 },
        };

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            calls.Add(new AndroidJavaCall(this, "<init>", args ?? new object[0], false));
        }

        internal AndroidJavaObject(string className, bool unrecorded)
        {
            this.className = className;
        }

        public string className { get; private set; }

        public void Call(string methodName, params object[] args) { Invoke(methodName, args, false); }

        /// <summary>Records the call; the answer is default(T), or a new object when T is AndroidJavaObject.</summary>
        public T Call<T>(string methodName, params object[] args)
        {
            Invoke(methodName, args, false);
            return Answer<T>();
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            Invoke(methodName, args, true);
            return Answer<T>();
        }

        /// <summary>A value set with SetStatic; otherwise a string field answers its own name and an object field the same object each time.</summary>
        public T GetStatic<T>(string fieldName)
        {
            var key = className + "." + fieldName;
            object value;
            if (statics.TryGetValue(key, out value)) return value is T || value == null ? (T)value : (T)Convert.ChangeType(value, typeof(T));
            if (typeof(T) == typeof(string)) value = fieldName;
            else if (typeof(T) == typeof(AndroidJavaObject)) value = new AndroidJavaObject(key, true);
            else return default(T);
            statics[key] = value;
            return (T)value;
        }

        public void Dispose() { }

        public override string ToString() { return className; }

        void Invoke(string methodName, object[] args, bool isStatic)
        {
            args = args ?? new object[0];
            calls.Add(new AndroidJavaCall(this, methodName, args, isStatic));
            // The activity's UI thread is this thread: posted work runs at once.
            if (methodName == "runOnUiThread")
                foreach (var a in args)
                {
                    var run = a as AndroidJavaRunnable;
                    if (run != null) run();
                }
        }

        static T Answer<T>()
        {
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject("java.lang.Object", true);
            return default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, true) { }
    }
}
