/// <summary>
/// The challenge panel's mini games, by the number its buttons pass.
/// </summary>
public enum MINIGAMETYPE
{
    MiniGame1 = 1,
    MiniGame2 = 2
}
