/*
 * Shows a paid gift-package popup that keeps cycling preview card images in two groups and, once
 * purchase 4 succeeds, builds a reward set and hands it to GainRewardPopup. OpenGiftPackagePopup
 * instantiates the prefab, fills the warning label, stores the callback and then calls Init, which
 * starts one looping coroutine per group. Each loop pass picks distinct random positions in its
 * group's reward table and starts one short coroutine per card to swap that card's image just
 * before the next pass. Purchase grants every normal reward plus ChestSpecialRewardCount distinct
 * special rewards.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GiftPackagePopup : GameCtrlBase
{
    private System.Action onPurchase;

	/// <summary>
	/// Special reward ids mapped to amounts; positions 0-2 seed card1-card3, and Purchase weights
	/// positions 0-3 individually.
	/// </summary>
	private Dictionary<int, int> ChestSpecialReward = new Dictionary<int, int>()
    {
        {24, 1},
        {25, 1},
        {26, 1},
        {42, 80},
        {40, 5000},
        {41, 100},
        {38, 8},
        {39, 5},
        {37, 5}
    };

    /// <summary>
    /// Normal reward ids mapped to amounts, all of them granted on each purchase; positions 0-1
    /// seed card4 and card5.
    /// </summary>
    private Dictionary<int, int> ChestNormalReward = new Dictionary<int, int>()
    {
        {1, 20},
        {2, 20},
        {3, 20},
        {4, 20},
        {5, 20},
        {6, 20},
        {7, 20},
        {8, 20},
        {9, 20},
        {10, 20},
        {22, 1},
        {23, 1}
    };
    /// <summary>
    /// Distinct special entries added per purchase; it must stay at or below the special table's
    /// size, since duplicates are redrawn.
    /// </summary>
    private int ChestSpecialRewardCount = 4;

    public static GameObject OpenGiftPackagePopup(string warning, System.Action onPurchase)
	{
		GameObject popup = NGUITools.AddChild (UIManager.popupRoot, Resources.Load<GameObject> ("UIPrefabs/MainMenu/GiftPackagePopup"));
		popup.name = "GiftPackagePopup";
		GiftPackagePopup popupScript = popup.GetComponent<GiftPackagePopup> ();
        popupScript["warning"].Set(warning);
        popupScript.onPurchase = onPurchase;
        popupScript.Init ();
		return popup;
	}

	protected override void Init ()
	{
		InitUI ();
		base.Init ();
	}

	private void InitUI ()
	{
        // Group 1 drives card1-card3 from the special table; group 2 drives card4-card5 from the
        // normal table.
        for (int i = 1; i <= 2; i++)
        {
            StartCoroutine(ChestRewardAnimation(i));
        }
    }

    System.Collections.IEnumerator ChestRewardAnimation (int index) {
        if (index == 1)
        {
            for (int i = 0; i < 3; i++)
            {
                this["card" + (i + 1)].Set("card" + MyTools.GetDictionaryKeyByIndex<int, int>(ChestSpecialReward, i));
            }
        } else
        {
            for (int i = 0; i < 2; i++)
            {
                this["card" + (i + 4)].Set("card" + MyTools.GetDictionaryKeyByIndex<int, int>(ChestNormalReward, i));
            }
        }
        // The first images are set before this wait; group 1 then starts at once and group 2
        // starts 0.75 s later.
        yield return new WaitForSeconds((index - 1) * 0.75f);
        while (true)
        {
            List<int> temp = new List<int>();
            int tempCount = 0; 
            List<int> random = new List<int>();
            if (index == 1)
            {
                for (int i = 0; i < ChestSpecialReward.Count; i++)
                {
                    temp.Add(i);
                }
                tempCount = 3;
            }
            else
            {
                for (int i = 0; i < ChestNormalReward.Count; i++)
                {
                    temp.Add(i);
                }
                tempCount = 2;
            }
            // Picked positions are removed from temp, so the cards in one pass never show the same
            // entry.
            while (tempCount > 0)
            {
                int r = temp[UnityEngine.Random.Range(0, temp.Count)];
                random.Add(r);
                temp.Remove(r);
                tempCount--;
            }
            for (int i = 0; i < random.Count; i++)
            {
                // A count of 3 can only come from group 1, so it selects the special table.
                StartCoroutine(ChestRewardAnimation(random.Count == 3 ? 1 : 2, i, random[i]));
            }
            yield return new WaitForSeconds(5f);
        }
    }

    System.Collections.IEnumerator ChestRewardAnimation (int rewardType, int index, int rewardIndex) {
        // Card i waits 0.25*i plus 4.5 s, so in a 5 s pass cards 0, 1 and 2 switch at 4.5, 4.75
        // and 5.0 s.
        yield return new WaitForSeconds(0.25f * index);
        yield return new WaitForSeconds(5f - 0.5f);
        if (rewardType == 1)
        {
            this["card" + (index + 1)].Set("card" + MyTools.GetDictionaryKeyByIndex<int, int>(ChestSpecialReward, rewardIndex));
        }
        else
        {
            this["card" + (index + 4)].Set("card" + MyTools.GetDictionaryKeyByIndex<int, int>(ChestNormalReward, rewardIndex));
        }
    }

	public void Purchase ()
	{
		PurchaseManager.SharedInstance.Purchase (4, () => {
            Dictionary<int, int> reward = new Dictionary<int, int>(ChestNormalReward);
            for (int i = 0; i < ChestSpecialRewardCount; i++)
            {
                // r runs from 1 to 100: positions 0, 1 and 2 each get 8%, position 3 gets 15%, and
                // the remaining 61% is split evenly over positions 4 to Count-1 (positions 4-8
                // here), because the int Range excludes its maximum.
                int r = UnityEngine.Random.Range(1, 101);
                int key = 0;
                if (r >= 1 && r <= 8)
                {
                    key = 0;
                }
                else if (r >= 9 && r <= 16)
                {
                    key = 1;
                }
                else if (r >= 17 && r <= 24)
                {
                    key = 2;
                }
                else if (r >= 25 && r <= 39)
                {
                    key = 3;
                }
                else
                {
                    key = UnityEngine.Random.Range(4, ChestSpecialReward.Count);
                }
                if (!reward.ContainsKey(MyTools.GetDictionaryKeyByIndex<int, int>(ChestSpecialReward, key)))
                {
                    reward.Add(MyTools.GetDictionaryKeyByIndex<int, int>(ChestSpecialReward, key), MyTools.GetDictionaryValueByIndex<int, int>(ChestSpecialReward, key));
                } else
                {
                    // A repeated entry undoes this step's count, so the loop ends only after
                    // ChestSpecialRewardCount distinct entries have been added.
                    i--;
                }
            }

            // The caller's callback runs from GainRewardPopup, while this popup closes right away.
            GainRewardPopup.OpenGainRewardPopup (reward, onPurchase);
            Close();
		}, null);
	}
}
