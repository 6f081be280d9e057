using System.Collections.Generic;
using UnityEngine;
using ComponentEngine;

/// <summary>
/// 怪物管理: the monster table and a level's waves. A wave is every row of the level's spawn
/// table at one spawn position, numbered partition * 10 + k; when the next position of the same
/// partition has rows, the wave timer is set to BORN_MONSTER_DURATION to bring it.
/// </summary>
public class MonsterManager
{
    public static float BORN_MONSTER_DURATION = 5f;

    /// <summary>
    /// One row of ti_guaiwu.dat.
    /// </summary>
    class MonsterData
    {
        public int iId;
        public string strName;
        public string strModel;
        public int iSmallType;
        public int iHp;
        public int iAttack;
        public int iDefense;
        public int iMaxArmor;
        public int iRewardId;
    }

    /// <summary>
    /// One row of ti_guaiwu_chusheng.dat: count monsters of one kind at a spawn position.
    /// </summary>
    class BornData
    {
        public int iBornPosIndex;
        public int iMonsterId;
        public int iCount;
        public float x;
        public float z;
    }

    private Dictionary<int, MonsterData> allMonsterData;
    private List<BornData> sceneBorn = new List<BornData>();

    private void LoadMonsterData()
    {
        allMonsterData = new Dictionary<int, MonsterData>();
        FileIO reader = new FileIO("ti_guaiwu.dat", true);
        if (!reader.CheckFile())
        {
            return;
        }
        try
        {
            int count = reader.GetShort();
            for (int i = 0; i < count; i++)
            {
                MonsterData data = new MonsterData();
                data.iId = reader.GetInt();
                data.strName = reader.GetString();
                data.strModel = reader.GetString();
                data.iSmallType = reader.GetInt();
                data.iHp = reader.GetInt();
                data.iAttack = reader.GetInt();
                data.iDefense = reader.GetInt();
                data.iMaxArmor = reader.GetInt();
                data.iRewardId = reader.GetInt();
                allMonsterData[data.iId] = data;
            }
        }
        catch (System.Exception ex)
        {
            Debuger.LogError(ex.ToString());
        }
        reader.Close();
    }

    /// <summary>
    /// Reads the level's spawn rows; false when the level has none.
    /// </summary>
    private bool LoadSceneBorn(int sceneId)
    {
        if (allMonsterData == null)
        {
            LoadMonsterData();
        }
        sceneBorn.Clear();
        FileIO reader = new FileIO("ti_guaiwu_chusheng.dat", true);
        if (!reader.CheckFile())
        {
            return false;
        }
        try
        {
            int count = reader.GetShort();
            for (int i = 0; i < count; i++)
            {
                int scene = reader.GetInt();
                BornData born = new BornData();
                born.iBornPosIndex = reader.GetInt();
                born.iMonsterId = reader.GetInt();
                born.iCount = reader.GetInt();
                born.x = reader.GetFloat();
                born.z = reader.GetFloat();
                if (scene == sceneId && allMonsterData.ContainsKey(born.iMonsterId))
                {
                    sceneBorn.Add(born);
                }
            }
        }
        catch (System.Exception ex)
        {
            Debuger.LogError(ex.ToString());
            sceneBorn.Clear();
        }
        reader.Close();
        return sceneBorn.Count > 0;
    }

    public bool LoadSceneMonsterFromDat(int sceneId, int partition, int bornPosIndex, ref float waveDelay)
    {
        if (!LoadSceneBorn(sceneId))
        {
            return false;
        }
        LoadMonsterInPartition(bornPosIndex, ref waveDelay);
        return true;
    }

    /// <summary>
    /// Every monster of the level at once (destroy-tower levels); they are not waves.
    /// </summary>
    public void LoadSceneMonsterFromDat(int sceneId)
    {
        LoadSceneBorn(sceneId);
        foreach (BornData born in sceneBorn)
        {
            Born(born);
        }
    }

    public void LoadMonsterInPartition(int bornPosIndex, ref float waveDelay)
    {
        foreach (BornData born in sceneBorn)
        {
            if (born.iBornPosIndex != bornPosIndex)
            {
                continue;
            }
            foreach (DomeUnitCore unit in Born(born))
            {
                Control.sceneManager.RegisterMonster(unit.iRealId, 1);
            }
        }

        // The next position of the same partition is the next wave.
        if ((bornPosIndex + 1) % 10 != 0 && sceneBorn.Exists(b => b.iBornPosIndex == bornPosIndex + 1))
        {
            waveDelay = BORN_MONSTER_DURATION;
        }
    }

    private List<DomeUnitCore> Born(BornData born)
    {
        List<DomeUnitCore> units = new List<DomeUnitCore>();
        MonsterData data = allMonsterData[born.iMonsterId];
        for (int i = 0; i < born.iCount; i++)
        {
            MilitaryBornSync item = new MilitaryBornSync();
            item.bigType = data.iSmallType == (int)CheckpointType.EBoss ? EUnitType.EBoss : EUnitType.EMonster;
            item.strName = data.strName;
            item.iBaseId = data.iId;
            item.iSmallType = data.iSmallType;
            item.strModelName = data.strModel;
            item.iMaxHp = data.iHp;
            item.iAttack = data.iAttack;
            item.iDefense = data.iDefense;
            item.iMaxArmor = data.iMaxArmor;
            item.fMoveSpeed = 3f;
            item.bornPos = new Vector3(born.x + i, 0, born.z);
            units.Add(SceneManager.sceneCore.AddUnit(item));
        }
        return units;
    }

    /// <summary>
    /// A dead monster's drop: its reward rolled and each item added to the level's drops.
    /// </summary>
    public void ProduceAward(int baseId, Vector3 pos)
    {
        MonsterData data;
        if (allMonsterData == null || !allMonsterData.TryGetValue(baseId, out data))
        {
            return;
        }
        RewardInfo reward = RewardManager.GetRewardInfo(data.iRewardId);
        if (reward == null)
        {
            return;
        }
        foreach (Props prop in reward.GetAward())
        {
            Control.sceneManager.AddDrop(prop);
        }
    }
}
