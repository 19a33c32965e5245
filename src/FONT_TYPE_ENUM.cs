/// <summary>
/// The damage numbers FontCreate shows: the hero's normal, skill and critical hits.
/// </summary>
public enum FONT_TYPE_ENUM
{
    font_type_playerNormalDamageNumber,
    font_type_playerSkillDamageNumber,
    font_type_playerCriticalDamageNumber
}
