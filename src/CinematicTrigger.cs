/*
 * Plays the intro cutscene once per saved profile. Start registers this component with GameManager
 * and calls CinematikPlay, which skips playback when a watched flag in PlayerPrefs is 1.
 * PlayCinematic hides the HUD and player and plays the PlayableDirector under CinematicContainer.
 * The director's stopped event runs TurnCinematicOff, which restores the HUD and player, saves
 * IntroCinematicWatched = 1, spawns the clown and restarts the music.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CinematicTrigger : MonoBehaviour
{
    public enum CinematicType { video, picture }//movie has cutscene, picture has just image
    /// <summary>
    /// Picks the branch in CinematikPlay; only the video branch starts playback.
    /// </summary>
    public CinematicType cinematicType;

    //Inspector stuff:
    public string             cinematicName = "Intro";
    GameObject                cinematicParent;

    private bool              intro         = true;
    PlayableDirector          director;


    /// <summary>
    /// Use this for initialization
    /// </summary>
    void Start()
    {
        // CinematicTriggerForTesting calls PlayCinematic through this reference, so it must be set
        // before that happens.
        GameManager.instance.cinematicTrigger   = this;
        cinematicParent                         = GameObject.Find("CinematicContainer");

        gameObject.SetActive(false);
        CinematikPlay();
    }
    public void CinematikPlay()
    {
        // GetInt returns 0 for a missing key, so a first run continues; TurnCinematicOff is what
        // writes 1.
        if (PlayerPrefs.GetInt("IntroCinematicWatched") == 1)
        {
            return;
        }
        if (PlayerPrefs.GetInt("ClownCinematicWatched") == 1)
        {
            return;
        }
        switch (cinematicType)
        {
            case CinematicType.video:    //MOVIE
                
                if (!PlayerPrefs.HasKey("IntroCinematicWatched"))
                {
                    AudioManager.instance.ChangeBackgroundSound("HELLO IT Level theme (outdoors)");
                    PlayCinematic();
                }
                break;
            case CinematicType.picture:
                
                if (!PlayerPrefs.HasKey("ClownCinematicWatched"))
                {
                    
                }
                break;
        }
    }


    /// <summary>
    /// Function to run the game cinematic
    /// </summary>
    public void PlayCinematic()
    {
        if (director == null)
        {
            director = GameObject.Find("CinematicContainer").GetComponentInChildren<PlayableDirector>();
            // Subscribed inside the null check, so repeat calls add no second handler.
            director.stopped += playable => TurnCinematicOff();
        }

        GUIManager.instance.pnlHud.gameObject.SetActive(false);
        if (GameManager.instance.player != null)
        {
            GameManager.instance.player.SetActive(false);
        }
        // The director object is switched on here and off again in TurnCinematicOff.
        director.gameObject.SetActive(true);
        director.Play();
    }

    /// <summary>
    /// Function to deactivate Cinematic
    /// </summary>
    private void TurnCinematicOff()
    {
        //turn off
        intro = false;

        GUIManager.instance.pnlHud.gameObject.SetActive(true);


        GameManager.instance.player.SetActive(true);
        director.gameObject.SetActive(false);

        // Makes later CinematikPlay calls return at the first check.
        PlayerPrefs.SetInt("IntroCinematicWatched", 1);

        GameManager.instance.SpawnClown();

        AudioManager.instance.StopBackgroundMusic();
        AudioManager.instance.ChangeBackgroundSound("HELLO IT Level theme (outdoors)");

    }
}
