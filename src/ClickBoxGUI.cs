using System.Collections.Generic;

/// <summary>
/// The treasure boxes opened in the current level: their rewards wait here until the results
/// screen takes and grants them; FreeData empties it when a scene is freed.
/// </summary>
public class ClickBoxGUI
{
    private static ClickBoxGUI instance;
    private List<Props> boxAwards = new List<Props>();

    public static ClickBoxGUI Instance
    {
        get
        {
            if (instance == null)
                instance = new ClickBoxGUI();
            return instance;
        }
    }

    public void GetClickBoxAward(ref List<Props> awards)
    {
        awards.AddRange(boxAwards);
    }

    public void FreeData()
    {
        boxAwards.Clear();
    }
}
