/*
 * The static part loads the level table from ti_guanqia.dat into allScenes, keyed by id, and into
 * fubenScenes, which keeps every non-town level in file order. The stars of those levels are
 * stored under one PlayerPrefs key. LoadSceneState only fills scenes that are already loaded, so
 * it must follow LoadSceneData. Each frame the window lists fubenScenes with a star string and a
 * button. A click stores the scene and goes through GUIEvent to SceneManager.LoginScene.
 * LoginMainScene enters the town and queues the lobby to open.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ComponentEngine;

/// <summary>
/// Level choice opened by the lobby's fight button: one row a level with its stars; a click
/// enters the level, the return button goes back to the lobby. Its statics hold the level table
/// and the saved stars of each level (iApp).
/// </summary>
public class ChooseFubenGUI : IGUI
{
    /// <summary>
    /// The id LoginMainScene looks up to enter the town.
    /// </summary>
    public static int iMainScene = 1;
    public static int iGuideScene = 101;
    private const string SCENE_STATE = "SCENE_STATE";

    /// <summary>
    /// A repeated id overwrites the earlier scene here, but both copies stay in fubenScenes.
    /// </summary>
    private static Dictionary<int, Scene> allScenes = new Dictionary<int, Scene>();
    private static List<Scene> fubenScenes = new List<Scene>();     //关卡(主城以外)

    private GUIResource guiRes;
    private GuiData gdata;
    private Scene clickScene;
    private float fRowPitch;

    public ChooseFubenGUI(int iBigIndex, int iSmallIndex)
    {
    }

    public static void LoadSceneData()
    {
        // Clearing first keeps a second load from listing every level twice.
        allScenes.Clear();
        fubenScenes.Clear();
        FileIO file = new FileIO("ti_guanqia.dat", true);
        if (file.CheckFile())
        {
            try
            {
                // A short count comes first, and then each Scene reads its own record.
                int num = file.GetShort();
                for (int i = 0; i < num; i++)
                {
                    Scene scene = new Scene();
                    scene.Load(file);
                    allScenes[scene.iSceneID] = scene;
                    if (scene.iBigType != ESceneType.EScene)
                    {
                        fubenScenes.Add(scene);
                    }
                }
            }
            catch (Exception ex)
            {
                // A read error ends the loop and keeps the scenes read so far; the file is still
                // closed below.
                Debuger.Log(ex.ToString());
            }
            file.Close();
        }
    }

    /// <summary>
    /// Saved as "id,stars|id,stars"; ids not in the table are skipped.
    /// </summary>
    public static void LoadSceneState()
    {
        if (!PlayerPrefs.HasKey(SCENE_STATE))
        {
            return;
        }
        foreach (string strScene in PlayerPrefs.GetString(SCENE_STATE).Split('|'))
        {
            // For example, "3,2|4,0" gives scene 3 two stars and scene 4 none. An entry without a
            // comma is skipped, and a non-number throws.
            string[] o = strScene.Split(',');
            if (o.Length < 2)
            {
                continue;
            }
            Scene scene = GetScene(int.Parse(o[0]));
            if (scene != null)
            {
                scene.iApp = int.Parse(o[1]);
            }
        }
    }

    //保存副本状态
    public static void SaveSceneState()
    {
        List<string> states = new List<string>();
        foreach (Scene scene in fubenScenes)
        {
            // Only levels are saved, never the town.
            states.Add(string.Format("{0},{1}", scene.iSceneID, scene.iApp));
        }
        PlayerPrefs.SetString(SCENE_STATE, string.Join("|", states.ToArray()));
    }

    private static Scene GetScene(int sceneId)
    {
        Scene scene;
        allScenes.TryGetValue(sceneId, out scene);
        return scene;
    }

    public static int GetSceneApp(int sceneId)
    {
        Scene scene = GetScene(sceneId);
        // An unknown id counts as 0 stars.
        return scene == null ? 0 : scene.iApp;
    }

    /// <summary>
    /// Keeps the best count, so a later clear with fewer stars does not take back the stars or the
    /// "first-clear reward had" mark (3).
    /// </summary>
    public static void ModifySceneApp(int sceneId, int count)
    {
        // With 2 stars saved, a count of 1 leaves 2, and a count of 3 stores 3.
        Scene scene = GetScene(sceneId);
        if (scene != null && count > scene.iApp)
        {
            scene.iApp = count;
        }
    }

    //回到主城,完成后打开大厅
    public static void LoginMainScene()
    {
        // The lobby is queued before the load starts, so that it can be opened once the town is
        // in.
        SceneManager.toOpenGUI = new MainGUI();
        Control.sceneManager.LoginScene(GetScene(iMainScene));
    }

    public void Init()
    {
        gdata = new GuiData();
        gdata.isShow = false;
        gdata.id = (int)EGUIWindow.ChooseFubenGUI;
        guiRes = new GUIResource("ChooseFubenGUI");
        gdata.width = guiRes.width;
        gdata.height = guiRes.height;
        gdata.x = guiRes.ox;
        gdata.y = guiRes.oy;
        gdata.isShowBlack = true;
        // Rows are laid out from rects[5]/[6] downwards, one rects[7].height apart.
        fRowPitch = guiRes.rects[7].height;
    }

    public void Open()
    {
        gdata.isShow = true;
    }

    public void Close()
    {
        if (guiRes != null)
        {
            guiRes.Free();
            guiRes = null;
        }
        gdata = null;
    }

    public void Action()
    {
    }

    public void Draw()
    {
        if (gdata != null && gdata.isShow)
        {
            GUI.BeginGroup(new Rect(gdata.x, gdata.y, gdata.width, gdata.height));
            Window(gdata.id);
            GUI.EndGroup();
        }
    }

    private void Window(int windowID)
    {
        GUI.DrawTexture(guiRes.rects[2], guiRes.images[2]);
        GUI.Label(guiRes.rects[3], S._("选择关卡"), CommonText.str20middleStyles[0]);

        for (int i = 0; i < fubenScenes.Count; i++)
        {
            // Row i moves i times the pitch down; with a pitch of 70, row 2 is 140 lower. The star
            // label at rects[6] moves the same way.
            Rect rowRect = Slide.OffsetRect(guiRes.rects[5], new Vector2(0, i * fRowPitch));
            GUI.Label(Slide.OffsetRect(guiRes.rects[6], new Vector2(0, i * fRowPitch)), GetStarText(fubenScenes[i].iApp), CommonText.str20middleStyles[0]);
            if (GUI.Button(rowRect, fubenScenes[i].strName, CommonStyle.orangeSquareBtnStyle))
            {
                // Stored before the event is raised, because GUIEvent takes only an int.
                clickScene = fubenScenes[i];
                GUIEvent(1);
            }
        }

        if (GUI.Button(guiRes.rects[4], S._("返  回"), CommonStyle.orangeSquareBtnStyle))
        {
            GUIEvent(0);
        }
    }

    private static string GetStarText(int iApp)
    {
        string strStar = string.Empty;
        // Draws MAX_CONDITION symbols, with the first iApp filled; with a maximum of 3 and iApp 2,
        // this gives ★★☆.
        for (int i = 0; i < CompleteFubenGUI.MAX_CONDITION; i++)
        {
            strStar += i < iApp ? "★" : "☆";
        }
        return strStar;
    }

    public void GUIEvent(int eventType)
    {
        // gdata is null after Close, so this must not run on a closed window.
        if (gdata.isFocus == false || Control.inputManager.GetState() == false)
            return;

        if (!Control.myGuideManager.CanTriggerUiEvent())
            return;

        if (eventType < 101)
            Control.audioManager.PlaySound("ui/anjian", 0.0f, 0.0f);

        switch (eventType)
        {
            case 0:
                // Only this window closes, so the return button leaves the lobby as it stands.
                Control.guiManager.CloseGUI(gdata.id);
                break;
            case 1:
                // Entering a level closes every window, this one included.
                if (clickScene != null)
                    Control.sceneManager.LoginScene(clickScene);
                break;
        }
    }

    public void SetFoucs(bool ok)
    {
        gdata.isFocus = ok;
    }

    public int CurrentClickButton()
    {
        return 0;
    }

    public void DrawHintBox(Rect targetposition, bool showme, HintType type)
    {
        return;
    }

    public GuiData GetGUIData()
    {
        return gdata;
    }

    public void SetGUIResourceList() { }
}
