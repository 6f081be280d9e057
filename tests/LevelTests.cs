using System;
using System.Linq;
using ComponentEngine;
using UnityEngine;
using Xunit;

/// <summary>
/// The level flow as a player meets it: choose a level, fight it to a win, a loss by time or by
/// death, pause it; and the rules the results rest on (stars, first-clear reward, relives).
/// </summary>
public class LevelTests
{
    private const int RESULTS = 53;

    private static void NewLobby()
    {
        Play.NewGame();
        Play.SkipStory();
    }

    private static void Enter(string strLevel)
    {
        Play.ClickText("ui_main_fight");
        Play.Frames(2);
        Play.ClickText(strLevel);
        Until(() => Control.gameStatus == Control.STATUS_GAMELOOP && PlayerManager.IsInFuben, 30);
        Play.Frames(2);
    }

    private static bool Until(Func<bool> done, int iMaxFrames)
    {
        for (int i = 0; i < iMaxFrames && !done(); i++)
            EngineLoop.Frame();
        return done();
    }

    // Taps the attack button until done; false if it never came.
    private static bool AttackUntil(Func<bool> done, int iMaxTaps = 600)
    {
        for (int i = 0; i < iMaxTaps && !done(); i++)
        {
            EngineLoop.Click(890, 570);
            Play.Frames(1);
        }
        return done();
    }

    private static bool Results()
    {
        return Control.guiManager.FindGUI(RESULTS) != null;
    }

    private static void Immortal()
    {
        PlayerManager.playerFightAttr.iMaxHp = PlayerManager.playerFightAttr.iCurrHp = 1000000;
    }

    // After both waves of the first partition are out, so that the pet cannot end the level.
    private static void EnemiesHp(int iHp)
    {
        Until(() => SceneManager.sceneCore.iCurrBornPosIndex >= 12, 30 * 6);
        foreach (DomeUnitCore u in SceneManager.sceneCore.Units.Where(u => u.isEnemy))
            u.CombatPart.iMaxHp = u.CombatPart.iCurrHp = iHp;
    }

    [Fact]
    public void ChooseListsLevelsWithStarsClosesAndEnters()
    {
        NewLobby();
        Play.ClickText("ui_main_fight");
        Play.Frames(2);
        Assert.True(Play.Has("青石村") && Play.Has("黑风寨") && Play.Has("守护粮仓") && Play.Has("攻破营寨"));
        Assert.True(Play.Has("☆☆☆"));
        Play.ClickText("返  回");
        Play.Frames(2);
        Assert.False(Play.Has("青石村"));
        Assert.Null(Control.guiManager.FindGUI((int)EGUIWindow.ChooseFubenGUI));

        Enter("青石村");
        Assert.Equal(101, SceneManager.sceneCore.iBaseId);
        Assert.True(Play.Has("波数1/2"));
    }

    [Fact]
    public void FightHudShowsConditionsHidesThemAndTapAttacks()
    {
        NewLobby();
        Enter("青石村");
        Assert.True(Play.Has("限时120秒") && Play.Has("90秒内通关 0/90") && Play.Has("血量高于50% 100%"));
        // Hidden after 4 s, then slid away.
        Play.Wait(5);
        Assert.False(Play.Has("通关关卡 "));
        EngineLoop.Click(305, 395);
        Play.Wait(1f);
        Assert.True(Play.Has("通关关卡 "));
        // Counting down under the time limit.
        Assert.Contains(EngineLoop.Drawn, d => d.kind == "label" && d.text.StartsWith("01:5"));

        int iHp = SceneManager.sceneCore.Units.Where(u => u.isEnemy).Sum(u => u.CombatPart.iCurrHp);
        EngineLoop.Click(890, 570);
        Play.Frames(1);
        Assert.True(SceneManager.sceneCore.Units.Where(u => u.isEnemy).Sum(u => u.CombatPart.iCurrHp) < iHp);

        // Cooldowns reset: the buttons still draw and a skill cools down again.
        Control.fightGUI.ResetSkillCold();
        EngineLoop.Click(770, 590);
        Play.Frames(1);
        Assert.True(Play.Has("skill_102_gray"));
        // A quick list shorter than the seven slots: the empty slot takes no tap.
        Control.fightGUI.ResetCurrSkillItem();
        for (int i = 0; i < 6; i++)
            Control.fightGUI.AddCurrSkillItem(PlayerManager.player.skillItems[i]);
        EngineLoop.Click(910, 360);
        Play.Frames(1);
    }

    [Fact]
    public void NormalLevelWavesPartitionsResultsAndBackToTown()
    {
        NewLobby();
        Enter("青石村");
        Immortal();
        bool bSecondPartition = false;
        Assert.True(AttackUntil(() =>
        {
            bSecondPartition |= SceneManager.sceneCore.iCurrPartition == 2;
            return Results();
        }));
        Assert.True(bSecondPartition);
        Play.Frames(2);
        Assert.True(Play.Has("通关关卡") && Play.Has("确  定") && Play.Has("双倍\n奖励"));
        // The results lie on a black backdrop.
        Assert.Equal("ui_black_bg", EngineLoop.Drawn[EngineLoop.Drawn.FindIndex(d => d.text == "ui_complete_bg") - 1].text);
        Assert.Equal(3, ChooseFubenGUI.GetSceneApp(101));

        Play.ClickText("确  定");
        Play.Frames(2);
        Play.ClickText("返回城镇");
        Assert.True(Until(() => Control.guiManager.FindGUI((int)EGUIWindow.EWdt_MainGUI) != null, 30));
        Assert.False(PlayerManager.IsInFuben);
        Play.ClickText("ui_main_fight");
        Play.Frames(2);
        Assert.True(Play.Has("★★★"));
    }

    [Fact]
    public void TowerLevelsEndByGuardTimeAndByLastTower()
    {
        NewLobby();
        Enter("守护粮仓");
        Immortal();
        Assert.True(AttackUntil(Results, 30 * 70 / 3));
        Assert.True(SceneManager.hadFinishFuben);

        Play.ClickText("确  定");
        Play.Frames(2);
        Play.ClickText("返回城镇");
        Until(() => Control.guiManager.FindGUI((int)EGUIWindow.EWdt_MainGUI) != null, 30);
        Enter("攻破营寨");
        Immortal();
        Assert.True(AttackUntil(Results));
        Assert.True(SceneManager.hadFinishFuben);
        Assert.DoesNotContain(SceneManager.sceneCore.Units, u => u.uType == EUnitType.ETower && !u.IsDead);
    }

    [Fact]
    public void TimeOutFailsAndLeavesByItself()
    {
        NewLobby();
        Enter("青石村");
        Immortal();
        EnemiesHp(1000000);
        Assert.True(Until(Results, 30 * 125));
        Assert.False(SceneManager.hadFinishFuben);
        Assert.False(Play.Has("确  定"));
        Assert.True(Until(() => Play.Has("返回城镇"), 30 * 5));
        Assert.Equal(0, ChooseFubenGUI.GetSceneApp(101));
    }

    [Fact]
    public void DeathOpensReliveWhileRelivesRemainThenFails()
    {
        NewLobby();
        Enter("青石村");
        EnemiesHp(1000000);
        // The level allows two relives.
        for (int i = 1; i <= 2; i++)
        {
            Assert.True(Until(() => Play.Has("复  活"), 30 * 60));
            Play.ClickText("复  活");
            Play.Frames(2);
            Assert.Equal(i, Control.sceneManager.ReliveTime);
            Assert.False(PlayerManager.playerState.IsDead);
        }
        Assert.True(Until(() => PlayerManager.playerState.IsDead, 30 * 60));
        Assert.True(Until(Results, 30 * 6));
        Assert.False(Play.Has("复  活"));
        Assert.False(SceneManager.hadFinishFuben);

        // The exit question, up while the failure screen's time runs out, only holds its leaving back.
        EngineLoop.Key(KeyCode.Escape);
        Play.Wait(5);
        Assert.False(Play.Has("返回城镇"));
        Play.ClickText("取消");
        Assert.True(Until(() => Play.Has("返回城镇"), 30));
    }

    [Fact]
    public void PauseStopsTheFightContinuesRestartsAndLeaves()
    {
        NewLobby();
        // The pause button shows once the guide level has been cleared.
        ChooseFubenGUI.ModifySceneApp(ChooseFubenGUI.iGuideScene, 1);
        Enter("青石村");
        Play.Frames(20);
        EngineLoop.Click(825, 45);
        Play.Frames(1);
        Assert.True(Control.IsPause && Play.Has("继续游戏"));
        int iHp = PlayerManager.playerFightAttr.iCurrHp;
        int iWave = SceneManager.sceneCore.iCurrBornPosIndex;
        Play.Wait(8);
        Assert.Equal(iHp, PlayerManager.playerFightAttr.iCurrHp);
        Assert.Equal(iWave, SceneManager.sceneCore.iCurrBornPosIndex);
        Play.ClickText("继续游戏");
        Play.Wait(3);
        Assert.False(Control.IsPause);
        Assert.True(PlayerManager.playerFightAttr.iCurrHp < iHp);

        EngineLoop.Click(825, 45);
        Play.Frames(1);
        Play.ClickText("重新开始");
        Play.Frames(5);
        Assert.Equal(Control.STATUS_GAMELOOP, Control.gameStatus);
        Assert.False(Control.IsPause);
        Assert.Equal(PlayerManager.playerFightAttr.iMaxHp, PlayerManager.playerFightAttr.iCurrHp);
        Assert.Equal(11, SceneManager.sceneCore.iCurrBornPosIndex);

        EngineLoop.Click(825, 45);
        Play.Frames(1);
        Play.ClickText("退出关卡");
        Assert.True(Until(() => Control.guiManager.FindGUI((int)EGUIWindow.EWdt_MainGUI) != null, 30));
        Assert.False(PlayerManager.IsInFuben || Control.IsPause);
    }

    // First-clear reward (10 ingots in 青石村) only for a clear with all three conditions, once;
    // doubled with the double drop.
    [Fact]
    public void FirstClearRewardNeedsAllThreeConditionsAndComesOnce()
    {
        NewLobby();
        int[] aExpect = { 0, 20, 0 };
        for (int i = 0; i < aExpect.Length; i++)
        {
            PlayerManager.currRecord.doubleDrop = i == 1;
            Enter("青石村");
            Immortal();
            // A clear after 90 s misses the "90秒内通关" condition.
            if (i == 0)
            {
                EnemiesHp(1000000);
                Play.Wait(86);
                EnemiesHp(1);
            }
            int iIngot = PlayerManager.currRecord.Ingot;
            Assert.True(AttackUntil(Results));
            Assert.Equal(aExpect[i], PlayerManager.currRecord.Ingot - iIngot);
            Assert.Equal(i == 0 ? 2 : 3, ChooseFubenGUI.GetSceneApp(101));
            Play.Frames(2);
            Play.ClickText("确  定");
            Play.Frames(2);
            Play.ClickText("返回城镇");
            Until(() => Control.guiManager.FindGUI((int)EGUIWindow.EWdt_MainGUI) != null, 30);
        }

        // The stars are saved and come back with the record.
        Control.playerManager.SaveAllPlayerData();
        Play.Restart();
        Assert.Equal(3, ChooseFubenGUI.GetSceneApp(101));
    }
}
