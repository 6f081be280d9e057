using System.Collections.Generic;
using UnityEngine;
using ComponentEngine;

/// <summary>
/// Kind of asset a load belongs to.
/// </summary>
public enum EAssetType
{
    EPersonal,
}

/// <summary>
/// 资源管理: turns born data into units with GameObjects. The local player is born at once (its
/// unit, position, fight values and GameObject go to PlayerManager); a preview model asked for
/// by a window waits in the born queue until that window is open.
/// </summary>
public class AssetManager
{
    public bool isFinishLoadFirstBorn;

    private List<ModelViewSync> bornQueue = new List<ModelViewSync>();
    private List<GameObject> loadedModels = new List<GameObject>();

    public void SetLocalPlayerAsset(MilitaryBornSync item)
    {
        DomeUnitCore unit = SceneManager.sceneCore.AddUnit(item);
        PlayerManager.playerState = unit;
        PlayerManager.playerPos = unit.Position;
        PlayerManager.playerFightAttr = unit.CombatPart;
        PlayerManager.playerGameObject = unit.Transform.gameObject;

        Control.playerManager.InitFightSkillData();
        if (SceneManager.sceneCore.eSceneType != ESceneType.EScene)
        {
            Control.fightGUI.Open();
            Control.inputManager.SetJoystickObject(true);
        }
        isFinishLoadFirstBorn = true;
    }

    public void SetActorBornAsset(ModelViewSync data)
    {
        bornQueue.Add(data);
    }

    /// <summary>
    /// Delivers the queued preview models whose window is open by now.
    /// </summary>
    public void Update()
    {
        for (int i = bornQueue.Count - 1; i >= 0; i--)
        {
            MainGUI gui = Control.guiManager.FindGUI(bornQueue[i].iInGUI) as MainGUI;
            if (gui == null)
            {
                continue;
            }
            GameObject model = new GameObject(bornQueue[i].strModelName);
            Utils.ZoomGameObject(model.transform, bornQueue[i].fSize);
            loadedModels.Add(model);
            gui.SetModel(model);
            bornQueue.RemoveAt(i);
        }
    }

    public void ClearBornQueue()
    {
        bornQueue.Clear();
    }

    public void FreeAssetLoad()
    {
        foreach (GameObject model in loadedModels)
        {
            Object.Destroy(model);
        }
        loadedModels.Clear();
    }
}
