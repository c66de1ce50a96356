/*
 * Binds a UI Slider to either the effects volume or the music volume of an AudioManager. Start
 * copies the current volume into the slider before subscribing, so that first assignment is not
 * written back. Every later slider change goes through the matching AudioManager property, which
 * also saves it.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundEffect : MonoBehaviour
{
    Slider slider;
    public Type type;
    AudioManager audioManager;
    public enum Type { soundFX, music}
    // Start is called before the first frame update
    void Start()
    {
        // Found by scene search rather than through AudioManager.instance; Start runs after
        // AudioManager's Awake has restored the volumes.
        audioManager = FindObjectOfType<AudioManager>();
        slider = GetComponent<Slider>();
        switch (type)
        {
            case Type.soundFX:
                slider.value = audioManager.SoundFX;
                break;
            case Type.music:
                slider.value = audioManager.Music;
                break;
            default:
                break;
        }

        slider.onValueChanged.AddListener(delegate { ChangeValue(); });

    }

    void ChangeValue()
    {
        switch (type)
        {
            case Type.soundFX:
                audioManager.SoundFX = slider.value;
                break;
            case Type.music:
                audioManager.Music = slider.value;
                break;
            default:
                break;
        }
    }

}
