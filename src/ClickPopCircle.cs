/*
 * Runs a 35-second timed game in which seven circles appear one after another and each click pops
 * one for a point. StartActivity shows bigCircles[1] at once and schedules the other six at
 * 5-second steps, plus the verdict at 35s. Meanwhile Update counts the on-screen timer down and
 * mirrors score into scoreText. Each Clicked method hides its circle, shows the matching
 * onClickAnim entry and the shared video, plays the sound and schedules PopupAnimDisable.
 * PassOrFail then shows a pass or fail screen and, 5s later, loads the success scene or reloads
 * this one.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

public class ClickPopCircle : MonoBehaviour
{
    [SerializeField] GameObject[] bigCircles;
    [SerializeField] GameObject[] onClickAnim;
    [SerializeField] GameObject passScreen;
    [SerializeField] GameObject failScreen;
    [SerializeField] TextMeshProUGUI scoreText;
    [SerializeField] TextMeshProUGUI passScoreText;
    [SerializeField] TextMeshProUGUI failScoreText;
    [SerializeField] TextMeshProUGUI time;
    [SerializeField] GameObject scoreText2;
    [SerializeField] GameObject videoPlayer;
    AudioSource audioData;

    bool bc1, bc2, bc3, bc4, bc5, bc6, bc7;
    /// <summary>
    /// Starts at 35 to match the 35s delay before PassOrFail, so the display reaches about zero as
    /// the verdict appears.
    /// </summary>
    float timer = 35f;
    bool timeStart;
    int score;

    // Start is called before the first frame update
    void Start()
    {
        passScreen.SetActive(false);
        failScreen.SetActive(false);
        videoPlayer.SetActive(false);
        foreach (var circle in bigCircles)
        {
            circle.SetActive(false);
        }
        foreach (var touchedAnim in onClickAnim)
        {
            touchedAnim.SetActive(false);
        }
        // The game, timer included, begins 3s after the scene starts; until then Update only
        // refreshes the score text.
        Invoke("StartActivity", 3f);

        audioData = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        // Refreshed every frame; PassOrFail copies this text, not score itself, into the result
        // screens.
        scoreText.text = score.ToString();

        if (timeStart)
        {
            timer -= Time.deltaTime;
            // The cast truncates, so 34.7 seconds left shows as 34.
            time.text = ((int)timer).ToString();
        }
        
    }
    
    public void StartActivity()
    {
        timeStart = true;
        bigCircles[1].SetActive(true);
        // On the first call the bc flags are still false, so every nested branch runs and all the
        // Invoke calls are scheduled; bc1 is set here, so a later call skips all of them.
        if (!bc1)
        {
            bc1 = true;
            if (!bc2)
            {
                // Delays count from this call: index 0 at 5s, 2 at 10s, 3 at 15s, 4 at 20s, 5 at
                // 25s and 6 at 30s.
                Invoke("ShowOrangeCircle", 5f);
                if (!bc3)
                {
                    Invoke("ShowGreenCircle", 10f);
                    if (!bc4)
                    {
                        Invoke("ShowLightBlueCircle", 15f);
                        if (!bc5)
                        {
                            Invoke("ShowYellowCircle", 20f);
                            if (!bc6)
                            {
                                Invoke("ShowDarkBlueCircle", 25f);
                                if (!bc7)
                                {
                                    Invoke("ShowRedCircle", 30f);
                                    Invoke("PassOrFail", 35f);
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    public void PassOrFail()
    {
        timeStart = false;
        // The two tests split on 6: a score of 6 or more passes, 5 or less fails, and exactly one
        // branch runs.
        if (score > 5)
        {
            passScreen.SetActive(true);
            passScoreText.text = scoreText.text;
            Invoke("SuccessScreen", 5f);
        }
        if (score < 6)
        {
            failScreen.SetActive(true);
            failScoreText.text = scoreText.text;
            Invoke("RestartActivity",5f);
        }
    }

    public void SuccessScreen()
    {
        GlobalSceneManager.Instance.LoadScene("15_Module3SuccessSceneSwitch");
    }

    public void RestartActivity()
    {
        // Reloads the active scene by build index, which starts the game again with score 0 and
        // the timer at 35.
        GlobalSceneManager.Instance.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
    
    public void ShowOrangeCircle()
    {
        bigCircles[0].SetActive(true);
    }

    public void OrangeCircleClicked()
    {
        onClickAnim[0].SetActive(true);
        // Each Clicked method repeats these steps with its own index, so bigCircles, onClickAnim
        // and the seven methods must stay aligned.
        bc1 = true;
        score++;
        bigCircles[0].SetActive(false);
        videoPlayer.SetActive(true);
        audioData.Play();
        Invoke("PopupAnimDisable",1.33f);
    }

    public void PopupAnimDisable()
    {
        // Hides every pop animation, not just the one that scheduled it, so a pop clicked within
        // 1.33s of an earlier one is cut short by the earlier call; onClickAnim needs at least
        // seven entries.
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

    public void PurpleCircleClicked()
    {
        onClickAnim[1].SetActive(true);
        bc2 = true;
        score++;
        bigCircles[1].SetActive(false);
        videoPlayer.SetActive(true);
        audioData.Play();
        Invoke("PopupAnimDisable", 1.33f);
    }

    public void ShowGreenCircle()
    {
        bigCircles[2].SetActive(true);
    }

    public void GreenCircleClicked()
    {
        onClickAnim[2].SetActive(true);
        bc3 = true;
        score++;
        bigCircles[2].SetActive(false);
        videoPlayer.SetActive(true);
        audioData.Play();
        Invoke("PopupAnimDisable", 1.33f);
    }

    public void ShowLightBlueCircle()
    {
        bigCircles[3].SetActive(true);
    }

    public void LightBlueCircleClicked()
    {
        onClickAnim[3].SetActive(true);
        bc4 = true;
        score++;
        bigCircles[3].SetActive(false);
        videoPlayer.SetActive(true);
        audioData.Play();
        Invoke("PopupAnimDisable", 1.33f);
    }

    public void ShowYellowCircle()
    {
        bigCircles[4].SetActive(true);
    }

    public void YellowCircleClicked()
    {
        onClickAnim[4].SetActive(true);
        bc5 = true;
        score++;
        bigCircles[4].SetActive(false);
        videoPlayer.SetActive(true);
        audioData.Play();
        Invoke("PopupAnimDisable", 1.33f);
    }

    public void ShowDarkBlueCircle()
    {
        bigCircles[5].SetActive(true);
    }

    public void DarkBlueCircleClicked()
    {
        onClickAnim[5].SetActive(true);
        bc5 = true;
        score++;
        bigCircles[5].SetActive(false); 
        videoPlayer.SetActive(true);
        audioData.Play();
        Invoke("PopupAnimDisable", 1.33f);
    }


    public void ShowRedCircle()
    {
        bigCircles[6].SetActive(true);
    }

    public void RedCircleClicked()
    {
        onClickAnim[6].SetActive(true);
        bc5 = true;
        score++;
        bigCircles[6].SetActive(false); 
        videoPlayer.SetActive(true);
        audioData.Play();
        Invoke("PopupAnimDisable", 1.33f);
    }

    public void Back()
    {
        GlobalSceneManager.Instance.LoadScene("11_Activity3Switch1");
    }
}
