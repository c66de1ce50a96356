/*
 * Loads sound-effect folders from Resources into a shared name-to-clip cache and plays clips on
 * two AudioSources it adds to its own GameObject, one for background music and one for effects.
 * Awake must run first: it creates both sources, restores both volumes from PlayerPrefs and fills
 * the cache plus a folder-name-to-clip-names index. The folder-based play methods pick a random
 * name from that index and hand it to PlayEffect or ChangeBackgroundSound. Those two methods load
 * any uncached name on first use and restart playback only when the clip changes or has stopped.
 * The telephone methods and the cinematic pair layer temporary behaviour on the same two sources.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to run Awake; later instances leave it pointing at that first one.
    /// </summary>
    public static AudioManager instance;

    /// <summary>
    /// Music and effects use separate sources so each keeps its own clip, loop flag and volume.
    /// </summary>
    AudioSource backgroundMusic;
    AudioSource soundEffects;

    /// <summary>
    /// Clip saved by StartCinematik so that StopCinematik can put it back.
    /// </summary>
    AudioClip backgroundBeforeCinematic;
    /// <summary>
    /// Read only inside Awake, so it must be set before Awake runs for the vehicle clips to load.
    /// </summary>
    public bool hasRCVehicle;
    /// <summary>
    /// Cache of clip name to clip shared by every folder and by lazy loads; a name is added only
    /// once, so the first clip stored under a name wins.
    /// </summary>
    public Dictionary<string, AudioClip> clips;
    /// <summary>
    /// True while a telephone effect plays; PlayEffect does nothing while it is set, and
    /// PlayTelephoneEffectOff clears it.
    /// </summary>
    bool inTelephone;
    /// <summary>
    /// Maps each loaded folder name, without its trailing slash, to the names of its clips; these
    /// names are keys into clips.
    /// </summary>
    Dictionary<string, string[]> effectData = new Dictionary<string, string[]>();

    [HideInInspector]
    public AudioClip[] crashClips;
    [HideInInspector]
    public AudioClip carClip;
    [HideInInspector]
    public AudioClip tractorSmallClip;
    [HideInInspector]
    public AudioClip tractorBigClip;
    [HideInInspector]
    public AudioClip truckClip;
    [HideInInspector]
    public AudioClip harvesterClip;
    [HideInInspector]
    public AudioClip caneHarvesterClip;

    [HideInInspector]
    public AudioClip hornTruckClip;
    [HideInInspector]
    public AudioClip hornTractorSmallClip;
    [HideInInspector]
    public AudioClip hornTractorBigClip;
    [HideInInspector]
    public AudioClip hornCarClip;

    [HideInInspector]
    public AudioClip reverseBeeperClip;

    [HideInInspector]
    public AudioClip rainAndThunderClip;
    [HideInInspector]
    public AudioClip grainsPouringClip;

    /// <summary>
    /// The setter stores the value in PlayerPrefs under "SoundFX", applies it to the effects source
    /// and then notifies subscribers; it needs soundEffects to exist already.
    /// </summary>
    public float SoundFX
    {
        get
        {
            return soundFX;
        }
        set
        {
            soundFX = value;
            PlayerPrefs.SetFloat("SoundFX", soundFX);
            soundEffects.volume = soundFX;
            if(onSoundFXChanged != null)
            {
                onSoundFXChanged(soundFX);
            }
        }
    }

    /// <summary>
    /// Raised only by the SoundFX setter and receives the new volume.
    /// </summary>
    public delegate void OnSoundFXChanged(float volume);
    public event OnSoundFXChanged onSoundFXChanged;


    /// <summary>
    /// The setter saves the value in PlayerPrefs under "BackgroundMusic" and applies it to the
    /// music source; unlike SoundFX it raises no event.
    /// </summary>
    public float Music
    {
        get
        {
            return music;
        }
        set
        {
            music = value;
            PlayerPrefs.SetFloat("BackgroundMusic", music);
            backgroundMusic.volume = music;
        }
    }

    private float soundFX;
    private float music;



    /// <summary>
    /// Order matters here: the sources are added before the volumes are set, because both property
    /// setters write to a source's volume.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }

        // Both sources are added to this same GameObject; the first is used for music and the
        // second for effects.
        backgroundMusic = gameObject.AddComponent<AudioSource>();
        soundEffects = gameObject.AddComponent<AudioSource>();

        // A saved value is used when one exists; otherwise the volume starts at 0.5, and the
        // setter then saves that default.
        if (PlayerPrefs.HasKey("BackgroundMusic"))
        {
            Music = PlayerPrefs.GetFloat("BackgroundMusic");
        }
        else
        {
            Music = 0.5f;
        }

        if (PlayerPrefs.HasKey("SoundFX"))
        {
            SoundFX = PlayerPrefs.GetFloat("SoundFX");
        }
        else
        {
            SoundFX = 0.5f;
        }
       
        // A new dictionary is created only if none is assigned yet; an existing one is kept and
        // extended.
        if(clips == null)
        {
            clips = new Dictionary<string, AudioClip>();
        }

        // Each folder below is handled the same way: every clip is cached by name, and the full
        // list of names, duplicates included, is indexed under the folder name.
        AudioClip[] searchClips = Resources.LoadAll("Music/SoundEffects/Kad te trazi i stoji pored tebe/", typeof(AudioClip)).Cast<AudioClip>().ToArray();

        string[] searchClipNames = new string[searchClips.Length];
        for(int i = 0;i < searchClips.Length;i++)
        {
            searchClipNames[i] = searchClips[i].name;
            // When two folders contain a clip with the same name, the clip loaded first stays in
            // the cache.
            if (!clips.ContainsKey(searchClipNames[i]))
            {
                clips.Add(searchClipNames[i], searchClips[i]);
            }
        }
        // Callers of PlayEffectFromFolder and PlayBackgroundFromFolder must pass exactly this key,
        // without the trailing slash used in the load path.
        effectData.Add("Kad te trazi i stoji pored tebe", searchClipNames);

        AudioClip[] caughtClips = Resources.LoadAll("Music/SoundEffects/Kad te uhvati klovn/", typeof(AudioClip)).Cast<AudioClip>().ToArray();

        string[] caughtClipNames = new string[caughtClips.Length];
        for (int i = 0; i < caughtClips.Length; i++)
        {
            caughtClipNames[i] = caughtClips[i].name;
            if (!clips.ContainsKey(caughtClipNames[i]))
            {
                clips.Add(caughtClipNames[i], caughtClips[i]);
            }
        }
        effectData.Add("Kad te uhvati klovn", caughtClipNames);

        AudioClip[] runClips = Resources.LoadAll("Music/SoundEffects/Kada trci za tobom, pored koraka/", typeof(AudioClip)).Cast<AudioClip>().ToArray();

        string[] runClipNames = new string[runClips.Length];
        for (int i = 0; i < runClips.Length; i++)
        {
            runClipNames[i] = runClips[i].name;
            if (!clips.ContainsKey(runClipNames[i]))
            {
                clips.Add(runClipNames[i], runClips[i]);
            }
        }
        effectData.Add("Kada trci za tobom, pored koraka", runClipNames);

        AudioClip[] routineClips = Resources.LoadAll("Music/SoundEffects/Kada stoji negde,cisti i radi rutinu/",typeof(AudioClip)).Cast<AudioClip>().ToArray();

        string[] routineClipNames = new string[routineClips.Length];
        for (int i = 0; i < routineClips.Length; i++)
        {
            routineClipNames[i] = routineClips[i].name;
            if (!clips.ContainsKey(routineClipNames[i]))
            {
                clips.Add(routineClipNames[i], routineClips[i]);
            }
        }
        effectData.Add("Kada stoji negde,cisti i radi rutinu", routineClipNames);

        AudioClip[] trapClips = Resources.LoadAll("Music/SoundEffects/zamka sklapanje/",typeof(AudioClip)).Cast<AudioClip>().ToArray();

        string[] trapClipNames = new string[trapClips.Length];
        for (int i = 0; i < trapClips.Length; i++)
        {
            trapClipNames[i] = trapClips[i].name;
            if (!clips.ContainsKey(trapClipNames[i]))
            {
                clips.Add(trapClipNames[i], trapClips[i]);
            }
        }
        effectData.Add("zamka sklapanje", trapClipNames);

        AudioClip[] musicClips = Resources.LoadAll("Music/SoundEffects/MUSIC/", typeof(AudioClip)).Cast<AudioClip>().ToArray();

        string[] musicClipNames = new string[musicClips.Length];
        for (int i = 0; i < musicClips.Length; i++)
        {
            musicClipNames[i] = musicClips[i].name;
            if (!clips.ContainsKey(musicClipNames[i]))
            {
                clips.Add(musicClipNames[i], musicClips[i]);
            }
        }
        effectData.Add("MUSIC", musicClipNames);

        AudioClip[] slendermanClips = Resources.LoadAll("Music/SoundEffects/Slenderman-loop/", typeof(AudioClip)).Cast<AudioClip>().ToArray();

        string[] slendermanClipNames = new string[slendermanClips.Length];
        for (int i = 0; i < slendermanClips.Length; i++)
        {
            slendermanClipNames[i] = slendermanClips[i].name;
            if (!clips.ContainsKey(slendermanClipNames[i]))
            {
                clips.Add(slendermanClipNames[i], slendermanClips[i]);
            }
        }
        effectData.Add("Slenderman-loop", slendermanClipNames);

        // Vehicle, horn, beeper and grain clips are loaded straight into their public fields and
        // are not added to the clips cache.
        if (hasRCVehicle)
        {
            crashClips = Resources.LoadAll<AudioClip>("Audio/Sounds/CrashSounds");
            carClip = Resources.Load<AudioClip>("Audio/Sounds/Car");
            truckClip = Resources.Load<AudioClip>("Audio/Sounds/Truck");
            tractorSmallClip = Resources.Load<AudioClip>("Audio/Sounds/TractorSmall");
            tractorBigClip = Resources.Load<AudioClip>("Audio/Sounds/TractorBig");
            harvesterClip = Resources.Load<AudioClip>("Audio/Sounds/Harvester");
            caneHarvesterClip = Resources.Load<AudioClip>("Audio/Sounds/CaneHarvester");

            hornCarClip = Resources.Load<AudioClip>("Audio/Sounds/Horns/HornCar");
            hornTractorSmallClip = Resources.Load<AudioClip>("Audio/Sounds/Horns/HornTractorSmall");
            hornTractorBigClip = Resources.Load<AudioClip>("Audio/Sounds/Horns/HornTractorBig");
            hornTruckClip = Resources.Load<AudioClip>("Audio/Sounds/Horns/HornTruck");

            reverseBeeperClip = Resources.Load<AudioClip>("Audio/Sounds/ReverseBeeper");

            grainsPouringClip = Resources.Load<AudioClip>("Audio/Sounds/GrainPouring");

            
        }
    }

    


    /// <summary>
    /// Does nothing while the effects source is playing, so a random folder effect never cuts off a
    /// sound already playing.
    /// </summary>
    public void PlayEffectFromFolder(string nameOfFolder)
    {
        if (!soundEffects.isPlaying)
        {
            if (!effectData.ContainsKey(nameOfFolder))
            {
                Debug.LogError("Error folder doesn't exist!!!");
                return;
            }
            string[] allStrings = effectData[nameOfFolder];
            // The integer Random.Range excludes its upper bound, so a folder with 3 names gives an
            // index from 0 to 2; the folder must contain at least one clip.
            PlayEffect(allStrings[Random.Range(0, allStrings.Length)], false);
        }
    }

    /// <summary>
    /// Unlike PlayEffectFromFolder, this runs even if music is playing; ChangeBackgroundSound
    /// restarts only when the randomly picked clip differs from the current one or has stopped.
    /// </summary>
    public void PlayBackgroundFromFolder(string nameOfFolder)
    {
        if (!effectData.ContainsKey(nameOfFolder))
        {
            Debug.LogError("Error folder doesn't exist!!!");
            return;
        }
        string[] allStrings = effectData[nameOfFolder];
        ChangeBackgroundSound(allStrings[Random.Range(0, allStrings.Length)]);
    }

    /// <summary>
    /// Plays the effect and then blocks other PlayEffect calls for the clip's length.
    /// soundEffects.clip is read after PlayEffect has assigned it, so the timer uses the new clip's
    /// length.
    /// </summary>
    public void PlayTelephoneEffect(string name)
    {
        if (!inTelephone)
        {
            PlayEffect(name, false);
            inTelephone = true;
            Invoke("PlayTelephoneEffectOff", soundEffects.clip.length);

        }
    }

    /// <summary>
    /// Called by name through Invoke, so renaming it breaks the timer in PlayTelephoneEffect.
    /// </summary>
    public void PlayTelephoneEffectOff()
    {
        inTelephone = false;
    }

    /// <summary>
    /// Returns without doing anything while a telephone effect is active.
    /// </summary>
    public void PlayEffect(string name, bool loop = false)
    {
        if (!inTelephone)
        {
            if (clips == null)
            {
                clips = new Dictionary<string, AudioClip>();
            }
           
            if (!clips.ContainsKey(name))
            {
                
                // An uncached name is looked up under SoundEffects first and then under
                // BackgroundSounds, and whatever Load returns is cached under that name.
                AudioClip clip = (AudioClip)Resources.Load("Music/SoundEffects/" + name);
                if(clip == null)
                {
                    clip = (AudioClip)Resources.Load("Music/BackgroundSounds/" + name);
                }
                clips.Add(name, clip);
            }
            // A new clip always starts from the beginning. The same clip restarts only if it has
            // stopped, so calling this every frame does not restart a clip that is already
            // playing.
            if(soundEffects.clip != clips[name])
            {
                soundEffects.clip = clips[name];
                soundEffects.loop = loop;
                soundEffects.Play();
                
            }else if (!soundEffects.isPlaying)
            {
                soundEffects.clip = clips[name];
                soundEffects.loop = loop;
                soundEffects.Play();

            }
        }
    }

    /// <summary>
    /// Turning loop off before Stop means a looping effect will not resume if the same clip is
    /// replayed through PlayEffect's stopped-clip branch with loop left unchanged.
    /// </summary>
    public void StopEffect()
    {
        if(soundEffects.clip != null)
        {
            soundEffects.loop = false;
            soundEffects.Stop();
        }
    }

    /// <summary>
    /// Background clips are looked up only under Music/BackgroundSounds and always loop; the
    /// restart rule matches PlayEffect's.
    /// </summary>
    public void ChangeBackgroundSound(string backSound)
    {
        if (clips == null)
        {
            clips = new Dictionary<string, AudioClip>();
        }

        if (!clips.ContainsKey(backSound))
        {
            AudioClip clip = (AudioClip)Resources.Load("Music/BackgroundSounds/" + backSound);
            clips.Add(backSound, clip);
        }
        if (backgroundMusic.clip != clips[backSound])
        {
            backgroundMusic.clip = clips[backSound];
            backgroundMusic.loop = true;
            backgroundMusic.Play();
        }
        else if (!backgroundMusic.isPlaying){
            backgroundMusic.loop = true;
            backgroundMusic.Play();
        }
    }

    public void StopBackgroundMusic()
    {
        if(backgroundMusic.clip != null)
        {
            backgroundMusic.Stop();
        }
    }

    /// <summary>
    /// Stores the current music clip and then plays the named clip. Loop is turned off after
    /// ChangeBackgroundSound, because that method always sets it to true.
    /// </summary>
    public void StartCinematik()
    {
        backgroundBeforeCinematic = backgroundMusic.clip;
        ChangeBackgroundSound("HELLO IT Cinematic 2");
        backgroundMusic.loop = false;
    }

    /// <summary>
    /// Depends on StartCinematik having stored the earlier clip; that clip then replays from its
    /// beginning with looping on.
    /// </summary>
    public void StopCinematik()
    {
        backgroundMusic.clip = backgroundBeforeCinematic;
        backgroundMusic.loop = true;
        backgroundMusic.Play();
    }

}
