/*
 * Drives how a scene object responds when the player uses it or another interactable touches it,
 * branching on interactableItemType in Interact and on trigger contacts. Pickups are reparented
 * into GameManager's arm and added to the inventory. Breakable windows switch their colliders,
 * renderer and decal on or off and raise events. Doors are handed to a MovingInteractableItems on
 * the same object. Item requirements are checked against Inventory.instance or
 * GameManager.instance.itemInHand through requiredID. Start must run before the sound and paper
 * paths, since it sets up the AudioSource, applies the saved effects volume and caches the
 * AudioManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.Events;

public class InteractableItem : MonoBehaviour
{
    #region Deklaracija

    /// <summary>
    /// Taken from this object, or added in Start when absent; its volume follows the effects
    /// setting through SoundEffectsVolumeChanged.
    /// </summary>
    private AudioSource source;
    /// <summary>
    /// Played with PlayOneShot by most interaction paths; it is assigned as the clip only when
    /// Start had to add the AudioSource itself.
    /// </summary>
    public AudioClip soundOnInteract;

    //NOTE - RoomController | za ove prazne prostore gde treba da ubacis stvari a ne mozes, provera da l ima u inventoryju, i ubacivi ih tu dole
    public string unhideObject;
    /// <summary>
    /// Enabled by BreakItem after the intact window has been hidden.
    /// </summary>
    public GameObject brokenWindow; //NO V1
    public GameObject ObjectForWalk; //NO V1

    /// <summary>
    /// Shown and hidden together with this object's renderer when the window is reassembled or
    /// broken.
    /// </summary>
    public GameObject decalOnMe;

    [Header("-------break points-------")]
    public GameObject breakOutside;
    public GameObject breakInside;

    public bool walkable = false; //da li moze da prodje 
    public bool doorIsOpen = false;
    public Connector interactedConnector;

    /// <summary>
    /// Selects the branch taken by Interact and whether OnTriggerEnter reacts at all.
    /// </summary>
    public InteractableItemType interactableItemType;
    /// <summary>
    /// Interact removes runtime listeners before invoking, so only calls set up as persistent
    /// listeners run.
    /// </summary>
    public UnityEvent unityEvent;

    [Header("Required Conditions")]
    public bool hasCondition;
    /// <summary>
    /// ID of the item that must be owned or held; -1 means none is set, which
    /// ToggleMovingInteractableItem handles as a special case.
    /// </summary>
    public int requiredID = -1;

    #region Conditioned items

    #region Pickup item info

    /// <summary>
    /// Data for this object as an inventory item: its ID, its in-hand position and rotation, and
    /// the description shown for ID 99.
    /// </summary>
    [Header("Pickup item info")] public Item item;
    #region Breakable Items Data

   
    #endregion

    #endregion

    

    #region Image, Paper

    [Header("Image/Posters")] public string posterName = string.Empty;
    public string posterText = string.Empty;

    #endregion

    #region Telephone Sounds

    [Header("Telephone Sounds")] public List<string> telephoneAudioNames = new List<string>();

    #endregion

    /// <summary>
    /// Fetched lazily from the player in KeyHoleTrigger and kept for later calls.
    /// </summary>
    private PlayerHelper playerHelper;

    private GameManager gManager;
    /// <summary>
    /// Cached in Start; ShowPaper and PlayMusicBoxAnimation dereference it, so calling them before
    /// Start would throw.
    /// </summary>
    private AudioManager audioManager;
    /// <summary>
    /// Filled lazily by GetItemNameByID.
    /// </summary>
    private Inventory inventory;

    #endregion

    [Header("-------------------------")]
    public bool canInteract = true;


    #endregion
    /// <summary>
    /// Per-side flags read by MyChildTriggerExit: index 0 is the inside side and index 1 the
    /// outside side.
    /// </summary>
    public bool[] entered = new bool[2];

    #region Properites

    public bool CanInteract
    {
        get => canInteract;
        set => canInteract = value;
    }
    #endregion
    #region Events
    /// <summary>
    /// Raised by BrakeWindow with this object, so listeners know which window broke.
    /// </summary>
    public delegate void Breaked(GameObject glass);
    public event Breaked onBreaked;

    public delegate void ReAsemble();
    /// <summary>
    /// Raised by ReasembleWindow after colliders, renderer and decal are back on.
    /// </summary>
    public event ReAsemble onReasemble;

    #endregion

    #region Functions

    #region Built-in

    private void Start()
    {
        source = GetComponent<AudioSource>();
        if (source == null)
        {
            source = gameObject.AddComponent<AudioSource>();
            if (soundOnInteract != null)
            {
                source.clip = soundOnInteract;
            }
        }
        if (source != null)
        {
            // A saved effects volume takes priority; without one the default 0.5 is applied.
            if (PlayerPrefs.HasKey("SoundFX"))
            {
                SoundEffectsVolumeChanged(PlayerPrefs.GetFloat("SoundFX"));
            }
            else
            {
                SoundEffectsVolumeChanged(.5f);
            }

            // Keeps the volume in step with later changes to the settings.
            AudioManager.instance.onSoundFXChanged += SoundEffectsVolumeChanged;
        }

        audioManager = AudioManager.instance;
    }

    #endregion

    #region Class

    #region Public functions

    /// <summary>
    /// Pickup, Break and RCJoystick act before playing the sound, while Hide plays it before
    /// hiding. Boom plays it whether or not the player owns requiredID. Toggle, Show, Put and Crow
    /// only fire the persistent unityEvent calls, and unlisted types do nothing.
    /// </summary>
    public void Interact()
    {
        switch (interactableItemType)
        {
            case InteractableItemType.Toggle:
                unityEvent.RemoveAllListeners();
                unityEvent.Invoke();
                break;
            case InteractableItemType.Pickup:
                PickUpItem();
                if (soundOnInteract != null && source != null)
                {
                    source.PlayOneShot(soundOnInteract);
                }
                break;
            case InteractableItemType.Break:
                BreakItem();
                if (soundOnInteract != null && source != null)
                {
                    source.PlayOneShot(soundOnInteract);
                }
                break;
            case InteractableItemType.Hide:
                if (soundOnInteract != null && source != null)
                {
                    source.PlayOneShot(soundOnInteract);
                }
                HideMe();
                break;
            case InteractableItemType.Show:
            case InteractableItemType.Put:
                unityEvent.RemoveAllListeners();
                unityEvent.Invoke();
                break;
            case InteractableItemType.Boom:
                if (soundOnInteract != null && source != null)
                {
                    source.PlayOneShot(soundOnInteract);
                }

                // False means the whole inventory is searched rather than the held item; without
                // the item a hint is shown and nothing explodes.
                if (HasCorrectItem(false))
                {
                    Explosion();
                }
                else
                {
                    GUIManager.instance.DisplayMessage("Hm, what's written there?");
                }

                break;
            case InteractableItemType.Crow:
                unityEvent.RemoveAllListeners();
                unityEvent.Invoke();
                break;
            case InteractableItemType.RCJoystick:
                PickUpItem();
                if (soundOnInteract != null && source != null)
                {
                    source.PlayOneShot(soundOnInteract);
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Plays the paper sound and opens the GUI poster with this object's name and text, relying on
    /// audioManager having been cached in Start.
    /// </summary>
    public void ShowPaper()
    {
        if (posterName != string.Empty)
        {
            audioManager.PlayEffect("PaperIn");
            GUIManager.instance.SetupPoster(posterName, posterText);
        }
        else
        {
            Debug.LogError("posterName is null or empty");
        }



    }
    /// <summary>
    /// Only ever opens: the sound always plays, but an already open door returns before
    /// PlayAnimation, which flips the state and would otherwise close it.
    /// </summary>
    public void OpenDoorForClown()
    {
        if (soundOnInteract != null && source != null)
        {
            source.PlayOneShot(soundOnInteract);
        }

        MovingInteractableItems doorController = transform.GetComponent<MovingInteractableItems>();
        if (doorController != null && doorController.open)
        {
            return;
        }

        if (doorController != null)
        {
            doorController.PlayAnimation();
        }
        else
        {
            Debug.LogError("DoorController is missing!");
        }
    }

    /// <summary>
    /// Mirror of OpenDoorForClown: returns early when the door is already closed, so the toggle
    /// cannot reopen it.
    /// </summary>
    public void CloseDoorForClown()
    {
        if (soundOnInteract != null && source != null)
        {
            source.PlayOneShot(soundOnInteract);
        }

        MovingInteractableItems doorController = transform.GetComponent<MovingInteractableItems>();
        if (doorController != null && !doorController.open)
        {
            return;
        }

        if (doorController != null)
        {
            doorController.PlayAnimation();
        }
        else
        {
            Debug.LogError("DoorController is missing!");
        }
    }

    // Sef
    public void ToggleMovingInteractableItem()
    {
        bool hasIt = false;
        if (hasCondition)
        {
            // With a condition but no required ID, an item of ID 99 shows its description as a
            // message, and any other item only logs an error; in both cases nothing opens.
            if (requiredID == -1)
            {
                if (item.ID == 99)
                {
                    GUIManager.instance.DisplayMessage(item.Description);
                    return;
                }

                Debug.LogError("requiredID = -1");
                return;
            }

            // Owning the item anywhere in the inventory is enough; it need not be in hand and is
            // not consumed here.
            hasIt = HasCorrectItem(false);
        }
        else
        {
            hasIt = true;
        }

        if (hasIt)
        {
            if (source != null && soundOnInteract != null)
            {
                source.PlayOneShot(soundOnInteract);
            }
            //NOTE reka robota v0
            if (!string.IsNullOrEmpty(unhideObject))
            {
                GameObject unhideObj = GameObject.Find(unhideObject);

                // Spawns only when the target has no children, so opening again does not stack
                // copies. Example: unhideObject "Box" loads "Load/_Box", parents the instance
                // under Box and activates child 0, which is that instance. Setting parent through
                // the property keeps world position, so the instance stays at the world origin.
                if (unhideObj != null && unhideObj.transform.childCount == 0)
                {
                    GameObject obj = (GameObject)Instantiate(Resources.Load("Load/_" + unhideObject, typeof(GameObject)),
                        Vector3.zero, Quaternion.identity);
                    obj.transform.parent = unhideObj.transform;
                    unhideObj.transform.GetChild(0).gameObject.SetActive(true);
                }
            }
           
            MovingInteractableItems doorController = transform.GetComponent<MovingInteractableItems>();
            if (doorController != null)
            {
                
                doorController.PlayAnimation();
            }
            else
            {
                Debug.LogError("DoorController is missing!");
            }
        }
        else
        {
            AudioManager.instance.PlayEffect("DoorLocked");
            // The name comes from the item database and is empty when no entry matches requiredID,
            // leaving the message to end after "find ".
            string whatYouNeed = GetItemNameByID(requiredID);
            GUIManager.instance.DisplayMessage("To open this you need to find " + whatYouNeed);
        }
    }

    /// <summary>
    /// Moves this object into the player's hand and adds it to the inventory only when there is
    /// room and it is not already owned; otherwise a message is shown and nothing moves.
    /// </summary>
    public void PickUpItem()
    {
        if (Inventory.instance.CanAddThisItem())
        {
            if (!Inventory.instance.ItemIsAlreadyInInventory(item))
            {
                Debug.Log("Nasao si item,treba ga pokupiti");
                GameManager GManager = GameManager.instance;
                Transform RightArm = GManager.arm;
                // Setting the parent appends this object as the arm's last child, so the
                // GetChild(childCount - 1) below returns this same transform.
                gameObject.transform.parent = RightArm;
                int childCount = RightArm.childCount;
                Transform puttedItem = RightArm.GetChild(childCount - 1);
                puttedItem.localPosition = item.posInHand;
                puttedItem.localRotation = Quaternion.Euler(item.rotInHand);

                // In-hand objects get layer 4; MoveObjectToPosition passes 0 when an object is
                // placed back in the world.
                GManager.SetDefaultOrWaterLayer(puttedItem.gameObject, 4);

                Rigidbody rb = puttedItem.GetComponent<Rigidbody>();
                if (rb != null)
                {
                    // Kinematic, so physics no longer pulls it away from the hand pose just set.
                    rb.isKinematic = true;
                }
                GManager.CollectedItems.Add(puttedItem.gameObject);
                // The object just added becomes ItemInUse and is passed to TurnOffAllObjectInHand;
                // the inventory entry is added only after the hand is set up.
                GManager.ItemInUse = GManager.CollectedItems[GManager.CollectedItems.Count - 1];
                GManager.TurnOffAllObjectInHand(GManager.ItemInUse);
                AudioManager.instance.PlayEffect("Pickupitem");
                Inventory.instance.Add(item);
            }
            else
            {
                GUIManager.instance.DisplayMessage("You already have this");
            }
        }
        else
        {
            GUIManager.instance.DisplayMessage("You cannot carry more than four!!!");
        }
    }

    public void ToggleCraftMachinePanel()
    {
        // Requires a CraftController on this object; without one GetComponent returns null and the
        // next call throws.
        CraftController craftController = gameObject.transform.GetComponent<CraftController>();
        craftController.DisplayCraftSlots();
    }

    public void KeyHoleTrigger()
    {
	    // Ignored while a keyhole view is already active, so the camera swap cannot run twice.
	    if (GameManager.instance.KEY_HOLE_MODE)
	    {
		    return;
	    }
	    if (playerHelper == null)
	    {
		    playerHelper = GameManager.instance.player.GetComponent<PlayerHelper>();
	    }

	    if (playerHelper == null)
	    {
		    Debug.LogError("playerHelper is null");
		    return;
	    }
	    playerHelper.KeyHole = transform;
	    // Expects a child at keyhole/CamPos/KeyHoleCamera; without it Find returns null and
	    // .gameObject throws.
	    GameObject keyHoleCamObj = playerHelper.KeyHole.Find("keyhole/CamPos/KeyHoleCamera").gameObject;
	    playerHelper.KeyHole_camera = keyHoleCamObj.transform;

	    GameManager.instance.KEY_HOLE_MODE = true;

	    // The keyhole camera starts exactly at the player camera's position, so the view does not
	    // jump before moving toward CamPos.
	    playerHelper.KeyHole_camera.position = playerHelper.cam.transform.position;

	    playerHelper.KeyHole_camera.gameObject.SetActive(true);
	    playerHelper.cam.gameObject.SetActive(false);

	    // Started on this component, so the move is tied to this object's lifetime; it goes from
	    // the player camera's position to CamPos with a duration argument of 1.
	    StartCoroutine(playerHelper.MoveToPosition(playerHelper.cam.transform.position, playerHelper.KeyHole.Find("keyhole/CamPos").position,1f));

	    // Player movement stays blocked after this method; nothing here turns it back on.
	    playerHelper.controller.m_canMove = false;
    }

    public void HideMe()
    {
        // Requires a HideMe component on this object.
        HideMe hideMe = transform.GetComponent<HideMe>();
        hideMe.OnHideMe();
        GUIManager.instance.btnBackFromKeyHole.gameObject.SetActive(true);
        // Earlier runtime listeners are cleared first, so the back button calls UnhideMe only
        // once, for this object.
        GUIManager.instance.btnBackFromKeyHole.onClick.RemoveAllListeners();
        GUIManager.instance.btnBackFromKeyHole.onClick.AddListener(() =>
        {
            hideMe.UnhideMe();
        });
    }

    public void PutObjectFromHandToPlace()
    {
        if (HasCorrectItem(true))
        {
            // Stopping by name before starting means only one placement coroutine runs at a time
            // on this object.
            StopCoroutine("MoveObjectToPosition");
            StartCoroutine("MoveObjectToPosition");
        }
        else
        {
            string whatYouNeed = GetItemNameByID(requiredID);
            GUIManager.instance.DisplayMessage("To open this you need to find " + whatYouNeed);
        }
    }

    #endregion
    /// <summary>
    /// Moves GameManager's ItemInUse from the hand onto this object's pose over 2 seconds, then
    /// takes it out of CollectedItems and the inventory and opens the parent's animator.
    /// </summary>
    IEnumerator MoveObjectToPosition()
    {
        float time = 2f;
        float timer = 0;
        GameManager gmanager = GameManager.instance;
		// Detaching first keeps the arm from moving the object while the lerp works in world
		// space.
		gmanager.ItemInUse.transform.parent = null;

        Vector3 startPos = gmanager.ItemInUse.transform.position;
        Quaternion startRot = gmanager.ItemInUse.transform.rotation;

        while (timer < time)
        {
            // Progress is timer / time; timer grows after each frame, so at timer 1 the object is
            // halfway. The loop ends before t reaches 1, hence the exact snap after it.
            gmanager.ItemInUse.transform.position = Vector3.Lerp(startPos, transform.position, (timer / time));
            gmanager.ItemInUse.transform.rotation = Quaternion.Slerp(startRot,transform.rotation, (timer / time));
            yield return new WaitForEndOfFrame();
            timer += Time.deltaTime;
        }
        gmanager.ItemInUse.transform.position = transform.position;
        gmanager.ItemInUse.transform.rotation = transform.rotation;
        gmanager.CollectedItems.Remove(gmanager.ItemInUse);
        Inventory.instance.Remove(gmanager.itemInHand, true);
        gmanager.SetDefaultOrWaterLayer(gmanager.ItemInUse, 0);
        gmanager.ItemInUse = null;
        // Requires a parent transform; the "isOpen" animator is looked up on the parent, not on
        // this object.
        Animator anim = transform.parent.GetComponent<Animator>();
        if (anim != null)
        {
            anim.SetBool("isOpen",true);
        }
        else
        {
            Debug.LogError("anim je null");
        }
    }

    

    #region Tutorial - baterija


    /// <summary>
    /// With inHand true, compares the held item with requiredID: nothing held returns false
    /// silently, and a mismatch shows "You need to take" plus the name. With inHand false, scans
    /// the inventory and returns on the first match. Every failed check except the empty hand also
    /// logs an error.
    /// </summary>
    public bool HasCorrectItem(bool inHand)
    {
        bool hasTheItem = false;
        if (inHand && GameManager.instance.itemInHand == null)
        {
            return hasTheItem;
        }
        if (inHand == false) //npr kasa zeleno zuti kljuc
        {
            for (int i = 0; i < Inventory.instance.items.Count; i++)
            {
                if (Inventory.instance.items[i].ID == requiredID)
                {
                    // This side effect runs during the check itself, whatever the caller later
                    // does with the result.
                    if (requiredID == 10) // NOTE  - N90_Z - spray
                    {
                        //Postavi robota da ima le tu masku
                        GameManager.instance.bot.MeGameObject.GetComponent<Outfit>().SetOutfit(1);
                    }

                    hasTheItem = true;
                    return hasTheItem;
                }
            }
        }
        else //npr upali generator
        {
            if (GameManager.instance.itemInHand.ID == requiredID)
            {
                hasTheItem = true;
            }
            else
            {
                GUIManager.instance.DisplayMessage("You need to take " + GetItemNameByID(requiredID));
            }
        }

        if (hasTheItem == false)
        {
            Debug.LogError("HasCorrectItem == false");
        }

        return hasTheItem;
    }

    /// <summary>
    /// Performs the same checks, messages and side effects as HasCorrectItem, including the outfit
    /// change for requiredID 10 and the same error text.
    /// </summary>
    public bool HasCorrectItemGive(bool inHand)
    {
        bool hasTheItem = false;
        if (inHand && GameManager.instance.itemInHand == null)
        {
            return hasTheItem;
        }
        if (inHand == false) //npr kasa zeleno zuti kljuc
        {
            for (int i = 0; i < Inventory.instance.items.Count; i++)
            {
                if (Inventory.instance.items[i].ID == requiredID)
                {
                    if (requiredID == 10) // NOTE  - N90_Z - spray
                    {
                        //Postavi robota da ima le tu masku
                        GameManager.instance.bot.MeGameObject.GetComponent<Outfit>().SetOutfit(1);
                    }

                    hasTheItem = true;
                    return hasTheItem;
                }
            }
        }
        else //npr upali generator
        {
            if (GameManager.instance.itemInHand.ID == requiredID)
            {
                hasTheItem = true;
            }
            else
            {
                GUIManager.instance.DisplayMessage("You need to take " + GetItemNameByID(requiredID));
            }
        }

        if (hasTheItem == false)
        {
            Debug.LogError("HasCorrectItem == false");
        }

        return hasTheItem;
    }
    #endregion
    
#region Breaking prozor

    /// <summary>
    /// The intact window's colliders and renderer go off before the broken version appears, and
    /// CanInteract stays false until ResetState or ChangeCanInteract.
    /// </summary>
    public void BreakItem()
    {
 
        BrakeWindow();
		CanInteract = false;
		brokenWindow.SetActive(true);
	}

	void ChangeCanInteract()
	{
		CanInteract = true;
	}

	/// <summary>
	/// Returns a broken window to its whole state; brokenWindow itself is not deactivated here.
	/// </summary>
	public void ResetState()
	{
		CanInteract = true;
		ReasembleWindow();
	}

	public void ReasembleWindow()
	{
		// Every BoxCollider on this object is switched, not only the first; a MeshRenderer is
		// required.
		var colliders = GetComponents<BoxCollider>();
		for (int i = 0; i < colliders.Length; i++)
		{
			colliders[i].enabled = true;
		}
		var renderer = GetComponent<MeshRenderer>();
		renderer.enabled = true;
		if (decalOnMe != null)
		{
			decalOnMe.SetActive(true);
		}
		if (onReasemble != null)
		{
			onReasemble();
		}
	}

	public void BrakeWindow()
	{
		var colliders = GetComponents<BoxCollider>();
		for (int i = 0; i < colliders.Length; i++)
		{
			colliders[i].enabled = false;
		}
		var renderer = GetComponent<MeshRenderer>();
		renderer.enabled = false;
		
		if (decalOnMe!=null)
		{
			decalOnMe.SetActive(false);
		}
		// Raised last, so listeners see the window already disabled.
		if (onBreaked != null)
		{
			onBreaked(gameObject);
		}
	}
    #endregion
    #region Cilindar ventil

    public void ShowTeleskopCamera()
    {
        // Uses the first child only, so at least one child is required; if it has no
        // TeleskopCamera nothing happens.
        TeleskopCamera cam = transform.GetChild(0).GetComponent<TeleskopCamera>();
        if (cam != null)
        {
            // Activated before ShowCamera so the camera object is enabled when that method runs.
            cam.gameObject.SetActive(true);
	        cam.ShowCamera();
        }
    }

    
    #endregion

    /// <summary>
    /// Only contacts with another InteractableItem count, so plain colliders are ignored. For
    /// Break, a contact whose root is tagged Player also records this window on the bot before it
    /// breaks.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        switch (interactableItemType)
        {
            case InteractableItemType.Break:
                if (other.GetComponent<InteractableItem>())
                {
                    if (other.transform.root.tag == "Player") // v0 player
                    {
                        GameManager.instance.bot.Window = this;
                    } 
                    Interact();
                }
                break;
            case InteractableItemType.Toggle:
                if (other.GetComponent<InteractableItem>())
                {
                    Interact();
                }
     
                break;
            case InteractableItemType.Boom:
                if (other.GetComponent<InteractableItem>())
                {
                    Interact();
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Clears the flag for the side that was left. The bot forgets this window only when neither
    /// side is set and only if it still points here, so a window recorded later is kept.
    /// </summary>
    public void MyChildTriggerExit(Enviroment enviroObjectExit)
    {
        if (enviroObjectExit==Enviroment.inside)
        {
            entered[0] = false;
        }
        else
        {
            entered[1] = false;
        }

        if (entered[0] == false && entered[1] == false)
        {
            if (GameManager.instance.bot.Window == this)
            {
                GameManager.instance.bot.Window = null;
            }
        }
    }

    public void Explosion()
    {
        // Without a Tnt component nothing happens.
        Tnt tnt = transform.GetComponent<Tnt>();
        if (tnt != null)
        {
            tnt.ExplosionPlaced();
        }
    }

    #endregion

    #region Navigation - telephone

    public void PlayTelephoneSound()
    {
        // Hands the sound to a Telephone component; without one nothing happens.
        Telephone tele = GetComponent<Telephone>();
        if (tele != null)
        {
            tele.PlaySecretary();
        }
    }

    #endregion

    #region Navigation - audio box

    public void PlayMusicBoxAnimation()
    {
        // The GUI and audio cinematics start before the "Play" flag is set, and only when an
        // Animator is present.
        Animator anim = GetComponent<Animator>();
        if (anim != null)
        {
			GameManager.instance.guiManager.StartPictureCinematik();
			audioManager.StartCinematik();
            anim.SetBool("Play", true);
        }
    }

    #endregion

    #region Helpful functions

    /// <summary>
    /// Linear search of the item database that returns the first matching entry's Name, or an empty
    /// string when none matches.
    /// </summary>
    private string GetItemNameByID(int id)
    {
        if (inventory == null)
        {
            inventory = Inventory.instance;
        }
        string itemName = string.Empty;
        for (int i = 0; i < inventory.itemDatabase.allItems.Count; i++)
        {
            if (inventory.itemDatabase.allItems[i].ID == id)
            {
                itemName = inventory.itemDatabase.allItems[i].Name;
                return itemName;
            }
        }

        return itemName;
    }

    # endregion

    public GameObject GetBreakPos()
    {
        // The inside point also serves as the fallback: a player outside with breakOutside
        // unassigned still gets breakInside.
        if (GameManager.instance.pHelper.enviroment == Enviroment.inside || breakOutside==null)
        {
            return breakInside;
        }
        else
        {
            return breakOutside;
        }

    }
    #region Private functions
    /// <summary>
    /// Handles both the initial volume and every onSoundFXChanged call; the value is written
    /// straight to the AudioSource.
    /// </summary>
    private void SoundEffectsVolumeChanged(float soundFX)
    {
        source.volume = soundFX;
    }

    #endregion

    #endregion
}
