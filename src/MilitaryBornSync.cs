/*
 * Carries a unit's birth values as public fields that the caller fills and passes to
 * DomeSceneCore.AddUnit; nothing here computes or checks them.
 */
using System.Collections.Generic;
using UnityEngine;
using ComponentEngine;

/// <summary>
/// What a unit is born with: the player from PlayerManager, pets, monsters and towers. Handed to
/// DomeSceneCore.AddUnit.
/// </summary>
public class MilitaryBornSync
{
    public EUnitType bigType;
    public string strName;
    public int iRealId;
    public int iBaseId;                 //模板ID(怪物掉落)
    public int iSmallType;              //怪物小类型,Boss为(int)CheckpointType.EBoss
    public int iCamp;                   //防御塔阵营:0玩家方(守护) 1敌方
    public string strModelName;
    public Dictionary<string, CharacterElement> elements;

    /// <summary>
    /// Fields the caller leaves unset keep their defaults of zero, null or false;
    /// MonsterManager.Born sets only type, name, base id, small type, model, hp, attack, defense,
    /// armour and a move speed of 3.
    /// </summary>
    public int iMaxHp;
    public int iMaxEnergy;
    public int iAttack;
    public int iDefense;
    public int iPoFang;
    public int iHit;
    public int iDodge;
    public int iCrit;
    public int iTenacity;
    public int iMaxArmor;
    public int iDodgeNeed;
    public int iCritNeed;
    public int iDefenseNeed;

    public float fRecoveryHp;
    public float fRecoveryEnergy;
    public float fAttackInterval;
    public float fMoveSpeed;
    public float fAttackRecHp;
    public float fAttackRecEnergy;
    public float fZeroSkillCold;
    public float fCritHurtRate;
    public float fReduceSkillCold;
    public float fHarmAddRate;
    public float fHarmRedRate;
    public float fArmorRecovery;
    public float fAlertRange;
    public float fChaseRange;

    /// <summary>
    /// MonsterManager places the k-th monster of a spawn row k units along x from the row's point,
    /// so a row of 3 at x 10 gives 10, 11 and 12.
    /// </summary>
    public Vector3 bornPos;
    public Vector3 bornDir;
    public bool isEulerAngles;
}
