/// <summary>
/// How a level is played: the story map or one of the challenges.
/// </summary>
public enum PLAY_MODE_ENUM
{
    Play_Mode_Story,
    Play_Mode_CoinChallenge,
    Play_Mode_DiamondChallenge,
    Play_Mode_EXPChallenge,
    Play_Mode_MaterialChallenge
}
