using UnityEngine;

/// <summary>
/// The combo counter: the count drawn digit by digit from a sheet of the ten digits side by side,
/// popping larger for a moment at each change. A count of 0 hides it.
/// </summary>
public class BattleNumberMsg
{
    private const float POP_TIME = 0.2f;

    private Rect numRect;
    private Rect digitRect;
    private Texture2D digitTex;
    private int iValue;
    private float fPop;

    /// <summary>
    /// numRect is where the number starts; digitRect gives one digit's size.
    /// </summary>
    public BattleNumberMsg(Rect numRect, Rect digitRect, Texture2D digitTex)
    {
        this.numRect = numRect;
        this.digitRect = digitRect;
        this.digitTex = digitTex;
    }

    public void ModifyValue(int count)
    {
        iValue = count;
        fPop = count > 0 ? POP_TIME : 0;
    }

    public void Action()
    {
        if (fPop > 0)
        {
            fPop -= Time.deltaTime;
        }
    }

    public void Draw()
    {
        if (iValue <= 0 || digitTex == null)
        {
            return;
        }
        float fScale = 1f + Mathf.Max(0, fPop) / POP_TIME * 0.5f;
        float w = digitRect.width * fScale;
        float h = digitRect.height * fScale;
        string strDigits = iValue.ToString();
        for (int i = 0; i < strDigits.Length; i++)
        {
            int d = strDigits[i] - '0';
            // The group shows one digit of the sheet; the sheet is shifted left by d digits.
            GUI.BeginGroup(new Rect(numRect.x + i * w, numRect.y + (numRect.height - h) * 0.5f, w, h));
            GUI.DrawTexture(new Rect(-d * w, 0, w * 10, h), digitTex);
            GUI.EndGroup();
        }
    }

    public void Free()
    {
        digitTex = null;
    }
}
