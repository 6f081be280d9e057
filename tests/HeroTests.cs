using System.Linq;
using ComponentEngine;
using UnityEngine;
using Xunit;

/// <summary>
/// The hero's jobs as a player does them from the lobby, and the rules they rest on.
/// </summary>
public class HeroTests
{
    private static Player P { get { return PlayerManager.player; } }

    private static void ClickDrawn(string name)
    {
        EngineLoop.DrawItem d = EngineLoop.Drawn.LastOrDefault(x => x.text == name);
        Assert.True(d != null, name + " is not on the screen:\n" + EngineLoop.ScreenText());
        EngineLoop.Click(d.rect.x + d.rect.width / 2, d.rect.y + d.rect.height / 2);
        Play.Frames(1);
    }

    private static void Grant(int id, int count)
    {
        Props[] props = null;
        PropsManager.HandleGetProps(ref props, id, count, false, string.Empty, 1);
    }

    private static string Header()
    {
        return string.Format("Lv.{0} 战斗力:{1} 生命:{2} 攻击:{3} 防御:{4}", P.Level, PlayerManager.TotalScore, P.MaxHP, P.Attack, P.Defense);
    }

    private static int Sum(EnumAttrType type)
    {
        return FashionManagr.sumRealAttrList.Single(a => a.eAttrType == type).AffectValue;
    }

    private static void StartInLobby()
    {
        Play.NewGame();
        Play.SkipStory();
    }

    private static void EnterLevel(string name)
    {
        ClickDrawn("ui_main_fight");
        ClickDrawn(name);
        Play.Wait(2f);
        Assert.True(PlayerManager.IsInFuben && PlayerManager.playerState != null);
    }

    [Fact]
    public void ExperienceFromARewardRaisesLevelStatsAndScore()
    {
        StartInLobby();
        int iScore = PlayerManager.TotalScore;
        Grant(PropsManager.EXPERIENCE, 300);    // 100 for level 2, 200 for level 3
        Assert.True(P.Level == 3 && P.CurExperience == 0 && PlayerManager.TotalScore > iScore);
        ClickDrawn("ui_main_head");
        Assert.True(Play.Has(Header()));
    }

    [Fact]
    public void PuttingOnAFashionChangesTheStats()
    {
        StartInLobby();
        Grant(22, 1);
        int iHp = P.MaxHP, iDef = P.Defense;
        ClickDrawn("ui_main_head");
        Assert.True(Play.Marked("ui_main_head"));
        Play.ClickText("穿上");
        Assert.Equal(22, FashionManagr.GetWornFashion(EFashionType.EHead).iId);
        Assert.Equal(iHp - 50 + 120, P.MaxHP);
        Assert.Equal(iDef + 10, P.Defense);
        Play.Frames(1);
        Assert.True(Play.Has(Header()));
        Assert.False(Play.Marked("ui_main_head"));
    }

    [Fact]
    public void UpgradingASkillSpendsItsCost()
    {
        StartInLobby();
        ClickDrawn("ui_main_skill");
        Play.ClickText("升级");                 // the last row with one: 神龙摆尾
        Play.Frames(1);
        Assert.Equal(400, PlayerManager.currRecord.Coins);
        Assert.True(Play.Has("神龙摆尾 Lv.2") && Play.Has("800金币 成功率100%"));
    }

    [Fact]
    public void ThePetScreenSetsTheBattleOrder()
    {
        StartInLobby();
        Grant(12, 1);
        ClickDrawn("ui_main_pet");
        Play.ClickText("出战");
        Play.ClickText("首发");
        Play.Frames(1);
        Assert.True(Play.Has("出战顺序: 火狐 > 小狼"));
        Assert.Equal(new[] { 12, 11 }, PetManager.pets.Select(p => p.iPetId));
    }

    [Fact]
    public void TheRecordComesBackAfterARestart()
    {
        StartInLobby();
        Grant(PropsManager.EXPERIENCE, 150);
        SkillGUI.Upgrade(1);
        Control.playerManager.HandleGetSkill(104);
        Grant(24, 1);
        FashionManagr.PutOnFashion(24);
        Grant(12, 1);
        PetManager.SetBattle(12, true);
        Record r = PlayerManager.currRecord;
        r.Coins = 1234; r.Ingot = 56; r.doubleDrop = true; r.canAutoFight = true;
        int iHp = P.MaxHP;
        Control.playerManager.SaveAllPlayerData();
        // A malformed skill entry is skipped whole; the others still load.
        PlayerPrefs.SetString(RecordId.SKILL_STATE, "x,1,9|103,1|" + PlayerPrefs.GetString(RecordId.SKILL_STATE) + "|102,x,5");
        PlayerPrefs.Save();

        Play.Restart();
        r = PlayerManager.currRecord;
        Assert.True(P.Level == 2 && P.CurExperience == 50);
        Assert.True(r.Coins == 1234 && r.Ingot == 56 && r.doubleDrop && r.canAutoFight && !r.doubleExp);
        Assert.Equal(2, PlayerManager.CurrQuickSkillItems[1].iCurrLevel);
        Assert.Equal(1, PlayerManager.CurrQuickSkillItems[3].iState);
        Assert.Equal(24, FashionManagr.GetWornFashion(EFashionType.ECloth).iId);
        Assert.Equal(iHp, P.MaxHP);
        Assert.Equal(new[] { 11, 12 }, PetManager.pets.Select(p => p.iPetId));
    }

    [Fact]
    public void ExperienceRules()
    {
        StartInLobby();
        Control.playerManager.ModifyExp(-40);
        Assert.Equal(0, P.CurExperience);

        PlayerManager.currRecord.doubleExp = true;
        Grant(PropsManager.EXPERIENCE, 40);
        Assert.Equal(80, P.CurExperience);

        // The top level freezes: -1 marks it and later grants add nothing.
        Control.playerManager.ModifyExp(100000);
        Assert.True(P.Level == 10 && P.CurExperience == -1 && P.UpdateExperience == -1);
        Control.playerManager.ModifyExp(500);
        Assert.True(P.Level == 10 && P.CurExperience == -1);
    }

    [Fact]
    public void AnEmptyFashionSlotAddsNothing()
    {
        StartInLobby();
        // Worn at start: 布头巾 hp+50, 布衣 def+10, 木剑 atk+10. An empty slot is a null entry.
        FashionManagr.GetWornFashion(EFashionType.EHead).isWorn = false;
        Control.playerManager.InitPlayersData();
        Assert.Contains(null, FashionManagr.sumAttrList);
        Assert.Equal(600, P.MaxHP);
        Assert.Equal(10, Sum(EnumAttrType.iDefense));
    }

    [Fact]
    public void ASkillUnlockedTwiceRegistersOnce()
    {
        StartInLobby();
        DomeUnitCore unit = PlayerManager.playerState;
        Assert.Null(unit.GetSkill(104));
        Control.playerManager.HandleGetSkill(104);
        Assert.Equal(104, unit.GetSkillAt(3).iBaseSkillId);

        // A second unlock leaves what the unit holds in that slot alone.
        SkillData marker = new SkillData();
        marker.iPos = 3;
        unit.AddSkillData(marker);
        Control.playerManager.HandleGetSkill(104);
        Assert.Same(marker, unit.GetSkillAt(3));
    }

    [Fact]
    public void SlotSixCarriesTheMagicSwordSkillOnlyWhileTheLevelHasOne()
    {
        StartInLobby();
        EnterLevel("黑风寨");
        int iMagic = Control.sceneManager.MagicSkillId;
        Assert.True(iMagic > 0);
        Assert.Equal(iMagic, PlayerManager.playerState.GetSkillAt(6).iBaseSkillId);
        Assert.Equal(107, PlayerManager.CurrQuickSkillItems[6].iBaseSkillID);   // saved as it was
        // A skill with a use cost takes its prop on each use.
        SceneManager.sceneCore.ReceiveAttackInput(106, 0);
        Assert.Equal(4, PropsManager.GetPropsCount(1002));

        // A level without one keeps the slot's own skill.
        Control.sceneManager.ExistFuben();
        Play.Wait(2f);
        EnterLevel("青石村");
        Assert.Equal(107, PlayerManager.playerState.GetSkillAt(6).iBaseSkillId);
    }

    [Fact]
    public void ThePetOrderDecidesTheBattlePet()
    {
        StartInLobby();
        // The first pet owned goes into battle; later ones wait.
        Assert.Equal(new[] { 11 }, PetManager.pets.Select(p => p.iPetId));
        Grant(12, 1);
        Grant(12, 1);
        Assert.True(PetManager.SetBattle(12, true));
        Assert.False(PetManager.SetBattle(13, true));
        PetManager.ChangeCurrBattlePet(0);      // the current one: nothing changes

        EnterLevel("青石村");
        Assert.True(PetManager.hadBattlePet && PetManager.pets[1].unitCore == null);
        Assert.Equal(BattlePet.UNIT_ID_BASE + 11, PetManager.pets[0].unitCore.iRealId);
        // In a level the new first pet comes in and the old one goes out.
        DomeUnitCore wolf = PetManager.pets[0].unitCore;
        PetManager.ChangeCurrBattlePet(1);
        Assert.True(PetManager.pets[0].iPetId == 12 && PetManager.pets[0].unitCore != null);
        Assert.DoesNotContain(wolf, SceneManager.sceneCore.Units);
        // The current pet dies: the next living one comes in.
        PetManager.HandleCurrPetDeath(PetManager.pets[0].unitCore.iRealId);
        Assert.True(PetManager.pets[0].iPetId == 11 && PetManager.pets[0].unitCore != null && PetManager.pets[1].isDead);
        // A tap on the dead pet's icon leaves the living one fighting.
        DomeUnitCore living = PetManager.pets[0].unitCore;
        EngineLoop.Click(42, 232);
        Play.Frames(1);
        Assert.True(PetManager.pets[0].iPetId == 11 && SceneManager.sceneCore.Units.Contains(living));
    }
}
