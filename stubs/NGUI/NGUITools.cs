// Stands in for NGUI's NGUITools: helpers on game objects.
using UnityEngine;

public static class NGUITools
{
    public static T AddMissingComponent<T>(this GameObject go) where T : Component
    {
        T comp = go.GetComponent<T>();
        if (comp == null) comp = go.AddComponent<T>();
        return comp;
    }

    // The component on the object or its nearest parent that has one.
    public static T FindInParents<T>(GameObject go) where T : Component
    {
        for (Transform t = go != null ? go.transform : null; t != null; t = t.parent)
        {
            T comp = t.GetComponent<T>();
            if (comp != null) return comp;
        }
        return null;
    }
}
