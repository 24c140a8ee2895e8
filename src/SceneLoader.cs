using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoader : MonoBehaviour
{
    [Header("Trigger Settings")]
    [Tooltip("Automatically trigger the scene load on Start if true.")]
    [SerializeField] private bool triggerLoadScene = true;

    [Header("Auto-Load Settings")]
    [Tooltip("Number of scenes to jump ahead when auto-loading. Set to 0 to disable auto-loading.")]
    [SerializeField] private int jump = 1;

    [Header("Key Input Settings")]
    [Tooltip("If enabled, pressing any key will load the next scene (using current scene index + 1).")]
    [SerializeField] private bool enableAnyKeyLoad;

    [Header("Scene Selection")]
    [Tooltip("Explicit name of the next scene to load. Takes priority over build index if provided.")]
    [SerializeField] private string nextSceneName = "";
    [Tooltip("Explicit build index of the next scene to load (used if scene name is not provided).")]
    [SerializeField] private int nextSceneIndex = -1;

    [Header("Loading Settings")]
    [Tooltip("Delay (in seconds) before loading the next scene. Set to 0 for immediate loading.")]
    [SerializeField] private float delay = 0f;

    void Start()
    {
        if (triggerLoadScene)
        {
            LoadNextScene();
        }
    }

    void Update()
    {
        // Exclude certain inputs (mouse buttons and ESC) from triggering scene load.
        if (enableAnyKeyLoad && Input.anyKeyDown &&
            !Input.GetMouseButtonDown(0) &&
            !Input.GetMouseButtonDown(1) &&
            !Input.GetMouseButtonDown(2) &&
            !Input.GetKeyDown(KeyCode.Escape))
        {
            // Directly load the next scene (assumes this script attempts to load the next scene in the build order)
            if (GlobalSceneManager.Instance != null)
            {
                // Ignores jump, nextSceneName and nextSceneIndex; any key always moves exactly one
                // scene forward.
                GlobalSceneManager.Instance.LoadScene(GlobalSceneManager.Instance.CurrentSceneIndex + 1);
            }
            else
            {
                int currentSceneIndex = SceneManager.GetActiveScene().buildIndex;
                // Fallback when no GlobalSceneManager is present. Past the last build index this
                // load fails.
                SceneManager.LoadScene(currentSceneIndex + 1);
            }
        }
    }

    /// <summary>
    /// Loads the next scene either after a delay or immediately.
    /// </summary>
    public void LoadNextScene()
    {
        // Zero or negative delay loads in the same frame, which from Start means before the first
        // frame renders.
        if (delay <= 0f)
        {
            LoadSceneNow();
        }
        else
        {
            StartCoroutine(LoadSceneAfterDelay());
        }
    }

    private IEnumerator LoadSceneAfterDelay()
    {
        // Scaled time, so a time scale of 0 holds the load indefinitely.
        yield return new WaitForSeconds(delay);
        LoadSceneNow();
    }

    /// <summary>
    /// Determines scene loading based on the following priority:
    /// 1. If a scene name is provided, use it.
    /// 2. Else if a valid (non-negative) scene index is provided, use it.
    /// 3. Else if the jump value is greater than 0, calculate from the current scene build index.
    /// 4. Otherwise, log an error.
    /// </summary>
    private void LoadSceneNow()
    {
        if (!string.IsNullOrEmpty(nextSceneName))
        {
            if (GlobalSceneManager.Instance != null)
            {
                GlobalSceneManager.Instance.LoadScene(nextSceneName);
            }
            else
            {
                SceneManager.LoadScene(nextSceneName);
            }
        }
        else if (nextSceneIndex >= 0)
        {
            if (GlobalSceneManager.Instance != null)
            {
                GlobalSceneManager.Instance.LoadScene(nextSceneIndex);
            }
            else
            {
                SceneManager.LoadScene(nextSceneIndex);
            }
        }
        else if (jump > 0)
        {
            int currentSceneIndex = SceneManager.GetActiveScene().buildIndex;
            // Example: current index 2 with jump 3 loads index 5; no check is made against the
            // build list size.
            int nextIndex = currentSceneIndex + jump;
            if (GlobalSceneManager.Instance != null)
            {
                GlobalSceneManager.Instance.LoadScene(nextIndex);
            }
            else
            {
                SceneManager.LoadScene(nextIndex);
            }
        }
        else
        {
            Debug.LogError("SceneLoader: No valid next scene specified. Provide a scene name, a valid scene index, or set jump > 0 for auto-loading.");
        }
    }
}
