/// <summary>
/// A level's kind, stored by name in StMap.type.
/// </summary>
public enum Game_Type_Enum
{
    Normal,
    ForceMoving,
    Vertical,
    VerticalBoss
}
