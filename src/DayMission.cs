/*
 * Holds the daily mission kinds and one mission's progress and claim state. Progress comes in
 * through CheckCondition, whose Value setter moves the mission between in progress and claimable.
 * HandleGetAward turns a claimable mission into a claimed one and grants its reward, and both then
 * ask RewardManager to recheck every award state.
 */
using UnityEngine;

/// <summary>
/// 每日任务的种类，数值与 ti_meiri_renwu.dat 的类型列一致
/// </summary>
public enum DayMissionType
{
    ECompleteFuben = 1,
    EDig = 2,
    EBuyGoods = 3,
    ELevelUpPlayer = 4,
}

/// <summary>
/// 每日任务：State 为 -1 进行中，0 可领取，1 已领取
/// </summary>
public class DayMission
{
    public int iMissionId;
    public DayMissionType Type;
    public string strName;
    public byte bQuality;
    public string strInfo;
    public string strDes;
    public int iNeed;
    public RewardInfo currReward;
    public int State = -1;

    private int iValue;

    /// <summary>
    /// Setting the progress also sets the state, except on a claimed mission.
    /// </summary>
    public int Value
    {
        get { return iValue; }
        set
        {
            iValue = value;
            if (State != 1)
            {
                // With iNeed 3, progress 2 gives -1 and progress 3 or more gives 0; once State is
                // 1, later progress never reopens it.
                State = iValue >= iNeed ? 0 : -1;
            }
        }
    }

    public DayMission()
    {
    }

    public void CheckCondition(int value)
    {
        Value += value;
        RewardManager.CheckAllAwardState();
    }

    /// <summary>
    /// 领取奖励：只有可领取的任务才发放
    /// </summary>
    public void HandleGetAward()
    {
        if (State != 0)
        {
            return;
        }
        // State is set before the reward is granted, so a second call returns at the check above
        // and the setter leaves the mission claimed.
        State = 1;
        if (currReward != null)
        {
            currReward.HandleGetAward();
        }
        RewardManager.CheckAllAwardState();
    }

    public void LoadIcon()
    {
        if (currReward != null)
        {
            currReward.LoadIcon();
        }
    }

    public void FreeIcon()
    {
        if (currReward != null)
        {
            currReward.LoadIcon(true);
        }
    }
}
