/// <summary>
/// 成就的种类，数值与 ti_chengjiu.dat 的类型列一致
/// </summary>
public enum AchievementType
{
    ECompleteFuben = 1,
    EDig = 2,
    EBuyGoods = 3,
}

/// <summary>
/// 成就任务：分几步，每步一个目标值与奖励；State 为 -1 进行中，0 可领取，1 全部完成
/// </summary>
public class AchievementMission
{
    public int iMissionId;
    public AchievementType Type;
    public string strName;
    public byte bQuality;
    /// <summary>
    /// 0 counts every report; otherwise only reports with this limit value count
    /// </summary>
    public int iLimitValue;
    public bool autoGetAward;
    public string strInfo;

    /// <summary>
    /// NeedParm and Reward are parallel arrays with one entry per step, filled by InitCondition.
    /// </summary>
    public int[] NeedParm;
    public RewardInfo[] Reward;
    /// <summary>
    /// Indexes the current step. It equals NeedParm.Length once every step is claimed.
    /// </summary>
    public int iCurrNeedIndex;
    public int iNeed;
    public RewardInfo currReward;
    /// <summary>
    /// Value is never reset between steps, so each target is compared with the running total. With
    /// needs 10,30 and a total of 12, step one is claimable; after claiming it, State stays -1
    /// until the total reaches 30.
    /// </summary>
    public int Value;
    public int State = -1;

    public AchievementMission()
    {
    }

    /// <summary>
    /// s is "need:rewardId,need:rewardId", one pair a step.
    /// </summary>
    public void InitCondition(string s)
    {
        // For example, "10:5,30:6" gives NeedParm {10, 30} and the reward infos of ids 5 and 6. An
        // empty string makes int.Parse throw.
        string[] strs = s.Split(',');
        NeedParm = new int[strs.Length];
        Reward = new RewardInfo[strs.Length];
        for (int i = 0; i < strs.Length; i++)
        {
            string[] o = strs[i].Split(':');
            NeedParm[i] = int.Parse(o[0]);
            Reward[i] = RewardManager.GetRewardInfo(int.Parse(o[1]));
        }
    }

    public void Init()
    {
        iCurrNeedIndex = 0;
        // Needs InitCondition first, and at least one step.
        iNeed = NeedParm[0];
        currReward = Reward[0];
        Value = 0;
        State = -1;
    }

    /// <summary>
    /// Adds the reported value; the load replays the saved total through here.
    /// </summary>
    public void CheckCondition(float value, int limitValue)
    {
        if (iLimitValue != 0 && limitValue != iLimitValue)
        {
            return;
        }
        // The cast drops the fraction, so a report of 2.9 adds 2.
        Value += (int)value;
        UpdateState();
        RewardManager.CheckAllAwardState();
    }

    private void UpdateState()
    {
        if (iCurrNeedIndex >= NeedParm.Length)
        {
            State = 1;
            return;
        }
        State = Value >= iNeed ? 0 : -1;
        if (State == 0 && autoGetAward)
        {
            // HandleGetAward calls UpdateState again, so one report can claim several steps in a
            // row when the total passes them.
            HandleGetAward();
        }
    }

    /// <summary>
    /// 领取当前一步的奖励并进入下一步
    /// </summary>
    public void HandleGetAward()
    {
        if (State != 0)
        {
            return;
        }
        if (currReward != null)
        {
            currReward.HandleGetAward();
        }
        // After the last step, iNeed and currReward keep the last step's values, and UpdateState
        // then sets State to 1.
        iCurrNeedIndex++;
        if (iCurrNeedIndex < NeedParm.Length)
        {
            iNeed = NeedParm[iCurrNeedIndex];
            currReward = Reward[iCurrNeedIndex];
        }
        UpdateState();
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
            // Passes true to LoadIcon, the same flag AwardGUI.Close passes to the reward lists'
            // icon loads.
            currReward.LoadIcon(true);
        }
    }
}
