/// <summary>
/// A flying enemy's state.
/// </summary>
public enum Enemy_AIR_AI
{
    air_ai_idle,
    air_ai_patrol,
    air_ai_target,
    air_ai_attack,
    air_ai_speical
}
