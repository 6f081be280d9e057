using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The "got an item" tips of a level's drops: each shows its icon, name and count for SHOW_TIME
/// seconds, newest at the bottom. Control draws it after the windows; Close drops them all.
/// </summary>
public class GetPropsTipsGUI
{
    private const float SHOW_TIME = 2f;
    private const int MAX_SHOW = 4;
    private static GetPropsTipsGUI instance;
    private List<Props> showProps = new List<Props>();
    private List<float> showEndTimes = new List<float>();
    private Rect tipRect = new Rect(330, 150, 300, 36);

    public static GetPropsTipsGUI Instance
    {
        get
        {
            if (instance == null)
                instance = new GetPropsTipsGUI();
            return instance;
        }
    }

    public void SetShowProps(List<Props> props)
    {
        foreach (Props prop in props)
        {
            showProps.Add(prop);
            showEndTimes.Add(Time.realtimeSinceStartup + SHOW_TIME);
        }
        // Only the newest few stay on screen.
        while (showProps.Count > MAX_SHOW)
        {
            showProps.RemoveAt(0);
            showEndTimes.RemoveAt(0);
        }
    }

    public void Close()
    {
        showProps.Clear();
        showEndTimes.Clear();
    }

    public void Draw()
    {
        while (showEndTimes.Count > 0 && showEndTimes[0] < Time.realtimeSinceStartup)
        {
            showProps.RemoveAt(0);
            showEndTimes.RemoveAt(0);
        }
        for (int i = 0; i < showProps.Count; i++)
        {
            Rect rect = new Rect(tipRect.x, tipRect.y + i * tipRect.height, tipRect.width, tipRect.height);
            if (showProps[i].icon != null)
                GUI.DrawTexture(new Rect(rect.x, rect.y, rect.height, rect.height), showProps[i].icon);
            GUI.Label(new Rect(rect.x + rect.height, rect.y, rect.width - rect.height, rect.height), string.Format(S._("获得 {0} x{1}"), showProps[i].strName, showProps[i].iCurrStack), CommonText.str20leftStyles[0]);
        }
    }
}
