/// <summary>
/// A finished level's figures for the result: the HP left in percent, the seconds played and the
/// best combo.
/// </summary>
public class SettleData
{
    public float Hp;

    public float PlayTime;

    public int ComboMax;
}
