/*
 * Plays scene music and sound effects by name from inspector-set lists, kept as one persistent
 * instance in Instance. ChangeMusic and PlaySfx take the first entry with a matching name. Music
 * goes through musicSource and effects through sfxSource, each call replacing that source's clip.
 * Start assigns and plays the first music entry.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;

public class SoundManager : MonoBehaviour
{
    public static SoundManager Instance { get; private set; }
    public SoundObject[] sceneMusic;
    public SoundObject[] sfxSounds;

    [Space(10)]
    public float transitionSpeed;
    
    [Space(10)]
    public AudioMixer mixer;
    public AudioSource musicSource;
    public AudioSource sfxSource;

    float normalVolume;

    float t;
    bool musicTransition;
    int nextAudio;
    bool tPhase1;

    private void Awake()
    {
        // A duplicate, such as one in a reloaded scene, destroys itself so the surviving instance
        // keeps its sources.
        if (Instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
    }

    void Start()
    {
        // Assigning the clip first ensures musicSource.clip is set before ChangeMusic reads its
        // name.
        musicSource.clip = sceneMusic[0].sound;
        ChangeMusic(sceneMusic[0].name);
    }

    void Update()
    {
    }

    /// <summary>
    /// A name that matches no entry leaves the current music unchanged.
    /// </summary>
    public void ChangeMusic(string sceneName)
    {
        for(int i = 0; i < sceneMusic.Length; i++)
        {
            if (sceneMusic[i].name.Equals(sceneName))
            {
                // Matching by clip name avoids restarting music that is already playing; a
                // different clip is assigned and started.
                if (sceneMusic[i].sound.name.Equals(musicSource.clip.name))
                {
                    if (!musicSource.isPlaying)
                    {
                        musicSource.Play();
                    }
                }
                else
                {
                    musicSource.clip = sceneMusic[i].sound;
                    musicSource.Play();
                }
                break;
            }
        }

   }

    /// <summary>
    /// With a single sfxSource, starting an effect stops any effect still playing, and an unknown
    /// name does nothing.
    /// </summary>
    public void PlaySfx(string sfxName)
    {
        for (int i = 0; i < sfxSounds.Length; i++)
        {
            if (sfxSounds[i].name.Equals(sfxName))
            {
                sfxSource.clip = sfxSounds[i].sound;
                sfxSource.Play();
                break;
            }
        }
    }

    void SumVolume(float quantity)
    {
        float actualVol = 0f;
        mixer.GetFloat("Volume", out actualVol);

        mixer.SetFloat("Volume", actualVol);
    }

    /// <summary>
    /// Returns the current value of the mixer's exposed "Volume" parameter.
    /// </summary>
    float getVolume()
    {
        float actualVol = 0f;
        mixer.GetFloat("Volume", out actualVol);

        return actualVol;
    }
}
