/*
 * Runs a timed, step-by-step mouse-tracing exercise. Start shows the first prompt and hides and
 * locks the cursor. After 5 seconds, SetCursorActive frees the cursor and shows the black right
 * path. The public On... callbacks swap each path between its black, green and red variants, and
 * they start or cancel one shared 0.5 second timer that reloads the current scene. OnRightTrigger
 * leads on to the left path, which appears after a 2 second delay. OnOrangeHotspot ends the
 * exercise: Update plays the success feedback and loads the next build index one second later.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Video;
using UnityEngine.InputSystem;
using UnityEngine.Animations;

public class Activity2Part3 : MonoBehaviour
{
    public bool onBlackRight;
    public bool leftBlackpath;
    public bool nextScene;
    /// <summary>
    /// One-shot guard so the 2 second left-path reveal is scheduled only once, however often
    /// leftBlackpath is raised.
    /// </summary>
    public bool one;
    public bool two;
    /// <summary>
    /// Becomes true only after PathAndTextAfterDelay has shown the black left path; later code
    /// checks it to show that path again at once instead of waiting.
    /// </summary>
    public bool three;
    /// <summary>
    /// Set by OnBackgroundEnter and cleared by OnLeftPathExit, so leaving the left path only starts
    /// a restart if the background was entered since the last exit.
    /// </summary>
    public bool five;
    public bool offPath;
    /// <summary>
    /// One-shot guard for OnOrangeHotspot, so reaching the hotspot again cannot queue a second
    /// scene load.
    /// </summary>
    public bool four;
    /// <summary>
    /// While true, Update skips all flag handling; flags raised during a pause stay set and are
    /// handled on the first frame after ResumeGame.
    /// </summary>
    private bool isPaused;

    private MouseCursor mouseCursor;
    public AudioSource correct;

    [SerializeField] private GameObject countDown;
    [SerializeField] private GameObject dummyCursor;
    [SerializeField] private GameObject tickAnim;

    // References to GameObjects
    [SerializeField] private GameObject firstText;
    [SerializeField] private GameObject secondText;
    [SerializeField] private GameObject thirdText;
    [SerializeField] private GameObject fourthText;
    [SerializeField] private GameObject orangehotspot;
    [SerializeField] private GameObject greenhotspot;
    [SerializeField] private GameObject rightGreenBoundary;
    [SerializeField] private GameObject centerIconOrange;
    [SerializeField] private GameObject startBoundary;
    [SerializeField] private GameObject centerIconGreen;
    [SerializeField] private GameObject[] ShortRightPath;
    [SerializeField] private GameObject[] LongLeftPath;

    [SerializeField] private GameObject pressAnyBtn;

    void Awake()
    {
        mouseCursor = FindObjectOfType<MouseCursor>();
        if (mouseCursor == null)
        {
            Debug.LogError("MouseCursor component not found in the scene!");
        }
    }

    void Start()
    {
        pressAnyBtn.SetActive(true);
        rightGreenBoundary.SetActive(false);
        centerIconGreen.SetActive(false);
        tickAnim.SetActive(false);
        orangehotspot.SetActive(true);
        greenhotspot.SetActive(false);
        
        // Cursor stays locked and hidden until SetCursorActive runs at the end of the 5 second
        // countdown.
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
        setCursorActiveCoroutine = StartCoroutine(SetCursorActiveAfterDelay(5f));

        firstText.SetActive(true);
        secondText.SetActive(false);
        thirdText.SetActive(false);
        fourthText.SetActive(false);
        HideLongLeftPath();
        HideShortRightPath();
        mouseCursor.SetCursorOff();
        countDown.SetActive(true);
    }

    /// <summary>
    /// Each handle is null when no such coroutine is pending; each coroutine clears its own handle
    /// when it finishes. restartSceneCoroutine is the single restart timer: every start checks it
    /// for null, and every cancel stops it and nulls it.
    /// </summary>
    private Coroutine setCursorActiveCoroutine;
    private Coroutine restartSceneCoroutine;
    private Coroutine pathAndTextCoroutine;
    private Coroutine keepHeadStraightCoroutine;
    void Update()
    {
        if (isPaused) return; //stop logic when paused!!!
        // leftBlackpath is raised by OnRightTrigger and handled once, then cleared.
        if (leftBlackpath)
        {
            HideLongLeftPath();
            if (one == false)
            {
                pathAndTextCoroutine = StartCoroutine(PathAndTextAfterDelay(2f));
                one = true;
            }
            // A repeat trigger after the delayed reveal would leave the left path hidden by
            // HideLongLeftPath above, so the black left path is shown again right away.
            if (three == true)
            {
                ShowBlackLeftPath();
            }
            leftBlackpath = false; // Reset the flag
        }

        if (nextScene)
        {
            correct.Play();
            tickAnim.SetActive(true);
            ShowGreenLeftPath();
            nextScene = false;
            keepHeadStraightCoroutine = StartCoroutine(KeepHeadStraight());
        }
        // Starts the restart timer unless one is already pending; an Enter callback within 0.5
        // seconds cancels it.
        if (offPath)
        {
            if (restartSceneCoroutine == null)
            {
                restartSceneCoroutine = StartCoroutine(RestartSceneAfterDelay(0.5f));
            }
            offPath = false; // Reset the flag
        }
    }

    private IEnumerator SetCursorActiveAfterDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        SetCursorActive();
        setCursorActiveCoroutine = null;
    }

    /// <summary>
    /// Uses scaled time, so with Time.timeScale at 0 (PauseGame) the restart waits until the game
    /// is resumed.
    /// </summary>
    private IEnumerator RestartSceneAfterDelay(float delay){
        yield return new WaitForSeconds(delay);
        RestartScene();
        restartSceneCoroutine = null;
    }
    private IEnumerator PathAndTextAfterDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        ShowBlackLeftPath();
        ShowTextThree();
        three = true;
        pathAndTextCoroutine = null;
    }
    private IEnumerator KeepHeadStraight(){
        yield return new WaitForSeconds(1f);
        Module2Activity2();
        keepHeadStraightCoroutine = null;
    }
    
    //first text
    public void SetCursorActive()
    {
        dummyCursor.SetActive(false);
        firstText.SetActive(false);
        secondText.SetActive(true);
        centerIconGreen.SetActive(true);
        centerIconOrange.SetActive(false);

        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
        mouseCursor.CursorOn();
        countDown.SetActive(false);

        if (Mouse.current != null)
            {
                Mouse.current.WarpCursorPosition(new Vector2(Screen.width/2, 3*Screen.height/4));
            }
        ShowBlackRightPath();
    }

    /// <summary>
    /// Loads the scene at the next build index through GlobalSceneManager.
    /// </summary>
    public void Module2Activity2()
    {
        GlobalSceneManager.Instance.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }
    public void HideLongLeftPath()
    {
        foreach (GameObject pathObject in LongLeftPath)
        {
            pathObject.SetActive(false);
        }
    }

    public void HideShortRightPath()
    {
        foreach (GameObject pathObject in ShortRightPath)
        {
            pathObject.SetActive(false);
        }
    }

    /// <summary>
    /// Each Show method hides every element of its array and then enables one index: 0 for Black, 1
    /// for Green and 2 for Red. Both arrays therefore need at least three elements.
    /// </summary>
    public void ShowGreenRightPath()
    {
        foreach (GameObject pathObject in ShortRightPath)
        {
            pathObject.SetActive(false);
        }
        ShortRightPath[1].SetActive(true);
    }

    public void ShowBlackRightPath()
    {
        foreach (GameObject pathObject in ShortRightPath)
        {
            pathObject.SetActive(false);
        }
        ShortRightPath[0].SetActive(true);
    }

    public void ShowRedRightPath()
    {
        foreach (GameObject pathObject in ShortRightPath)
        {
            pathObject.SetActive(false);
        }
        ShortRightPath[2].SetActive(true);
    }

    public void ShowBlackLeftPath()
    {
        foreach (GameObject pathObject in LongLeftPath)
        {
            pathObject.SetActive(false);
        }
        LongLeftPath[0].SetActive(true);
    }

    public void ShowGreenLeftPath()
    {
        foreach (GameObject pathObject in LongLeftPath)
        {
            pathObject.SetActive(false);
        }
        LongLeftPath[1].SetActive(true);

    }

    public void ShowRedLeftPath()
    {
        foreach (GameObject pathObject in LongLeftPath)
        {
            pathObject.SetActive(false);
        }
        LongLeftPath[2].SetActive(true);

    }

    //text for third 
    public void ShowTextThree()
    {
        thirdText.SetActive(false);
        fourthText.SetActive(true);
        two = true;
    }

    /// <summary>
    /// Re-entering the right path turns it green and cancels any pending restart, so the 0.5 second
    /// gap forgives a brief slip.
    /// </summary>
    public void OnRightPathEnter()
    {
        ShowGreenRightPath();
        if (restartSceneCoroutine != null)
        {
            StopCoroutine(restartSceneCoroutine);
            restartSceneCoroutine = null; // Reset the coroutine reference
        }
    }

    public void OnRightPathExit()
    {
        ShowRedRightPath();
        if (restartSceneCoroutine == null)
        {
            restartSceneCoroutine = StartCoroutine(RestartSceneAfterDelay(0.5f));
        }
    }

    public void OnLeftPathEnter()
    {
        ShowGreenLeftPath();
        if (restartSceneCoroutine != null)
        {
            StopCoroutine(restartSceneCoroutine);
            restartSceneCoroutine = null; // Reset the coroutine reference
        }
    }

    public void OnLeftPathExit()
    {
        if (five)
        {
            ShowRedLeftPath();
            if (restartSceneCoroutine == null)
            {
                restartSceneCoroutine = StartCoroutine(RestartSceneAfterDelay(0.5f));
            }
            five = false;
        }
    }

    public void OnIconEnter()
    {
        ShowBlackRightPath();
        if (restartSceneCoroutine != null)
        {
            StopCoroutine(restartSceneCoroutine);
            restartSceneCoroutine = null; // Reset the coroutine reference
        }
    }

    /// <summary>
    /// Leaving the icon turns the right path red and starts the restart timer if none is pending.
    /// </summary>
    public void OnIconExit()
    {
        ShowRedRightPath();
        if (restartSceneCoroutine == null)
        {
            restartSceneCoroutine = StartCoroutine(RestartSceneAfterDelay(0.5f));
        }
    }

    public void OnRightGreenBoundaryEnter()
    {
        if (restartSceneCoroutine != null)
        {
            StopCoroutine(restartSceneCoroutine);
            restartSceneCoroutine = null; // Reset the coroutine reference
        }
        if (three == true)
        {
            ShowBlackLeftPath();
        }
    }

    public void RestartScene()
    {
        GlobalSceneManager.Instance.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    /// <summary>
    /// Starts the left-path stage. Both paths are hidden, and leftBlackpath makes Update schedule
    /// the delayed reveal of the black left path. The cursor is confined to the window instead of
    /// being freed, and any pending restart is cancelled.
    /// </summary>
    public void OnRightTrigger()
    {
        startBoundary.SetActive(false);
        HideLongLeftPath();
        HideShortRightPath();
        rightGreenBoundary.SetActive(true);
        secondText.SetActive(false);
        thirdText.SetActive(true);
        centerIconOrange.SetActive(false);
        centerIconGreen.SetActive(false);
        leftBlackpath = true;
        Cursor.lockState = CursorLockMode.Confined;
        if (restartSceneCoroutine != null)
        {
            StopCoroutine(restartSceneCoroutine);
            restartSceneCoroutine = null; // Reset the coroutine reference
        }
    }

    /// <summary>
    /// Cancels any pending restart so a reload cannot race the next-scene load. nextScene is
    /// handled on the next Update.
    /// </summary>
    public void OnOrangeHotspot()
    {
        if (four == false)
        {
            orangehotspot.SetActive(false);
            greenhotspot.SetActive(true);
            ShowGreenLeftPath();
            if (restartSceneCoroutine != null)
            {
                StopCoroutine(restartSceneCoroutine);
                restartSceneCoroutine = null; // Reset the coroutine reference
            }
            four = true;
            nextScene = true;
        }
    }

    /// <summary>
    /// Sets both flags. Update turns offPath into a restart, and five arms OnLeftPathExit. The
    /// shared null check keeps it to a single restart timer.
    /// </summary>
    public void OnBackgroundEnter()
    {
        offPath = true;
        five = true;
    }

    /// <summary>
    /// Setting timeScale to 0 also freezes every WaitForSeconds delay here, including the restart,
    /// the reveal and the scene load, until ResumeGame.
    /// </summary>
    public void PauseGame()
    {
        if (!isPaused)
        {
            isPaused = true;
            Time.timeScale = 0f; // Freeze the game

            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
            mouseCursor.CursorOn();
            Debug.Log("Game Paused");
        }
    }

    public void ResumeGame()
    {
        if (isPaused)
        {
            isPaused = false;
            Time.timeScale = 1f; // Resume the game

            // On resume the cursor is confined and visible, not locked as at the start.
            Cursor.lockState = CursorLockMode.Confined;
            Cursor.visible = true;
            mouseCursor.CursorOn();
            Debug.Log("Game Resumed");
        }
    }
}
