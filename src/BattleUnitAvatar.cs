/*
 * Drives one unit's portrait in the battle UI: its HP and SP bars, a KO mark, tip text and several
 * looping effects that flag fields keep in step. Init binds the unit, builds the effects and wires
 * up a tap and a long press, both of which release the unit's active skill. Battle code pushes HP
 * and SP ratios through RefreshHP and RefreshSP. Pause and Resume hide and restore whichever
 * effects the flags mark as showing.
 */
using UnityEngine;

public class BattleUnitAvatar : MonoBehaviour
{
    public UISprite m_SP;
    public UILifeBar m_HP;
    public UISprite m_Avatar;
    public GameObject m_KO;
    public TweenAlpha m_TipsTween;
    public UILabel m_TipsContent;
    public TweenColor m_SpTween;
    public TweenColor m_AvatarTween;

    private GameObject m_SpFullEffect0;
    private GameObject m_HpLowEffect;
    private GameObject m_SpFullEffect1;
    /// <summary>
    /// These flags record whether each effect should be visible. Pause hides the objects but leaves
    /// the flags set, so Resume can restore them.
    /// </summary>
    private bool m_IsShowSpFullEffect0 = false;
    private bool m_IsShowSpFullEffect1 = false;
    private bool m_IsShowHpLowEffect = false;

    private Unit m_Unit;
    private int m_Uid;
    public int Uid
    {
        get { return m_Uid; }
    }

    public Unit Unit
    {
        get { return m_Unit; }
    }

    public void Destroy()
    {
        m_SP = null;
        m_HP = null;
        m_Avatar = null;
        m_KO = null;
        m_TipsContent = null;
        m_SpTween = null;
        m_AvatarTween = null;
        m_SpFullEffect0 = null;
        m_SpFullEffect1 = null;
        m_HpLowEffect = null;
    }

    public void Pause()
    {
        if (m_IsShowHpLowEffect)
        {
            m_HpLowEffect.SetActive(false);
        }

        if (m_IsShowSpFullEffect0)
        {
            m_SpFullEffect0.SetActive(false);
        }

        if (m_IsShowSpFullEffect1)
        {
            m_SpFullEffect1.SetActive(false);
        }
    }

    public void Resume()
    {
        // Outside Combat the effects stay hidden even when their flags are set.
        if (BattleApp.Instance.aBattleState != BattleApp.BattleState.Combat)
        {
            return;
        }
        if (m_IsShowHpLowEffect)
        {
            m_HpLowEffect.SetActive(true);
        }

        if (m_IsShowSpFullEffect0)
        {
            m_SpFullEffect0.SetActive(true);
        }

        if (m_IsShowSpFullEffect1)
        {
            m_SpFullEffect1.SetActive(true);
        }
    }

    public void Init(Unit unit)
    {
        m_Unit = unit;
        m_Uid = unit.UID;
        m_Avatar.spriteName = unit.AttributeComp.Prop.Config.avatarIcon.ToString();
        SetEffect();
        // RefreshHP returns early unless the state is Combat, so before combat this call leaves
        // the bar unchanged; RefreshSP has no such check.
        RefreshHP(1.0f);
        RefreshSP(0.0f);
        m_KO.SetActive(false);
        UIEventListener.Get(gameObject).onClick += OnClickHandler;

        // Long press states: 1 shows the skill's area preview during combat, 0 hides the preview
        // and releases the skill, and any other value only hides the preview. Unlike a tap, this
        // path does not check auto battle.
        LongPressListener.ToggleLongPress toggle = (go, state) =>
        {
            if (state == 0)
            {
                if (BattleApp.Instance.aBattleState == BattleApp.BattleState.Combat && unit != null)
                {
                    unit.HideAoeArea();
                    unit.SkillComp.TriggerActiveSkill();
                }
            }
            else if (state == 1)
            {
                if (BattleApp.Instance.aBattleState == BattleApp.BattleState.Combat && unit != null)
                {
                    unit.ShowAoeArea();
                }
            }
            else
            {
                if (unit != null)
                {
                    unit.HideAoeArea();
                }
            }
        };
        gameObject.AddComponent<LongPressListener>().Init(toggle, 0.5f);
    }

    private void OnClickHandler(GameObject go)
    {
        // A tap plays the press effect before releasing the skill; during auto battle taps do
        // nothing.
        if (m_Unit != null && BattleApp.Instance.aBattleState == BattleApp.BattleState.Combat && !BattleApp.Instance.IsAutoBattle)
        {
            EffectManager.GetInstance().PlayUIEffect(gameObject, "Effect_UI_7_New_DianJi_new_LZ", 3.0f, false, 0, 0, 0);
            m_Unit.SkillComp.TriggerActiveSkill();
        }
    }

    private void SetEffect()
    {
        GameObject effect = EffectManager.GetInstance().PlayUIEffect(gameObject, "Prefab_AvatarEffect", -1, true, 0, 0, 0);
        // Both child effects live under one looping avatar effect prefab and stay hidden until HP
        // or SP crosses its threshold.
        m_SpFullEffect0 = effect.transform.FindChild("Effect_UI_1_New_ENG_LZ").gameObject;
        m_SpFullEffect0.SetActive(false);

        m_HpLowEffect = effect.transform.FindChild("Effect_UI_2_New_LowHP_LZ").gameObject;
        m_HpLowEffect.SetActive(false);

        m_SpFullEffect1 = UITools.CreatePrefabEx(-10.0f, 55.7f, 0.0f, "Prefab_Eng_Full", gameObject);
        m_SpFullEffect1.SetActive(false);
    }

    public void RefreshHP(float value)
    {
        if (BattleApp.Instance.aBattleState != BattleApp.BattleState.Combat)
        {
            return;
        }

        m_HP.Value = value;
        // Each check acts only on a crossing, so the effect toggles once. A value of 0.15 shows
        // it, a later 0.25 hides it, and repeated values below 0.2 do nothing.
        if (!m_IsShowHpLowEffect && value < 0.2f)
        {
            m_HpLowEffect.SetActive(true);
            m_IsShowHpLowEffect = true;
        }

        if (m_IsShowHpLowEffect && value >= 0.2f)
        {
            m_HpLowEffect.SetActive(false);
            m_IsShowHpLowEffect = false;
        }
    }

    public void RefreshSP(float value)
    {
        m_SP.fillAmount = value;
        // The burst effect plays once each time SP reaches full. It can play again only after SP
        // drops below 1.0 and clears the flags.
        if (!m_IsShowSpFullEffect0 && value >= 1.0f)
        {
            m_SpFullEffect0.SetActive(true);
            m_SpFullEffect1.SetActive(true);
            m_IsShowSpFullEffect0 = true;
            m_IsShowSpFullEffect1 = true;
            EffectManager.GetInstance().PlayUIEffect(gameObject, "Effect_DaJiMan", 2.0f, false, 0, 0, 0);
        }

        if (m_IsShowSpFullEffect0 && value < 1.0f)
        {
            m_SpFullEffect0.SetActive(false);
            m_SpFullEffect1.SetActive(false);
            m_IsShowSpFullEffect0 = false;
            m_IsShowSpFullEffect1 = false;
        }
    }

    public void ShowTips(string content)
    {
        m_TipsContent.text = content;
        // Restarting from the start value makes a new tip replay even if the previous fade has
        // not finished.
        m_TipsTween.SetCurrentValueToStart();
        m_TipsTween.ResetToBeginning();
        m_TipsTween.PlayForward();
    }

    public void ShowSpAddEffect(float value)
    {
        RefreshSP(value);
        m_SpTween.ResetToBeginning();
        m_SpTween.PlayForward();
    }

    public void Dead()
    {
        // RefreshSP(0) already clears the SP effects if they were on; the lines below also force
        // every effect off whatever its flag says.
        RefreshSP(0.0f);
        m_KO.SetActive(true);
        m_AvatarTween.ResetToBeginning();
        m_AvatarTween.PlayForward();

        m_SpFullEffect0.SetActive(false);
        m_SpFullEffect1.SetActive(false);
        m_HpLowEffect.SetActive(false);
        m_IsShowHpLowEffect = false;
        m_IsShowSpFullEffect0 = false;
        m_IsShowSpFullEffect1 = false;
    }
}
