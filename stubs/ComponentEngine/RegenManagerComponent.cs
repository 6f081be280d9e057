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
    /// Takes the level's regeneration interval (seconds); nothing regenerates.
    /// </summary>
    public class RegenManagerComponent : BaseComponent
    {
        public void Init(int regenTime)
        {
        }
    }
}
