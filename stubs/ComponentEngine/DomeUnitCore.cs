// Stand-in for the combat engine library's unit and its parts (ComponentEngine.DomeUnitCore and components).
using System.Collections.Generic;
using UnityEngine;

namespace ComponentEngine
{
    /// <summary>
    /// Where a unit stands; kept in step with its GameObject.
    /// </summary>
    public class PositionComponent
    {
        private DomeUnitCore owner;
        private Vector3 position;

        public PositionComponent(DomeUnitCore unit, Vector3 pos)
        {
            owner = unit;
            CurrPosition = pos;
        }

        public Vector3 CurrPosition
        {
            get { return position; }
            set
            {
                position = value;
                if (owner.Transform != null)
                {
                    owner.Transform.position = value;
                }
            }
        }
    }

    /// <summary>
    /// The fighting values of a unit.
    /// </summary>
    public class CombatPartComponent
    {
        public int iCurrHp;
        public int iMaxHp;
        public int iCurrArmor;
        public int iMaxArmor;
        public int iAttack;
        public int iDefense;
    }

    public class BasePromptMsg
    {
        public string strText;
        public float fStartTime;
    }

    /// <summary>
    /// Floating text over a unit, e.g. "<Attr CG>获得经验10</Attr>".
    /// </summary>
    public class NormalPromptMsg : BasePromptMsg
    {
        public NormalPromptMsg(string text, float delay)
        {
            strText = text;
            fStartTime = delay;
        }
    }

    /// <summary>
    /// The unit's overhead drawing: the prompt messages queued for DomeSceneCore.DrawUI.
    /// </summary>
    public class UnitDrawComponent
    {
        public List<BasePromptMsg> prompts = new List<BasePromptMsg>();

        public void AddPromptMsg(BasePromptMsg msg)
        {
            msg.fStartTime += Time.time;
            prompts.Add(msg);
        }
    }

    /// <summary>
    /// One unit of the scene: the local player, a pet, a monster or a tower.
    /// </summary>
    public class DomeUnitCore
    {
        public int iRealId;
        public int iBaseId;
        public EUnitType uType;
        public int iSmallType;
        public bool isEnemy;
        public float fMoveSpeed;

        private GameObject gameObject;
        private PositionComponent position;
        private CombatPartComponent combatPart;
        private UnitDrawComponent draw = new UnitDrawComponent();
        private List<SkillData> skills = new List<SkillData>();
        private bool isDead;
        private bool isAiControl;
        private DomeSceneCore scene;

        public DomeUnitCore(DomeSceneCore core, int id, MilitaryBornSync item)
        {
            scene = core;
            iRealId = id;
            iBaseId = item.iBaseId;
            uType = item.bigType;
            iSmallType = item.iSmallType;
            isEnemy = uType == EUnitType.EMonster || uType == EUnitType.EBoss || (uType == EUnitType.ETower && item.iCamp != 0);
            fMoveSpeed = item.fMoveSpeed;

            gameObject = new GameObject(item.strModelName);
            position = new PositionComponent(this, item.bornPos);
            if (item.isEulerAngles)
            {
                gameObject.transform.eulerAngles = item.bornDir;
            }

            combatPart = new CombatPartComponent();
            combatPart.iMaxHp = item.iMaxHp;
            combatPart.iCurrHp = item.iMaxHp;
            combatPart.iMaxArmor = item.iMaxArmor;
            combatPart.iCurrArmor = item.iMaxArmor;
            combatPart.iAttack = item.iAttack;
            combatPart.iDefense = item.iDefense;
        }

        public CombatPartComponent CombatPart
        {
            get { return combatPart; }
        }

        public PositionComponent Position
        {
            get { return position; }
        }

        public Transform Transform
        {
            get { return gameObject != null ? gameObject.transform : null; }
        }

        public UnitDrawComponent Draw
        {
            get { return draw; }
        }

        public bool IsDead
        {
            get { return isDead; }
        }

        public bool IsAiControl
        {
            get { return isAiControl; }
        }

        public void StartAiControl(float range)
        {
            isAiControl = true;
        }

        public void EndAiControl()
        {
            isAiControl = false;
        }

        /// <summary>
        /// A slot registered again replaces the one held.
        /// </summary>
        public void AddSkillData(SkillData sd)
        {
            skills.RemoveAll(s => s.iPos == sd.iPos);
            skills.Add(sd);
        }

        public SkillData GetSkill(int iBaseSkillId)
        {
            return skills.Find(s => s.iBaseSkillId == iBaseSkillId);
        }

        public SkillData GetSkillAt(int pos)
        {
            return skills.Find(s => s.iPos == pos);
        }

        public void Relive()
        {
            isDead = false;
            combatPart.iCurrHp = combatPart.iMaxHp;
            scene.UnitHpChange(this);
        }

        /// <summary>
        /// Takes damage; returns true the one time the unit dies of it.
        /// </summary>
        internal bool Hurt(int damage)
        {
            if (isDead)
            {
                return false;
            }
            combatPart.iCurrHp = System.Math.Max(0, combatPart.iCurrHp - damage);
            scene.UnitHpChange(this);
            if (combatPart.iCurrHp > 0)
            {
                return false;
            }
            isDead = true;
            return true;
        }

        internal void Free()
        {
            if (gameObject != null)
            {
                Object.Destroy(gameObject);
                gameObject = null;
            }
        }
    }
}
