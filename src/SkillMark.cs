using UnityEngine;

/// <summary>
/// The clock-wipe overlay of a fight button. Type 0 is a skill cooldown, 1 a permanent disabled
/// mask, 10 a progress mask set from outside (the pet's lost hp). The material's _Progress is the
/// covered fraction.
/// </summary>
public class SkillMark
{
    public float fColdDownProgress;
    public float fColdDuration;

    private int iType;
    private float fSecAttackLeft;
    private Material mat;

    public SkillMark(int type)
    {
        iType = type;
        mat = new Material(Shader.Find("TalraLia/UI Effect/SkillMark"));
        mat.SetColor("_Color", new Color(0, 0, 0, 0.6f));
        SetProgress(type == 1 ? 1f : 0f);
    }

    public Material MarkMaterial
    {
        get { return mat; }
    }

    /// <summary>
    /// A cooldown or a secondary-attack wait is running.
    /// </summary>
    public bool ColdDown
    {
        get { return fColdDuration > 0 && fColdDownProgress < 1f || fSecAttackLeft > 0; }
    }

    /// <summary>
    /// 0 wipes clockwise, 1 fills from the bottom.
    /// </summary>
    public void SetMode(int mode)
    {
        mat.SetFloat("_Mode", mode);
    }

    public void SetMarkColor(Color color)
    {
        mat.SetColor("_Color", color);
    }

    public void SetProgress(float fProgress)
    {
        mat.SetFloat("_Progress", fProgress);
    }

    /// <summary>
    /// Starts a cooldown of fTime seconds; fColdDownProgress runs from 0 to 1.
    /// </summary>
    public void SetColdTime(float fTime)
    {
        fColdDuration = fTime;
        fColdDownProgress = 0;
        SetProgress(1f);
    }

    public void SetSecAttackTime(float fTime)
    {
        fSecAttackLeft = fTime;
    }

    /// <summary>
    /// Ends the secondary-attack wait; with bAll the cooldown too.
    /// </summary>
    public void ConsumeCold(bool bAll)
    {
        fSecAttackLeft = 0;
        if (bAll)
        {
            fColdDownProgress = 1f;
            SetProgress(0f);
        }
    }

    public void Update()
    {
        if (iType != 0)
        {
            return;
        }
        if (fSecAttackLeft > 0)
        {
            fSecAttackLeft -= Time.deltaTime;
        }
        if (fColdDuration > 0 && fColdDownProgress < 1f)
        {
            fColdDownProgress = Mathf.Min(1f, fColdDownProgress + Time.deltaTime / fColdDuration);
            SetProgress(1f - fColdDownProgress);
        }
    }
}
