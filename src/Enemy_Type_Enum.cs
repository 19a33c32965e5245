/// <summary>
/// An enemy's rank, which scales the level's enemy attack and HP.
/// </summary>
public enum Enemy_Type_Enum
{
    E_Normal,
    E_Elite
}
