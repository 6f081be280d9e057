/*
 * Draws and drives the in-dungeon combat HUD through Unity's immediate-mode GUI: player HP and
 * score, quick skill buttons with cooldown masks, partner portraits and HP, the condition panel,
 * boss HP and armor bars, warnings, combo count, wave counter, timer and the AI and pause buttons.
 * Init builds every rect and button from the GUIResource layout tables by fixed index and must run
 * before Update or Draw; Free releases them. Update polls skill taps, decays the combo and
 * warnings, slides the condition panel and advances the fight timer, while Draw renders that same
 * state. Taps from both paths funnel into GUIEvent by numeric code, and callers fill the quick
 * skill list and start cooldowns by slot index, so slot order must match button order.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ComponentEngine;

public class FightGUI : MonoBehaviour
{
	private const int BATTLE_INTER = 4; //连击判定时间
	/// <summary>
	/// Pixels per second the condition panel slides; at 400, a 200-pixel gap between the open and
	/// closed positions takes 0.5 s.
	/// </summary>
	private const float SHOW_SPEED = 400f;
	/// <summary>
	/// Also used as the combo timeout: the combo count drops to 0 after this many real-time seconds
	/// without a hit.
	/// </summary>
	private const float AUTO_HIDE_TIME = 4f; //自动隐藏
	//公共数据
	private GuiData gdata;
	//界面资源
	private GUIResource guiRes;

	//vip按钮背景样式
	private GUIStyle vipStyle;
	//宠物图标矩形框
	private Rect[] petIconRects;
	//缓存点击索引值
	private int iClickIndex;
	//宠物当前头像为第几个下标
	private int iCurrPetIndex;
	//点击的技能
	private SkillItem clickSkillData;
	//技能按钮
	private Button[] skill_buttons = null;
	//按钮矩形区域
	private Rect[] skillButtonRects = null;
	//技能按钮蒙版
	private SkillMark[] skillMarks;
	/// <summary>
	/// Its material overlays the skill icons in slots 1 to 6 while attack is disabled.
	/// </summary>
	private SkillMark enableAttackMark;
	/// <summary>
	/// Mode 1 and a red colour with zero alpha; its progress is the first partner's missing HP
	/// fraction.
	/// </summary>
	private SkillMark petHpMark;
	//当前战斗设置快捷技能
	private List<SkillItem> CurrQuickSkillItems;
	//死亡警告
	private Texture2D deathWarning;
	//濒死警告
	private bool isCloseToDeath;
	//Boss进场警告
	private Rect bossWarningRect;
	/// <summary>
	/// Copied from the tapped skill's strGet and shown as a tip when that skill's state is 0.
	/// </summary>
	private string strGetSkill= string.Empty;
	private Texture2D bossWarningTex;
	/// <summary>
	/// Seconds the checkpoint warning stays up; -1 means off.
	/// </summary>
	private float fShowBossWarning = -1f;
	/// <summary>
	/// Set only for the boss warning, which Draw fades in and out instead of drawing steadily.
	/// </summary>
	private bool bossWarningFlashFlag;
	//连击数
	private int iBattleCount = 0;
	//时间起止
	private float lastHitTime = 0f;
	//战斗数字--自定义图片
	private BattleNumberMsg battleNumber = null;
	
	//条件框计时器
	private float fAutoHideCondition;
	/// <summary>
	/// Closed and open x positions of the condition panel; conditonBgRect.x moves between them.
	/// </summary>
	private float showConditionX;
	private float closeConditionX;
	private Rect conditonBgRect;

	//条件框状态
	enum ConditionShowState {
		/// <summary>
		/// EShow and EClose are resting states; the other two are slides that FubenUpdate advances
		/// each frame until they reach EClose or EShow.
		/// </summary>
		EShow,
		EClose,
		ECloseToShow,
		EShowToClose
	}
	
	private ConditionShowState conditionState = ConditionShowState.EShow;
	
	/// <summary>
	/// A positive fLimitTime means a countdown: fFightTime starts at the limit and falls. Otherwise
	/// fFightTime counts up from 0. Both start at -1 until LimitTime is set.
	/// </summary>
	private float fLimitTime = -1f;
	private float fFightTime = -1f;
	private Rect[] conditionIconRect;
	private Rect[] conditionLabelRect;
	private Rect[] petIconRect;
	
	/// <summary>
	/// When false, Update ignores skill taps and Draw takes the attack-off branch for the skill
	/// buttons.
	/// </summary>
	public bool EnabeAttack = true;
	public bool showAiAndPause = true;
	
	public FightGUI ()
	{		
		Init ();
	}
	
	public void Open ()
	{
		if (gdata != null) {
			gdata.isShow = true;
		}
	}
	
	public void Close ()
	{
		if (gdata != null) {
			gdata.isShow = false;
		}
		// Emptying the list here means the next AddCurrSkillItem calls start again at slot 0.
		CurrQuickSkillItems.Clear ();
	}
	
	public void Init ()
	{
		// Init returns at once while both objects exist, so it runs only on first use or after
		// Free has nulled them.
		if (gdata != null && guiRes != null) {
			return;
		}
		
		gdata = new GuiData ();
		gdata.isShow = false;
		gdata.x = 0;
		gdata.y = 0;
		gdata.width = Screen.width;
		gdata.height = Screen.height;
		// This id is passed to PropsManager.HandleToGetProps when a skill lacks its required
		// props.
		gdata.id = 50;
		
		guiRes = new GUIResource ("FightGUI", true);
		
		// Seven slots, index-aligned with skill_buttons, skillMarks and the quick skill list; the
		// layout indices are not sequential. Slot 6 is hidden outside ECheckpoint scenes.
		skillButtonRects = new Rect[7];
		skillButtonRects [0] = guiRes.rects [25];
		skillButtonRects [1] = guiRes.rects [57];
		skillButtonRects [2] = guiRes.rects [46];
		skillButtonRects [3] = guiRes.rects [55];
		skillButtonRects [4] = guiRes.rects [45];
		
		skillButtonRects [5] = guiRes.rects [6];
		skillButtonRects[6] = guiRes.rects[48];
		Texture2D skill1pressTex = Resource.LoadUI ("ui_jineng_up", typeof(Texture2D)) as Texture2D;
		Texture2D skillGraypressTex = Resource.LoadUI ("ui_jineng_up", typeof(Texture2D)) as Texture2D;
		skill_buttons = new Button[7];
		// Slot 0 is the only button built with two images and a true flag; slots 1 to 6 share one
		// image.
		skill_buttons [0] = new Button (0, guiRes.images [23], guiRes.images [24], true);
		
		skill_buttons [1] = new Button (0, null, guiRes.images [46], false);
		skill_buttons [2] = new Button (0, null, guiRes.images [46], false);
		skill_buttons [3] = new Button (0, null, guiRes.images [46], false);
		skill_buttons [4] = new Button (0, null, guiRes.images [46], false);
		
		skill_buttons [5] = new Button (0, null, guiRes.images [46], false);
		skill_buttons [6] = new Button (0, null, guiRes.images [46], false);
		skill1pressTex = null;
		skillGraypressTex = null;	
		
		
		//战斗数字
		battleNumber = new BattleNumberMsg (guiRes.rects[54], guiRes.rects[27], guiRes.images[27]);
		
		petIconRects = new Rect[3];
		petIconRects[0] = guiRes.rects[50];
		petIconRects[1] = guiRes.rects[51];
		petIconRects[2] = guiRes.rects[52];
		
		deathWarning = Resource.LoadUI ("ui_fuben_jiaobao", typeof(Texture2D)) as Texture2D;		
		// One mark per skill slot; ColdSkill, ResetSkillCold and GetSkillSurColdTime address marks
		// by that slot index.
		skillMarks = new SkillMark[7];
		for (int i = 0; i < skillMarks.Length; i++) {
			skillMarks[i] = new SkillMark(0);	
		}
		enableAttackMark = new SkillMark(1);
		petHpMark = new SkillMark(10);
		petHpMark.SetMode(1);
		petHpMark.SetMarkColor(new Color(1, 0, 0, 0));
		
		
		//条件框
		conditionIconRect = new Rect[3];
		conditionLabelRect = new Rect[3];
		
		conditionIconRect[0] = guiRes.rects[11];
		conditionIconRect[1] = guiRes.rects[12];
		conditionIconRect[2] = guiRes.rects[13];
		
		// The first label rect comes from entry 84, not from the run 14, 15 the other two use.
		conditionLabelRect[0] = guiRes.rects[84];
		conditionLabelRect[1] = guiRes.rects[14];
		conditionLabelRect[2] = guiRes.rects[15];

		conditonBgRect = guiRes.rects[18];
		// The panel rests open at the x of rect 18, which is also its starting rect, and closed at
		// the x of rect 8.
		closeConditionX = guiRes.rects[8].x;
		showConditionX = guiRes.rects[18].x;
		
		//伙伴头像
		petIconRect = new Rect[3];
		// Same three rects as petIconRects; DrawPartnerHP uses petIconRects for taps and this
		// array for drawing the photos.
		petIconRect[0] = guiRes.rects[50];
		petIconRect[1] = guiRes.rects[51];
		petIconRect[2] = guiRes.rects[52];
		
		vipStyle = new GUIStyle ();
		vipStyle.active.background = guiRes.images [5];
		
		CurrQuickSkillItems = new List<SkillItem>();
	}
	
	public void Free ()
	{
		// Nulling gdata below makes a second Free return here.
		if (gdata == null || guiRes == null) {
			return;
		}
		
		Resources.UnloadAsset(deathWarning);
		
		gdata = null;
		guiRes.Free ();
		guiRes = null;		
		
		skillButtonRects = null;
		for (int i=0; i<skill_buttons.Length; i++) {
			skill_buttons [i].Free ();
			skill_buttons [i] = null;
		}
		
		Resources.UnloadAsset (deathWarning);
		deathWarning = null;
		
		if(battleNumber != null){
			battleNumber.Free();	
		}
	}
	
	void OnApplicationQuit ()
	{
		Free ();
	}
	
	public void Update ()
	{
		// Nothing in the HUD advances outside the game loop state; the dungeon logic runs only
		// while the player is in a dungeon.
		if (Control.gameStatus != Control.STATUS_GAMELOOP) {
			return;
		}
		Graphics.UpdateRotateAroundTime ();

		if (PlayerManager.IsInFuben) {
			FubenUpdate ();
		}
	}
	
	/// <summary>
	/// Combo, warning and panel slide run even while paused; cooldown marks and the fight timer
	/// stop on pause, and the timer also stops once the dungeon is finished.
	/// </summary>
	private void FubenUpdate ()
	{		
		//技能按钮
		if (EnabeAttack) {
			for (int i=0; i<skill_buttons.Length; i++) {
				// Slots beyond the quick skill list are not drawn and take no tap.
				if (i >= CurrQuickSkillItems.Count) {
					break;
				}
				//宠物技能关卡以外隐藏
				if (i == 6 && SceneManager.sceneCore.eSceneType != ESceneType.ECheckpoint) {
					continue;
				}
				if (skill_buttons [i].Update (skillButtonRects [i])) {
					// The touch flag is raised for any tap on a drawn slot, even one still cooling
					// down; only ready slots reach GUIEvent(3).
					SceneManager.isTouchGUIButton = true;
					// A mark that is not cooling down counts as ready. ResetSkillCold ends every
					// cooldown, so after that each skill can be clicked.
					if (skillMarks [i] == null || !skillMarks[i].ColdDown) {
						// Button index i is used directly as an index into the quick skill list,
						// in the same order as the buttons.
						clickSkillData = CurrQuickSkillItems[i];
						strGetSkill = CurrQuickSkillItems[i].strGet;
						GUIEvent (3);
					}
				}
			}			
		}
		
		//连击处理
		if (Time.realtimeSinceStartup - lastHitTime > AUTO_HIDE_TIME&&iBattleCount>0) {
			iBattleCount = 0;
			battleNumber.ModifyValue(iBattleCount);
		}
		
		// Advanced every frame, including while paused.
		battleNumber.Action();
		
		// Uses scaled deltaTime and stands still while a guide is running, the same condition Draw
		// uses to show the warning.
		if (fShowBossWarning > 0 && !Control.myGuideManager.IsGuiding) {
			fShowBossWarning -= Time.deltaTime;
			if (fShowBossWarning <= 0) {
				fShowBossWarning = -1f;
			}
		}
		
		//条件框自动隐藏
		if (fAutoHideCondition > 0) {
			fAutoHideCondition -= Time.deltaTime;
			if (fAutoHideCondition <= 0) {
				conditionState = ConditionShowState.EShowToClose;
			}
		}
		//条件框状态改变
		switch (conditionState) {
			// Moves left by SHOW_SPEED and clamps at the closed x. Example: open x 300, closed x
			// 100, so 200 px at 400 px/s closes in 0.5 s.
			case ConditionShowState.EShowToClose : {
				conditonBgRect.x -= Time.deltaTime * SHOW_SPEED;
				if (conditonBgRect.x <= closeConditionX) {
					conditonBgRect.x = closeConditionX;
					conditionState = ConditionShowState.EClose;
				}
				break;	
			}
			case ConditionShowState.ECloseToShow : {
				conditonBgRect.x += Time.deltaTime * SHOW_SPEED;
				if (conditonBgRect.x >= showConditionX) {
					conditonBgRect.x = showConditionX;
					conditionState = ConditionShowState.EShow;
				}
				break;
			} 
		}
		
		
		if (Control.IsPause) {
			return;
		}
		
		for (int i = 0; i < skillMarks.Length; i++) {
			if (skillMarks[i] != null) {
				skillMarks[i].Update();	
			}
		}
			
		//通关胜利不再检测条件
		if (SceneManager.hadFinishFuben) {
			return;
		}
		// Countdown: remaining time stops decreasing once it reaches 0, and the condition gets
		// elapsed time as limit minus remaining (limit 90, remaining 60 gives 30). Count-up: the
		// condition gets fFightTime directly.
		if (fLimitTime > 0) {
			if (fFightTime > 0) {
				fFightTime -= Time.deltaTime;
				Control.sceneManager.CheckCondition (EConditionType.EInTime, fLimitTime - fFightTime);
			}
		} else {
			fFightTime += Time.deltaTime;
			Control.sceneManager.CheckCondition (EConditionType.EInTime, fFightTime);
		}
			
	}

	/// <summary>
	/// Shows a warning for duration seconds, default 3. Tower types draw steadily and the boss type
	/// flashes. Any other type zeroes the rect size, so the timer runs but nothing visible is
	/// drawn, and the previous texture is kept.
	/// </summary>
	public void SetBossWarning (CheckpointType type, float duration = 3)
	{
		fShowBossWarning = duration;
		switch (type) {
		case CheckpointType.EDestroyTower:
			bossWarningTex = guiRes.images[69];
			bossWarningRect = guiRes.rects[69];
			bossWarningFlashFlag = false;
			break;
		case CheckpointType.EGuardTower:
			bossWarningTex = guiRes.images[68];
			bossWarningRect = guiRes.rects[68];
			bossWarningFlashFlag = false;
			break;
		case CheckpointType.EBoss:
			bossWarningTex = guiRes.images[30];
			bossWarningRect = guiRes.rects[30];
			bossWarningFlashFlag = true;
			break;
		default:
			bossWarningRect.height = bossWarningRect.width = 0;
			break;
		}
	}
	
	/// <summary>
	/// A positive value starts a countdown from it; zero or less counts up from 0. Either way the
	/// condition panel reopens and its 4 s auto-hide restarts.
	/// </summary>
	public float LimitTime {
		set {
			fLimitTime = value;
			if (fLimitTime > 0) {
				fFightTime = fLimitTime;
			} else {
				fFightTime = 0;
			}
			ResetConditionShow ();
		}
	}
	
	private void ResetConditionShow ()
	{
		conditionState = ConditionShowState.EShow;
		conditonBgRect.x = showConditionX;
		fAutoHideCondition = AUTO_HIDE_TIME;
	}
	
	//绘制界面
	public void Draw ()
	{
		// Nothing is drawn unless the HUD is open and the player is in a dungeon. Later draws land
		// on top of earlier ones, so this order sets the layering.
		if (gdata == null || !gdata.isShow) {
			return;
		}
		
		if (!PlayerManager.IsInFuben) {
			return;
		}		
		
		//玩家血条蓝条
		DrawPlayerHPMP (PlayerManager.playerFightAttr);
		
		//绘制技能按钮
		DrawSkillAndOperateButton (CurrQuickSkillItems);
		
		//绘制宠物血条
		if (PetManager.hadBattlePet) {
			DrawPartnerHP (PetManager.pets);
		}
				
		//绘制条件框
		DrawFubenCondition (Control.sceneManager.CurrCondition, Control.sceneManager.CurrFailedCondition);
		
		DrawBossHp (SceneManager.sceneCore.NearestBoss);
		
		if (fShowBossWarning > 0 && !Control.myGuideManager.IsGuiding) {
			// Alpha is cos(t*10), a cycle of about 0.63 s; the negative half gives alpha below 0,
			// so the image shows only part of each cycle. GUI.color is restored so later draws
			// keep their colour.
			if (bossWarningFlashFlag) {
				Color flashAlpha = GUI.color;
				GUI.color = new Color(1, 1, 1, Mathf.Cos(Time.realtimeSinceStartup * 10));	
				GUI.DrawTexture (bossWarningRect, bossWarningTex);
				GUI.color = flashAlpha;
			} else {
				GUI.DrawTexture (bossWarningRect, bossWarningTex);
			}
		}

		// Blinks the full-screen death overlay: it is visible for the first 300 ms of every 1000
		// ms.
		if (isCloseToDeath && deathWarning != null && Utils.GetSystemMillisecond () % 1000 < 300) {
			GUI.DrawTexture (new Rect (0, 0, Screen.width, Screen.height), deathWarning);
		}
		
		//连击数
		if (battleNumber != null) {
			battleNumber.Draw ();
		}
		
		GUI.DrawTexture (guiRes.rects[58],guiRes.images[58]);
		// Wave label formatted from the scene core's current and end partition numbers.
		GUI.Label (guiRes.rects[59], string.Format (S._("波数{0}/{1}"), SceneManager.sceneCore.iCurrPartition, SceneManager.sceneCore.iEndPartition), CommonText.str16middleStyles[11]);
		// During a countdown this shows remaining time; otherwise it shows elapsed time.
		GUI.Label (guiRes.rects[10], Utils.GetTimeFormat (fFightTime), CommonText.str16rightStyles[5]);
		
		//AI按钮，暂停按钮
		if(showAiAndPause){
			// Rect 5 holds one shared button: with AI on it sends 7 to end AI; with AI off it
			// sends 5. If auto fight is not allowed, the icon shakes and event 5 opens the gift
			// store instead.
			if (PlayerManager.playerState != null) {
				if (PlayerManager.playerState.IsAiControl) {
					GUI.DrawTexture (guiRes.rects[47], guiRes.images [47]);
					if (GUI.Button (guiRes.rects [5], string.Empty, vipStyle)) {				
						GUIEvent (7);
					}
				} else {
					if (PlayerManager.currRecord.canAutoFight) {
						GUI.DrawTexture (guiRes.rects [49], guiRes.images [49]);
					} else {
						Graphics.DrawShockTexture (guiRes.rects [49], guiRes.images [49], 1.5f, 10);
					}
					if (GUI.Button (guiRes.rects [5], string.Empty, vipStyle)) {
						GUIEvent (5);
					}
				}
			}
			
	
			if (GUI.Button (guiRes.rects [22], string.Empty, CommonStyle.pauseBtnStyle)) {
				GUIEvent (1);
				return;
			}		
		}
	}
	
    //处理连击
    public void LocalPlayerHitDelegate(int value)
    {
        // -1 resets the combo; any other value adds one hit and stamps the time. The condition and
        // the number display get the new count in both cases.
        if (value != -1)
        {
            iBattleCount++;
            lastHitTime = Time.realtimeSinceStartup;
        }
        else
        {
            iBattleCount = 0;
        }

        Control.sceneManager.CheckCondition(EConditionType.EBattleNumber, iBattleCount);
        battleNumber.ModifyValue(iBattleCount);
    }
	
	//获得界面公共数据
	public GuiData GetGUIData ()
	{
		return gdata;
	}
	
	public int CurrentClickButton ()
	{
		return 1;
	}
	
	public void GUIEvent (int eventType)
	{
		// A filter other than -1 lets through only that one event code. Example: filter 3 passes
		// skill taps and blocks pause.
		if (gdata.filterEvent != -1 && gdata.filterEvent != eventType) {
			return;
		}
		
		// An open GUI blocks everything. The click sound plays for every code except 3, even when
		// the guide check below then blocks the event.
		if (Control.guiManager.IsHaveOpenGUI ()) {
			return;
		}
		if (eventType != 3) {
			Control.audioManager.PlaySound ("ui/anjian", 0, 0);
		}
		if (!Control.myGuideManager.CanTriggerUiEvent ()) {
			return;
		}
		
		SceneManager.isTouchGUIButton = true;
			
		switch (eventType) {
		case 0: //退出游戏
			DeviceInterface.ExitSDK ();
			break;
			
		case 1: //暂停游戏
			Control.guiManager.OpenGUI (new PauseGUI ());
			break;
			
		case 2: //隐藏或显示条件
			// Toggles only from a resting state; a tap while the panel is sliding does nothing.
			if (conditionState == ConditionShowState.EShow) {
				conditionState = ConditionShowState.EShowToClose;
			} else if (conditionState == ConditionShowState.EClose) {
				conditionState = ConditionShowState.ECloseToShow;
			}
			break;
			
		case 3: //点击放大技能状态条
			// State 0 shows a 2 s tip; positive states use the skill; negative states do nothing.
			// A skill whose required props fall short goes to prop acquisition instead of
			// attacking.
			if (clickSkillData != null) {
				if (clickSkillData.iState == 0) {
					Control.guiManager.OpenGUI (new TipsInfoGUI (2f, strGetSkill, false, null)); 
				} else if (clickSkillData.iState >= 0) {
					if(clickSkillData.useNeed!=null&&clickSkillData.useNeed.HadCount<clickSkillData.useNeed.NeedCount){
						PropsManager.HandleToGetProps(clickSkillData.useNeed.iPropId,gdata.id);
					}else{
						SceneManager.sceneCore.ReceiveAttackInput (clickSkillData.iBaseSkillID, clickSkillData.iType);					
					}
				}
			}
			break;
			
		case 4:
			break;
			
		case 5: //自动战斗
			if(PlayerManager.currRecord.canAutoFight){
				PlayerManager.playerState.StartAiControl (200.0f);
			}else{
				StoreManager.OpenGiftGUI(S._("战斗界面"), StoreManager.VIP_GIFT);
			}
			
			break;
		case 6: //切换宠物
			// A tap on the first portrait does nothing; other taps pass their list index.
			if (iClickIndex != 0) {
				PetManager.ChangeCurrBattlePet(iClickIndex);
			}
			break;
		case 7: //取消AI			
			PlayerManager.playerState.EndAiControl ();			
			break;
		}
	}
	//进入商城购买点卷
	private void TurnToStore ()
	{
		Control.guiManager.OpenGUI (new StoreGUI ());
	}
	
	public void SetFoucs (bool ok)
	{
		gdata.isFocus = ok;
	}
		
	//绘制玩家的血条蓝条
	private void DrawPlayerHPMP (CombatPartComponent player)
	{
		if (player == null) {
			return;
		}
		
		GUI.DrawTexture (guiRes.rects [1], guiRes.images [1]);
		GUI.DrawTexture (guiRes.rects [3], guiRes.images [3]);
		
		// The group width is scaled by HP while the texture keeps its full width, so the bar is
		// cropped rather than squashed. Example: 300/1000 HP on a 200 px bar leaves the left 60 px
		// visible.
		GUI.BeginGroup (new Rect (guiRes.rects [2].x, guiRes.rects [2].y, guiRes.rects [2].width * ((float)player.iCurrHp / player.iMaxHp), guiRes.rects [2].height));
		GUI.DrawTexture (new Rect (0, 0, guiRes.rects [2].width, guiRes.rects [2].height), guiRes.images [2]);
		GUI.EndGroup ();
		
		GUI.DrawTexture (guiRes.rects [66], guiRes.images [66]);
		// Shows iShowTotalScroe, which this class never sets; callers assign it.
		GUI.Label (guiRes.rects [4], iShowTotalScroe.ToString(), CommonText.str20leftStyles [0]);

		// Event 4 does nothing in GUIEvent beyond the click sound and the touch flag.
		if (GUI.Button (guiRes.rects[66], string.Empty, GUIStyle.none)) {
			GUIEvent (4);
		}
	}
	
	public int iShowTotalScroe ;

	void DrawBossHp (DomeUnitCore boss)
	{
		if (boss == null || boss.CombatPart == null) {
			return;
		}
		
		GUI.DrawTexture (guiRes.rects [35], guiRes.images [35]);
		// The boss bar empties from the left: the group is anchored right and the texture is
		// shifted left. Example: 200 px wide at 25% gives lenth 50, the group starts at x+150, and
		// the texture is drawn at -150 so its right 50 px show.
		float lenth = guiRes.rects[36].width * ((float)boss.CombatPart.iCurrHp / boss.CombatPart.iMaxHp);
		float startX = guiRes.rects[36].x+guiRes.rects[36].width-lenth;
		GUI.BeginGroup (new Rect (startX, guiRes.rects[36].y, lenth, guiRes.rects[36].height));
		GUI.DrawTexture (new Rect (-guiRes.rects[36].width+lenth, 0, guiRes.rects [36].width, guiRes.rects [36].height), guiRes.images [36]);
		GUI.EndGroup ();
		
		// Armor is drawn only for bosses with a positive maximum armor, in the same right-anchored
		// way.
		if (boss.CombatPart.iMaxArmor <= 0) {
			return;
		}
		lenth = guiRes.rects [37].width * ((float)boss.CombatPart.iCurrArmor / boss.CombatPart.iMaxArmor);
		startX = guiRes.rects[37].x+guiRes.rects[37].width-lenth;
		GUI.BeginGroup (new Rect (startX, guiRes.rects [37].y, lenth, guiRes.rects [37].height));
		GUI.DrawTexture (new Rect (-guiRes.rects [37].width + lenth, 0, guiRes.rects [37].width, guiRes.rects [37].height), guiRes.images [37]);
		GUI.EndGroup ();
	}
	
	//绘制宠物的血条
	private void DrawPartnerHP (List<BattlePet> pets)
	{
		if (pets == null || pets.Count < 1) {
			return;
		}
		// The frame and three portrait backgrounds are drawn whatever the number of pets.
		GUI.DrawTexture (guiRes.rects [40], guiRes.images [40]);
		
		GUI.DrawTexture (guiRes.rects [50], guiRes.images [50]);
		
		GUI.DrawTexture (guiRes.rects [41], guiRes.images [41]);
		
		GUI.DrawTexture (guiRes.rects [51], guiRes.images [50]);
		GUI.DrawTexture (guiRes.rects [52], guiRes.images [50]);
		
		// The pet list must hold at most three entries, one for each portrait rect.
		for (int i = 0,ii=pets.Count; i < ii; i++) {
			if (GUI.Button (petIconRects[i], string.Empty, GUIStyle.none)) {
				iClickIndex = i;
				GUIEvent (6);
			}
			
			// Pets that are dead or have no unit core are drawn in gray.
			if(pets[i].unitCore==null||pets[i].isDead){
				Graphics.DrawGrayTexture(petIconRect[i],pets[i].texPhoto);
			}
			else{
				GUI.DrawTexture (petIconRect[i], pets[i].texPhoto);
			}
			
			// Only the first pet gets an HP fill. Progress is the missing fraction: 750/1000 HP
			// gives 0.25.
			if (i == 0 && pets[0].combatPart != null) {								
				petHpMark.SetProgress(1f-(float)pets [i].combatPart.iCurrHp / pets [i].combatPart.iMaxHp);
				GUI.DrawTexture (guiRes.rects [43], guiRes.images [43]);
				UnityEngine.Graphics.DrawTexture (guiRes.rects [42], guiRes.images [42], petHpMark.MarkMaterial);
			}
		}
	}
		
	//绘制副本条件
	private void DrawFubenCondition (BaseCondition[] conditons, BaseCondition faied)
	{		
		// A failed condition is drawn whatever state the panel is in.
		if (faied != null) {
			GUI.DrawTexture (guiRes.rects[9],guiRes.images [9]);
			GUI.DrawTexture (guiRes.rects[28],guiRes.images [28]);
			GUI.Label (guiRes.rects[19],string.Format("{0}",faied.strComplete), CommonText.str16leftStyles[7]);
			GUI.Label (guiRes.rects[67],string.Format("{0}",faied.strProgress), CommonText.str16middleStyles[7]);
		}
		
		if (conditons != null) {
			// At most three conditions are shown. Open shows icons with labels and a toggle at
			// rect 60; closed shows icons only with the same toggle; while sliding there is no
			// toggle, which matches GUIEvent ignoring mid-slide toggles.
			switch (conditionState) {
			case ConditionShowState.EShow : {
				GUI.DrawTexture (guiRes.rects[7],guiRes.images [7]);
				GUI.DrawTexture (conditonBgRect,guiRes.images [18]);
				for (int i = 0; i < conditons.Length; i++) {
					if (i >= conditionIconRect.Length) {
						break;
					}
					if (conditons [i].IsDone) {
						GUI.DrawTexture (conditionIconRect [i], guiRes.images [11]);
					} else {
						GUI.DrawTexture (conditionIconRect [i], guiRes.images [12]);
					}
					
					GUI.Label (conditionLabelRect [i], string.Format ("{0} {1}", conditons [i].strComplete, conditons [i].strProgress), CommonText.str16leftStyles [5]);
				}
				if (GUI.Button (guiRes.rects[60], string.Empty, GUIStyle.none)) {
					GUIEvent (2);
				}
				
				break;
			}
			case ConditionShowState.EClose : {
				GUI.DrawTexture (guiRes.rects[60],guiRes.images [60]);
				GUI.DrawTexture (conditonBgRect,guiRes.images [18]);
				for (int i = 0; i < conditons.Length; i++) {
					if (i >= conditionIconRect.Length) {
						break;
					}
					if (conditons [i].IsDone) {
						GUI.DrawTexture (conditionIconRect [i], guiRes.images [11]);
					} else {
						GUI.DrawTexture (conditionIconRect [i], guiRes.images [12]);
					}				
				}
								
				if (GUI.Button (guiRes.rects[60],string.Empty, GUIStyle.none)) {					
					GUIEvent (2);
				}
				break;
			}
			case ConditionShowState.ECloseToShow:
			case ConditionShowState.EShowToClose: {
				GUI.DrawTexture (conditonBgRect,guiRes.images [18]);
				for (int i = 0; i < conditons.Length; i++) {
					if (i >= conditionIconRect.Length) {
						break;
					}
					if (conditons [i].IsDone) {
						GUI.DrawTexture (conditionIconRect [i], guiRes.images [11]);
					} else {
						GUI.DrawTexture (conditionIconRect [i], guiRes.images [12]);
					}
				}
				break;
			}
			}
		}
	}
		
	//绘制技能按钮状态条
	private void DrawSkillAndOperateButton (List<SkillItem> quickSkillItems)
	{		
		// With attack off, every slot from 1 to 6 that the quick list holds is drawn.
		if (!EnabeAttack) {
			skill_buttons [0].Draw (skillButtonRects [0], string.Empty);			
			if (skillMarks [0].ColdDown) {
				UnityEngine.Graphics.DrawTexture (skillButtonRects [0], guiRes.images [23], skillMarks[0].MarkMaterial);
			}
			for (int i=1; i<skillButtonRects.Length; i++) {
				if(i>=quickSkillItems.Count){
					break;
				}
				skill_buttons [i].Draw (skillButtonRects [i], string.Empty);
				if(quickSkillItems[i].texPicture!=null){
					UnityEngine.Graphics.DrawTexture (skillButtonRects [i], quickSkillItems[i].texPicture, enableAttackMark.MarkMaterial);
				}		
				
				if(quickSkillItems[i].useNeed!=null){
					MyGUI.Label(skillButtonRects[i],quickSkillItems[i].useNeed.strCount, CommonText.str20lowermiddleStyles[0],1);										
				}
			}			
			return;
		}
		// With attack enabled, the list must hold at least one item. Slot 0 is drawn only when
		// that item's state is not negative.
		if (quickSkillItems [0].iState >= 0) {
			skill_buttons [0].Draw (skillButtonRects [0], string.Empty);			
			if (skillMarks [0].ColdDown) {
				UnityEngine.Graphics.DrawTexture (skillButtonRects [0], guiRes.images [23], skillMarks[0].MarkMaterial);
			}						
		} 
			
		for (int i=1; i<skillButtonRects.Length; i++) {
			// Slots beyond the list length are skipped here, as in the attack-off branch above.
			if(i>=quickSkillItems.Count){
				break;
			}
			if(i == 6 && SceneManager.sceneCore.eSceneType != ESceneType.ECheckpoint){
				continue;
			}else if (quickSkillItems [i].iState >= 0) {	
				
				GUI.DrawTexture (skillButtonRects [i], guiRes.images [45]);
				skill_buttons [i].Draw (skillButtonRects [i], string.Empty);
				// A ready slot shows the coloured icon. A cooling slot shows the gray icon through
				// its mark's material, and only when the coloured icon exists.
				if (skillMarks [i] == null || !skillMarks[i].ColdDown) {
					if(quickSkillItems[i].texPicture!=null){
						GUI.DrawTexture (skillButtonRects [i], quickSkillItems[i].texPicture);
					}					
				} else {
					if(quickSkillItems[i].texPicture!=null){
						UnityEngine.Graphics.DrawTexture (skillButtonRects [i], quickSkillItems[i].grayTexPicture, skillMarks[i].MarkMaterial);
					}					
				}
				
				if(quickSkillItems[i].useNeed!=null){
					MyGUI.Label(skillButtonRects[i],quickSkillItems[i].useNeed.strCount, CommonText.str20lowermiddleStyles[0],1);										
				}
				
			} 			
		}
	}
	
	public bool IsDeathWarning {
		set {
			isCloseToDeath = value;
		}
	}
		
	public void ResetSkillUseNeed () {
		// Rechecks prop requirements for every listed skill that has one.
		for (int i=0;i<CurrQuickSkillItems.Count;i++) {
			if(CurrQuickSkillItems[i].useNeed!=null)
				CurrQuickSkillItems[i].useNeed.Check();
		}
	}	
	
	public void ResetCurrSkillItem () 
	{
		CurrQuickSkillItems.Clear();
	}
	
	/// <summary>
	/// The order of calls sets slot order: the first item added goes to slot 0. Null items are
	/// dropped and do not take a slot.
	/// </summary>
	public void AddCurrSkillItem (SkillItem item) {
		if (item == null) {
			return;
		}
		if(item.useNeed!=null)
			item.useNeed.Check();
		
		CurrQuickSkillItems.Add(item);
	}
	
	/// <summary>
	/// The argument is read as a slot index when one exists, otherwise as a base skill ID. Example:
	/// with 7 items, 3 uses slot 3 and 1001 looks for that ID; nothing happens when neither
	/// matches.
	/// </summary>
	public void GuideUseSkill (int skill)
	{
		SkillItem item = null;
		if (CurrQuickSkillItems.Count > skill) {
			item = CurrQuickSkillItems [skill];
		} else {
			for (int i=0; i<CurrQuickSkillItems.Count; i++) {
				if (CurrQuickSkillItems[i].iBaseSkillID == skill) {
					 item = CurrQuickSkillItems [i];
					 break;
				}
			}
		}
		
		if (item != null) {
			SceneManager.sceneCore.ReceiveAttackInput (item.iBaseSkillID, item.iType);
		}
	}
	
	//设置技能状态
	public void SetSkillState (int skill_id, int state, int level = -1)
	{
		// Only the first item with a matching ID is changed; level -1 leaves its level as it is.
		for (int i=0;i<CurrQuickSkillItems.Count;i++) {
			if (CurrQuickSkillItems[i].iBaseSkillID == skill_id) {
				CurrQuickSkillItems[i].iState = state;
				if (level != -1) {
					CurrQuickSkillItems[i].iCurrLevel = level;
				}
				break;
			}
		}
	}

	//重置技能CD
	public void ResetSkillCold ()
	{
		for (int i = 0; i < skillMarks.Length; i++) {
			skillMarks[i].ConsumeCold(true);
		}
	}

	//获得技能未经过的冷却时间
	public void GetSkillSurColdTime (ref SkillItem[] items)
	{
		if (items == null) {
			return;	
		}	
				
		// Fills at most the smaller of the two lengths and skips null entries. Ready slots get -1
		// for progress and duration; cooling slots get their mark's values.
		for (int i = 0; i < skillMarks.Length; i++) {
			if (i >= items.Length) {
				break;
			}
			
			if (items[i] == null) {
				continue;	
			}
			
			if (skillMarks[i] == null || !skillMarks[i].ColdDown) {
				items[i].fProgress = -1;
				items[i].fColdTime = -1;
			} else {
				items[i].fProgress = skillMarks[i].fColdDownProgress;
				items[i].fColdTime = skillMarks[i].fColdDuration;
			}
		}
	}
			
	public void ResetSkillColdTime (SkillItem[] quick)
	{
		if (quick == null) {
			return;	
		}
		
		if (SceneManager.sceneCore != null) {
			return;	
		}
		
		for (int i = 0; i < quick.Length; i++) {
			if (i >= skillMarks.Length) {
				break;	
			}
			
			if (quick[i] == null || quick[i].fColdTime <= 0) {
				continue;
			}
		}
	}
		
	//冷却技能
	//CD类型0普通1副攻-1重置
	public void ColdSkill (int index, float time, int type = 0)
	{
		// The index is checked only against the marks. Type 0 also indexes the quick skill list,
		// spends the required props and starts a cooldown if time is positive; type -1 passes true
		// only when time is exactly -1; type 1 sets the secondary attack time; other types do
		// nothing.
		if (skillMarks.Length > index && index >= 0) {
			switch(type) {
				case 0:
					if(CurrQuickSkillItems[index].useNeed!=null){
						PropsManager.HandleUseProps(CurrQuickSkillItems[index].useNeed.iPropId,CurrQuickSkillItems[index].useNeed.NeedCount);
					}
					if (time > 0) {
						skillMarks[index].SetColdTime(time);
					}
					break;
				case -1:
					skillMarks[index].ConsumeCold(time == -1f);
					break;
				case 1:
					if (time > 0) {
						skillMarks[index].SetSecAttackTime(time);
					}
					break;
			}
		}
	}
}
