using UnityEngine;

/// <summary>
/// Screen fade on SceneManager's object, reached by SendMessage("FadeIn"/"FadeOut"): fAlpha goes to
/// 0 (scene shown) or 1 (black) over FADE_TIME seconds.
/// </summary>
public class FadeInOut : MonoBehaviour
{
    private const float FADE_TIME = 0.5f;
    private float fAlpha;
    private float fTarget;

    void FadeIn()
    {
        fAlpha = 1;
        fTarget = 0;
    }

    void FadeOut()
    {
        fTarget = 1;
    }

    void Update()
    {
        if (fAlpha < fTarget)
            fAlpha = Mathf.Min(fTarget, fAlpha + Time.deltaTime / FADE_TIME);
        else if (fAlpha > fTarget)
            fAlpha = Mathf.Max(fTarget, fAlpha - Time.deltaTime / FADE_TIME);
    }
}
