using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads the easy, medium or hard scene of an activity and lets arrow keys step between them.
/// </summary>
public class LevelManager : MonoBehaviour
{
    [SerializeField] private string easyLevel;
    [SerializeField] private string mediumLevel;
    [SerializeField] private string hardLevel;

    public static LevelManager Instance { get; private set; }

    public enum SceneLevels
    {
        EASY,
        MEDIUM,
        HARD
    }

    /// <summary>
    /// Starts at MEDIUM, so the first key press moves to EASY or HARD.
    /// </summary>
    [SerializeField] private SceneLevels currentSceneLevel = SceneLevels.MEDIUM;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            // A duplicate does not subscribe: its OnDestroy would not unsubscribe it, because
            // Instance is not it.
            Destroy(gameObject);
            return;
        }

        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    private void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
            SceneManager.sceneLoaded -= OnSceneLoaded;
        }
    }

    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        // Check if the loaded scene is not in the specified range of build indices
        // This allows developers to scene-load test certain new scenes without polluting the SceneLevels with indices it doesn't belong in
        if (scene.buildIndex < 4 || scene.buildIndex > 19)
        {
            // Unsubscribe from the sceneLoaded event to prevent the LevelManager from being destroyed next time scene loads again
            SceneManager.sceneLoaded -= OnSceneLoaded;

            // Destroy the LevelManager GameObject
            StartCoroutine(DestroyNextFrame());
        }
    }

    private IEnumerator DestroyNextFrame()
    {
        // Delay destruction by one frame
        yield return null;
        // Destroy the LevelManager GameObject
        Destroy(gameObject);
    }

    private void Update()
    {
        // Down arrow raises the level (EASY to MEDIUM to HARD) and up arrow lowers it.
        if (Input.GetKeyDown(KeyCode.DownArrow)) // Upgrade level
        {
            ChangeLevel(1);
        }
        else if (Input.GetKeyDown(KeyCode.UpArrow)) // "downgrade" level
        {
            ChangeLevel(-1);
        }
    }

    private bool IsShiftHeld => Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift);

    private void ChangeLevel(int delta)
    {
        // Clamped to the enum range: HARD + 1 stays HARD and the unchanged check below skips the
        // reload.
        SceneLevels newLevel = (SceneLevels)Mathf.Clamp((int)currentSceneLevel + delta, (int)SceneLevels.EASY, (int)SceneLevels.HARD);

        if (newLevel != currentSceneLevel)
        {
            Debug.Log($"Selected level: {newLevel}");
            LoadLevel(newLevel);
        }
    }

    public void LoadLevel(SceneLevels level)
    {
        string sceneName;
        switch (level)
        {
            case SceneLevels.EASY:
                sceneName = easyLevel;
                break;

            case SceneLevels.MEDIUM:
                sceneName = mediumLevel;
                break;

            case SceneLevels.HARD:
                sceneName = hardLevel;
                break;

            default:
                throw new System.ArgumentOutOfRangeException(nameof(level), level, "Unknown scene level");
        }

        // The level is recorded even if GlobalSceneManager ignores the load because another one is
        // in progress.
        currentSceneLevel = level;
        GlobalSceneManager.Instance.LoadScene(sceneName);

        // Runs two seconds after the call in scaled time; if this object is destroyed by then, the
        // reset never happens.
        StartCoroutine(DelayedCursorReset());
    }

    private IEnumerator DelayedCursorReset()
{
    yield return new WaitForSeconds(2f);
    MouseCursor.Instance.HardResetCursor();
}

    public void LoadEasyLevel() => LoadLevel(SceneLevels.EASY);
    public void LoadMediumLevel() => LoadLevel(SceneLevels.MEDIUM);
    public void LoadHardLevel() => LoadLevel(SceneLevels.HARD);
}
