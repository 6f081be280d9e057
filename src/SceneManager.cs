/*
 * Drives one scene session on top of the static DomeSceneCore: LoginScene or ResetFuben builds a
 * fresh core from Scene data, wires its callbacks back here, and loads monsters, towers, players
 * and pets. FinishSceneLoad, raised by SceneInfo once loading is done, switches Control.gameStatus
 * to the game loop. From then on, Update forwards joystick input and runs the timed monster-spawn
 * chain, while FixedUpdate steps the simulation in 0.1-second ticks. Unit deaths reported by the
 * core drive partition progress until the fuben completes or fails, and FreeScene resets the
 * shared state between runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ComponentEngine;

public class SceneManager : MonoBehaviour {

    /// <summary>
    /// Static, so every caller sees the core of the current run; it is replaced, not reused, each
    /// time InitSceneCore runs.
    /// </summary>
    public static DomeSceneCore sceneCore;
    /// <summary>
    /// Static list of items picked up this run; Awake replaces it with a new list and FreeScene
    /// clears it.
    /// </summary>
    static List<Props> dropProps;
    private Scene currSceneData;
    /// <summary>
    /// Time accumulator for FixedUpdate; the part left over after each 0.1-second tick carries into
    /// the next call.
    /// </summary>
    private float fix_duratin;
    /// <summary>
    /// Countdown to the next spawn step of the current partition; -1 means no step is pending,
    /// which SceneUnitDeath needs before it can end a partition.
    /// </summary>
    private float fBornMonsterDuration;
    private int iCurrReliveTime;
    /// <summary>
    /// Fallback loading tip, used when the scene's GetLoginTips returns an empty string.
    /// </summary>
    public static string DEFAULT_TIPS = S._("当你感觉吃力的时候强化装备是一个不错的选择。");
    /// <summary>
    /// A single distance that InitSceneCore applies to hiding both monsters and players.
    /// </summary>
    public static float MonsterHideDistance = 25f;
	public GameObject cameraGameObject;
	public Camera mainCamera;
	public CameraFollow mainCameraScript;
    public FastBloom cameraBloomScript;
    private Light[] sceneLights;

    public int ReliveTime { 
        get { return iCurrReliveTime; }
        set { iCurrReliveTime = value; }
    }

    public static bool isTouchGUIButton;
    private bool isFinishLoadBaseScene;//加载场景完成

    public bool FinishLoadBaseScene
    {
        get { return isFinishLoadBaseScene; }
        set { isFinishLoadBaseScene = value; }
    }

    
    /// <summary>
    /// Subscribed to SceneInfo.OnSceneLoadDone in Awake, so it may fire before the game has begun
    /// or before the first spawn is loaded; in those cases it does nothing and waits for a later
    /// call.
    /// </summary>
    public void FinishSceneLoad(){
        if (!Control.isHadBeginGame)
            return;
        if (Control.assetManager.isFinishLoadFirstBorn){

            // Outside the main scene, the base scene's own load info must also be done before play
            // starts.
            if (sceneCore.iBaseId != ChooseFubenGUI.iMainScene && Control.current_scene_info != null && !Control.current_scene_info.isDone)
                return;

            Control.gameStatus = Control.STATUS_GAMELOOP;

            FadeInOut(true);

            // Only an EOutTime failure condition gives the fight GUI a countdown; a limit of 0 is
            // set otherwise.
            if (sceneCore.failedCondition != null && sceneCore.failedCondition.Type == EConditionType.EOutTime)
            {
                Control.fightGUI.LimitTime = (float)((OutTimeCondition)sceneCore.failedCondition).iTime;
            }
            else
            {
                Control.fightGUI.LimitTime = 0;
            }

            // A pending GUI opens only when no enter-scene guide was triggered, and it stays
            // queued for a later entry if a guide did fire.
            if (!Control.myGuideManager.TriggerGuide(MyGuide.ETrigger.EEnterScene, sceneCore.iBaseId.ToString()))
            {
                if (toOpenGUI != null)
                {
                    Control.guiManager.OpenGUI(toOpenGUI);
                    toOpenGUI = null;
                }
            }

            if (currSceneData.iApp == 0)
            {//进入副本一次
                Statistics.OnMission(1, string.Format("关卡:{0}", currSceneData.strName), string.Empty);
            }

            // The ResetFuben callback runs once, then is cleared so a later load event cannot run
            // it again.
            if (finishLoad != null)
            {
                finishLoad();
                finishLoad = null;
            }
        }
    }

    #region 怪物出生池
    /// <summary>
    /// Partitions whose monsters were already requested; FinishPartition and SceneUnitDeath check
    /// it so a partition is not loaded twice.
    /// </summary>
    private List<int> hadBornPartitionMonster;//当前场景怪物出生ID集合
    /// <summary>
    /// Live monsters that RegisterMonster has confirmed (type 1); SceneUnitDeath removes them and
    /// ends a partition when the list is empty.
    /// </summary>
    private List<int> allMonster;//场景的所有怪物
    /// <summary>
    /// Monsters requested but not yet confirmed; a partition cannot end while this list still has
    /// entries.
    /// </summary>
    private List<int> loadingMonster;//当前分区需要载入的怪物

    #endregion
    /// <summary>
    /// Static one-shot guard for DisplayCompleteFuben; while set, FixedUpdate stops stepping the
    /// scene. FreeScene resets it.
    /// </summary>
    public static bool hadFinishFuben;//是否完成了副本,作为只触发一次模式

    //登陆场景后需要打开的GUI
    public static IGUI toOpenGUI;

    // Use this for initialization
    void Awake() {
        // Adds the fade component that FadeInOut's SendMessage calls reach on this same
        // GameObject.
        fadeInout = gameObject.AddComponent<FadeInOut>();
        hadBornPartitionMonster = new List<int>();
        allMonster = new List<int>();
        loadingMonster = new List<int>();
        dropProps = new List<Props>();
        // From here on, each scene-load event re-enters FinishSceneLoad.
        SceneInfo.OnSceneLoadDone += new SceneLoadDoneCallFunc(FinishSceneLoad);       
    }

    void Update() {
        if (sceneCore != null) {
            // Recomputed every frame, so the core stays paused through loading and any other
            // non-loop status, not only during an explicit pause.
            sceneCore.GamePause = Control.IsPause || Control.gameStatus != Control.STATUS_GAMELOOP;

			if (InputManager.moveJoystick != null)
			{
				sceneCore.JoystickInput(InputManager.moveJoystick.position.x, InputManager.moveJoystick.position.y);
			}

            //触发GUI事件
            sceneCore.Update();
        }

        // Spawning inside a partition is a chain: LoadMonsterInPartition can set
        // fBornMonsterDuration through ref to a positive delay, this block counts it down, and
        // when it drops below zero it moves to the next born position and asks again. Setting -1
        // before the call means the chain stops unless the call sets a new delay.
        if (PlayerManager.IsInFuben && Control.assetManager.isFinishLoadFirstBorn && Control.isHadBeginGame && (!Control.IsPause) && fBornMonsterDuration > 0)
        {//产生递归取帧同步出生任务
            fBornMonsterDuration -= Time.deltaTime;
            if (fBornMonsterDuration < 0)
            {
                // Born indices run upward within a partition, for example 21, 22, 23 for partition
                // 2.
                sceneCore.iCurrBornPosIndex++;
                fBornMonsterDuration = -1;
                Control.monsterManager.LoadMonsterInPartition(sceneCore.iCurrBornPosIndex, ref fBornMonsterDuration);
            }
        }

		// Each branch here returns and the method ends anyway; the only lasting effect is clearing
		// isTouchGUIButton when a release-to-move happens outside the joystick limit area.
		if (mainCamera != null)
        {
            if (Control.guiManager.IsHaveOpenGUI())
            {
                return;
            }

			else if (Control.inputManager.GetMouseButtonDown(0) && androidTouchReceive())
			{
                return;
			}

			else if (Control.inputManager.GetMouseButtonUpToMove())
            {   //安卓加载虚拟摇杆  摇杆在触摸区域内  摇杆增加最大偏移
                if (InputManager.isInLimitArea)
                {
                    return;
                }
                else
                {
                    if (isTouchGUIButton)
                    {
                        isTouchGUIButton = false;
                        return;
                    }
                }
            }
        }
    }


    private void LateUpdate() {
        if (sceneCore != null)
        {
            sceneCore.LateUpdate();
        }
    }

    /// <summary>
    /// Runs only during the game loop and stops once the fuben is finished, so simulation ticks and
    /// move input freeze at completion.
    /// </summary>
    void FixedUpdate() {
        if (!Control.isHadBeginGame || sceneCore == null || hadFinishFuben || Control.gameStatus != Control.STATUS_GAMELOOP)
            return;

        fix_duratin += Time.deltaTime;
        // Fixed 0.1-second steps: with 0.25 accumulated, two ticks run and about 0.05 carries
        // over; exactly 0.1 waits for the next call because the test is strict.
        while (fix_duratin > 0.1f)
        {
            fix_duratin -= 0.1f;

            sceneCore.FixedUpdate();

            //接收输入，发送输出
			if (InputManager.moveJoystick != null)
			{
				float x = InputManager.moveJoystick.position.x;
				float y = InputManager.moveJoystick.position.y;
				if (x != 0 || y != 0)
				{
					if (Control.myGuideManager.CanTriggerUiEvent(true))
					{
						// Turns the stick vector into camera space and flattens it onto the
						// ground, so pushing up always walks away from the camera whatever its
						// pitch.
						Vector3 toMove = Control.sceneManager.mainCameraScript.transform.TransformDirection(new Vector3(x, 0, y));
						toMove.y = 0;
						toMove.Normalize();

                        if (sceneCore != null)
                        {
                            // The target is one unit from the current position along the
                            // normalized direction, sent as a walk each tick.
                            sceneCore.ReceiveMoveInput(PlayerManager.playerPos.CurrPosition,
                                                    PlayerManager.playerPos.CurrPosition + toMove,
                                                    EMoveType.EWalk, false);
                        }
					}
				}
			}
            // The frame counter advances once per 0.1-second tick, not once per Unity frame.
            sceneCore.iCurrSelfFrameNumber++;
        }
    }

    void OnGUI()
    {
        // Drawing only on Repaint keeps layout and input events from drawing the scene UI again.
        if (Event.current.type != EventType.Repaint)
            return;

        //为了要显示最底层的图片
        GUI.depth = 1;
        if (sceneCore != null)
        {
            // The scene UI uses the shared GUIManager scaling matrix so it lines up with the other
            // GUIs.
            GUI.matrix = GUIManager.gui_matrix;
            sceneCore.DrawUI();
        }
    }

    //true表示是摇杆截取触屏
    private bool androidTouchReceive()
    {
        // True when the scaled touch point falls inside the skill area rectangle; Update then
        // skips its other touch handling for that press.
        if (InputManager.rectSkillShow.Contains(Control.inputManager.ScaledScreenMousePosition))
        {
            return true;
        }

        return false;
    }

    private Control myControl;

    /// <summary>
    /// Must be set before LoginScene, which calls myControl.SetLoadingScene with no null check.
    /// </summary>
    public void SetControlObject(Control cont){
        myControl = cont;
    }

    public void SetLoadingScene(bool ok)
    {
        // Background music is set only when loading succeeds.
        if (!ok) return;
        SetBgMusic();
    }

    public void SetBgMusic() {
        // Both music fields are '|'-separated track lists, split into arrays here, so a single
        // name becomes a one-item array.
        Control.audioManager.SetSceneMusics(sceneCore.strBgMusic.Split('|'), sceneCore.strSpMusic.Split('|'), (EMUSIC_PLAY_MODE)sceneCore.bMusicMode, sceneCore.fMusicInterval);
    }

    public float GetCameraDist()
    {
        return 1;
    }

    /// <summary>
    /// Does nothing if GetCamera has not found a camera.
    /// </summary>
    public void SetCamera(Vector3 pos, Vector3 dir){
        if (cameraGameObject != null)
        {
            cameraGameObject.transform.position = pos;
            cameraGameObject.transform.eulerAngles = dir;
        }
    }

    /// <summary>
    /// Sets the follow target, distance and direction in that order on the CameraFollow added by
    /// GetCamera.
    /// </summary>
    public void SetCamera(Transform transform, float dist, Vector3 vector3)
    {
        mainCameraScript.SetTarget(transform);
        mainCameraScript.SetDist(dist);
        mainCameraScript.SetDir(vector3);
    }

    public void SetTargetFlag(bool ok)
    {
        mainCameraScript.SetTargetFlag(ok);
    }

    public void SetCameraTarget(Transform tr)
    {
        mainCameraScript.SetTarget(tr);
    }

    FadeInOut fadeInout;

    public void FadeInOut(bool isin) {

		// Skipped until GetCamera has set up both the camera and its follow script.
		if (mainCamera == null || mainCameraScript == null)
			return;

        if (isin){
            gameObject.SendMessage("FadeIn");
        }
        else{
            gameObject.SendMessage("FadeOut");
        }
    }

    public void GetCamera()
    {
        // Reads angle, distance and height from sceneCore, so it must run after InitSceneCore. The
        // field of view and far clip plane are fixed values, not scene data.
        cameraGameObject = GameObject.FindWithTag("MainCamera");
        if (cameraGameObject != null)
        {
            mainCamera = cameraGameObject.camera;
			mainCamera.fieldOfView = 60;
			mainCamera.farClipPlane = 300;
			mainCameraScript = cameraGameObject.AddComponent<CameraFollow>();

			mainCameraScript.SetAngle(sceneCore.fCameraAngle);
			mainCameraScript.SetDist(sceneCore.fCameraDis);
			mainCameraScript.SetCameraHeight(sceneCore.fCameraHeight);
        }
    }

    /// <summary>
    /// Resets per-run state. With isReset true (restarting the same scene) skill data, joystick,
    /// asset loading, lights and the first-spawn flag are kept; with false they are torn down for a
    /// new scene.
    /// </summary>
    public void FreeScene(bool isReset)
    {
        iCurrReliveTime = 0;
        fBornMonsterDuration = -1;
        allMonster.Clear();
        loadingMonster.Clear();
        ClickBoxGUI.Instance.FreeData();
        hadBornPartitionMonster.Clear();
        // Clears any pause so the next run starts unpaused.
        Control.Pause = 0;
        hadFinishFuben = false;

        GetPropsTipsGUI.Instance.Close();

        Control.guiManager.CloseAllGUI();
        if (!isReset)
        {
            Control.skillManager.FreeSkillDatas();
            Control.inputManager.SetJoystickObject(false);
            Control.assetManager.FreeAssetLoad();

            // Disables every Light found in the loaded scenes so the old scene's lighting does not
            // show in the next one.
            sceneLights = UnityEngine.Object.FindObjectsOfType<Light>();
            if (sceneLights != null)
            {
                for (int i = 0; i < sceneLights.Length; i++)
                {
                    sceneLights[i].enabled = false;
                }
                sceneLights = null;
            }

            // FinishSceneLoad then waits until the new scene's first spawn has loaded before
            // starting play.
            Control.assetManager.isFinishLoadFirstBorn = false;
        }
        // Reads PlayerManager.IsInFuben, so callers set it for the new scene before calling this;
        // fuben fight HUD state is reset, otherwise the fight GUI is closed.
        if (PlayerManager.IsInFuben)
        {
            Control.fightGUI.iShowTotalScroe = PlayerManager.TotalScore;
            Control.fightGUI.SetBossWarning(CheckpointType.ENormal, -1);
            Control.fightGUI.EnabeAttack = true;
            Control.fightGUI.LocalPlayerHitDelegate(-1);
            Control.fightGUI.IsDeathWarning = false;
            Control.fightGUI.showAiAndPause = ChooseFubenGUI.GetSceneApp(ChooseFubenGUI.iGuideScene) > 0;            
        }
        else
        {
            Control.fightGUI.Close();
        }

		Control.assetManager.ClearBornQueue();
        Control.audioManager.ClearAllAudio();
        Control.eventTimerManager.Clear();

        dropProps.Clear();
        // Drops the static player references; LoadScenePlayers must run afterwards to fill them
        // again.
        PlayerManager.playerState = null;
        PlayerManager.playerGameObject = null;
        PlayerManager.playerFightAttr = null;
        PlayerManager.playerPos = null;

        //回收内存
		Resources.UnloadUnusedAssets();
		GC.Collect();
    }

    /// <summary>
    /// type 1 confirms that a monster now exists and moves it from loadingMonster to allMonster;
    /// any other type marks it as requested and still loading.
    /// </summary>
    public void RegisterMonster(int refid, byte type)
    {
        if (type == 1)
        {
			allMonster.Add(refid);
			if (loadingMonster.Contains(refid))
			{
				loadingMonster.Remove(refid);
			}
        }
        else
        {
            loadingMonster.Add(refid);
        }
    }

    /// <summary>
    /// Called once the current partition has no monsters left. A partition not in
    /// hadBornPartitionMonster is ignored. The last partition completes the fuben; any other
    /// advances, for example from 1 to 2 with born index 21, and loads that partition unless it was
    /// already opened early.
    /// </summary>
    private void FinishPartition()
    {//分区完成
        Debuger.LogError(string.Format("当前分区:{0} 总分区:{1}", sceneCore.iCurrPartition,sceneCore.iEndPartition));
        if (!hadBornPartitionMonster.Contains(sceneCore.iCurrPartition))
        {
            return;
        }

        if (sceneCore.iCurrPartition == sceneCore.iEndPartition)
        {//副本完成
            DisplayCompleteFuben();
        }
        else//分区完成
        {
            sceneCore.iCurrPartition++;
            sceneCore.iCurrBornPosIndex = sceneCore.iCurrPartition * 10 + 1;

            if (hadBornPartitionMonster.Contains(sceneCore.iCurrPartition))
            {//已经载入过该分区怪物
                return;
            }

            hadBornPartitionMonster.Add(sceneCore.iCurrPartition);
            Control.monsterManager.LoadMonsterInPartition(sceneCore.iCurrBornPosIndex, ref fBornMonsterDuration);
            Debuger.LogError(string.Format("开启分区:{0}", sceneCore.iCurrPartition));
        }
    }

	public static bool isSlowMotion;
    public static float fSlowMotionStartTime = 0;
    /// <summary>
    /// Queues the slow-motion timer and moves the camera 3 units forward and back over 1.5 seconds
    /// while it looks at a point 4 units ahead.
    /// </summary>
    public void DisplaySlowMotion(bool finish)
    {//慢镜头
        FubenSlowMotionTimer timer = new FubenSlowMotionTimer(finish, 6, true);
        Control.eventTimerManager.Add(timer);

        Vector3[] posArr = new Vector3[3];
        posArr[0] = mainCamera.transform.position;
        posArr[1] = mainCamera.transform.position + mainCamera.transform.forward * 3;
        posArr[2] = mainCamera.transform.position;

        Vector3[] eyeArr = new Vector3[1];
        eyeArr[0] = mainCamera.transform.position + mainCamera.transform.forward * 4;

        Control.cameraAnimationManager.MoveCamera(1.5f, posArr, eyeArr, false);

    }

    /// <summary>
    /// Works only inside a fuben and at most once per run; FreeScene clears the guard. It reaches
    /// the core's EFinishFuben condition and, for a scene with iApp 0, records the completion
    /// statistic.
    /// </summary>
    public void DisplayCompleteFuben()
    {
        if (!PlayerManager.IsInFuben)
            return;

        if (hadFinishFuben) return;
        hadFinishFuben = true;

        if (!isSlowMotion)
        {
            DisplaySlowMotion(true);
        }
       
        sceneCore.CheckCondition(EConditionType.EFinishFuben);

        if (currSceneData.iApp == 0)
        {//完成普通关卡一次
            Statistics.OnMission(2, string.Format("关卡:{0}", currSceneData.strName), string.Empty);
        }
    }

    public void DisplayFailedFuben()
    {        
        // Failure is not handled at once: a timer is queued and the outcome is left to it.
        FubenFailedTimer timer = new FubenFailedTimer(2, true);
        Control.eventTimerManager.Add(timer);
    }

    public void ExistFuben()
    {
        ChooseFubenGUI.LoginMainScene();
    }

    public delegate void FinishLoadFuben();
    private FinishLoadFuben finishLoad = null;
    /// <summary>
    /// Restarts the current scene without reloading its base scene; finish is run from
    /// FinishSceneLoad once the restart has loaded.
    /// </summary>
    public void ResetFuben(FinishLoadFuben finish = null)
    {
        Resource.curLoadingTips = currSceneData.GetLoginTips();
        finishLoad = finish;
        
        if (Resource.curLoadingTips == string.Empty)
        {
            Resource.curLoadingTips = DEFAULT_TIPS;
        }
        
        StartCoroutine(FinishReset());		
	}

    //不销毁当前场景
    private IEnumerator FinishReset()
    {
        // Waits one frame before tearing down, so the caller's frame finishes with the old core
        // still in place.
        yield return 0;

		if (sceneCore != null)
		{
			sceneCore.FreeData();
		}
        InitSceneCore(currSceneData);
        // Set before FreeScene, which branches on IsInFuben to reset or close the fight GUI.
        PlayerManager.IsInFuben = sceneCore.eSceneType != ESceneType.EScene;

        FreeScene(true);
        Control.playerManager.LoadScenePlayers(sceneCore);
        if (sceneCore.eSceneType != ESceneType.EScene)
        {
            PetManager.LoadScenePets(sceneCore.bornPos, sceneCore.bornDir);

            // ENormal, EBoss and EGuardTower restart monster spawning at the current partition and
            // mark only that partition as loaded; EDestroyTower loads towers only.
            switch ((CheckpointType)sceneCore.bSmallType)
            {
                case CheckpointType.ENormal:
                case CheckpointType.EBoss:
                    Control.monsterManager.LoadMonsterInPartition(sceneCore.iCurrBornPosIndex, ref fBornMonsterDuration);
                    hadBornPartitionMonster.Clear();
                    hadBornPartitionMonster.Add(sceneCore.iCurrPartition);
                    break;
                case CheckpointType.EGuardTower:
                    Control.monsterManager.LoadMonsterInPartition(sceneCore.iCurrBornPosIndex, ref fBornMonsterDuration);
                    hadBornPartitionMonster.Clear();
                    hadBornPartitionMonster.Add(sceneCore.iCurrPartition);
                    Control.towerManager.LoadSceneTowerFromDat(sceneCore.iBaseId);
                    break;
                case CheckpointType.EDestroyTower:
                    Control.towerManager.LoadSceneTowerFromDat(sceneCore.iBaseId);
                    break;
            }

			LoadSceneEvent();
        }
		// Leaves the game out of the loop until FinishSceneLoad switches it back, and Update and
		// FixedUpdate stay paused meanwhile.
		Control.gameStatus = Control.STATUS_LOADING_DATA;
    }
    
    /// <summary>
    /// 初始化场景核心处理
    /// </summary>
    /// <param name="scene"></param>
    private void InitSceneCore(Scene scene)
    {
        // Always a new core, so the delegates added below are attached once per core and are not
        // stacked on an old one.
        sceneCore = new DomeSceneCore(true);
        
        sceneCore.eSceneType = scene.iBigType;
        sceneCore.bSmallType = scene.iSmallType;
        sceneCore.iBaseId = scene.iSceneID;

        DomeSceneCore.UI_BOSS_DIS = 7;
        DomeSceneCore.UI_HIDE_DIS = 6;

        sceneCore.fCloseToDeathRatio = 0.5f;
        // The regeneration component takes its timing from the scene data.
        sceneCore.AddComponent<RegenManagerComponent>().Init(scene.iRegenTime);

        sceneCore.localPlayHitDelegate += Control.fightGUI.LocalPlayerHitDelegate;
        sceneCore.localPlayAttackDelegate += Control.fightGUI.ColdSkill;

        sceneCore.localPlayHpDelegate += LocalPlayerHpChange;
        sceneCore.unitDeathDelegate += SceneUnitDeath;
        sceneCore.enterBossAreaDelegate += EnterSceneBoss;

		sceneCore.guideTrigger += Control.myGuideManager.DoGuide;
        sceneCore.summonTrigger += SummonMonster;

        sceneCore.bornPos = scene.bornPos;
        sceneCore.bornDir = scene.bornDir;

        sceneCore.iStartPartition = scene.iStartPartition;
        sceneCore.iEndPartition = scene.iEndPartition;

        sceneCore.fCameraAngle = scene.fCameraAngle;
        sceneCore.fCameraDis = scene.fCameraDist;
		sceneCore.fCameraHeight = scene.fCameraHeight;

        sceneCore.strBgMusic = scene.strBgMusic;
        sceneCore.strResources = scene.strResource;
        sceneCore.strSpMusic = scene.strSpMusic;
        sceneCore.LocalPlayerId = PlayerManager.player.iActorId;
        sceneCore.iCurrPartition = sceneCore.iStartPartition;
        // Born positions are numbered partition*10+1 onward, for example partition 3 starts at 31.
        sceneCore.iCurrBornPosIndex = sceneCore.iCurrPartition * 10 + 1;     

        sceneCore.iReliveCount = scene.iReliveTime;
        sceneCore.iReliveConsume = scene.iReliveConsume;

        sceneCore.finishCondition = scene.finishCondition;
        sceneCore.failedCondition = scene.faiedCondition;
        sceneCore.IsShowWarnEffect = scene.IsShowWarnEffect;

        // Links the core's finish and fail conditions to DisplayCompleteFuben and
        // DisplayFailedFuben.
        sceneCore.ResetCondition(DisplayCompleteFuben, DisplayFailedFuben);

        sceneCore.fHideMonster = MonsterHideDistance;
        sceneCore.HIDE_PLAYER_DIS = MonsterHideDistance;
        
        // Static calculators on the shared fight manager, set again on each scene start.
        DomeSceneCore.fightManager.CalcRecovery = Utils.CalcRecovery;
        DomeSceneCore.fightManager.CalcFinalDamage = Utils.CalcFinaDamage;
        DomeSceneCore.fightManager.CalcCritRate = Utils.CalcCritRate;

        // A static value, so the spawn delay set here applies to all later spawns until another
        // scene sets it.
        MonsterManager.BORN_MONSTER_DURATION = scene.fBornMonsterDuration;
	}

	/// <summary>
	/// Switches to a new scene. The previous level's exit is reported with the old core's type,
	/// name and finish flag before that core is freed. It returns false only when monster data
	/// fails to load, and by then FreeScene(false) has already run.
	/// </summary>
	public bool LoginScene(Scene scene) {		
		currSceneData = scene;
		if (sceneCore != null)
		{
            DeviceInterface.ExitLevel((int)sceneCore.eSceneType, sceneCore.strName,hadFinishFuben);
			sceneCore.FreeData();
		}

		InitSceneCore(currSceneData);        
        // Set before FreeScene for the same reason as in FinishReset.
        PlayerManager.IsInFuben = sceneCore.eSceneType != ESceneType.EScene;

        FreeScene(false);
		if (sceneCore.eSceneType != ESceneType.EScene)
		{
            switch ((CheckpointType)sceneCore.bSmallType)
            {
                case CheckpointType.ENormal:
                case CheckpointType.EBoss:
                    if (!Control.monsterManager.LoadSceneMonsterFromDat(sceneCore.iBaseId, sceneCore.iCurrPartition, sceneCore.iCurrBornPosIndex, ref fBornMonsterDuration))
                    {//加载怪物库出错
                        ShowInfoGUI tempGUI = new ShowInfoGUI(false, S._("加载怪物数据出错,请检测"), string.Empty);
                        Control.guiManager.OpenGUI(tempGUI);
                        return false;
                    }
                    hadBornPartitionMonster.Add(sceneCore.iCurrPartition);
                    break;
                case CheckpointType.EGuardTower:
                    if (!Control.monsterManager.LoadSceneMonsterFromDat(sceneCore.iBaseId, sceneCore.iCurrPartition, sceneCore.iCurrBornPosIndex, ref fBornMonsterDuration))
                    {//加载怪物库出错
                        ShowInfoGUI tempGUI = new ShowInfoGUI(false, S._("加载怪物数据出错,请检测"), string.Empty);
                        Control.guiManager.OpenGUI(tempGUI);
                        return false;
                    }
                    hadBornPartitionMonster.Add(sceneCore.iCurrPartition);
                    Control.towerManager.LoadSceneTowerFromDat(sceneCore.iBaseId);               
                    break;
                case CheckpointType.EDestroyTower:
                    // The destroy-tower mode ignores this load result and does not track
                    // partitions.
                    Control.monsterManager.LoadSceneMonsterFromDat(sceneCore.iBaseId);
                    Control.towerManager.LoadSceneTowerFromDat(sceneCore.iBaseId);
                    break;
            }

            Control.skillManager.LoadCommonVisual();
			LoadSceneEvent();
		}

        Control.playerManager.LoadScenePlayers(sceneCore);
        PetManager.LoadScenePets(sceneCore.bornPos, sceneCore.bornDir);
		// Starts loading the scene resources; SceneInfo's load-done event later brings control
		// back to FinishSceneLoad.
		myControl.SetLoadingScene(sceneCore.strResources);
        Resource.curLoadingTips = currSceneData.GetLoginTips();

        if (Resource.curLoadingTips == string.Empty)
        {
            Resource.curLoadingTips = DEFAULT_TIPS;
        }

        // Only positive ids have a magic skill visual to load.
        if (MagicSkillId > 0)
        {
            Control.skillManager.LoadSkillVisual(MagicSkillId, EAssetType.EPersonal);
        }

        // Matched by the ExitLevel report made when the next scene logs in.
        DeviceInterface.ToLevel((int)sceneCore.eSceneType, sceneCore.strName);

        return true;//加载资源开始
    }

    public List<Props> DropProps
    {
        get { return dropProps; }
    }

    /// <summary>
    /// Every pickup is shown as a tip, but the list keeps one entry per template id: a repeat only
    /// adds its stack to the stored entry, for example 3 then 2 of one template leave a single
    /// entry of 5.
    /// </summary>
    public void AddDrop(Props prop)
    {
        List<Props> props = new List<Props>();
        props.Add(prop);
        GetPropsTipsGUI.Instance.SetShowProps(props);
        foreach (Props temp in dropProps)
        {
            if (temp.iTempleteId == prop.iTempleteId)
            {
                temp.iCurrStack += prop.iCurrStack;
                return;
            }
        }

        //背包打开之后才加载图片显示
        if (Control.guiManager.FindGUI(53) != null)
        {
            // Icons are loaded only when GUI id 53 is open; otherwise the item is added without
            // one.
            prop.LoadIcon(false);
        }

        dropProps.Add(prop);
    }

    public BaseCondition[] CurrCondition
    {
        get { return sceneCore.finishCondition; }
    }

    public BaseCondition CurrFailedCondition
    {
        get { return sceneCore.failedCondition; }
    }

    public int MagicSkillId
    {
        get { return currSceneData.iMagicSkillId; }
    }
    /// <summary>
    /// 检测成就
    /// </summary>
    /// <param name="type">成就类型</param>
    /// <param name="parm">数组形式的参数</param>
    public void CheckCondition(EConditionType type, params double[] parm)
    {
        if (sceneCore != null) sceneCore.CheckCondition(type,parm);
    }	

    /// <summary>
    /// Rewards are left unchanged when the scene has none. The first-clear state is EHadget when
    /// iApp is 3, ECanget when exactly three finish conditions are done, and otherwise ECannotget.
    /// For example, two of three done gives ECannotget and ModifySceneApp(id, 2).
    /// </summary>
    public void CalcCompleteReward(ref EFirstAwardState first_state, ref List<Props> firstReward, ref List<Props> completeReward)
    {
        first_state = EFirstAwardState.ECannotget;
        if (currSceneData.iApp == 3)
        {//第一次完成
            first_state = EFirstAwardState.EHadget;
        }
        if (currSceneData.firstCompleteReward != null)
        {//本来就有第一次的奖励
            firstReward = currSceneData.firstCompleteReward.GetAward();
        }

        if (currSceneData.completeReward != null)
            completeReward = currSceneData.completeReward.GetAward();

        int count = 0;
        foreach (BaseCondition temp in sceneCore.finishCondition)
        {
            if (temp.IsDone)
                count++;
        }

        if (first_state == EFirstAwardState.EHadget)
        {//本来就可以得到第一次的奖励
        }
        else if (count == 3)
        {
            first_state = EFirstAwardState.ECanget;
        }
       
        ChooseFubenGUI.ModifySceneApp(currSceneData.iSceneID, count);
    }

    private static void LoadSceneEvent() {
    }

    /// <summary>
    /// Forces the current partition to the summoned one and starts its spawn chain; it does not
    /// check hadBornPartitionMonster, so a partition can be summoned more than once.
    /// </summary>
    private bool SummonMonster(int partition,int flag) {
        sceneCore.iCurrPartition = partition;
        sceneCore.iCurrBornPosIndex = sceneCore.iCurrPartition * 10 + 1;
        Control.monsterManager.LoadMonsterInPartition(sceneCore.iCurrBornPosIndex, ref fBornMonsterDuration);
        Debuger.LogError(string.Format("召唤分区:{0}", sceneCore.iCurrPartition));
        return true;
    }

    /// <summary>
    /// The local player's death queues a relive timer with the relives used and allowed; pet deaths
    /// go to PetManager. Towers give no award. Other units drop their award, and only monsters
    /// tracked in allMonster move partition progress forward.
    /// </summary>
    private void SceneUnitDeath(DomeUnitCore unit,Vector3 pos) {
        if (unit.iRealId == sceneCore.LocalPlayerId)
        {
            HandlePlayerDieTimer timer = new HandlePlayerDieTimer(iCurrReliveTime, currSceneData.iReliveTime, 2, true);
            Control.eventTimerManager.Add(timer);
        }
        else if (unit.uType == EUnitType.EPet)
        {
            PetManager.HandleCurrPetDeath(unit.iRealId);
        }
        else
        {//防御塔死亡表现
            
            if (unit.uType == EUnitType.ETower)
            { 
                return;
            }

            Control.monsterManager.ProduceAward(unit.iBaseId, pos);
            
             if (allMonster.Contains(unit.iRealId))
             {
                 allMonster.Remove(unit.iRealId);
                 // In guard-tower mode, kills never end a partition or the fuben here.
                 if ((CheckpointType)sceneCore.bSmallType == CheckpointType.EGuardTower)
                 {//护塔
                     return;
                 }

                 // A boss kill completes the fuben at once, whatever else is still alive.
                 if (unit.iSmallType == (int)CheckpointType.EBoss)
                 {
                     DisplayCompleteFuben();
                     return;
                 }

                 // A partition can end only when no spawn step is pending (-1) and no requested
                 // monster is still loading.
                 if (fBornMonsterDuration < 0 && loadingMonster.Count <= 0)
                 {//如果当前怪物数组为空,分区结束
                     if (allMonster.Count <= 0)
                     {//分区清空
                         FinishPartition();
                     }
                     else if (allMonster.Count <= 1 && sceneCore.iCurrPartition < sceneCore.iEndPartition)
                     {//清多的时候提前开启子分区
                         sceneCore.iCurrPartition++;
                         if (sceneCore.iCurrPartition > sceneCore.iEndPartition)
                         {//最后的分区
                             return;
                         }
                         sceneCore.iCurrBornPosIndex = sceneCore.iCurrPartition * 10 + 1;
                         hadBornPartitionMonster.Add(sceneCore.iCurrPartition);
                         Control.monsterManager.LoadMonsterInPartition(sceneCore.iCurrBornPosIndex, ref fBornMonsterDuration);
                     }
                 }  
            }            
        }
    }

    private void LocalPlayerHpChange(float ratio) {
        // The HP ratio becomes a whole percent, truncated: 0.756 gives 75.
        CheckCondition(EConditionType.EHpMoreThan, new Double[] { ((int)(ratio * 100)) });
    }

    /// <summary>
    /// Entering a boss area uses the scene's boss camera settings; leaving restores the core's
    /// normal ones. Both use the same smoothing time.
    /// </summary>
    private void EnterSceneBoss(DomeUnitCore unit, bool is_in) {

        if (is_in)
        {            
            mainCameraScript.SetAngle(currSceneData.fBossCameraAngle);
            mainCameraScript.SetDist(currSceneData.fBossCameraDist);
			mainCameraScript.SetCameraHeight(currSceneData.fBossCameraHeight);
			mainCameraScript.SmoothTime = 5;
        }
        else {
            mainCameraScript.SetAngle(sceneCore.fCameraAngle);
            mainCameraScript.SetDist(sceneCore.fCameraDis);
			mainCameraScript.SetCameraHeight(sceneCore.fCameraHeight);
			mainCameraScript.SmoothTime = 5;
        }
    }
}
