using UnityEngine;

/// <summary>
/// 快捷技能: one quick-slot skill. iState above 0 is unlocked, 0 shown but locked, below 0 hidden.
/// </summary>
public class SkillItem
{
    public int iBaseSkillID;
    public int iTargetSkill;
    public int iState;
    public int iCurrLevel = 1;
    public int iMaxLevel = 1;
    public int iType;
    public float fColdTime;
    public float fProgress = -1;
    public string strName = string.Empty;
    public string strGet = string.Empty;
    public string strIcon = string.Empty;
    public int iUnlockLevel;
    public Texture2D texPicture;
    public Texture2D grayTexPicture;
    public SkillUseNeed useNeed;

    // Upgrade cost: iStrenNeedBase coins at level 1, iStrenNeedStep more a level.
    public int iStrenNeedBase;
    public int iStrenNeedStep;
    // Filled by SkillManager.GetStrenNeedAndPro: coins for the next level (-1 at the top) and
    // the chance in percent.
    public int iStrenNeed = -1;
    public int iStrenPro;

    public static SkillItem Clone(SkillItem item)
    {
        SkillItem copy = (SkillItem)item.MemberwiseClone();
        if (item.useNeed != null)
        {
            copy.useNeed = new SkillUseNeed(item.useNeed.iPropId, item.useNeed.NeedCount);
        }
        return copy;
    }

    public void LoadIcon()
    {
        texPicture = Resource.GetIcon(strIcon, 60, 60, false, false);
        grayTexPicture = Resource.GetIcon(strIcon + "_gray", 60, 60, false, false);
    }
}
