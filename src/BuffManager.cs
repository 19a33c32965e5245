/*
 * Holds coin, diamond and Sp counts as running totals; only adding coins refreshes the coin
 * display in the main game UI.
 */
using UnityEngine;

public class BuffManager : MonoBehaviour
{
    public int Coin { get; private set; }

    public void AddCoin(int coin)
    {
        Coin += coin;

        MainGameUIManager.Instance.UpdateCoin();
    }

    public int Diamond { get; private set; }

    public void AddDiamond(int diamond)
    {
        Diamond += diamond;

    }

    public int Sp { get; private set; }

    public void AddSp(int sp)
    {
        Sp += sp;

    }
}
