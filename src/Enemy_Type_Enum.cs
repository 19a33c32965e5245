/// <summary>
/// An enemy's rank; every enemy takes the level's enemy attack and HP.
/// </summary>
public enum Enemy_Type_Enum
{
    E_Normal
}
