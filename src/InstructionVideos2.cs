/*
 * Runs an instruction page where four buttons each open a video with its text over a grey
 * background. Opening a video hides its button and the title, shows a press-any-button prompt,
 * locks every button and sets that video's flags. closeVid then plays the close animation of each
 * flagged video, and two seconds later the matching ShowButton method hides the video and restores
 * the page. The boundary objects serve as hover highlights, one at a time, and NextScene moves on
 * by build index through GlobalSceneManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class InstructionVideos2 : MonoBehaviour
{
    [SerializeField] private GameObject pressAnyButton;
    [SerializeField] private GameObject titleText;
    [SerializeField] private GameObject boundary1;      //declaration for each boundary 1-4
    [SerializeField] private GameObject boundary2;
    [SerializeField] private GameObject boundary3;
    [SerializeField] private GameObject boundary4;
    [SerializeField] private GameObject video1;         //declaration for each video 1-4
    [SerializeField] private GameObject video2;
    [SerializeField] private GameObject video3;
    [SerializeField] private GameObject video4;
    [SerializeField] private GameObject button1;        //declaration for each button 1-4
    [SerializeField] private GameObject button2;
    [SerializeField] private GameObject button3;
    [SerializeField] private GameObject button4;
    [SerializeField] private GameObject text1;
    [SerializeField] private GameObject text2;
    [SerializeField] private GameObject text3;
    [SerializeField] private GameObject text4;
    [SerializeField] private GameObject greyBg;
    [SerializeField] private GameObject nextBtn;
    
    /// <summary>
    /// one to four mark which videos closeVid may close right now. They are set on opening, cleared
    /// on leaving the background, and restored from p1 to p4 on entering it, for videos still
    /// showing.
    /// </summary>
    private bool one = false;
    private bool two = false;
    private bool three = false;
    private bool four = false;
    /// <summary>
    /// p1 to p4 are set on opening and never cleared here; once ShowButton deactivates a video, the
    /// activeSelf check in OnBgEnter keeps it from being armed again.
    /// </summary>
    private bool p1 = false;
    private bool p2 = false;
    private bool p3 = false;
    private bool p4 = false;

    void Start()
    {
        greyBg.SetActive(false);    //disable all game objects from the hierarchy
        text1.SetActive(false);     //all 4 text objects
        text2.SetActive(false);
        text3.SetActive(false);
        text4.SetActive(false);
        video1.SetActive(false);    //all 4 video objects
        video2.SetActive(false);
        video3.SetActive(false);
        video4.SetActive(false);
        // boundary1 is left in its scene state, so it can serve as the first highlight while
        // boundaries 2 to 4 start hidden.
        boundary2.SetActive(false); //boundaries 2-4
        boundary3.SetActive(false);
        boundary4.SetActive(false);
        pressAnyButton.SetActive(false);
    }

    /// <summary>
    /// nextBtn is included, so the page cannot be left through it while a video is open.
    /// </summary>
    public void ButtonInteractableOn()      //set each button interactable (active)
    {
        // Each object must carry a Button component; otherwise GetComponent returns null and this
        // line throws.
        button1.GetComponent<UnityEngine.UI.Button>().interactable = true;
        button2.GetComponent<UnityEngine.UI.Button>().interactable = true;
        button3.GetComponent<UnityEngine.UI.Button>().interactable = true;
        button4.GetComponent<UnityEngine.UI.Button>().interactable = true;
        nextBtn.GetComponent<UnityEngine.UI.Button>().interactable = true;
    }

    /// <summary>
    /// Every boundaryNAnim method calls this, so while a video shows, none of the four buttons nor
    /// nextBtn can be clicked.
    /// </summary>
    public void ButtonInteractableOff()     //set each button NOT interactable
    {
        button1.GetComponent<UnityEngine.UI.Button>().interactable = false;
        button2.GetComponent<UnityEngine.UI.Button>().interactable = false;
        button3.GetComponent<UnityEngine.UI.Button>().interactable = false;
        button4.GetComponent<UnityEngine.UI.Button>().interactable = false;
        nextBtn.GetComponent<UnityEngine.UI.Button>().interactable = false;
    }

    // Für Videos öffnen und schließen drücken // animator bool declaration.
    public void closeVid() //when video is closed
    {
        // Every flag that is true triggers its own close. After OnBgEnter, that is each opened
        // video still showing.
        if(one == true)
        {
            video1.GetComponent<Animator>().SetBool("video1AnimClose", true);
            // Clearing the flag at once means a repeated closeVid call queues no second
            // ShowButton1, unless OnBgEnter arms it again first.
            one = false;
            // Invoke finds ShowButton1 by name after 2 seconds of scaled time; until then video1
            // stays active, so its close animation can play.
            Invoke("ShowButton1", 2f);
            // The prompt hides as soon as closing starts, not when the video finishes.
            pressAnyButton.SetActive(false);
        }
        if(two == true)
        {
            video2.GetComponent<Animator>().SetBool("video2AnimClose", true);
            two = false;
            Invoke("ShowButton2", 2f);
            pressAnyButton.SetActive(false);
        }
        if(three == true)
        {
            video3.GetComponent<Animator>().SetBool("video3AnimClose", true);
            three = false;
            Invoke("ShowButton3", 2f);
            pressAnyButton.SetActive(false);
        }
        if(four == true)
        {
            video4.GetComponent<Animator>().SetBool("video4AnimClose", true);
            four = false;
                Invoke("ShowButton4", 2f);
            pressAnyButton.SetActive(false);
        }
    }

    //ShowButton methods
    public void ShowButton1()
    {
        // Reverses boundary1Anim: the button and title return, the text and video hide, and the
        // grey background goes away.
        button1.SetActive(true);
        video1.SetActive(false);
        greyBg.SetActive(false);
        // Re-enables all five buttons that the open step locked.
        ButtonInteractableOn();
        text1.SetActive(false);
        titleText.SetActive(true);
    }
    /// <summary>
    /// Same steps as ShowButton1, for the second button, video and text.
    /// </summary>
    public void ShowButton2()
    {
        button2.SetActive(true);
        video2.SetActive(false);
        greyBg.SetActive(false);
        ButtonInteractableOn();
        text2.SetActive(false);
        titleText.SetActive(true);
    }
    public void ShowButton3()
    {
        button3.SetActive(true);
        video3.SetActive(false);
        greyBg.SetActive(false);
        ButtonInteractableOn();
        text3.SetActive(false);
        titleText.SetActive(true);
    }
    public void ShowButton4()
    {
        button4.SetActive(true);
        video4.SetActive(false);
        greyBg.SetActive(false);
        ButtonInteractableOn();
        text4.SetActive(false);
        titleText.SetActive(true);
    }
    
    /// <summary>
    /// Opens video 1 with its text and grey background and locks every button, so no second video
    /// can open before ShowButton1 runs.
    /// </summary>
    public void boundary1Anim() //show video and set animator
    {
        video1.SetActive(true);
        button1.SetActive(false);
        titleText.SetActive(false);
        text1.SetActive(true);
        greyBg.SetActive(true);
        // Recording p1 lets OnBgEnter arm closing again after the pointer has left the background
        // and come back.
        p1 = true;
        video1.GetComponent<Animator>().SetBool("video1AnimOpen", true);
            // Arming one here lets closeVid close the video even before the pointer first enters
            // the background.
            one = true;
            pressAnyButton.SetActive(true);
        ButtonInteractableOff();
    }

    public void boundary2Anim() //show video and set animator
    {
        video2.SetActive(true);
        button2.SetActive(false);
        titleText.SetActive(false);
        text2.SetActive(true);
        greyBg.SetActive(true);
        p2 = true;
        video2.GetComponent<Animator>().SetBool("video2AnimOpen", true);
            two = true;
            pressAnyButton.SetActive(true);
        ButtonInteractableOff();
    }

    public void boundary3Anim() //show video and set animator
    {
        video3.SetActive(true);
        button3.SetActive(false);
        titleText.SetActive(false);
        text3.SetActive(true);
        greyBg.SetActive(true);
        p3 = true;
        video3.GetComponent<Animator>().SetBool("video3AnimOpen", true);
            three = true;
            pressAnyButton.SetActive(true);
        ButtonInteractableOff();
    }

    public void boundary4Anim() //show video and set animator
    {
        video4.SetActive(true);
        button4.SetActive(false);
        titleText.SetActive(false);
        text4.SetActive(true);
        greyBg.SetActive(true);
        p4 = true;
        video4.GetComponent<Animator>().SetBool("video4AnimOpen", true);
            four = true;
            pressAnyButton.SetActive(true);
        ButtonInteractableOff();
    }

    public void NextScene() //Load next Scene
    {
        // Depends on build order: from build index 4, for example, this loads index 5.
        GlobalSceneManager.Instance.LoadScene(GlobalSceneManager.Instance.CurrentSceneIndex + 1);
    }

/*OnEnter and OnExit methods for background and boundaries... declared those methods for editorial reasons in the hierarchy*/
    public void OnBgEnter()
    {
        // Only a video that was opened and still shows becomes closable.
        one = p1 && video1.activeSelf;
        two = p2 && video2.activeSelf;
        three = p3 && video3.activeSelf;
        four = p4 && video4.activeSelf;

    }
    /// <summary>
    /// Leaving the background disarms every close, so closeVid does nothing until OnBgEnter arms
    /// the videos that are still open.
    /// </summary>
    public void OnBgExit()
    {
        one = false;
        two = false;
        three = false;
        four = false;
    }
    /// <summary>
    /// Shows only boundary1 as the hover highlight for button 1; hiding the other three keeps at
    /// most one visible.
    /// </summary>
    public void OnButton1()
    {
        boundary1.SetActive(true);
        boundary2.SetActive(false);
        boundary3.SetActive(false);
        boundary4.SetActive(false);
    }
    /// <summary>
    /// Same pattern for button 2: only boundary2 is shown.
    /// </summary>
    public void OnButton2()
    {
        boundary2.SetActive(true);
        boundary1.SetActive(false);
        boundary3.SetActive(false);
        boundary4.SetActive(false);
    }
    public void OnButton3()
    {
        boundary3.SetActive(true);
        boundary2.SetActive(false);
        boundary1.SetActive(false);
        boundary4.SetActive(false);
    }
    public void OnButton4()
    {
        boundary4.SetActive(true);
        boundary2.SetActive(false);
        boundary3.SetActive(false);
        boundary1.SetActive(false);
    }
    /// <summary>
    /// Hides all four boundaries, including boundary1, which Start leaves in its scene state.
    /// </summary>
    public void OnButtonExit()
    {
        boundary1.SetActive(false);
        boundary2.SetActive(false);
        boundary3.SetActive(false);
        boundary4.SetActive(false);
    }
}
