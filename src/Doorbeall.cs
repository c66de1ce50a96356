/*
 * DingDong plays the bell clip and raises an alert for sektor and destObj through
 * GameManager.MustComeAlertMe. Start sets up an AudioSource with the clip from the
 * InteractableItem on the same object. It also keeps the source's volume in step with the SoundFX
 * setting.
 */
using UnityEngine;

public class Doorbeall : MonoBehaviour
{
    //bell used to distract bots

    public Sektor sektor;
    public GameObject destObj;

    private AudioSource source;
    private AudioClip soundOnInteract;
    // Use this for initialization
    void Start()
    {
        source = GetComponent<AudioSource>();

        if (source == null)
        {
            source = gameObject.AddComponent<AudioSource>();
        }

        if (source != null)
        {
            // Needs an InteractableItem on the same object.
            soundOnInteract = gameObject.GetComponent<InteractableItem>().soundOnInteract;
            if (soundOnInteract != null)
            {
                source.clip = soundOnInteract;
            }

            // Uses the saved SoundFX volume, or 0.5 when none is saved; the subscription below
            // applies later changes.
            if (PlayerPrefs.HasKey("SoundFX"))
                SoundEffectsVolumeChanged(PlayerPrefs.GetFloat("SoundFX"));
            else
                SoundEffectsVolumeChanged(0.5f);

            AudioManager.instance.onSoundFXChanged += SoundEffectsVolumeChanged;
        }
    }

    private void SoundEffectsVolumeChanged(float soundFX)
    {
        source.volume = soundFX;
    }


    public void DingDong()
    {

        if (soundOnInteract != null)
        {
            if (soundOnInteract != null)
            {
                source.PlayOneShot(soundOnInteract);
            }
        }

        GameManager.instance.MustComeAlertMe(sektor, destObj);

    }
}
