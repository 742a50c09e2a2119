/*
 * Keeps one persistent object for background music and sound effects. The mute flag is stored in
 * PlayerPrefs as 1 or 0, read on each access, and drives both the audio source and the music
 * button sprite.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Values index audioClips, so clips must follow this order; e.g. JUMP needs at least five clips.
/// </summary>
public enum SoundType {  /// <summary>点击/// </summary>
    CLICK,
    /// <summary>通关///</summary>
    VIC,
    /// <summary>失败///</summary>
    LOSE,
    /// <summary>钻石///</summary>
    DIAMOND,
    /// <summary>跳跃///</summary>
    JUMP
}

public class SoundManager : MonoBehaviour
{
    private static SoundManager instance;

    private SoundManager()
    {
    }

    public static SoundManager Instance
    {
        get
        {
            if (!instance)
            {
                instance = new SoundManager();
            }
            return instance;
        }
    }


    void Awake()
    {
        if (!instance)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            // Duplicates from reloaded scenes are removed, so the first instance survives.
            DestroyImmediate(gameObject);
        }
    }

    public bool mute
    {
        set
        {
            if (value)
            {
                PlayerPrefs.SetInt( musicKey, 1);
            }
            else
            {
                PlayerPrefs.SetInt(musicKey, 0);
            }
        }
        get
        {

            // A missing key counts as 0, so the first run starts unmuted.
            if (PlayerPrefs.GetInt(musicKey, 0) == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }

    const string musicKey = "musicKey";
    public AudioClip[] audioClips;
    public Sprite[] MusicButton;

    AudioSource audioSource;
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        // Starts the source's own clip, then applies the stored mute state.
        audioSource.Play();
        UpdateStatus();
    }

    /// <summary>
    /// Flips the stored flag, updates the optional button sprite, then the audio source.
    /// </summary>
    public void ChangeStatus(Image image=null)
    {
        mute = !mute;
        if(image!=null)
        {
            UpdateStatus(image);
        }
        UpdateStatus();
    }

    void UpdateStatus()
    {
        if (mute)
        {
            audioSource.mute = true;
        }
        else
        {
            audioSource.mute = false;
        }
    }

    public void UpdateStatus(Image image)
    {
        if (mute)
        {
            // MusicButton needs two sprites: index 1 when muted, index 0 with sound on.
            image.sprite = MusicButton[1];
        }
        else
        {
            image.sprite = MusicButton[0];
        }
    }

    public void overridePlayOneShot(SoundType soundType)
    {
        // Sound effects follow the music mute state through audioSource.mute.
        if (!audioSource.mute)
        {
            audioSource.PlayOneShot(audioClips[(int)soundType]);
        }

    }
}
