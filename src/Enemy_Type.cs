/// <summary>
/// The enemy scripts Enemy1 to Enemy10.
/// </summary>
public enum Enemy_Type
{
    enemy_type1 = 1,
    enemy_type2,
    enemy_type3,
    enemy_type4,
    enemy_type5,
    enemy_type6,
    enemy_type7,
    enemy_type8,
    enemy_type9,
    enemy_type10
}
