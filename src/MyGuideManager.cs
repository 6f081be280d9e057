/// <summary>
/// The new-player guide. This game ships no guide steps, so no guide ever starts: every UI event
/// may go through and entering a scene or levelling up triggers nothing.
/// </summary>
public class MyGuideManager
{
    public bool IsGuiding;

    public bool CanTriggerUiEvent(bool isMove = false)
    {
        return !IsGuiding;
    }

    /// <summary>
    /// Returns true only when it starts a guide; with no steps it never does.
    /// </summary>
    public bool TriggerGuide(MyGuide.ETrigger trigger, string strParam)
    {
        return false;
    }

    /// <summary>
    /// The scene asks for guide iGuideId; with no steps there is nothing to show.
    /// </summary>
    public void DoGuide(int iGuideId)
    {
    }

    /// <summary>
    /// 保存新手引导状态: with no guide steps there is no progress to save.
    /// </summary>
    public static void SaveGuideState()
    {
    }
}
