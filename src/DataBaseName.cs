/// <summary>
/// The two database files: staticdb holds the game's data, dynamicdb the player's progress.
/// </summary>
public enum DataBaseName
{
    staticdb,
    dynamicdb
}
