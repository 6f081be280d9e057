using System.Collections.Generic;
using ComponentEngine;
using UnityEngine;

/// <summary>
/// 宠物管理: the pet table, the pets owned and the battle order (at most three; the first one is
/// brought into a level).
/// </summary>
public static class PetManager
{
    public const int MAX_BATTLE_PET = 3;

    public static List<BattlePet> allPets = new List<BattlePet>();
    // The battle order; pets[0] is the current pet.
    public static List<BattlePet> pets = new List<BattlePet>();
    public static bool hadBattlePet;

    /// <summary>
    /// ti_chongwu.dat: id, name, icon, model, hp, attack, defense.
    /// </summary>
    public static void LoadPetData()
    {
        allPets.Clear();
        pets.Clear();
        FileIO reader = new FileIO("ti_chongwu.dat", true);
        if (reader.CheckFile())
        {
            try
            {
                int count = reader.GetShort();
                for (int j = 0; j < count; j++)
                {
                    BattlePet pet = new BattlePet();
                    pet.iPetId = reader.GetInt();
                    pet.strName = reader.GetString();
                    pet.strIcon = reader.GetString();
                    pet.strModel = reader.GetString();
                    pet.iMaxHp = reader.GetInt();
                    pet.iAttack = reader.GetInt();
                    pet.iDefense = reader.GetInt();
                    pet.texPhoto = Resource.GetIcon(pet.strIcon, 60, 60, false, false);
                    allPets.Add(pet);
                }
            }
            catch (System.Exception ex)
            {
                Debuger.LogError(ex.ToString());
            }
            reader.Close();
        }
    }

    public static BattlePet GetPet(int petId)
    {
        foreach (BattlePet pet in allPets)
        {
            if (pet.iPetId == petId)
                return pet;
        }
        return null;
    }

    /// <summary>
    /// A pet id from the starting goods, a reward or the store. The first pet owned goes into
    /// battle at once; owning one twice changes nothing.
    /// </summary>
    public static void HandleGetPet(int petId)
    {
        BattlePet pet = GetPet(petId);
        if (pet == null || pet.isOwned)
            return;
        pet.isOwned = true;
        if (pets.Count == 0)
        {
            pets.Add(pet);
        }
        CheckAllNeed();
    }

    /// <summary>
    /// Puts an owned pet at the end of the battle order, or takes it out; false when the order is
    /// full or the pet is not owned.
    /// </summary>
    public static bool SetBattle(int petId, bool battle)
    {
        BattlePet pet = GetPet(petId);
        if (pet == null || !pet.isOwned)
            return false;
        if (!battle)
        {
            pets.Remove(pet);
        }
        else if (!pets.Contains(pet))
        {
            if (pets.Count >= MAX_BATTLE_PET)
                return false;
            pets.Add(pet);
        }
        CheckAllNeed();
        return true;
    }

    /// <summary>
    /// Spawns the current pet beside the player when a level starts; the main scene has none.
    /// </summary>
    public static void LoadScenePets(Vector3 bornPos, Vector3 bornDir)
    {
        foreach (BattlePet pet in pets)
        {
            pet.unitCore = null;
            pet.combatPart = null;
            pet.isDead = false;
        }
        hadBattlePet = PlayerManager.IsInFuben && pets.Count > 0;
        if (!hadBattlePet)
            return;
        SpawnPet(pets[0], new Vector3(bornPos.x + 1f, bornPos.y, bornPos.z), bornDir);
    }

    private static void SpawnPet(BattlePet pet, Vector3 pos, Vector3 dir)
    {
        MilitaryBornSync item = new MilitaryBornSync();
        item.bigType = EUnitType.EPet;
        item.strName = pet.strName;
        item.iRealId = BattlePet.UNIT_ID_BASE + pet.iPetId;
        item.iBaseId = pet.iPetId;
        item.strModelName = pet.strModel;
        item.elements = new Dictionary<string, CharacterElement>();
        item.iMaxHp = pet.iMaxHp;
        item.iAttack = pet.iAttack;
        item.iDefense = pet.iDefense;
        item.fAttackInterval = 1f;
        item.fMoveSpeed = 4f;
        item.bornPos = pos;
        item.bornDir = dir;
        item.isEulerAngles = true;
        pet.unitCore = SceneManager.sceneCore.AddUnit(item);
        pet.combatPart = pet.unitCore.CombatPart;
    }

    /// <summary>
    /// Swaps the current pet with the one at index; in a level the new current pet takes the old
    /// one's place in the scene. A pet that died there is not called in.
    /// </summary>
    public static void ChangeCurrBattlePet(int index)
    {
        if (index <= 0 || index >= pets.Count || pets[index].isDead)
            return;
        BattlePet old = pets[0];
        pets[0] = pets[index];
        pets[index] = old;
        if (!hadBattlePet || SceneManager.sceneCore == null)
            return;
        Vector3 pos = PlayerManager.playerPos != null ? PlayerManager.playerPos.CurrPosition : SceneManager.sceneCore.bornPos;
        if (old.unitCore != null && !old.isDead)
        {
            SceneManager.sceneCore.RemoveUnit(old.unitCore);
            old.unitCore = null;
            old.combatPart = null;
        }
        if (pets[0].unitCore == null && !pets[0].isDead)
        {
            SpawnPet(pets[0], new Vector3(pos.x + 1f, pos.y, pos.z), SceneManager.sceneCore.bornDir);
        }
    }

    /// <summary>
    /// The dead pet stays grey in the HUD; the next living pet of the order comes in for it.
    /// </summary>
    public static void HandleCurrPetDeath(int realId)
    {
        for (int i = 0; i < pets.Count; i++)
        {
            if (pets[i].unitCore != null && pets[i].unitCore.iRealId == realId)
            {
                pets[i].isDead = true;
                break;
            }
        }
        if (pets.Count == 0 || !pets[0].isDead)
            return;
        for (int i = 1; i < pets.Count; i++)
        {
            if (!pets[i].isDead)
            {
                ChangeCurrBattlePet(i);
                return;
            }
        }
    }

    /// <summary>
    /// Rule: the pet button is flagged while an owned pet is out of the battle order and the
    /// order has a free place.
    /// </summary>
    public static void CheckAllNeed()
    {
        bool flag = false;
        if (pets.Count < MAX_BATTLE_PET)
        {
            foreach (BattlePet pet in allPets)
            {
                if (pet.isOwned && !pets.Contains(pet))
                {
                    flag = true;
                    break;
                }
            }
        }
        MainGUI.ModifySystemState((int)EGUIWindow.EWdt_StoreGUI_Renewal, flag);
    }

    //保存宠物状态: owned ids and the battle order, each "id|id"
    public static void SaveHadPet()
    {
        List<string> owned = new List<string>();
        foreach (BattlePet pet in allPets)
        {
            if (pet.isOwned)
                owned.Add(pet.iPetId.ToString());
        }
        List<string> battle = pets.ConvertAll(pet => pet.iPetId.ToString());
        PlayerPrefs.SetString(RecordId.PET_STATE, string.Join("|", owned.ToArray()));
        PlayerPrefs.SetString(RecordId.PET_BATTLE, string.Join("|", battle.ToArray()));
    }

    /// <summary>
    /// A malformed or unknown id is skipped.
    /// </summary>
    public static void LoadHadPet()
    {
        pets.Clear();
        foreach (BattlePet pet in allPets)
        {
            pet.isOwned = false;
        }
        int id;
        foreach (string s in PlayerPrefs.GetString(RecordId.PET_STATE).Split('|'))
        {
            BattlePet pet = int.TryParse(s, out id) ? GetPet(id) : null;
            if (pet != null)
                pet.isOwned = true;
        }
        foreach (string s in PlayerPrefs.GetString(RecordId.PET_BATTLE).Split('|'))
        {
            BattlePet pet = int.TryParse(s, out id) ? GetPet(id) : null;
            if (pet != null && pet.isOwned && !pets.Contains(pet) && pets.Count < MAX_BATTLE_PET)
                pets.Add(pet);
        }
    }
}
