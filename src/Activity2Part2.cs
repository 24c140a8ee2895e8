/*
 * Drives a timed cursor-tracing activity: after a countdown, the cursor is freed and warped to the
 * right. The player follows a short right path into a boundary, then a longer left path to an
 * orange hotspot, and success plays a sound and loads the next scene. The On… trigger callbacks
 * set public flags and swap which colour variant of each path is visible, while Update consumes
 * the leftBlackpath and nextScene flags once each. Leaving a path or the icon schedules a reload
 * after half a second, which the path and icon enter callbacks cancel through
 * CancelInvokeCoroutines.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.InputSystem;

public class Activity2Part2 : MonoBehaviour
{
    public bool onBlackRight;
    public bool leftBlackpath;
    public bool nextScene;
    /// <summary>
    /// one through six are progress latches set by the callbacks below: one marks the delayed
    /// left-path reveal as started, two that it finished, three that the cursor is inside the right
    /// green boundary, four that the hotspot was reached, five that the background was entered, and
    /// six that green-path exits are ignored.
    /// </summary>
    public bool one;
    public bool two;
    public bool three;
    public bool four;
    public bool five;
    public bool six;
    private MouseCursor mouseCursor;
    public AudioSource correct;
    public AudioClip clip;
    [SerializeField] private GameObject countDown; 
    [SerializeField] private GameObject dummyCursor;
    [SerializeField] private GameObject tickAnim;
    [SerializeField] private GameObject firstText;
    [SerializeField] private GameObject secondText;
    [SerializeField] private GameObject thirdText;
    [SerializeField] private GameObject fourthText;
    [SerializeField] private GameObject fifthText;
    [SerializeField] private GameObject orangehotspot;
    [SerializeField] private GameObject greenhotspot;
    [SerializeField] private GameObject rightGreenBoundary;
    [SerializeField] private GameObject centerIconOrange;
    [SerializeField] private GameObject startBoundary;
    [SerializeField] private GameObject centerIconGreen;
    
    [SerializeField] private GameObject[] ShortRightPath;
    [SerializeField] private GameObject[] LongLeftPath;
    [SerializeField] private GameObject pressAnyBtn;
    /// <summary>
    /// Indices into ShortRightPath and LongLeftPath, so each array must hold its black, green and
    /// red variants in that order.
    /// </summary>
    private const int BLACK_PATH = 0;
    private const int GREEN_PATH = 1;
    private const int RED_PATH = 2;
    private bool isPaused = false;
    /// <summary>
    /// Handles of pending delayed actions, kept so CancelInvokeCoroutines and the exit callbacks
    /// can stop them; each coroutine clears its own handle when it finishes.
    /// </summary>
    private Coroutine setCursorActiveCoroutine;
    private Coroutine restartSceneCoroutine;
    private Coroutine showBlackLeftPathAndTextCoroutine;

    void Start()
    {
        mouseCursor = MouseCursor.Instance;
        if (mouseCursor == null)
        {
            Debug.LogError("MouseCursor component not found in the scene!");
        }
        else
        {
            Debug.Log("MouseCursor found and assigned successfully.");
        }

        pressAnyBtn.SetActive(true);
        rightGreenBoundary.SetActive(false);
        SetActiveIcon(null);
        orangehotspot.SetActive(true);
        greenhotspot.SetActive(false);
        // The cursor stays locked and hidden, with the custom cursor off, until
        // SetCursorActiveAfterDelay calls SetCursorActive five seconds later.
        SetCursorState(CursorLockMode.Locked, false, false);
        setCursorActiveCoroutine = StartCoroutine(SetCursorActiveAfterDelay(5f));
        ShowText(firstText);
        HideLongLeftPath();
        HideShortRightPath();
        countDown.SetActive(true);
        tickAnim.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        // While paused, the flags below stay set and are handled on the first frame after
        // ResumeGame.
        if (isPaused) return;

        if (leftBlackpath)
        {
            HandleLeftBlackPath();
            // Cleared after one handling so the path logic runs once per request, not every frame.
            leftBlackpath = false;
        }

        if (nextScene)
        {
            correct.PlayOneShot(clip);
            tickAnim.SetActive(true);
            ShowGreenLeftPath();
            nextScene = false;
            // nextScene is cleared in the same frame, so the success sound and KeepHeadStraight
            // start only once.
            StartCoroutine(KeepHeadStraight());
        }

        
    }

    public void SetCursorActive()
    {
        dummyCursor.SetActive(false);
        ShowText(secondText);
        SetActiveIcon(centerIconGreen);
        SetCursorState(CursorLockMode.None, true, true);
        countDown.SetActive(false);

        if (Mouse.current != null)
        {
            // Integer arithmetic; on a 1920 by 1080 screen this warps to (1440, 540), three
            // quarters across and vertically centred.
            Mouse.current.WarpCursorPosition(new Vector2(3 * Screen.width / 4, Screen.height / 2));
        }

        ShowBlackRightPath();
    }

    public void Module2Activity2()
    {
        // Loads whichever scene follows the current one in the build order.
        GlobalSceneManager.Instance.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }
    public void HideLongLeftPath()
    {
        HidePath(LongLeftPath);
    }

    public void HideShortRightPath()
    {
        HidePath(ShortRightPath);
    }

    public void ShowGreenRightPath()
    {
        ShowPath(ShortRightPath, GREEN_PATH);
    }

    public void ShowBlackRightPath()
    {
        ShowPath(ShortRightPath, BLACK_PATH);
    }
    public void ShowRedRightPath()
    {
        ShowPath(ShortRightPath, RED_PATH);
    }

    public void ShowBlackLeftPath()
    {
        ShowPath(LongLeftPath, BLACK_PATH);
    }

    public void ShowGreenLeftPath()
    {
        ShowPath(LongLeftPath, GREEN_PATH);
    }

    public void ShowRedLeftPath()
    {
        ShowPath(LongLeftPath, RED_PATH);
    }
    public void ShowTextThree()
    {
        ShowText(fourthText);
        // Setting two is what lets OnRightGreenBoundaryEnter proceed, so the boundary has no
        // effect until this runs.
        two=true;
    }


    public void OnRightPathEnter()
    {
        ShowGreenRightPath();
        CancelInvokeCoroutines();
    }

    public void OnRightPathExit()
    {
        ShowRedRightPath();
        // Only one reload may be pending: the old timer is stopped before a new 0.5 second one
        // starts, and an enter callback within that half second cancels it.
        if (restartSceneCoroutine != null)
            StopCoroutine(restartSceneCoroutine);
        restartSceneCoroutine = StartCoroutine(RestartSceneAfterDelay(0.5f));
    }

    public void OnLeftPathEnter()
    {
        ShowGreenLeftPath();
        CancelInvokeCoroutines();
    }
    public void OnLeftPathExit()
    {
        // five is set by OnBackgroundEnter and cleared here, so leaving the left path restarts
        // only after the cursor has touched the background, once per touch.
        if (five)
        {
            ShowRedLeftPath();
            if (restartSceneCoroutine != null)
            StopCoroutine(restartSceneCoroutine);
            restartSceneCoroutine = StartCoroutine(RestartSceneAfterDelay(0.5f));
            five = false;
        }
    }
    public void OnGreenPathExit()
    {
        // six is set when the hotspot is reached, so leaving the green path afterwards no longer
        // restarts.
        if (!six)
        {
            ShowRedLeftPath();
        if (restartSceneCoroutine != null)
            StopCoroutine(restartSceneCoroutine);
        restartSceneCoroutine = StartCoroutine(RestartSceneAfterDelay(0.5f));
        }
    }

    public void OnIconEnter()
    {
        ShowBlackRightPath();
        CancelInvokeCoroutines();
    }

    public void OnIconExit()
    {
        ShowRedRightPath();
        if (restartSceneCoroutine != null)
            StopCoroutine(restartSceneCoroutine);
        restartSceneCoroutine = StartCoroutine(RestartSceneAfterDelay(0.5f));
    }

    public void OnRightGreenBoundaryEnter()
    {
        // Until two is set by the delayed reveal, entering does nothing; afterwards it asks Update
        // to redraw the left path, shown black at once because three is set, and cancels any
        // reload pending from a recent exit.
        if (two)
        {
            leftBlackpath = true;
            CancelInvokeCoroutines();
            three = true;
        }
        
    }

    public void OnRightGreenBoundaryExit()
    {
        // With three cleared, a later HandleLeftBlackPath only hides the left path.
        three = false;
        if (restartSceneCoroutine != null)
            StopCoroutine(restartSceneCoroutine);
        restartSceneCoroutine = StartCoroutine(RestartSceneAfterDelay(0.5f));
    }

    public void RestartScene()
    {
        GlobalSceneManager.Instance.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void OnRightTrigger()
    {
        startBoundary.SetActive(false);
        HideLongLeftPath();
        HideShortRightPath();
        rightGreenBoundary.SetActive(true);
        ShowText(thirdText);
        SetActiveIcon(null);
        // Update then calls HandleLeftBlackPath, whose first run starts the two second reveal;
        // CancelInvokeCoroutines below runs before that, so it cannot stop the reveal.
        leftBlackpath = true;
        SetCursorState(CursorLockMode.Confined);
        CancelInvokeCoroutines();
    }

    public void OnOrangeHotspot()
    {
        // four makes this run once; it arms six and nextScene so Update plays the success sequence
        // on the next frame.
        if (!four)
        {
            orangehotspot.SetActive(false);
            greenhotspot.SetActive(true);
            ShowGreenLeftPath();
            six = true;
            four = true;
            nextScene = true;
        }
    }

    public void OnBackgroundEnter()
    {
        five = true;
    }

    public void PauseGame()
    {
        if (!isPaused)
        {
            isPaused = true;
            // Also freezes every WaitForSeconds timer here, since they use scaled time.
            Time.timeScale = 0f; // Pause the game
            SetCursorState(CursorLockMode.None, true, true); // Show the cursor when paused
            Debug.Log("Game Paused");
        }
    }

    public void ResumeGame()
    {
        if (isPaused)
        {
            isPaused = false;
            Time.timeScale = 1f; // Resume the game
            // Resuming always confines the cursor and leaves its visibility and the custom cursor
            // as PauseGame set them.
            SetCursorState(CursorLockMode.Confined);
            Debug.Log("Game Resumed");
        }
    }


    private void DisableAllTexts()
    {
        firstText.SetActive(false);
        secondText.SetActive(false);
        thirdText.SetActive(false);
        fourthText.SetActive(false);
        fifthText.SetActive(false);
    }

    /// <summary>
    /// Passing null hides all five texts.
    /// </summary>
    private void ShowText(GameObject textToShow)
    {
        DisableAllTexts();
        if (textToShow != null)
        {
            textToShow.SetActive(true);
        }
    }

    private void SetActiveIcon(GameObject icon)
    {
        // Passing null turns both icons off; passing either icon leaves only that one on.
        centerIconOrange.SetActive(icon == centerIconOrange);
        centerIconGreen.SetActive(icon == centerIconGreen);
    }

    /// <summary>
    /// A null visible or mouseCursorOn leaves that setting unchanged, so
    /// SetCursorState(CursorLockMode.Confined) changes only the lock mode.
    /// </summary>
    private void SetCursorState(CursorLockMode lockMode, bool? visible = null, bool? mouseCursorOn = null)
    {
        Debug.Log($"Setting cursor state: lockMode={lockMode}, visible={visible}, mouseCursorOn={mouseCursorOn}");
        Cursor.lockState = lockMode;
        if (visible.HasValue)
        {
            Cursor.visible = visible.Value;
        }

        if (mouseCursorOn.HasValue)
        {
            if (mouseCursor != null)
            {
                if (mouseCursorOn.Value)
                {
                    mouseCursor.CursorOn();
                }
                else
                {
                    mouseCursor.SetCursorOff();
                }
            }
            else
            {
                Debug.LogWarning("mouseCursor is null, cannot set custom cursor state.");
            }
        }
    }
    
    private void HandleLeftBlackPath()
    {
        HideLongLeftPath();
        // The delayed reveal starts only on the first call; later calls show the black path
        // immediately when three is true, or leave it hidden otherwise.
        if (!one)
        {
            showBlackLeftPathAndTextCoroutine = StartCoroutine(ShowBlackLeftPathAndTextAfterDelay(2f));
            one = true;
        }
        if (three)
        {
            ShowBlackLeftPath();
        }
    }

    private IEnumerator KeepHeadStraight()
    {
        // The one second wait lets the tick animation and green left path show before the screen
        // returns to the locked countdown state; five more seconds pass before the next scene
        // loads.
        yield return new WaitForSeconds(1f);
        ShowText(fifthText);
        tickAnim.SetActive(false);
        HideLongLeftPath();
        HideShortRightPath();
        greenhotspot.SetActive(false);
        SetActiveIcon(centerIconOrange);
        rightGreenBoundary.SetActive(false);
        SetCursorState(CursorLockMode.Locked, false, false);
        countDown.SetActive(true);
    
        yield return new WaitForSeconds(5f);
        Module2Activity2();
    }

    /// <summary>
    /// Stops every pending delayed action at once, including the first cursor activation and the
    /// delayed left-path reveal, not just a scheduled reload.
    /// </summary>
    private void CancelInvokeCoroutines()
    {
        if (setCursorActiveCoroutine != null)
        {
            StopCoroutine(setCursorActiveCoroutine);
            setCursorActiveCoroutine = null;
        }

        if (restartSceneCoroutine != null)
        {
            StopCoroutine(restartSceneCoroutine);
            restartSceneCoroutine = null;
        }

        if (showBlackLeftPathAndTextCoroutine != null)
        {
            StopCoroutine(showBlackLeftPathAndTextCoroutine);
            showBlackLeftPathAndTextCoroutine = null;
        }
    }
    private IEnumerator SetCursorActiveAfterDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        SetCursorActive();
        // Clearing the handle marks the action as done, so CancelInvokeCoroutines skips it later.
        setCursorActiveCoroutine = null;
    }

    private IEnumerator RestartSceneAfterDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        RestartScene();
        restartSceneCoroutine = null;
    }

    private IEnumerator ShowBlackLeftPathAndTextAfterDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        ShowBlackLeftPath();
        ShowTextThree();
        showBlackLeftPathAndTextCoroutine = null;
    }

    /// <summary>
    /// Hides every entry, skipping nulls, then enables pathArray[index]; for example, RED_PATH on a
    /// three-entry array leaves only entry 2 visible, while an out-of-range index or null entry
    /// leaves all of them hidden.
    /// </summary>
    private void ShowPath(GameObject[] pathArray, int index)
    {
        foreach (var path in pathArray)
        {
            if (path != null) path.SetActive(false);
        }
        if (index >= 0 && index < pathArray.Length && pathArray[index] != null)
        {
            pathArray[index].SetActive(true);
        }
    }

    private void HidePath(GameObject[] pathArray)
    {
        foreach (var path in pathArray)
        {
            if (path != null) path.SetActive(false);
        }
    }
}
