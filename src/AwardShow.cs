/// <summary>
/// 奖励展示信息：一个奖品的名字、图标、品质与描述（ti_jiangli_show 一行）
/// </summary>
public class AwardShow
{
    public int iShowId;
    public string strName;
    public string strIcon;
    /// <summary>
    /// Stored as a byte, the same type the award rows use to pick their quality style.
    /// </summary>
    public byte iQuality;
    public string strDes;
    public short iLevel;

    public AwardShow()
    {
    }
}
