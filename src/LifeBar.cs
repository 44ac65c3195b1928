/*
 * Floating HP bar that follows a unit in UI space. Init uses the battle's display setting for the
 * unit's side to decide whether the bar stays visible or starts hidden. Refresh sets the HP ratio
 * and shows the bar, and a non-resident bar then fades out on its own. Pause freezes both tracking
 * and fading.
 */
using UnityEngine;

public class LifeBar : MonoBehaviour {
    private Unit m_Owner;
    private UILifeBar m_Bar;
    private UISprite m_Front;
    private Transform m_Transform;

    private bool m_IsResident;
    private float m_Height;
    private bool m_Pause;

    private float m_passResidentTime = 0f;
    /// <summary>
    /// Seconds a non-resident bar stays fully shown after a Refresh before fading begins.
    /// </summary>
    private float m_residentTime = 2f;

    public void Awake() {
        this.m_Transform = this.transform;
        this.m_Bar = base.GetComponent<UILifeBar>();
    }

    public void Init(Unit onwer) {
        this.m_Owner = onwer;
        this.m_Owner.LifeBar = this;
        this.m_Height = this.m_Owner.AttributeComp.Prop.Config.resHeight;
        if (this.m_Owner.AttributeComp.Prop.InitSide == UnitSideType.Right) {
            this.m_IsResident = BattleApp.Instance.EnemyHpBarDisplayModel == BattleHPBarDisplayModel.ResidentDisplay;
        } else {
            this.m_IsResident = BattleApp.Instance.OurSideHpBarDisplayModel == BattleHPBarDisplayModel.ResidentDisplay;
        }

        if (!this.m_IsResident) {
            this.m_Bar.Alpha = 0;
        }

        Vector3 position = this.m_Owner.GetPosition();
        position.y += this.m_Height;
        this.m_Transform.position = BattleApp.Instance.WorldToUIPostion(position);
    }

    public void Update() {
        if (this.m_Pause) {
            return;
        }
        // A hidden bar is not repositioned; it catches up with the unit's position on its first
        // visible frame.
        if (this.m_Bar.Alpha == 0) {
            return;
        }
        Vector3 modelPosition = this.m_Owner.GetModelPosition();
        modelPosition.y += this.m_Height;
        this.m_Transform.position = BattleApp.Instance.WorldToUIPostion(modelPosition);

        if (!m_IsResident && m_Bar.Alpha > 0) {
            if (this.m_passResidentTime < this.m_residentTime) {
                this.m_passResidentTime += Time.deltaTime;
            } else {
                // The fade steps once per frame, not per second, so after the 2-second hold it
                // takes about 20 frames to go from 1 to 0.
                this.m_Bar.Alpha -= 0.05f;
            }
        }
    }

    public void Hide() {
        this.m_Bar.Alpha = 0;
    }

    public void Show(bool force) {
        if (force || this.m_IsResident) {
            this.m_Bar.Alpha = 1;
        }
    }

    public void Refresh() {
        this.m_Bar.Value = this.m_Owner.AttributeComp.Prop.GetRealProp(UnitPropType.CUR_HP) / this.m_Owner.AttributeComp.Prop.GetRealProp(UnitPropType.HP_MAX);
        // Every Refresh restarts the hold timer, so a unit that keeps taking hits keeps its bar
        // visible.
        this.m_Bar.Alpha = 1;
        this.m_passResidentTime = 0f;
        if (this.m_Bar.Alpha <= 0) {
            this.m_Bar.Alpha = 0;
        }
    }

    public void Pause() {
        m_Pause = true;
    }

    public void Resume() {
        m_Pause = false;
    }

    public void Destroy() {
        PoolTool.DespawnUI(this.transform);
    }

}
