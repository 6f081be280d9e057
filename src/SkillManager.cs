using System.Collections.Generic;

/// <summary>
/// 技能管理: the skill table, the upgrade cost of a skill and the skill visuals loaded for a level.
/// </summary>
public class SkillManager
{
    private Dictionary<int, SkillItem> allSkill = new Dictionary<int, SkillItem>();
    // Skills whose visuals are loaded for the current level (0: the shared ones).
    private List<int> loadedVisuals = new List<int>();

    /// <summary>
    /// ti_jineng.dat: id, name, target skill, type, cold time, state, get text, icon,
    /// use prop id, use count (0 none), unlock level, max level, upgrade coins, coins step, chance.
    /// </summary>
    public void LoadSkillData()
    {
        allSkill.Clear();
        FileIO reader = new FileIO("ti_jineng.dat", true);
        if (reader.CheckFile())
        {
            try
            {
                int count = reader.GetShort();
                for (int j = 0; j < count; j++)
                {
                    SkillItem item = new SkillItem();
                    item.iBaseSkillID = reader.GetInt();
                    item.strName = reader.GetString();
                    item.iTargetSkill = reader.GetInt();
                    item.iType = reader.GetInt();
                    item.fColdTime = reader.GetFloat();
                    item.iState = reader.GetInt();
                    item.strGet = reader.GetString();
                    item.strIcon = reader.GetString();
                    int propId = reader.GetInt();
                    int needCount = reader.GetInt();
                    if (needCount > 0)
                    {
                        item.useNeed = new SkillUseNeed(propId, needCount);
                    }
                    item.iUnlockLevel = reader.GetInt();
                    item.iMaxLevel = reader.GetInt();
                    item.iStrenNeedBase = reader.GetInt();
                    item.iStrenNeedStep = reader.GetInt();
                    item.iStrenPro = reader.GetInt();
                    item.LoadIcon();
                    GetStrenNeedAndPro(ref item, true);
                    allSkill[item.iBaseSkillID] = item;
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
    /// A fresh copy of the table row; an id the table lacks gives a hidden slot.
    /// </summary>
    public SkillItem CreateSkillItem(int skillId)
    {
        SkillItem item;
        if (allSkill.TryGetValue(skillId, out item))
        {
            return SkillItem.Clone(item);
        }
        item = new SkillItem();
        item.iBaseSkillID = skillId;
        item.iTargetSkill = skillId;
        item.iState = -1;
        return item;
    }

    /// <summary>
    /// Sets the coins the next level costs and its chance. With checkMax a skill at its top
    /// level gets -1: it cannot be upgraded.
    /// </summary>
    public void GetStrenNeedAndPro(ref SkillItem item, bool checkMax)
    {
        if (checkMax && item.iCurrLevel >= item.iMaxLevel)
        {
            item.iStrenNeed = -1;
            return;
        }
        item.iStrenNeed = item.iStrenNeedBase + item.iStrenNeedStep * (item.iCurrLevel - 1);
    }

    //预加载技能资源
    public void LoadSkillVisual(int skillId, EAssetType type)
    {
        if (!loadedVisuals.Contains(skillId))
        {
            loadedVisuals.Add(skillId);
            Debuger.Log("LoadSkillVisual " + skillId);
        }
    }

    public void LoadCommonVisual()
    {
        LoadSkillVisual(0, EAssetType.EPersonal);
    }

    public void FreeSkillDatas()
    {
        loadedVisuals.Clear();
    }
}
