// Stand-in for the combat engine library's enums (ComponentEngine); the numbers are those the tables use.
namespace ComponentEngine
{
    public enum ESceneType
    {
        EScene = 0,         //主城
        ECheckpoint = 1,    //关卡
    }

    public enum EUnitType
    {
        EPlayer,
        EPet,
        EMonster,
        EBoss,
        ETower,
    }

    public enum EMoveType
    {
        EWalk,
    }

    public enum EConditionType
    {
        EFinishFuben = 1,
        EInTime = 2,
        EBattleNumber = 3,
        EHpMoreThan = 4,
        EOutTime = 5,
    }

    public enum EnumAttrType
    {
        iCurrHp = 0,
        iMaxHp = 1,
        iMaxEnergy = 2,
        iAttack = 3,
        iDefense = 4,
        iHit = 5,
        iDodge = 6,
        iCrit = 7,
        iTenacity = 8,
        iPoFang = 9,
        fMoveSpeed = 10,
        fRecoveryHp = 11,
        fRecEnergy = 12,
        fAttackRecHp = 13,
        fAttackRecEnergy = 14,
        iDefenseNeed = 15,
        iCritNeed = 16,
        iDodgeNeed = 17,
        fAttackInterval = 18,
        fCritHurtRate = 19,
        fHarmAddRate = 20,
        fHarmRedRate = 21,
        fReduceSkillCold = 22,
        fZeroSkillCold = 23,
    }
}
