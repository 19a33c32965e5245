/// <summary>
/// A ground enemy's state.
/// </summary>
public enum Enemy_GROUND_AI
{
    enemy_walk_idle,
    enemy_walk_normal,
    enemy_walk_wait,
    enemy_walk_target,
    enemy_walk_attack,
    enemy_walk_speical
}
