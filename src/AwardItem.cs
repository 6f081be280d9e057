/// <summary>
/// 奖品格子：表里写作 "道具id:数量"，空格子写 "0"
/// </summary>
public class AwardItem
{
    public int iPropId;
    public int iCount;

    public AwardItem(string str)
    {
        string[] strs = str.Split(':');
        iPropId = int.Parse(strs[0]);
        // A cell with no ':' part, such as "0", gets a count of 0.
        iCount = strs.Length > 1 ? int.Parse(strs[1]) : 0;
    }
}
