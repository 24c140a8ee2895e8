/*
 * Runs a cursor-steering activity as a chain of stages: after an intro video, SkipBtn starts stage
 * 0, and each stage shows one lane made of path objects, end triggers and guide arrows. Each
 * attempt begins in DisableCursor, which parks the cursor at screen centre and shows the orange
 * icon and a countdown. Five seconds later VisibleCursor frees the cursor and shows the green
 * icon. Scene triggers call the On...Trigger, OnPath and OffPath methods. Reaching a lane's goal
 * opens the win popup and, three seconds later, calls a WinScreen method that records currentLevel
 * and sets up the next lane, while the last stages load the next scene through GlobalSceneManager.
 */
using UnityEngine;
using UnityEngine.UI; 
using UnityEngine.SceneManagement;
using UnityEngine.Video;
using TMPro;
using Cyletix.Core.Modules;
using UnityEngine.InputSystem;


public class Module1Activity1 : MonoBehaviour, IModuleActivity 
{
    /// <summary>
    /// Index of the stage shown: 0 left, 1 right, 2 left-and-right, 3 top, 4 bottom, 5
    /// top-and-bottom; NextScreen and PreviousScreen step from it.
    /// </summary>
    private int currentLevel ;
    private bool keyPressed ;
    /// <summary>
    /// One-shot request read by Update, set by SkipBtn and DisableCursor. On the next frame it
    /// locks and hides the cursor, shows the countdown and brings up the escape menu, then clears
    /// itself.
    /// </summary>
    private bool control ;
    /// <summary>
    /// Set when VisibleCursor shows the home title; the next key press seen in Update resets the
    /// cursor and clears it.
    /// </summary>
    private bool HomekeyPressed;
    public MouseCursor mouseCursor;
    public ChancesLeft chancesLeft;
    public EscapeMenu2 escapeMenu;
    public GameObject escapeMenuObj;
    public GameObject backButtonObj;
    public AudioSource carSound, mistakeSound, victorySound;
    [SerializeField] Sprite car ;
    [SerializeField] Sprite customCursor;
    [SerializeField] GameObject titleScreen,videoScreen, winPopWindow, background;
    [SerializeField] GameObject countDown, tickAnim, greenIcon, orangeIcon, headStraightText, headStraightText2;
    [SerializeField] GameObject leftPath, rightPath, leftRightPath, topPath, bottomPath ,topBottomPath ,diagonalBLPath, diagonalTRPath, diagonalFullPath;
    /// <summary>
    /// Indexed by lane: centerTrigger and triggersForLongPath use 0 for the left-and-right lane and
    /// 1 for the top-and-bottom lane. Arrows 0 to 3 guide the left-and-right lane, 4 to 7 the
    /// top-and-bottom lane, and higher indices the diagonal lanes.
    /// </summary>
    [SerializeField] GameObject[] centerTrigger, triggersForLongPath, arrows;
    [SerializeField] GameObject ModuleVideo;
    [SerializeField] GameObject pressAnyBtn, TitleforHomeBtn;

    void Start()
    {   
        // Start looks these components up by type, so each must be present in the scene when Start
        // runs.
        backButtonObj = FindObjectOfType<SceneController>().gameObject;
        escapeMenuObj = FindObjectOfType<EscapeMenu2>().gameObject;
        switchEscInGame(false);
        chancesLeft = FindObjectOfType<ChancesLeft>();
        escapeMenu = escapeMenuObj.GetComponent<EscapeMenu2>();
        // The chances counter is handed the escape menu found here.
        chancesLeft.escapeMenu = escapeMenu;
        mouseCursor = MouseCursor.Instance ;
        TitleforHomeBtn.SetActive(false);
        HomekeyPressed = false;
        ModuleVideo.SetActive(true);
        
        // init runs at once and hides every stage element; the video screen appears three seconds
        // later.
        Invoke(nameof(StartVideoScene),3);
        init();    
    }

    /// <summary>
    /// Puts every path, trigger, arrow, icon and text into its hidden state and resets the icon
    /// rotation; WinScreen0 calls it again before a fresh start at stage 0.
    /// </summary>
    void init()
    {
        background.SetActive(false);
        tickAnim.SetActive(false);
        countDown.SetActive(false);
        headStraightText2.SetActive(false);
        orangeIcon.SetActive(false) ;
        greenIcon.SetActive(false) ;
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
        foreach (var trigger in centerTrigger)
            trigger.SetActive(false);
        foreach (var trigger in triggersForLongPath)
            trigger.SetActive(false);
        foreach (var arrow in arrows)
            arrow.SetActive(false);
        CenterIconRotateOriginal();
    }
    void Update()
    {
        if((control == true))
        {    
            Cursor.lockState = CursorLockMode.Locked; 
            Cursor.visible = false;
            countDown.SetActive(true);
            control = false;
            switchEscInGame(true);
        }

        // Input.anyKey is true while any key or mouse button is held, so the first press after
        // VisibleCursor resets the cursor once.
        if (Input.anyKey && HomekeyPressed == true)
        {
            HomekeyPressed = false;
            mouseCursor.ResetCursor();
        }
    }

    public void MoveCursorToCenter()
    {   
        //UnityEngine.InputSystem
        Mouse mouse = Mouse.current;
        // Integer halves of the screen size, e.g. 1920 by 1080 gives (960, 540).
        mouse.WarpCursorPosition(new Vector2(Screen.width / 2, Screen.height / 2));
    }
    /// <summary>
    /// Shows one of the back button and the escape menu: the escape menu while an attempt runs, the
    /// back button on the video and title screens.
    /// </summary>
    private void switchEscInGame(bool inGame)
    {
        if (inGame)
        {
            backButtonObj.SetActive(false);
            escapeMenuObj.SetActive(true);
        }
        else
        {
            escapeMenuObj.SetActive(false);
            backButtonObj.SetActive(true);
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
    /// <summary>
    /// Rotations are about the z axis in degrees. The D1 and D2 variants turn both icons to 28 and
    /// 60 degrees for the diagonal lanes, and this one restores 0.
    /// </summary>
    public void CenterIconRotateOriginal()
	{
        greenIcon.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, 0);
        orangeIcon.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, 0);
    }
    public void CenterIconRotateForD1()
	{
        greenIcon.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, 28);
        orangeIcon.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, 28);
    }
    public void CenterIconRotateForD2()
	{
        greenIcon.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, 60);
        orangeIcon.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, 60);
    }
    /// <summary>
    /// Shown three seconds after Start and again from WatchTutorial. It leaves play by showing the
    /// back button, turning the cursor on, closing any fail window and hiding the arrows.
    /// </summary>
    public void StartVideoScene() {
        switchEscInGame(false);
        videoScreen.SetActive(true);
        titleScreen.SetActive(false);
        mouseCursor.CursorOn();
        chancesLeft.CloseFailWindow();
        foreach (var arrow in arrows)
            arrow.SetActive(false);
    }
    public void EnablePressbtn() {
        keyPressed = true;
        pressAnyBtn.SetActive(true);
    }
    public void ShowOrangeIcon()
    {
        orangeIcon.SetActive(true);
        greenIcon.SetActive(false) ;
    }
    public void ShowGreenIcon()
    {
        orangeIcon.SetActive(false);
        greenIcon.SetActive(true) ;
    }
    /// <summary>
    /// Ends the five second countdown scheduled by DisableCursor or SkipBtn: the cursor ends up
    /// confined to the window and visible, the icon turns green, and the matching head-straight
    /// text is hidden.
    /// </summary>
    public void VisibleCursor()
    {
        TitleforHomeBtn.SetActive(true);
        HomekeyPressed = true;
        Cursor.lockState = CursorLockMode.None; 
        Cursor.lockState = CursorLockMode.Confined; 
        Cursor.visible=true;
        ShowGreenIcon();
        // Horizontal and diagonal lanes use headStraightText, vertical lanes headStraightText2.
        if (leftPath.activeSelf || rightPath.activeSelf || leftRightPath.activeSelf || diagonalBLPath.activeSelf || diagonalTRPath.activeSelf || diagonalFullPath.activeSelf)
        {
            headStraightText.SetActive(false);
        }
        if (topPath.activeSelf || bottomPath.activeSelf ||topBottomPath.activeSelf)
        {
            headStraightText2.SetActive(false);
        }

        mouseCursor.CursorOn();
        countDown.SetActive(false);
    }
    /// <summary>
    /// Starts an attempt on whichever lane is active at the moment of the call, so callers that
    /// switch lanes afterwards must set texts and arrows themselves.
    /// </summary>
    public void DisableCursor()
    {   
        MoveCursorToCenter();
        ShowOrangeIcon();
        control = true;
        if (leftPath.activeSelf || rightPath.activeSelf || leftRightPath.activeSelf || diagonalBLPath.activeSelf || diagonalTRPath.activeSelf || diagonalFullPath.activeSelf)
        { 
            headStraightText.SetActive(true);
        }
        if (topPath.activeSelf || bottomPath.activeSelf || topBottomPath.activeSelf )
        {
            headStraightText2.SetActive(true);
        }
        countDown.SetActive(true);
        
        // VisibleCursor fires five seconds later unless OnPath cancels it first.
        Invoke(nameof(VisibleCursor),5);
        // On a combined lane only its first arrow, 0 or 4, is left showing, pointing to the first
        // end.
        if (leftRightPath.activeSelf == true) 
        {
            foreach (var arrow in arrows)
                arrow.SetActive(false);
            arrows[0].SetActive(true);
        }
        if (topBottomPath.activeSelf == true) 
        {
            foreach (var arrow in arrows)
                arrow.SetActive(false);
            arrows[4].SetActive(true);
        }
        // The center and long-path triggers stay off at the start of every attempt. They are
        // re-enabled only after an end of the lane has been reached, so the combined lanes can't
        // be finished by touching the center or the far end first.
        centerTrigger[0].SetActive(false);
        centerTrigger[1].SetActive(false);
        triggersForLongPath[0].SetActive(false);
        triggersForLongPath[1].SetActive(false);
    }
    /// <summary>
    /// Prepares a new stage: it restarts the attempt, hides the win popup and refills chances. It
    /// runs while the old lane is still active, so DisableCursor acts on the previous lane.
    /// </summary>
    public void NextActivity() {
        DisableCursor();
        mouseCursor.ResetCursor();
        winPopWindow.SetActive(false);
        chancesLeft.ResetChancesLeft();
    }
    /// <summary>
    /// Restarts the same lane without refilling chances. On a combined lane the arrows go back to
    /// the first leg, so progress toward the far end is lost.
    /// </summary>
    public void RetryActivity() {
        DisableCursor();
        chancesLeft.CloseFailWindow();
        mouseCursor.ResetCursor();
        if (leftRightPath.activeSelf == true)
        {
            arrows[0].SetActive(true);
            arrows[1].SetActive(false);
            arrows[2].SetActive(false);
            arrows[3].SetActive(false);
        }
        if (topBottomPath.activeSelf == true)
        {
            arrows[4].SetActive(true);
            arrows[5].SetActive(false);
            arrows[6].SetActive(false);
            arrows[7].SetActive(false);
        }
    }
    /// <summary>
    /// Skipping a horizontal lane jumps to stage 3, the top lane; skipping a vertical lane goes to
    /// WinScreen6 and the next scene. With neither kind of lane active it does nothing.
    /// </summary>
    public void SkipActivity() {
        if (leftPath.activeSelf || rightPath.activeSelf || leftRightPath.activeSelf) {
            chancesLeft.CloseFailWindow();
            leftRightPath.SetActive(false);
            leftPath.SetActive(false);
            rightPath.SetActive(false);
            WinScreen3();
        }
        else if (topPath.activeSelf || bottomPath.activeSelf || topBottomPath.activeSelf ) {
            chancesLeft.CloseFailWindow();
            topBottomPath.SetActive(false);
            topPath.SetActive(false);
            bottomPath.SetActive(false);
            WinScreen6();
        }
    }
    /// <summary>
    /// On the single left lane, reaching the left end wins. On the left-and-right lane it is the
    /// first leg, so the arrows advance and triggersForLongPath[0] turns on.
    /// </summary>
    public void OnLeftTrigger()
    {
        if (leftPath.activeSelf == true) {
            winPopWindow.SetActive(true);
            Invoke(nameof(WinScreen1),3);
            victorySound.Play();
        }
		if (leftRightPath.activeSelf == true)
		{   
            arrows[0].SetActive(false);
            arrows[1].SetActive(true);
            arrows[2].SetActive(true);
            triggersForLongPath[0].SetActive(true);
        }
    }
    /// <summary>
    /// On the left-and-right lane, reaching the right end advances the arrows and turns on
    /// centerTrigger[0], the goal that OnCenterTrigger handles.
    /// </summary>
    public void OnRightTrigger()
    {
        if (rightPath.activeSelf == true) {
            winPopWindow.SetActive(true);
            Invoke(nameof(WinScreen2),3);
            victorySound.Play();
        }
		if (leftRightPath.activeSelf == true)
		{
			arrows[1].SetActive(false);
			arrows[2].SetActive(false);
            arrows[3].SetActive(true);
            centerTrigger[0].SetActive(true);
        }
    }
    public void OnTopTrigger()
    {
        if (topPath.activeSelf == true) {
            winPopWindow.SetActive(true);
            Invoke(nameof(WinScreen4),3);
            victorySound.Play();
        }
		if (topBottomPath.activeSelf == true)
		{
			arrows[4].SetActive(false);
			arrows[5].SetActive(true);
			arrows[6].SetActive(true);
            triggersForLongPath[1].SetActive(true);
        }
    }
    public void OnBottomTrigger()
    {
        if (bottomPath.activeSelf == true) {
            winPopWindow.SetActive(true);
            Invoke(nameof(WinScreen5),3);
            victorySound.Play();
        }
		if (topBottomPath.activeSelf == true)
		{
			arrows[5].SetActive(false);
			arrows[6].SetActive(false);
            arrows[7].SetActive(true);
            centerTrigger[1].SetActive(true);
        }
    }
    /// <summary>
    /// Wins either combined lane. The popup shows at once, and three seconds later WinScreen3
    /// follows for the horizontal lane or WinScreen6 for the vertical one.
    /// </summary>
    public void OnCenterTrigger()
    {
        winPopWindow.SetActive(true);
		if (leftRightPath.activeSelf == true)
		{
            Invoke(nameof(WinScreen3),3);
            victorySound.Play();
        }
		if (topBottomPath.activeSelf == true)
		{
            Invoke(nameof(WinScreen6),3);
            victorySound.Play();
        }
    }
    /// <summary>
    /// Maps a stage index to its WinScreen method, and anything outside 0 to 6 goes home. E.g.
    /// PreviousScreen at stage 0 passes -1 and loads the home screen, while NextScreen at stage 5
    /// passes 6 and loads the next scene. The log reports currentLevel after the switch.
    /// </summary>
    void SwitchScreen(int level) {
        switch(level) {
            case 0:
                WinScreen0();
                break;
            case 1:
                WinScreen1();
                break;
            case 2:
                WinScreen2();
                break;
            case 3:
                WinScreen3();
                break;
            case 4:
                WinScreen4();
                break;
            case 5:
                WinScreen5();
                break;
            case 6:
                WinScreen6();
                break;
            default:
                HomeScreen();
                break;
        }
        Debug.Log("WinScreen1 " + currentLevel);
    }
    public void RetryScreen() {
        chancesLeft.ResetChancesLeft();
        RetryActivity();
    }
    public void NextScreen() {
        NextActivity();
        SwitchScreen(currentLevel+1);
    }
    public void PreviousScreen() {
        NextActivity();
        SwitchScreen(currentLevel-1);
    }
    /// <summary>
    /// Full restart at stage 0: init hides everything and SkipBtn shows the left lane again.
    /// </summary>
    public void WinScreen0()
    {
        currentLevel = 0;
        init();
        NextActivity();
        SkipBtn();
    }
    /// <summary>
    /// Each of WinScreen1 to WinScreen5 sets currentLevel to its number, hides the previous lane
    /// and shows the next one with its arrow. NextActivity has already started the attempt by then.
    /// </summary>
    public void WinScreen1()
    {
        currentLevel = 1;
        NextActivity();
        leftPath.SetActive(false);
        rightPath.SetActive(true);
        arrows[0].SetActive(false);
        arrows[2].SetActive(true);
    }
    public void WinScreen2()
    {
        currentLevel = 2;
        NextActivity();
        rightPath.SetActive(false);
        leftRightPath.SetActive(true);
        arrows[0].SetActive(true);
        arrows[2].SetActive(false);
    }
    /// <summary>
    /// DisableCursor inside NextActivity still saw the left-and-right lane and showed its text and
    /// arrow, so they are cleared here and the vertical text is shown instead.
    /// </summary>
    public void WinScreen3()
    {
        currentLevel = 3;
        NextActivity();
        leftRightPath.SetActive(false);
        foreach (var arrow in arrows)
            arrow.SetActive(false);
        topPath.SetActive(true);
        arrows[4].SetActive(true);
        arrows[3].SetActive(false);
        headStraightText.SetActive(false);
        headStraightText2.SetActive(true);
    }
    public void WinScreen4()
    {
        currentLevel = 4;
        NextActivity();
        topPath.SetActive(false);
        bottomPath.SetActive(true);
        foreach (var arrow in arrows)
            arrow.SetActive(false);
        arrows[4].SetActive(false);
        arrows[6].SetActive(true);
    }
    public void WinScreen5()
    {
        currentLevel = 5;
        NextActivity();
        bottomPath.SetActive(false);
        topBottomPath.SetActive(true);
        foreach (var arrow in arrows)
            arrow.SetActive(false);
        arrows[6].SetActive(false);
        arrows[4].SetActive(true);
    }
    /// <summary>
    /// Ends the activity: the cursor is reset and the scene after the current build index loads.
    /// </summary>
    public void WinScreen6()
    {
        mouseCursor.ResetCursor();
        GlobalSceneManager.Instance.LoadScene(GlobalSceneManager.Instance.CurrentSceneIndex + 1);
    }
    /// <summary>
    /// Diagonal stages, which leave currentLevel unchanged: the bottom-left lane gives way to the
    /// top-right lane, then to the full diagonal with the icons turned to 60 degrees.
    /// </summary>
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
    /// <summary>
    /// Leaves the last diagonal stage the same way WinScreen6 leaves the vertical one.
    /// </summary>
    public void WinScreen9()
    {
        arrows[13].SetActive(false);
        mouseCursor.ResetCursor();
        GlobalSceneManager.Instance.LoadScene(GlobalSceneManager.Instance.CurrentSceneIndex + 1);
    }
    public void OnPath()
    {
        // Re-entering the path stops the 5 second VisibleCursor countdown; a delayed WinScreen call
        // still runs.
        CancelInvoke(nameof(VisibleCursor));
    }
    /// <summary>
    /// Leaving the lane costs one chance. The attempt restarts only while chancesLeft.ReturnX()
    /// stays above zero.
    /// </summary>
    public void OffPath()
    {
        chancesLeft.DecreaseChances();
		if (chancesLeft.ReturnX() > 0) {
			RetryActivity();
		}
    }
    /// <summary>
    /// The home scene is loaded by name after a hard cursor reset.
    /// </summary>
    public void HomeScreen()
    {   
        MouseCursor.Instance.HardResetCursor();
        GlobalSceneManager.Instance.LoadScene("03_HomeScreen");
    }
    
    /// <summary>
    /// Starts play after the video by hiding the video, showing the background and showing stage 0,
    /// the left lane with arrow 0. It runs the same countdown as DisableCursor through control and
    /// the five second VisibleCursor call.
    /// </summary>
    public void SkipBtn() 
    {
        pressAnyBtn.SetActive(false);
        ModuleVideo.SetActive(false);
        keyPressed = false;
        control = true;
        switchEscInGame(true);
        videoScreen.SetActive(false);
        background.SetActive(true);
        ShowOrangeIcon();
		MoveCursorToCenter();
		AllPathOff();
        headStraightText.SetActive(true);
        leftPath.SetActive(true);
        chancesLeft.ShowChancesLeft();
        arrows[0].SetActive(true);
        Invoke(nameof(VisibleCursor), 5);
    }

    public void WatchTutorial() {
        StartVideoScene();
    }
    /// <summary>
    /// Each of these forwards a track hit to the matching MouseCursor method.
    /// </summary>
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
}
