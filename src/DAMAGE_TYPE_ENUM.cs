/// <summary>
/// What kind of hit a damage is: the hero's normal attack, skill, kick or critical, or an enemy's.
/// </summary>
public enum DAMAGE_TYPE_ENUM
{
    damage_type_normal,
    damage_type_skill,
    damage_type_kick,
    damage_type_critical,
    damage_type_enemy
}
