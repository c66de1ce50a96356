/*
 * Door trigger on one side of a passage between two rooms, paired with the connector on the other
 * side. When the clown enters, it claims the shared door through interact.interactedConnector and
 * opens it, and while the clown is inside it rechecks on alert and restart events. When the clown
 * leaves, the door is closed at once or after a short delay. A player leaving the trigger is moved
 * into mySektor, whose difficulty goes up.
 */
using UnityEngine;
using System.Collections;

public class Connector : Point
{
    private Coroutine _corutine;
    private MovingInteractableItems mItems = null;
    private bool clownInside = false;

    [Header("Connector")]
    public Room mySektor;
    public Room connecting;

    public Connector myConnectorPair;

    public GameObject objectForShow;
    public GameObject crossOver;
    public bool isConnector = true;

    /// <summary>
    /// Reads as true when there is no interact. Setting it updates the door, crossOver and the
    /// paired connector.
    /// </summary>
    public bool LockedPass
    {
        get
        {
            if(interact != null)
            {
                return interact.canInteract;
            }
            return true; 
        }
        set
        {
            if (interact != null)
            {
                interact.canInteract = value;
                crossOver.SetActive(value);
                if(myConnectorPair != null)
                {
                    // The pair is updated through SetConnectorPairValue, which does not touch its
                    // own pair, so the two connectors do not set each other back and forth.
                    myConnectorPair.SetConnectorPairValue(value);
                }
                else
                {
                    Debug.Log("connector pair not setup!");
                }
            }
        }
    }

    public void SetConnectorPairValue(bool canInter)
    {
        interact.canInteract = canInter;
        crossOver.SetActive(canInter);
    }

    /// <summary>
    /// Showing objectForShow also unlocks the pass and hiding it locks it; nothing happens when
    /// objectForShow is unset.
    /// </summary>
    public void PutTakeChair(bool flag)
    {
        if (objectForShow != null)
        {
            objectForShow.SetActive(flag);
            LockedPass = flag;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.transform.tag == "Clown")
        {
            clownInside = true;
            // These handlers stay subscribed only while the clown is inside and are removed in
            // OnTriggerExit.
            GameManager.instance.onMustComeAlert += ChangeHappened;
            GameManager.instance.onAlert += ChangeHappened;
            GameManager.instance.onGameRestarted += CheckForDoor;

            // interactedConnector works as a claim: only the first connector to see the clown
            // heading in handles the door.
            if (GoingInThisRoom() && interact.interactedConnector == null)
            {
                interact.interactedConnector = this;

                if (mItems == null)
                {
                    mItems = interact.GetComponent<MovingInteractableItems>();
                }

                if (mItems != null && !mItems.open)
                {
                    interact.OpenDoorForClown();
                    other.GetComponent<BotClown>().StopAndOpenDoor(this);
                }
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.transform.tag == "Clown")
        {
            GameManager.instance.onMustComeAlert -= ChangeHappened;
            GameManager.instance.onAlert -= ChangeHappened;
            GameManager.instance.onGameRestarted -= CheckForDoor;

            clownInside = false;
            // When another connector holds the claim, the claim is dropped and an open door is
            // closed at once; when this one holds it, closing waits for CheckDoorDelay.
            if (interact.interactedConnector != this)
            {
                interact.interactedConnector = null;

                if (mItems != null && mItems.open)
                {
                    other.GetComponent<BotClown>().ExitConnector(this);
                    interact.CloseDoorForClown();
                }
            }
            else
            {
                // Restarting cancels any earlier pending close, so only one delayed check runs.
                if (_corutine != null)
                {
                    StopCoroutine(_corutine);
                }
                _corutine = StartCoroutine(CheckDoorDelay());
            }
        }

        if (other.transform.tag == "Player")
        {
            // Leaving this trigger places the player in mySektor, raises its difficulty and clears
            // the bot's NotAccesibleJump.
            GameManager.instance.GetSektorForRoom(mySektor).IncreaseDifficulty();
            GameManager.instance.ChangePlayerSector(mySektor);
            
            if (GameManager.instance.bot.NotAccesibleJump != null)
            {
                GameManager.instance.bot.NotAccesibleJump = null;
            }

            // The bot is notified only when this connector does not hold the door claim.
            if (interact.interactedConnector != this)
            {
                GameManager.instance.bot.PlayerEnteredSector();
            }
        }
    }

    private IEnumerator CheckDoorDelay()
    {
        // Closes the door 1.2 seconds after the clown left, if it is still open.
        yield return new WaitForSeconds(1.2f);

        if (mItems == null)
        {
            mItems = interact.GetComponent<MovingInteractableItems>();
        }

        if (mItems != null && mItems.open)
        {
            interact.CloseDoorForClown();
        }
    }

    private bool GoingInThisRoom()
    {
        // Returns false only when the bot is outside the paired room and that room is
        // Zero_Garadge, Zero_Toilet, Zero_Room or One_Toilet; every other case returns true.
        // Example: the bot in Zero_Kitchen with the pair in Zero_Toilet gives false.
        bool door = true;

        Room botRoom = GameManager.instance.bot.CurrentSektor.room;

        if (botRoom != myConnectorPair.mySektor)
        {
            switch (myConnectorPair.mySektor)
            {
                case Room.Zero_Kitchen:
                    break;
                case Room.Zero_LivingRoom:
                    break;
                case Room.Zero_Garadge:
                    door = false;
                    break;
                case Room.Zero_Toilet:
                    door = false;
                    break;
                case Room.Zero_Hallway:
                    break;
                case Room.Zero_Room:
                    door = false;
                    break;
                case Room.One_RoomToys:
                    break;
                case Room.One_RoomRoses:
                    break;
                case Room.One_RoomParents:
                    break;
                case Room.One_Toilet:
                    door = false;
                    break;
                case Room.One_Hallway:
                    break;
                case Room.One_cabinet:
                    break;
                case Room.Two_RoomHooks:
                    break;
                case Room.Two_RoomMasks:
                    break;
                case Room.Base_BoilerRoom:
                    break;
                case Room.Base_Hallway:
                    break;
                case Room.Outside_Garadge:
                    break;
                case Room.Outside_OpositeGaradge:
                    break;
                case Room.Outside_All:
                    break;
                case Room.Two_Hallway:
                    break;
                default:
                    break;
            }
        }

        return door;
    }

    //if change happened when clown is inside than make sure to open the door

    private void ChangeHappened(Sektor where, GameObject whoAlerted)
    {
        CheckForDoor();
    }

    /// <summary>
    /// Repeats the entry logic for a clown already inside, taking the bot from GameManager because
    /// there is no collider here.
    /// </summary>
    private void CheckForDoor()
    {
        if (clownInside)
        {
            if (GoingInThisRoom() && interact.interactedConnector == null)
            {
                interact.interactedConnector = this;
                if (mItems == null)
                {
                    mItems = interact.GetComponent<MovingInteractableItems>();
                }

                if (mItems != null && !mItems.open)
                {
                    interact.OpenDoorForClown();
                    GameManager.instance.bot.StopAndOpenDoor(this);
                }
            }
        }
    }

}
