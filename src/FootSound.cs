/*
 * Plays a random footstep clip each time this trigger touches an object tagged Podloga, once the
 * bot exists. The clip set starts as stone and follows the surface reported by the bot's
 * onClownChangedWalkingSound event, and the volume follows the SoundFX setting.
 */
using UnityEngine;

public class FootSound : MonoBehaviour
{
    private bool playerCreated = false;
    private AudioSource aSource;
    public AudioClip[] footstepsWood;
    public AudioClip[] footstepsStone;
    public AudioClip[] footstepsGrass;

    private AudioClip[] currentSounds;

    private BotInterface clown;

    private void Start()
    {
        aSource = transform.GetComponent<AudioSource>();

        // If the bot is not created yet, subscription waits for onPlayerCreated; otherwise it
        // happens now.
        if (GameManager.instance.bot == null)
        {
            GameManager.instance.onPlayerCreated += PlayerCreated;
        }
        else
        {
            PlayerCreated();
        }

        if (PlayerPrefs.HasKey(PlayerPrefsData.SoundFX.ToString()))
        {
            SoundEffectsVolumeChanged(PlayerPrefs.GetFloat(PlayerPrefsData.SoundFX.ToString()));
        }
        else
        {
            // Without a saved SoundFX value the volume defaults to 0.5, and later changes arrive
            // through AudioManager.
            SoundEffectsVolumeChanged(.5f);
        }

        clown = GameManager.instance.bot;
        AudioManager.instance.onSoundFXChanged += SoundEffectsVolumeChanged;

        currentSounds = footstepsStone;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (playerCreated && other.tag == "Podloga")
        {
            // A step is skipped while the previous clip is still playing, so steps never overlap.
            if (!aSource.isPlaying)
            {
                AudioClip played = currentSounds[Random.Range(0, currentSounds.Length)];
                aSource.clip = played;
                aSource.PlayOneShot(played);
            }
        }
    }

    private void PlayerCreated()
    {
        playerCreated = true;
        GameManager.instance.bot.onClownChangedWalkingSound += ChangeSounds;
    }

    private void ChangeSounds(Ground ground)
    {
        switch (ground)
        {
            case Ground.grass:
                currentSounds = footstepsGrass;
                break;
            case Ground.stone:
                currentSounds = footstepsStone;
                break;
            case Ground.wood:
                currentSounds = footstepsWood;
                break;
            // Other ground values keep the current set.
            default:
                break;
        }
    }

    private void SoundEffectsVolumeChanged(float soundFX)
    {
        aSource.volume = soundFX;
    }
}
