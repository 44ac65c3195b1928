/// <summary>
/// The kind of battle being fought; BattleApp.BattleModel holds the current one.
/// </summary>
public enum BattleModel
{
    Model_Story,
    Model_Challenge,
    Model_Tower,
    Model_Arena,
    Model_WorldBoss,
    Model_Ladder,
    Model_ThreeBrushes,
    Model_GuildBoss,
    Model_Maze,
    Model_AutoBattle,
    SpecialStage,
    WeeklyBoss,
    Groggy,
    MonsterHouse,
    MultiplayerArenaRealTimePVP,
    EmeryMaze,
}
