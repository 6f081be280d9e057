/// <summary>
/// Started when the local player dies: after its time the relive window opens while relives
/// remain, otherwise the level is lost.
/// </summary>
public class HandlePlayerDieTimer : EventTimer
{
    private int iReliveUsed;
    private int iReliveMax;

    public HandlePlayerDieTimer(int relive_used, int relive_max, float time, bool pause_stop) : base(time, pause_stop)
    {
        iReliveUsed = relive_used;
        iReliveMax = relive_max;
    }

    protected override void TimeOut()
    {
        if (iReliveUsed < iReliveMax)
        {
            Control.guiManager.OpenGUI(new PlayerRelieveGUI(iReliveMax - iReliveUsed));
        }
        else
        {
            Control.sceneManager.DisplayFailedFuben();
        }
    }
}
