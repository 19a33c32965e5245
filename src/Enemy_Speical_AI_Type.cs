/// <summary>
/// Which special action an enemy type uses; the layouts give it by number in an enemy's name.
/// </summary>
public enum Enemy_Speical_AI_Type
{
    Enemy_SpeicalAI_Nothing,
    Enemy_SpeicalAI_Normal,
    Enemy_SpeicalAI_AIType1,
    Enemy_SpeicalAI_AIType2,
    Enemy_SpeicalAI_AIType3
}
