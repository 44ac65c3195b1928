/// <summary>
/// Where the game is: start-up screen, core resource preload, the Loading scene, the main scene or a battle.
/// </summary>
public enum GameState
{
    Login,
    ResLoad,
    Loading,
    Lobby,
    Battle
}
