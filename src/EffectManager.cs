using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows battle effects (Resources battle_effect_prefab/) and UI effects (ui_effect_prefab/);
/// each lives as a ModelEffect for its config's LifeTime.
/// </summary>
public class EffectManager
{
    private static EffectManager m_Instance;

    public static EffectManager GetInstance()
    {
        if (m_Instance == null)
        {
            m_Instance = new EffectManager();
        }
        return m_Instance;
    }

    /// <summary>
    /// Places config's effect at the trigger (POSITION_SELF), at unit targetId (POSITION_ENEMY; the
    /// trigger when 0) or at the scene point x,y,z (POSITION_SCENE), at the anchor named Part plus
    /// x,y,z; callback gets it once loaded.
    /// </summary>
    public void ShowEffect(EffectEditorConfigItem config, Unit trigger, int targetId, System.Action<ModelEffect> callback)
    {
        ResManager.GetInstance().ReqBattleEffect(config.EffectName, prefab =>
        {
            Unit at = trigger;
            if ((EnumLibrary.EffectShowAreaType)config.ShowAreaType == EnumLibrary.EffectShowAreaType.POSITION_ENEMY && targetId != 0)
            {
                at = UnitManager.GetInstance().GetUnitByUID(targetId);
            }
            Vector3 pos = new Vector3(config.x, config.y, config.z);
            if ((EnumLibrary.EffectShowAreaType)config.ShowAreaType != EnumLibrary.EffectShowAreaType.POSITION_SCENE && at != null)
            {
                Dictionary<string, Transform> anchors = AssistTool.FindModelAnchors(at.transform);
                pos += !string.IsNullOrEmpty(config.Part) && anchors.ContainsKey(config.Part) ? anchors[config.Part].position : at.GetPosition();
            }
            ModelEffect effect = Create(prefab, pos, new Vector3(config.RotationX, config.RotationY, config.RotationZ));
            if (config.ScaleX != 0) effect.transform.localScale = new Vector3(config.ScaleX, config.ScaleY, config.ScaleZ);
            effect.Init(config, null);
            effect.TriggerId = trigger != null ? trigger.UID : 0;
            effect.TargetId = targetId;
            if (callback != null) callback(effect);
        });
    }

    /// <summary>
    /// Effect prefab named by id at pos; it lives for the m_LifeTime its prefab gives.
    /// </summary>
    public void ShowGeneralEffect(int id, Vector3 pos, Vector3 rotation)
    {
        ResManager.GetInstance().ReqBattleEffect(id.ToString(), prefab =>
        {
            ModelEffect effect = Create(prefab, pos, rotation);
            EffectEditorConfigItem config = new EffectEditorConfigItem();
            config.EffectName = prefab.name;
            config.LifeTime = effect.m_LifeTime;
            config.ScaleW = 1;
            effect.Init(config, null);
        });
    }

    /// <summary>
    /// The effect goes at the frame's end; its config stays until then, as its Update reads it.
    /// </summary>
    public void Remove(ModelEffect effect)
    {
        if (effect != null)
        {
            Object.Destroy(effect.gameObject);
        }
    }

    /// <summary>
    /// UI effect under parent at local x,y,z; gone after lifeTime seconds unless lifeTime is not
    /// above 0 or keep is set.
    /// </summary>
    public GameObject PlayUIEffect(GameObject parent, string name, float lifeTime = -1, bool keep = false, float x = 0, float y = 0, float z = 0)
    {
        GameObject go = GameTools.LoadUIEffect(name);
        if (go == null) return null;
        go.transform.parent = parent.transform;
        go.transform.localPosition = new Vector3(x, y, z);
        go.transform.localScale = Vector3.one;
        ModelEffect effect = go.GetComponent<ModelEffect>();
        if (effect == null) effect = go.AddComponent<ModelEffect>();
        EffectEditorConfigItem config = new EffectEditorConfigItem();
        config.EffectName = name;
        config.LifeTime = lifeTime;
        config.ScaleW = 1;
        effect.Init(config, parent);
        effect.m_Pause = lifeTime <= 0 || keep;
        return go;
    }

    private ModelEffect Create(GameObject prefab, Vector3 pos, Vector3 rotation)
    {
        GameObject go = (GameObject)Object.Instantiate(prefab);
        go.name = prefab.name;
        go.transform.position = pos;
        go.transform.rotation = Quaternion.Euler(rotation.x, rotation.y, rotation.z);
        ModelEffect effect = go.GetComponent<ModelEffect>();
        if (effect == null) effect = go.AddComponent<ModelEffect>();
        return effect;
    }
}
