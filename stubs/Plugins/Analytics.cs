// Stand-in for the analytics SDK: the game reports level starts, completions and failures, screen
// visits and cash rewards; here each event is only logged ("[analytics] begin level 3").
using UnityEngine;

public static class Analytics
{
    /// <summary>A level is entered.</summary>
    public static void LevelBegin(int level)
    {
        Debug.Log("[analytics] begin level " + level);
    }

    /// <summary>A level is won.</summary>
    public static void LevelComplete(int level)
    {
        Debug.Log("[analytics] complete level " + level);
    }

    /// <summary>A level is lost.</summary>
    public static void LevelFail(int level)
    {
        Debug.Log("[analytics] fail level " + level);
    }

    /// <summary>A screen or tab is opened.</summary>
    public static void Event(string name)
    {
        Debug.Log("[analytics] event " + name);
    }

    /// <summary>Cash paid in.</summary>
    public static void Reward(int amount)
    {
        Debug.Log("[analytics] reward " + amount);
    }
}
