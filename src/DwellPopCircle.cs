/*
 * Runs a timed dwell game with seven circles. Three seconds after Start, StartActivity shows the
 * first circle, starts a 35-second countdown, and schedules the remaining circles five seconds
 * apart plus the final verdict. Entering a circle copies its scale onto a hover overlay, which
 * Update shrinks each frame, and starts a one-second dwell. If the dwell completes, the circle
 * pops, adds a point and plays a short animation, video and sound. At the end, six or more points
 * open the pass screen and then a success scene; fewer points open the fail screen and reload this
 * scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

public class DwellPopCircle : MonoBehaviour
{
    AudioSource audioData;
    /// <summary>
    /// Pop flags: the Clicked methods set them, StartActivity sets bc1, and StartActivity reads
    /// them all once to decide what to schedule.
    /// </summary>
    bool bc1, bc2, bc3, bc4, bc5, bc6, bc7;
    /// <summary>
    /// Hover flags, one per circle: they are set on entry and cleared on exit, and they tell Update
    /// which overlay to shrink.
    /// </summary>
    bool one,two,three,four,five,six,seven;
    int score = 0;
    bool timeStart;
    /// <summary>
    /// Overlay shrink per second on x and y, with z left alone. From a scale of 1, the overlay is
    /// at 0.2 after the one-second dwell and reaches 0 at 1.25 s.
    /// </summary>
    Vector3 shrinkSpeed = new Vector3(0.8f,0.8f,0);
    Vector3 limit = new Vector3(0,0,0);

    [SerializeField] TextMeshProUGUI scoreText;
    [SerializeField] TextMeshProUGUI passScoreText;
    [SerializeField] TextMeshProUGUI failScoreText;
    [SerializeField] TextMeshProUGUI time;
    /// <summary>
    /// Countdown in seconds, matching the 35-second delay before StartActivity invokes PassOrFail.
    /// </summary>
    float timer=35f;
    /// <summary>
    /// These arrays are indexed 0 to 6 in the order orange, purple, green, light blue, yellow, dark
    /// blue, red, so each needs at least seven entries.
    /// </summary>
    [SerializeField] GameObject[] bigCircles;
    [SerializeField] GameObject[] onClickAnim;
    [SerializeField] GameObject[] hoverEffect;
    [SerializeField] GameObject passScreen;
    [SerializeField] GameObject failScreen;
    [SerializeField] GameObject scoreText2;
    [SerializeField] GameObject videoPlayer;

    void Start()
    {
        passScreen.SetActive(false);
        failScreen.SetActive(false);
        videoPlayer.SetActive(false);
        foreach(GameObject g in bigCircles)
        {
            g.SetActive(false);
        }
        foreach(GameObject g in onClickAnim)
        {
            g.SetActive(false);
        }
        foreach(GameObject g in hoverEffect)
        {
            g.SetActive(false);
        }
        // Everything waits three seconds before the first circle shows, so the countdown and all
        // later timings start from that call, not from Start.
        Invoke("StartActivity",3);
        audioData = GetComponent<AudioSource>();
    }

    void Update()
    {
        // The score label is refreshed every frame from score, and PassOrFail later copies it onto
        // the result screens.
        scoreText.text = score.ToString();

        if(timeStart)
        {
            timer -= Time.deltaTime;
            // Casting truncates, so 34.7 seconds left shows as 34.
            time.text = ((int)timer).ToString();
        }

        if(one)
        {
        
            // The check comes before the subtraction, so the last frame can take x slightly below
            // zero; after that the overlay stops shrinking.
            if(hoverEffect[0].GetComponent<RectTransform>().localScale.x >= limit.x)
            {
                RectTransform hoverScale = hoverEffect[0].GetComponent<RectTransform>();
                hoverScale.localScale -= shrinkSpeed * Time.deltaTime;
            }
        }
        if(two)
        {
        
            if(hoverEffect[1].GetComponent<RectTransform>().localScale.x >= limit.x)
            {
                RectTransform hoverScale = hoverEffect[1].GetComponent<RectTransform>();
                hoverScale.localScale -= shrinkSpeed * Time.deltaTime;
            }
        }
        if(three)
        {
        
            if(hoverEffect[2].GetComponent<RectTransform>().localScale.x >= limit.x)
            {
                RectTransform hoverScale = hoverEffect[2].GetComponent<RectTransform>();
                hoverScale.localScale -= shrinkSpeed * Time.deltaTime;
            }
        }
        if(four)
        {
        
            if(hoverEffect[3].GetComponent<RectTransform>().localScale.x >= limit.x)
            {
                RectTransform hoverScale = hoverEffect[3].GetComponent<RectTransform>();
                hoverScale.localScale -= shrinkSpeed * Time.deltaTime;
            }
        }
        if(five)
        {
        
            if(hoverEffect[4].GetComponent<RectTransform>().localScale.x >= limit.x)
            {
                RectTransform hoverScale = hoverEffect[4].GetComponent<RectTransform>();
                hoverScale.localScale -= shrinkSpeed * Time.deltaTime;
            }
        }
        if(six)
        {
        
            if(hoverEffect[5].GetComponent<RectTransform>().localScale.x >= limit.x)
            {
                RectTransform hoverScale = hoverEffect[5].GetComponent<RectTransform>();
                hoverScale.localScale -= shrinkSpeed * Time.deltaTime;
            }
        }
        if(seven)
        {
        
            if(hoverEffect[6].GetComponent<RectTransform>().localScale.x >= limit.x)
            {
                RectTransform hoverScale = hoverEffect[6].GetComponent<RectTransform>();
                hoverScale.localScale -= shrinkSpeed * Time.deltaTime;
            }
        }
    }
    public void StartActivity()
    {
        timeStart = true;
        // The purple circle appears at once; the others are scheduled relative to this call, five
        // seconds apart.
        bigCircles[1].SetActive(true);
        // Each nested check reads a pop flag as it stands now; if none is set when this runs,
        // every circle and PassOrFail at 35 s are scheduled in one go.
        if(!bc1)
        {
            bc1 = true;
            if(!bc2)
            {
            Invoke("ShowOrangeCircle",5);
                if(!bc3)
                {
                    Invoke("ShowGreenCircle",10);
                    if(!bc4)
                    {
                        Invoke("ShowLightBlueCircle",15);
                        if(!bc5)
                        {
                            Invoke("ShowYellowCircle",20);
                            if(!bc6)
                            {
                                Invoke("ShowDarkBlueCircle",25);
                                if(!bc7)
                                {
                                    Invoke("ShowRedCircle",30);
                                    Invoke("PassOrFail",35);
                                }
                            }
                        }
                    }
                }
            }
        }
    }
    public void PassOrFail ()
    {
        // Stopping the countdown freezes the timer label at its last shown value.
        timeStart = false;
        // The two conditions cover every integer exactly once: a score of 6 passes and a score of
        // 5 fails.
        if(score > 5)
        {
            passScreen.SetActive(true);
            passScoreText.text = scoreText.text;
            Invoke("SuccessScreen",5);
        }
        if(score < 6)
        {
            failScreen.SetActive(true);
            failScoreText.text = scoreText.text;
            // Failing reloads the same scene by its build index five seconds later, which restarts
            // the game from Start with a fresh score.
            Invoke("RestartActivity",5);
        }
    }
    public void SuccessScreen()
    {
        GlobalSceneManager.Instance.LoadScene("16_Module3SuccessSceneDwell");
    }
    
    public void RestartActivity()
    {
        GlobalSceneManager.Instance.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
    public void ShowOrangeCircle()
    {
        bigCircles[0].SetActive(true);
    }
    public void OrangeCircleClicked ()
    {
        onClickAnim[0].SetActive(true);
        bc1 = true;
        score++;
        bigCircles[0].SetActive(false);
        hoverEffect[0].SetActive(false);
        // The video object is shared by all circles and is shown for every pop.
        videoPlayer.SetActive(true);
        audioData.Play();
        // 1.33 s is how long the pop feedback stays before PopupAnimDisable hides it.
        Invoke("PopupAnimDisable",1.33f);
    }
    /// <summary>
    /// Hides all seven pop animations and the video, not only the latest one. If two pops land 1 s
    /// apart, the second one's animation is hidden 0.33 s after it starts.
    /// </summary>
    public void PopupAnimDisable()
    {
        videoPlayer.SetActive(false);
        onClickAnim[0].SetActive(false);
        onClickAnim[1].SetActive(false);
        onClickAnim[2].SetActive(false);
        onClickAnim[3].SetActive(false);
        onClickAnim[4].SetActive(false);
        onClickAnim[5].SetActive(false);
        onClickAnim[6].SetActive(false);
    }
    public void ShowPurpleCircle()
    {
        bigCircles[1].SetActive(true);
    }
    public void PurpleCircleClicked ()
    {
        onClickAnim[1].SetActive(true);
        bc2 = true;
        score++;
        bigCircles[1].SetActive(false);
        hoverEffect[1].SetActive(false);
        videoPlayer.SetActive(true);
        audioData.Play();
        Invoke("PopupAnimDisable",1.33f);
    }
    public void ShowGreenCircle()
    {
        bigCircles[2].SetActive(true);
    }
    public void GreenCircleClicked ()
    {
        onClickAnim[2].SetActive(true);
        bc3 = true;
        score++;
        bigCircles[2].SetActive(false);
        hoverEffect[2].SetActive(false);
        videoPlayer.SetActive(true);
        audioData.Play();
        Invoke("PopupAnimDisable",1.33f);
    }
    public void ShowLightBlueCircle()
    {
        bigCircles[3].SetActive(true);
    }
    public void LightBlueCircleClicked ()
    {
        onClickAnim[3].SetActive(true);
        bc4 = true;
        score++;
        bigCircles[3].SetActive(false);
        hoverEffect[3].SetActive(false);
        videoPlayer.SetActive(true);
        audioData.Play();
        Invoke("PopupAnimDisable",1.33f);
    }
    public void ShowYellowCircle()
    {
        bigCircles[4].SetActive(true);
    }
    public void YellowCircleClicked ()
    {
        onClickAnim[4].SetActive(true);
        bc5 = true;
        score++;
        bigCircles[4].SetActive(false);
        hoverEffect[4].SetActive(false);
        videoPlayer.SetActive(true);
        audioData.Play();
        Invoke("PopupAnimDisable",1.33f);
    }
    public void ShowDarkBlueCircle()
    {
        bigCircles[5].SetActive(true);
    }
    public void DarkBlueCircleClicked ()
    {
        onClickAnim[5].SetActive(true);
        bc5 = true;
        score++;
        bigCircles[5].SetActive(false);
        hoverEffect[5].SetActive(false);
        videoPlayer.SetActive(true);
        audioData.Play();
        Invoke("PopupAnimDisable",1.33f);
    }
    public void ShowRedCircle()
    {
        bigCircles[6].SetActive(true);
    }
    public void RedCircleClicked ()
    {
        onClickAnim[6].SetActive(true);
        bc5 = true;
        score++;
        bigCircles[6].SetActive(false);
        hoverEffect[6].SetActive(false);
        videoPlayer.SetActive(true);
        audioData.Play();
        Invoke("PopupAnimDisable",1.33f);
    }
    public void OrangeCircleEnter()
    {
        // Copying the circle's scale first makes the overlay start shrinking from the circle's
        // size on each entry, even after an earlier partial shrink.
        hoverEffect[0].GetComponent<RectTransform>().localScale =  bigCircles[0].GetComponent<RectTransform>().localScale;
        // The pop fires after one second unless ColouredCircleExit cancels it first.
        Invoke("OrangeCircleClicked",1);
        one =true;
        hoverEffect[0].SetActive(true);
    }
    public void PurpleCircleEnter()
    {
        hoverEffect[1].GetComponent<RectTransform>().localScale =  bigCircles[1].GetComponent<RectTransform>().localScale;
        Invoke("PurpleCircleClicked",1);
        hoverEffect[1].SetActive(true);
        two = true;
    }
    public void GreenCircleEnter()
    {
        hoverEffect[2].GetComponent<RectTransform>().localScale =  bigCircles[2].GetComponent<RectTransform>().localScale;
        Invoke("GreenCircleClicked",1);
        hoverEffect[2].SetActive(true);
        three = true;
    }
    public void LightBlueCircleEnter()
    {
        hoverEffect[3].GetComponent<RectTransform>().localScale =  bigCircles[3].GetComponent<RectTransform>().localScale;
        Invoke("LightBlueCircleClicked",1);
        hoverEffect[3].SetActive(true);
        four = true;
    }
    public void YellowCircleEnter()
    {
        hoverEffect[4].GetComponent<RectTransform>().localScale =  bigCircles[4].GetComponent<RectTransform>().localScale;
        Invoke("YellowCircleClicked",1);
        hoverEffect[4].SetActive(true);
        five = true;
    }
    public void DarkBlueCircleEnter()
    {
        hoverEffect[5].GetComponent<RectTransform>().localScale =  bigCircles[5].GetComponent<RectTransform>().localScale;
        Invoke("DarkBlueCircleClicked",1);
        hoverEffect[5].SetActive(true);
        six = true;
    }
    public void RedCircleEnter()
    {
        hoverEffect[6].GetComponent<RectTransform>().localScale =  bigCircles[6].GetComponent<RectTransform>().localScale;
        Invoke("RedCircleClicked",1);
        hoverEffect[6].SetActive(true);
        seven = true;
    }
    public void ColouredCircleExit()
    {
        // This is the only place pending pops are cancelled. The per-colour exit handlers just
        // hide the overlay and stop its shrink, so both handlers are needed to prevent a pop when
        // the pointer leaves early.
        CancelInvoke("OrangeCircleClicked");
        CancelInvoke("PurpleCircleClicked");
        CancelInvoke("GreenCircleClicked");
        CancelInvoke("LightBlueCircleClicked");
        CancelInvoke("YellowCircleClicked");
        CancelInvoke("DarkBlueCircleClicked");
        CancelInvoke("RedCircleClicked");
    }
    public void OrangeCircleExit()
    {
        
        hoverEffect[0].SetActive(false);
        // Clearing the flag stops Update from shrinking this overlay; its scale is reset on the
        // next entry.
        one = false;
    }
    public void PurpleCircleExit()
    {
        
        hoverEffect[1].SetActive(false);
        two = false;
    }
    public void GreenCircleExit()
    {
        
        hoverEffect[2].SetActive(false);
        three = false;
    }
    public void LightBlueCircleExit()
    {
        
        hoverEffect[3].SetActive(false);
        four = false;
    }
    public void YellowCircleExit()
    {
        
        hoverEffect[4].SetActive(false);
        five = false;
    }
    public void DarkBlueCircleExit()
    {
        
        hoverEffect[5].SetActive(false);
        six = false;
    }
    public void RedCircleExit()
    {
        
        hoverEffect[6].SetActive(false);
        seven = false;
    }
    public void Back()
    {
        // Loads a fixed scene by name through GlobalSceneManager.
        GlobalSceneManager.Instance.LoadScene("13_Activity3Dwell1");
    }
}
