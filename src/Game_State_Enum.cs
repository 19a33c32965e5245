/// <summary>
/// A level's state: playing, paused, won or over.
/// </summary>
public enum Game_State_Enum
{
    S_Play,
    S_Pause,
    S_Win,
    S_Over
}
