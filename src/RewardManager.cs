/*
 * Loads reward, award display, daily-login, daily-mission and achievement tables from data files,
 * then restores the player's progress from PlayerPrefs and raises the notice shown in the main GUI
 * when anything can be claimed. Reward display entries must be loaded before reward entries, and
 * both before mission tables, because each stage looks up records built by the stage before it.
 * LoadMissionInfo resets login progress, rebuilds the mission lists, and re-applies saved records
 * before it refreshes the claimable flags. Progress changes come in through the Check...Condition
 * methods and are written back as delimited strings by the Save methods.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 奖励信息管理
/// </summary>
public class RewardManager
{

    /// <summary>
    /// 奖品的类型最多5种
    /// </summary>
    public static int MAX_AWARD_COUNT = 5;

    /// <summary>
    /// Reward records keyed by the reward id read from the reward file; when an id repeats, the
    /// first record read is kept.
    /// </summary>
    private static Dictionary<int, RewardInfo> allRewardInfo;

    /// <summary>
    /// Display entries keyed by iShowId; when an id repeats, the last entry read replaces the
    /// earlier one.
    /// </summary>
    private static Dictionary<int, AwardShow> allAwardShow;

    #region 信息
    /// <summary>
    /// 登录信息
    /// </summary>
    public static List<LoginReward> loginReward;

    /// <summary>
    /// 每日任务
    /// </summary>
    public static List<DayMission> allDayMission;

    /// <summary>
    /// 成就任务
    /// </summary>
    public static List<AchievementMission> allAchieveMission;

    /// <summary>
    /// 每日任务与list的链接
    /// </summary>
    private static Dictionary<DayMissionType, int> dayMissionLink;
    #endregion

    #region 当前登录信息
    /// <summary>
    /// Largest iDay seen in the login table; it is only ever raised, never reset, so it holds the
    /// maximum across reloads.
    /// </summary>
    public static int MAX_LOGIN_DAY;
    /// <summary>
    /// 当前第x次登录
    /// </summary>
    public static int iCurrLoginDay;
    /// <summary>
    /// 是否已经领取当天登录奖励
    /// </summary>
    public static bool hadGetCurrLoginAward = false;
    private static string strLastExitTime;
    #endregion
    #region Check

    /// <summary>
    /// /检查是否有可领取的奖励
    /// </summary>
    public static void CheckAllAwardState()
    {
        // Counts how many of the three categories have something to claim; each check also stores
        // its own flag in AwardGUI.AwardState.
        int count = 0;
        count += CheckLoginAwardState() ? 1 : 0;
        count += CheckDayMissionAwardState() ? 1 : 0;
        count += ChecAchieveMissionAwardState() ? 1 : 0;

        // The main GUI notice is shown when at least one category is claimable.
        MainGUI.ModifySystemState(56, count > 0 ? true : false);
    }

    /// <summary>
    /// 是否有可以领取的登录奖励
    /// </summary>
    /// <returns></returns>
    private static bool CheckLoginAwardState()
    {
        // Claimable only while the current day is within the login table and today's award has not
        // been taken; for example, with MAX_LOGIN_DAY 7, day 8 gives false.
        AwardGUI.AwardState[0] = !(iCurrLoginDay > MAX_LOGIN_DAY || hadGetCurrLoginAward);
        return AwardGUI.AwardState[0];
    }

    /// <summary>
    /// 是否有可以领取的每日任务奖励
    /// </summary>
    /// <returns></returns>
    private static bool CheckDayMissionAwardState()
    {
        // Cleared first, so the flag stays false for an empty list; a mission with State 0 counts
        // as claimable here.
        AwardGUI.AwardState[1] = false;
        for (int iPos = 0; iPos < allDayMission.Count; iPos++)
        {
            if (allDayMission[iPos].State == 0)
            {
                AwardGUI.AwardState[1] = true;
                break;
            }
        }
        return AwardGUI.AwardState[1];
    }

    /// <summary>
    /// 是否有可以领取的成就奖励
    /// </summary>
    /// <returns></returns>
    private static bool ChecAchieveMissionAwardState()
    {
        // Same scan as the daily missions, but over the achievement list and stored in slot 2.
        AwardGUI.AwardState[2] = false;
        for (int iPos = 0; iPos < allAchieveMission.Count; iPos++)
        {
            if (allAchieveMission[iPos].State == 0)
            {
                AwardGUI.AwardState[2] = true;
                break;
            }
        }
        return AwardGUI.AwardState[2];
    }

    /// <summary>
    /// 某天的奖励是否领取
    /// </summary>
    /// <param name="day"></param>
    /// <returns></returns>
    public static bool IsGetDayLoginAward(int day)
    {
        // Earlier days count as taken and later days as not taken; only the current day reads the
        // flag, so with day 3 current, day 2 gives true and day 4 gives false.
        if (day == iCurrLoginDay)
        {
            return hadGetCurrLoginAward;
        }
        else if (day > iCurrLoginDay)
        {
            return false;
        }
        else
        {
            return true;
        }
    }
    #endregion

    #region 登录状态设置
    /// <summary>
    /// 检查每日任务满足条件
    /// </summary>
    /// <param name="type"></param>
    public static void CheckDayMiisionCondition(DayMissionType type, int value = 1)
    {
        // Each mission type maps to a single list index, so the value goes to one mission, and
        // types with no loaded mission are ignored; dayMissionLink exists only after
        // LoadMissionInfo has run.
        if (dayMissionLink.ContainsKey(type))
        {
            allDayMission[dayMissionLink[type]].CheckCondition(value);
        }
    }

    /// <summary>
    /// 检查成就满足条件
    /// </summary>
    /// <param name="type"></param>
    public static void CheckAchieveMiisionCondition(AchievementType type, float value = 1, int limitValue = 0)
    {
        // Unlike daily missions, every achievement of the given type receives the value, not just
        // the first.
        for (int iPos = 0; iPos < allAchieveMission.Count; iPos++)
        {
            if (allAchieveMission[iPos].Type == type)
            {
                allAchieveMission[iPos].CheckCondition(value, limitValue);
            }
        }
    }

    /// <summary>
    /// 保存登陆奖励记录
    /// </summary>
    public static void SaveLoginData()
    {
        // Stored as "day|flag", with flag 1 when today's award has been taken; for example "3|1".
        PlayerPrefs.SetString(RecordId.LOGIN_DAY, string.Format("{0}|{1}", iCurrLoginDay, hadGetCurrLoginAward ? 1 : 0));
    }

    /// <summary>
    /// 保存每日任务记录
    /// </summary>
    public static void SaveDayMissionData()
    {
        if (allDayMission == null)
        {
            return;
        }

        string str = string.Empty;
        for (int i = 0; i < allDayMission.Count; i++)
        {
            if (str != string.Empty)
            {
                str += "|";
            }
            // Each mission is written as "type,value,state" and missions are joined by '|', giving
            // for example "2,5,0|4,1,1"; LoadDayMissionRecord reads this format back.
            str += string.Format("{0},{1},{2}", (byte)allDayMission[i].Type, allDayMission[i].Value, allDayMission[i].State);
        }

        PlayerPrefs.SetString(RecordId.DAY_MISSION_STATE, str);
    }

    /// <summary>
    /// 保存成就记录
    /// </summary>
    public static void SaveAchieveMissionData()
    {
        if (allAchieveMission == null)
        {
            return;
        }

        string str = string.Empty;

        for (int i = 0; i < allAchieveMission.Count; i++)
        {
            if (str != string.Empty)
            {
                str += "|";
            }
            // Each achievement is written as "id,index,value"; LoadAchievementMissionRecord
            // matches entries by id and restores the index and progress.
            str += string.Format("{0},{1},{2}", allAchieveMission[i].iMissionId, allAchieveMission[i].iCurrNeedIndex, allAchieveMission[i].Value);
        }

        PlayerPrefs.SetString(RecordId.ACHIEVEMENT_STATE, str);
    }
    #endregion
    #region Icon

    /// <summary>
    /// The flag picks between freeing and loading every login reward icon; a null or empty list
    /// does nothing.
    /// </summary>
    public static void LoadLoginAwardIcon(bool free = false)
    {
        if (loginReward == null || loginReward.Count < 1)
        {
            return;
        }

        if (free)
        {
            for (int i = 0; i < loginReward.Count; i++)
            {
                loginReward[i].FreeIcon();
            }
        }
        else
        {
            for (int i = 0; i < loginReward.Count; i++)
            {
                loginReward[i].LoadIcon();
            }
        }
    }

    /// <summary>
    /// Same pattern as the login icons, applied to the daily missions.
    /// </summary>
    public static void LoadDayMissonIcon(bool free = false)
    {
        if (allDayMission == null || allDayMission.Count < 1)
        {
            return;
        }

        if (free)
        {
            for (int i = 0; i < allDayMission.Count; i++)
            {
                allDayMission[i].FreeIcon();
            }
        }
        else
        {
            for(int i = 0;i < allDayMission.Count; i++)
            {
                allDayMission[i].LoadIcon();
            }
        }
    }

    /// <summary>
    /// Same pattern as the login icons, applied to the achievements.
    /// </summary>
    public static void LoadAchieveMissonIcon(bool free = false)
    {
        if (allAchieveMission == null || allAchieveMission.Count < 1)
        {
            return;
        }

        if(free)
        {
            for (int i = 0; i < allAchieveMission.Count; i++)
            {
                allAchieveMission[i].FreeIcon();
            }
        }
        else
        {
            for (int i = 0; i < allAchieveMission.Count; i++)
            {
                allAchieveMission[i].LoadIcon();
            }
        }

    }

    #endregion
    #region Load File
    public static void LoadAllRewardInfo()
    {
        // Display entries must exist first, because each reward record resolves its display data
        // from allAwardShow while it is read.
        LoadAllAwardShow();
        LoadRewardInfo();
    }

    /// <summary>
    /// 加载任务信息
    /// </summary>
    public static void LoadMissionInfo(bool sameDay)
    {   
        // Achievements and daily missions resolve their rewards through GetRewardInfo, so
        // LoadAllRewardInfo must already have run.
        LoadLoginRewardInfo();        
        LoadAchieveMissionInfo();
        LoadDayMissionInfo();
        


        // Defaults for a player without a record: day 1 and nothing taken; a saved record may
        // replace them.
        hadGetCurrLoginAward = false;
        iCurrLoginDay = 1;
        if (Control.isHadRecord)
        {
            LoadLoginAwardRecord(sameDay);
            // Daily mission progress is restored only on the same day, so on a new day missions
            // start again from Value 0; login and achievement records are always restored.
            if (sameDay)
            {
                LoadDayMissionRecord();
            }
            LoadAchievementMissionRecord();
        }

        // Runs after the records are applied, so the claimable flags reflect the restored
        // progress.
        CheckAllAwardState();
    }
    



    #region File
    /// <summary>
    /// 加载文件
    /// </summary>
    private static void LoadRewardInfo()
    {
        allRewardInfo = new Dictionary<int, RewardInfo>();
        // Layout: a short count, then per entry an int id, a display string, and MAX_AWARD_COUNT
        // pairs of float probability and item string.
        FileIO file = new FileIO("ti_jiangli.dat", true);
        if (file.CheckFile())
        {
            try
            {
                int num = file.GetShort();

                Debuger.Log("ti_jiangli count = " + num);

                for (int i = 0; i < num; i++)
                {
                    int reward = file.GetInt();
                    RewardInfo info = new RewardInfo();

                    info.InitAwardShow(file.GetString(), allAwardShow);
                    info.fProbability = new float[MAX_AWARD_COUNT];
                    info.allAwardItems = new AwardItem[MAX_AWARD_COUNT];
                    for (int j = 0; j < MAX_AWARD_COUNT; j++)
                    {
                        info.fProbability[j] = file.GetFloat();
                        info.allAwardItems[j] = new AwardItem(file.GetString());
                    }

                    // A repeated reward id keeps the first record read.
                    if (!allRewardInfo.ContainsKey(reward))
                    {
                        allRewardInfo.Add(reward,info);
                    }
                }
            }
            catch (Exception ex)
            {
                // A read error is logged and ends parsing; entries read before the error stay in
                // the dictionary.
                Debuger.Log(ex.ToString());
            }
            // Closed after the catch, so the file is closed whether or not parsing failed.
            file.Close();
        }
	}

    private static void LoadAllAwardShow()
    {
        allAwardShow = new Dictionary<int, AwardShow>();
        FileIO file = new FileIO("ti_jiangli_show.dat", true);
        if (file.CheckFile())
        {
            try
            {
                int num = file.GetShort();

                Debuger.Log("ti_jiangli_show count = " + num);

                for (int i = 0; i < num; i++)
                {
                    AwardShow show = new AwardShow();
                    show.iShowId = file.GetInt();
                    show.strName = file.GetString();
                    // The icon is stored as a resource name looked up from an int read from the
                    // file.
                    show.strIcon = Resource.GetResourceName(file.GetInt());
                    show.iQuality = file.GetByte();
                    show.strDes = file.GetString();
                    show.iLevel = file.GetShort();
                    // A repeated show id overwrites the earlier entry, so the last one read wins.
                    if (allAwardShow.ContainsKey(show.iShowId))
                    {
                        allAwardShow[show.iShowId] = show;
                    }
                    else
                    {
                        allAwardShow.Add(show.iShowId,show);
                    }
                }
            }
            catch (Exception ex)
            {
                Debuger.Log(ex.ToString());
            }
            file.Close();
        }
    }

    /// <summary>
    /// 加载登录奖励信息
    /// </summary>
    private static void LoadLoginRewardInfo()
    {
        loginReward = new List<LoginReward>();
        FileIO file = new FileIO("ti_meiri_denglu.dat", true);
        if (file.CheckFile())
        {
            try
            {
                int num = file.GetShort();

                Debuger.Log("ti_meiri_denglu count = " + num);

                for (int i = 0; i < num; i++)
                {
                    LoginReward info = new LoginReward();
                    info.iDay = file.GetInt();
                    info.InitGoods(file.GetString());
                    if (info.goods != null && info.goods.Length > 0)
                    {
                        // isProps is set from the first goods entry only, true when its iPropId is
                        // above 1000 or below 10; with no goods it is not set here.
                        info.isProps = info.goods[0].iPropId > 1000 || info.goods[0].iPropId < 10;
                    }
                    // Raises MAX_LOGIN_DAY to the largest day read; for days 1 to 7 it ends at 7.
                    if (MAX_LOGIN_DAY <= info.iDay)
                    {
                        MAX_LOGIN_DAY = info.iDay;
                    }
                    loginReward.Add(info);
                }
            }
            catch (Exception ex)
            {
                Debuger.Log(ex.ToString());
            }
            file.Close();
        }
	    
	}

    /// <summary>
    /// 加载每日任务信息
    /// </summary>
    private static void LoadDayMissionInfo()
    {
        allDayMission = new List<DayMission>();
        // Rebuilt together with the list, so the stored indexes always point into the current
        // allDayMission.
        dayMissionLink = new Dictionary<DayMissionType, int>();
        FileIO file = new FileIO("ti_meiri_renwu.dat", true);
        if (file.CheckFile())
        {
            try
            {
                int num = file.GetShort();
                Debuger.Log("ti_meiri_renwu count = " + num);
                for (int i = 0; i < num; i++)
                {
                    DayMission info = new DayMission();
                    info.iMissionId = file.GetInt();
                    info.Type = (DayMissionType)file.GetByte();
                    info.strName = file.GetString();
                    info.bQuality = file.GetByte();
                    info.strInfo = file.GetString();
                    info.iNeed = file.GetInt();
                    // Needs allRewardInfo to be loaded, or the lookup cannot find the reward; an
                    // unknown id gives null.
                    info.currReward = GetRewardInfo(file.GetInt());
                    info.Value = 0;
                    // Fills the first placeholder of strInfo with iNeed; for example, "Win {0}
                    // games" with iNeed 3 becomes "Win 3 games".
                    info.strDes = string.Format(info.strInfo, info.iNeed);
                    // Only the first mission of each type is kept, and its list index is recorded
                    // so callers can reach it by type.
                    if (!dayMissionLink.ContainsKey(info.Type))
                    {
                        allDayMission.Add(info);
                        dayMissionLink.Add(info.Type, allDayMission.Count - 1);
                    }
                }
            }
            catch (Exception ex)
            {
                Debuger.Log(ex.ToString());
            }
            file.Close();
        }
	}

    /// <summary>
    /// 加载成就任务信息
    /// </summary>
    private static void LoadAchieveMissionInfo()
    {
        allAchieveMission = new List<AchievementMission>();
        FileIO file = new FileIO("ti_chengjiu.dat", true);
        if (file.CheckFile())
        {
            try
            {
                int num = file.GetShort();
                Debuger.Log("ti_chengjiu count = " + num);
                for (int i = 0; i < num; i++)
                {
                    AchievementMission info = new AchievementMission();
                    info.iMissionId = file.GetInt();
                    info.Type = (AchievementType)file.GetByte();
                    info.strName = file.GetString();
                    info.bQuality = file.GetByte();
                    info.iLimitValue = file.GetInt();
                    // Only a stored value of exactly 1 turns on autoGetAward.
                    info.autoGetAward = file.GetInt() == 1 ? true : false;
                    info.strInfo = file.GetString();
                    // InitCondition parses the condition string before Init runs.
                    info.InitCondition(file.GetString());
                    info.Init();
                    allAchieveMission.Add(info);
                }
            }
            catch (Exception ex)
            {
                Debuger.Log(ex.ToString());
            }
            file.Close();
        }
	}
    /// <summary>
    /// 加载登录奖励记录
    /// </summary>
    private static void LoadLoginAwardRecord(bool sameDay)
    {
        string str = PlayerPrefs.GetString(RecordId.LOGIN_DAY);
        // PlayerPrefs returns an empty string for a missing key, and splitting that gives one
        // part, so the length check below ends the load with the defaults kept.
        if (str == null)
        {
            return;
        }
        string[] strs = str.Split('|');
        if (strs == null || strs.Length < 2)
        {
            return;
        }
        iCurrLoginDay = int.Parse(strs[0]);
        hadGetCurrLoginAward = int.Parse(strs[1]) == 1 ? true : false;

        // On a later day, a taken award moves to the next day; for example, "3|1" becomes day 4,
        // not taken. An untaken award keeps the same day, so "3|0" stays on day 3, still
        // unclaimed.
        if (!sameDay && hadGetCurrLoginAward) //相隔一天以上
        {
            iCurrLoginDay++;
            hadGetCurrLoginAward = false;
        }
    }
    /// <summary>
    /// 加载每日任务记录
    /// </summary>
    private static void LoadDayMissionRecord()
    {

        if (!PlayerPrefs.HasKey(RecordId.DAY_MISSION_STATE))
        {
            return;
        }
        string str = PlayerPrefs.GetString(RecordId.DAY_MISSION_STATE);


        if (str == null || str == string.Empty)
        {
            return;
        }

        string[] strs = str.Split('|');
        if (strs == null || strs.Length < 1)
        {
            return;
        }
        foreach (string one in strs)
        {
            string[] o = one.Split(',');
            // Entries with fewer than three fields are skipped, and parse errors in an entry are
            // swallowed below, so one bad entry does not stop the others.
            if (o == null || o.Length < 3)
            {
                continue;
            }
            try
            {
                DayMissionType type = (DayMissionType)int.Parse(o[0]);
                int value = int.Parse(o[1]);
                int state = int.Parse(o[2]);
                // Saved types with no loaded mission are ignored.
                if (dayMissionLink.ContainsKey(type))
                {
                    allDayMission[dayMissionLink[type]].Value = value;
                    // Only a saved State of 1 is copied back; any other saved state leaves the
                    // mission's current State as is.
                    if (state == 1)
                    {
                        allDayMission[dayMissionLink[type]].State = state;
                    }
                }
            }
            catch (Exception)
            {

            }
        }
	}

    /// <summary>
    /// 加载成就记录
    /// </summary>
    private static void LoadAchievementMissionRecord()
    {
        if (!PlayerPrefs.HasKey(RecordId.ACHIEVEMENT_STATE))
        {
            return;
        }

        string str = PlayerPrefs.GetString(RecordId.ACHIEVEMENT_STATE);
        if (str == null || str == string.Empty)
        {
            return;
        }

        string[] strs = str.Split('|');
        if (strs == null || strs.Length < 1)
        {
            return;
        }
        foreach (string one in strs)
        {
            string[] o = one.Split(',');
            if (o == null || o.Length < 3)
            {
                continue;
            }
            try
            {
                int id = int.Parse(o[0]);
                int iIndex = int.Parse(o[1]);
                int value = int.Parse(o[2]);

                for (int i = 0; i < allAchieveMission.Count; i++)
                {
                    // The first achievement with a matching id takes the saved entry; the loop
                    // then breaks.
                    if (allAchieveMission[i].iMissionId == id)
                    {
                        allAchieveMission[i].iCurrNeedIndex = iIndex;
                        // NeedParm and Reward are indexed together; an index past the end of
                        // NeedParm keeps the current iNeed and currReward.
                        if (allAchieveMission[i].NeedParm.Length > iIndex)
                        {
                            allAchieveMission[i].iNeed = allAchieveMission[i].NeedParm[iIndex];
                            allAchieveMission[i].currReward = allAchieveMission[i].Reward[iIndex];
                        }
                        // The saved progress is re-applied through CheckCondition, using the
                        // mission's own limit, instead of being assigned directly.
                        allAchieveMission[i].CheckCondition(value, allAchieveMission[i].iLimitValue);
                        break;
                    }
                }
            }
            catch (Exception)
            {

            }
        }
	}
    #endregion
    #endregion

    /// <summary>
    /// 获取道具奖励信息
    /// </summary>
    /// <param name="rewardId"></param>
    /// <returns></returns>
    public static RewardInfo GetRewardInfo(int rewardId)
    {
        // Returns null for an unknown id; allRewardInfo is created by LoadRewardInfo, so it must
        // run before this method.
        if (allRewardInfo.ContainsKey(rewardId))
        {
            return allRewardInfo[rewardId];
        }
        else
        {
            return null;
        }
    }

}
