using System.Collections.Generic;
using System.Linq;
using ComponentEngine;
using UnityEngine;
using Xunit;

/// <summary>
/// The fight of a level on its own, and the wave, partition and boss rules of the monster manager
/// that SceneManager drives (levels 101 normal: waves 11, 12 then partition 2; 102 boss at 12).
/// </summary>
public class EngineTests
{
    private const int NORMAL = 101;
    private const int BOSS = 102;

    // A player in the lobby who enters a level through the level list.
    private static void EnterLevel(int sceneId)
    {
        Play.NewGame();
        Play.SkipStory();
        Control.guiManager.OpenGUI(new ChooseFubenGUI(0, 0));
        Play.Frames(2);
        Play.ClickText(sceneId == NORMAL ? "青石村" : "黑风寨");
        Play.Frames(10);
        Assert.Equal(sceneId, SceneManager.sceneCore.iBaseId);
        Assert.Equal(Control.STATUS_GAMELOOP, Control.gameStatus);
    }

    private static List<DomeUnitCore> Living(EUnitType type)
    {
        return SceneManager.sceneCore.Units.Where(u => u.uType == type && !u.IsDead).ToList();
    }

    // The normal attack, as the HUD's first skill button sends it.
    private static void Attack()
    {
        SkillItem attack = PlayerManager.CurrQuickSkillItems[0];
        SceneManager.sceneCore.ReceiveAttackInput(attack.iBaseSkillID, attack.iType);
    }

    // The player's next normal attack finishes this unit: it is the nearest and has 1 hp left.
    private static void Kill(DomeUnitCore unit)
    {
        PlayerManager.playerPos.CurrPosition = unit.Position.CurrPosition;
        unit.CombatPart.iCurrHp = 1;
        Attack();
        Assert.True(unit.IsDead);
    }

    [Fact]
    public void ThePetComesAlongAndTheHeroWalks()
    {
        EnterLevel(NORMAL);
        Assert.True(PetManager.pets[0].unitCore != null);

        // The joystick held to the right walks the hero.
        float x = PlayerManager.playerPos.CurrPosition.x;
        EngineLoop.Press(190, 520);
        Play.Frames(15);
        EngineLoop.Release();
        Play.Frames(1);
        Assert.NotEqual(x, PlayerManager.playerPos.CurrPosition.x);
    }

    [Fact]
    public void WavesComeByTimeAndTheNextPartitionOpensWhenOneMonsterIsLeft()
    {
        EnterLevel(NORMAL);
        Assert.Equal(3, Living(EUnitType.EMonster).Count);
        Assert.Equal(11, SceneManager.sceneCore.iCurrBornPosIndex);

        // Clearing a wave early does not bring the next one before its time.
        foreach (DomeUnitCore unit in Living(EUnitType.EMonster))
        {
            Kill(unit);
        }
        Assert.Equal(1, SceneManager.sceneCore.iCurrPartition);
        Assert.Empty(Living(EUnitType.EMonster));
        Assert.False(SceneManager.hadFinishFuben);

        Play.Wait(MonsterManager.BORN_MONSTER_DURATION + 0.5f);
        Assert.Equal(12, SceneManager.sceneCore.iCurrBornPosIndex);
        List<DomeUnitCore> wave2 = Living(EUnitType.EMonster);
        Assert.Equal(2, wave2.Count);
        Assert.All(wave2, u => Assert.Equal(2, u.iBaseId));

        // No 13th position: no further wave; with one monster left partition 2 opens early.
        Kill(wave2[0]);
        Assert.Equal(2, SceneManager.sceneCore.iCurrPartition);
        Assert.Equal(21, SceneManager.sceneCore.iCurrBornPosIndex);
        Assert.Equal(4, Living(EUnitType.EMonster).Count);
        Play.Frames(2);
        Assert.True(Play.Has("波数2/2"));

        // The last partition cleared wins the level, the straggler of partition 1 included.
        foreach (DomeUnitCore unit in Living(EUnitType.EMonster))
        {
            Assert.False(SceneManager.hadFinishFuben);
            Kill(unit);
        }
        Assert.True(SceneManager.hadFinishFuben);
    }

    [Fact]
    public void TheBossDeathWinsTheBossLevelAndDropsItsReward()
    {
        EnterLevel(BOSS);
        Assert.Empty(Living(EUnitType.EBoss));
        Assert.Null(SceneManager.sceneCore.NearestBoss);

        Play.Wait(MonsterManager.BORN_MONSTER_DURATION + 0.5f);
        DomeUnitCore boss = Living(EUnitType.EBoss).Single();
        Assert.Equal((int)CheckpointType.EBoss, boss.iSmallType);
        Assert.Same(boss, SceneManager.sceneCore.NearestBoss);

        Kill(boss);
        Assert.True(SceneManager.hadFinishFuben);
        // The minions still stand; the boss alone ends the level.
        Assert.Equal(2, Living(EUnitType.EMonster).Count);
        // The boss reward (1303) always gives coins.
        Assert.Contains(Control.sceneManager.DropProps, p => p.iTempleteId == 1 && p.iCurrStack > 0);

        // Taps in the slow motion after the win strike nothing.
        List<DomeUnitCore> minions = Living(EUnitType.EMonster);
        minions.ForEach(u => u.CombatPart.iCurrHp = 1);
        PlayerManager.playerPos.CurrPosition = minions[0].Position.CurrPosition;
        int iDrops = Control.sceneManager.DropProps.Count;
        for (int i = 0; i < 6; i++)
        {
            EngineLoop.Click(890, 570);
            Play.Wait(0.6f);
        }
        Assert.Equal(2, Living(EUnitType.EMonster).Count);
        Assert.Equal(iDrops, Control.sceneManager.DropProps.Count);
    }
}
