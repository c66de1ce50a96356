/*
 * Runs one play session as a scene-wide singleton. It spawns the player and the hostile bots,
 * tracks the item in the player's hand and its GUI buttons, finds what the player looks at, and
 * moves bots between sectors. Sectors register through AddSector. Start then builds the
 * room-to-routines table, and the spawn coroutines and the chase and restart methods pick rooms,
 * routines and points from that same list. SetupGame must run after Start so guiManager is set. It
 * creates the player and starts the delayed spawn, which launches the ShootRayCast loop that feeds
 * interactableItem, hit and findObject to Update and the use button. Deaths decrement leftLives
 * and either restart the round through Restart or end the game.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Raised through AlertMe with the sector and the object that caused the alert; the sender does
    /// not record where the alert came from.
    /// </summary>
    public delegate void Alert(Sektor sector, GameObject alerter);
    /// <summary>
    /// Raised through MustComeAlertMe, which also records the alert's room as playerSector before
    /// notifying listeners.
    /// </summary>
    public delegate void MustComeAlert(Sektor sector, GameObject alerter);
    public delegate void PlayerCreated();
    public delegate void GameRestarted();
    public delegate void OnRestartCounterChanged();
    public event Alert onAlert;
    public event PlayerCreated onPlayerCreated;
    public event MustComeAlert onMustComeAlert;
    public event GameRestarted onGameRestarted;

    public static GameManager instance = null;

    public AllModels allModels;
    public Point[] allPoints;

    /// <summary>
    /// Starts at -1 and is set to 0 by SetupGame, so listeners of onRestartCounterChanged first
    /// fire when the player is created.
    /// </summary>
    private int restartCounter = -1;

    /// <summary>
    /// Created only on the level-1 clown path in SpawnClown, so CrowDelay and other crow code are
    /// meaningful only there.
    /// </summary>
    Crow crow;

    /// <summary>
    /// Set by InCraft; while true, the raycast loop treats every hit as "nothing to interact with".
    /// </summary>
    bool inCraft;

    /// <summary>
    /// Overwritten by SetupGame with 4 or 6 depending on Constants.TIME_LIMITATION; each death path
    /// decrements it before checking for game over.
    /// </summary>
    public int leftLives = 4;

    private static bool inHiding;
    /// <summary>
    /// Static flag, but the setter reaches into instance.bot and GUIManager.instance, so it may
    /// only be set after a bot has spawned and the GUI exists.
    /// </summary>
    public static bool HIDING_MODE
    {
        get { return inHiding; }
        set
        {
            inHiding = value;
            // The use button is hidden while hiding and shown again when hiding ends.
            GUIManager.instance.btnUse.gameObject.SetActive(!value);
            instance.bot.HideUnhide(inHiding);
        }
    }

    public event OnRestartCounterChanged onRestartCounterChanged;
    /// <summary>
    /// Every assignment stores the value and, if anyone subscribed, raises onRestartCounterChanged,
    /// since any int modulo 1 is 0.
    /// </summary>
    public int RestartCounter
    {
        get { return restartCounter; }
        set
        {
            restartCounter = value;
            if (onRestartCounterChanged != null)
            {
                if (restartCounter % 1 == 0)
                {
                    onRestartCounterChanged();
                }
            }
        }
    }

    public bool KEY_HOLE_MODE = false;
    public bool Setup_complete;
    public bool gameIsRuning;
    public bool botCanInteract;
    public bool canViewBehind = true;

    /// <summary>
    /// Marks that the use button and item name are already shown for the current target, so the
    /// raycast loop does not rewire the button every 0.1 seconds.
    /// </summary>
    bool findObject;

    /// <summary>
    /// Written by the raycast loop and read later by Update and the use-button listener, so a press
    /// acts on the most recent hit rather than the one current when the button was wired.
    /// </summary>
    RaycastHit hit;

    [HideInInspector]
    public Transform arm;

    public CarGUI carGui;

    public GUIManager guiManager;
    public Camera myCamera;
    /// <summary>
    /// A mask value of 1 selects only layer 0, the Default layer; dropped items are moved back to
    /// layer 0 so they can be targeted again.
    /// </summary>
    LayerMask layerMask = 1;

    public CinematicTrigger cinematicTrigger;

    

    

    Flashlight flashlight;
    InteractableItem interactableItem;

    /// <summary>
    /// Maps each room to the routines of the first registered sector with that room; later sectors
    /// with the same room are ignored by Start.
    /// </summary>
    Dictionary<Room, Routine[]> allRoutines;

    [HideInInspector]
    public Transform canvas;

    public BotInterface bot;
    public List<BotInterface> allBots;

    public GameObject player;
    public Room playerSector = Room.none;

    Text lblNotification;

    /// <summary>
    /// The list of sectors the bots can use; AddSector keeps it free of duplicates, and its order
    /// decides ties and fallbacks such as GetSektorForRoom returning the first entry.
    /// </summary>
    List<Sektor> pathToRoutine = new List<Sektor>();

    public Sektor currentSectorWhereIsPlayer;

    List<Sektor> allSectors = new List<Sektor>(); 

    /// <summary>
    /// Room in which DelaySpawnClown places the clown; at least one registered sector must use this
    /// room or the random pick indexes an empty list.
    /// </summary>
    public Room tmpIncreaseRoom;

    private Transform spawnPosition;       
    private Transform spawnPositionRestart;   
    Transform spawnDinoPosition;

    public Camera itemCamera;
    [HideInInspector]
    public bool canShoot = true;

    [HideInInspector]
    public PlayerHelper pHelper;
    [HideInInspector]
    public FirstTimeTrigger firstTimeTrigger;

    public List<GameObject> CollectedItems;
    public Item itemInHand;
    public Item oldItemInHand;
    GameObject itemInUse;

    public bool listenLastMessage;

    /// <summary>
    /// Equipping an item (non-null) reconfigures the shoot, drop and throw-counter GUI for its
    /// type; clearing it (null) switches a lit flashlight off and hides those controls.
    /// </summary>
    public GameObject ItemInUse
    {
        get { return itemInUse; }
        set
        {
            if (value != null)
            {
                itemInUse = value;
                // The assigned object must carry an InteractableItem whose item is set, otherwise
                // this line throws.
                itemInHand = itemInUse.GetComponent<InteractableItem>().item;
                // Re-equipping an item with the same ID as the previous one keeps the current GUI
                // and flashlight state unchanged.
                if (oldItemInHand != null && itemInHand.ID == oldItemInHand.ID)
                {
                    return;
                }

                // Leaving the RC controller for a different item closes the car GUI it opened.
                if (oldItemInHand != null && oldItemInHand.itemType == ItemType.RcController && itemInHand.ID != oldItemInHand.ID)
                {
                    carGui.ShowCarGUI(false);
                }
                // Remembered so the next assignment can detect a repeat or an RC-controller
                // handover.
                oldItemInHand = itemInHand;

                // Shoot and throw-counter controls start hidden for every new item; only the
                // Throwable and Gun cases turn them back on.
                guiManager.btnShoot.gameObject.SetActive(false);
                guiManager.lblThrowCounter.gameObject.SetActive(false);
                guiManager.btnDrop.gameObject.SetActive(true);

                switch (itemInHand.itemType)
                {
                    case ItemType.Throwable:
                        {
                            // LightSwitcher toggles the light, so calling it on the held
                            // flashlight switches it off before the reference is dropped.
                            if (flashlight != null)
                            {
                                flashlight.LightSwitcher();
                            }

                            flashlight = null;

                            // The shoot button appears only while GUIManager still allows this
                            // item ID to be thrown; the button then throws with a force multiplier
                            // of 6.
                            if (guiManager.CanThrowItem(itemInHand.ID))
                            {
                                guiManager.DisplayThrowCounter(itemInHand.ID);
                                guiManager.btnShoot.gameObject.SetActive(true);
                                guiManager.btnShoot.onClick.RemoveAllListeners();
                                guiManager.btnShoot.onClick.AddListener(() => {

                                    ShootThrowableItem(6);

                                });
                            }
                            break;

                        }

                    case ItemType.Flashlight:
                        {
                            guiManager.forceSlider.ShowOrHideSlider(false);
                            // Only picks up and toggles the flashlight when none is tracked, so
                            // re-equipping does not toggle it twice.
                            if (flashlight == null)
                            {

                                flashlight = ItemInUse.GetComponent<Flashlight>();
                                if (flashlight != null)
                                {
                                    flashlight.LightSwitcher();
                                }
                            }
                            break;
                        }

                    case ItemType.None:
                        {
                            guiManager.forceSlider.ShowOrHideSlider(false);
                            break;
                        }
                    case ItemType.Gun:
                        {
                            guiManager.forceSlider.ShowOrHideSlider(false);
                            // The bullet pool is built lazily the first time a gun is equipped;
                            // Shoot relies on it existing.
                            if (ammoPool == null)
                            {
                                ammoPool = new List<GameObject>();
                                CreatePool();
                            }
                            guiManager.btnShoot.gameObject.SetActive(true);
                            guiManager.btnShoot.onClick.RemoveAllListeners();
                            guiManager.btnShoot.onClick.AddListener(() => {

                                Shoot();

                            });
                            break;
                        }
                    case ItemType.RcController:
                        {
                            guiManager.forceSlider.ShowOrHideSlider(false);
                            // Falls back to a CarGUI on this object and initialises it once before
                            // showing it.
                            if (carGui == null)
                            {
                                carGui = transform.GetComponent<CarGUI>();
                                carGui.InitializeFromAbove();
                            }
                            carGui.ShowCarGUI(true);

                            break;
                        }
                    default:
                        {
                            guiManager.forceSlider.ShowOrHideSlider(false);
                            if (flashlight != null)
                            {
                                flashlight.LightSwitcher();
                            }
                            flashlight = null;
                            break;
                        }
                }
            }
            else
            {
                // Toggles a lit flashlight off before the reference is cleared, so it does not
                // stay on after the hand is emptied.
                if (flashlight != null)
                {
                    flashlight.LightSwitcher();
                }
                itemInUse = value;
                flashlight = null;
                itemInHand = null;
                // Clearing oldItemInHand means the next item equipped is never treated as a
                // repeat.
                oldItemInHand = null;
                guiManager.btnDrop.gameObject.SetActive(false);
                guiManager.forceSlider.ShowOrHideSlider(false);
                guiManager.btnShoot.gameObject.SetActive(false);
                guiManager.lblThrowCounter.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Only the first GameManager becomes instance, but Init runs on every copy and looks up the
    /// HUD and spawn points by name, so those objects must exist at Awake.
    /// </summary>
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        Init();
        // Created after Init, so Init must not touch allRoutines.
        allRoutines = new Dictionary<Room, Routine[]>();
    }

    void Start()
    {
        guiManager = GUIManager.instance;
        // Copies routines only from sectors already added by this point; sectors added later are
        // missing from allRoutines.
        for (int a = 0; a < allSectors.Count; a++)
        {
            if (!allRoutines.ContainsKey(allSectors[a].room))
            {
                allRoutines.Add(allSectors[a].room, allSectors[a].allRoutinesForSector);
            }
            else
            {

            }
        }             
    }

    void Init()
    {       
        // Expects this object to be a child of the canvas holding "pnlHud/pnlNotification", whose
        // first child carries the notification Text.
        canvas = transform.parent;        
        lblNotification = canvas.Find("pnlHud").Find("pnlNotification").GetChild(0).GetComponent<Text>();
        CollectedItems = new List<GameObject>();
        spawnPosition = GameObject.Find("SpawnPosition").transform;
        spawnPositionRestart = GameObject.Find("SpawnPositionRestart").transform;
        spawnDinoPosition = GameObject.Find("spawnDinoPosition").transform;
    }

    /// <summary>
    /// Entry point for a session; guiManager comes from Start, so calling this before Start throws.
    /// </summary>
    public void SetupGame()
    {
        guiManager.rewardedWatched = false;
        Constants.FROM_GAME = GameState.inGame;
        if (Constants.HAS_MAIN && Splash._splashInstance != null)
        {
            Splash._splashInstance.gameObject.GetComponent<AudioListener>().enabled = false;
        }

        // Loads the "Player" prefab from Resources at the start spawn point; arm is the
        // "Camera/Hand" transform used as the throw direction.
        player = Instantiate(Resources.Load("Player"), spawnPosition.position, spawnPosition.rotation) as GameObject;
        arm = player.transform.Find("Camera/Hand");

        if (player != null)
        {
            // The player's first child is assumed to be the main camera, which in turn has a child
            // named "ItemCamera".
            myCamera = player.transform.GetChild(0).GetComponent<Camera>();
            itemCamera = myCamera.transform.Find("ItemCamera").GetComponent<Camera>();
            pHelper = player.GetComponent<PlayerHelper>();
            gameIsRuning = true;
            Setup_complete = true;
            SpawnClown();
            // Assigning 0 through the property raises onRestartCounterChanged before
            // onPlayerCreated.
            RestartCounter = 0;
            if (onPlayerCreated != null)
            {
                onPlayerCreated();
            }
        }

        // FROM_GAME was set to inGame at the top of this method, so the headphones message is
        // shown on every setup.
        if (Constants.FROM_GAME == GameState.inGame)
        {
            guiManager.DisplayMessage("For better experience use headphones");
        }

        AudioManager.instance.ChangeBackgroundSound("HELLO IT Level theme (outdoors)");

        if (Constants.TIME_LIMITATION)
        {
            leftLives = 4;
        }
        else {
            leftLives = 6;
        }
        
    }

    public void SpawnClown()
    {
        
        // Scene index 1 gets the clown plus crow and the level cinematic; any other scene gets the
        // two dinosaurs.
        if (Application.loadedLevel == 1)
        {
            StartCoroutine(DelaySpawnClown());
            crow = (Instantiate(Resources.Load("Crow", typeof(GameObject)),Vector3.zero, Quaternion.identity) as GameObject).GetComponent<Crow>();
            crow.gameObject.SetActive(false);
            // Stopping by name first ensures only one CrowDelay instance runs even if SpawnClown
            // is called again.
            StopCoroutine("CrowDelay");
            StartCoroutine("CrowDelay");
            cinematicTrigger.CinematikPlay();
        }
        else {
            StartCoroutine(DelaySpawnDino());
        }
    }

    /// <summary>
    /// After 5 seconds, places the items, spawns the clown on a random routine start in
    /// tmpIncreaseRoom and starts the interaction raycast loop.
    /// </summary>
    IEnumerator DelaySpawnClown()
    {
        yield return new WaitForSeconds(5);
        Inventory.instance.InstantiateItems();
        Transform ClownSpawnPosition = GameObject.Find("ClownSpawnPosition").transform;

        GameObject GOclown = Instantiate(Resources.Load("Clown", typeof(GameObject)), ClownSpawnPosition.position, Quaternion.identity) as GameObject;
        bot = GOclown.GetComponent<BotClown>();

        List<Sektor> tmpSektors = new List<Sektor>();

        for (int a = 0; a < allSectors.Count; a++)
        {
            if (allSectors[a].room == tmpIncreaseRoom)
            {
                tmpSektors.Add(allSectors[a]);
            }
        }

        // Random.Range with ints excludes the upper bound, so with three matching sectors this
        // yields 0, 1 or 2.
        int numSector = UnityEngine.Random.Range(0, tmpSektors.Count);
        Routine[] sectorRoutine = tmpSektors[numSector].allRoutinesForSector;
        Routine oneRoutine = sectorRoutine[UnityEngine.Random.Range(0, sectorRoutine.Length)];
        int pointPos = 0;

        bot.CurrentSektor = tmpSektors[numSector];
        bot.CurrentRoutine = oneRoutine;
        bot.CurrentPoint = pointPos;

        // The bot is placed one unit above the routine's first point and facing the point's
        // direction, then told it has reached point 0.
        bot.MyTransform.position = bot.CurrentRoutine.points[bot.CurrentPoint].transform.position + Vector3.up;
        bot.MyTransform.rotation = bot.CurrentRoutine.points[bot.CurrentPoint].transform.rotation;

        bot.EnteredPoint(pointPos);

        Inventory.instance.CheckItemsInMyHouse();

        StartCoroutine(ShootRayCast());
    }

    /// <summary>
    /// Spawns a Triceratops and then a Rex; both go into allBots, but bot ends up referencing the
    /// Rex, so single-bot methods such as GameOverCoroutine act on it only.
    /// </summary>
    IEnumerator DelaySpawnDino()
    {
        yield return new WaitForSeconds(5);
        Inventory.instance.InstantiateItems();
        Transform dinoSpawnPosition = GameObject.Find("TriceratopsSpawnPosition").transform;

        GameObject GOdino = Instantiate(Resources.Load("Triceratops", typeof(GameObject)), dinoSpawnPosition.position, Quaternion.identity) as GameObject;
        bot = GOdino.GetComponent<BotDino>();
        allBots = new List<BotInterface>();
        allBots.Add(bot);

        dinoSpawnPosition = GameObject.Find("RexSpawnPosition").transform;

        GOdino = Instantiate(Resources.Load("Rex", typeof(GameObject)), dinoSpawnPosition.position, Quaternion.identity) as GameObject;
        bot = GOdino.GetComponent<BotDino>();
        allBots.Add(bot);

        Inventory.instance.CheckItemsInMyHouse();

        StartCoroutine(ShootRayCast());
    }      

	// Update is called once per frame
	void Update ()
    {        
		// E interacts only when the raycast loop has a current target; the target is cleared
		// afterwards so the next press needs a fresh hit.
		if(Input.GetKeyDown(KeyCode.E))
        {
            if(interactableItem!= null)
            {                 
                DoActionOnRaycast(hit);
                interactableItem = null;
            }
            else
            {
                

            }
        }
        else if(Input.GetKeyDown(KeyCode.G))
        {
            // G drops the held item without the throw multiplier, so a throwable dropped this way
            // does not get ThrowableOnClown.
            DropCurrentItem()            ;
        }
        else if(Input.GetKeyDown(KeyCode.Q) && itemInHand != null && itemInHand.itemType == ItemType.Gun && canShoot)
        {
            // Q fires only with a gun in hand and after the one-second cooldown set by Shoot has
            // passed.
            Shoot();
        }
	}

    /// <summary>
    /// Polls ten times per second while the game runs, pausing while the player camera is inactive,
    /// and ends when gameIsRuning becomes false.
    /// </summary>
    public IEnumerator ShootRayCast()
    {        
        while (gameIsRuning)
        {
            while(gameIsRuning && !myCamera.gameObject.activeInHierarchy)
            {
                yield return null;
            }
                yield return new WaitForSeconds(.1f);
            try
            {
                if (gameIsRuning)
                {
                    // Casts from the centre of the screen up to 50 units, then accepts hits only
                    // within 2 units of the player's position.
                    Ray ray = myCamera.ScreenPointToRay(new Vector2(Screen.width / 2, Screen.height / 2));
                    if (Physics.Raycast(ray, out hit, 50f, layerMask))
                    {
                        float distance = Vector3.Distance(player.transform.position, hit.point);
                        if (distance <= 2)
                        {
                            if (!inCraft)
                            {
                                // The InteractableItem may sit on the hit collider or on its root
                                // object; the root is checked second.
                                interactableItem = hit.transform.GetComponent<InteractableItem>();
                                if (interactableItem == null)
                                {
                                    interactableItem = hit.transform.root.GetComponent<InteractableItem>();
                                }
                                if (interactableItem != null)
                                {

                                    // Break-type items are stored in interactableItem so E still
                                    // works, but they show no name or use button.
                                    if (interactableItem.interactableItemType != InteractableItemType.Break)
                                    {
                                        // The name, crosshair swap and button wiring happen once
                                        // per target; findObject keeps them from repeating until
                                        // ResetTmpState clears it.
                                        if (!findObject)
                                        {
                                            if (interactableItem.item != null)
                                            {

                                                guiManager.DisplayMessage(interactableItem.item.Name);
                                            }
                                            guiManager.crosshair.SetActive(false);
                                            guiManager.btnUse.gameObject.SetActive(true);
                                            guiManager.btnUse.onClick.RemoveAllListeners();
                                            guiManager.btnUse.onClick.AddListener(() =>
                                            {
                                                DoActionOnRaycast(hit);

                                            });
                                        }

                                        findObject = true;
                                    }
                            }
                            else
                            {
                                    // Hits with no InteractableItem, hits while crafting and far
                                    // hits all restore the crosshair and allow the next target to
                                    // be shown; a ray that hits nothing changes no state.
                                    ResetTmpState();
                                }
                            }
                            else
                            {
                                ResetTmpState();
                            }

                            

                        }
                        else
                        {
                            ResetTmpState();
                        }
                    }

                }
            }
            catch (Exception e)
            {
                Debug.LogError("Nesto je puklo :D " + e);
                ResetTmpState();
            }

        }
    }

    /// <summary>
    /// Pass false to restore the crosshair while keeping findObject set, so the current target is
    /// not announced again.
    /// </summary>
    public void ResetTmpState(bool resetFindObject = true)
    {
        if (resetFindObject)
        {
            findObject = false;
        }

        // The crosshair is restored only when the use button was showing, which is when the
        // raycast loop had hidden it.
        if (guiManager.btnUse.gameObject.activeSelf)
        {
            guiManager.crosshair.SetActive(true);
            guiManager.btnUse.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Enables only activeGo among the collected items and equips it; if activeGo is not in the
    /// list, every item is disabled and ItemInUse stays unchanged.
    /// </summary>
    public void TurnOffAllObjectInHand(GameObject activeGo)
    {
        for (int a = 0; a < CollectedItems.Count; a++)
        {
            if (CollectedItems[a] != activeGo)
            {
                CollectedItems[a].SetActive(false);
            }
            else
            {
                CollectedItems[a].SetActive(true);
                ItemInUse = CollectedItems[a];
            }
        }      
    }

    /// <summary>
    /// Returns the first collected object whose item ID matches, or null; objects without an
    /// InteractableItem are skipped.
    /// </summary>
    public GameObject FindCollectedObjectByID(int id)
    {
        for (int a = 0; a < CollectedItems.Count; a++)
        {
            InteractableItem tmp = CollectedItems[a].GetComponent<InteractableItem>();
            if (tmp != null)
            {
                if (tmp.item.ID == id)
                {
                    return CollectedItems[a];
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Uses the same collider-then-root lookup as the raycast loop; if the hit object has since
    /// been destroyed, the transform access fails.
    /// </summary>
    void DoActionOnRaycast(RaycastHit hit)
    {
        InteractableItem tmp = hit.transform.GetComponent<InteractableItem>();
        if (tmp == null)
        {
            tmp = hit.transform.root.GetComponent<InteractableItem>();
        }
        if (tmp != null)
        {
            tmp.Interact();
        }
    }

    /// <summary>
    /// extraForce of -1 means "plain drop": force is arm.forward times the item's force. A
    /// throwable with extraForce 6 and item force 100 gets a push of 600 along the arm and a
    /// ThrowableOnClown component.
    /// </summary>
    public void DropCurrentItem(float extraForce = -1)
    {
        if (ItemInUse != null)
        {
            GameObject g = ItemInUse;
            InteractableItem tmp = g.GetComponent<InteractableItem>();
            Rigidbody rBody = g.GetComponent<Rigidbody>();
            if (tmp != null && rBody != null)
            {
                // Closes the car GUI when the dropped item was the RC controller, since the setter
                // below does not.
                if (oldItemInHand != null && oldItemInHand.itemType == ItemType.RcController)
                {
                    carGui.ShowCarGUI(false);
                }
                Inventory.instance.Remove(tmp.item, true);

                CollectedItems.Remove(g);

                g.transform.SetParent(null);
                // The held item is kinematic while in hand; the body is made dynamic with
                // continuous collision so a fast throw does not pass through walls.
                rBody.isKinematic = false;
                rBody.useGravity = true;
                rBody.collisionDetectionMode = CollisionDetectionMode.Continuous;
                Vector3 force = (arm.forward * tmp.item.force);
                if (tmp.item.itemType == ItemType.Throwable)
                {
                    if (extraForce != -1)
                    {
                        force = (arm.forward * tmp.item.force) * extraForce;
                        rBody.gameObject.AddComponent<ThrowableOnClown>();
                    }
                }
                rBody.AddForce(force);
                // Returns the object and its direct children to layer 0 before ItemInUse is
                // cleared, because the call still reads ItemInUse.
                SetDefaultOrWaterLayer(ItemInUse, 0);
                ItemInUse = null;
            }
            else
            {
                Debug.LogError("Interactable item or rigidbody on itemInUse is null");
            }
        }
    }

    /// <summary>
    /// Same release steps as DropCurrentItem, but it also hides the shoot button and reports the
    /// throw to GUIManager; the ThrowableOnClown marker is added only while CanThrowItem still
    /// allows this ID.
    /// </summary>
    public void ShootThrowableItem(float extraForce = -1)
    {
        if (ItemInUse != null)
        {
            GameObject g = ItemInUse;
            InteractableItem tmp = g.GetComponent<InteractableItem>();
            Rigidbody rBody = g.GetComponent<Rigidbody>();
            if (tmp != null && rBody != null)
            {
                guiManager.btnShoot.gameObject.SetActive(false);
                Inventory.instance.Remove(tmp.item, true);

                CollectedItems.Remove(g);

                g.transform.SetParent(null);
                rBody.isKinematic = false;
                rBody.useGravity = true;
                rBody.collisionDetectionMode = CollisionDetectionMode.Continuous;
                Vector3 force = (arm.forward * tmp.item.force);
                if (tmp.item.itemType == ItemType.Throwable)
                {
                    if (extraForce != -1)
                    {
                        force = (arm.forward * tmp.item.force) * extraForce;

                        if (guiManager.CanThrowItem(itemInHand.ID))
                        {
                            rBody.gameObject.AddComponent<ThrowableOnClown>();
                        }

                    }
                }
                // itemInHand is read here before ItemInUse is cleared below, which would set it to
                // null.
                guiManager.ThrowItem(itemInHand.ID);
                rBody.AddForce(force);
                SetDefaultOrWaterLayer(ItemInUse, 0);
                ItemInUse = null;
            }
            else
            {
                Debug.LogError("Interactable item or rigidbody on itemInUse is null");
            }
        }
    }

    /// <summary>
    /// Puts the bot on a random routine of the given sector (Outside_All when null), starting from
    /// the routine point nearest to the bot.
    /// </summary>
    public void InChaseRoutineCatch(Sektor currentSectorConn)
    {
        if(currentSectorConn == null)
        {
            currentSectorConn = allSectors.FirstOrDefault(g => g.room == Room.Outside_All);
            bot.CurrentSektor = currentSectorConn;
        }
        Sektor sektorNow = allSectors.FirstOrDefault(g => g == currentSectorConn);
        Routine[] allR  = sektorNow.allRoutinesForSector;
        Routine myRoutine = allR[UnityEngine.Random.Range(0, allR.Length)];
        int index = 0;
        // Starting at 100 means points more than 100 units away are never chosen; if all are,
        // index stays 0.
        float distance = 100;
        for(int a=0; a< myRoutine.points.Length; a++)
        {
            float tmpDistance = Vector3.Distance(bot.MyTransform.position, myRoutine.points[a].transform.position);
            if(tmpDistance < distance)
            {
                distance = tmpDistance;
                index = a;
            }
        }

        // If the nearest point is under 2 units away the bot is already there, so it is sent to a
        // random routine of a random other sector starting at point 0; otherwise it resumes this
        // routine from that point.
        if((Vector3.Distance(bot.MyTransform.position, myRoutine.points[index].transform.position) < 2))
        {
            List<Sektor> tmp = new List<Sektor>(allSectors);
            // Removes only the first sector with the same room, so other sectors sharing that room
            // can still be picked.
            tmp.Remove(tmp.FirstOrDefault(g=> g.room == sektorNow.room));
            bot.CurrentSektor = tmp[UnityEngine.Random.Range(0, tmp.Count)];

            allR = bot.CurrentSektor.allRoutinesForSector;
            myRoutine = allR[UnityEngine.Random.Range(0, allR.Length)];

            bot.CurrentRoutine = myRoutine;
            bot.CurrentPoint = 0;
            bot.SetNextPointToGo();
        }
        else
        {
            bot.CurrentRoutine = myRoutine;
            bot.CurrentPoint = index;
            bot.SetNextPointToGo();
        }
    }

    /// <summary>
    /// Chooses the bot's next sector from where the player is: any sector if unknown, any other
    /// sector if the player shares the bot's room, or the player's sector otherwise, then hands it
    /// to InChaseRoutineCatch.
    /// </summary>
    public void SetRandomRoutine()
    {
        if(playerSector == Room.none)
        {
            bot.CurrentSektor = allSectors[UnityEngine.Random.Range(0, allSectors.Count)];
        }
        else if( playerSector == bot.CurrentSektor.room)
        {
            List<Sektor> tmpSecors = new List<Sektor>(allSectors);
            tmpSecors.Remove(tmpSecors.FirstOrDefault(g => g.room == bot.CurrentSektor.room));
            // The copy has one fewer entry, so Count - 1 is its length; for example, with 5
            // sectors this picks index 0 to 3 of the 4 remaining.
            bot.CurrentSektor = tmpSecors[UnityEngine.Random.Range(0, allSectors.Count - 1)];
        }
        else 
        {
            bot.CurrentSektor = allSectors.FirstOrDefault(g=> g.room == playerSector);
        }

        InChaseRoutineCatch(bot.CurrentSektor);
    }

    public void AlertMe(Sektor where, GameObject alerter)
    {
        if (onAlert != null)
        {
            onAlert(where, alerter);
        }
    }

    public void MustComeAlertMe(Sektor where, GameObject alerter)
    {
        playerSector = where.room;
        if (onMustComeAlert != null)
        {
            onMustComeAlert(where, alerter);
        }
    }


    /// <summary>
    /// Sectors call this to register; a sector already in the list is not added again.
    /// </summary>
    public void AddSector(Sektor oneSektor)
    {
        if(!allSectors.Contains(oneSektor))
        {
            allSectors.Add(oneSektor);
        }
    }

    /// <summary>
    /// Shows the message for 5 seconds; a new message cancels the pending hide so it gets its own
    /// full 5 seconds.
    /// </summary>
    public void Notification(string message)
    {
        lblNotification.text = message;
        lblNotification.gameObject.SetActive(true);
        CancelInvoke("HideNotification");
        Invoke("HideNotification", 5f);
    }

    void HideNotification()
    {
        lblNotification.gameObject.SetActive(false);
    }

    /// <summary>
    /// Applies every waiting sector change, repairs one of those sectors at random, and then always
    /// sends the bot to a new routine.
    /// </summary>
    public void Restart()
    {
        List<Sektor> changableList = new List<Sektor>();
        if (CheckStatesAndContinue(ref changableList))
        {
            Sektor repairSector = changableList[UnityEngine.Random.Range(0, changableList.Count)];
            RepairSector(repairSector);
        }
        SetRandomRoutine();
    }

    /// <summary>
    /// Moves the player to the restart spawn point, restores outdoor speed and re-enables movement
    /// after a death.
    /// </summary>
    void ResetPlayer()
    {
        player.transform.position = spawnPositionRestart.position;
        player.transform.rotation = spawnPositionRestart.rotation;
        pHelper.ChangeSpeedAboveMust(Enviroment.outside);
        pHelper.controller.m_canMove = true;
    }

    /// <summary>
    /// Fills changableList with every sector flagged sectorChangedAndWaiting, calls ChangeState on
    /// each, and returns whether any were found.
    /// </summary>
    bool CheckStatesAndContinue(ref List<Sektor> changableList)
    {
        for (int a = 0; a < allSectors.Count; a++)
        {
            if (allSectors[a].sectorChangedAndWaiting)
            {
                changableList.Add(allSectors[a]);
            }
        }
        if (changableList.Count > 0)
        {
            for (int a = 0; a < changableList.Count; a++)
            {                
                changableList[a].ChangeState();
            }
            return true;
        }
        return false;
    }

    void RepairSector(Sektor repairSector)
    {
        repairSector.RepairSector();
    }

    void RestartTimeOfDay()
    {

    }

    /// <summary>
    /// Only notifies subscribers; the actual reset of player and bot happens in the death
    /// coroutines.
    /// </summary>
    public void RestartGame()
    {
        if (onGameRestarted != null)
        {
            onGameRestarted();
        }
    }

    public void OnGUI()
    {

    }

    /// <summary>
    /// Sets the layer on the object and its direct children only; deeper descendants keep their
    /// layers.
    /// </summary>
    public void SetDefaultOrWaterLayer(GameObject go, int layer)
    {
        go.layer = layer;
        if (go.transform.childCount > 0)
        {
            for (int a = 0; a < go.transform.childCount; a++)
            {
                go.transform.GetChild(a).gameObject.layer = layer;
            }
        }
    }

    /// <summary>
    /// Stopping by name first keeps a second death from running two camera turns at once.
    /// </summary>
    public void StartGameOverEffect()
    {
        StopCoroutine("GameOverCoroutine");
        StartCoroutine("GameOverCoroutine");
    }

    /// <summary>
    /// Uses one life, freezes bot and player, and turns the player toward the bot's eyes over 5
    /// seconds before restarting or ending the game.
    /// </summary>
    IEnumerator GameOverCoroutine()
    {
        leftLives--;
        float timer = 0;
        float time = 5;
        bot.EnableDisableAgent(false);
        botCanInteract = false;
        pHelper.controller.m_canMove = false;
        Quaternion endRot = Quaternion.LookRotation(bot.GetEyesPosition() - player.transform.position);
        while (timer < time)
        {
            yield return new WaitForEndOfFrame();
            timer += Time.deltaTime;
            // The blend factor grows to 1 over 5 seconds while the start rotation is updated each
            // frame, so the turn eases in and ends exactly on endRot.
            player.transform.rotation = Quaternion.Slerp(player.transform.rotation, endRot, timer / time);
        }
        // Leaves keyhole view first so the restart does not leave the player in that camera.
        if(pHelper.KeyHole_camera != null)
        {
            pHelper.BackToNormalViewRestart();
        }

        // With lives left, the round resets: listeners notified, screen faded, player and bot
        // reset, trigger re-armed and the bot sent to a new routine; at zero the game returns to
        // the main menu as a failure.
        if (leftLives > 0)
        {
            RestartGame();
            guiManager.FadeOutOrNotRestart(true);
            ResetPlayer();
            bot.ResetMe();
            firstTimeTrigger.gameObject.SetActive(true);
            gameIsRuning = true;
            Restart();
            botCanInteract = true;
        }
        else
        {
            Constants.FROM_GAME = GameState.fromFiveLives;
            guiManager.BackToMainFail();
        }
    }

    /// <summary>
    /// Death while on the ground: uses one life, fades the screen, freezes both sides and, unless
    /// the camera pitch is already between 60 and 90 degrees, plays the fall-to-ground camera
    /// animation.
    /// </summary>
    public void EndGameGround()
    {
        leftLives--;
        GotYouOnPlayer(true);

        bot.EnableDisableAgent(false);
        botCanInteract = false;
        pHelper.controller.m_canMove = false;
        if (pHelper.cam.transform.localEulerAngles.x > 60 && pHelper.cam.transform.localEulerAngles.x <= 90)
        {

        }
        else
        {
            pHelper.camGround.SetActive(true);
            pHelper.camGround.GetComponent<Animation>().Play("CamDeath");
        }
        StopCoroutine(EndDealay());
        StartCoroutine(EndDealay());
    }

    /// <summary>
    /// After 5 seconds, runs the same restart-or-fail branch as GameOverCoroutine, also hiding the
    /// ground camera on restart.
    /// </summary>
    IEnumerator EndDealay()
    {
        yield return new WaitForSeconds(5);
        if (leftLives > 0)
        {
            pHelper.camGround.SetActive(false);
            RestartGame();
            guiManager.FadeOutOrNotRestart(true);
            ResetPlayer();
            bot.ResetMe();
            firstTimeTrigger.gameObject.SetActive(true);
            gameIsRuning = true;
            Restart();
            botCanInteract = true;
        }
        else
        {
            Constants.FROM_GAME = GameState.fromFiveLives;
            guiManager.BackToMainFail();
        }
    }

    /// <summary>
    /// Returns the first sector with the room, or the first registered sector if none match; throws
    /// if no sectors are registered.
    /// </summary>
    public Sektor GetSektorForRoom(Room tmpRoom)
    {
        for(int a=0; a<allSectors.Count; a++)
        {
            if(allSectors[a].room == tmpRoom)
            {
                return allSectors[a];
            }
            
        }
        return allSectors[0];
    }

    public void GotYouOnPlayer(bool onOff)
    {
        guiManager.FadeOutOrNot(onOff);
    }

    [HideInInspector]
    public Transform gunVrh;

    /// <summary>
    /// The muzzle transform is looked up once on the held item and cached; the first inactive
    /// pooled bullet is fired, and when all 15 are active the shot is skipped.
    /// </summary>
    public void Shoot()
    {
        if (gunVrh == null)
        {
            gunVrh = ItemInUse.transform.Find("gunVrh");
        }

        if (gunVrh != null)
        {
            GameObject ammo = ammoPool.FirstOrDefault(a => !a.activeInHierarchy);
            if (ammo != null)
            {
                ammo.SetActive(true);
                ammo.GetComponent<BearGunProjectile>().Fire();
                // Blocks shooting for one second; CanShoot re-enables both the flag and the
                // button.
                canShoot = false;
                Invoke("CanShoot", 1f);
                guiManager.btnShoot.interactable = canShoot;
            }
        }
    }

    List<GameObject> ammoPool;

    /// <summary>
    /// Creates 15 inactive bullets under a new "BearAmmoPool" object; if the resource is missing,
    /// the pool stays empty and Shoot never fires.
    /// </summary>
    public void CreatePool()
    {
        GameObject pool = new GameObject();
        pool.name = "BearAmmoPool";
        for (int a = 0; a < 15; a++)
        {
            GameObject bullet = Resources.Load("Items/BearGunAmmo") as GameObject;
            if (bullet != null)
            {
                bullet = Instantiate(bullet, Vector3.zero, bullet.transform.rotation);
                bullet.SetActive(false);
                bullet.transform.parent = pool.transform;
                ammoPool.Add(bullet);
            }
        }
    }

    void CanShoot()
    {
        canShoot = true;
        guiManager.btnShoot.interactable = canShoot;
    }

    

    /// <summary>
    /// Five seconds after spawning, places the crow at the crow spot of the hardest sector and
    /// activates it, unless it is already active.
    /// </summary>
    public IEnumerator CrowDelay()
    {
        yield return new WaitForSeconds(5);
        if (!crow.gameObject.activeInHierarchy)
        {
            Sektor mostVisitedSector = GetMostVisitedSector();
            if (mostVisitedSector.crowSpot != null)
            {
                crow.transform.position = mostVisitedSector.crowSpot.position;
                crow.transform.rotation = mostVisitedSector.crowSpot.rotation;
                crow.SetData(mostVisitedSector);
                crow.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Picks the sector with a crow spot and the highest difficulty; ties go to the later sector
    /// because of &gt;=. With no crow spots at all, it returns the first sector, whose missing spot
    /// makes CrowDelay do nothing.
    /// </summary>
    Sektor GetMostVisitedSector()
    {
        Sektor tmp = allSectors[0];
        float max = 0;
        for(int a=0; a < allSectors.Count; a++)
        {
            float tmpDiff = allSectors[a].difficulty;
            if(allSectors[a].crowSpot != null && tmpDiff >= max)            
            {
                max = tmpDiff;
                tmp = allSectors[a];
            }
        }
        return tmp;
    }

    /// <summary>
    /// Returns the scene object named "posteri_34", instantiating it from Resources at the origin
    /// if it is not found.
    /// </summary>
    public GameObject GetItemForCrow()
    {
        GameObject g = GameObject.Find("posteri_34");

        if (g == null)       
        {
            g = Instantiate(Resources.Load("Items/posteri_34"),Vector3.zero, Quaternion.identity) as GameObject;
        }
        return g;
    }

    /// <summary>
    /// Clearing gameIsRuning stops the raycast loop before the victory fade begins.
    /// </summary>
    public void Victory()
    {
        gameIsRuning = false;
        CallGameOverCoroutine();
    }

    void CallGameOverCoroutine()
    {
        StopCoroutine("GameOverCorotuine");
        StartCoroutine("GameOverCorotuine");
    }

    /// <summary>
    /// Fades the victory image from transparent to opaque over 2.08 seconds, then shows the
    /// message, switches music and hands over to GUIManager.Victory.
    /// </summary>
    IEnumerator GameOverCorotuine()
    {
        float timer = 2.08f;
        float time = 0;

        guiManager.imgVictory.gameObject.SetActive(true);
        Image img = guiManager.imgVictory;
        Color c = img.color;
        c.a = 0;
        img.color = c;

        while (time < timer)
        {
            yield return new WaitForEndOfFrame();
            
            time += Time.deltaTime;
            c.a = Mathf.Lerp(0, 1, time / timer);
            img.color = c;
        }
        guiManager.DisplayMessage("Congratulation You found Charlie!");
        AudioManager.instance.ChangeBackgroundSound("WinningScreen");
        guiManager.Victory();
    }

    /// <summary>
    /// Records the player's room and adjusts movement speed for its environment.
    /// </summary>
    public void ChangePlayerSector(Room pSector)
    {        
        playerSector = pSector;
        pHelper.ChangeSpeedAbove(GetEnviroment(playerSector));
    }

    public void ChangeEnviromentWindow(Enviroment env)
    {
        pHelper.ChangeSpeedAboveMust(env);
    }

    /// <summary>
    /// The three outside rooms and none count as outside; every other room counts as inside.
    /// </summary>
    public Enviroment GetEnviroment(Room eState)
    {
        switch (eState)
        {
            case Room.Outside_Garadge:
            case Room.Outside_OpositeGaradge:
            case Room.Outside_All:
            case Room.none:
                {
                    return Enviroment.outside;
                }
            default:
                {
                    return Enviroment.inside;
                }
        }
    }

    /// <summary>
    /// Hides the use button while crafting and shows it again afterwards; the raycast loop ignores
    /// targets while the flag is set.
    /// </summary>
    public void InCraft(bool flag)
    {
        inCraft = flag;
        if (GUIManager.instance.btnUse != null)
        {

            GUIManager.instance.btnUse.gameObject.SetActive(!flag);
        }
    }

    /// <summary>
    /// Collects sectors whose room is in the key array, in the order of allSectors; a room listed
    /// twice in the keys adds its sector twice.
    /// </summary>
    public Sektor[] GetMySektors(Room[] mySektorKeys)
    {
        List<Sektor> mySecots = new List<Sektor>();

        for (int a = 0; a < allSectors.Count; a++)
        {
            for (int b = 0; b < mySektorKeys.Length; b++)
            {
                if (allSectors[a].room == mySektorKeys[b])
                {
                    mySecots.Add(allSectors[a]);
                }
            }
        }

        return mySecots.ToArray();
    }
}
