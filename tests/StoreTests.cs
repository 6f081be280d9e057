/*
 * Plays store jobs by clicking fixed screen coordinates taken from the layout files, then checks
 * the player's Record, the prop counts and StoreManager. The helpers turn slot numbers into
 * points; for example, LobbySlot(3) clicks (65, 445), Tab(1) clicks (295, 125) and Buy(0) clicks
 * (225, 485). Each click is followed by two frames. Lobby sets the money before
 * StoreManager.Reset, so the store sees the new balance. The later tests call StoreManager and
 * PropsManager directly to check price colours, buy limits, tab fallback and where each prop id is
 * credited.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The store, the gift offers and the props: each job played from the lobby as a player does,
/// then the rules the jobs rest on (price colour, buy limits, tab fallback, id routing).
/// </summary>
public class StoreTests
{
    private static Record Rec
    {
        get { return PlayerManager.currRecord; }
    }

    // A new player in the lobby with this much money.
    private static void Lobby(int coins, int ingot)
    {
        Play.NewGame();
        Play.SkipStory();
        Rec.Coins = coins;
        Rec.Ingot = ingot;
        // Reset runs after the money is set, so prices and colours are computed against this
        // balance.
        StoreManager.Reset();
    }

    private static void Click(float x, float y)
    {
        EngineLoop.Click(x, y);
        // Two frames let the click open or refresh a window before the next step.
        Play.Frames(2);
    }

    // The lobby's left column (MainGUI.txt): time-limit gift, VIP gift, dig, gift store.
    private static void LobbySlot(int slot)
    {
        Click(65, 145 + 100 * slot);
    }

    // StoreGUI.txt, window at (40, 40): tab slots 160 apart, cards 250 apart, close button.
    private static void Tab(int slot)
    {
        Click(135 + 160 * slot, 125);
    }

    private static void Buy(int card)
    {
        Click(225 + 250 * card, 485);
    }

    private static void CloseStore()
    {
        Click(885, 70);
    }

    private static bool Shows(string name)
    {
        return EngineLoop.Drawn.Any(d => d.text == name);
    }

    [Fact]
    public void BuyWithCoins()
    {
        Lobby(1000, 0);
        int had = PropsManager.GetPropsCount(1001);
        LobbySlot(3);
        Tab(1);
        Buy(0);
        // 1000 minus the 200 price leaves 800, and iUsedCoins records the 200 spent.
        Assert.Equal(800, Rec.Coins);
        Assert.Equal(200, Rec.iUsedCoins);
        Assert.Equal(had + 5, PropsManager.GetPropsCount(1001));
        Assert.True(Play.Has("购买成功: 生命药水"));
        Assert.True(Play.ShowsMoney());
    }

    [Fact]
    public void TooLittleMoneyChangesNothing()
    {
        Lobby(199, 0);
        int had = PropsManager.GetPropsCount(1001);
        LobbySlot(3);
        Tab(1);
        Buy(0);
        Assert.True(Play.Has("金币不足"));
        Assert.Equal(199, Rec.Coins);
        Assert.Equal(had, PropsManager.GetPropsCount(1001));
        // Store id 4 is the item on card 0 of tab 1, priced at 200; the failed buy leaves its buy
        // count at 0.
        Assert.Equal(0, StoreManager.GetStoreData(4).iHadBuyTime);
    }

    [Fact]
    public void RealMoneyItemIsNotPaid()
    {
        Lobby(0, 0);
        LobbySlot(3);
        Tab(2);
        // Tab 2, card 2 is store id 10, a real-money item; in the harness the payment does not
        // complete, so nothing is granted.
        Buy(2);
        Assert.True(Play.Has("支付未完成"));
        Assert.Equal(0, Rec.Ingot);
        Assert.Equal(0, StoreManager.GetStoreData(10).iHadBuyTime);
    }

    [Fact]
    public void VipGiftFromTheLobby()
    {
        Lobby(0, 40);
        LobbySlot(1);
        Assert.Equal(EStoreType.EGift, ((StoreGUI)Control.guiManager.FindGUI((int)EGUIWindow.StoreGUI)).currentAct);
        // The VIP offer is the first entry in the gift list.
        Assert.Same(StoreManager.vipStoreData, StoreManager.GetStoreListByType(EStoreType.EGift)[0]);
        Buy(0);
        // The VIP gift costs all 40 ingots, pays 20000 coins and sets both flags; after the store
        // closes, its lobby button is gone.
        Assert.Equal(0, Rec.Ingot);
        Assert.Equal(20000, Rec.Coins);
        Assert.True(Rec.doubleDrop && Rec.canAutoFight);
        CloseStore();
        Assert.False(Shows("ui_main_vipgift"));
    }

    [Fact]
    public void LimitBuyOfferUntilSoldOut()
    {
        Lobby(1000, 100);
        int had = PropsManager.GetPropsCount(1003);
        Click(180, 55);
        // LGiftGUI.txt, window at (160, 100): buy buttons of rows 0 and 1.
        Click(650, 237);
        // Three clicks on row 0 use up the offer: the ingots fall from 100 to 60, 10 of prop 1003
        // are added, and the row shows sold out.
        Click(650, 237);
        Click(650, 237);
        Assert.True(Play.Has("已售完"));
        Assert.Equal(60, Rec.Ingot);
        Assert.Equal(had + 10, PropsManager.GetPropsCount(1003));
        Assert.True(StoreManager.ExistTimeLimitBuyStore);
        // Row 1 sits 110 pixels below row 0; buying it pays 20000 coins and ends the time-limit
        // store.
        Click(650, 347);
        Assert.Equal(20000, Rec.Coins);
        Assert.False(StoreManager.ExistTimeLimitBuyStore);
        Click(765, 130);
        Assert.False(Shows("ui_main_limitbuy"));
    }

    [Fact]
    public void PriceColourFollowsWhatThePlayerCanPay()
    {
        Lobby(199, 0);
        StoreData potion = StoreManager.GetStoreData(4);
        StoreData money = StoreManager.GetStoreData(10);
        Assert.Equal("200", potion.strFinalPrice);
        // With 199 coins, the 200-coin price shows red, while the real-money price stays white
        // regardless of balance.
        Assert.Equal((int)ePropsColor.RED, potion.iMoneyColor);
        Assert.Equal("¥6", money.strFinalPrice);
        Assert.Equal((int)ePropsColor.WHITE, money.iMoneyColor);
        Rec.Coins = 200;
        LobbySlot(3);
        // Opening the store recomputes the colour: 200 coins can pay 200, so it turns white.
        Assert.Equal((int)ePropsColor.WHITE, potion.iMoneyColor);
        Tab(1);
        Buy(0);
        // After the buy leaves 0 coins, the same price turns red again.
        Assert.Equal((int)ePropsColor.RED, potion.iMoneyColor);
    }

    [Fact]
    public void BuyLimitHoldsAndIsSaved()
    {
        Lobby(5000, 0);
        StoreData gift = StoreManager.timeLimitGift[0];
        // DoBuy is called directly; buying the limited gift removes it from timeLimitGift.
        gift.DoBuy("test", null);
        Assert.Empty(StoreManager.timeLimitGift);
        int had = PropsManager.GetPropsCount(1002);
        Rec.BossMoney = 70;

        Control.QuitGame();
        Play.Restart();
        // After the restart, the buy count, the empty gift list, the 1002 count and BossMoney all
        // come back from the save.
        Assert.Equal(1, StoreManager.GetStoreData(gift.iStoreId).iHadBuyTime);
        Assert.Empty(StoreManager.timeLimitGift);
        Assert.Equal(had, PropsManager.GetPropsCount(1002));
        Assert.Equal(70, Rec.BossMoney);
        Assert.False(Shows("ui_main_timegift"));
    }

    [Fact]
    public void ClosedTabFallsBackToTheFirstOpenOne()
    {
        Lobby(0, 0);
        // At the new player's level, the debris tab is not shown, so the store falls back to the
        // gift tab.
        Assert.DoesNotContain(EStoreType.EDebris, StoreManager.ShowTabs);
        Control.guiManager.OpenGUI(new StoreGUI(EStoreType.EDebris));
        Assert.Equal(EStoreType.EGift, ((StoreGUI)Control.guiManager.FindGUI((int)EGUIWindow.StoreGUI)).currentAct);
        CloseStore();

        // Raising the level to the debris tab's open level makes the tab open.
        PlayerManager.player.Level = StoreManager.tabOpenLevel[(int)EStoreType.EDebris];
        Rec.BossMoney = 77;
        Control.guiManager.OpenGUI(new StoreGUI(EStoreType.EDebris));
        Play.Frames(1);
        Assert.Equal(EStoreType.EDebris, ((StoreGUI)Control.guiManager.FindGUI((int)EGUIWindow.StoreGUI)).currentAct);
        Assert.True(Play.Has("77"));
        Buy(0);
        // The item costs 50 BossMoney: 77 minus 50 leaves 27.
        Assert.Equal(27, Rec.BossMoney);
        Assert.Equal(1, PropsManager.GetPropsCount(1101));
    }

    [Fact]
    public void GetPropsHandsEachIdToItsOwner()
    {
        Lobby(0, 0);
        int exp = PlayerManager.player.CurExperience;
        Props[] props = null;
        PropsManager.HandleGetProps(ref props, 1, 10, false, string.Empty, 1);
        PropsManager.HandleGetProps(ref props, 2, 3, false, string.Empty, 1);
        PropsManager.HandleGetProps(new Props(3, 4));
        PropsManager.HandleGetProps(new Props(4, 5));
        PropsManager.HandleGetProps(new Props(5, 6));
        PropsManager.HandleGetProps(new Props(12, 1));
        PropsManager.HandleGetProps(new Props(22, 1));
        PropsManager.HandleGetProps(new Props(1003, 7));
        // Ids 1 to 5 go to coins, ingot, experience, BossMoney and AthleticsMoney in that order;
        // 12 goes to a pet, 22 to a fashion, and 1003 to the prop count.
        Assert.Equal(new[] { 10, 3, exp + 4, 5, 6 },
                     new[] { Rec.Coins, Rec.Ingot, PlayerManager.player.CurExperience, Rec.BossMoney, Rec.AthleticsMoney });
        Assert.True(PetManager.GetPet(12).isOwned);
        Assert.True(FashionManagr.GetFashion(22).isOwned);
        Assert.Equal(7, PropsManager.GetPropsCount(1003));

        PropsManager.HandleUseProps(1003, 8);
        // Using 8 of 7 is refused and leaves the count unchanged; using exactly 7 brings it to 0.
        Assert.Equal(7, PropsManager.GetPropsCount(1003));
        PropsManager.HandleUseProps(1003, 7);
        Assert.Equal(0, PropsManager.GetPropsCount(1003));

        PropsManager.HandleToGetProps(1101, (int)EGUIWindow.FightGUI);
        Play.Frames(1);
        Assert.True(Play.Has("道具不足"));
        // Both ids have a count of 0 here. Id 1101 only shows the shortage text, while id 1003
        // opens the store at the props tab.
        PropsManager.HandleToGetProps(1003, (int)EGUIWindow.FightGUI);
        Assert.Equal(EStoreType.EProps, ((StoreGUI)Control.guiManager.FindGUI((int)EGUIWindow.StoreGUI)).currentAct);
    }
}
