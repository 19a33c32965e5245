using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Shared rules: hero stats, level-up costs, time formats, puzzle piece places and dictionary
/// access by position.
/// </summary>
public static class MyTools
{
    /// <summary>
    /// A hero's stats from its level, the four equipment levels (each adds StEquipment.property a
    /// level to the stat its propertyType names) and its extra stats: +20 hp and +10 atk a level.
    /// </summary>
    public static void CalcRoleProperty(DyRole dyRole, PlayerInfo playerInfo)
    {
        int[] equipmentLevels = { playerInfo.equipment1lv, playerInfo.equipment2lv, playerInfo.equipment3lv, playerInfo.equipment4lv };
        int hp = 200 + 20 * (dyRole.level - 1) + dyRole.extraHp;
        int atk = 50 + 10 * (dyRole.level - 1) + dyRole.extraAtk;
        int def = dyRole.extraDef;
        int evd = dyRole.extraEvd;
        int cri = dyRole.extraCri;
        for (int i = 0; i < equipmentLevels.Length; i++)
        {
            StEquipment stEquipment = LocalDataService.GetStEquipmentById(i + 1);
            int bonus = equipmentLevels[i] * stEquipment.property;
            switch (stEquipment.propertyType)
            {
                case "hp": hp += bonus; break;
                case "def": def += bonus; break;
                case "evd": evd += bonus; break;
                case "cri": cri += bonus; break;
            }
        }
        dyRole.hp = hp;
        dyRole.atk = atk;
        dyRole.def = def;
        dyRole.evd = evd;
        dyRole.cri = cri;
        dyRole.fightpoint = hp / 2 + atk * 2 + (def + evd + cri) * 10;
    }

    /// <summary>
    /// Cards needed to reach this level.
    /// </summary>
    public static int CalcLevelUpCard(int level)
    {
        return level * 5;
    }

    /// <summary>
    /// Coin needed to reach this level.
    /// </summary>
    public static int CalcLevelUpCoin(int level)
    {
        return level * 100;
    }

    public static string ParseSecondsToHHMM(int seconds)
    {
        return string.Format("{0:00}:{1:00}", seconds / 3600, seconds % 3600 / 60);
    }

    public static string ParseSecondsToHHMMSS(int seconds)
    {
        return string.Format("{0:00}:{1:00}:{2:00}", seconds / 3600, seconds % 3600 / 60, seconds % 60);
    }

    /// <summary>
    /// The local place of a world puzzle's piece: nine pieces in three rows of three, 0 at the top
    /// left.
    /// </summary>
    public static Vector3 GetPuzzlePosByIndex(int index)
    {
        int piece = index % 9;
        return new Vector3((piece % 3 - 1) * 150f, (1 - piece / 3) * 150f, 0f);
    }

    public static TKey GetDictionaryKeyByIndex<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, int index)
    {
        return dictionary.Keys.ElementAt(index);
    }

    public static TValue GetDictionaryValueByIndex<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, int index)
    {
        return dictionary.Values.ElementAt(index);
    }
}
