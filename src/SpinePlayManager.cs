using UnityEngine;

/// <summary>
/// Shows spine effects and models over the scene: they go under ShowCamera, which draws only layer 8.
/// </summary>
public class SpinePlayManager : MonoBehaviour
{
    public const int SHOW_LAYER = 8;

    public static SpinePlayManager Instance;

    public Camera ShowCamera;

    void Awake()
    {
        Instance = this;
        if (ShowCamera == null)
        {
            GameObject go = new GameObject("SpineCamera");
            go.transform.parent = transform;
            go.layer = SHOW_LAYER;
            ShowCamera = go.AddComponent<Camera>();
            ShowCamera.cullingMask = 1 << SHOW_LAYER;
        }
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }
}
