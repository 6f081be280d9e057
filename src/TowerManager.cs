using UnityEngine;
using ComponentEngine;

/// <summary>
/// 防御塔管理: puts a level's towers into the scene from ti_fangyuta.dat: a tower of the
/// player's side to guard, or enemy towers to destroy.
/// </summary>
public class TowerManager
{
    /// <summary>
    /// ti_fangyuta.dat: scene id, tower id, name, model, camp (0 guarded, 1 enemy), hp, attack,
    /// defense, x, z.
    /// </summary>
    public void LoadSceneTowerFromDat(int sceneId)
    {
        FileIO reader = new FileIO("ti_fangyuta.dat", true);
        if (!reader.CheckFile())
        {
            return;
        }
        try
        {
            int count = reader.GetShort();
            for (int i = 0; i < count; i++)
            {
                int scene = reader.GetInt();
                MilitaryBornSync item = new MilitaryBornSync();
                item.bigType = EUnitType.ETower;
                item.iBaseId = reader.GetInt();
                item.strName = reader.GetString();
                item.strModelName = reader.GetString();
                item.iCamp = reader.GetInt();
                item.iMaxHp = reader.GetInt();
                item.iAttack = reader.GetInt();
                item.iDefense = reader.GetInt();
                item.bornPos = new Vector3(reader.GetFloat(), 0, reader.GetFloat());
                if (scene == sceneId)
                {
                    SceneManager.sceneCore.AddUnit(item);
                }
            }
        }
        catch (System.Exception ex)
        {
            Debuger.LogError(ex.ToString());
        }
        reader.Close();
    }
}
