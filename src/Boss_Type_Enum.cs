/// <summary>
/// The bosses by prefab number ("New/Boss/Boss" + value).
/// </summary>
public enum Boss_Type_Enum
{
    Boss5 = 5
}
