/*
 * A door or window the player can use. A door swings 90 degrees between stored closed and open
 * rotations, eased each frame in Update, and ignores input for one second after each use. A window
 * plays its Open animation, enables ObjectForWalk and stays unusable until ResetState.
 * interactedConnector is the claim Connector uses to decide which side opens the door for the
 * clown.
 */
using UnityEngine;

public class Interactable : MonoBehaviour
{
    public AudioSource source;
    public AudioClip soundOnInteract;

    public enum MyEnumType
    {
        door,
        window
    }

    public MyEnumType myType;

    public delegate void ReAsemble();
    public event ReAsemble onReasemble;
    
    public Transform door;
    public GameObject brokenWindow;
    public GameObject ObjectForWalk;

    public bool canInteract = true;
    public bool CanInteract
    {
        get
        {
            return canInteract;
        }

        set
        {
            canInteract = value;
        }
    }

    private bool open;
    public Animation anim;

    public float doorAnimSpeed = 3;


    public bool walkable;
    public bool leftDoor = false;

    private bool inMove = false;

    private Quaternion openDoor;
    private Quaternion closedDoor;
    private Quaternion target;

    public Connector interactedConnector;

    void Start()
    {
        source = GetComponent<AudioSource>();
        if(source == null)
        {
            source = gameObject.AddComponent<AudioSource>();
        }

        // An opening that is not walkable starts with its walk object hidden.
        if(!walkable && ObjectForWalk != null)
        {
            ObjectForWalk.SetActive(false);
        }

        // Calculate our closed and open states..
        if (myType == MyEnumType.door)
        {
            closedDoor = door.localRotation;

            // Example: a closed local y of 0 gives an open y of 90 for a left door and -90
            // otherwise.
            if (leftDoor)
            {
                openDoor = Quaternion.Euler(door.localEulerAngles.x, door.localEulerAngles.y + 90, door.localEulerAngles.z);
            }
            else
            {
                openDoor = Quaternion.Euler(door.localEulerAngles.x, door.localEulerAngles.y - 90, door.localEulerAngles.z);
            }
        }
        else if (myType == MyEnumType.window)
        {
        }
    }

    public void Interact()
    {
        if (CanInteract)
        {
            if (soundOnInteract != null)
            {
                source.PlayOneShot(soundOnInteract);
            }
            // Interaction is locked before acting; only the door branch schedules
            // ChangeCanInteract to unlock it.
            CanInteract = false;
            switch (myType)
            {
                case MyEnumType.door:
                    Invoke("ChangeCanInteract", 1);

                    if (!open)
                    {
                        target = openDoor;
                        inMove = true;
                    }
                    else
                    {
                        target = closedDoor;
                        inMove = true;
                        // Only closing plays the Close animation; opening relies on the rotation
                        // alone.
                        anim.Play("Close");
                    }
                    open = !open;

                    break;
                case MyEnumType.window:
                    anim.Play("Open");
                    ObjectForWalk.SetActive(true);
                    break;
                default:
                    break;
            }
        }
    }

    void ChangeCanInteract()
    {
        CanInteract = true;
    }

    /// <summary>
    /// Plays Close and unlocks interaction, but leaves the door's open flag and rotation as they
    /// are.
    /// </summary>
    public void ResetState()
    {
        anim.Play("Close");
        CanInteract = true;
        if (!walkable && ObjectForWalk != null)
        {
            ObjectForWalk.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (inMove)
        {

            // Using deltaTime times doorAnimSpeed as the blend factor makes the door ease in,
            // slowing near the target.
            door.localRotation = Quaternion.Slerp(door.localRotation, target, Time.deltaTime * doorAnimSpeed);

            // Unity compares quaternions approximately, so the eased rotation eventually counts as
            // equal and the motion stops.
            if (door.localRotation == target)
            {
                inMove = false;
            }
        }
    }

    public void ReasembleWindow()
    {
        if (onReasemble != null)
        {
            onReasemble();
        }
    }
}
