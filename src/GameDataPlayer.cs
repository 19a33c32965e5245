/*
 * Builds player base stats by passing the five values to GameData tagged as E_Player.
 */
using System;

/// <summary>
/// 该类用于玩家初始基础数值信息读取
/// </summary>
[Serializable]
public class GameDataPlayer : GameData
{
    public GameDataPlayer(int attack, int defense, int hp, int dodge, int critical)
        : base(attack, defense, hp, dodge, critical, GameData_Type_Enum.E_Player)
    {

    }
}
