using UnityEngine;

/// <summary>
/// Picks the loading background sprite from the battle type. Any type not listed here gets the same
/// sprite as the first group.
/// </summary>
public class LoadingBackgroundSetting : MonoBehaviour {
    void Start() {
        UISprite sp = this.GetComponent<UISprite>();
        switch (BattleApp.BattleModel) {
            case BattleApp.BattleType.SpecialStage:
            case BattleApp.BattleType.WeeklyBoss:
            case BattleApp.BattleType.Groggy:
            case BattleApp.BattleType.MonsterHouse:
                sp.spriteName = "6918";
                break;
            case BattleApp.BattleType.MultiplayerArenaRealTimePVP:
            case BattleApp.BattleType.EmeryMaze:
                sp.spriteName = "6917";
                break;
            default:
                sp.spriteName = "6918";
                break;
        }
    }
}
