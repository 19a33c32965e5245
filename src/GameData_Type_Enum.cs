/// <summary>
/// Whose stats a GameData holds.
/// </summary>
public enum GameData_Type_Enum
{
    E_Player,
    E_Enemy
}
