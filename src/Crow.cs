/*
 * A crow that raises an alarm unless fed. CrowTrigger starts a 15 second countdown when the player
 * comes near; at the end the sector's difficulty rises, the clown is called to the crow and a
 * looping alarm plays for 7 seconds. Feeding it the required item cancels the countdown, places a
 * gift item on the ground below spawnPosition and hides the crow 3 seconds later.
 */
using UnityEngine;
using System.Collections;

public class Crow : MonoBehaviour
{
    public Sektor sector;
    private Animator anim;

    public Transform spawnPosition;
    private InteractableItem interact;

    private bool finished = false;
    public AudioClip alarmSound;
    public AudioClip giftSound;
    private AudioSource source;

    private GameObject itemGO;
    private Coroutine alarmRoutine;

    void Awake()
    {
        anim = GetComponent<Animator>();
        interact = GetComponent<InteractableItem>();

        source = GetComponent<AudioSource>();
        if(source == null)
        {
            source = gameObject.AddComponent<AudioSource>();
        }
    }

    public void SetData(Sektor sec)
    {
        sector = sec;
    }

    void CallAlarm()
    {
        sector.IncreaseDifficulty();
        GameManager.instance.MustComeAlertMe(sector, gameObject);
    }

    public void InteractCrow()
    {
        // The required item is removed only on a match; otherwise the player just gets a message.
        if(interact.HasCorrectItem(false))
        {
            //remove clown feed
            Inventory.instance.RemoveItemFromList(interact.requiredID);
            if (alarmRoutine != null)
            {
                StopCoroutine(alarmRoutine);
                alarmRoutine = null;
            }

            // The gift item is fetched from GameManager once and reused on later feedings.
            if(itemGO == null)
            {
                itemGO = GameManager.instance.GetItemForCrow();
            }
            Vector3 pos = RaycastToGround();
            // Vector3.zero marks a missed raycast, so the item falls back to spawnPosition.
            if(pos != Vector3.zero)
            {
                itemGO.transform.position = pos;
            }
            else
            {
                itemGO.transform.position = spawnPosition.position;
            }
            itemGO.transform.rotation = spawnPosition.rotation;

            StartCoroutine(Disapear());

            source.clip = giftSound;
            source.loop = false;
            source.PlayOneShot(source.clip);
        }
        else
        {
            GUIManager.instance.DisplayMessage("Feed crow or run!!!");
        }
    }

    public void ChangeAnimState(string name, int state)
    {
        anim.SetInteger(name, state);
    }

    public IEnumerator DelayAlarm()
    {
        yield return new WaitForSeconds(15);
        CallAlarm();

        source.clip = alarmSound;
        source.loop = true;
        source.Play();

        StartCoroutine(SoundOff());
    }

    public IEnumerator SoundOff()
    {
        yield return new WaitForSeconds(7);
        source.Stop();
    }

    public IEnumerator Disapear()
    {
        yield return new WaitForSeconds(3);
        // Stops the GameManager coroutine named CrowDelay before the crow is hidden.
        GameManager.instance.StopCoroutine("CrowDelay");
        transform.gameObject.SetActive(false);
    }

    public void StartStopDelayAlarm()
    {
        // Each call restarts the countdown, so re-entering the trigger pushes the alarm back a
        // full 15 seconds.
        if (alarmRoutine != null)
        {
            StopCoroutine(alarmRoutine);
        }
        alarmRoutine = StartCoroutine(DelayAlarm());
    }

    private Vector3 RaycastToGround()
    {
        RaycastHit hit;
        // The mask hits every layer except layer 2, Unity's Ignore Raycast layer; the ray goes 2
        // units down and the hit point is raised by 0.1.
        int layerMask = 1 << 2;
        layerMask = ~layerMask;
        Ray ray = new Ray(spawnPosition.transform.position, -Vector3.up);
        if (Physics.Raycast(ray,out hit, 2f, layerMask))
        {
            return hit.point + new Vector3(0, .1f, 0);
        }
        return Vector3.zero;
    }
}
