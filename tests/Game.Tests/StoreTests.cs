/*
 * Exercises the store and the purchase popups from the main menu. Each purchase is checked against
 * Saved, one string of every player field, role and material count a purchase could change, so an
 * equal string before and after proves nothing was granted or charged. Real-money purchases go
 * through BillingSDK, whose AnswerPaid flag picks a paid or an unpaid answer, and Dispose resets
 * it after each test. Rewards appear in a GainRewardPopup that CloseReward closes by name, and
 * store items are reached by grid name and child index.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The store, its purchases through PurchaseManager and the billing stand-in, the purchase popups
/// and the store's guide step.
/// </summary>
public class StoreTests : GameRun
{
    public override void Dispose()
    {
        // Reset here because the tests that set it to true never clear it themselves.
        BillingSDK.AnswerPaid = false;
        base.Dispose();
    }

    static StoreUIManager OpenStore()
    {
        return StoreUIManager.OpenStoreUI(UIManager.popupRoot, null).GetComponent<StoreUIManager>();
    }

    static StoreItem Item(StoreUIManager store, string grid, int index)
    {
        // Counts grid children from 0, so moneyGrid index 3 is its fourth item, the one for 60
        // diamonds priced 6.
        return store[grid].target.transform.GetChild(index).GetComponent<StoreItem>();
    }

    /// <summary>Everything a purchase could grant or charge, as saved.</summary>
    static string Saved()
    {
        PlayerInfo p = LocalDataService.GetPlayerInfo();
        // Joins coin, diamond, sp, the three items, chargemoney and vip, then each role's
        // unlock:card:level, then the counts of materials 1 to 4.
        return string.Join(",", p.coin, p.diamond, p.sp, p.item1, p.item2, p.item3, p.chargemoney, p.vip,
            string.Join(",", LocalDataService.GetAllDyRoles().Select(r => r.unlock + ":" + r.card + ":" + r.level)),
            string.Join(",", Enumerable.Range(1, 4).Select(i => LocalDataService.GetDyMaterialByStId(i).num)));
    }

    static void CloseReward()
    {
        GameObject.Find("GainRewardPopup").GetComponent<GainRewardPopup>().ClosePopup();
        EngineLoop.Step();
    }

    [Fact]
    public void StoreOpensOnEachTabWithItsItemsFromStPurchase()
    {
        BootToMainMenu();
        StoreUIManager store = OpenStore();
        EngineLoop.Step();

        // Each tab's item count comes from st_purchase; the open tab sits at y 176, and the hidden
        // ones are moved to y 5000.
        Assert.Equal(6, store["moneyGrid"].target.transform.childCount);
        Assert.Equal(8, store["materialGrid"].target.transform.childCount);
        Assert.Equal(9, store["weaponGrid"].target.transform.childCount);
        Assert.Equal(176, store["money"].target.transform.localPosition.y);
        // This money item is priced in rmb, so its rmb price shows and its diamond price is
        // hidden.
        StoreItem rmb = Item(store, "moneyGrid", 3);
        Assert.Equal("钻石 x60", Text(rmb, "name"));
        Assert.Equal("6", Text(rmb, "price_rmb"));
        Assert.True(rmb["rmb"].target.gameObject.activeSelf);
        Assert.False(rmb["diamond"].target.gameObject.activeSelf);
        Assert.Equal("500", Text(Item(store, "materialGrid", 0), "price_coin"));

        // Tabs are selected by a number passed as a string, and selecting one moves the previous
        // tab out to 5000.
        store.SelectSubPanel("2");
        Assert.Equal(176, store["material"].target.transform.localPosition.y);
        Assert.Equal(5000, store["money"].target.transform.localPosition.y);
        store.SelectSubPanel("3");
        Assert.Equal(176, store["weapon"].target.transform.localPosition.y);
        Assert.Equal(5000, store["material"].target.transform.localPosition.y);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void DiamondAndCoinPurchasesChargeAndGrantOrShowNotEnough()
    {
        BootToMainMenu();
        StoreUIManager store = OpenStore();
        PlayerInfo before = LocalDataService.GetPlayerInfo();
        int material = LocalDataService.GetDyMaterialByStId(1).num;

        // Each purchase opens a reward popup, which is closed before the next purchase.
        Item(store, "moneyGrid", 0).Purchase();
        CloseReward();
        Item(store, "materialGrid", 0).Purchase();
        CloseReward();
        PlayerInfo after = LocalDataService.GetPlayerInfo();
        Assert.Equal(before.diamond - 10, after.diamond);
        // 500 coin bought with diamonds, then spent on the cards.
        Assert.Equal(before.coin, after.coin);
        // Five of material 1 are granted, and the common panel's diamond label follows the saved
        // value.
        Assert.Equal(material + 5, LocalDataService.GetDyMaterialByStId(1).num);
        Assert.Equal(after.diamond.ToString(), Text(UIManager.currentCommonPanel, "diamond"));

        // With 5 diamonds and 100 coin saved, both purchases fail with a message, Saved is
        // unchanged and no reward popup opens.
        UIManager.playerInfo.diamond = 5;
        UIManager.playerInfo.coin = 100;
        LocalDataService.UpdatePlayerInfo(UIManager.playerInfo);
        string saved = Saved();
        Item(store, "moneyGrid", 0).Purchase();
        Assert.Equal("钻石不足!", Text(MessageBoxCtrl.instance, "messagelb"));
        Item(store, "materialGrid", 0).Purchase();
        EngineLoop.Step();
        Assert.Equal("金币不足!", Text(MessageBoxCtrl.instance, "messagelb"));
        Assert.Equal(saved, Saved());
        Assert.Null(GameObject.Find("GainRewardPopup"));
    }

    [Fact]
    public void RmbPurchaseGrantsOnlyOnAPaidAnswerAndAddsThePriceToChargemoney()
    {
        BootToMainMenu();
        StoreUIManager store = OpenStore();
        string saved = Saved();
        StoreItem diamonds60 = Item(store, "moneyGrid", 3);

        // With the unpaid answer, the purchase grants nothing even after the answer has had time
        // to arrive.
        diamonds60.Purchase();
        EngineLoop.Run(0.1f);
        Assert.Equal(saved, Saved());
        Assert.Null(GameObject.Find("GainRewardPopup"));

        BillingSDK.AnswerPaid = true;
        int diamond = UIManager.playerInfo.diamond;
        // With the paid answer nothing changes until frames run; then 60 diamonds are added,
        // chargemoney rises by the price of 6 and a reward popup opens.
        diamonds60.Purchase();
        Assert.Equal(diamond, LocalDataService.GetPlayerInfo().diamond);
        EngineLoop.Run(0.1f);
        PlayerInfo after = LocalDataService.GetPlayerInfo();
        Assert.Equal(diamond + 60, after.diamond);
        Assert.Equal(6, after.chargemoney);
        Assert.NotNull(GameObject.Find("GainRewardPopup"));
    }

    [Fact]
    public void EachPopupOpensAndOnTheUnpaidAnswerGrantsNothing()
    {
        BootToMainMenu();
        // One shared callback counts grants across all seven popups.
        int called = 0;
        Action done = () => called++;
        // Nothing that ShowVipPopup returns is used, so its popup is found by name.
        VipPopup.ShowVipPopup(done);
        GameObject[] popups =
        {
            GameObject.Find("VipPopup"),
            GiftPackagePopup.OpenGiftPackagePopup("限时礼包", done),
            ItemPackagePopup.OpenItemPackagePopup("道具礼包", done, null),
            CharacterUnlockPopup.OpenCharacterUnlockPopup(done),
            LevelMaxPopup.ShowLevelMaxPopup(LocalDataService.GetStRoleById(1), LocalDataService.GetDyRoleByStId(1), done),
            GiftPopup.ShowGiftPopup("体力礼包", 8, done),
            GiftPopup.ShowGiftPopup("英雄礼包", 12, done)
        };
        EngineLoop.Step();
        Assert.Equal("英雄礼包", Text(popups[6].GetComponent<GiftPopup>(), "info"));
        Assert.Equal("LV.1", Text(popups[4].GetComponent<LevelMaxPopup>(), "lv"));
        string saved = Saved();

        // SendMessage calls each popup's Purchase by name; under the unpaid answer every popup
        // stays open and no callback runs.
        foreach (GameObject popup in popups)
        {
            popup.SendMessage("Purchase");
        }
        EngineLoop.Run(0.2f);
        Assert.Equal(saved, Saved());
        Assert.Equal(0, called);
        Assert.All(popups, popup => Assert.True(popup != null));
        Assert.Null(GameObject.Find("GainRewardPopup"));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void PaidPopupsGrantTheirBundlesAndRaiseChargemoney()
    {
        BootToMainMenu();
        BillingSDK.AnswerPaid = true;
        int called = 0;
        bool closed = false;

        // The character unlock bundle unlocks roles 2 to 6 and adds 30 to chargemoney.
        CharacterUnlockPopup.OpenCharacterUnlockPopup(() => called++).SendMessage("Purchase");
        EngineLoop.Run(0.1f);
        Assert.All(new[] { 2, 3, 4, 5, 6 }, id => Assert.True(LocalDataService.GetDyRoleByStId(id).unlock));
        Assert.Equal(30, LocalDataService.GetPlayerInfo().chargemoney);
        CloseReward();

        // The VIP purchase sets vip, unlocks role 7 and closes its own popup once the reward is
        // closed.
        VipPopup.ShowVipPopup(() => called++);
        GameObject.Find("VipPopup").SendMessage("Purchase");
        EngineLoop.Run(0.1f);
        Assert.True(LocalDataService.GetPlayerInfo().vip);
        Assert.True(LocalDataService.GetDyRoleByStId(7).unlock);
        CloseReward();
        Assert.Null(GameObject.Find("VipPopup"));

        int coin = UIManager.playerInfo.coin;
        // The item package grants 5000 coin and runs the purchase callback but not the close
        // callback.
        ItemPackagePopup.OpenItemPackagePopup("", () => called++, () => closed = true).SendMessage("Purchase");
        EngineLoop.Run(0.1f);
        Assert.Equal(coin + 5000, LocalDataService.GetPlayerInfo().coin);
        CloseReward();

        int sp = UIManager.playerInfo.sp;
        // The gift opened with 8 grants 150 stamina.
        GiftPopup.ShowGiftPopup("", 8, () => called++).SendMessage("Purchase");
        EngineLoop.Run(0.1f);
        Assert.Equal(sp + 150, LocalDataService.GetPlayerInfo().sp);
        CloseReward();

        Assert.Equal(4, called);
        Assert.False(closed);
        // After four paid purchases, chargemoney ends at 30 + 30 + 12 + 6 = 78, and the callback
        // has run once for each.
        Assert.Equal(30 + 30 + 12 + 6, LocalDataService.GetPlayerInfo().chargemoney);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void ANewPlayersFirstStoreVisitShowsGuideStep30WhichIsSavedWhenTappedAway()
    {
        BootToMainMenu();
        OpenStore();
        // A new player's first store open brings up guide step 30.
        UIGuideManager guide = GameObject.Find("GuidePanel").GetComponent<UIGuideManager>();
        Assert.Equal("30", Text(guide, "step"));

        // Closing the guide saves step 30 to uiguidestep, so a later store open shows no guide.
        guide.CloseGuidePanel();
        EngineLoop.Step();
        Assert.Equal(30, LocalDataService.GetPlayerInfo().uiguidestep);
        Assert.Null(GameObject.Find("GuidePanel"));
        OpenStore();
        Assert.Null(GameObject.Find("GuidePanel"));
    }
}
