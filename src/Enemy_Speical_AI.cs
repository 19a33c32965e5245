/// <summary>
/// How a ground or flying enemy behaves before it sees the hero; the layouts give it by number in
/// an enemy's name ("Prefab_mode_type").
/// </summary>
public enum Enemy_Speical_AI
{
    Enemy_SpeicalAI_Normal,
    Enemy_SpeicalAI_Patrol1,
    Enemy_SpeicalAI_Patrol2,
    Enemy_SpeicalAI_Trigger,
    Enemy_SpeicalAI_InTheAir
}
