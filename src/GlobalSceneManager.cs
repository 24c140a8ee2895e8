/*
 * Keeps one persistent scene loader that records where each load came from and lets GoBack return
 * along that trail. LoadScene pushes the active build index onto a stack and starts an
 * asynchronous load, while GoBack pops and loads without pushing, so repeated back steps walk
 * further back. A busy flag, set once a load begins and cleared by the sceneLoaded callback, makes
 * calls during a load return without effect. The callback also keeps CurrentSceneIndex in step
 * with the loaded scene, which EscapeMenu2 uses for relative navigation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GlobalSceneManager : MonoBehaviour
{
    private static GlobalSceneManager instance;
    /// <summary>
    /// Build indices of scenes left through LoadScene; GoBack pops from the top, so back navigation
    /// is last in, first out.
    /// </summary>
    private Stack<int> sceneHistory = new Stack<int>();

    public static GlobalSceneManager Instance
    {
        get => instance;
        private set => instance = value;
    }

    public int CurrentSceneIndex { get; private set; }

    [SerializeField] private bool useLoadingScreen = true;
    [SerializeField] private GameObject loadingScreenPrefab;
    /// <summary>
    /// Seconds for a full fade; FadeOut and FadeIn advance with unscaled time, so a Time.timeScale
    /// of 0 does not stall them.
    /// </summary>
    [SerializeField] private float fadeDuration = 1.0f;
    [SerializeField] private float loaderDelayThreshold = 0.5f;
    
    [Tooltip("Time to wait after scene load before hiding loading screen")]
    [SerializeField] private float loadingScreenHideDelay = 1.0f;

    private GameObject currentLoadingScreen;
    private CanvasGroup fadeCanvasGroup;
    private Camera mainCamera;

    private bool isLoadingScene;

    private void Awake()
    {
        // The first instance registers the sceneLoaded callback and reads the starting index; a
        // later duplicate destroys itself before touching either.
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
            
            Debug.Log("GlobalSceneManager Initialized.");
            
            SceneManager.sceneLoaded += OnSceneLoaded;
            CurrentSceneIndex = SceneManager.GetActiveScene().buildIndex;

            if (loadingScreenPrefab != null)
            {
                InitializeLoadingScreen();
            }
        }
        else
        {
            Debug.Log("Duplicate GlobalSceneManager detected. Destroying duplicate.");
            Destroy(gameObject);
        }
    }

    private void InitializeLoadingScreen()
    {
        // The overlay is created once at the scene root, hidden with alpha 0, and kept across
        // loads by its own DontDestroyOnLoad call.
        currentLoadingScreen = Instantiate(loadingScreenPrefab);
        fadeCanvasGroup = currentLoadingScreen.GetComponent<CanvasGroup>();

        Canvas canvas = currentLoadingScreen.GetComponent<Canvas>();
        if (canvas != null)
        {
            canvas.renderMode = RenderMode.ScreenSpaceOverlay;
            canvas.pixelPerfect = false;
            canvas.sortingOrder = 9999;
        }

        fadeCanvasGroup.alpha = 0f;
        currentLoadingScreen.SetActive(false);

        DontDestroyOnLoad(currentLoadingScreen);
    }

    private void OnDestroy()
    {
        // Only the registered instance unsubscribes and removes the overlay, so destroying a
        // duplicate leaves the live instance's callback in place.
        if (Instance == this)
        {
            SceneManager.sceneLoaded -= OnSceneLoaded;

            if (currentLoadingScreen != null)
            {
                Destroy(currentLoadingScreen);
            }
        }
    }

    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        CurrentSceneIndex = scene.buildIndex;
        Debug.Log($"Scene loaded: {scene.name} (build index: {scene.buildIndex}). Updated CurrentSceneIndex.");
        
        // Clearing the busy flag here re-enables LoadScene and GoBack once Unity reports the new
        // scene loaded.
        isLoadingScene = false;
        
        mainCamera = Camera.main;
        
        System.GC.Collect();
    }

    public void LoadScene(int sceneIndex)
    {
        // A request made during a running load is dropped, not queued, and leaves the history
        // unchanged.
        if (isLoadingScene)
        {
            return;
        }

        // The scene being left is pushed first: after loads 0 to 3 to 5 the stack holds 3 on top
        // of 0, and GoBack returns to 3.
        int currentSceneIndex = SceneManager.GetActiveScene().buildIndex;
        sceneHistory.Push(currentSceneIndex);

        MouseCursor.Instance.HardResetCursor();

        Debug.Log($"Starting asynchronous load of scene index {sceneIndex} from current scene index {currentSceneIndex}.");
        StartCoroutine(LoadSceneAsync(sceneIndex));
    }

    public void LoadScene(string sceneName)
    {
        if (isLoadingScene)
        {
            return;
        }
        
        int currentSceneIndex = SceneManager.GetActiveScene().buildIndex;
        sceneHistory.Push(currentSceneIndex);

        MouseCursor.Instance.HardResetCursor();

        Debug.Log($"Starting asynchronous load of scene '{sceneName}' from current scene index {currentSceneIndex}.");
        StartCoroutine(LoadSceneAsync(sceneName));
    }

    /// <summary>
    /// Asynchronously load the scene using a generic identifier of type T (int or string).
    /// </summary>
    private IEnumerator LoadSceneAsync<T>(T sceneIdentifier)
    {
        Debug.Log($"Beginning asynchronous load for scene: {sceneIdentifier}");
        
        AsyncOperation asyncOp = null;

        // T is checked at run time; the cast through object is what lets a generic value become
        // int or string for SceneManager.LoadSceneAsync.
        if (typeof(T) == typeof(int))
        {
            asyncOp = SceneManager.LoadSceneAsync((int)(object)sceneIdentifier);
        }
        else if (typeof(T) == typeof(string))
        {
            asyncOp = SceneManager.LoadSceneAsync((string)(object)sceneIdentifier);
        }
        else
        {
            Debug.LogError("Scene identifier must be of type int or string.");
            yield break;
        }

        asyncOp.allowSceneActivation = true;
        // The flag is set only after a load has started, so the unsupported-type branch leaves it
        // false.
        isLoadingScene = true;
        
        while (!asyncOp.isDone)
        {
            yield return null;
        }
    }

    private IEnumerator FadeOut()
    {
        if (fadeCanvasGroup == null) yield break;
        
        fadeCanvasGroup.alpha = 0f;
        float timer = 0f;
        
        // With fadeDuration 1.0, after 0.5 seconds alpha is 0.5; with a duration of 0 or less the
        // loop is skipped and alpha jumps straight to 1.
        while (timer < fadeDuration)
        {
            fadeCanvasGroup.alpha = Mathf.Lerp(0f, 1f, timer / fadeDuration);
            timer += Time.unscaledDeltaTime;
            yield return new WaitForEndOfFrame();
        }
        
        fadeCanvasGroup.alpha = 1f;
    }

    private IEnumerator FadeIn()
    {
        if (fadeCanvasGroup == null) yield break;
        
        fadeCanvasGroup.alpha = 1f;
        float timer = 0f;
        
        while (timer < fadeDuration)
        {
            // Mirror of FadeOut: with fadeDuration 1.0 and 0.25 seconds elapsed, alpha is 0.75.
            fadeCanvasGroup.alpha = Mathf.Lerp(1f, 0f, timer / fadeDuration);
            timer += Time.unscaledDeltaTime;
            yield return new WaitForEndOfFrame();
        }
        
        fadeCanvasGroup.alpha = 0f;
    }

    public void GoBack()
    {
        if (isLoadingScene)
        {
            return;
        }

        // With an empty history, as at startup or after every earlier scene has been popped,
        // nothing loads and only a log line is written.
        if (sceneHistory.Count > 0)
        {
            int previousScene = sceneHistory.Pop();
            Debug.Log($"Starting asynchronous navigation back to scene index {previousScene}.");
            
            // Calls LoadSceneAsync directly rather than LoadScene, so the current scene is not
            // pushed and stepping back cannot bounce between two scenes.
            StartCoroutine(LoadSceneAsync(previousScene));
        }
        else
        {
            Debug.Log("No previous scene available for back navigation.");
        }
    }
}
