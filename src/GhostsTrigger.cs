/*
 * Shows a ghost when the player, inside this trigger, looks toward it within angleVisible degrees.
 * Each sighting increments a counter saved in PlayerPrefs under pData, and the ghost is started at
 * changePos when more than one second has passed since the last shown ghost. Leaving the trigger
 * hides the ghost, at once or after turnOffDelay.
 */
using UnityEngine;
using System;

public class GhostsTrigger : MonoBehaviour
{
    public AnimControlType animType;

    [Header("kada reaguje na trigger")]
    public int[] stepsShow = new int[1];

    public float angleVisible = 50;
    public GameObject ghost;
    public PlayerPrefsData pData;
    public Transform changePos;

    private int counter = -1; //new = -1; reseted = 0;

    private bool inside = false;
    private Transform player;

    public bool hasTurnOffDelay = true;
    public float turnOffDelay = 2.5f;

    public AudioSource aSource;

    // Use this for initialization
    void Start()
    {
        // Seeds the shared last-shown time on the first run so the gap check in GhostSpotVisible
        // has a value.
        if (!PlayerPrefs.HasKey(PlayerPrefsData.lastPlayed.ToString()))
        {
            DateTime now = DateTime.Now;
            PlayerPrefs.SetString(PlayerPrefsData.lastPlayed.ToString(), now.ToString());
            Constants.lastPlayed = now;
        }

        if (!PlayerPrefs.HasKey(pData.ToString()))
        {
            counter = 0;
            PlayerPrefs.SetInt(pData.ToString(), counter);
        }
        else
        {
            counter = PlayerPrefs.GetInt(pData.ToString());
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (inside)
        {
            Vector3 direction = ghost.transform.position - player.position;
            float angle = Vector3.Angle(direction, player.forward);
            // Example: with angleVisible 50 and the ghost 30 degrees off the view direction, the
            // ghost is spotted; inside is cleared, so this fires once per entry.
            if (angle < angleVisible)
            {
                inside = false;
                GhostSpotVisible();
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.transform.tag == "Player")
        {
            player = other.transform.root;
            inside = true;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.transform.tag == "Player")
        {
            player = other.transform.root;
            inside = false;
            if (!hasTurnOffDelay)
            {
                ghost.SetActive(false);
            }else
            {
                // TurnOffDelay hides the ghost only if the player has not come back in the
                // meantime.
                Invoke("TurnOffDelay", turnOffDelay);
            }
        }
    }

    void TurnOffDelay()
    {
        if (!inside)
        {
            ghost.SetActive(false);
        }
    }

    private void GhostSpotVisible()
    {
        // The counter is stored even when the ghost is not shown.
        counter++;
        PlayerPrefs.SetInt(pData.ToString(), counter);

        // ShowOrNot returns true, so only the one-second gap decides.
        if ((DateTime.Now - Constants.lastPlayed).TotalSeconds > 1 && ShowOrNot())
        {
            DateTime now = DateTime.Now;
            PlayerPrefs.SetString(PlayerPrefsData.lastPlayed.ToString(), now.ToString());
            Constants.lastPlayed = now;

            if(changePos != null)
            {
                ghost.transform.position = changePos.position;
                ghost.transform.rotation = changePos.rotation;
            }
            ghost.GetComponent<ShadowPeople>().StartMe();
        }
    }

    private bool ShowOrNot()
    {
        return true;
    }
}
