/*
 * Lights the phone's indicator at start and whenever GameManager raises onRestartCounterChanged,
 * and plays one message per lighting when PlaySecretary is called. Messages cycle through the
 * first four telephoneAudioNames. The cycle counter survives restarts, so the fifth play is
 * message 0 again. GameManager.listenLastMessage is cleared when the light comes on and set once a
 * message plays.
 */
using System.Collections.Generic;
using UnityEngine;

public class Telephone : MonoBehaviour {

    private GameManager gManager;
    private AudioManager audioManager;

    public bool showLight;

    MeshRenderer renderer;
    public List<string> telephoneAudioNames=new List<string>();
    /// <summary>
    /// Never reset, so the message sequence carries on across restarts.
    /// </summary>
    private int currentAudioCounter;

    void Start()
    {
        
        gManager = GameManager.instance;
        audioManager = FindObjectOfType<AudioManager>();

        TelephoneLight();
        // Subscribed after the first call, so each later restart relights the phone and rearms
        // PlaySecretary.
        gManager.onRestartCounterChanged += TelephoneLight;
    }

    private void TelephoneLight()
    {
        showLight = true;
        // The renderer is cached here, and PlaySecretary relies on it having been set by Start.
        renderer = transform.GetChild(0).GetComponent<MeshRenderer>();
        renderer.enabled = true;
        GameManager.instance.listenLastMessage = false;
    }

    public void PlaySecretary()
    {
        // Covers a call that arrives before Start has run.
        if (gManager == null || audioManager == null)
        {
            gManager = GameManager.instance;
            audioManager = FindObjectOfType<AudioManager>();
        }

        // The light is the gate: one message per lighting, and further calls do nothing until the
        // next restart.
        if (showLight)
        {
            showLight = false;
            renderer.enabled = false;
            Debug.LogError("Remove shader from telephone gumb");

            GameManager.instance.listenLastMessage = true;

            // Picks the message by counter modulo 4. For example, counter 6 gives 6 % 4 = 2, the
            // third name. The list needs at least four entries.
            if(currentAudioCounter % 4 == 0)
            {
                audioManager.PlayTelephoneEffect(telephoneAudioNames[0]);
            }
            else if (currentAudioCounter % 4 == 1)
            {
                audioManager.PlayTelephoneEffect(telephoneAudioNames[1]);
            }
            else if (currentAudioCounter % 4 == 2)
            {
                audioManager.PlayTelephoneEffect(telephoneAudioNames[2]);
            }
            else if (currentAudioCounter % 4 == 3)
            {
                audioManager.PlayTelephoneEffect(telephoneAudioNames[3]);
            }
            else if(currentAudioCounter % 4 == 4)
            {
                audioManager.PlayTelephoneEffect(telephoneAudioNames[3]);
            }

            currentAudioCounter++;
        }
    }

}
