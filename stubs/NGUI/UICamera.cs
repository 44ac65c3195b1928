// Stands in for NGUI's UICamera: the touch being handled and the sending of UI events (OnClick, OnPress, OnDrag...)
// to every script of the object they hit.
using System.Reflection;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public class MouseOrTouch
    {
        public GameObject current;
    }

    // The touch of the event being handled; `current` is the object under it.
    public static MouseOrTouch currentTouch = new MouseOrTouch();

    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go == null || !go.activeInHierarchy) return;
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
        {
            if (!mb.enabled) continue;
            for (System.Type t = mb.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(funcName, flags | BindingFlags.DeclaredOnly);
                if (m == null) continue;
                m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { obj });
                break;
            }
        }
    }
}
