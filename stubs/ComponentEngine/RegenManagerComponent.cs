// Stand-in for the combat engine library's scene components (ComponentEngine.BaseComponent, RegenManagerComponent).
namespace ComponentEngine
{
    /// <summary>
    /// A part added to a scene core through DomeSceneCore.AddComponent.
    /// </summary>
    public class BaseComponent
    {
    }

    /// <summary>
    /// Holds the level's regeneration interval (seconds).
    /// </summary>
    public class RegenManagerComponent : BaseComponent
    {
        public int iRegenTime;

        public void Init(int regenTime)
        {
            iRegenTime = regenTime;
        }
    }
}
