/// <summary>
/// The level the player starts, set by the configure panel and read when the level loads.
/// </summary>
public class GameStartData
{
    public PLAY_MODE_ENUM GameMode;

    public int CurrentLevel;

    public int BossId;

    public Game_Type_Enum gameType;
}
