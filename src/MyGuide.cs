/// <summary>
/// A guide step and the events that can start one.
/// </summary>
public class MyGuide
{
    public enum ETrigger
    {
        EEnterScene,
        ELevelUp,
    }
}
