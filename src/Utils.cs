using System;
using UnityEngine;

/// <summary>
/// Screen scale, time texts, model zoom and the fight formulas the combat engine calls.
/// </summary>
public static class Utils
{
    /// <summary>
    /// Layouts are in pixels of the 960x640 screen the game runs on, so the scale is 1.
    /// </summary>
    public static float scaleX = 1f;
    public static float scaleY = 1f;

    /// <summary>
    /// iFields 2 gives "mm:ss", 3 gives "hh:mm:ss"; a negative time shows as 0.
    /// </summary>
    public static string GetTimeFormat(float fSeconds, int iFields = 2)
    {
        int iTotal = (int)Mathf.Max(0, fSeconds);
        if (iFields >= 3)
        {
            return string.Format("{0:D2}:{1:D2}:{2:D2}", iTotal / 3600, iTotal / 60 % 60, iTotal % 60);
        }
        return string.Format("{0:D2}:{1:D2}", iTotal / 60, iTotal % 60);
    }

    public static void ZoomGameObject(Transform t, float fSize)
    {
        t.localScale = new Vector3(fSize, fSize, fSize);
    }

    public static long GetSystemMillisecond()
    {
        return DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
    }

    /// <summary>
    /// Defense takes off half its value; every hit does at least 1.
    /// </summary>
    public static int CalcFinaDamage(int iAttack, int iDefense)
    {
        return Math.Max(1, iAttack - iDefense / 2);
    }

    /// <summary>
    /// Crit chance 0..1: crit against the target's tenacity, at most 75 %.
    /// </summary>
    public static float CalcCritRate(int iCrit, int iTenacity)
    {
        if (iCrit <= 0)
        {
            return 0f;
        }
        return Mathf.Min(0.75f, (float)iCrit / (iCrit + Math.Max(0, iTenacity) + 100));
    }

    /// <summary>
    /// fRecovery is the share of the max hp healed.
    /// </summary>
    public static int CalcRecovery(float fRecovery, int iMaxHp)
    {
        return (int)(fRecovery * iMaxHp);
    }
}
