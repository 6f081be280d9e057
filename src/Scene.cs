using System;
using UnityEngine;
using ComponentEngine;

/// <summary>
/// State of a level's first-clear reward on the results screen.
/// </summary>
public enum EFirstAwardState
{
    ECannotget = 0,
    ECanget = 1,
    EHadget = 2,
}

/// <summary>
/// One row of the level table ti_guanqia.dat: where the level is, how it is fought, its
/// conditions and rewards, and the saved star count iApp.
/// </summary>
public class Scene
{
    public int iSceneID;
    public string strName;
    public ESceneType iBigType;
    public byte iSmallType;
    public string strResource;
    public string strBgMusic;
    public string strSpMusic;
    public Vector3 bornPos;
    public Vector3 bornDir;
    public int iStartPartition;
    public int iEndPartition;
    public float fCameraAngle;
    public float fCameraDist;
    public float fCameraHeight;
    public float fBossCameraAngle;
    public float fBossCameraDist;
    public float fBossCameraHeight;
    public int iReliveTime;
    public int iReliveConsume;
    public int iRegenTime;
    public float fBornMonsterDuration;
    public int iMagicSkillId;
    public bool IsShowWarnEffect;
    public RewardInfo firstCompleteReward;
    public RewardInfo completeReward;
    public BaseCondition faiedCondition;
    public BaseCondition[] finishCondition;
    public int iApp;                            //完成的条件数(星数),3表示首通奖励已领取
    private string strTips;

    public string GetLoginTips()
    {
        return strTips;
    }

    /// <summary>
    /// Reads one row; types are written by name in the table (e.g. ECheckpoint, EBoss, EInTime).
    /// A reward id of 0 and a condition type "-" mean none.
    /// </summary>
    public void Load(FileIO file)
    {
        iSceneID = file.GetInt();
        strName = file.GetString();
        iBigType = (ESceneType)Enum.Parse(typeof(ESceneType), file.GetString());
        iSmallType = (byte)(CheckpointType)Enum.Parse(typeof(CheckpointType), file.GetString());
        strResource = file.GetString();
        strBgMusic = file.GetString();
        strSpMusic = file.GetString();
        bornPos = new Vector3(file.GetFloat(), file.GetFloat(), file.GetFloat());
        bornDir = new Vector3(file.GetFloat(), file.GetFloat(), file.GetFloat());
        iStartPartition = file.GetInt();
        iEndPartition = file.GetInt();
        fCameraAngle = file.GetFloat();
        fCameraDist = file.GetFloat();
        fCameraHeight = file.GetFloat();
        fBossCameraAngle = file.GetFloat();
        fBossCameraDist = file.GetFloat();
        fBossCameraHeight = file.GetFloat();
        iReliveTime = file.GetInt();
        iReliveConsume = file.GetInt();
        iRegenTime = file.GetInt();
        fBornMonsterDuration = file.GetFloat();
        iMagicSkillId = file.GetInt();
        IsShowWarnEffect = file.GetByte() == 1;
        firstCompleteReward = RewardManager.GetRewardInfo(file.GetInt());
        completeReward = RewardManager.GetRewardInfo(file.GetInt());
        faiedCondition = ReadCondition(file);
        finishCondition = new BaseCondition[CompleteFubenGUI.MAX_CONDITION];
        for (int i = 0; i < finishCondition.Length; i++)
        {
            finishCondition[i] = ReadCondition(file);
        }
        // The town has no conditions: FightGUI and the results screen only show them in a level.
        if (iBigType == ESceneType.EScene)
        {
            finishCondition = null;
        }
        strTips = file.GetString();
    }

    private static BaseCondition ReadCondition(FileIO file)
    {
        string strType = file.GetString();
        int iValue = file.GetInt();
        string strText = file.GetString();
        if (strType == "-")
        {
            return null;
        }
        switch ((EConditionType)Enum.Parse(typeof(EConditionType), strType))
        {
            case EConditionType.EInTime:
                return new InTimeCondition(iValue, strText);
            case EConditionType.EBattleNumber:
                return new BattleNumberCondition(iValue, strText);
            case EConditionType.EHpMoreThan:
                return new HpMoreThanCondition(iValue, strText);
            case EConditionType.EFinishFuben:
                return new FinishFubenCondition(iValue, strText);
            case EConditionType.EOutTime:
                return new OutTimeCondition(iValue, strText);
        }
        return null;
    }
}
