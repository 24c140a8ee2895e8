/*
 * Tracks eight colour-reveal clicks and, once all eight are done, plays a short completion
 * sequence and moves on to the next scene. Each ShowColour method reveals one entry of
 * colouredCircles (index N-1 for method N), plays the click sound and sets its flag. Update polls
 * the flags every frame and starts a chain of delayed calls: the correct sound at 1s, EndText at
 * 2.5s, then NextScene 3s after that.
 */
using UnityEngine;

public class ClickChangeColour : MonoBehaviour
{
    [SerializeField] GameObject[] circles;
    [SerializeField] GameObject[] colouredCircles;
    [SerializeField] GameObject endtext;
    [SerializeField] GameObject activity1;
    [SerializeField] GameObject tickAnim;
    public AudioSource audioData;
    public AudioSource correctAudio;

    bool one;
    bool two, three, four, five, six, seven, eight;



    // Start is called before the first frame update
    void Start()
    {
        endtext.SetActive(false);
        tickAnim.SetActive(false);
        foreach (var coloured in colouredCircles)
        {
            coloured.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (one && two && three && four && five && six && seven && eight)
        {
            tickAnim.SetActive(true);
            Invoke("PlayAudioCorrect",1f);
            // Clearing this flag makes the check fail on later frames, so the Invoke calls are
            // scheduled once rather than on every frame.
            one = false;
            Invoke("EndText", 2.5f);
        }

    }

    public void PlayAudioCorrect()
    {
        correctAudio.Play();
    }

    public void EndText()
    {
        endtext.SetActive(true);
        activity1.SetActive(false);
        tickAnim.SetActive(false);
        // The scene change comes 3s after the end text, about 5.5s after the eighth reveal.
        Invoke("NextScene", 3f);
    }

    public void NextScene()
    {
        // Advances by one from CurrentSceneIndex, so the target is whatever scene comes next in
        // that numbering.
        GlobalSceneManager.Instance.LoadScene(GlobalSceneManager.Instance.CurrentSceneIndex + 1);
    }

    public void ShowColour1()
    {
        colouredCircles[0].SetActive(true);
        one = true;
        audioData.Play();

    }

    public void ShowColour2()
    {
        colouredCircles[1].SetActive(true);
        two = true;
        audioData.Play();

    }

    public void ShowColour3()
    {
        colouredCircles[2].SetActive(true);
        three = true;
        audioData.Play();

    }

    public void ShowColour4()
    {
        colouredCircles[3].SetActive(true);
        four = true;
        audioData.Play();

    }

    public void ShowColour5()
    {
        colouredCircles[4].SetActive(true);
        five = true;
        audioData.Play();

    }

    public void ShowColour6()
    {
        colouredCircles[5].SetActive(true);
        six = true;
        audioData.Play();

    }
    public void ShowColour7()
    {
        colouredCircles[6].SetActive(true);
        seven = true;
        audioData.Play();

    }
    public void ShowColour8()
    {
        colouredCircles[7].SetActive(true);
        eight = true;
        audioData.Play();
    }

}
