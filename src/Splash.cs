/*
 * Persistent loading screen. Awake keeps one instance across scenes, finds the slider, tip and
 * progress label children, builds the tip list and hides itself. StartSplash shows it for a build
 * index and subscribes OnSceneLoaded. It then loads either through the StartAsync coroutine, which
 * mirrors AsyncOperation progress on the slider and label, or through a loop on a separate Thread.
 * OnSceneLoaded sets workDone and clears _threadRunning to end those loops, then hides the screen
 * again.
 */
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Splash : MonoBehaviour
{
    Coroutine coroutine;
    AsyncOperation async = null;

    Slider slProgress;
    List<string> allTips;
    Text tip;

    public bool hasText;
    public Text lblProgress;
    public bool separateThread;
    private Thread _loading;
    private bool _threadRunning;
    public bool hasTip = true, hasSlider = true;
    private bool workDone;

    private int levelLoading;

    public static readonly Queue<System.Action> ExecuteOnMainThread = new Queue<System.Action>();

    public static Splash _splashInstance = null;

    void Awake()
    {
        // The first instance wins; a later copy, such as one placed in a newly loaded scene,
        // destroys itself before any setup.
        if (_splashInstance != null && _splashInstance != this)
        {
            Destroy(this.gameObject);
            return;
        }

        _splashInstance = this;
        DontDestroyOnLoad(this.gameObject);

        // Requires a child named Slider; otherwise Find returns null and GetComponent throws.
        slProgress = transform.Find("Slider").GetComponent<Slider>();

        if (hasSlider)
        {
            // The 1 to 100 range matches the percentage written in StartAsync; a value of 0 is
            // clamped by the Slider to the minimum of 1.
            slProgress.minValue = 1; slProgress.maxValue = 100; slProgress.value = 0;
        }
        else
        {
            slProgress.gameObject.SetActive(false);
        }

        if (tip == null)
        {
            if (transform.Find("Tip") != null)
            {
                tip = transform.Find("Tip").GetComponent<Text>();
                // With zero sizeDelta the tip's rectangle is exactly the area between its anchors.
                RectTransform t = tip.GetComponent<RectTransform>();
                t.anchoredPosition = Vector2.zero;
                t.sizeDelta = Vector3.zero;
            }
            ConstructLoadingTips();
        }

        if (lblProgress == null)
        {
            lblProgress = transform.Find("lblProgress").GetComponent<Text>();
        }

        if (lblProgress != null)
        {
            if (hasText)
            {
                lblProgress.gameObject.SetActive(true);
            }
            else
            {
                lblProgress.gameObject.SetActive(false);
            }
        }
        // Starts hidden until StartSplash activates it.
        this.gameObject.SetActive(false);
    }

    public void StartSplash(int level)
    {
        // A level of -1 means there is nothing to load, and the screen stays hidden.
        if (level == -1) return;

        this.levelLoading = level;
        this.gameObject.SetActive(true);

        // Added on each start and removed in OnSceneLoaded, so each load gets a single callback.
        SceneManager.sceneLoaded += OnSceneLoaded;

        // This object's AudioListener is enabled only when loading from build index 0; StartAsync
        // disables it after the load.
        if (Application.loadedLevel == 0) GetComponent<AudioListener>().enabled = true;

        if (separateThread)
        {
            if (hasTip)
            {
                DisplayTip();
            }

            // The threaded path uses BelowNormal background priority, while StartAsync uses High.
            Application.backgroundLoadingPriority = UnityEngine.ThreadPriority.BelowNormal;
            _loading = new Thread(LoadingThread);
            _loading.Start();
        }
        else
        {
            // Stops a previous load coroutine so two never run at once.
            if (coroutine != null) StopCoroutine(coroutine);
            coroutine = StartCoroutine(StartAsync());
        }
    }

    /// <summary>
    /// Spins without yielding until workDone is set or _threadRunning is cleared by StartAsync or
    /// OnSceneLoaded.
    /// </summary>
    void StartAsyncFunc()
    {
        _threadRunning = true;
        workDone = false;

        while (_threadRunning && !workDone)
        {
        }

        _threadRunning = false;
    }

    public IEnumerator StartAsync()
    {
        if (hasTip)
        {
            DisplayTip();
        }

        if (hasSlider)
        {
            slProgress.value = 0;
        }

        if (hasText)
        {
            lblProgress.text = "Loading...";
        }

        Application.backgroundLoadingPriority = UnityEngine.ThreadPriority.High;

        async = new AsyncOperation();

        if (hasSlider)
        {
            slProgress.value = 0;
        }

        // With scene activation allowed, progress rises to 0.9 while loading, and isDone becomes
        // true only after activation.
        async = SceneManager.LoadSceneAsync(levelLoading);

        if (!hasText && lblProgress != null)
        {
            lblProgress.gameObject.SetActive(false);
        }

        while (!async.isDone)
        {
            if (hasSlider)
            {
                if (async != null)
                {
                    if (hasText)
                    {
                        // For example, progress 0.456 rounds 45.6 to 46 and shows "Loading...46
                        // %".
                        lblProgress.text = "Loading..." + Mathf.Round(async.progress * 100) + " %";
                    }

                    slProgress.value = Mathf.Round(async.progress * 100);

                    // Async progress stays at 0.9 until activation, so from 0.9 the bar is set to
                    // 100 instead of stopping at 90.
                    if (async.progress >= 0.9f)
                    {
                        slProgress.value = 100;
                    }
                }
            }
            else
            {
                if (hasText)
                {
                    lblProgress.text = "Loading..." + Mathf.Round(async.progress * 100) + " %";
                }
            }

            yield return null;
        }

        while (!async.isDone)
        {
            yield return null;
        }

        GetComponent<AudioListener>().enabled = false;

        workDone = true;
        StopCoroutine(StartAsync());

        // Calls StartLevel by name after half a second.
        Invoke("StartLevel", 0.5f);
    }

    /// <summary>
    /// Each pass resets the UI and calls Application.LoadLevel, until OnSceneLoaded sets workDone
    /// or clears _threadRunning.
    /// </summary>
    void LoadingThread()
    {
        _threadRunning = true;
        workDone = false;

        while (_threadRunning && !workDone)
        {
            if (hasSlider)
            {
                slProgress.value = 0;
            }

            if (hasText)
            {
                lblProgress.text = ("Loading...");
            }

            if (hasSlider)
            {
                slProgress.value = 0;
            }

            Application.LoadLevel(levelLoading);

            if (!hasText)
            {
                if (lblProgress != null)
                {
                    lblProgress.gameObject.SetActive(false);
                }
            }
            else
            {
                lblProgress.text = "Loading...";
            }
        }
        GetComponent<AudioListener>().enabled = false;
    }

    /// <summary>
    /// "Remove Ads" is added first only when Constants.TIME_LIMITATION is set, which shifts every
    /// later tip's index by one.
    /// </summary>
    void ConstructLoadingTips()
    {
        allTips = new List<string>();
        if (Constants.TIME_LIMITATION) allTips.Add("Remove Ads");
        allTips.Add("Watch ads and earn extra lives");
        allTips.Add("Find Brother Charlie");
        allTips.Add("Use crafting machine to create items");
        allTips.Add("Hit the Clown with wrench.");
        allTips.Add("All windows are secured. Clown will always come if you break windows.");
        allTips.Add("Stay away from the bear. He alarms clown");
        allTips.Add("Raven will help if you feed him");
        allTips.Add("Guides will tell you which items to craft");
        allTips.Add("Find Doll Head");
        allTips.Add("Look for the guide in a hidden basement");
        allTips.Add("Hungry Raven will alarm Clown");
        allTips.Add("Shoot the bear");
        allTips.Add("Craft Gun");
        allTips.Add("Craft Key");
        allTips.Add("Explore every room in the house.");
        allTips.Add("Save Charlie.");
    }

    void DisplayTip()
    {
        if (tip != null) tip.text = GetRandomTip();
    }

    /// <summary>
    /// A random tip is picked only while no lastTip key is stored. Once the key exists, tips
    /// advance in order and wrap: with 17 tips, a stored 16 gives 17, which is out of range, so 0
    /// is stored and shown.
    /// </summary>
    string GetRandomTip()
    {
        if (allTips == null || allTips.Count == 0)
            return string.Empty;

        int index = -1;

        //make sure we don;t have same tip immediately after it was showen
        if (PlayerPrefs.HasKey("lastTip"))
        {
            index = PlayerPrefs.GetInt("lastTip") + 1;
            if (index >= allTips.Count || index < 0) index = 0;
        }

        //it was not found
        if (index == -1)
            index = UnityEngine.Random.Range(0, allTips.Count);

        PlayerPrefs.SetInt("lastTip", index);

        return allTips[index];
    }

    /// <summary>
    /// SceneManager calls this after the new scene loads.
    /// </summary>
    void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        _threadRunning = false;
        workDone = true;

        SceneManager.sceneLoaded -= OnSceneLoaded;

        // Frees assets that are no longer referenced after the switch.
        Resources.UnloadUnusedAssets();

        if (separateThread)
        {
            // Blocks until the loading thread returns; the flags set above end its loop.
            _loading.Join();
        }

        async = null;
        transform.gameObject.SetActive(false);
    }
}
