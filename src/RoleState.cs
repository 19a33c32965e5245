/// <summary>
/// What the hero is doing.
/// </summary>
public enum RoleState
{
    Idle,
    Run,
    Jump,
    Attack,
    Skill,
    Slash,
    Hurt,
    Dead
}
