// Stand-in for the engine's UnityEngine.AndroidJavaObject: the device's Java side. Each call is recorded in Calls and
// answers nothing (default values); only an answer typed as a Java object is a further stand-in, so chained calls go on.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        // Every call made on the device, in order.
        public static readonly List<(string ClassName, string Method, object[] Args)> Calls = new List<(string, string, object[])>();

        readonly string m_ClassName;

        protected AndroidJavaObject(string className) { m_ClassName = className; }

        T Record<T>(string member, object[] args)
        {
            lock (Calls) Calls.Add((m_ClassName, member, args ?? new object[0]));
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(m_ClassName + "." + member) : default(T);
        }
        void Record(string member, object[] args) => Record<object>(member, args);

        public void Call(string methodName, params object[] args) => Record(methodName, args);
        public T GetStatic<T>(string fieldName) => Record<T>(fieldName, null);
    }
}
