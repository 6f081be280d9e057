using UnityEngine;

/// <summary>
/// 特效管理: plays an effect bundle (effect and sound) on a unit. Nothing is rendered here, so it
/// logs the effect and plays the sound.
/// </summary>
public class VisualManager
{
    private static VisualManager instance = new VisualManager();
    public static VisualManager Instance
    {
        get { return instance; }
    }

    public void PlaySpecialEffectBundle(Transform target, string strEffect, string strSound)
    {
        Debuger.Log(string.Format("effect {0} on {1}", strEffect, target != null ? target.gameObject.name : string.Empty));
        if (!string.IsNullOrEmpty(strSound))
        {
            Control.audioManager.PlaySound(strSound, 0f, 0f);
        }
    }
}
