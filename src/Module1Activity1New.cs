/*
 * Runs a cursor-steering exercise in which the player guides the pointer along one path at a time,
 * advancing through leftPath, rightPath, leftRightPath, topPath, bottomPath and topBottomPath.
 * Which path object is active is the activity's state: the trigger, prompt, retry and skip methods
 * read activeSelf to decide what to do. Each round starts with the cursor centred and locked
 * behind a 5-second countdown (set up by DisableCursor, or by SkipBtn for the first round), after
 * which VisibleCursor frees it. Reaching a path's end shows the win popup and schedules a
 * WinScreen method 3s later, which resets the round through NextActivity and switches paths.
 */
using System;
using UnityEngine;

public class Module1Activity1New : MonoBehaviour
{
    bool keyPressed;
    
    [SerializeField] Sprite car;
    //Linke GameObjects using Script
    
    [SerializeField] Sprite customCursor;
    [SerializeField] GameObject titleScreen;
    [SerializeField] GameObject videoScreen;
    [SerializeField] GameObject winPopWindow;
    [SerializeField] GameObject background;
    [SerializeField] GameObject countDown;
    [SerializeField] GameObject tickAnim;
    [SerializeField] GameObject greenIcon;
    [SerializeField] GameObject orangeIcon;
    [SerializeField] GameObject headStraightText;
    [SerializeField] GameObject headStraightText2;
    [SerializeField] GameObject leftPath;
    [SerializeField] GameObject rightPath;
    [SerializeField] GameObject leftRightPath;
    [SerializeField] GameObject topPath;
    [SerializeField] GameObject bottomPath;
    [SerializeField] GameObject topBottomPath;
    [SerializeField] GameObject diagonalBLPath;
    [SerializeField] GameObject diagonalTRPath;
    [SerializeField] GameObject diagonalFullPath;
    /// <summary>
    /// Entry 0 is used for leftRightPath and entry 1 for topBottomPath; both are hidden at each
    /// round start and enabled only when the far end of that path is reached.
    /// </summary>
    [SerializeField] GameObject[] centerTrigger; // for longer paths
    [SerializeField] GameObject[] triggersForLongPath;
    /// <summary>
    /// Indices 0-3 step through leftRightPath (0 for the first leg, 1 and 2 after the left end, 3
    /// after the right end), and 4-7 step through topBottomPath the same way; 8-13 belong to the
    /// diagonal screens. The array needs at least as many entries as the highest index used.
    /// </summary>
    [SerializeField] GameObject[] arrows;
    //Audio
    public AudioSource carSound;
    public AudioSource mistakeSound;
    public AudioSource victorySound;
    
    //Video to be played
    [SerializeField] GameObject ModuleVideo;
    [SerializeField] GameObject pressAnyBtn;
    
    /// <summary>
    /// Set by DisableCursor and SkipBtn; the next Update locks the cursor and shows the countdown
    /// once, then clears it.
    /// </summary>
    private bool control;
    /// <summary>
    /// True from VisibleCursor until the next key or mouse button press, which makes Update reset
    /// the cursor once.
    /// </summary>
    bool homeKeyPressed;

    private MouseCursor mouseCursor;
    private ChancesLeft chancesLeft;
    
    [SerializeField] GameObject TitleforHomeBtn;

    void Start()
    {
        pressAnyBtn.SetActive(false);
        TitleforHomeBtn.SetActive(false);
        homeKeyPressed = false;
        ModuleVideo.SetActive(true);

        mouseCursor = FindObjectOfType<MouseCursor>();
        chancesLeft = FindObjectOfType<ChancesLeft>();

        // The video scene is shown 3s after start; StartVideoScene also hides the title, turns the
        // cursor on and closes any fail window.
        Invoke("StartVideoScene", 3f);

        background.SetActive(false);
        videoScreen.SetActive(false);
        tickAnim.SetActive(false);
        countDown.SetActive(false);
        headStraightText2.SetActive(false);
        orangeIcon.SetActive(false);
        greenIcon.SetActive(false);
        headStraightText.SetActive(false);
        winPopWindow.SetActive(false);

        leftPath.SetActive(false);
        rightPath.SetActive(false);
        leftRightPath.SetActive(false);
        topPath.SetActive(false);
        bottomPath.SetActive(false);
        topBottomPath.SetActive(false);

        diagonalBLPath.SetActive(false);
        diagonalTRPath.SetActive(false);
        diagonalFullPath.SetActive(false);

        SetActiveForGameObjects(centerTrigger, false);
        SetActiveForGameObjects(triggersForLongPath, false);

        SetActiveForGameObjects(arrows, false);

        mouseCursor.CursorOff();
        /*
         * Method added for changing the position of center icons.
         * 1: For diagonal longer path, top right to bottom left, all icons rotate 28 degrees (only icon rotation, not the circle)
         * 2: diagonal path, top right to bottomm left, all icons rotate 60 degrees
         * 3: for one sided path or two sided path, the icon needs to rotate to 0 degree (default)
         */
        CenterIconRotateOriginal();
        
        // This comes after the blanket hiding above, so the video screen ends up active from the
        // first frame.
        videoScreen.SetActive(true);
    }
    
    void SetActiveForGameObjects(GameObject[] gameObjects, bool state)
    {
        // Null entries are skipped, so gaps in the arrays are allowed here, unlike the direct
        // index accesses elsewhere.
        foreach (var gameObject in gameObjects)
        {
            if (gameObject != null)
            {
                gameObject.SetActive(state);
            }
        }
    }

    public void AllPathOff()
    {
        leftPath.SetActive(false);
        rightPath.SetActive(false);
        leftRightPath.SetActive(false);
        topPath.SetActive(false);
        bottomPath.SetActive(false);
        topBottomPath.SetActive(false);
        diagonalBLPath.SetActive(false);
        diagonalTRPath.SetActive(false);
        diagonalFullPath.SetActive(false);
    }

    public void CenterIconRotateOriginal()
    {
        // Identity sets the world rotation of both icons back to 0 degrees, undoing
        // CenterIconRotateForD1 or D2.
        greenIcon.GetComponent<RectTransform>().rotation = Quaternion.identity;
        orangeIcon.GetComponent<RectTransform>().rotation = Quaternion.identity;
    }

    public void CenterIconRotateForD1()
    {
        Quaternion rotation = Quaternion.Euler(0f, 0f, 28f);
        greenIcon.GetComponent<RectTransform>().rotation = rotation;
        orangeIcon.GetComponent<RectTransform>().rotation = rotation;
    }

    public void CenterIconRotateForD2()
    {
        Quaternion rotation = Quaternion.Euler(0f, 0f, 60f);
        greenIcon.GetComponent<RectTransform>().rotation = rotation;
        orangeIcon.GetComponent<RectTransform>().rotation = rotation;
    }

    public void StartVideoScene()
    {
        videoScreen.SetActive(true);
        titleScreen.SetActive(false);
        mouseCursor.CursorOn();
        chancesLeft.CloseFailWindow();
        SetActiveForGameObjects(arrows, false);
    }

    public void EnablePressBtn()
    {
        keyPressed = true;
    }

    private void Update()
    {
        if (control)
        {
            // Locked mode pins the OS cursor to the centre of the view for the countdown, matching
            // MoveCursorToCenter.
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;
            mouseCursor.CursorOff();
            countDown.SetActive(true);
            control = false;
        }
        // Input.anyKey also covers mouse buttons, so a click after VisibleCursor counts too.
        if (Input.anyKey && homeKeyPressed)
        {
            homeKeyPressed = false;
            mouseCursor.ResetCursor();
        }
    }

    public void MoveCursorToCenter()
    {
        // Integer division: a 1920x1080 screen warps the cursor to (960, 540).
        UnityEngine.InputSystem.Mouse.current.WarpCursorPosition(new Vector2(Screen.width / 2, Screen.height / 2));
    }

    public void ShowOrangeIcon()
    {
        orangeIcon.SetActive(true);
        greenIcon.SetActive(false);
    }

    public void ShowGreenIcon()
    {
        orangeIcon.SetActive(false);
        greenIcon.SetActive(true);
    }
    
    public void VisibleCursor()
    {
        TitleforHomeBtn.SetActive(true);
        homeKeyPressed = true;
        Cursor.lockState = CursorLockMode.None;
        // Only the last assignment, Confined, takes effect: the cursor is visible but kept inside
        // the window.
        Cursor.lockState = CursorLockMode.Confined;
        Cursor.visible = true;
        ShowGreenIcon();
        // Horizontal and diagonal paths use headStraightText and vertical paths use
        // headStraightText2; only the prompt for the active path family is hidden.
        if (leftPath.activeSelf || rightPath.activeSelf || leftRightPath.activeSelf || diagonalBLPath.activeSelf
            || diagonalTRPath.activeSelf || diagonalFullPath.activeSelf)
        {
            headStraightText.SetActive(false);
        }
        if (topPath.activeSelf || bottomPath.activeSelf || topBottomPath.activeSelf)
        {
            headStraightText2.SetActive(false);                    
        }
            
        mouseCursor.CursorOn();
        countDown.SetActive(false);
    }
    // timeout 5 seconds
    public void DisableCursor()
    {
        MoveCursorToCenter();
        ShowOrangeIcon();
        control = true;
        // These checks run before any WinScreen method swaps paths, so when reached through
        // NextActivity they act on the path just finished.
        if (leftPath.activeSelf || rightPath.activeSelf || leftRightPath.activeSelf || diagonalBLPath.activeSelf
            || diagonalTRPath.activeSelf || diagonalFullPath.activeSelf)
        {
            headStraightText.SetActive(true);
        }
        if (topPath.activeSelf || bottomPath.activeSelf || topBottomPath.activeSelf)
        {
            headStraightText2.SetActive(true);                    
        }
        countDown.SetActive(true);
        // Frees the cursor after the 5-second countdown unless OnPath cancels this call first.
        Invoke("VisibleCursor", 5f);
        // For the long paths the arrows are reset to the first-leg arrow (0 or 4), so the route
        // starts again from its first leg.
        if (leftRightPath.activeSelf)
        {
            SetActiveForGameObjects(arrows, false);
            arrows[0].SetActive(true);
            
        }

        if (topBottomPath.activeSelf)
        {
            SetActiveForGameObjects(arrows, false);
            arrows[4].SetActive(true);
        }

        // Hiding the center triggers means the far end must be reached again before the center can
        // end the round.
        if (centerTrigger.Length != 0)
        {
            centerTrigger[0].SetActive(false);
            if (centerTrigger.Length > 1)
            {
                centerTrigger[1].SetActive(false);
            }
        }
    }

    public void NextActivity()
    {
        // DisableCursor runs while the finished path is still active; each WinScreen method then
        // switches paths and sets the arrows.
        DisableCursor();
        mouseCursor.ResetCursor();
        winPopWindow.SetActive(false);
    }

    // winning things
    public void OnLeftTrigger()
    {
        if (leftPath.activeSelf)
        {
            winPopWindow.SetActive(true);
            Invoke("WinScreen1", 3f);
            victorySound.Play();
        }
        else if (leftRightPath.activeSelf)  //longer path
        {
            // Left end of the long horizontal path: the first-leg arrow is swapped for arrows 1
            // and 2, and triggersForLongPath[0] is enabled if present.
            arrows[0].SetActive(false);
            arrows[1].SetActive(true);
            arrows[2].SetActive(true);
            if (triggersForLongPath.Length != 0)
            {
                triggersForLongPath[0].SetActive(true);
            }
            
            
        }
    }

    public void OnRightTrigger()
    {
        if (rightPath.activeSelf)
        {
            winPopWindow.SetActive(true);
            Invoke("WinScreen2", 3f);
            victorySound.Play();
        }
        else if (leftRightPath.activeSelf)  // longer path
        {
            // Right end of the long path: only arrows[3] stays on, and centerTrigger[0] is enabled
            // for the final leg to the center.
            arrows[1].SetActive(false);
            arrows[2].SetActive(false);
            arrows[3].SetActive(true);
            if (centerTrigger.Length != 0)
            {
                centerTrigger[0].SetActive(true);
            }
            
        }
    }

    public void OnTopTrigger()
    {
        if (topPath.activeSelf)
        {
            winPopWindow.SetActive(true);
            Invoke("WinScreen4", 3f);
            victorySound.Play();
        }
        else if (topBottomPath.activeSelf)  // longer path
        {
            // Top end of the long vertical path: this follows the same pattern as the left end,
            // using arrows 4 to 6 and triggersForLongPath[1].
            arrows[4].SetActive(false);
            arrows[5].SetActive(true);    // act like the trigger, applied the animation to this part.
            arrows[6].SetActive(true);
            if (triggersForLongPath.Length > 1)
            {
                triggersForLongPath[1].SetActive(true);
            }
            // await collider
        }
    }

    public void OnBottomTrigger()
    {
        if (bottomPath.activeSelf)
        {
            winPopWindow.SetActive(true);
            Invoke("WinScreen5", 3f);
            victorySound.Play();
        }
        else if (topBottomPath.activeSelf)
        {
            // Bottom end: only arrows[7] stays on, and centerTrigger[1] opens the final leg.
            arrows[5].SetActive(false);
            arrows[6].SetActive(false);
            arrows[7].SetActive(true);
            if (centerTrigger.Length > 1)
            {
                centerTrigger[1].SetActive(true);
            }

        }
    }

    public void OnCenterTrigger()
    {
        // The popup is shown whatever path is active, but a WinScreen call is scheduled only for
        // the two long paths.
        winPopWindow.SetActive(true);
        if (leftRightPath.activeSelf)
        {
            // go next task!
            Invoke("WinScreen3", 3f);
            victorySound.Play();
        }
        else if (topBottomPath.activeSelf)
        {
            Invoke("WinScreen6", 3f);
            victorySound.Play();
        }
    }

    public void WinScreen1()
    {
        NextActivity();
        leftPath.SetActive(false);
        rightPath.SetActive(true);
        arrows[0].SetActive(false);
        arrows[2].SetActive(true);
    }

    public void WinScreen2()
    {
        NextActivity();
        rightPath.SetActive(false);
        leftRightPath.SetActive(true);
        // Worked step: the DisableCursor call inside NextActivity ran while rightPath was active,
        // so it reset no arrows; arrows[0] is shown here as the first leg of leftRightPath.
        arrows[0].SetActive(true);
        arrows[2].SetActive(false);
    }
    // from side to middle
    public void WinScreen3()
    {
        NextActivity();
        leftRightPath.SetActive(false);
        SetActiveForGameObjects(arrows, false);
        topPath.SetActive(true);
        arrows[4].SetActive(true);
        arrows[3].SetActive(false); 
        
        // The DisableCursor call inside NextActivity just showed headStraightText for the finished
        // horizontal path, so the prompts are swapped here for the vertical topPath.
        headStraightText.SetActive(false);
        headStraightText2.SetActive(true);

    }

    public void WinScreen4()
    {
        NextActivity();
        topPath.SetActive(false);
        bottomPath.SetActive(true);
        SetActiveForGameObjects(arrows, false);
        arrows[4].SetActive(false);
        arrows[6].SetActive(true);
    }

    public void WinScreen5()
    {
        NextActivity();
        bottomPath.SetActive(false);
        topBottomPath.SetActive(true);
        SetActiveForGameObjects(arrows, false);
        arrows[6].SetActive(false);
        arrows[4].SetActive(true);
    }

    // top bottom center
    public void WinScreen6()
    {
        // Unlike the other WinScreen methods, this one does not call NextActivity; it resets the
        // cursor and leaves the scene.
        mouseCursor.ResetCursor();
        GlobalSceneManager.Instance.LoadScene("05_Activity2Part1");
    }

    public void WinScreen7()
    {
        NextActivity();
        diagonalBLPath.SetActive(false);
        diagonalTRPath.SetActive(true);
        arrows[8].SetActive(false);
        arrows[9].SetActive(true);
    }

    public void WinScreen8()
    {
        NextActivity();
        diagonalTRPath.SetActive(false);
        CenterIconRotateForD2();
        diagonalFullPath.SetActive(true);
        arrows[9].SetActive(false);
        arrows[10].SetActive(true);
    }

    // D center
    public void WinScreen9()
    {
        arrows[13].SetActive(false);
        mouseCursor.ResetCursor();
        GlobalSceneManager.Instance.LoadScene("05_Activity2Part1");
    }

    public void OnPath()
    {
        // Only a scheduled VisibleCursor is cancelled; a scheduled WinScreen call still runs.
        CancelInvoke("VisibleCursor");
    }

    // when pointing off path, chances left is decreased
    public void OffPath()
    {
        // decrease number of chances left
        chancesLeft.DecreaseChances();
    }

    // activity retry, Back activity, refresh and do the game again
    public void RetryActivity()
    {
        DisableCursor();
        chancesLeft.CloseFailWindow();
        mouseCursor.ResetCursor();

        // Leaves only the first-leg arrow on for a long path, matching the reset DisableCursor
        // does above, so the retry starts from its first leg.
        if (leftRightPath.activeSelf)
        {
            arrows[0].SetActive(true);
            arrows[1].SetActive(false);
            arrows[2].SetActive(false);
            arrows[3].SetActive(false);
        }

        if (topBottomPath.activeSelf)
        {
            arrows[4].SetActive(true);
            arrows[5].SetActive(false);
            arrows[6].SetActive(false);
            arrows[7].SetActive(false);
        }
    }


    // Skip activity
    public void SkipActivity()
    {
        // Skipping any horizontal round jumps to topPath through WinScreen3, and skipping any
        // vertical round ends the activity through WinScreen6; with a diagonal path active nothing
        // happens.
        if (leftPath.activeSelf || rightPath.activeSelf || leftRightPath.activeSelf)
        {
            chancesLeft.CloseFailWindow();
            // The paths are hidden before WinScreen3, so the DisableCursor call it triggers finds
            // no horizontal path active and adds no prompt or arrow for it.
            leftRightPath.SetActive(false);
            leftPath.SetActive(false);
            rightPath.SetActive(false);
            WinScreen3();
        }
        else if (topPath.activeSelf || bottomPath.activeSelf || topBottomPath.activeSelf)
        {
            chancesLeft.CloseFailWindow();
            topBottomPath.SetActive(false);
            topPath.SetActive(false);
            bottomPath.SetActive(false);
            WinScreen6();
        }
        
    }
    
    // Home screen to start module screen
    public void HomeScreen()
    {
        GlobalSceneManager.Instance.LoadScene("03_HomeScreen");
    }

    // Watch Tutorial, play this video scene start from down uo
    public void WatchTutorial()
    {
        StartVideoScene();
    }
    
    // These methods are responsible for slowing down the cursor while placing on upper line
    public void CursorOnLeftTrack()
    {
        mouseCursor.CursorOnLeftTrack();
    }

    public void CursorOnRightTrack()
    {
        mouseCursor.CursorOnRightTrack();
    }

    public void CursorOnTopTrack()
    {
        mouseCursor.CursorOnTopTrack();
    }

    public void CursorOnBottomTrack()
    {
        mouseCursor.CursorOnBottomTrack();
    }

    public void CursorOnBLTrack()
    {
        mouseCursor.CursorOnBLTrack();
    }

    public void CursorOnTRTrack()
    {
        mouseCursor.CursorOnTRTrack();
    }
    public void CursorOnTLTrack()
    {
        mouseCursor.CursorOnTLTrack();
    }

    public void CursorOnBRTrack()
    {
        mouseCursor.CursorOnBRTrack();
    }
    
    public void SkipBtn()
    {
        pressAnyBtn.SetActive(false);
        ModuleVideo.SetActive(false);
        keyPressed = false;
        // SkipBtn starts the first round itself: control makes the next Update lock the cursor and
        // show the countdown, and VisibleCursor frees it 5s later, as DisableCursor does for later
        // rounds.
        control = true;
        videoScreen.SetActive(false);
        background.SetActive(true);
        ShowOrangeIcon();
        MoveCursorToCenter();
        AllPathOff();
        headStraightText.SetActive(true);
        leftPath.SetActive(true);
        chancesLeft.ShowChancesLeft();
        arrows[0].SetActive(true);
        Invoke("VisibleCursor", 5f);
    }
}
