/*
 * Holds the current player's record, level table, attribute factors and quick-bar skills in static
 * fields, so every instance of this class shares one state, and turns them into the player's
 * combat numbers. LoadPlayerData has to run first: it fills allCreatePlayer, playerLevelData,
 * iMaxPlayerLevel and attrFactor from .dat tables. CreateRecord or LoadRecordData then picks the
 * first creatable actor and, for a saved game, restores level, experience, currency and skill
 * states from PlayerPrefs. CalcPlayersAttr sets stats from the level row plus fashion bonuses,
 * LoadScenePlayers builds the spawn data, ModifyExp handles level-ups, and SaveAllPlayerData
 * writes everything back.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections.Generic;
using ComponentEngine;

public class PlayerManager
{
    public static GameObject playerGameObject;
    public static ComponentEngine.PositionComponent playerPos;
    public static ComponentEngine.DomeUnitCore playerState;
    public static ComponentEngine.CombatPartComponent playerFightAttr;
    /// <summary>
    /// Points at currRecord.currPlayer once a record is created or loaded; the attribute,
    /// experience and save methods all read and write this object.
    /// </summary>
    public static Player player;                                               //当前玩家战斗属性
    public static Record currRecord;                                           //当前存档信息
    static bool isInFuben = false;

    /// <summary>
    /// Copy of player.EuqipTotalScore, refreshed at the end of each CalcPlayersAttr run.
    /// </summary>
    public static int TotalScore;                                               //用于排行榜的屌丝评分



    public static Transform CurrControlPlayerTrans;

    /// <summary>
    /// Highest iLevel found in the level table by LoadActorLevelData; stays 0 if that table never
    /// loads.
    /// </summary>
    static int iMaxPlayerLevel;

    /// <summary>
    /// Filled only when the whole actor table reads without an exception; CreateRecord and
    /// LoadRecordData both take element 0.
    /// </summary>
    static Player[] allCreatePlayer;                                           //当前可以选择的角色属性
    static List<LevelUpData> playerLevelData;                                  //角色升级属性数据
    /// <summary>
    /// Keyed by attribute type; when the factor table repeats a type, the last value read wins.
    /// Created empty before the file check, so a missing file leaves it empty rather than null.
    /// </summary>
    static Dictionary<EnumAttrType,float> attrFactor;                          //角色属性系数

    /// <summary>
    /// Set to player.skillItems, so changes made through this array are the ones
    /// SavePlayerSkillData writes out.
    /// </summary>
    static SkillItem[] currQuickSkillItems;
    public static SkillItem[] CurrQuickSkillItems
    {
        get { return currQuickSkillItems; }
    }

    /// <summary>
    /// Types missing from the factor table give 0, the same as a factor of 0 in the score sum.
    /// </summary>
    public float GetAttrFactor(ComponentEngine.EnumAttrType type)
    {
        if (attrFactor.ContainsKey(type))
        { return attrFactor[type]; }
        return 0;
    }
        

    #region 普通属性
    public static bool IsInFuben
    {
        get { return isInFuben; }
        set { isInFuben = value; }
    }

    //第一次进游戏时加载默认属性
    public void CreateRecord()
    {
        // Starts a new game: it builds a record on the first creatable actor, points the quick-bar
        // array at that actor's skills, initialises its scene, props and fashion, and only then
        // computes attributes, because InitPlayersData reads the fashion totals set up just before
        // it.
        isInFuben = false;
        currRecord = new Record();
        currRecord.currPlayer = allCreatePlayer[0];
        player = currRecord.currPlayer;

        currQuickSkillItems = player.skillItems;
 
        //启动游戏时（第一次）提交状态
        Control.netManager.A_SL(NetManager.LogType.EControlNoMask, 0, (byte)NetManager.CtrlMask.EControlPlayer, 1, "");
        // Scene, props and fashion setup must follow the player assignment, since each call runs
        // on the current player.
        player.InitScene();
        player.CreateRecordProps();//设置宠物，道具

        player.CreateRecordFashion();
        InitPlayersData();
    }

    /// <summary>
    /// 初始化技能数据
    /// </summary>
    public void InitFightSkillData()
    {
        // Rebuilds the fight GUI's skill list from the quick bar, and registers a SkillData with
        // playerState only for slots whose iState is above 0. Nothing happens while either the
        // quick bar or playerState is missing.
        if (null == currQuickSkillItems || null == playerState)
            return;
        // Clears the GUI list first so repeated calls do not add the slots twice.
        Control.fightGUI.ResetCurrSkillItem();

        // A MagicSkillId above 0 takes the second branch, where the slot at index 6 is rebuilt
        // around that id.
        if (Control.sceneManager.MagicSkillId <= 0)// 注意：当魔剑传送有效时，不加载相关的传送技能
        {
            for (int i = 0; i < currQuickSkillItems.Length; i++)
            {
                Control.fightGUI.AddCurrSkillItem(SkillItem.Clone(currQuickSkillItems[i]));
                if (currQuickSkillItems[i].iState > 0)
                {
                    // The slot's index becomes iPos, so SkillData positions match quick-bar
                    // positions; the range comes from the base skill id.
                    SkillData sd = new SkillData();
                    sd.iBaseSkillId = currQuickSkillItems[i].iBaseSkillID;
                    sd.iRealSkillId = currQuickSkillItems[i].iTargetSkill;
                    sd.iPos = i;
                    sd.fColdTime = currQuickSkillItems[i].fColdTime;
                    sd.fAttackRange = FightManager.Instance.GetSkillRange(sd.iBaseSkillId);
                    playerState.AddSkillData(sd);
                }
            }
        }
        else
        {
            for (int i = 0; i < currQuickSkillItems.Length; i++)
            {
                // Only index 6 is substituted. Its clone keeps the slot's state and cooldown but
                // takes MagicSkillId as both base and target id. With fewer than seven slots the
                // branch never runs and every slot is added unchanged.
                if (i == 6)
                {
                    SkillItem item = SkillItem.Clone(currQuickSkillItems[i]);
                    item.iBaseSkillID = Control.sceneManager.MagicSkillId;
                    item.iTargetSkill = Control.sceneManager.MagicSkillId;
                    Control.fightGUI.AddCurrSkillItem(item);
                    if (currQuickSkillItems[i].iState > 0)
                    {
                        SkillData sd = new SkillData();
                        sd.iBaseSkillId = Control.sceneManager.MagicSkillId;
                        sd.iRealSkillId = Control.sceneManager.MagicSkillId;
                        sd.iPos = i;
                        sd.fColdTime = currQuickSkillItems[i].fColdTime;
                        sd.fAttackRange = FightManager.Instance.GetSkillRange(sd.iBaseSkillId);
                        playerState.AddSkillData(sd);
                    }
                    // Skips the normal handling below so slot 6 is not added twice.
                    continue;
                }
                Control.fightGUI.AddCurrSkillItem(SkillItem.Clone(currQuickSkillItems[i]));
                if (currQuickSkillItems[i].iState > 0)
                {
                    SkillData sd = new SkillData();
                    sd.iBaseSkillId = currQuickSkillItems[i].iBaseSkillID;
                    sd.iRealSkillId = currQuickSkillItems[i].iTargetSkill;
                    sd.iPos = i;
                    sd.fColdTime = currQuickSkillItems[i].fColdTime;
                    sd.fAttackRange = FightManager.Instance.GetSkillRange(sd.iBaseSkillId);
                    playerState.AddSkillData(sd);
                }
            }
        }
    }
    

    /// <summary>
    /// 初始化玩家属性
    /// </summary>
    /// <returns></returns>
    public bool InitPlayersData()
    {
        //初始化时装属性
        FashionManagr.InitFashionAttr();
        //计算玩家属性
        CalcPlayersAttr();
        return true;
    }

    /// <summary>
    /// 计算玩家属性(按实际属性值计算)
    /// </summary>
    public void CalcPlayersAttr()
    {
        //玩家等级不同，基础属性不同
        ReadPlayerLevelAttr(ref player);

        //根据时装既有属性变化时装
        CalculateFashionAttribute(ref player);

        //计算战斗力
        player.EuqipTotalScore = 0;
        // Only attribute types listed in both the factor table and this switch count toward the
        // score; other types in attrFactor are ignored.
        foreach (KeyValuePair<EnumAttrType, float> kv in attrFactor)
        {
            switch (kv.Key)
            {
                case ComponentEngine.EnumAttrType.iMaxHp:
                    // Each term is cast to int on its own, so fractions are dropped per attribute.
                    // For example 33 × 0.5 adds 16, not 16.5.
                    player.EuqipTotalScore += (int)((float)player.MaxHP * kv.Value);
                    break;
                case ComponentEngine.EnumAttrType.iMaxEnergy:
                    player.EuqipTotalScore += (int)((float)player.iMaxEnergy * kv.Value);
                    break;
                case ComponentEngine.EnumAttrType.iAttack:
                    player.EuqipTotalScore += (int)((float)player.Attack * kv.Value);
                    break;
                case ComponentEngine.EnumAttrType.iDefense:
                    player.EuqipTotalScore += (int)((float)player.Defense * kv.Value);
                    break;
                case ComponentEngine.EnumAttrType.iHit:
                    player.EuqipTotalScore += (int)((float)player.iHit * kv.Value);
                    break;
                case ComponentEngine.EnumAttrType.iPoFang:
                    player.EuqipTotalScore += (int)((float)player.iPoFang * kv.Value);
                    break;
                case ComponentEngine.EnumAttrType.iCrit:
                    player.EuqipTotalScore += (int)((float)player.iCrit * kv.Value);
                    break;
                case ComponentEngine.EnumAttrType.iTenacity:
                    player.EuqipTotalScore += (int)((float)player.iTenacity * kv.Value);
                    break;
                case ComponentEngine.EnumAttrType.iDodge:
                    player.EuqipTotalScore += (int)((float)player.iDodge * kv.Value);
                    break;
                case ComponentEngine.EnumAttrType.fMoveSpeed:
                    player.EuqipTotalScore += (int)((float)player.fMoveSpeed * kv.Value);
                    break;
            }

        }
        TotalScore = player.EuqipTotalScore;
    }

    /// <summary>
    /// Updates only the experience needed for the next level, using the first row whose iLevel
    /// equals the player's level. ModifyExp calls it after each level step, so the other stats stay
    /// as they were until CalcPlayersAttr runs.
    /// </summary>
    void ModifyPlayerLevelUpdateExperience(ref Player pl)
    {
        if (playerLevelData == null)
            return;
        foreach (LevelUpData pldata in playerLevelData)
        {
            if (pldata.iLevel == pl.Level)
            {
                pl.UpdateExperience = pldata.iUpdateExperience;
                break;
            }
        }
    }

    //设置等级属性
    void ReadPlayerLevelAttr(ref Player pl,bool fuben = false)
    {
        // Overwrites the stats with the first table row matching pl.Level. If no row matches, or
        // the table is not loaded, pl is left untouched.
        if (playerLevelData == null)
            return;
        foreach (LevelUpData pldata in playerLevelData)
        {
            if (pldata.iLevel == pl.Level)
            {
                pl.UpdateExperience = pldata.iUpdateExperience; //升级经验
                // At or above the table's top level, UpdateExperience becomes -1, which
                // ModifyExp's guard treats as "no further level-up".
                if (pl.Level >= iMaxPlayerLevel)
                { pl.UpdateExperience = -1; }

                pl.MaxHP = pldata.iMaxHp; //生命值上限
                pl.iMaxEnergy = pldata.iMaxEnergy; //怒气值上限

                pl.RecoveryHP = pldata.fRecoveryHp; //释放外挂怒气或爆气自动恢复的生命值               
                pl.fRecoveryEnergy = pldata.fRecoveryEnergy; //开启外挂怒气或爆气后恢复的怒气值
                
                pl.Attack = pldata.iAttack; //攻击力
                pl.Defense = pldata.iDefense; //防御力
                pl.fAttackInterval = pldata.fAttackInterval;   //攻击速度
                pl.fMoveSpeed = pldata.fMoveSpeed; //移动速度
                pl.iPoFang = pldata.iPoFang; //破防值
                pl.iHit = pldata.iHit; //命中值
                pl.iDodge = pldata.iDodge; //闪避值
                pl.iCrit = pldata.iCrit; //暴击值
                pl.fAttackRecHp = pldata.fAttackRecHp;        //通常攻击恢复一定生命
                pl.fAttackRecEnergy = pldata.fAttackRecEnergy;                  
                pl.iTenacity = pldata.iTenacity; // 韧性
                pl.fCritHurtRate = pldata.fCritHurtRate;                  
                pl.fReduceSkillCold = pldata.fReduceSkillCold; //技能冷却时间减少
                pl.fHarmAddRate = pldata.fHarmAddRate;                  //伤害X%增加
                pl.fHarmRedRate = pldata.fHarmRedRate;                  //伤害下降X%
                pl.iMaxArmor = pldata.iMaxArmor; //最大护甲值
                pl.fArmorRecovery = pldata.fArmorRecovery;                    //护甲回复速度
                pl.iDodgeNeed = pldata.iDodgeNeed; //铠甲完整度 百分比
                pl.iCritNeed = pldata.iCritNeed; //尖刃完整度 百分比
                pl.iDefenseNeed = pldata.iDefenseNeed; //坚盾完整度 百分比

                break;
            }
        }
    }

    //计算时装加成
    void CalculateFashionAttribute(ref Player player,bool real = false)
    {
        // Adds each fashion bonus onto the player's current stats, so it must follow a fresh
        // ReadPlayerLevelAttr; calling it again on the same player stacks the bonuses. real
        // selects sumRealAttrList instead of sumAttrList.
        List<AffectAttr> sumAttrList = FashionManagr.sumAttrList;
        if (real)
        {
            sumAttrList = FashionManagr.sumRealAttrList;
        }

        foreach (AffectAttr attr in sumAttrList)
        {
            // Null entries in the bonus list are skipped.
            if (attr == null)
            { continue; }
            switch (attr.eAttrType)
            {
                // Both iCurrHp and iMaxHp bonuses raise MaxHP.
                case ComponentEngine.EnumAttrType.iCurrHp:
                    player.MaxHP += attr.AffectValue;
                    break;
                case ComponentEngine.EnumAttrType.iMaxHp:
                    player.MaxHP += attr.AffectValue;
                    break;
                case ComponentEngine.EnumAttrType.iAttack:
                    player.Attack += attr.AffectValue;
                    break;
                case ComponentEngine.EnumAttrType.iDefense:
                    player.Defense += attr.AffectValue;
                    break;
                case ComponentEngine.EnumAttrType.iDodge:
                    player.iDodge += attr.AffectValue;
                    break;
                case ComponentEngine.EnumAttrType.iCrit:
                    player.iCrit += attr.AffectValue;
                    break;
                case ComponentEngine.EnumAttrType.iHit:
                    player.iHit += attr.AffectValue;
                    break;
                case ComponentEngine.EnumAttrType.iTenacity:
                    player.iTenacity += attr.AffectValue;
                    break;
                case ComponentEngine.EnumAttrType.iPoFang:
                    player.iPoFang += attr.AffectValue;
                    break;
                case ComponentEngine.EnumAttrType.fRecoveryHp:
                    player.RecoveryHP += attr.AffectValue;
                    break;
                case ComponentEngine.EnumAttrType.fRecEnergy:
                    player.fRecoveryEnergy += attr.AffectValue;
                    break;                
                case ComponentEngine.EnumAttrType.fAttackRecEnergy:
                    player.fAttackRecEnergy += attr.AffectValue;
                    break;
                case ComponentEngine.EnumAttrType.iDefenseNeed:
                    player.iDefenseNeed += attr.AffectValue;
                    break;
                case ComponentEngine.EnumAttrType.iCritNeed:
                    player.iCritNeed += attr.AffectValue;
                    break;
                case ComponentEngine.EnumAttrType.iDodgeNeed:
                    player.iDodgeNeed += attr.AffectValue;
                    break;
                case ComponentEngine.EnumAttrType.fMoveSpeed:
                    player.fMoveSpeed += attr.AffectValue;
                    break;
                case ComponentEngine.EnumAttrType.fAttackInterval:
                    player.fAttackInterval += attr.AffectValue;
                    break; 
                case ComponentEngine.EnumAttrType.fAttackRecHp:
                    player.fAttackRecHp += attr.AffectValue;
                    break;
                case ComponentEngine.EnumAttrType.fCritHurtRate:
                    player.fCritHurtRate += attr.AffectValue;
                    break;
                case ComponentEngine.EnumAttrType.fHarmAddRate:
                    player.fHarmAddRate += attr.AffectValue;
                    break;
                case ComponentEngine.EnumAttrType.fHarmRedRate:
                    player.fHarmRedRate += attr.AffectValue;
                    break;
                case ComponentEngine.EnumAttrType.fReduceSkillCold:
                    player.fReduceSkillCold += attr.AffectValue;
                    break;
                 case ComponentEngine.EnumAttrType.fZeroSkillCold:
                    player.fZeroSkillCold += attr.AffectValue;
                    break;               
            }

        }
    }

    #endregion

    #region 数据加载

    //加载默认配置数据
    public void LoadPlayerData()
    {
        // The level table and factor table do not depend on each other, but all three loads must
        // finish before CreateRecord, LoadRecordData or CalcPlayersAttr run.
        LoadAllActorData();
        LoadActorLevelData();
        LoadAttrFactorFromDat();
    }


    //加载存档数据
    public void LoadRecordData()
    {
        // The record is always rebuilt on allCreatePlayer[0]. If no attribute string is saved, the
        // method returns at that point, without reading currency or setting currQuickSkillItems.
        currRecord = new Record();
        currRecord.currPlayer = allCreatePlayer[0];

        player = currRecord.currPlayer; //玩家属性
        string strRecord = PlayerPrefs.GetString(RecordId.PLAYER_ATTR_DATA);
        if (strRecord == null || strRecord == string.Empty)
            return;
        string[] strStates = strRecord.Split(',');
        // The attribute string is "actorId,level,experience", as written by SavePlayerAttrData, so
        // index 1 is the level and index 2 the experience.
        if (strStates == null)
            return;
        currRecord.iUsedCoins = PlayerPrefs.GetInt(RecordId.PLAYER_USED_COINS);
        currRecord.iUsedIngot = PlayerPrefs.GetInt(RecordId.PLAYER_USED_INGOT);

        int iCurrCoins = PlayerPrefs.GetInt(RecordId.PLAYER_CURR_COINS);
        int iCurrIngot = PlayerPrefs.GetInt(RecordId.PLAYER_CURR_INGOT);
        // When a random value was saved, the stored amounts were XORed with it and XOR again
        // restores them. Example: 500 coins with random 37 are stored as 465, and 465 ^ 37 gives
        // back 500. Without the key the stored ints are used as they are.
        if (PlayerPrefs.HasKey(RecordId.PLAYER_MONEY_RANDOM))
        {
            int randomValue = PlayerPrefs.GetInt(RecordId.PLAYER_MONEY_RANDOM);
            iCurrCoins = iCurrCoins ^ randomValue;
            iCurrIngot = iCurrIngot ^ randomValue;
        }
        currRecord.Coins = iCurrCoins;
        currRecord.Ingot = iCurrIngot;

        // Each flag is stored as 1 or 0 and is only read when its key exists; otherwise the new
        // Record's value stays.
        if (PlayerPrefs.HasKey(RecordId.DOUBLE_DROP_STATE))
        {
            currRecord.doubleDrop = PlayerPrefs.GetInt(RecordId.DOUBLE_DROP_STATE) == 1 ? true : false;
        }
        if (PlayerPrefs.HasKey(RecordId.DOUBLE_AWARD_STATE))
        {
            currRecord.doubleExp = PlayerPrefs.GetInt(RecordId.DOUBLE_AWARD_STATE) == 1 ? true : false;
        }
        if (PlayerPrefs.HasKey(RecordId.AUTO_FIGHT_STATE))
        {
            currRecord.canAutoFight = PlayerPrefs.GetInt(RecordId.AUTO_FIGHT_STATE) == 1 ? true : false;
        }

        player.Level = int.Parse(strStates[1]);
        player.CurExperience = int.Parse(strStates[2]);

        // The skill array must be set before LoadSkillRecord, which writes saved levels and states
        // into it.
        currQuickSkillItems = player.skillItems; //初始化技能

        LoadSkillRecord();
    }

    void LoadSkillRecord()
    {
        // Reads "baseId,state,level" entries joined by '|', for example "101,1,3|102,0,1", and
        // applies each to the first quick-bar slot with that base id. Entries with fewer than
        // three parts are skipped, and an entry that fails to parse is dropped without stopping
        // the rest.
        string strRecord = PlayerPrefs.GetString(RecordId.SKILL_STATE);
        if (strRecord == null || strRecord == string.Empty)
            return;
        string[] strStates = strRecord.Split('|');
        if (strStates == null || strStates.Length <= 0)
            return;
        foreach (string str in strStates)
        {
            if (str == null)
                continue;
            string[] strSkill = str.Split(',');
            if (strSkill == null || strSkill.Length <= 2)
                continue;
            try
            {
                int skillid = int.Parse(strSkill[0]);
                int iState = int.Parse(strSkill[1]);
                int iLevel = int.Parse(strSkill[2]);
                for (int i = 0; i < currQuickSkillItems.Length; i++)
                {
                    if (currQuickSkillItems[i].iBaseSkillID == skillid)
                    {
                        currQuickSkillItems[i].iCurrLevel = iLevel;
                        currQuickSkillItems[i].iState = iState;
                        // Called after level and state are set, so the slot's strengthen data is
                        // computed for the restored level.
                        Control.skillManager.GetStrenNeedAndPro(ref currQuickSkillItems[i], true);
                        break;
                    }
                }
            }
            catch (System.Exception)
            { }
        }
    }

    /// <summary>
    /// 加载所有角色属性数据
    /// </summary>
    private void LoadAllActorData()
    {
        // Reads a count followed by fixed-layout actor records. The values read and thrown away
        // keep the reader aligned with that layout, so adding or removing a read shifts every
        // later field. Any exception is logged and leaves allCreatePlayer as it was.
        FileIO reader = new FileIO("ti_chuangjian_juese.dat", true);
        if (reader.CheckFile())
        {
            try
            {
                List<Player> allPlayer = new List<Player>();
                int count = reader.GetShort();
                Debuger.Log("ti_chuangjian_juese = " + count);
                for (int j = 0; j < count; j++)
                {
                    Player prData = new Player();
                    prData.iActorId = reader.GetInt();

                    reader.GetShort();
                    prData.strName = reader.GetString();
                    prData.strPhoto = Resource.GetResourceName(reader.GetInt());
                    prData.strBaseModel = Resource.GetResourceName(reader.GetInt());
                    prData.elements = new Dictionary<string, CharacterElement>();
                    //角色元素，目前未使用
                    reader.GetInt();
                    reader.GetInt();
                    reader.GetInt();

                    prData.Level = reader.GetByte();
                    reader.GetInt();
                    prData.fScale = reader.GetFloat();
                    // Each '|'-separated id is passed to InitSkill with its index, so the order in
                    // the file gives the quick-bar slot.
                    string[] skids = reader.GetString().Split('|');
                    if (skids != null)
                    {
                        for (int k = 0; k < skids.Length; k++)
                        {
                            prData.InitSkill(k, skids[k]);
                        }
                    }
                    //初始化属性
                    prData.InitPropData(reader.GetString());
                    prData.strInitEquip = reader.GetString();

                    prData.InitSceneData(reader.GetString());

                    reader.GetByte();
                    reader.GetInt();
                    reader.GetString();
                    reader.GetString();
                    reader.GetString();

                    allPlayer.Add(prData);
                }
                // Assigned only after every record has been read.
                allCreatePlayer = allPlayer.ToArray();
            }
            catch (System.Exception ex)
            {
                Debuger.Log(ex.ToString());
            }
            reader.Close();
        }
    }


    /// <summary>
    /// 角色升级属性表
    /// </summary>
    private void LoadActorLevelData()
    {
        // Reads a count followed by one fixed-layout row per level. The ints go into fields in
        // this exact order, with armor recovery as the only float. An exception keeps the rows
        // added so far and is logged as an error.
        FileIO reader = new FileIO("ti_juese_dengji.dat", true);
        if (reader.CheckFile())
        {
            try
            {
                playerLevelData = new List<LevelUpData>();
                int count = reader.GetShort();
                Debuger.Log("ti_juese_dengji = " + count);
                for (int j = 0; j < count; j++)
                {
                    LevelUpData levelData = new LevelUpData();
                    levelData.iLevel = reader.GetInt();
                    levelData.iMaxHp = reader.GetInt();
                    levelData.iMaxEnergy = reader.GetInt();
                    levelData.iAttack = reader.GetInt();

                    levelData.iDefense = reader.GetInt();                  
                    levelData.iPoFang = reader.GetInt();                  
                    levelData.iHit = reader.GetInt();                 
                    levelData.iDodge = reader.GetInt();
                    levelData.iCrit = reader.GetInt(); 
                    levelData.iTenacity = reader.GetInt();
                    levelData.fRecoveryHp = reader.GetInt();                   
                    levelData.fRecoveryEnergy = reader.GetInt();
                    levelData.fAttackRecHp = reader.GetInt();                    
                    levelData.fAttackRecEnergy = reader.GetInt();                    
                    levelData.fHarmAddRate = reader.GetInt();                  
                    levelData.fHarmRedRate = reader.GetInt();                  
                    levelData.fCritHurtRate = reader.GetInt();   
                    levelData.fMoveSpeed = reader.GetInt();
                    levelData.fReduceSkillCold = reader.GetInt(); 
                    levelData.iDefenseNeed = reader.GetInt();
                    levelData.iCritNeed = reader.GetInt();
                    levelData.iDodgeNeed = reader.GetInt();
                    levelData.iMaxArmor = reader.GetInt();
                    levelData.fArmorRecovery = reader.GetFloat();
                    levelData.iUpdateExperience = reader.GetInt();
                    playerLevelData.Add(levelData); 

                    // Tracks the highest iLevel seen, whatever the row order.
                    if (iMaxPlayerLevel <= levelData.iLevel)
                    { iMaxPlayerLevel = levelData.iLevel; }
                    
                }
            }
            catch (System.Exception ex)
            {
                Debuger.LogError(ex.ToString());
            }
            reader.Close();
        }
    }

    /// <summary>
    /// 加载属性配置表
    /// </summary>
    private void LoadAttrFactorFromDat()
    {
        // Reads count pairs of (byte attribute type, float factor). A duplicate type overwrites
        // the earlier factor instead of throwing.
        attrFactor = new Dictionary<EnumAttrType, float>();

        FileIO reader = new FileIO("ti_shuxing_xishu.dat", true);
        if (reader.CheckFile())
        {
            try
            {
                int count = reader.GetShort();
                Debuger.Log("ti_shuxing_xishu = " + count);
                for (int j = 0; j < count; j++)
                {
                    EnumAttrType e = (EnumAttrType)reader.GetByte();
                    float f = reader.GetFloat();
                    if (attrFactor.ContainsKey(e))
                    {
                        attrFactor[e] = f;
                    }
                    else
                    {
                        attrFactor.Add(e, f);
                    }
                }
            }
            catch (System.Exception ex)
            {
                Debuger.Log(ex.ToString());
            }
            reader.Close();
        }
    }
    #endregion

    #region 保存数据

    /// <summary>
    /// Without a record this does nothing and still returns true. Otherwise it writes player
    /// attributes and skills, calls each manager's save, and ends with PlayerPrefs.Save so every
    /// queued key is flushed to disk together.
    /// </summary>
    public bool SaveAllPlayerData()
    {
        if (!Control.isHadRecord)
        { return true; }
        Debuger.Log(" ==========SaveAllPlayerData=========== ");

        SavePlayerAttrData();
        SavePlayerSkillData();
        //保存时装状态
        FashionManagr.SaveFashionState();
        //保存副本状态
        ChooseFubenGUI.SaveSceneState();
        //保存宠物状态
        PetManager.SaveHadPet();
        //保存商品出售状态
        StoreManager.SaveHadStore();
        //保存买的道具数量
        PropsManager.SaveHadProp();
        //保存每日任务数据
        RewardManager.SaveDayMissionData();
        //保存成就任务数据
        RewardManager.SaveAchieveMissionData();
        //保存计算登录天数
        RewardManager.SaveLoginData();
        //保存采集状态
        DigManager.SaveDigState();
        //保存新手引导状态
        MyGuideManager.SaveGuideState();
        //保存首次充值礼包提示数据
        MyGiftTipManager.SaveGiftTipState();
        PlayerPrefs.Save();
        return true;
    }

    public void SavePlayerAttrData()
    {
        if (!Control.isHadRecord)
        { return; }
        // The exit time uses DateTime.Now.ToString(), so its format follows the device's culture.
        PlayerPrefs.SetString(RecordId.LAST_EXIT_TIME, DateTime.Now.ToString());

        // Coins and ingots are XORed with the record's RandomValue, and that value is saved too,
        // so LoadRecordData can reverse it.
        PlayerPrefs.SetInt(RecordId.PLAYER_CURR_COINS, currRecord.Coins ^ currRecord.RandomValue);
        PlayerPrefs.SetInt(RecordId.PLAYER_CURR_INGOT, currRecord.Ingot ^ currRecord.RandomValue);
        PlayerPrefs.SetInt(RecordId.PLAYER_MONEY_RANDOM, currRecord.RandomValue);
        PlayerPrefs.SetInt(RecordId.PLAYER_USED_COINS, currRecord.iUsedCoins);
        PlayerPrefs.SetInt(RecordId.PLAYER_USED_INGOT, currRecord.iUsedIngot);

        //玩家属性：记录ID，等级，经验
        string strData = string.Format("{0},{1},{2}",
            player.iActorId, player.Level, player.CurExperience);
        PlayerPrefs.SetString(RecordId.PLAYER_ATTR_DATA, strData);
                
        PlayerPrefs.SetInt(RecordId.DOUBLE_DROP_STATE, currRecord.doubleDrop ? 1 : 0);
        PlayerPrefs.SetInt(RecordId.DOUBLE_AWARD_STATE, currRecord.doubleExp ? 1 : 0);
        PlayerPrefs.SetInt(RecordId.AUTO_FIGHT_STATE, currRecord.canAutoFight ? 1 : 0);

        SavePlayerSkillData();
    }

    /// <summary>
    /// Builds "baseId,state,level" per non-null slot, joined by '|', which is the format
    /// LoadSkillRecord splits. Slots with no skill leave no gap in the string.
    /// </summary>
    void SavePlayerSkillData()
    {
        if (!Control.isHadRecord)
        { return; }
        string strData = string.Empty;
        for (int i = 0; i < currQuickSkillItems.Length; i++)
        {
            if (null == currQuickSkillItems[i])
                continue;
            if (strData != string.Empty)
            { strData += "|"; }
            strData += string.Format("{0},{1},{2}",
                currQuickSkillItems[i].iBaseSkillID, currQuickSkillItems[i].iState, currQuickSkillItems[i].iCurrLevel);
        }
        PlayerPrefs.SetString(RecordId.SKILL_STATE, strData);
    }

    #endregion

    #region 玩法相关逻辑

    /// <summary>
    /// Sets the state of the first slot whose base id matches. A SkillData is registered with
    /// playerState only when a slot goes from 0 or below to above 0, so re-granting an active skill
    /// does not register it again. The GUI is given -1 for the level.
    /// </summary>
    public void HandleGetSkill(int skill_id, int state = 1)
    {
        //skill_id:技能信息表中的技能基本ID，非实际使用技能ID
        if (currQuickSkillItems != null)
        {
            for (int i = 0; i < currQuickSkillItems.Length; i++)
            {
                if (currQuickSkillItems[i].iBaseSkillID == skill_id)
                {
                    if (currQuickSkillItems[i].iState <= 0 && state > 0 && null != playerState)
                    {
                        ComponentEngine.SkillData sd = new SkillData();
                        sd.iBaseSkillId = currQuickSkillItems[i].iBaseSkillID;
                        sd.iRealSkillId = currQuickSkillItems[i].iTargetSkill;
                        sd.iPos = i;
                        sd.fColdTime = currQuickSkillItems[i].fColdTime;
                        sd.fAttackRange = FightManager.Instance.GetSkillRange(sd.iBaseSkillId);
                        playerState.AddSkillData(sd);
                    }
                    currQuickSkillItems[i].iState = state;
                    Control.fightGUI.SetSkillState(currQuickSkillItems[i].iBaseSkillID, currQuickSkillItems[i].iState, -1);
                    break;
                }
            }

        }
    }

    public void HandleTryUseSkill(int skill_id,int level)
    { 
        // Marks the skill as state 1 in the fight GUI with the given level, without touching the
        // quick bar or playerState.
        Control.fightGUI.SetSkillState(skill_id, 1, level);
    }

    public void LoadScenePlayers(DomeSceneCore sceneCore)
    {
        // Builds spawn stats on a fresh Player that has only the current level copied, so the live
        // player's stats are not changed. Unlike CalcPlayersAttr it adds the sumRealAttrList
        // bonuses. Name, id, model and elements still come from the live player.
        Player playerCopy = new Player(); 
        playerCopy.Level = player.Level;
        //玩家等级不同，基础属性不同
        ReadPlayerLevelAttr(ref playerCopy);

        //玩家进入场景时往出生点生成玩家，并且初始化相关机器配置参数
        //根据时装既有属性变化时装
        CalculateFashionAttribute(ref playerCopy, true);
        MilitaryBornSync item = new MilitaryBornSync();
        item.bigType = EUnitType.EPlayer;
        item.strName = player.strName;
        item.iRealId = player.iActorId;
        item.strModelName = player.strBaseModel;
        item.elements = player.elements;
        item.iMaxHp = playerCopy.MaxHP;
        item.iMaxEnergy = playerCopy.iMaxEnergy;
        item.fRecoveryHp = playerCopy.RecoveryHP;
        item.fRecoveryEnergy = playerCopy.fRecoveryEnergy;
        item.iAttack = playerCopy.Attack;
        item.iDefense = playerCopy.Defense;
        item.fAttackInterval = playerCopy.fAttackInterval;
        item.fMoveSpeed = playerCopy.fMoveSpeed;
        item.iPoFang = playerCopy.iPoFang;
        item.iHit = playerCopy.iHit;
        item.iDodge = playerCopy.iDodge;
        item.iCrit = playerCopy.iCrit;
        item.fAttackRecHp = playerCopy.fAttackRecHp;
        item.fAttackRecEnergy = playerCopy.fAttackRecEnergy;
        item.fZeroSkillCold = playerCopy.fZeroSkillCold;
        item.iTenacity = playerCopy.iTenacity;
        item.fCritHurtRate = playerCopy.fCritHurtRate;
        item.fReduceSkillCold = playerCopy.fReduceSkillCold;
        item.fHarmAddRate = playerCopy.fHarmAddRate;
        item.fHarmRedRate = playerCopy.fHarmRedRate;
        item.iMaxArmor = playerCopy.iMaxArmor;
        item.fArmorRecovery = playerCopy.fArmorRecovery;
        item.iDodgeNeed = playerCopy.iDodgeNeed;
        item.iCritNeed = playerCopy.iCritNeed;
        item.iDefenseNeed = playerCopy.iDefenseNeed;
        //添加警戒范围与追击范围
        item.fAlertRange = playerCopy.fAlertRange;
        item.fChaseRange = playerCopy.fChaseRange;
        
        // Copies the born position into a new Vector3 rather than passing sceneCore's value
        // through.
        item.bornPos = new Vector3(sceneCore.bornPos.x, sceneCore.bornPos.y, sceneCore.bornPos.z);
        item.bornDir = sceneCore.bornDir;
        item.isEulerAngles = true;

        //预加载技能资源
        if (sceneCore.eSceneType != ESceneType.EScene)
        {
            if (null != player.skillItems)
            {
                foreach (SkillItem skill in player.skillItems)
                {
                    Control.skillManager.LoadSkillVisual(skill.iBaseSkillID, EAssetType.EPersonal);
                }
            }
        }
        
        Control.assetManager.SetLocalPlayerAsset(item);
    }

    //等级提升增加升级经验方法
    public void ModifyExp(int exp,bool tips = false)
    {

        // Ignores zero or negative gains. The experience prompt still shows at max level, but the
        // experience is not added.
        if (exp <= 0 )
        {
            //非法的经验值
            return;
        }
        string strGetExp = string.Format(S._("获得经验{0}"), exp);

        if (null != playerState)
        {
            playerState.Draw.AddPromptMsg(new ComponentEngine.NormalPromptMsg("<Attr CG>" + strGetExp + "</Attr>", 0f));
        }

        //已达到最高级别，不再进行相关处理
        if (player.Level >= iMaxPlayerLevel)
        {
            return;
        }

        player.CurExperience += exp;
        // The level before the loop is used after it to count how many levels were gained.
        int prev_level = player.Level; //可用于统计玩家所获升级类奖励经验

        if (player.UpdateExperience <= 0)
        {
            //此处不应该为0，否则产生死循环，由于不能正常获取升级经验值，因此不解析升级
            return;
        }

        // A single gain can pass several levels. For example, level 5 with 80 of 100 plus 150
        // gives 230, then 130 after reaching level 6. If level 6 needs 200, the loop stops there.
        // The threshold is re-read after each step.
        while (player.CurExperience >= player.UpdateExperience)
        {
            player.CurExperience -= player.UpdateExperience;
            player.Level++;
            ModifyPlayerLevelUpdateExperience(ref player);

            Control.myGuideManager.TriggerGuide(MyGuide.ETrigger.ELevelUp, player.Level.ToString());

            // At the cap both experience and threshold become -1, and the loop stops even if
            // experience is left over.
            if (player.Level >= iMaxPlayerLevel)
            {
                player.UpdateExperience = -1;  //最大可以达到等级
                player.CurExperience = -1;      //经验值为-1
                break;
            }
        }

        // Attributes, the daily-mission level count and the level-up effect or sound only run when
        // at least one level was gained.
        if (prev_level < player.Level)
        {            
            RewardManager.CheckDayMiisionCondition(DayMissionType.ELevelUpPlayer, player.Level - prev_level);
            CalcPlayersAttr();
            //主角升级音效
            if (IsInFuben && playerGameObject  != null)
            {
                VisualManager.Instance.PlaySpecialEffectBundle(playerGameObject.transform, "ztx_shengji", "ui/shengjichenggong2");
            }
            else
            {
                Control.audioManager.PlaySound("ui/shengjichenggong2", 0f, 0f);
            }   
        }
                
        if (tips)
        {
            Control.guiManager.OpenGUI(new TipsInfoGUI(2f, strGetExp, false, null));
        }
        // Refreshes the experience display only if that GUI is currently found.
        PlayerAttrGUI gui = (PlayerAttrGUI)Control.guiManager.FindGUI((int)GUIType.PlayerAttr);
        if (null != gui)
        {
            gui.ResetExpShow(); 
        }
    }

    
    /// <summary>
    /// 处理玩家复活
    /// </summary>
    public void HandleRelivePlayer()
    { 
        // Relive, closing the relieve GUI and the effect need playerState, but ReliveTime is
        // incremented in every case.
        if (null != playerState)
        {
            playerState.Relive();
            Control.guiManager.CloseGUI((int)GUIType.PlayerRelieve);
            VisualManager.Instance.PlaySpecialEffectBundle(playerState.Transform, "ztx_fuhuo", "");
        } 
        Control.sceneManager.ReliveTime++;
    }    
    #endregion
}
