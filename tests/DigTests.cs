/*
 * Tests of digging, driven through simulated clicks and frames on the dig screen and by calls
 * straight into DigManager. Each test starts a fresh game with Play.NewGame. OnlySlot then rigs
 * the reward table so a dig has a known outcome, and the test checks ingots, prop counts and open
 * windows. ClickDrawn finds a button by the text, texture or style name it was drawn with, and
 * clicks it as a player would. The last test checks the day-stamped dig counters: their save and
 * load, and their reset on a new day.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Digging from the lobby as a player does, and the rules of DigManager.
/// </summary>
public class DigTests
{
    private static void ClickDrawn(string name)
    {
        // Takes the latest drawn item with this exact text, so the topmost copy is clicked. If
        // there is none, the failure message lists everything on screen. For example, an item at
        // (100,200) sized 80x40 is clicked at (140,220).
        EngineLoop.DrawItem d = EngineLoop.Drawn.LastOrDefault(x => x.text == name);
        Assert.True(d != null, name + " is not on the screen:\n" + EngineLoop.ScreenText());
        EngineLoop.Click(d.rect.x + d.rect.width / 2, d.rect.y + d.rect.height / 2);
    }

    private static bool Open(EGUIWindow id)
    {
        // True while the GUI manager holds a window with this id, whether or not it has focus.
        return Control.guiManager.FindGUI((int)id) != null;
    }

    // Every dig of this reward gives the item in the given slot.
    private static void OnlySlot(int rewardId, int slot)
    {
        // Writes into the RewardInfo that GetRewardInfo returns; the tests rely on later draws
        // reading this same table.
        RewardInfo info = RewardManager.GetRewardInfo(rewardId);
        for (int i = 0; i < info.fProbability.Length; i++)
        {
            // For slot 2 of a five-entry table the weights become 0,0,1,0,0, so every draw can
            // pick only slot 2.
            info.fProbability[i] = i == slot ? 1 : 0;
        }
    }

    private static void StartInLobby()
    {
        Play.NewGame();
        Play.SkipStory();
        // The lobby's dig button, found by its texture name; the dig window is checked one frame
        // later.
        ClickDrawn("ui_main_dig");
        Play.Frames(1);
        Assert.True(Open(EGUIWindow.DigGUI));
    }

    [Fact]
    public void AFreeDigThenAPaidOneGiveWhatIsShown()
    {
        StartInLobby();
        OnlySlot(DigManager.ONE_DIG_REWARD, 2);   // 生命药水 x2
        // 30 ingots covers the paid dig; the free dig must leave them untouched.
        PlayerManager.currRecord.Ingot = 30;
        int iPotion = PropsManager.GetPropsCount(1001);
        Play.ClickText("免费");
        // 1.2 s of game time passes before the award window and its item are checked.
        Play.Wait(1.2f);
        Assert.True(Open(EGUIWindow.EWdt_OneDigAwardGUI));
        Assert.True(Play.Has("生命药水") && Play.Has("2"));
        Assert.Equal(iPotion + 2, PropsManager.GetPropsCount(1001));
        Assert.Equal(30, PlayerManager.currRecord.Ingot);

        // Then the same screen digs for the price shown.
        Assert.True(Play.Has(DigManager.iOneDigPrice.ToString()));
        Play.ClickText("挖宝一次");
        Play.Wait(1.2f);
        Assert.Equal(30 - DigManager.iOneDigPrice, PlayerManager.currRecord.Ingot);
        // The rigged slot still gives 2 potions, so two digs add 4 in all.
        Assert.Equal(iPotion + 4, PropsManager.GetPropsCount(1001));
        Assert.True(Play.ShowsMoney());
    }

    [Fact]
    public void TenDigsGiveTenItemsAndThePresent()
    {
        StartInLobby();
        OnlySlot(DigManager.TEN_DIG_REWARD, 0);   // 金币 x500
        // Exactly the ten-dig price, so a working ten-dig leaves 0.
        PlayerManager.currRecord.Ingot = DigManager.iTenDigPrice;
        int iCoins = PlayerManager.currRecord.Coins;
        int iPet = PropsManager.GetPropsCount(1101);
        Assert.True(Play.Has("宠物碎片 X1"));
        // The ten-dig button is found by its style name, not by a label.
        ClickDrawn(CommonStyle.bigGreenSquareBtnStyle.name);
        Play.Frames(1);
        Assert.True(Open(EGUIWindow.DigPresentGUI));
        Assert.Equal(0, PlayerManager.currRecord.Ingot);
        // Slot 0 gives 500 coins a dig, so ten digs add 5000.
        Assert.Equal(iCoins + 10 * 500, PlayerManager.currRecord.Coins);
        Assert.Equal(iPet + 1, PropsManager.GetPropsCount(1101));
        Play.ClickText("确  定");
        // After the confirm and 6 s of game time, the screen must show ten coin labels, one for
        // each dig.
        Play.Wait(6f);
        Assert.Equal(10, EngineLoop.Drawn.Count(d => d.text == "金币"));
        // The next ten-dig offers the next present.
        Assert.Equal(1003, DigManager.GetTenDigPresent().iPropId);
    }

    [Fact]
    public void TooFewIngotsChargeAndDrawNothing()
    {
        StartInLobby();
        // Marks the day's free digs as used, so the orange button charges the price.
        DigManager.iOneDigTime = DigManager.iFreeOneDigTime;
        // One ingot short of the price: the dig must refuse, charging nothing and leaving the
        // counter as it was.
        PlayerManager.currRecord.Ingot = DigManager.iOneDigPrice - 1;
        Play.Frames(1);
        ClickDrawn(CommonStyle.orangeSquareBtnStyle.name);
        Play.Frames(2);
        Assert.True(Play.Has("元宝不足"));
        Assert.False(Open(EGUIWindow.EWdt_OneDigAwardGUI));
        Assert.Equal(DigManager.iOneDigPrice - 1, PlayerManager.currRecord.Ingot);
        Assert.Equal(DigManager.iFreeOneDigTime, DigManager.iOneDigTime);

        // A direct ten-dig with too few ingots must count nothing and open no window.
        DigManager.TenDig();
        Assert.Equal(0, DigManager.iTenDigTime);
        Assert.False(Open(EGUIWindow.TenDigAwardGUI));
    }

    [Fact]
    public void TheDrawFollowsTheTable()
    {
        Play.NewGame();
        RewardInfo info = RewardManager.GetRewardInfo(DigManager.ONE_DIG_REWARD);
        // Weights 3 and 1 on slots 3 and 4 give about 3/4 of 400 draws, near 300, to item 1003.
        // Seed 7 makes the run repeatable, and 270 to 330 allows for chance.
        info.fProbability = new float[] { 0, 0, 0, 3, 1 };
        RewardInfo.random = new System.Random(7);
        int iStone = 0;
        for (int i = 0; i < 400; i++)
        {
            Goods g = info.GetOneGoods();
            Assert.True(g.iPropId == 1003 || g.iPropId == 1101);
            iStone += g.iPropId == 1003 ? 1 : 0;
        }
        Assert.InRange(iStone, 270, 330);

        info.fProbability = new float[] { 1, 0, 1, 0, 0 };
        // With weights only on slots 0 and 2, GetAward must return exactly those slots' items,
        // template ids 1 and 1001, in that order.
        Assert.Equal(new[] { 1, 1001 }, info.GetAward().Select(p => p.iTempleteId).ToArray());
    }

    [Fact]
    public void CountersStartAgainOnANewDayAndAreSavedWithTheirDay()
    {
        Play.NewGame();
        DigManager.iOneDigTime = 3;
        DigManager.iTenDigTime = 1;
        // A save then a load on the same day must give both counters back unchanged.
        DigManager.SaveDigState();
        DigManager.LoadDigState();
        Assert.Equal(3, DigManager.iOneDigTime);
        Assert.Equal(1, DigManager.iTenDigTime);

        // The stored state is day|one-dig count|ten-dig count; dated yesterday, loading it resets
        // both counters to 0.
        PlayerPrefs.SetString(RecordId.DIG_STATE, DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd") + "|3|1");
        DigManager.LoadDigState();
        Assert.Equal(0, DigManager.iOneDigTime + DigManager.iTenDigTime);

        // A day ending while playing: the next dig is free.
        DigManager.iOneDigTime = 3;
        // A stale day in memory. OneDig must see the new day, restart the count and then count
        // this dig as free, giving 1, even with no ingots.
        DigManager.strDigDay = "2000-01-01";
        PlayerManager.currRecord.Ingot = 0;
        DigManager.OneDig();
        Assert.Equal(1, DigManager.iOneDigTime);
        Assert.True(Open(EGUIWindow.EWdt_OneDigAwardGUI));
    }
}
