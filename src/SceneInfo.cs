using UnityEngine;

public delegate void SceneLoadDoneCallFunc();

/// <summary>
/// The pending load of a scene's resources, started by Control.SetLoadingScene. Control steps it
/// once a frame; a few frames later the scene (its main camera) is in place, isDone turns true and
/// OnSceneLoadDone tells SceneManager.
/// </summary>
public class SceneInfo
{
    private const int LOAD_FRAMES = 2;

    public static event SceneLoadDoneCallFunc OnSceneLoadDone;

    private string strName;
    public bool isDone;
    private int iFrames;

    public SceneInfo(string name)
    {
        strName = name;
    }

    public void Update()
    {
        if (isDone)
            return;
        iFrames++;
        if (iFrames < LOAD_FRAMES)
            return;

        // Loading a scene replaces the old scene's camera with the new one's; the old one loses
        // its tag at once, as Destroy only takes effect at the end of the frame.
        GameObject oldCamera = GameObject.FindWithTag("MainCamera");
        if (oldCamera != null)
        {
            oldCamera.tag = "Untagged";
            Object.Destroy(oldCamera);
        }
        GameObject cameraObject = new GameObject(strName + "_Camera");
        cameraObject.tag = "MainCamera";
        cameraObject.AddComponent<Camera>();
        Control.sceneManager.GetCamera();
        if (PlayerManager.playerGameObject != null)
        {
            Control.sceneManager.SetCameraTarget(PlayerManager.playerGameObject.transform);
        }
        // A level opens with the warning of its kind (boss, guard or destroy the towers).
        if (PlayerManager.IsInFuben)
        {
            Control.fightGUI.SetBossWarning((CheckpointType)SceneManager.sceneCore.bSmallType);
        }

        isDone = true;
        // A new player's story keeps its own music until the game begins.
        if (Control.isHadBeginGame)
        {
            Control.sceneManager.SetLoadingScene(true);
        }
        if (OnSceneLoadDone != null)
        {
            OnSceneLoadDone();
        }
    }
}
