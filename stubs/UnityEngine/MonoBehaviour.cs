// Stands in for the Unity engine's MonoBehaviour: a scripted component whose messages (Awake, OnEnable, Start,
// Update, LateUpdate, OnDisable, OnDestroy) the frame loop calls, with coroutines and Invoke.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken, m_Started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) return null;
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine, null);
            EngineLoop.s_Coroutines.Add(co);
            co.Step();
            return co;
        }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = EngineLoop.FindMethod(GetType(), methodName, value == null ? 0 : 1)
                ?? EngineLoop.FindMethod(GetType(), methodName, 1);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            var routine = m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value }) as IEnumerator;
            Coroutine co = StartCoroutine(routine);
            if (co != null) co.m_MethodName = methodName;
            return co;
        }
        public void StopAllCoroutines() { EngineLoop.StopCoroutines(this, c => true); }

        public void Invoke(string methodName, float time) { EngineLoop.AddInvoke(this, methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { EngineLoop.AddInvoke(this, methodName, time, repeatRate); }
    }
}
