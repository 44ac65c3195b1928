using UnityEngine;

public class OtherUtil
{
    /// <summary>
    /// Puts the object and everything under it on the layer, so the camera drawing that layer shows it.
    /// </summary>
    public static void ChangeLayer(Transform tran, int layer)
    {
        if (tran == null)
        {
            return;
        }
        tran.gameObject.layer = layer;
        foreach (Transform child in tran)
        {
            ChangeLayer(child, layer);
        }
    }
}
