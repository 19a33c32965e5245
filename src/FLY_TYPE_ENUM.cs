/// <summary>
/// How a flying enemy moves.
/// </summary>
public enum FLY_TYPE_ENUM
{
    fly_straight
}
