using UnityEngine;

public class UITools
{
    /// <summary>
    /// Loads the view from the uiPrefab bundle and puts it under parent at local (x, y, z).
    /// </summary>
    public static GameObject CreatePrefabEx(float x, float y, float z, string view, GameObject parent)
    {
        GameObject go = GameTools.LoadUI(view, false);
        Attach(go.transform, x, y, z, parent);
        return go;
    }

    /// <summary>
    /// A short-lived popup taken from the pool; its Show* component despawns it when its time is up.
    /// </summary>
    public static GameObject UIAnimEffectAppear(float x, float y, float z, string view, GameObject parent)
    {
        Transform tran = PoolTool.SpawnUI(view, 10);
        Attach(tran, x, y, z, parent);
        return tran.gameObject;
    }

    private static void Attach(Transform tran, float x, float y, float z, GameObject parent)
    {
        tran.parent = parent.transform;
        tran.localPosition = new Vector3(x, y, z);
        tran.localScale = Vector3.one;
    }
}
