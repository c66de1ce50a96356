/*
 * Handles a tranquilizer dart. OnEnable makes its capsule a trigger and sets its volume, and Fire
 * snaps it to the gun tip, launches it and schedules TurnOff for 5 seconds later. Hitting any
 * object whose root is tagged Bear plays the LittleBear "Die" animation, cancels the timer and
 * hides the dart at the gun tip.
 */
using UnityEngine;

public class BearGunProjectile : MonoBehaviour
{
    Rigidbody rb;

    Quaternion vrhRot;
    Vector3 vrhPos;
    Transform tmpParent;

    CapsuleCollider bc;

    AudioSource aSource;

    private void Awake()
    {
        aSource = gameObject.GetComponent<AudioSource>();
    }

    private void OnEnable()
    {
        rb = GetComponent<Rigidbody>();

        if (bc == null)
        {
            bc = GetComponent<CapsuleCollider>();
        }
        bc.isTrigger = true;
        // nastavljanje zvuka
        aSource.volume = AudioManager.instance.SoundFX;
    }

	public void Fire()
	{
		rb.useGravity = true;
        // Clearing the velocity keeps leftover motion from an earlier shot out of the new launch.
        rb.velocity = Vector3.zero;
		rb.collisionDetectionMode = CollisionDetectionMode.ContinuousDynamic;
        aSource.PlayOneShot(aSource.clip, AudioManager.instance.SoundFX);
        // The dart is parented to gunVrh only to copy its pose through zero local position and
        // rotation, then its original parent is restored so it keeps its place in the hierarchy.
        tmpParent = transform.parent;
        transform.parent = GameManager.instance.gunVrh;
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;
        transform.parent = tmpParent;
        // The dart's negative right axis, now matching the gun tip, is the flight direction, and
        // it is pushed with a force of 800.
        rb.AddForce(-transform.right * 800);
        Invoke("TurnOff", 5);
    }

	void TurnOff()
	{
        transform.parent = tmpParent;
        gameObject.SetActive(false);
	}

	private void OnTriggerEnter(Collider other)
	{
		// Checking the root's tag means a hit on any child collider of a bear counts.
		if (other.transform.root.tag == "Bear")
		{
			Debug.LogError ("Uspavaj medveda (pozovi death animaciju)");

            GameObject bearGo = other.transform.root.gameObject;

            LittleBear bear = bearGo.GetComponent<LittleBear>();

            if(bear != null)
            {
                bear.ChangeAnimState("Die", true);
            }

			CancelInvoke ("TurnOff");
            // da se vrati projektil posle trucanja u vrh puske
            transform.position = GameManager.instance.gunVrh.position;
            gameObject.SetActive(false);

        }
    }
}
