/*
 * Runs a dwell activity over eight circles. Resting the pointer on a circle starts a one-second
 * timer and shows its hover highlight, and when the timer finishes the circle's coloured version
 * appears with a sound. Leaving cancels pending timers through the shared exit handler, while the
 * numbered exit handlers hide the highlight. Update polls eight completion flags and, once all are
 * set, shows a tick and plays a confirmation sound, then swaps in the ending text and moves to the
 * next scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DwellChangeColour : MonoBehaviour
{
    AudioSource audioData;
    public AudioSource correctAudio;
    /// <summary>
    /// Completion flags, one per circle, set by the matching ShowColour method and read together in
    /// Update.
    /// </summary>
    bool one,two,three,four,five,six,seven,eight;

    /// <summary>
    /// The numbered handlers index colouredCircles and hoverEffect from 0 to 7, so both arrays need
    /// at least eight entries.
    /// </summary>
    [SerializeField] GameObject[] circles;
    [SerializeField] GameObject[] colouredCircles;
    [SerializeField] GameObject[] hoverEffect;
    [SerializeField] GameObject endtext;
    [SerializeField] GameObject activity1;
    [SerializeField] GameObject tickAnim;

    void Start()
    {
        endtext.SetActive(false);
        tickAnim.SetActive(false);
        foreach (GameObject g in colouredCircles)
        {
            g.SetActive(false);
        }
        foreach (GameObject g in hoverEffect)
        {
            g.SetActive(false);
        }
        
        audioData = GetComponent<AudioSource>();
    }
    
    void Update()
    {
        
        // With all eight set, the sequence is timed from this frame: the sound at 1 s, the ending
        // text at 2.5 s, and the scene change 3 s after that, 5.5 s in all.
        if (one && two && three && four && five && six && seven && eight)
        {
            tickAnim.SetActive(true);
            Invoke("PlayAudioCorrect",1f);
            // Clearing one flag makes the condition false on the next frame, so the tick and the
            // two invokes are scheduled once instead of every frame.
            one = false;
            Invoke("EndText",2.5f);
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
        Invoke("NextScene",3f);
    }
    public void NextScene()
    {
        // Loads the scene whose index is one past the current index reported by
        // GlobalSceneManager.
        GlobalSceneManager.Instance.LoadScene(GlobalSceneManager.Instance.CurrentSceneIndex + 1);
    }
    public void ShowColour1()
    {
        colouredCircles[0].SetActive(true);
        one = true;
        audioData.Play(0);
    }
    public void ShowColour2()
    {
        colouredCircles[1].SetActive(true);
        two = true;
        audioData.Play(0);
    }
    public void ShowColour3()
    {
        colouredCircles[2].SetActive(true);
        three = true;
        audioData.Play(0);
    }
    public void ShowColour4()
    {
        colouredCircles[3].SetActive(true);
        four = true;
        audioData.Play(0);
    }
    public void ShowColour5()
    {
        colouredCircles[4].SetActive(true);
        five = true;
        audioData.Play(0);
    }
    public void ShowColour6()
    {
        colouredCircles[5].SetActive(true);
        six = true;
        audioData.Play(0);
    }
    public void ShowColour7()
    {
        colouredCircles[6].SetActive(true);
        seven = true;
        audioData.Play(0);
    }
    public void ShowColour8()
    {
        colouredCircles[7].SetActive(true);
        eight = true;
        audioData.Play(0);
    }
    public void DwellToChangeColourEnter1()
    {
        // The circle is only filled if the pointer stays for a full second; leaving calls
        // DwellToChangeColourExit, which cancels this pending call.
        Invoke("ShowColour1",1f);
        hoverEffect[0].SetActive(true);
    }
    public void DwellToChangeColourEnter2()
    {
        Invoke("ShowColour2",1f);
        hoverEffect[1].SetActive(true);
    }
    public void DwellToChangeColourEnter3()
    {
        Invoke("ShowColour3",1f);
        hoverEffect[2].SetActive(true);
    }
    public void DwellToChangeColourEnter4()
    {
        Invoke("ShowColour4",1f);
        hoverEffect[3].SetActive(true);
    }
    public void DwellToChangeColourEnter5()
    {
        Invoke("ShowColour5",1f);
        hoverEffect[4].SetActive(true);
    }
    public void DwellToChangeColourEnter6()
    {
        Invoke("ShowColour6",1f);
        hoverEffect[5].SetActive(true);
    }
    public void DwellToChangeColourEnter7()
    {
        Invoke("ShowColour7",1f);
        hoverEffect[6].SetActive(true);
    }
    public void DwellToChangeColourEnter8()
    {
        Invoke("ShowColour8",1f);
        hoverEffect[7].SetActive(true);
    }
    public void DwellToChangeColourExit()
    {
        // Takes no index, so it cancels the pending ShowColour call for all eight circles; the
        // highlight is hidden separately by the numbered exit handlers.
        for (int i = 1; i <= 8; i++) CancelInvoke("ShowColour" + i);
    }
    public void DwellToChangeColourExit1()
    {
        
        hoverEffect[0].SetActive(false);
    }
    public void DwellToChangeColourExit2()
    {
        
        hoverEffect[1].SetActive(false);
    }
    public void DwellToChangeColourExit3()
    {
        
        hoverEffect[2].SetActive(false);
    }
    public void DwellToChangeColourExit4()
    {
        
        hoverEffect[3].SetActive(false);
    }
    public void DwellToChangeColourExit5()
    {
        
        hoverEffect[4].SetActive(false);
    }
    public void DwellToChangeColourExit6()
    {
        
        hoverEffect[5].SetActive(false);
    }
    public void DwellToChangeColourExit7()
    {
        
        hoverEffect[6].SetActive(false);
    }
    public void DwellToChangeColourExit8()
    {
        
        hoverEffect[7].SetActive(false);
    }
}
