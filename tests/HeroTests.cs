using System.Linq;
using ComponentEngine;
using UnityEngine;
using Xunit;

/// <summary>
/// The hero's jobs from the lobby as a player does them (experience, fashions, skills, pets, the
/// saved record), and the rules they rest on.
/// </summary>
public class HeroTests
{
    private static Player P
    {
        get { return PlayerManager.player; }
    }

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
        Assert.Equal(3, P.Level);
        Assert.Equal(0, P.CurExperience);
        Assert.True(PlayerManager.TotalScore > iScore);
        ClickDrawn("ui_main_head");
        Assert.True(Play.Has(string.Format("Lv.3 战斗力:{0} 生命:{1} 攻击:{2} 防御:{3}",
            PlayerManager.TotalScore, P.MaxHP, P.Attack, P.Defense)), EngineLoop.ScreenText());
        Assert.Equal(800 + 50, P.MaxHP);       // level row + 布头巾
    }

    [Fact]
    public void PuttingOnAFashionChangesTheStats()
    {
        StartInLobby();
        Grant(22, 1);
        int iHp = P.MaxHP, iDef = P.Defense;
        ClickDrawn("ui_main_head");
        Play.ClickText("穿上");
        Assert.Equal(22, FashionManagr.GetWornFashion(EFashionType.EHead).iId);
        Assert.Equal(iHp - 50 + 120, P.MaxHP);
        Assert.Equal(iDef + 10, P.Defense);
        Play.Frames(1);
        Assert.True(Play.Has(string.Format("Lv.1 战斗力:{0} 生命:{1} 攻击:{2} 防御:{3}",
            PlayerManager.TotalScore, P.MaxHP, P.Attack, P.Defense)), EngineLoop.ScreenText());
    }

    [Fact]
    public void UpgradingASkillSpendsItsCost()
    {
        StartInLobby();
        ClickDrawn("ui_main_skill");
        Assert.True(Play.Has("神龙摆尾 Lv.1") && Play.Has("600金币 成功率100%"));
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
        Assert.True(Play.Has("出战顺序: 小狼"));
        Play.ClickText("出战");
        Play.ClickText("首发");
        Play.Frames(1);
        Assert.True(Play.Has("出战顺序: 火狐 > 小狼"), EngineLoop.ScreenText());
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
        r.Coins = 1234;
        r.Ingot = 56;
        r.doubleDrop = true;
        r.canAutoFight = true;
        int iHp = P.MaxHP;
        Control.playerManager.SaveAllPlayerData();
        // A malformed skill entry is skipped; the others still load.
        PlayerPrefs.SetString(RecordId.SKILL_STATE, "x,1,9|103,1|" + PlayerPrefs.GetString(RecordId.SKILL_STATE));
        PlayerPrefs.Save();

        Play.Restart();
        r = PlayerManager.currRecord;
        Assert.Equal(2, P.Level);
        Assert.Equal(50, P.CurExperience);
        Assert.Equal(1234, r.Coins);
        Assert.Equal(56, r.Ingot);
        Assert.True(r.doubleDrop && r.canAutoFight && !r.doubleExp);
        Assert.Equal(2, PlayerManager.CurrQuickSkillItems[1].iCurrLevel);
        Assert.Equal(300, PlayerManager.CurrQuickSkillItems[1].iStrenNeed);
        Assert.Equal(1, PlayerManager.CurrQuickSkillItems[3].iState);
        Assert.Equal(1, PlayerManager.CurrQuickSkillItems[2].iCurrLevel);
        Assert.Equal(24, FashionManagr.GetWornFashion(EFashionType.ECloth).iId);
        Assert.Equal(iHp, P.MaxHP);
        Assert.Equal(new[] { 11, 12 }, PetManager.pets.Select(p => p.iPetId));
        Assert.False(Play.Has("ui_story_bg"));
    }

    [Fact]
    public void ExperienceRules()
    {
        StartInLobby();
        Control.playerManager.ModifyExp(30);
        // 350: 100 pays level 2, 200 pays level 3, 50 stays.
        Control.playerManager.ModifyExp(320);
        Assert.Equal(3, P.Level);
        Assert.Equal(50, P.CurExperience);
        Assert.Equal(300, P.UpdateExperience);
        Assert.Equal(70 + 10, P.Attack);        // level 3 row + 木剑

        Control.playerManager.ModifyExp(0);
        Control.playerManager.ModifyExp(-40);
        Assert.Equal(50, P.CurExperience);

        PlayerManager.currRecord.doubleExp = true;
        Grant(PropsManager.EXPERIENCE, 100);
        Assert.Equal(250, P.CurExperience);

        // The top level freezes: -1 marks it and later grants add nothing.
        Control.playerManager.ModifyExp(100000);
        Assert.Equal(10, P.Level);
        Assert.Equal(-1, P.CurExperience);
        Assert.Equal(-1, P.UpdateExperience);
        Control.playerManager.ModifyExp(500);
        Assert.Equal(10, P.Level);
        Assert.Equal(-1, P.CurExperience);
    }

    [Fact]
    public void FashionAttributesAreSummed()
    {
        StartInLobby();
        // Worn at start: 布头巾 hp+50, 布衣 def+10, 木剑 atk+10.
        Assert.Equal(650, P.MaxHP);
        Assert.Equal(50 + 10, P.Attack);
        Grant(22, 1);
        FashionManagr.PutOnFashion(22);         // hp+120 def+10 in place of hp+50
        Assert.Equal(600 + 120, P.MaxHP);
        Assert.Equal(25 + 10 + 10, P.Defense);
        AffectAttr hp = FashionManagr.sumRealAttrList.Single(a => a.eAttrType == EnumAttrType.iMaxHp);
        AffectAttr def = FashionManagr.sumRealAttrList.Single(a => a.eAttrType == EnumAttrType.iDefense);
        Assert.Equal(120, hp.AffectValue);
        Assert.Equal(20, def.AffectValue);

        // An empty slot is a null entry and adds nothing.
        FashionManagr.GetWornFashion(EFashionType.EHead).isWorn = false;
        Control.playerManager.InitPlayersData();
        Assert.Contains(null, FashionManagr.sumAttrList);
        Assert.Equal(600, P.MaxHP);
        Assert.Equal(10, FashionManagr.sumRealAttrList.Single(a => a.eAttrType == EnumAttrType.iDefense).AffectValue);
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
        Assert.Equal(1, PlayerManager.CurrQuickSkillItems[3].iState);
    }

    [Fact]
    public void SlotSixCarriesTheMagicSwordSkillOnlyWhileTheLevelHasOne()
    {
        StartInLobby();
        EnterLevel("黑风寨");
        int iMagic = Control.sceneManager.MagicSkillId;
        Assert.True(iMagic > 0);
        Assert.Equal(iMagic, PlayerManager.playerState.GetSkillAt(6).iBaseSkillId);
        Assert.Equal(102, PlayerManager.playerState.GetSkillAt(1).iBaseSkillId);
        // The player's own slot keeps its skill, so it is what is saved.
        Assert.Equal(107, PlayerManager.CurrQuickSkillItems[6].iBaseSkillID);

        // A level without one keeps the slot's own skill.
        Control.sceneManager.ExistFuben();
        Play.Wait(2f);
        EnterLevel("青石村");
        Assert.Equal(0, Control.sceneManager.MagicSkillId);
        Assert.Equal(107, PlayerManager.playerState.GetSkillAt(6).iBaseSkillId);
    }

    [Fact]
    public void ThePetOrderDecidesTheBattlePet()
    {
        StartInLobby();
        // The first pet owned goes into battle; later ones wait, and the lobby flags them.
        Assert.Equal(new[] { 11 }, PetManager.pets.Select(p => p.iPetId));
        Grant(12, 1);
        Grant(12, 1);
        Assert.Single(PetManager.pets);
        Assert.True(PetManager.SetBattle(12, true));
        Assert.False(PetManager.SetBattle(13, true));
        PetManager.ChangeCurrBattlePet(0);
        Assert.Equal(11, PetManager.pets[0].iPetId);

        EnterLevel("青石村");
        Assert.True(PetManager.hadBattlePet);
        Assert.Equal(BattlePet.UNIT_ID_BASE + 11, PetManager.pets[0].unitCore.iRealId);
        Assert.Null(PetManager.pets[1].unitCore);
        // Changing in a level brings the new first pet in and takes the old one out.
        DomeUnitCore wolf = PetManager.pets[0].unitCore;
        PetManager.ChangeCurrBattlePet(1);
        Assert.Equal(12, PetManager.pets[0].iPetId);
        Assert.NotNull(PetManager.pets[0].unitCore);
        Assert.DoesNotContain(wolf, SceneManager.sceneCore.Units);
        // The current pet dies: it stays grey and the next living one comes in.
        PetManager.HandleCurrPetDeath(PetManager.pets[0].unitCore.iRealId);
        Assert.Equal(11, PetManager.pets[0].iPetId);
        Assert.True(PetManager.pets[1].isDead);
        Assert.NotNull(PetManager.pets[0].unitCore);
    }
}
