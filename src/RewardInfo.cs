using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 奖励信息：最多 MAX_AWARD_COUNT 个奖品格子，每格按自己的概率发放（0..1，1 为必得）
/// </summary>
public class RewardInfo
{
    public static System.Random random = new System.Random();

    public float[] fProbability;
    public AwardItem[] allAwardItems;

    /// <summary>
    /// 界面上展示的奖品（ti_jiangli_show 的条目）
    /// </summary>
    public List<AwardShow> awardShows = new List<AwardShow>();
    public Texture2D[] icons;

    public RewardInfo()
    {
    }

    /// <summary>
    /// s lists the show ids separated by ','; unknown ids and 0 are skipped.
    /// </summary>
    public void InitAwardShow(string s, Dictionary<int, AwardShow> shows)
    {
        foreach (string one in s.Split(','))
        {
            int id = int.Parse(one);
            if (shows.ContainsKey(id))
            {
                awardShows.Add(shows[id]);
            }
        }
    }

    /// <summary>
    /// Each filled slot is given when its roll falls below its probability.
    /// </summary>
    public List<Props> GetAward()
    {
        List<Props> list = new List<Props>();
        for (int i = 0; i < allAwardItems.Length; i++)
        {
            if (allAwardItems[i].iPropId > 0 && random.NextDouble() < fProbability[i])
            {
                list.Add(new Props(allAwardItems[i].iPropId, allAwardItems[i].iCount));
            }
        }
        return list;
    }

    /// <summary>
    /// 挖宝：按概率的比重只抽一个奖品
    /// </summary>
    public Goods GetOneGoods()
    {
        float fTotal = 0;
        for (int i = 0; i < allAwardItems.Length; i++)
        {
            if (allAwardItems[i].iPropId > 0)
            {
                fTotal += fProbability[i];
            }
        }
        double roll = random.NextDouble() * fTotal;
        int iLast = -1;
        for (int i = 0; i < allAwardItems.Length; i++)
        {
            if (allAwardItems[i].iPropId > 0 && fProbability[i] > 0)
            {
                iLast = i;
                roll -= fProbability[i];
                if (roll < 0)
                {
                    break;
                }
            }
        }
        return iLast < 0 ? null : new Goods(allAwardItems[iLast].iPropId, allAwardItems[iLast].iCount);
    }

    /// <summary>
    /// Grants what GetAward rolls; used by the missions and achievements.
    /// </summary>
    public void HandleGetAward()
    {
        List<Props> list = GetAward();
        for (int i = 0; i < list.Count; i++)
        {
            PropsManager.HandleGetProps(list[i]);
        }
    }

    /// <summary>
    /// With free set the show icons are released; loading twice keeps the first icons.
    /// </summary>
    public void LoadIcon(bool free = false)
    {
        if (free)
        {
            if (icons != null)
            {
                for (int i = 0; i < awardShows.Count; i++)
                {
                    Resource.FreeIcon(awardShows[i].strIcon);
                }
                icons = null;
            }
        }
        else if (icons == null)
        {
            icons = new Texture2D[awardShows.Count];
            for (int i = 0; i < awardShows.Count; i++)
            {
                icons[i] = Resource.GetIcon(awardShows[i].strIcon, 60, 60, false, false);
            }
        }
    }
}
