/// <summary>
/// The way the hero faces.
/// </summary>
public enum PlayerDirection
{
    Left = -1,
    Right = 1
}
