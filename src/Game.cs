/// <summary>
/// The game's state, shared by GameController and EnemySpawnManager.
/// </summary>
public static class Game
{
    public static bool won;
    public static int currentWave;
    public static bool playing;
}
