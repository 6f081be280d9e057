/// <summary>
/// Started when a level ends in a win: the scene runs in slow motion (SceneManager.isSlowMotion)
/// while the camera moves, then the results screen opens and the clear counts for the daily
/// missions.
/// </summary>
public class FubenSlowMotionTimer : EventTimer
{
    private bool isFinish;

    public FubenSlowMotionTimer(bool finish, float time, bool pause_stop) : base(time, pause_stop)
    {
        isFinish = finish;
        SceneManager.isSlowMotion = true;
        SceneManager.fSlowMotionStartTime = UnityEngine.Time.realtimeSinceStartup;
    }

    protected override void TimeOut()
    {
        SceneManager.isSlowMotion = false;
        if (isFinish)
        {
            RewardManager.CheckDayMiisionCondition(DayMissionType.ECompleteFuben);
            RewardManager.CheckAchieveMiisionCondition(AchievementType.ECompleteFuben);
        }
        Control.guiManager.OpenGUI(new CompleteFubenGUI(isFinish));
    }
}
