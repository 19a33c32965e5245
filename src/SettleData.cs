/// <summary>
/// A finished level's figures for the result: the hero's HP left, the seconds played and the best
/// combo.
/// </summary>
public class SettleData
{
    public float Hp;

    public float PlayTime;

    public int ComboMax;
}
