/*
 * Runs the main-menu UI. Awake finds panels and buttons by child name, restores difficulty and
 * unlock state from PlayerPrefs, and shows a message based on how the last game ended. Start then
 * wires the button clicks. Screens switch by toggling each panel's active flag, and opening
 * settings pauses the game through Time.timeScale. Purchases go through Shop: the Buy button asks
 * the shop to purchase, Shop raises onItemBought, and PurchaseReceived unlocks the game when the
 * unlock SKU arrives. State shared across scenes lives in the static Constants fields.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;

public class GUIMain : MonoBehaviour
{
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
  private Button cxbNormal;
  private Button cxbHard;

  [HideInInspector]
  public Button btnBackFromKeyHole;
  [HideInInspector]
  public Button btnBackFromHide;

  private GameObject backgroundImage;
  private GameObject mainMenuCamera;

  private Shop shop;

  private GoogleAds ads;

  void Awake()
  {
    // Every later step depends on these lookups, so they must run first. SetDifficultyMain needs
    // the checkboxes, UnlockGameResponce needs btnBuy and btnRestore, and a missing child name
    // fails here.
    pnlMainMenu = transform.Find("pnlMainMenu");
    pnlSettings = pnlMainMenu.Find("pnlSettings");
    pnlMain = pnlMainMenu.Find("pnlMain");
    pnlTips = pnlMainMenu.Find("pnlTips");

    btnSettings = pnlMain.Find("btnSettings").GetComponent<Button>();
    btnPlay = pnlMain.Find("btnPlay").GetComponent<Button>();
    btnBuy = pnlMain.Find("btnBuy").GetComponent<Button>();
    btnRestore = pnlMain.Find("btnRestore").GetComponent<Button>();
    btnTips = pnlMain.Find("btnTips").GetComponent<Button>();
    btnSettingsBack = pnlSettings.Find("btnBack").GetComponent<Button>();
    backgroundImage = transform.Find("Background").gameObject;
    mainMenuCamera = pnlMainMenu.Find("Camera").gameObject;
    btnTipsBack = pnlTips.Find("btnBack").GetComponent<Button>();

    cxbNormal = pnlMain.Find("cxbNormal").GetComponent<Button>();
    cxbHard = pnlMain.Find("cxbHard").GetComponent<Button>();

    if(!PlayerPrefs.HasKey("Difficulty"))
    {
      // On first launch the current static default is applied and then written to PlayerPrefs, so
      // later launches take the else branch.
      SetDifficultyMain((int)Constants.DIFFICULTY);
    }
    else
    {
      SetDifficultyMain(PlayerPrefs.GetInt("Difficulty"));
    }

    if (PlayerPrefs.HasKey("unlockedGame") && PlayerPrefs.GetInt("unlockedGame") == 1)
    {
      // This runs before the TIME_LIMITATION check below. That check then sees false and hides the
      // Buy and Restore buttons.
      UnlockGameResponce();
    }

    if (Constants.TIME_LIMITATION)
    {
      btnBuy.gameObject.SetActive(true);
      btnRestore.gameObject.SetActive(true);
    }
    else
    {
      btnBuy.gameObject.SetActive(false);
      btnRestore.gameObject.SetActive(false);
    }
    ads = GetComponent<GoogleAds>();

    pnlNotificationGlobal = transform.Find("pnlNotificationGlobal").gameObject;
    lblNotificationGlobal = pnlNotificationGlobal.transform.Find("lblNotification").GetComponent<Text>();
    pnlNotificationGlobal.SetActive(false);

    // FROM_GAME tells Awake how the previous game ended. Each failure case shows a message and may
    // request an interstitial ad.
    switch (Constants.FROM_GAME)
    {
        case GameState.none:
            break;
        case GameState.fromGameTimer:
            if (Constants.HAS_ADS)
            {
                ads.RequestInterstitial();
            }
            string[] outOfTimeStrings = new string[] { "Use your time better", "Don't lose time", "Be quicker next time", "Time has passed and you failed!"};
            // The integer Random.Range excludes its upper bound, so the index is 0 to 3.
            this.DisplayGlobalMessage(outOfTimeStrings[UnityEngine.Random.Range(0, outOfTimeStrings.Length)]);
            break;
        case GameState.fromFiveLives:
            this.DisplayGlobalMessage("You didn't accomplish search in 5 tries");
            if (Constants.HAS_ADS)
            {
                ads.RequestInterstitial();
            }
            break;
        default:
            break;
    }

    // The shop is looked up after the switch. That is fine because the Buy and Restore handlers
    // use it only when clicked.
    shop = FindObjectOfType<Shop>();
    shop.onItemBought += PurchaseReceived;    
  }

  void Start ()
  {
    btnSettings.onClick.AddListener(delegate () { OpenSettingsPanel(true); });
    btnTips.onClick.AddListener(delegate () { Tips(true); });
    btnPlay.onClick.AddListener(delegate () { StartGame(); });
    // The item is resolved on each click, not when the listener is added.
    btnBuy.onClick.AddListener(delegate () { this.CallUnlockGame(btnBuy, shop.GetNonConsumableForName(Constants.SKU_ITEM_UNLOCK)); });
    btnRestore.onClick.AddListener(delegate () { this.RestoreTransactions(); });

    mainMenuCamera.SetActive(true);
    pnlSettings.gameObject.SetActive(false);

    AudioManager.instance.ChangeBackgroundSound("HELLO IT Main Menu");
  }

  //---- SetDifficultyMain

  public void SetDifficultyMain (int hardness)
  {
    // The int is cast straight to Hardnes. A value matching neither case still gets saved, but it
    // leaves both checkmarks as they were.
    Constants.DIFFICULTY = (Hardnes)hardness;

    PlayerPrefs.SetInt("Difficulty", hardness);
    
    switch(Constants.DIFFICULTY)
    {
      case Hardnes.Normal:
        cxbNormal.transform.Find("Background/Checkmark").GetComponent<Image>().enabled = true;
        cxbHard.transform.Find("Background/Checkmark").GetComponent<Image>().enabled = false;
      break;

      case Hardnes.Hard:
        cxbNormal.transform.Find("Background/Checkmark").GetComponent<Image>().enabled = false;
        cxbHard.transform.Find("Background/Checkmark").GetComponent<Image>().enabled = true;
      break;
    }

  }      

  //---- StartGame

  public void StartGame ()
  {
    pnlMainMenu.gameObject.SetActive(false);
    backgroundImage.SetActive(false);
    mainMenuCamera.SetActive(false);  
    Splash._splashInstance.StartSplash(1);   
  }
  
  //---- SettingsPanel

  public void OpenSettingsPanel (bool fromMain)
  {
    // This pauses everything on scaled time, including the notification fade, until
    // CloseSettingsPanel sets the scale back to 1.
    Time.timeScale = 0;
    if(fromMain)
    {
      pnlMain.gameObject.SetActive(false);
      pnlSettings.gameObject.SetActive(true);
      // Clearing first lets Back hold only the close handler for the current caller, so repeated
      // opens don't stack listeners.
      btnSettingsBack.onClick.RemoveAllListeners();
      btnSettingsBack.onClick.AddListener(delegate () { CloseSettingsPanel(true); });
    }
    else
    {
      pnlMainMenu.gameObject.SetActive(true);
      pnlMain.gameObject.SetActive(false);
      pnlSettings.gameObject.SetActive(true);      
      btnSettingsBack.onClick.RemoveAllListeners();
      btnSettingsBack.onClick.AddListener(delegate () { CloseSettingsPanel(false); });
    }
  }
  
  public void CloseSettingsPanel (bool fromMain)
  {
    Time.timeScale = 1;
    if(fromMain)
    {
      pnlMain.gameObject.SetActive(true);
      pnlSettings.gameObject.SetActive(false);
    }
    else        //  -  GAME INTERFACE - GOT HERE FROM GAME
    {
      pnlSettings.gameObject.SetActive(false);
      pnlMainMenu.gameObject.SetActive(false);
      pnlMain.gameObject.SetActive(false);
    }
  }    

  //---- Tips

  public void Tips (bool flag)
  {
    // Clearing up front means the open branch adds exactly one handler and the close branch leaves
    // Back with none.
    btnTipsBack.onClick.RemoveAllListeners();
    if (flag)
    {
      pnlMain.gameObject.SetActive(false);
      pnlTips.gameObject.SetActive(true);

      btnTipsBack.onClick.AddListener(delegate () { Tips(false); });
    }
    else
    {
      pnlMain.gameObject.SetActive(true);
      pnlTips.gameObject.SetActive(false);
    }
  }

  //---- Notification

  public void DisplayGlobalMessage (string msg)
  {
    pnlNotificationGlobal.SetActive(true);
    // A newer message replaces a running fade instead of overlapping it on the same label.
    if (notificationCoroutineGlobal != null)
    {
      StopCoroutine(notificationCoroutineGlobal);
    }
    notificationCoroutineGlobal = StartCoroutine(NotificationCoroutineGlobal(msg));
  }

  /// <summary>
  /// The message fades in over 2.5 seconds of scaled time, holds for 1 second, then fades out over
  /// about 2.5 seconds. For example, at timer 1.25 the alpha is 1.25 / 2.5 = 0.5.
  /// </summary>
  IEnumerator NotificationCoroutineGlobal (string msg)
  {
    float timer = 0.0f;
    float time = 2.5f;
    Color lblNotificationColor = lblNotificationGlobal.color;
    lblNotificationColor.a = 0.0f;
    lblNotificationGlobal.color = lblNotificationColor;
    lblNotificationGlobal.text = msg;

    while (time > timer)
    {
      timer = timer + Time.deltaTime;
      yield return new WaitForEndOfFrame();
      lblNotificationColor.a = Mathf.Lerp(0.0f, 1.0f, timer / time);
      lblNotificationGlobal.color = lblNotificationColor;
    }

    yield return new WaitForSeconds(1.0f);

    // Timer overshoots 2.5 slightly on the last fade-in frame. Lerp clamps its fraction to 1, so
    // alpha stays full until timer drops back below 2.5.
    while(timer > 0.0f)
    {
      timer = timer - Time.deltaTime;
      yield return new WaitForEndOfFrame();
      lblNotificationColor.a = Mathf.Lerp(0.0f, 1.0f, timer / time);
      lblNotificationGlobal.color = lblNotificationColor;
    }

    lblNotificationGlobal.text = string.Empty;
    pnlNotificationGlobal.SetActive(false);
  }

  /// <summary>
  /// These are declared here but assigned in Awake before the first DisplayGlobalMessage call.
  /// </summary>
  private GameObject pnlNotificationGlobal;
  private Text lblNotificationGlobal;
  private Coroutine notificationCoroutineGlobal;

  private void RestoreTransactions()
  {
    shop.RestoreTransactions();
  }

  private void CallUnlockGame(Button btn, InAppNonConsumable item)
  {
    shop.PurchaseNonConsumable(item.Sku_item);
  }

  /// <summary>
  /// The argument is the bought item's identifier. Only the unlock SKU changes state, and any other
  /// item just gets the message.
  /// </summary>
  public void PurchaseReceived (string purchaseAmount)
  {    
    DisplayGlobalMessage("Purchase of " + purchaseAmount + " was successfull");
    if (purchaseAmount == Constants.SKU_ITEM_UNLOCK)
    {
      UnlockGameResponce();
    }
  }

  public void UnlockGameResponce ()
  {
    // Saving the flag makes the next Awake unlock again without a purchase. Clearing the static
    // limits removes the timer and ads for the rest of this run.
    PlayerPrefs.SetInt("unlockedGame", 1);
    Constants.TIME_LIMITATION = false;
    Constants.HAS_ADS = false;
    btnBuy.gameObject.SetActive(false);
    btnBuy.onClick.RemoveAllListeners();
    btnRestore.gameObject.SetActive(false);
    btnRestore.onClick.RemoveAllListeners();
  }

  public void PrivacyPolicy()
  {
    Application.OpenURL("http://studio.example/Privacy-Policy-The-Clown.html");
  }
}
