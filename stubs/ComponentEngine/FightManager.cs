// Stand-in for the combat engine library's fight formulas holder (ComponentEngine.FightManager).
namespace ComponentEngine
{
    public delegate int CalcFinalDamageHandler(int iAttack, int iDefense);
    public delegate float CalcCritRateHandler(int iCrit, int iTenacity);
    public delegate int CalcRecoveryHandler(float fRecovery, int iMaxHp);

    /// <summary>
    /// One object: the game reads skill ranges through Instance and installs its formulas
    /// through DomeSceneCore.fightManager.
    /// </summary>
    public class FightManager
    {
        public const float DEFAULT_SKILL_RANGE = 3f;

        private static FightManager instance = new FightManager();
        public static FightManager Instance
        {
            get { return instance; }
        }

        public CalcRecoveryHandler CalcRecovery;
        public CalcFinalDamageHandler CalcFinalDamage;
        public CalcCritRateHandler CalcCritRate;

        public float GetSkillRange(int iBaseSkillId)
        {
            return DEFAULT_SKILL_RANGE;
        }

        public int FinalDamage(int iAttack, int iDefense)
        {
            if (CalcFinalDamage != null)
            {
                return CalcFinalDamage(iAttack, iDefense);
            }
            return System.Math.Max(1, iAttack - iDefense);
        }
    }
}
