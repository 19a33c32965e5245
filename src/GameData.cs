using System;

/// <summary>
/// A fighter's stats: attack, defense, HP (with its maximum), dodge and critical, in percent for
/// the last two.
/// </summary>
[Serializable]
public class GameData
{
    public int Attack;

    public int Defense;

    public int Hp;

    public int MaxHp;

    public int Dodge;

    public int Critical;

    public GameData_Type_Enum Type;

    public GameData(int attack, int defense, int hp, int dodge, int critical, GameData_Type_Enum type)
    {
        Attack = attack;
        Defense = defense;
        Hp = hp;
        MaxHp = hp;
        Dodge = dodge;
        Critical = critical;
        Type = type;
    }
}
