/*
 * Runs a timed intro and then opens a video panel. StartSequence shows three texts in turn, five
 * seconds each, and then calls Module1Video2. SetVideoModuleActive keeps the cursor lock, the
 * escape object, the back object and the video panel in step with one visibility flag. Update
 * re-applies the cursor lock on Escape release while the escape menu is closed. SkipBtn and
 * Module2Scene2 end the activity by loading the next scene index.
 */
using UnityEngine;
using System.Collections;

public class Activity2Part1 : MonoBehaviour
{
    [SerializeField] GameObject firstText, secondText, thirdText, userIcon, VideoModule ;
   private bool isVideoVisible=true;
    private bool keyPressed, VideoFinished;
    [SerializeField] GameObject pressAnyBtn;
    [SerializeField] GameObject backObj, escObj;
    private EscapeMenu2 escMenu;
    private bool isGamePaused;


    void Start()
    {
        // Update reads escMenu every frame, so escObj must hold an EscapeMenu2 in its children or
        // Update throws a NullReferenceException.
        escMenu = escObj.GetComponentInChildren<EscapeMenu2>();
        pressAnyBtn.SetActive(false);
        keyPressed = false;
        VideoFinished = false;
        SetVideoModuleActive(false);
        StartCoroutine(StartSequence());
    }

    void Update()
    {
        isGamePaused = escMenu.isMenuActive;
        // When Escape is released and the menu is closed, the lock follows isVideoVisible:
        // unlocked while the video shows, locked otherwise.
        if (Input.GetKeyUp(KeyCode.Escape)&&!isGamePaused)
        {
            Cursor.lockState = isVideoVisible ? CursorLockMode.None : CursorLockMode.Locked;
            
        }
    }

    IEnumerator StartSequence()
    {

        firstText.SetActive(true);
        secondText.SetActive(false);
        thirdText.SetActive(false);
        userIcon.SetActive(true);
     

        // The second text appears at 5 s, the third at 10 s, and the video opens at 15 s.
        yield return new WaitForSeconds(5f);

        firstText.SetActive(false);
        secondText.SetActive(true);

        yield return new WaitForSeconds(5f);


        secondText.SetActive(false);
        thirdText.SetActive(true);
        userIcon.SetActive(false);
        // From here until the video opens, an Escape release in Update locks the cursor again.
        isVideoVisible = false;
        Cursor.lockState = CursorLockMode.None;

        yield return new WaitForSeconds(5f);


        Module1Video2();
    }

  
    public void EnablePressbtn()
    {
        VideoFinished = true;
        pressAnyBtn.SetActive(true);
    }



    public void Module1Video2()
    {
        keyPressed = true;
        SetVideoModuleActive(true);
        pressAnyBtn.SetActive(true);
    }

    public void Module2Scene2()
    {
        // Stopping coroutines keeps a pending StartSequence from opening the video after the scene
        // load has been requested.
        StopAllCoroutines();
        GlobalSceneManager.Instance.LoadScene(GlobalSceneManager.Instance.CurrentSceneIndex + 1);
    }

    public void SkipBtn()
    {
        SetVideoModuleActive(false);
        Module2Scene2();
    }

    public void SetVideoModuleActive(bool active)
    {
        isVideoVisible = active;
        Cursor.lockState = isVideoVisible ? CursorLockMode.None : CursorLockMode.Locked;
        // The escape object and the back object are exclusive: escape while the video is hidden,
        // back while it shows.
        escObj.SetActive(!active);
        backObj.SetActive(active);
        VideoModule.SetActive(active);
    }

    IEnumerator EnablePressbtnAfterDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        EnablePressbtn();
    }
}
