using UnityEngine;

/// <summary>
/// Plays the game's music and sounds by name; sound is a device here, so each source only keeps
/// its state. A name starting with "bgm" is music: it loops and replaces gamebgm.
/// </summary>
public class GameAudioManager : MonoBehaviour
{
    public static AudioSource gamebgm;

    /// <summary>
    /// True while sound effects are off (the inverse of PlayerInfo.sound).
    /// </summary>
    public static bool SoundLock;

    public static AudioSource PlayBGM(string name)
    {
        bool music = name.StartsWith("bgm");
        if (!music && SoundLock)
        {
            return null;
        }
        GameObject obj = new GameObject("Audio_" + name);
        AudioSource source = obj.AddComponent<AudioSource>();
        source.clip = Resources.Load<AudioClip>("Audio/" + name);
        source.loop = music;
        source.Play();
        if (music)
        {
            if (gamebgm)
            {
                Destroy(gamebgm.gameObject);
            }
            gamebgm = source;
            source.mute = UIManager.playerInfo != null && !UIManager.playerInfo.music;
        }
        else
        {
            Destroy(obj, source.clip != null ? source.clip.length : 1f);
        }
        return source;
    }

    public static void UpdateBGMVolume(bool music)
    {
        if (gamebgm)
        {
            gamebgm.mute = !music;
        }
    }

    public static void DestroyAudio(AudioSource source)
    {
        if (source)
        {
            Destroy(source.gameObject);
        }
    }
}
