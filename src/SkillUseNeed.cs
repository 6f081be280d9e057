/// <summary>
/// 技能消耗: the prop a skill uses up on each use, and how many of it the player holds.
/// </summary>
public class SkillUseNeed
{
    public int iPropId;
    public int NeedCount;
    public int HadCount;
    public string strCount = string.Empty;

    public SkillUseNeed(int propId, int needCount)
    {
        iPropId = propId;
        NeedCount = needCount;
    }

    public void Check()
    {
        HadCount = PropsManager.GetPropsCount(iPropId);
        strCount = string.Format("x{0}", HadCount);
    }
}
