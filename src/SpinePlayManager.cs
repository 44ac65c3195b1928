using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shows spine effects and models over the scene: they go under ShowCamera, which draws only layer 8,
/// and each played display is updated every frame until it is over.
/// </summary>
public class SpinePlayManager : MonoBehaviour
{
    public const int SHOW_LAYER = 8;

    public static SpinePlayManager Instance;

    public Camera ShowCamera;

    private List<SpineInterface> m_Playing = new List<SpineInterface>();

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

    public void Play(SpineInterface display)
    {
        m_Playing.Add(display);
    }

    void Update()
    {
        m_Playing.RemoveAll(display => !display.Update());
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }
}
