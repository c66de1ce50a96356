/*
 * Shadow enemy that looks for the player and, on seeing them within 10 units, screams, turns and
 * rushes them, then deactivates after delayVanish seconds. Update starts a sight-check coroutine
 * while canUpdate is set and none is running; each run does one check, waits 0.2 seconds and ends.
 * Vanish hides the object and resets the attack flags. StartMe brings it back, either at once or
 * 1.2 seconds after a footstep sound.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShadowPeople : MonoBehaviour
{
    GameObject player;
    bool isEnemyInWay;
    public Transform eyes;
    public Animator anim;

    bool canUpdate = true;
    public bool canAttack;
    bool inAttack;

    public AudioSource aSource;
    public AudioClip sapat, vrisak;
    public float delayVanish = 3.2f;

    void Start()
    {
        aSource = transform.GetComponent<AudioSource>();
        player = GameManager.instance.player;
    }

    void Update()
    {
        if (canUpdate && !isEnemyInWay)
        {
            isEnemyInWay = true;
            StartCoroutine(CheckIfPlayerInMyWay());
        }


        if (inAttack)
        {
            transform.LookAt(GameManager.instance.player.transform);
            // Moves one unit per frame rather than per second, so the rush speed depends on frame
            // rate.
            transform.Translate(Vector3.forward);
        }
        else if (canAttack)
        {
            // Creeps forward at one unit per second in local space.
            transform.Translate(0,0, Time.deltaTime);
        }

    }

    public bool GetMeEnemyInFront()
    {
        RaycastHit hit;
        // The mask keeps every layer except layer 2, Unity's built-in Ignore Raycast layer.
        int layerMask = 1 << 2;
        layerMask = ~layerMask;

        // The player counts as seen only within 50 degrees of forward and when the ray's first hit
        // within 50 units is Player-tagged.
        float angle = Vector3.Angle(player.transform.position - this.transform.position, this.transform.forward);
		if (angle < 50)
		{
			// The ray starts at the body position but is aimed along the direction from the eyes
			// to the player.
			Ray ray = new Ray(this.transform.position, player.transform.position - eyes.position);
			if (Physics.Raycast(ray, out hit, 50, layerMask))
			{
				if (hit.transform.tag == "Player")
				{
					return true;
				}
			}
		}
		return false;
    }

    /// <summary>
    /// The loop makes one pass: isEnemyInWay is cleared after the 0.2 second wait, which lets
    /// Update start a fresh check on a later frame.
    /// </summary>
    IEnumerator CheckIfPlayerInMyWay()
    {
        while (isEnemyInWay)
        {
            if (GetMeEnemyInFront())
            {
                if (Vector3.Distance(transform.position, player.transform.position) < 10)
                {
                    // Clearing canUpdate stops new checks until Vanish sets it again.
                    canUpdate = false;
                    Invoke("Vanish", delayVanish);
                    transform.LookAt(GameManager.instance.player.transform);
                    if (vrisak != null)
                    {
                        aSource.PlayOneShot(vrisak);
                    }
                    inAttack = true;
                    anim.SetBool("Attack", true);
                }
            }

            yield return new WaitForSeconds(0.2f);
            isEnemyInWay = false;
        }
    }

    /// <summary>
    /// Deactivating the object also halts its Update and coroutines; the flags and the Attack
    /// parameter are reset for the next activation.
    /// </summary>
    void Vanish()
    {
        this.gameObject.SetActive(false);

        canUpdate = true;
        inAttack = false;
        anim.SetBool("Attack", false);
    }
    /// <summary>
    /// CancelInvoke keeps repeated calls from queuing several delayed activations.
    /// </summary>
    public void StartMe()
    {

        if (sapat != null)
        {
            this.CancelInvoke("StartMeDelay");
            this.Invoke("StartMeDelay", 1.2f);
            aSource.PlayOneShot(sapat);
        }
        else
        {
            this.gameObject.SetActive(true);
        }
    }

    private void StartMeDelay()
    {
        this.gameObject.SetActive(true);
    }
}
