using System.Collections.Generic;

/// <summary>
/// Music and sounds. No audio device is driven: each request is logged and the playing sounds,
/// the music and the volume are kept.
/// </summary>
public class AudioManager
{
    private Dictionary<int, string> playingSounds = new Dictionary<int, string>();
    private int iNextHandle = 1;
    private float fSoundVolume = 1f;
    private string strMusic = string.Empty;

    /// <summary>
    /// Setting it applies the volume to every playing sound again.
    /// </summary>
    public float soundVolume
    {
        get { return fSoundVolume; }
        set
        {
            fSoundVolume = value;
            foreach (KeyValuePair<int, string> kv in playingSounds)
            {
                Debuger.Log("Audio: volume " + fSoundVolume + " for " + kv.Value);
            }
        }
    }

    /// <summary>
    /// Returns the handle StopSound takes. fDelay and fPitch are unused (always 0).
    /// </summary>
    public int PlaySound(string strName, float fDelay = 0f, float fPitch = 0f)
    {
        int iHandle = iNextHandle++;
        playingSounds[iHandle] = strName;
        Debuger.Log("Audio: sound " + strName);
        return iHandle;
    }

    public void StopSound(int iHandle)
    {
        playingSounds.Remove(iHandle);
    }

    public void PlayMusic(EMUSIC_TYPE type)
    {
        strMusic = type.ToString();
        Debuger.Log("Audio: music " + strMusic);
    }

    /// <summary>
    /// The scene's background and special music, played in the given mode with fInterval seconds
    /// between pieces; null lists mean no scene music.
    /// </summary>
    public void SetSceneMusics(string[] bgMusics, string[] spMusics, EMUSIC_PLAY_MODE mode, float fInterval)
    {
        strMusic = bgMusics != null && bgMusics.Length > 0 ? bgMusics[0] : string.Empty;
        Debuger.Log("Audio: scene music " + strMusic + " " + mode);
    }

    public void ClearAllAudio()
    {
        playingSounds.Clear();
        strMusic = string.Empty;
    }
}

public enum EMUSIC_TYPE
{
    EMUSIC_LOGIN,
}

public enum EMUSIC_PLAY_MODE
{
    EMUSIC_PLAY_ORDER = 0,
    EMUSIC_PLAY_RANDOM = 1,
}
