// Stand-in for the combat engine library's skill slot record (ComponentEngine.SkillData).
namespace ComponentEngine
{
    /// <summary>
    /// One quick-skill slot registered with the local player's unit.
    /// </summary>
    public class SkillData
    {
        public int iBaseSkillId;
        public int iRealSkillId;
        public int iPos;
        public float fColdTime;
        public float fAttackRange;
    }
}
