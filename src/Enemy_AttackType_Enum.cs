/// <summary>
/// Whether an enemy hits up close or shoots.
/// </summary>
public enum Enemy_AttackType_Enum
{
    enemy_attacktype_melee,
    enemy_attacktype_remote
}
