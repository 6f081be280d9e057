/// <summary>
/// 角色升级属性: one row of the level table.
/// </summary>
public class LevelUpData
{
    public int iLevel;
    public int iMaxHp;
    public int iMaxEnergy;
    public int iAttack;
    public int iDefense;
    public int iPoFang;
    public int iHit;
    public int iDodge;
    public int iCrit;
    public int iTenacity;
    public float fRecoveryHp;
    public float fRecoveryEnergy;
    public float fAttackRecHp;
    public float fAttackRecEnergy;
    public float fHarmAddRate;
    public float fHarmRedRate;
    public float fCritHurtRate;
    public float fMoveSpeed;
    public float fReduceSkillCold;
    public int iDefenseNeed;
    public int iCritNeed;
    public int iDodgeNeed;
    public int iMaxArmor;
    public float fArmorRecovery;
    public int iUpdateExperience;
    // The table has no column for it.
    public float fAttackInterval = 1f;
}
