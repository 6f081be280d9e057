// Stand-in for the combat engine library's scene simulation (ComponentEngine.DomeSceneCore).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ComponentEngine
{
    /// <summary>
    /// The units of one scene and their fight. Logic runs in 0.1 s FixedUpdate steps; every tenth
    /// step (one second) enemies strike the nearest unit of the player's side, and pets (and the
    /// player under AI control) strike the nearest enemy. The level's conditions live here too.
    /// </summary>
    public class DomeSceneCore
    {
        public const int STEPS_PER_STRIKE = 10;

        public static int UI_BOSS_DIS;
        public static int UI_HIDE_DIS;

        public static FightManager fightManager
        {
            get { return FightManager.Instance; }
        }

        public ESceneType eSceneType;
        public byte bSmallType;
        public int iBaseId;
        public string strName = string.Empty;
        public float fCloseToDeathRatio;
        public Vector3 bornPos;
        public Vector3 bornDir;
        public int iStartPartition;
        public int iEndPartition;
        public int iCurrPartition;
        public int iCurrBornPosIndex;
        public float fCameraAngle;
        public float fCameraDis;
        public float fCameraHeight;
        public string strBgMusic = string.Empty;
        public string strSpMusic = string.Empty;
        public string strResources = string.Empty;
        public int bMusicMode;
        public float fMusicInterval;
        public int LocalPlayerId;
        public int iReliveCount;
        public int iReliveConsume;
        public BaseCondition[] finishCondition;
        public BaseCondition failedCondition;
        public bool IsShowWarnEffect;
        public float fHideMonster;
        public float HIDE_PLAYER_DIS;
        public bool GamePause;
        public int iCurrSelfFrameNumber;

        public Action<int> localPlayHitDelegate;
        public Action<int, float, int> localPlayAttackDelegate;
        public Action<float> localPlayHpDelegate;
        public Action<DomeUnitCore, Vector3> unitDeathDelegate;
        public Action<DomeUnitCore, bool> enterBossAreaDelegate;
        public Action<int> guideTrigger;
        public Func<int, int, bool> summonTrigger;

        private List<BaseComponent> components = new List<BaseComponent>();
        private List<DomeUnitCore> units = new List<DomeUnitCore>();
        private static int iNextUnitId = 100001;
        private int iStep;
        private Action onComplete;
        private Action onFailed;
        private bool isEnded;

        public DomeSceneCore(bool client)
        {
        }

        public T AddComponent<T>() where T : BaseComponent, new()
        {
            T comp = new T();
            components.Add(comp);
            return comp;
        }

        public List<DomeUnitCore> Units
        {
            get { return units; }
        }

        public DomeUnitCore LocalPlayer
        {
            get { return units.Find(u => u.iRealId == LocalPlayerId && u.uType == EUnitType.EPlayer); }
        }

        /// <summary>
        /// Puts a unit into the scene with its GameObject. The given id is kept when it is free.
        /// </summary>
        public DomeUnitCore AddUnit(MilitaryBornSync item)
        {
            int id = item.iRealId;
            if (id <= 0 || units.Exists(u => u.iRealId == id))
            {
                id = iNextUnitId++;
            }
            DomeUnitCore unit = new DomeUnitCore(this, id, item);
            units.Add(unit);
            return unit;
        }

        public void RemoveUnit(DomeUnitCore unit)
        {
            if (units.Remove(unit))
            {
                unit.Free();
            }
        }

        public DomeUnitCore NearestBoss
        {
            get
            {
                DomeUnitCore player = LocalPlayer;
                return Nearest(player != null ? player.Position.CurrPosition : bornPos, u => u.uType == EUnitType.EBoss);
            }
        }

        private DomeUnitCore Nearest(Vector3 from, Predicate<DomeUnitCore> match)
        {
            DomeUnitCore best = null;
            float bestDis = float.MaxValue;
            foreach (DomeUnitCore u in units)
            {
                if (u.IsDead || !match(u))
                {
                    continue;
                }
                float dis = Vector3.Distance(from, u.Position.CurrPosition);
                if (dis < bestDis)
                {
                    bestDis = dis;
                    best = u;
                }
            }
            return best;
        }

        private DomeUnitCore NearestEnemy(DomeUnitCore from)
        {
            return Nearest(from.Position.CurrPosition, u => u.isEnemy);
        }

        private DomeUnitCore NearestFriend(DomeUnitCore from)
        {
            return Nearest(from.Position.CurrPosition, u => !u.isEnemy);
        }

        #region 条件
        public void ResetCondition(Action complete, Action failed)
        {
            onComplete = complete;
            onFailed = failed;
            isEnded = false;
            if (finishCondition != null)
            {
                foreach (BaseCondition c in finishCondition)
                {
                    c.Reset();
                }
            }
            if (failedCondition != null)
            {
                failedCondition.Reset();
            }
        }

        public void CheckCondition(EConditionType type, params double[] parm)
        {
            if (finishCondition != null)
            {
                foreach (BaseCondition c in finishCondition)
                {
                    if (c.Type == type)
                    {
                        c.Check(parm);
                    }
                }
            }

            // The game checks EFinishFuben once it has won the level: the fight ends there too.
            if (type == EConditionType.EFinishFuben)
            {
                isEnded = true;
            }

            // The time limit follows the elapsed seconds the fight screen reports.
            if (type == EConditionType.EInTime && failedCondition is OutTimeCondition)
            {
                failedCondition.Check(parm);
                if (failedCondition.IsDone)
                {
                    if (GuardedTowerStands())
                    {
                        End(true);
                    }
                    else
                    {
                        End(false);
                    }
                }
            }
        }

        private bool GuardedTowerStands()
        {
            return units.Exists(u => u.uType == EUnitType.ETower && !u.isEnemy && !u.IsDead);
        }

        private void End(bool complete)
        {
            if (isEnded)
            {
                return;
            }
            isEnded = true;
            Action call = complete ? onComplete : onFailed;
            if (call != null)
            {
                call();
            }
        }
        #endregion

        #region 输入
        // The hero walks through ReceiveMoveInput; the raw axes are not needed.
        public void JoystickInput(float x, float y)
        {
        }

        public void ReceiveMoveInput(Vector3 from, Vector3 to, EMoveType type, bool flag)
        {
            DomeUnitCore player = LocalPlayer;
            if (GamePause || player == null || player.IsDead)
            {
                return;
            }
            Vector3 dir = to - from;
            dir.Normalize();
            player.Position.CurrPosition = player.Position.CurrPosition + dir * (player.fMoveSpeed * 0.1f);
        }

        /// <summary>
        /// The local player uses the registered skill on the nearest living enemy.
        /// </summary>
        public void ReceiveAttackInput(int iBaseSkillId, int iType)
        {
            DomeUnitCore player = LocalPlayer;
            if (GamePause || isEnded || player == null || player.IsDead)
            {
                return;
            }
            SkillData sd = player.GetSkill(iBaseSkillId);
            if (sd == null)
            {
                return;
            }
            PlayerStrike(player, sd);
        }

        private void PlayerStrike(DomeUnitCore player, SkillData sd)
        {
            DomeUnitCore target = NearestEnemy(player);
            if (target != null)
            {
                Strike(player, target);
            }
            if (localPlayAttackDelegate != null)
            {
                localPlayAttackDelegate(sd.iPos, sd.fColdTime, 0);
            }
            if (target != null && localPlayHitDelegate != null)
            {
                localPlayHitDelegate(1);
            }
        }
        #endregion

        #region 逻辑
        private void Strike(DomeUnitCore attacker, DomeUnitCore target)
        {
            int damage = fightManager.FinalDamage(attacker.CombatPart.iAttack, target.CombatPart.iDefense);
            if (target.Hurt(damage))
            {
                if (unitDeathDelegate != null)
                {
                    unitDeathDelegate(target, target.Position.CurrPosition);
                }
                if (target.uType == EUnitType.ETower)
                {
                    if (!target.isEnemy)
                    {
                        End(false);
                    }
                    else if (!units.Exists(u => u.uType == EUnitType.ETower && u.isEnemy && !u.IsDead))
                    {
                        End(true);
                    }
                }
            }
        }

        internal void UnitHpChange(DomeUnitCore unit)
        {
            if (unit.iRealId == LocalPlayerId && unit.uType == EUnitType.EPlayer && localPlayHpDelegate != null)
            {
                localPlayHpDelegate((float)unit.CombatPart.iCurrHp / unit.CombatPart.iMaxHp);
            }
        }

        public void FixedUpdate()
        {
            // A level ended by its conditions fights no more.
            if (GamePause || isEnded)
            {
                return;
            }
            iStep++;
            if (iStep % STEPS_PER_STRIKE != 0)
            {
                return;
            }

            // Deaths may add units (the next wave), so the living ones are taken first.
            List<DomeUnitCore> fighters = units.FindAll(u => !u.IsDead);
            foreach (DomeUnitCore u in fighters)
            {
                if (u.IsDead || u.uType == EUnitType.EPlayer || (u.uType == EUnitType.ETower && !u.isEnemy))
                {
                    continue;
                }
                DomeUnitCore target = u.isEnemy ? NearestFriend(u) : NearestEnemy(u);
                if (target != null)
                {
                    Strike(u, target);
                }
            }

            DomeUnitCore player = LocalPlayer;
            if (player != null && !player.IsDead && player.IsAiControl)
            {
                SkillData sd = player.GetSkillAt(0);
                if (sd != null)
                {
                    PlayerStrike(player, sd);
                }
            }
        }

        public void Update()
        {
        }

        public void LateUpdate()
        {
        }

        /// <summary>
        /// Draws the local player's prompt messages, each for two seconds.
        /// </summary>
        public void DrawUI()
        {
            DomeUnitCore player = LocalPlayer;
            if (player == null)
            {
                return;
            }
            List<BasePromptMsg> prompts = player.Draw.prompts;
            prompts.RemoveAll(m => Time.time - m.fStartTime > 2f);
            for (int i = 0; i < prompts.Count; i++)
            {
                if (Time.time >= prompts[i].fStartTime)
                {
                    GUI.Label(new Rect(380, 200 - i * 30, 200, 30), System.Text.RegularExpressions.Regex.Replace(prompts[i].strText, "<[^>]*>", ""), GUIStyle.none);
                }
            }
        }

        public void FreeData()
        {
            foreach (DomeUnitCore u in units)
            {
                u.Free();
            }
            units.Clear();
            components.Clear();
            onComplete = null;
            onFailed = null;
        }
        #endregion
    }
}
