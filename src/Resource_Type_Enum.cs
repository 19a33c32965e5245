/// <summary>
/// The kinds of pooled effect and drop that PathTool finds a path for.
/// </summary>
public enum Resource_Type_Enum
{
    E_Coin,
    E_Drop1,
    E_Drop2,
    E_Drop3,
    E_Drop4,
    E_EnemyDestoryEffect,
    E_UIEffect
}
