// Stand-in for the combat engine library's level conditions (ComponentEngine.BaseCondition and one class a kind).
namespace ComponentEngine
{
    /// <summary>
    /// A level condition: strComplete is its text from the level table, strProgress how far it is.
    /// </summary>
    public abstract class BaseCondition
    {
        protected int iParm;
        protected bool isDone;

        public string strComplete;
        public string strProgress = string.Empty;

        protected BaseCondition(int parm, string text)
        {
            iParm = parm;
            strComplete = text;
        }

        public abstract EConditionType Type { get; }

        public bool IsDone
        {
            get { return isDone; }
        }

        public abstract void Reset();

        public abstract void Check(double[] parm);

        protected static double First(double[] parm)
        {
            return (parm != null && parm.Length > 0) ? parm[0] : 0;
        }
    }

    /// <summary>
    /// Done while the elapsed seconds stay within its limit.
    /// </summary>
    public class InTimeCondition : BaseCondition
    {
        public InTimeCondition(int seconds, string text) : base(seconds, text) { }

        public override EConditionType Type { get { return EConditionType.EInTime; } }

        public override void Reset()
        {
            isDone = true;
            strProgress = string.Format("0/{0}", iParm);
        }

        public override void Check(double[] parm)
        {
            double elapsed = First(parm);
            isDone = elapsed <= iParm;
            strProgress = string.Format("{0}/{1}", (int)elapsed, iParm);
        }
    }

    /// <summary>
    /// Latches once the combo reaches its count; the combo falls back to 0 later.
    /// </summary>
    public class BattleNumberCondition : BaseCondition
    {
        private int iBest;

        public BattleNumberCondition(int count, string text) : base(count, text) { }

        public override EConditionType Type { get { return EConditionType.EBattleNumber; } }

        public override void Reset()
        {
            isDone = false;
            iBest = 0;
            strProgress = string.Format("0/{0}", iParm);
        }

        public override void Check(double[] parm)
        {
            int count = (int)First(parm);
            if (count > iBest)
            {
                iBest = count;
            }
            if (iBest >= iParm)
            {
                isDone = true;
            }
            strProgress = string.Format("{0}/{1}", System.Math.Min(iBest, iParm), iParm);
        }
    }

    /// <summary>
    /// Follows the local player's hp percent; done at the start (full hp).
    /// </summary>
    public class HpMoreThanCondition : BaseCondition
    {
        public HpMoreThanCondition(int percent, string text) : base(percent, text) { }

        public override EConditionType Type { get { return EConditionType.EHpMoreThan; } }

        public override void Reset()
        {
            isDone = 100 > iParm;
            strProgress = "100%";
        }

        public override void Check(double[] parm)
        {
            int percent = (int)First(parm);
            isDone = percent > iParm;
            strProgress = string.Format("{0}%", percent);
        }
    }

    /// <summary>
    /// Done when the level is finished.
    /// </summary>
    public class FinishFubenCondition : BaseCondition
    {
        public FinishFubenCondition(int parm, string text) : base(parm, text) { }

        public override EConditionType Type { get { return EConditionType.EFinishFuben; } }

        public override void Reset()
        {
            isDone = false;
        }

        public override void Check(double[] parm)
        {
            isDone = true;
        }
    }

    /// <summary>
    /// The failed condition of a level with a time limit: done once the elapsed seconds reach iTime.
    /// </summary>
    public class OutTimeCondition : BaseCondition
    {
        public OutTimeCondition(int seconds, string text) : base(seconds, text) { }

        public int iTime
        {
            get { return iParm; }
        }

        public override EConditionType Type { get { return EConditionType.EOutTime; } }

        public override void Reset()
        {
            isDone = false;
            strProgress = string.Format("0/{0}", iParm);
        }

        public override void Check(double[] parm)
        {
            double elapsed = First(parm);
            isDone = elapsed >= iParm;
            strProgress = string.Format("{0}/{1}", (int)System.Math.Min(elapsed, iParm), iParm);
        }
    }
}
