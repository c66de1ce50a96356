/*
 * Runs the game's on-screen interface from one scene component: Awake finds panels and buttons by
 * child name, Start wires listeners, and the methods switch between main menu, settings, tips and
 * in-game HUD. Update ticks three countdowns (the round timer, the stunned clock and the ad-reward
 * heart), each driven by a flag other methods set. Inventory changes arrive through an event and
 * fill pooled slot objects. Posters, notifications and the blood and black-out overlays are
 * animated by coroutines that are stopped before restarting, so only one of each runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class GUIManager : MonoBehaviour
{
    /// <summary>
    /// Static handle other scripts use to reach the HUD; Awake assigns it only when it is still
    /// null, so the first instance to wake keeps it.
    /// </summary>
    public static GUIManager instance;
    private Shop shop;
    private GameManager gManager;
    private Transform pnlMainMenu;
    private Transform pnlSettings;
    private Transform pnlMain;
    private Transform pnlTips;
    private Button btnSettings;
    private Button btnPlay;
    private Button btnTips;
    private Button btnBuy;
    private Button btnRestore;
    private Button btnSettingsBack;
    private Button btnTipsBack;
    private Button btnBackToMain;
    [HideInInspector]
    public Button btnBackFromKeyHole;
    [HideInInspector]
    public Button btnBackFromHide;
    private GameObject backgroundImage;
    private GameObject mainMenuCamera;
    private GoogleAds ads;
    [HideInInspector]
    public bool rewardedWatched;

    //ingame
    [HideInInspector]
    public Transform pnlHud;
    private Button btnPause;
    private Slider slSensitivity;
    private GameObject lblSensitivity;
    private PlayerHelper playerHelper;

    //inventory
    private Inventory inventory;
    private Transform pnlInventory;    
    private Transform inventoryItemsContainer;
    [HideInInspector]
    public Button btnUse;
    [HideInInspector]
    public Button btnDrop;
    [HideInInspector]
    public ForceSlider forceSlider;
    /// <summary>
    /// Pooled slot objects under the inventory panel; an inactive entry counts as free and an
    /// active one as holding an item.
    /// </summary>
    public List<GameObject> inventorySlots = new List<GameObject>();
    /// <summary>
    /// Slots currently holding an item, searched by item ID when that item is removed.
    /// </summary>
    public List<InventorySlot> usedSlots = new List<InventorySlot>();
    /// <summary>
    /// Pooled containers for the 3D item previews, claimed in parallel with inventorySlots using
    /// the same inactive-means-free rule.
    /// </summary>
    private List<GameObject> inventoryItemsSlots = new List<GameObject>();
    /// <summary>
    /// Preview helpers tagged with an item ID, so removal can find the model to destroy.
    /// </summary>
    private List<InventoryItemHelper> inventoryItemsHelperList = new List<InventoryItemHelper>();

    //Posters
    private GameObject pnlPosters;
    private Image posterImage;
    private Text lblPoster;
    Coroutine coroutine;
    Coroutine textAnimCoroutine;
    List<Sprite> allPosterSprites;

    //Notification
    private GameObject pnlNotification;
    private Text lblNotification;
    Coroutine notificationCoroutine;
    private GameObject pnlNotificationGlobal;
    private Text lblNotificationGlobal;
    Coroutine notificationCoroutineGlobal;

    //control camera
    private CameraControl cameraControl;

    //crosshair
    public GameObject crosshair;
    /// <summary>
    /// GameObjects hidden by ShowHideHud(false) that were active at the time; ShowHideHud(true)
    /// turns exactly these back on.
    /// </summary>
    List<GameObject> allHidenBecauseCar = new List<GameObject>();

    //blood
    public Image imgBloodScreen;
    public Image imgVictory;
    public Image imgBlackOut;
    bool inFadeOut = false;
    Color imgFadeOutColor;
    bool inFadeOutRestart = false;
    Color imgFadeOutColorRestart;

    public Transform pnlGameOver;

    //timer
    float tdmTimer = 360;
    string seconds = "00";
    string minutes = "00";
    string hours = "00";
    public UnityEngine.UI.Button btnShoot;
    float secGui = 0f;
    int minGui = 6;
    int hourGui = 0;
    float sec = 0;
    int min = 3;
    bool timeReset = false;
    float offset;
    [HideInInspector]
    public bool timerRunning = false;
    public Text lblTime;
    bool clockStunnedRunning = false;
    /// <summary>
    /// Full length of the stunned countdown, used as the divisor for the clock's fill; StunnedState
    /// overwrites it with each new delay.
    /// </summary>
    float clockDefaultTimer = 30f;
    Image clock;
    float fillAmount;
    float clockTimer;
    //ads call
    bool canAdsHearthRun = true;
    /// <summary>
    /// Seconds the ad heart takes to fill before its button becomes clickable.
    /// </summary>
    float hearthDefaultTimer = 30f;
    bool adsTimerRunning = false;
    Image btnAds;
    /// <summary>
    /// Number of ad rewards still allowed; CallAds lowers it and hides the heart for good once it
    /// reaches zero.
    /// </summary>
    int commertialsShown = 2;
    float hearthFillAmount;
    float hearthTimer;

    //throw counter
    Dictionary<int, int> throwCounter = new Dictionary<int, int>();
    public Text lblThrowCounter;

    /// <summary>
    /// Every lookup here uses a fixed child name, so renaming a child in the scene makes that Find
    /// return null and the chained call throw.
    /// </summary>
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }

        //start Main menu
        pnlMainMenu = transform.parent.Find("pnlMainMenu");
        pnlSettings = pnlMainMenu.Find("pnlSettings");
        pnlMain = pnlMainMenu.Find("pnlMain");
        pnlTips = pnlMainMenu.Find("pnlTips");

        //buttons on main menu
        btnSettings = pnlMain.Find("btnSettings").GetComponent<Button>();
        btnPlay = pnlMain.Find("btnPlay").GetComponent<Button>();
        btnBuy = pnlMain.Find("btnBuy").GetComponent<Button>();
        btnRestore = pnlMain.Find("btnRestore").GetComponent<Button>();
        btnTips = pnlMain.Find("btnTips").GetComponent<Button>();
        btnSettingsBack = pnlSettings.Find("btnBack").GetComponent<Button>();
        btnBackToMain = pnlSettings.Find("btnBackToMain").GetComponent<Button>();
        backgroundImage = transform.parent.Find("Background").gameObject;
        mainMenuCamera = pnlMainMenu.Find("Camera").gameObject;

        //start hud
        pnlHud = transform.parent.Find("pnlHud");
        crosshair = pnlHud.Find("Crosshair").gameObject;
        cameraControl = pnlHud.Find("TurnAndLookTouchpad").GetComponent<CameraControl>();
        btnPause = pnlHud.Find("btnPause").GetComponent<Button>();
        btnPause.onClick.AddListener(() =>
        {
            OpenSettingsPanel(false);
        });
        btnBackFromKeyHole = pnlHud.Find("btnBackFromKeyHole").GetComponent<Button>();
        btnBackFromHide = pnlHud.Find("btnBackFromHide").GetComponent<Button>();
        lblTime = pnlHud.Find("lblTime").GetComponent<Text>();
        btnTipsBack = pnlTips.Find("btnBack").GetComponent<Button>();

        clock = pnlHud.Find("ClockBack/Clock").GetComponent<Image>();
        clock.transform.parent.gameObject.SetActive(false);

        btnAds = pnlHud.Find("AdsHearthBack/btnAds").GetComponent<Image>();
        btnAds.GetComponent<Button>().enabled = false;
        btnAds.transform.parent.gameObject.SetActive(false);

        lblThrowCounter = pnlHud.Find("lblThrowCounter").GetComponent<Text>();
        lblThrowCounter.gameObject.SetActive(false);
        // end hud

        if (PlayerPrefs.HasKey("unlockedGame") && PlayerPrefs.GetInt("unlockedGame") == 1)
        {
            UnlockGameResponce();
        }

        if (Constants.HAS_ADS)
        {
            // The ads component must sit on this same GameObject. DelayTimerStart uses it after at
            // most one frame.
            ads = GetComponent<GoogleAds>();
            StartCoroutine(DelayTimerStart());
        }

        if (Constants.TIME_LIMITATION)
        {
            lblTime.gameObject.SetActive(false);
            btnBuy.gameObject.SetActive(true);
            btnRestore.gameObject.SetActive(true);
        }
        else
        {
            // Without the time limit, the ad heart never starts, even after DelayTimerStart's
            // wait.
            canAdsHearthRun = false;
            btnBuy.gameObject.SetActive(false);
            lblTime.gameObject.SetActive(false);
            btnRestore.gameObject.SetActive(false);
        }

        //hud
        lblSensitivity = pnlSettings.Find("lblSensitivity").gameObject;
        slSensitivity = pnlSettings.Find("slSens").GetComponent<Slider>();
        // Moving the slider changes camera sensitivity at once. The value set in OpenSettingsPanel
        // also fires this listener.
        slSensitivity.onValueChanged.AddListener((float a) =>
        {
            ChangeSensValue();
        });


        //inventroy
        pnlInventory = pnlHud.Find("pnlInventory");
        inventoryItemsContainer = GameObject.Find("inventoryItemsContainer").transform;
        btnUse = pnlHud.Find("btnUse").GetComponent<Button>();
        btnShoot = pnlHud.Find("btnShoot").GetComponent<Button>();
        btnShoot.gameObject.SetActive(false);
        btnDrop = pnlHud.Find("btnDrop").GetComponent<Button>();
        forceSlider = btnDrop.GetComponent<ForceSlider>();

        //posters
        pnlPosters = transform.parent.Find("pnlPosters").gameObject;
        posterImage = pnlPosters.transform.Find("imgPoster").GetComponent<Image>();
        lblPoster = pnlPosters.transform.Find("lblPoster").GetComponent<Text>();
        pnlPosters.SetActive(false);

        imgBlackOut = pnlHud.Find("BlackOut").GetComponent<Image>();
        imgBlackOut.gameObject.SetActive(false);
        imgFadeOutColorRestart = imgBlackOut.color;

        imgBloodScreen = pnlHud.Find("BloodScreen").GetComponent<Image>();
        imgBloodScreen.gameObject.SetActive(false);
        imgFadeOutColor = imgBloodScreen.color;

        imgVictory = pnlHud.Find("Vinning").GetComponent<Image>();
        imgVictory.gameObject.SetActive(false);
        // Captures the blood screen's starting color once; FadeOutOrNot resets to this value each
        // time it shows or hides the overlay.
        imgFadeOutColor = imgBloodScreen.color;

        
        pnlNotification = pnlHud.Find("pnlNotification").gameObject;
        lblNotification = pnlNotification.transform.Find("lblNotification").GetComponent<Text>();
        pnlNotification.SetActive(false);

        pnlNotificationGlobal = transform.parent.Find("pnlNotificationGlobal").gameObject;
        lblNotificationGlobal = pnlNotificationGlobal.transform.Find("lblNotification").GetComponent<Text>();
        pnlNotificationGlobal.SetActive(false);


        //notification
        if (!Constants.HAS_MAIN)
        {
            switch (Constants.FROM_GAME)
            {
                case GameState.none:
                    break;
                case GameState.fromGameTimer:
                    string[] texts = { "Use your time better", "Don't lose time", "Be quicker next time", "Time has passed and you failed!" };
                    DisplayGlobalMessage(texts[UnityEngine.Random.Range(0, texts.Length)]);
                    break;
                case GameState.fromFiveLives:
                    DisplayGlobalMessage("You didn't accomplish search in 5 tries");
                    break;
                default:
                    break;
            }
        }

   

        // Throws if no Shop exists in the scene; subscribing here lets PurchaseReceived react to
        // every completed purchase.
        shop = FindObjectOfType<Shop>();
        shop.onItemBought += PurchaseReceived;
        btnUse.gameObject.SetActive(false);
    }

    /// <summary>
    /// The GameManager and Inventory singletons are read here rather than in Awake; Unity runs
    /// every Awake in the scene before any Start.
    /// </summary>
    void Start()
    {
        gManager = GameManager.instance;
        inventory = Inventory.instance;

        //main menu
        btnSettings.onClick.AddListener(() =>
        {
            OpenSettingsPanel(true);
        });
        btnTips.onClick.AddListener(() =>
        {
            Tips(true);
        });
        btnPlay.onClick.AddListener(() =>
        {
            StartGame();
        });
        btnBuy.onClick.AddListener(() =>
        {
            // Looks up the unlock product by its SKU on each click, so the shop's catalogue is
            // read when the button is pressed.
            CallUnlockGame(btnBuy, shop.GetNonConsumableForName(Constants.SKU_ITEM_UNLOCK));
        });
        btnRestore.onClick.AddListener(() =>
        {
            RestoreTransactions();
        });
        btnBackToMain.onClick.AddListener(() =>
        {
            BackToMain();
        });
        btnBackToMain.gameObject.SetActive(false);

        mainMenuCamera.SetActive(true);
        pnlSettings.gameObject.SetActive(false);

        //hud settings
        pnlHud.gameObject.SetActive(false);
        //end main menu

        //inventory
        PopulateInventorySlots(pnlInventory, ref inventorySlots);
        PopulateInventorySlots(inventoryItemsContainer, ref inventoryItemsSlots);

        inventory.onInventoryChanged += InventoryChanged;

        //crosshair
        crosshair.SetActive(true);

        btnUse.gameObject.SetActive(false);
        btnDrop.onClick.AddListener(() =>
        {
            gManager.DropCurrentItem(-1f);
        });
        btnDrop.gameObject.SetActive(false);

        // Starting sensitivity comes from the saved preference, or 0.2 when none is stored;
        // OpenSettingsPanel applies the same default to its slider.
        if (PlayerPrefs.HasKey("Sensitivity"))
        {
            cameraControl.Sensitivity = PlayerPrefs.GetFloat("Sensitivity");
        }else
        {
            cameraControl.Sensitivity = 0.2f;
        }


        AudioManager.instance.ChangeBackgroundSound("HELLO IT Main Menu");

        // With HAS_MAIN set, play begins straight away and the main menu is skipped.
        if (Constants.HAS_MAIN)
            StartGame();
            
    }

  

    //called in update in froms for updating game
    #region called in update
    void Update()
    {
        if (timerRunning)
        {
            // Counts real frame time down; timerRunning is set by StartGame only when
            // TIME_LIMITATION is on, and DrawTimer clears it on expiry.
            tdmTimer -= Time.deltaTime;
            DrawTimer(tdmTimer);
        }

        if (clockStunnedRunning)
        {
            clockTimer -= Time.deltaTime;
            DrawClockTimer(clockTimer);
        }

        if (adsTimerRunning)
        {
            hearthTimer -= Time.deltaTime;
            DrawAdsHearthTimer(hearthTimer);
        }
    }

    /// <summary>
    /// Splits the remaining seconds into minutes and seconds with Floor. For example, 75.4 gives 1
    /// and 15, shown as "01:15". Expiry is detected when the time goes negative: at -0.3,
    /// Floor(-0.3/60) is -1 and Floor(-0.3 % 60) is -1. The stopwatch effect fires on every frame
    /// while the time is in [15, 16), since only then does sec equal 15 with min at 0.
    /// </summary>
    void DrawTimer(float time)
    {
        float min = Mathf.Floor(time / 60);
        float sec = Mathf.Floor(time % 60);

        if (min == 0 && sec <= 15 && sec > 14)
            AudioManager.instance.PlayEffect("Cool stopwatch sound", true);

        if (min == -1 || sec == -1)
        {
            // Stored before leaving so that, with no main menu, Awake on the next load can show a
            // timer message.
            Constants.FROM_GAME = GameState.fromGameTimer;
            timerRunning = false;
            clockStunnedRunning = false;
            BackToMainFail();
            return;
        }

        lblTime.gameObject.SetActive(true);
        lblTime.text = string.Format("{0:00}:{1:00}", min, sec);
    }

    /// <summary>
    /// The fill shrinks in proportion to the time left. With a 10-second delay, 4 seconds left
    /// gives a fill of 0.4. Once time passes below zero, sec becomes -1 and StunnedState(false, 0)
    /// hides the clock and stops the countdown.
    /// </summary>
    void DrawClockTimer(float time)
    {
        float sec = Mathf.Floor(time % 60);

        if (sec == -1 || time == 0)
        {
            StunnedState(false,0);
            return;
        }

        clock.fillAmount = (time / clockDefaultTimer);
    }

    /// <summary>
    /// The heart fill falls from 1 toward 0 over hearthDefaultTimer seconds. On expiry,
    /// StartStopAdsHeartTimer(false, 0) stops the count and arms the button with CallAds.
    /// </summary>
    void DrawAdsHearthTimer(float time)
    {
        float sec = Mathf.Floor(time % 60);

        if (sec == -1 || time == 0)
        {
            StartStopAdsHeartTimer(false,0);
            return;
        }

        btnAds.fillAmount = (time / hearthDefaultTimer);
    }
    #endregion

    /// <summary>
    /// Marks the game as stopped and saves the inventory to PlayerPrefs on quit, so items survive
    /// between sessions.
    /// </summary>
    void OnApplicationQuit()
    {
        GameManager.instance.gameIsRuning = false;
        Inventory.instance.SaveItemsDataToPlayerPrefs();
    }

    //main menu
    #region main menu
    public void OpenSettingsPanel(bool fromMain)
    {
        Time.timeScale = 0;
        pnlNotificationGlobal.SetActive(false);

        if (fromMain)
        {
            pnlMain.gameObject.SetActive(false);
            pnlSettings.gameObject.SetActive(true);

            btnSettingsBack.onClick.RemoveAllListeners();
            btnSettingsBack.onClick.AddListener(() =>
            {
                CloseSettingsPanel(true);
            });

            btnBackToMain.gameObject.SetActive(false);

            lblSensitivity.SetActive(false);
            slSensitivity.gameObject.SetActive(false);
        }
        else
        {
            pnlMainMenu.gameObject.SetActive(true);
            pnlMain.gameObject.SetActive(false);
            pnlHud.gameObject.SetActive(false);
            pnlSettings.gameObject.SetActive(true);

            btnSettingsBack.onClick.RemoveAllListeners();
            btnSettingsBack.onClick.AddListener(() =>
            {
                CloseSettingsPanel(false);
            });

            btnBackToMain.gameObject.SetActive(true);

            lblSensitivity.SetActive(true);
            slSensitivity.gameObject.SetActive(true);

            if (playerHelper == null)
            {
                // Fetched lazily, the first time settings open during play, because the player
                // object only exists once a game has been set up.
                playerHelper = gManager.player.GetComponent<PlayerHelper>();
            }

            if (PlayerPrefs.HasKey("Sensitivity"))
            {
                slSensitivity.value = PlayerPrefs.GetFloat("Sensitivity");
            }
            else
            {
                slSensitivity.value = 0.2f;
            }
            // Setting the slider value above already fires ChangeSensValue; this line applies the
            // same value directly.
            cameraControl.Sensitivity = slSensitivity.value;
        }
    }

    /// <summary>
    /// Restores timeScale to 1 and returns to whichever screen OpenSettingsPanel was called from,
    /// so the flag passed must match the one used to open it.
    /// </summary>
    public void CloseSettingsPanel(bool fromMain)
    {
        Time.timeScale = 1;
        if (fromMain)
        {
            pnlMain.gameObject.SetActive(true);
            pnlSettings.gameObject.SetActive(false);
        }
        else
        {
            pnlHud.gameObject.SetActive(true);
            pnlSettings.gameObject.SetActive(false);
            pnlMainMenu.gameObject.SetActive(false);
            pnlMain.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Clears the back button on both paths, so a listener exists only while the tips panel is
    /// open.
    /// </summary>
    public void Tips(bool flag)
    {
        btnTipsBack.onClick.RemoveAllListeners();
        if (flag)
        {
            pnlMain.gameObject.SetActive(false);
            pnlTips.gameObject.SetActive(true);
            btnTipsBack.onClick.AddListener(() =>
            {
                Tips(false);
            });
        }
        else
        {
            pnlMain.gameObject.SetActive(true);
            pnlTips.gameObject.SetActive(false);
        }
    }

    void ExitGame()
    {
        Application.Quit();
    }

    /// <summary>
    /// Switches from menu visuals to the HUD and asks GameManager to build the level. The round
    /// timer runs only when TIME_LIMITATION is on; tdmTimer continues from its current value.
    /// </summary>
    public void StartGame()
    {
        pnlHud.gameObject.SetActive(true);
        pnlMainMenu.gameObject.SetActive(false);
        backgroundImage.SetActive(false);
        mainMenuCamera.SetActive(false);

        gManager.SetupGame();
        timerRunning = Constants.TIME_LIMITATION;
    }

    public void BackToMainFail()
    {
        StartCoroutine(BackToMainDelayc());
    }

    /// <summary>
    /// Shows the overlay fully opaque with a GAME OVER message, then waits 6 seconds before tearing
    /// the round down through BackToMain.
    /// </summary>
    IEnumerator BackToMainDelayc()
    {
        imgVictory.color = new Color(imgVictory.color.r, imgVictory.color.g, imgVictory.color.b, 1);
        imgVictory.gameObject.SetActive(true);
        DisplayGlobalMessage("GAME OVER");

        yield return new WaitForSeconds(6f);

        BackToMain();

    }

    /// <summary>
    /// Resets timeScale in case this runs from the paused settings panel. The inventory is saved
    /// before its runtime list is cleared, and the player and bot objects are destroyed, so a new
    /// round must go through SetupGame again. The main panel is shown only when a main menu exists.
    /// </summary>
    public void BackToMain()
    {
        Time.timeScale = 1;

        Inventory.instance.SaveItemsDataToPlayerPrefs();
        Inventory.instance.RemoveItemsFromList();

        gManager.gameIsRuning = false;
        StopCoroutine(gManager.ShootRayCast());
        backgroundImage.SetActive(true);
        mainMenuCamera.SetActive(true);
        if (!Constants.HAS_MAIN)
           pnlMain.gameObject.SetActive(true);
        
        pnlSettings.gameObject.SetActive(false);
        pnlHud.gameObject.SetActive(false);

        Destroy(gManager.player);
        Destroy(gManager.bot.MeGameObject);
        GameManager.instance.StopCoroutine("CrowDelay");

        AudioManager.instance.ChangeBackgroundSound("HELLO IT Main Menu");

        Splash._splashInstance.StartSplash(0);
    }

    void ChangeSensValue()
    {
        cameraControl.Sensitivity = slSensitivity.value;
    }
    #endregion

    
    //inventory
    #region inventory
    void PopulateInventorySlots(Transform panel,ref List<GameObject> list)
    {
        // Every child of the panel is added and switched off, so the pool size equals the number
        // of children placed in the scene.
        for (int i = 0; i < panel.childCount; i++)
        {
            list.Add(panel.GetChild(i).gameObject);
            panel.GetChild(i).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Adding claims the first free slot and the first free preview container, binds the item, and
    /// shows a physics-free copy of its model. Removing looks everything up by item ID, so with
    /// duplicate IDs only the first match is affected. The slot is returned to its firstParent and
    /// hidden, and the preview container is hidden and its first child model destroyed.
    /// </summary>
    void InventoryChanged(Item item, bool remove, bool unParent)
    {
        if (!remove)
        {
            // No capacity check is made here; the count of items that can be held is set by the
            // number of pooled children.
            Transform slot = inventorySlots.FirstOrDefault(i => !i.activeInHierarchy).transform;
            Transform itemSlot = inventoryItemsSlots.FirstOrDefault(t => !t.activeInHierarchy).transform;

            InventorySlot iSlot = slot.GetComponentInChildren<InventorySlot>();
            iSlot.Item = item;

            // Re-centres the slot's content, since it may have been moved away from its parent.
            iSlot.transform.localPosition = Vector3.zero;
            usedSlots.Add(iSlot);
            slot.gameObject.SetActive(true);
            itemSlot.gameObject.SetActive(true);

            //gift model placed
            Transform placeForModel = itemSlot.Find("placeForModel");

            InventoryItemHelper itemHelper = placeForModel.GetComponent<InventoryItemHelper>();
            itemHelper.ID = item.ID;

            inventoryItemsHelperList.Add(itemHelper);

            GameObject refObject = Instantiate(item.refObject);
            // The Rigidbody is removed from the display copy so the preview is not moved by
            // physics inside the UI.
            Rigidbody rb = refObject.GetComponent<Rigidbody>();
            if (rb != null)
                Destroy(rb);

            refObject.transform.SetParent(placeForModel);
            // Reuses the prefab's own local offset so the model sits at the same position relative
            // to placeForModel.
            refObject.transform.localPosition = item.refObject.transform.localPosition;
            ChangeLayerToAllChildren(refObject.transform);
        }
        else
        {
            InventorySlot iSlot = usedSlots.FirstOrDefault(s => s.Item.ID == item.ID);
            iSlot.Item = null;
            iSlot.transform.parent = iSlot.firstParent;
            iSlot.transform.parent.gameObject.SetActive(false);

            InventoryItemHelper iHelper = inventoryItemsHelperList.FirstOrDefault(i => i.ID == item.ID);
            Transform placeForModel = iHelper.transform;

            placeForModel.parent.gameObject.SetActive(false);

            usedSlots.Remove(iSlot);

            if (placeForModel != null)
            {
                //Destroy item model
                Destroy(placeForModel.GetChild(0).gameObject);
            }
        }
    }

    /// <summary>
    /// Sets layer 8 on the direct children only, or on the object itself when it has no children;
    /// grandchildren keep their original layer.
    /// </summary>
    void ChangeLayerToAllChildren(Transform go)
    {
        if (go.childCount > 0)
        {
            for (int i = 0; i < go.childCount; i++)
            {
                go.GetChild(i).gameObject.layer = 8;
            }
        }
        else
        {
            go.gameObject.layer = 8;
        }

    }
    #endregion

    //posters
    public void SetupPoster(Texture texture, string text)
    {
        if (!string.IsNullOrEmpty(text))
        {
            lblPoster.gameObject.SetActive(true);
        }
        else
        { lblPoster.gameObject.SetActive(false);
            }

        FadeInOut(true,text);
    }
    /// <summary>
    /// Loads every sprite under Resources/PosterImages on each call and takes the first whose name
    /// matches exactly. If none matches, it logs an error and returns with the poster panel left as
    /// it was.
    /// </summary>
    public void SetupPoster(string posterName,string posterText)//only sprite
    {
        bool imageFound = false;
        allPosterSprites = new List<Sprite>();
        allPosterSprites = Resources.LoadAll<Sprite>("PosterImages/").ToList();

        Sprite sprite = null;
        for (int i = 0; i < allPosterSprites.Count; i++)
        {
            if (allPosterSprites[i].name == posterName)
            {
                imageFound = true;
                sprite = allPosterSprites[i];

                break;
            }
        }

        if (sprite == null)
        {
            Debug.LogError(posterName + " is null");

            return;
        }

        posterImage.sprite = sprite;

        if (!string.IsNullOrEmpty(posterText))
        {
            lblPoster.gameObject.SetActive(true);
        }
        else
        {
            lblPoster.gameObject.SetActive(false);
        }

        FadeInOut(true,posterText);

    }

    /// <summary>
    /// Stops any running fade before starting a new one, so a quick fade-out after a fade-in cannot
    /// leave two coroutines fighting over the alpha. The typing animation is restarted only for
    /// non-empty text; the default "" leaves it alone.
    /// </summary>
    public void FadeInOut(bool fadeIn, string text = "")
    {
        if (coroutine != null)
        {
            StopCoroutine(coroutine);
        }
        coroutine = StartCoroutine(FadeInOutCoroutine(fadeIn, text));

        if (text != string.Empty)
        {
            if (textAnimCoroutine != null)
            {
                StopCoroutine(textAnimCoroutine);
            }
            textAnimCoroutine = StartCoroutine(AnimateText(text));
        }
    }

    /// <summary>
    /// Fading in sets the poster's alpha from the elapsed time over 1 second. Fading out plays the
    /// paper sound, stops the typing, counts alpha from 1 down to 0, then deactivates the panel.
    /// </summary>
    IEnumerator FadeInOutCoroutine(bool fadeIn, string text)
    {
        Color color = posterImage.color;

        if (fadeIn)
        {
            color.a = 0;
            posterImage.color = color;
            pnlPosters.SetActive(true);
            float time = 1f;
            float timer = 0;

            while (timer < time)
            {
                yield return new WaitForEndOfFrame();
                color.a = timer;
                posterImage.color = color;
                timer += Time.deltaTime;
            }
        }
        else
        {
            AudioManager.instance.PlayEffect("PaperOut", false);

            if (textAnimCoroutine != null)
            {
                StopCoroutine(textAnimCoroutine);
            }
            float time = 1f;
            float timer = 0;

            while (time > timer)
            {
                time -= Time.deltaTime;
                color.a = time;
                posterImage.color = color;
                yield return new WaitForEndOfFrame();
            }
            pnlPosters.SetActive(false);
        }
    }

    /// <summary>
    /// Adds one character every 0.1 seconds, so a 20-character text takes about 2 seconds. The
    /// break ends the outer loop after the first full pass, so the whole text is always typed
    /// however long it is.
    /// </summary>
    IEnumerator AnimateText(string text)
    {
        float time = 5f;
        float timer = 0;

        char[] chars = text.ToCharArray();

        string t = string.Empty;

        while (timer < time)
        {
            for (int i = 0; i < chars.Length; i++)
            {
                timer += Time.deltaTime;
                yield return new WaitForSeconds(.1f);
                t += chars[i];
                lblPoster.text = t;
            }
            break;
        }
    }

    /// <summary>
    /// Shows or hides the blood overlay and resets its color to imgFadeOutColor, the value captured
    /// in Awake or the last one FadeOut wrote.
    /// </summary>
    public void FadeOutOrNot(bool fade)
    {
        imgBloodScreen.gameObject.SetActive(fade);
        imgBloodScreen.color = imgFadeOutColor;
    }

    /// <summary>
    /// While inFadeOut is true, the blood overlay's alpha is set from the player's distance to the
    /// bot, as 0.7 minus distance/21. Distance 0 gives 0.7, distance 7 gives about 0.37, and from
    /// 14.7 upward the result is zero or below. Distances of 30 or more leave the alpha unchanged.
    /// </summary>
    IEnumerator FadeOut()
    {
        while (inFadeOut)
        {
            yield return new WaitForEndOfFrame();

            float dist = Vector3.Distance(GameManager.instance.player.transform.position, GameManager.instance.bot.MyTransform.position);
            if (dist < 30)
            {
                imgFadeOutColor.a = 0.7f - dist/21f;
                imgBloodScreen.color = imgFadeOutColor;

            }
        }
    }

    /// <summary>
    /// Restarting the coroutine cancels any message still showing; the new one starts again from
    /// alpha 0.
    /// </summary>
    public void DisplayMessage(string msg)
    {
        pnlNotification.SetActive(true);
        if (notificationCoroutine != null)
        {
            StopCoroutine(notificationCoroutine);
        }
        notificationCoroutine = StartCoroutine(NotificationCoroutine(msg));
    }



    /// <summary>
    /// Fades the label in over 0.5 seconds, holds it for 1 second, then runs timer back down to
    /// fade it out, about 2 seconds in all. The text is then cleared and the panel hidden.
    /// </summary>
    IEnumerator NotificationCoroutine(string msg)
    {
        float timer = 0;
        float time = 0.5f;
        Color lblNotificationColor = lblNotification.color;
        lblNotificationColor.a = 0;
        lblNotification.color = lblNotificationColor;

        lblNotification.text = msg;

        while (time > timer)
        {
            timer += Time.deltaTime;
            yield return new WaitForEndOfFrame();
            lblNotificationColor.a = Mathf.Lerp(0, 1, timer / time);
            lblNotification.color = lblNotificationColor;
        }
        yield return new WaitForSeconds(1f);

        while (timer > 0)
        {
            timer -= Time.deltaTime;
            yield return new WaitForEndOfFrame();
            lblNotificationColor.a = Mathf.Lerp(0, 1, timer / time);
            lblNotification.color = lblNotificationColor;
        }
        lblNotification.text = string.Empty;
        pnlNotification.SetActive(false);
    }

    /// <summary>
    /// Same restart rule as DisplayMessage, but for the global panel, which sits outside the HUD
    /// and so stays visible while menus are open.
    /// </summary>
    public void DisplayGlobalMessage(string msg)
    {
        pnlNotificationGlobal.SetActive(true);
        if (notificationCoroutineGlobal != null)
        {
            StopCoroutine(notificationCoroutineGlobal);
        }
        notificationCoroutineGlobal = StartCoroutine(NotificationCoroutineGlobal(msg));
    }

    /// <summary>
    /// Starting sets the black-out to fully opaque and restarts FadeOutRestart by name;
    /// StopCoroutine with a string stops only coroutines started by that same name. Stopping leaves
    /// the image active but at alpha 0.
    /// </summary>
    public void FadeOutOrNotRestart(bool fade)
    {
        inFadeOutRestart = fade;

        if (fade)
        {
            imgFadeOutColorRestart.a = 1f;
            StopCoroutine("FadeOutRestart");
            imgBlackOut.gameObject.SetActive(fade);
            StartCoroutine("FadeOutRestart");
        }
        else
        {
            StopCoroutine("FadeOutRestart");

            imgFadeOutColorRestart.a = 0f;
        }
            imgBlackOut.color = imgFadeOutColorRestart;
            
    }

    /// <summary>
    /// Picks the lives message first. With 3 lives it requests both ad kinds and then, through the
    /// else-if, still shows "3 more lives". With 2 lives it shows the rewarded ad instead of a
    /// message. After a rewarded ad, only messages are shown. The outer while runs once because of
    /// the break.
    /// </summary>
    IEnumerator FadeOutRestart()
    {
        while (inFadeOutRestart)
        {
            float time = 10f;
            float timer = 0;
            int factor = 1;

            if (!rewardedWatched)
            {
                if(GameManager.instance.leftLives == 3 && ads != null)
                {
                    ads.RequestRewardedAds();
                    ads.RequestInterstitial();
                }

                if (GameManager.instance.leftLives == 2 && ads != null)
                {
                    ads.ShowRewardedAds();
                }
                else if (GameManager.instance.leftLives > 1)
                {
                    DisplayGlobalMessage("You have " + GameManager.instance.leftLives.ToString() + " more lives!");
                    Debug.LogError("You have " + GameManager.instance.leftLives.ToString() + " more lives!");
                }
                else
                {
                    DisplayGlobalMessage("You have " + GameManager.instance.leftLives.ToString() + " more life!");
                    Debug.LogError("You have " + GameManager.instance.leftLives.ToString() + " more lives!");
                }
            }
            else
            {
                if (GameManager.instance.leftLives > 1)
                {
                    DisplayGlobalMessage("You have " + GameManager.instance.leftLives.ToString() + " more lives!");
                    Debug.LogError("You have " + GameManager.instance.leftLives.ToString() + " more lives!");
                }
                else
                {
                    DisplayGlobalMessage("You have " + GameManager.instance.leftLives.ToString() + " more life!");
                    Debug.LogError("You have " + GameManager.instance.leftLives.ToString() + " more lives!");
                }
            }

            // Alpha starts at 1, so the first step overshoots to 1.019 and flips the direction. It
            // then falls by 0.019 per frame, dropping below 0.2 after about 43 frames, at which
            // point both overlays are hidden. This depends on frame rate, while the loop itself
            // runs on for 10 seconds of deltaTime.
            float alpha = imgFadeOutColorRestart.a;
            while (timer < time)
            {
                timer += Time.deltaTime;
                yield return new WaitForEndOfFrame();

                alpha += 0.019f * factor;
                if (alpha > 1f)
                {
                    factor = -1;
                    alpha = 1f;
                }
                if (alpha < 0.2f)
                {
                    alpha = 0f;
                    StopCoroutine("FadeOutRestart");
                    imgBloodScreen.gameObject.SetActive(false);
                    inFadeOutRestart = false;
                    imgBlackOut.gameObject.SetActive(false);
                }

                imgFadeOutColorRestart.a = alpha;
                imgBlackOut.color = imgFadeOutColorRestart;

            }
            imgBlackOut.gameObject.SetActive(false);

            break;
        }
    }

    /// <summary>
    /// Same fade-hold-fade as NotificationCoroutine, but with 2.5 seconds each way, about 6 seconds
    /// in all.
    /// </summary>
    IEnumerator NotificationCoroutineGlobal(string msg)
    {
        float timer = 0;
        float time = 2.5f;
        Color lblNotificationColor = lblNotificationGlobal.color;
        lblNotificationColor.a = 0;
        lblNotificationGlobal.color = lblNotificationColor;


        lblNotificationGlobal.text = msg;

        while (time > timer)
        {
            timer += Time.deltaTime;
            yield return new WaitForEndOfFrame();
            lblNotificationColor.a = Mathf.Lerp(0, 1, timer / time);
            lblNotificationGlobal.color = lblNotificationColor;
        }
        yield return new WaitForSeconds(1f);

        while (timer > 0)
        {
            timer -= Time.deltaTime;
            yield return new WaitForEndOfFrame();
            lblNotificationColor.a = Mathf.Lerp(0, 1, timer / time);
            lblNotificationGlobal.color = lblNotificationColor;
        }
        lblNotificationGlobal.text = string.Empty;
        pnlNotificationGlobal.SetActive(false);
    }

    public void Victory()
    {
        StartCoroutine(VictoryDelay());
    }

    /// <summary>
    /// Waits 3 seconds, shows the victory message, then hands off to VictoryDelayFinish, which
    /// waits 6 seconds more before the final message and the return to the menu, 9 seconds in all.
    /// </summary>
    IEnumerator VictoryDelay()
    {
        yield return new WaitForSeconds(3.0f);

        DisplayGlobalMessage("Congratulations You have found Charlie");

        StartCoroutine(VictoryDelayFinish());
    }

    IEnumerator VictoryDelayFinish()
    {
        yield return new WaitForSeconds(6f);

        DisplayGlobalMessage("The End");

        BackToMain();
    }
    
    void RestoreTransactions()
    {
        shop.RestoreTransactions();
    }

    /// <summary>
    /// Only the item's SKU is passed to the shop; the result comes back through shop.onItemBought
    /// into PurchaseReceived.
    /// </summary>
    void CallUnlockGame(Button btn, InAppNonConsumable item)
    {
        shop.PurchaseNonConsumable(item.Sku_item);
    }

    /// <summary>
    /// Every purchase shows a message; only the unlock SKU also removes the time limit and ads.
    /// </summary>
    void PurchaseReceived(string purchaseAmount)
    {
        DisplayGlobalMessage("Purchase of " + purchaseAmount + " was successfull");
        if (purchaseAmount == Constants.SKU_ITEM_UNLOCK)
        {
            UnlockGameResponce();

        }

    }

    /// <summary>
    /// Writes the unlock to PlayerPrefs, so the check in Awake re-applies it on later launches. It
    /// then clears the time and ad flags and removes the buy and restore buttons together with
    /// their listeners.
    /// </summary>
    public void UnlockGameResponce()
    {
        lblTime.gameObject.SetActive(false);
        canAdsHearthRun = false;
        PlayerPrefs.SetInt("unlockedGame", 1);
        Constants.TIME_LIMITATION = false;
        Constants.HAS_ADS = false;
        btnBuy.gameObject.SetActive(false);
        btnBuy.onClick.RemoveAllListeners();
        btnRestore.gameObject.SetActive(false);
        btnRestore.onClick.RemoveAllListeners();
    }

    /// <summary>
    /// Setting the flag also resets both the countdown and its divisor to delay; passing false with
    /// 0 hides the clock. Update drains clockTimer only while the flag is true.
    /// </summary>
    public void StunnedState(bool flag, float delay)
    {
        clockStunnedRunning = flag;
        clockDefaultTimer = delay;
        clockTimer = delay;
        if (clockStunnedRunning)
        {
            clock.fillAmount = 0;
            clock.transform.parent.gameObject.SetActive(true);
        }
        else
        {
            clock.fillAmount = 0;
            clock.transform.parent.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// With no network, it waits one frame and skips the interstitial request; either way it then
    /// waits 10 seconds. The heart timer starts only if ads were not disabled during that wait, for
    /// example by a purchase or by running out of rewards.
    /// </summary>
    IEnumerator DelayTimerStart()
    {
        if(Application.internetReachability == NetworkReachability.NotReachable)
        {
            yield return null;
        }
        else 
        ads.RequestInterstitial();

        yield return new WaitForSeconds(10);

        if (canAdsHearthRun)
            StartStopAdsHeartTimer(true,hearthDefaultTimer);
    }

    /// <summary>
    /// While counting, the button is disabled and emptied of listeners. When the count ends (flag
    /// false), the fill drops to 0 and the button is enabled with a single CallAds listener, so
    /// each heart cycle allows at most one reward.
    /// </summary>
    public void StartStopAdsHeartTimer(bool flag, float delay)
    {
        adsTimerRunning = flag;
        hearthTimer = delay;
        if (adsTimerRunning)
        {
            btnAds.fillAmount = 1;
            btnAds.transform.parent.gameObject.SetActive(true);
            btnAds.GetComponent<Button>().enabled = false;
            btnAds.GetComponent<Button>().onClick.RemoveAllListeners();
        }
        else
        {
            btnAds.fillAmount = 0;
            btnAds.GetComponent<Button>().enabled = true ;
            btnAds.GetComponent<Button>().onClick.RemoveAllListeners();
            btnAds.GetComponent<Button>().onClick.AddListener(() =>
            {
                CallAds();
            });

        }
    }

    /// <summary>
    /// Each press spends one of the allowed rewards: it shows an interstitial, adds one life and
    /// disables the button. Starting from 2, the first press restarts the 10-second delay and the
    /// heart cycle. The second press brings the count to 0, after which the heart is hidden and
    /// canAdsHearthRun blocks any further cycle.
    /// </summary>
    void CallAds()
    {
        commertialsShown--;

        btnAds.fillAmount = 1;
        ads.ShowInterstitialAd();
        btnAds.GetComponent<Button>().enabled = false;
        btnAds.GetComponent<Button>().onClick.RemoveAllListeners();
        GameManager.instance.leftLives += 1;
        DisplayGlobalMessage("You have been rewarded with 1 more life!");

        if (commertialsShown <= 0)
        {
            canAdsHearthRun = false;
            btnAds.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            StartCoroutine(DelayTimerStart());
        }
    }

    #region start from cinematik
    /// <summary>
    /// Loads the cinematic prefab from Resources and parents it under pnlPictureCinematic. With
    /// sizeDelta and anchoredPosition zeroed, a rect with stretched anchors exactly fills its
    /// parent. StartMe is then called to begin playback.
    /// </summary>
    public void StartPictureCinematik()
    {
        Transform pnlCinematicPictureParent = pnlMainMenu.parent.Find("pnlPictureCinematic");
        GameObject cinematicPicture = (GameObject)Instantiate(Resources.Load("CinematicImages/pnlPictureCinematic", typeof(GameObject)), Vector3.zero , Quaternion.identity);
        cinematicPicture.transform.parent = pnlCinematicPictureParent;

        RectTransform rectTransform = cinematicPicture.GetComponent<RectTransform>();
        rectTransform.sizeDelta = Vector2.zero;
        rectTransform.anchoredPosition = Vector2.zero;
        
        PictureCinematic_v2 pictureCinematic = cinematicPicture.GetComponent<PictureCinematic_v2>();
        pictureCinematic.StartMe();
    }
#endregion

    #region rewarded video
    /// <summary>
    /// Sets lives to 3 outright rather than adding one. The flag makes later FadeOutRestart runs
    /// skip the ad logic and only show messages.
    /// </summary>
    public void RewardedVideoWatched()
    {
        rewardedWatched = true;
        GameManager.instance.leftLives = 3;
        DisplayGlobalMessage("You have been rewarded with 1 more life!");
    }
    #endregion

    #region throw counter
    /// <summary>
    /// Blocks only an ID that already has an entry of zero or less; an unseen ID is always allowed.
    /// </summary>
    public bool CanThrowItem(int idItem)
    {
        if (throwCounter.ContainsKey(idItem) && throwCounter[idItem] <= 0)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// An existing entry goes down by one, while an unseen ID is created with 1. For example,
    /// DisplayThrowCounter(5) first creates 2, and two ThrowItem(5) calls bring it to 0, after
    /// which CanThrowItem(5) returns false.
    /// </summary>
    public void ThrowItem(int idItem)
    {
        if (throwCounter.ContainsKey(idItem))
            throwCounter[idItem]--;
        else
            throwCounter.Add(idItem, 1);
    }

    /// <summary>
    /// Shows the label and creates an entry of 2 for an unseen ID, so the counter displays and
    /// starts from two throws.
    /// </summary>
    public void DisplayThrowCounter(int idItem)
    {
        lblThrowCounter.gameObject.SetActive(true);
        if (throwCounter.ContainsKey(idItem))
            lblThrowCounter.text = throwCounter[idItem].ToString();
        else
        {
            throwCounter.Add(idItem, 2);
            lblThrowCounter.text = throwCounter[idItem].ToString();
        }

    }
    #endregion

    #region when car sequence
    /// <summary>
    /// Hiding records each listed HUD element that is active and switches it off; showing
    /// reactivates only the recorded ones. The crosshair is always recorded. btnUse is hidden but
    /// not recorded, so it stays hidden after showing. Calling hide twice in a row rebuilds the
    /// list from what is still active, so elements hidden by the first call are not restored.
    /// </summary>
    public void ShowHideHud(bool flag)
    {
        if (flag == false)
        {
            allHidenBecauseCar = new List<GameObject>();
            allHidenBecauseCar.Add(crosshair);
            crosshair.SetActive(flag);
            if (cameraControl.gameObject.activeInHierarchy)
            {
                allHidenBecauseCar.Add(cameraControl.gameObject);
                cameraControl.gameObject.SetActive(flag);
            }
            if (btnBackFromKeyHole.gameObject.activeInHierarchy)
            {
                allHidenBecauseCar.Add(btnBackFromKeyHole.gameObject);
                btnBackFromKeyHole.gameObject.SetActive(flag);

            }
            if (btnBackFromHide.gameObject.activeInHierarchy)
            {
                allHidenBecauseCar.Add(btnBackFromHide.gameObject);
                btnBackFromHide.gameObject.SetActive(flag);
            }
            if (lblTime.gameObject.activeInHierarchy)
            {
                allHidenBecauseCar.Add(lblTime.gameObject);
                lblTime.gameObject.SetActive(flag);
            }
            if (btnTipsBack.gameObject.activeInHierarchy)
            {
                allHidenBecauseCar.Add(btnTipsBack.gameObject);
                btnTipsBack.gameObject.SetActive(flag);
            }
            if (clock.gameObject.activeInHierarchy)
            {
                allHidenBecauseCar.Add(clock.gameObject);
                clock.gameObject.SetActive(flag);
            }
            if (lblThrowCounter.gameObject.activeInHierarchy)
            {
                allHidenBecauseCar.Add(lblThrowCounter.gameObject);
                lblThrowCounter.gameObject.SetActive(flag);
            }
            btnUse.gameObject.SetActive(flag);

            // Thumb and Jump are looked up by name on each hide, since no field holds them.
            GameObject thumpObject = pnlHud.Find("Thumb").gameObject;
            if (thumpObject.activeInHierarchy)
            {
                allHidenBecauseCar.Add(thumpObject);
                thumpObject.SetActive(flag);
            }

            GameObject jumpObject = pnlHud.Find("Jump").gameObject;
            if (jumpObject.activeInHierarchy)
            {
                allHidenBecauseCar.Add(jumpObject);
                jumpObject.SetActive(flag);
            }
            
        }
        else
        {
            if (allHidenBecauseCar.Count > 0)
            {
                for (int i = 0; i < allHidenBecauseCar.Count; i++)
                {
                    allHidenBecauseCar[i].SetActive(true);
                }
            }
        }
    }

    #endregion
}
