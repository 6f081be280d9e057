using System.Collections.Generic;

/// <summary>
/// 角色数据：one character of the character table; the live player is the first one itself.
/// </summary>
public class Player
{
    public int iActorId;
    public string strName;
    public string strPhoto;
    public string strBaseModel;
    public Dictionary<string, CharacterElement> elements;
    public float fScale;

    public int Level = 1;
    public int CurExperience;
    public int UpdateExperience;

    public int MaxHP;
    public int iMaxEnergy;
    public float RecoveryHP;
    public float fRecoveryEnergy;
    public int Attack;
    public int Defense;
    public float fAttackInterval;
    public float fMoveSpeed;
    public int iPoFang;
    public int iHit;
    public int iDodge;
    public int iCrit;
    public float fAttackRecHp;
    public float fAttackRecEnergy;
    public int iTenacity;
    public float fCritHurtRate;
    public float fReduceSkillCold;
    public float fHarmAddRate;
    public float fHarmRedRate;
    public int iMaxArmor;
    public float fArmorRecovery;
    public int iDodgeNeed;
    public int iCritNeed;
    public int iDefenseNeed;
    public float fZeroSkillCold;
    // No table column holds these, so every copy of the player spawns with them.
    public float fAlertRange = 8f;
    public float fChaseRange = 12f;

    public int EuqipTotalScore;

    public SkillItem[] skillItems = new SkillItem[SKILL_COUNT];

    public int iInitCoins;
    public int iInitIngot;
    public string strInitEquip = string.Empty;
    public string strInitScene = string.Empty;

    // Slot 0 is the normal attack, slot 6 the pet / magic-sword slot.
    public const int SKILL_COUNT = 7;

    /// <summary>
    /// Slot k takes a copy of the skill table's row whose base id is the token.
    /// </summary>
    public void InitSkill(int k, string token)
    {
        if (k >= SKILL_COUNT)
            return;
        skillItems[k] = Control.skillManager.CreateSkillItem(int.Parse(token));
    }

    /// <summary>
    /// 初始化属性: the record's starting coins and ingots, "coins|ingots".
    /// </summary>
    public void InitPropData(string str)
    {
        string[] parts = str.Split('|');
        iInitCoins = int.Parse(parts[0]);
        iInitIngot = parts.Length > 1 ? int.Parse(parts[1]) : 0;
    }

    /// <summary>
    /// The character's starting scene data, kept as read.
    /// </summary>
    public void InitSceneData(string str)
    {
        strInitScene = str;
    }

    /// <summary>
    /// Every level is open from the start (ChooseFubenGUI keeps no lock state), so a new record has
    /// no scene state to set.
    /// </summary>
    public void InitScene()
    {
    }

    /// <summary>
    /// 设置宠物，道具: the starting values go into the record, and each starting good
    /// ("id,count|id,count") goes to its owner through PropsManager.
    /// </summary>
    public void CreateRecordProps()
    {
        PlayerManager.currRecord.Coins = iInitCoins;
        PlayerManager.currRecord.Ingot = iInitIngot;
        Props[] props = null;
        foreach (string good in strInitEquip.Split('|'))
        {
            string[] o = good.Split(',');
            if (o.Length < 2)
                continue;
            PropsManager.HandleGetProps(ref props, int.Parse(o[0]), int.Parse(o[1]), false, string.Empty, 1);
        }
    }

    public void CreateRecordFashion()
    {
        FashionManagr.CreateRecordFashion();
    }
}
