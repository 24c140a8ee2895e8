/*
 * Drives play and pause for a VideoPlayer and, three seconds after playback starts, enables a
 * press button that depends on the active scene. The main play button calls PlayBtn, which hides
 * that button, plays the video and schedules EnableSkipBtn. playPause also goes through PlayBtn
 * when resuming, so each resume queues another EnableSkipBtn. EnableSkipBtn picks the handler by
 * the exact name of the active scene.
 */
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.UI;

public class VideoPlayerController : MonoBehaviour
{
    public Module1Activity1 Module1Activity1;
    public Activity2Part1 Activity2Part1;
    public ClickingTitleScene ClickingTitleScene;
    public TypingTitleScene TypingTitleScene;
    public VideoPlayer videoPlayer;
    [SerializeField] private GameObject videoPlayerTab;
    [SerializeField] private Sprite playImage;
    [SerializeField] private Sprite pauseImage;
    [SerializeField] private Button playBtn;
    [SerializeField] private Button mainPlayBtn;
    void Awake()
    {
        // Resolves the VideoPlayer on the same GameObject as the reference assigned in the
        // Inspector.
        videoPlayer = videoPlayer.GetComponent<VideoPlayer>();
    }

    void Start()
    {
        mainPlayBtn.onClick.AddListener(() => PlayBtn());
    }

    /// <summary>
    /// Toggles by the player's current isPlaying state and sets the button sprite to match. On
    /// resume it calls PlayBtn after Play, which hides the main button and queues EnableSkipBtn
    /// again.
    /// </summary>
    public void playPause()
    {
        if (videoPlayer.isPlaying)
        {
            videoPlayer.Pause();
            playBtn.image.sprite = playImage;
        }
        else
        {
            videoPlayer.Play();
            PlayBtn();
            playBtn.image.sprite = pauseImage;
        }
    }
   
    /// <summary>
    /// Restores the play sprite. VideoProgressBar calls this when the video reaches its end.
    /// </summary>
    public void SetPauseImage()
    {
        playBtn.image.sprite = playImage ;
    }

    public void PlayBtn()
    {
        mainPlayBtn.gameObject.SetActive(false);
        videoPlayer.Play();
        // Invoke finds the method by its string name, so renaming EnableSkipBtn stops this call
        // without any compile error.
        Invoke("EnableSkipBtn", 3);
    }

    public void EnableMainPlayBtn()
    {
        mainPlayBtn.gameObject.SetActive(true);
    }

    /// <summary>
    /// The Easy, Medium and Hard variants of each of the first two activities share one handler. A
    /// scene that is not listed only logs a warning.
    /// </summary>
    public void EnableSkipBtn()
    {
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "04_Module1Activity1_Easy" ||
            UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "04_Module1Activity1_Medium" ||
            UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "04_Module1Activity1_Hard")
        {
            Module1Activity1.EnablePressbtn();
        }
        else if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "05_Activity2Part1_Easy" ||
                UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "05_Activity2Part1_Medium" ||
                UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "05_Activity2Part1_Hard")
        {
            Activity2Part1.EnablePressbtn();
        }
        else if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "09_Activity3Part1")
        {
            ClickingTitleScene.EnablePressbtn();
        }
        else if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "17_Activity4Part1")
        {
            TypingTitleScene.EnablePressbtn();
        }
        else
        {
            Debug.LogWarning($"[VideoNew] No handler found for enabling skip button in scene: {UnityEngine.SceneManagement.SceneManager.GetActiveScene().name}");
        }        
    }
}
