using UnityEngine;

/// <summary>
/// 宠物: one pet of the pet table, owned or not; in a level the battle pet carries its unit.
/// </summary>
public class BattlePet
{
    // Pet units take this plus the pet id, apart from the player's and the engine's ids.
    public const int UNIT_ID_BASE = 20000;

    public int iPetId;
    public string strName;
    public string strIcon;
    public string strModel;
    public int iMaxHp;
    public int iAttack;
    public int iDefense;
    public bool isOwned;
    public Texture2D texPhoto;

    public ComponentEngine.DomeUnitCore unitCore;
    public ComponentEngine.CombatPartComponent combatPart;
    public bool isDead;
}
