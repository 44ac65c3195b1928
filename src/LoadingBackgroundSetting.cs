/*
 * Sets the loading screen sprite once at Start from the current battle model. Real-time
 * multiplayer arena and maze battles get one sprite name, and every other model, listed or not,
 * gets the other.
 */
using UnityEngine;

public class LoadingBackgroundSetting : MonoBehaviour {
    void Start() {
        UISprite sp = this.GetComponent<UISprite>();
        switch (BattleApp.BattleModel) {
            case BattleModel.SpecialStage:
            case BattleModel.WeeklyBoss:
            case BattleModel.Groggy:
            case BattleModel.MonsterHouse:
                sp.spriteName = "6918";
                break;
            case BattleModel.MultiplayerArenaRealTimePVP:
            case BattleModel.EmeryMaze:
                sp.spriteName = "6917";
                break;
            default:
                sp.spriteName = "6918";
                break;
        }
    }
}
