using UnityEngine;

/// <summary>
/// Plays the looping background music on one source and the effects on another. The clips are set
/// in the scene, indexed by Sound and SoundEffect.
/// </summary>
public class AudioManager : MonoBehaviour
{
    public AudioClip[] musicClips;
    public AudioClip[] effectClips;

    public bool canPlayFX = true;

    private bool _canPlaySound = true;
    private Sound currentSound;
    private AudioSource music;
    private AudioSource effects;

    private static AudioManager mInstance = null;

    public static AudioManager instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = FindObjectOfType<AudioManager>();

                if (mInstance == null)
                {
                    mInstance = new GameObject("AudioManager").AddComponent<AudioManager>();
                }
            }
            return mInstance;
        }
    }

    /// <summary>
    /// Turning the music off stops it; turning it on plays the current screen's clip again.
    /// </summary>
    public bool canPlaySound
    {
        get
        {
            return _canPlaySound;
        }
        set
        {
            _canPlaySound = value;
            if (_canPlaySound)
            {
                PlayBackgroundMusic(currentSound);
            }
            else if (music.isPlaying)
            {
                music.Stop();
            }
        }
    }

    void Awake()
    {
        music = gameObject.AddComponent<AudioSource>();
        music.loop = true;
        effects = gameObject.AddComponent<AudioSource>();
    }

    /// <summary>
    /// Plays the clip unless it is already playing, so the music runs on across screens.
    /// </summary>
    public void PlayBackgroundMusic(Sound sound)
    {
        currentSound = sound;
        AudioClip clip = musicClips[(int)sound];
        if (!_canPlaySound || (music.isPlaying && music.clip == clip))
        {
            return;
        }
        music.clip = clip;
        music.Play();
    }

    public void PlayEffect(SoundEffect effect)
    {
        if (canPlayFX)
        {
            effects.PlayOneShot(effectClips[(int)effect]);
        }
    }
}
