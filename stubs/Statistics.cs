// Stands in for the analytics SDK that receives the mission reports.
/// <summary>
/// Analytics: logs each mission report (1 = a level entered the first time, 2 = finished the first time).
/// </summary>
public static class Statistics
{
    public static void OnMission(int iType, string strMission, string strDes)
    {
        Debuger.Log("Statistics.OnMission " + iType + " " + strMission + " " + strDes);
    }
}
