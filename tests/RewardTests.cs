/*
 * Drives the award screen through the test harness (Play and EngineLoop) and checks
 * RewardManager's state directly. It covers three areas: the login-day claim across restarts,
 * daily mission states, and achievement steps. Several tests write PlayerPrefs strings by hand and
 * then call RewardManager.LoadMissionInfo, so the parsing of saved login, mission and achievement
 * records is checked, including entries that are badly formed. Each test begins with Play.NewGame
 * before it touches any state.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Login days, daily missions and achievements as the award screen shows them, and the rules of
/// RewardManager they rest on.
/// </summary>
public class RewardTests
{
    private static void ClickDrawn(string name)
    {
        // LastOrDefault picks the last drawn item with this text, so a label drawn more than once
        // is matched by its latest draw; the failure message dumps the screen text to show what
        // was there instead.
        EngineLoop.DrawItem d = EngineLoop.Drawn.LastOrDefault(x => x.text == name);
        Assert.True(d != null, name + " is not on the screen:\n" + EngineLoop.ScreenText());
        // Clicks the centre of the item's drawn rectangle.
        EngineLoop.Click(d.rect.x + d.rect.width / 2, d.rect.y + d.rect.height / 2);
    }

    private static void OpenAward()
    {
        ClickDrawn("ui_main_award");
        // One frame lets the click be processed before the caller reads the screen.
        Play.Frames(1);
    }

    // Saves as the exit question does, with the exit time moved back by days.
    private static void QuitAndRestart(int daysAgo)
    {
        Control.QuitGame();
        // Overwrites the exit time that QuitGame just saved, so the restart sees an exit daysAgo
        // days back: 0 means the same day and 1 means the previous day.
        PlayerPrefs.SetString(RecordId.LAST_EXIT_TIME, DateTime.Now.AddDays(-daysAgo).ToString());
        PlayerPrefs.Save();
        Play.Restart();
    }

    [Fact]
    public void FirstDayIsClaimedOnceAndTheNextDayComesAfterARestartOnALaterDay()
    {
        Play.NewGame();
        Play.SkipStory();
        Assert.True(Play.Marked("ui_main_award"));
        OpenAward();
        Assert.True(Play.Has("第1天") && Play.Has("第7天"));
        // In these tests AwardState[0] follows the login tab's claimable state and AwardState[1]
        // follows the daily missions.
        Assert.True(AwardGUI.AwardState[0]);
        int iCoins = PlayerManager.currRecord.Coins;
        Play.ClickText("领取");
        Play.Frames(1);
        Assert.Equal(iCoins + 500, PlayerManager.currRecord.Coins);
        Assert.False(Play.Has("领取"));
        Assert.False(AwardGUI.AwardState[0]);
        Assert.False(Play.Marked("ui_main_award"));

        // A restart on the same day keeps day 1 and restores the claimed flag, so nothing can be
        // claimed a second time.
        QuitAndRestart(0);
        Assert.Equal(1, RewardManager.iCurrLoginDay);
        Assert.True(RewardManager.hadGetCurrLoginAward);

        // An exit one day back moves the login on to day 2, which can then be claimed.
        QuitAndRestart(1);
        Assert.Equal(2, RewardManager.iCurrLoginDay);
        OpenAward();
        Play.ClickText("领取");
        Play.Frames(1);
        Assert.True(RewardManager.hadGetCurrLoginAward);
    }

    [Fact]
    public void ALevelUpMakesTheDailyMissionClaimable()
    {
        Play.NewGame();
        Play.SkipStory();
        DayMission mission = RewardManager.allDayMission.First(m => m.Type == DayMissionType.ELevelUpPlayer);
        // Mission state as these tests use it: -1 not reached, 0 claimable, 1 claimed.
        Assert.Equal(-1, mission.State);
        // Adding the full UpdateExperience amount is what raises the level.
        Control.playerManager.ModifyExp(PlayerManager.player.UpdateExperience);
        Assert.Equal(0, mission.State);
        Assert.True(AwardGUI.AwardState[1]);

        OpenAward();
        Play.ClickText("每日任务");
        Play.Frames(1);
        int iCoins = PlayerManager.currRecord.Coins;
        int iStone = PropsManager.GetPropsCount(1003);
        Play.ClickText("领取");
        Play.Frames(1);
        Assert.Equal(iCoins + 500, PlayerManager.currRecord.Coins);
        Assert.Equal(iStone + 1, PropsManager.GetPropsCount(1003));
        Assert.Equal(1, mission.State);
        Assert.True(Play.Has("已领取"));
    }

    private static void LoadLogin(string saved, bool sameDay)
    {
        Control.isHadRecord = true;
        // The saved login value is "day|flag", where the flag records whether that day was
        // claimed.
        PlayerPrefs.SetString(RecordId.LOGIN_DAY, saved);
        RewardManager.LoadMissionInfo(sameDay);
    }

    [Fact]
    public void TheLoginDayMovesOnOnlyAfterAClaimAndEndsAfterTheLastDay()
    {
        Play.NewGame();
        // On a new day, an unclaimed day 3 stays at day 3.
        LoadLogin("3|0", false);
        Assert.Equal(3, RewardManager.iCurrLoginDay);
        // On the same day, a claimed day 3 stays at 3 with nothing to claim; earlier days count as
        // got and later days do not.
        LoadLogin("3|1", true);
        Assert.Equal(3, RewardManager.iCurrLoginDay);
        Assert.False(AwardGUI.AwardState[0]);
        Assert.True(RewardManager.IsGetDayLoginAward(2) && !RewardManager.IsGetDayLoginAward(4));
        // A claimed last day on a new day moves to 8, past the final day, and leaves nothing
        // claimable.
        LoadLogin("7|1", false);
        Assert.Equal(8, RewardManager.iCurrLoginDay);
        Assert.False(AwardGUI.AwardState[0]);
    }

    [Fact]
    public void DailyMissionsComeBackOnTheSameDayOnlyAndMalformedEntriesAreSkipped()
    {
        Play.NewGame();
        Control.isHadRecord = true;
        // Entries are split on '|' and fields on ','. The test expects the well-formed entries to
        // be restored and the non-numeric entry, the short entry and the last entry to leave the
        // level-up mission at -1.
        PlayerPrefs.SetString(RecordId.DAY_MISSION_STATE, "2,1,1|x,1,1|1,5|1,3,0|4,0,7");
        RewardManager.LoadMissionInfo(true);
        DayMission dig = RewardManager.allDayMission.First(m => m.Type == DayMissionType.EDig);
        DayMission fuben = RewardManager.allDayMission.First(m => m.Type == DayMissionType.ECompleteFuben);
        Assert.Equal(1, dig.State);
        Assert.Equal(3, fuben.Value);
        Assert.Equal(0, fuben.State);
        Assert.Equal(-1, RewardManager.allDayMission.First(m => m.Type == DayMissionType.ELevelUpPlayer).State);

        // With false (a different day), every daily mission is reset to value 0 and state -1.
        RewardManager.LoadMissionInfo(false);
        Assert.True(RewardManager.allDayMission.All(m => m.Value == 0 && m.State == -1));
        Assert.False(AwardGUI.AwardState[1]);
    }

    [Fact]
    public void AchievementStepsGiveTheirRewardsInTurnAndAreRestored()
    {
        Play.NewGame();
        Play.SkipStory();
        AchievementMission dig = RewardManager.allAchieveMission.First(m => m.Type == AchievementType.EDig);
        // A single dig with the default amount makes the first step claimable.
        RewardManager.CheckAchieveMiisionCondition(AchievementType.EDig);
        Assert.Equal(0, dig.State);
        int iCoins = PlayerManager.currRecord.Coins;
        // Claiming step 0 pays 200 coins, moves to step 1 with a need of 10, and sets the state
        // back to -1.
        dig.HandleGetAward();
        Assert.Equal(iCoins + 200, PlayerManager.currRecord.Coins);
        Assert.Equal(1, dig.iCurrNeedIndex);
        Assert.Equal(10, dig.iNeed);
        Assert.Equal(-1, dig.State);
        // The earlier 1 plus these 9 gives 10, which meets the new need.
        RewardManager.CheckAchieveMiisionCondition(AchievementType.EDig, 9);
        Assert.Equal(0, dig.State);

        // Auto-claimed: granted at once.
        AchievementMission buy = RewardManager.allAchieveMission.First(m => m.Type == AchievementType.EBuyGoods);
        int iHad = PropsManager.GetPropsCount(1002);
        // This achievement is granted at once, without HandleGetAward.
        RewardManager.CheckAchieveMiisionCondition(AchievementType.EBuyGoods);
        Assert.Equal(iHad + 1, PropsManager.GetPropsCount(1002));
        Assert.Equal(1, buy.iCurrNeedIndex);

        RewardManager.SaveAchieveMissionData();
        // Appends two badly formed entries to the real save; the load must still restore the dig
        // step and leave ECompleteFuben at -1.
        PlayerPrefs.SetString(RecordId.ACHIEVEMENT_STATE, PlayerPrefs.GetString(RecordId.ACHIEVEMENT_STATE) + "|1,x,2|9,0,1");
        RewardManager.LoadMissionInfo(true);
        dig = RewardManager.allAchieveMission.First(m => m.Type == AchievementType.EDig);
        Assert.Equal(1, dig.iCurrNeedIndex);
        Assert.Equal(10, dig.Value);
        Assert.Equal(0, dig.State);
        Assert.Equal(-1, RewardManager.allAchieveMission.First(m => m.Type == AchievementType.ECompleteFuben).State);

        // Past the last step nothing is claimable.
        PlayerPrefs.SetString(RecordId.ACHIEVEMENT_STATE, "2,3,60");
        // This saved entry puts dig past its last step, and the state reads 1.
        RewardManager.LoadMissionInfo(true);
        Assert.Equal(1, RewardManager.allAchieveMission.First(m => m.Type == AchievementType.EDig).State);
    }
}
