/*
 * Drives a pause menu opened with the Escape key and routes its buttons to scene loads through
 * GlobalSceneManager. Awake keeps one instance and links an Activity2Part2 or, failing that, an
 * Activity2Part3 from the scene. Opening or closing the menu calls that script's PauseGame or
 * ResumeGame, or sets Time.timeScale directly when none was found or the call throws. Navigation
 * actions check the target against the build settings and set Time.timeScale back to 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class EscapeMenu2 : MonoBehaviour
{


    [SerializeField] private GameObject escapeMenuUI;
    public bool isMenuActive = false;
    public bool isGameOver = false;
    /// <summary>
    /// Read once when the component is constructed, so it holds whatever
    /// GlobalSceneManager.Instance was at that moment; ToggleEscapeMenu returns early while it is
    /// null.
    /// </summary>
    private GlobalSceneManager globalSceneManagerInstance = GlobalSceneManager.Instance;
    public static EscapeMenu2 Instance { get; private set; }

    // Reference to any MonoBehaviour that has PauseGame and ResumeGame methods
    private MonoBehaviour activityScript;

    private void Awake()
    {
        // A second copy destroys its GameObject and returns before FindActivityScript, so only the
        // first copy links an activity script.
        if (Instance != null)
        {
            Destroy(this.gameObject);
            return;
        }
        else
        {
            Instance = this;
        }
        FindActivityScript();
    }

    private void Update()
    {
        // Escape is ignored while isGameOver is set, so a game-over menu cannot be closed from the
        // keyboard.
        if (Input.GetKeyDown(KeyCode.Escape) && !isGameOver)
        {
            ToggleEscapeMenu();
        }
    }

    private void ToggleEscapeMenu()
    {
        if (escapeMenuUI == null)
        {
            Debug.LogError("escapeMenuUI is not assigned in the Inspector!");
            return;
        }

        if (globalSceneManagerInstance == null)
        {
            Debug.LogError("globalSceneManagerInstance is null!");
            return;
        }

        // The flag flips first so the cursor, the panel and the pause call below all act on the
        // new state.
        isMenuActive = !isMenuActive;
        if (MouseCursor.Instance != null) {
            MouseCursor.Instance.ToggleEscape(isMenuActive);
        }

        escapeMenuUI.SetActive(isMenuActive);

        // Call PauseGame or ResumeGame on the activity script
        if (activityScript != null)
        {
            try
            {
                if (isMenuActive)
                {
                    if (activityScript is Activity2Part2 activity2Part2)
                    {
                        activity2Part2.PauseGame();
                    }
                    else if (activityScript is Activity2Part3 activity2Part3)
                    {
                        activity2Part3.PauseGame();
                    }
                }
                else
                {
                    if (activityScript is Activity2Part2 activity2Part2)
                    {
                        activity2Part2.ResumeGame();
                    }
                    else if (activityScript is Activity2Part3 activity2Part3)
                    {
                        activity2Part3.ResumeGame();
                    }
                }
            }
            catch (System.Exception ex)
            {
                // If PauseGame or ResumeGame throws, time scale is set directly: 0 freezes the
                // game while the menu is open, 1 resumes it.
                Debug.LogError($"Error in PauseGame/ResumeGame: {ex.Message}");
                // Fallback to manual time scale control if needed
                Time.timeScale = isMenuActive ? 0 : 1;
            }
        }
        else
        {
            Debug.LogWarning("No activityScript found, using Time.timeScale");
            // Fallback if no script found
            Time.timeScale = isMenuActive ? 0 : 1;
        }

        // Closing the menu with Escape also reloads the current scene through ActionRetry (offset
        // 0), which sets Time.timeScale to 1 whatever ResumeGame did.
        if (!isMenuActive)
        {
            ActionRetry();
        }
    }

    /// <summary>
    /// Both flags follow the argument: true shows the menu, pauses and blocks Escape; false hides
    /// it, does not call ResumeGame, and takes the else branch that sets Time.timeScale to 1.
    /// </summary>
    public void ToggleEscapeMenuGameOver(bool _isGameOver)
    {
        isGameOver = _isGameOver;
        isMenuActive = _isGameOver;
        escapeMenuUI?.SetActive(isMenuActive);

        if (MouseCursor.Instance != null)
        {
            MouseCursor.Instance.ToggleEscape(isMenuActive);
        }

        // Call PauseGame or ResumeGame on the activity script
        if (activityScript != null && isMenuActive)
        {
            if (activityScript is Activity2Part2 activity2Part2)
            {
                activity2Part2.PauseGame();
            }
            else if (activityScript is Activity2Part3 activity2Part3)
            {
                activity2Part3.PauseGame();
            }
        }
        else
        {
            // Fallback if no script found
            Time.timeScale = isMenuActive ? 0 : 1;
        }

    }

    /// <summary>
    /// Loads the home scene by name directly, without going through LoadSceneWithValidation.
    /// </summary>
    public void ActionHome()
    {
        Debug.Log("Home Pressed");
        MouseCursor.Instance.HardResetCursor();
        globalSceneManagerInstance.LoadScene("03_HomeScreen");
        Time.timeScale = 1;
    }

    public void ActionRetry()
    {
        this.NavigateScene(0);
        Time.timeScale = 1;
    }

    /// <summary>
    /// Negative gaps step back in build order: current index 5 with gap -1 targets index 4.
    /// </summary>
    public void ActionPrevious(int gap = -1)
    {
        NavigateScene(gap);
        Time.timeScale = 1;
    }

    /// <summary>
    /// From the last build index, gap 1 is out of range, so only a warning is logged and no scene
    /// loads.
    /// </summary>
    public void ActionSkip(int gap = 1)
    {
        NavigateScene(gap);
        Time.timeScale = 1;
    }

    public void ActionLoadSceneByName(string sceneName)
    {
        LoadSceneWithValidation(sceneName);
        Time.timeScale = 1;
    }

    public void ActionLoadSceneById(int sceneIndex)
    {
        LoadSceneWithValidation(sceneIndex);
        Time.timeScale = 1;
    }

    public void ActionLoadSceneByGap(int sceneGap = 0)
{
    NavigateScene(sceneGap);
    Time.timeScale = 1;
}

    /// <summary>
    /// The first type found wins, so if both exist in the scene only Activity2Part2 is linked.
    /// </summary>
    private void FindActivityScript()
    {
        // Find any MonoBehaviour with the PauseGame and ResumeGame methods
        activityScript = FindObjectOfType<Activity2Part2>();
        if (activityScript != null)
        {
            Debug.Log("Activity2Part2 script found and linked to EscapeMenu2.");
            return;
        }

        activityScript = FindObjectOfType<Activity2Part3>();
        if (activityScript != null)
        {
            Debug.Log("Activity2Part3 script found and linked to EscapeMenu2.");
            return;
        }

        Debug.LogWarning("No Activity2Part2 or Activity2Part3 script found in the scene. Pause functionality may be limited.");
    }

    private void NavigateScene(int offset)
    {
        // Offsets are relative to CurrentSceneIndex, which GlobalSceneManager updates on each
        // scene load, not to its history stack.
        int targetSceneIndex = globalSceneManagerInstance.CurrentSceneIndex + offset;
        if (IsSceneIndexValid(targetSceneIndex))
        {
            LoadSceneWithValidation(targetSceneIndex);
        }
        else
        {
            Debug.LogWarning($"Cannot navigate to scene with index: {targetSceneIndex}");
        }
    }

    private void LoadSceneWithValidation(string sceneName)
    {
        if (IsSceneValid(sceneName))
        {
            Debug.Log("Loading scene by name: " + sceneName);
            globalSceneManagerInstance.LoadScene(sceneName);
        }
        else
        {
            Debug.LogError("Scene name '" + sceneName + "' is not found in build settings.");
        }
    }

    private void LoadSceneWithValidation(int sceneIndex)
    {
        if (IsSceneIndexValid(sceneIndex))
        {
            Debug.Log($"Loading scene by id: {sceneIndex}");
            globalSceneManagerInstance.LoadScene(sceneIndex);
        }
        else
        {
            Debug.LogError($"Scene index {sceneIndex} is out of range.");
        }
    }

    /// <summary>
    /// Compares against each build scene's file name without extension, so a path ending in
    /// Menu.unity matches "Menu"; the match is case-sensitive.
    /// </summary>
    private bool IsSceneValid(string sceneName)
    {
        for (int i = 0; i < UnityEngine.SceneManagement.SceneManager.sceneCountInBuildSettings; i++)
        {
            string scenePath = UnityEngine.SceneManagement.SceneUtility.GetScenePathByBuildIndex(i);
            string sceneNameInBuild = System.IO.Path.GetFileNameWithoutExtension(scenePath);
            if (sceneNameInBuild == sceneName)
            {
                return true;
            }
        }
        return false;
    }

    private bool IsSceneIndexValid(int index)
    {
        // Valid indices run from 0 to sceneCountInBuildSettings - 1; with 10 scenes, index 10 is
        // rejected.
        return index >= 0 && index < UnityEngine.SceneManagement.SceneManager.sceneCountInBuildSettings;
    }

}
