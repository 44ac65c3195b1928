// Stands in for the Unity engine's MonoBehaviour: a scripted component whose messages (Awake, OnEnable, Start,
// Update, LateUpdate, OnDisable, OnDestroy) the frame loop calls, with coroutines and Invoke.
using System.Collections;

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
            var co = new Coroutine(this, routine);
            EngineLoop.s_Coroutines.Add(co);
            co.Step();
            return co;
        }
        public void StopAllCoroutines() { EngineLoop.StopCoroutines(this, c => true); }

        public void Invoke(string methodName, float time) { EngineLoop.AddInvoke(this, methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { EngineLoop.AddInvoke(this, methodName, time, repeatRate); }
    }
}
