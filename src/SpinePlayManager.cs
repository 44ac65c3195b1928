using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shows spine effects and models over the scene: they go under ShowCamera, which draws only layer 8,
/// and each is updated every frame until its LastTime is over.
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

    public SpineEffect PlayEffect(SpineEffectData data)
    {
        SpineEffect effect = new SpineEffect(data);
        m_Playing.Add(effect);
        return effect;
    }

    public SpineModel PlayModel(SpineModelData data)
    {
        SpineModel model = new SpineModel(data);
        m_Playing.Add(model);
        return model;
    }

    void Update()
    {
        for (int i = m_Playing.Count - 1; i >= 0; i--)
        {
            if (!m_Playing[i].Update())
            {
                m_Playing.RemoveAt(i);
            }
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
