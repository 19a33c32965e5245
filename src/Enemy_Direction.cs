/// <summary>
/// The way an enemy faces: -1 left, 1 right.
/// </summary>
public enum Enemy_Direction
{
    enemy_dir_left = -1,
    enemy_dir_right = 1
}
