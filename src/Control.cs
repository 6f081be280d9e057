using System;
using UnityEngine;

/// <summary>
/// The component the engine starts the game with: it creates the managers, loads the tables and
/// the saved record, enters the main scene, and each frame drives the GUI windows, the timers,
/// the network replies and the back key.
/// </summary>
public class Control : MonoBehaviour
{
    public const int STATUS_LOADING_DATA = 0;
    public const int STATUS_GAMELOOP = 1;

    public static GUIManager guiManager;
    public static AudioManager audioManager;
    public static InputManager inputManager;
    public static MyGuideManager myGuideManager;
    public static AssetManager assetManager;
    public static SceneManager sceneManager;
    public static FightGUI fightGUI;
    public static PlayerManager playerManager;
    public static NetManager netManager;
    public static SkillManager skillManager;
    public static MonsterManager monsterManager;
    public static TowerManager towerManager;
    public static EventTimerManager eventTimerManager;
    public static CameraAnimationManager cameraAnimationManager;

    public static bool isHadRecord;
    public static bool isHadBeginGame;
    public static int gameStatus;
    public static int Pause;
    public static SceneInfo current_scene_info;

    public static bool IsPause
    {
        get { return Pause > 0; }
    }

    void Awake()
    {
        isHadRecord = false;
        isHadBeginGame = false;
        gameStatus = STATUS_LOADING_DATA;
        Pause = 0;
        current_scene_info = null;

        guiManager = new GUIManager();
        audioManager = new AudioManager();
        inputManager = new InputManager();
        myGuideManager = new MyGuideManager();
        assetManager = new AssetManager();
        playerManager = new PlayerManager();
        netManager = new NetManager();
        // The addresses go in before CreateRecord sends the register log.
        netManager.A_IU(Config.serverUrl);
        netManager.A_PVP(Config.pvpServerUrl);
        skillManager = new SkillManager();
        monsterManager = new MonsterManager();
        towerManager = new TowerManager();
        eventTimerManager = new EventTimerManager();
        cameraAnimationManager = new CameraAnimationManager();
        sceneManager = gameObject.AddComponent<SceneManager>();
        sceneManager.SetControlObject(this);
        fightGUI = gameObject.AddComponent<FightGUI>();
    }

    void Start()
    {
        // Skills come before the characters, whose loader clones skill rows; props before the
        // rewards, which read item names; rewards before the levels, which point at them.
        skillManager.LoadSkillData();
        PetManager.LoadPetData();
        FashionManagr.LoadFashionData();
        PropsManager.LoadPropsData();
        StoreManager.LoadStoreData();
        playerManager.LoadPlayerData();
        RewardManager.LoadAllRewardInfo();
        ChooseFubenGUI.LoadSceneData();

        // A saved attribute string is what makes a record; a new player gets one built from the
        // first character, which is saved from then on.
        isHadRecord = PlayerPrefs.HasKey(RecordId.PLAYER_ATTR_DATA);
        bool isNewPlayer = !isHadRecord;
        if (isHadRecord)
        {
            playerManager.LoadRecordData();
            PetManager.LoadHadPet();
            FashionManagr.LoadFashionState();
            playerManager.InitPlayersData();
        }
        else
        {
            playerManager.CreateRecord();
        }
        PropsManager.LoadHadProp();
        StoreManager.LoadHadStore();
        MyGiftTipManager.LoadGiftTipState();
        DigManager.LoadDigState();
        ChooseFubenGUI.LoadSceneState();

        DateTime lastExit;
        bool sameDay = DateTime.TryParse(PlayerPrefs.GetString(RecordId.LAST_EXIT_TIME), out lastExit)
            && lastExit.Date == DateTime.Now.Date;
        RewardManager.LoadMissionInfo(sameDay);
        isHadRecord = true;

        netManager.A_ADL();

        isHadBeginGame = !isNewPlayer;
        ChooseFubenGUI.LoginMainScene();
        if (isNewPlayer)
        {
            if (Config.language == Config.LANGUAGE_EN)
            {
                guiManager.OpenGUI(new StoryGUI_EN());
            }
            else
            {
                guiManager.OpenGUI(new StoryGUI());
            }
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            ExitGameGUI.ShowExitQuestion = true;
        }
        guiManager.Action();
        eventTimerManager.Update();
        netManager.Update();
        assetManager.Update();
        cameraAnimationManager.Update();
        if (current_scene_info != null)
        {
            current_scene_info.Update();
        }
    }

    void OnGUI()
    {
        fightGUI.Draw();
        guiManager.Draw();
        GetPropsTipsGUI.Instance.Draw();
        ExitGameGUI.Instance.Draw();
    }

    /// <summary>
    /// Starts loading a scene's resources; SceneManager.FinishSceneLoad runs when it is done.
    /// </summary>
    public void SetLoadingScene(string sceneResources)
    {
        current_scene_info = new SceneInfo(sceneResources);
    }

    public static void QuitGame()
    {
        playerManager.SaveAllPlayerData();
        Application.Quit();
    }
}
