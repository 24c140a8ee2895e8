/*
 * Shows video progress as the fill of an Image and lets pointer presses and drags on that image
 * seek the video. Update sets fillAmount to frame divided by frameCount on every frame. When the
 * video ends, the controller's play sprite comes back and the player rewinds to zero. Three
 * seconds later OnpressanyBtn shows the main play button again and enables the scene's press
 * button, but only if playback has not restarted in the meantime.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using UnityEngine.EventSystems;



public class VideoProgressBar : MonoBehaviour, IDragHandler, IPointerDownHandler
{
    [SerializeField] private VideoPlayer videoPlayer;
    public Module1Activity1 Module1Activity1;
    public VideoPlayerController VideoPlayerController;
    public Activity2Part1 Activity2Part1;
    public ClickingTitleScene ClickingTitleScene;
    public TypingTitleScene TypingTitleScene;
    private Image progress;
    /// <summary>
    /// Set when the video ends. The delayed OnpressanyBtn reads it to check that its call still
    /// applies.
    /// </summary>
    private bool videoFinished;

    void Awake()
    {
        progress = GetComponent<Image>();
    }

    void Start()
    {
        videoPlayer.loopPointReached += OnVideoFinished;
    }

    void Update()
    {
        // frameCount is 0 until a clip is prepared, and this check prevents a division by zero.
        // For example, frame 150 of 600 gives a fill of 0.25.
        if (videoPlayer.frameCount > 0)
        {
            progress.fillAmount = (float)videoPlayer.frame / (float)videoPlayer.frameCount;
        }
    }

    void OnVideoFinished(VideoPlayer vp)
    {
        videoFinished = true;
        VideoPlayerController.SetPauseImage();
        videoPlayer.Stop();  
        videoPlayer.time = 0; 
        // Invoke finds OnpressanyBtn by its string name, so a rename silently stops this call.
        Invoke("OnpressanyBtn", 3);
    }

    public void OnpressanyBtn()
    {
        // If the user restarted playback within the three-second delay, the else branch clears the
        // flag and leaves both buttons as they are.
        if (videoFinished && videoPlayer.isPlaying == false)
        {
            VideoPlayerController.EnableMainPlayBtn();
            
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
        }
        else
        {
            videoFinished = false;
        }
    }
    public void OnDrag(PointerEventData eventData)
    {
        TrySkip(eventData);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        TrySkip(eventData);
    }

    /// <summary>
    /// Both a press and a drag land here, so clicking or dragging anywhere on the bar seeks.
    /// </summary>
    void TrySkip(PointerEventData eventData)
    {
        RectTransformUtility.ScreenPointToLocalPointInRectangle(progress.rectTransform, eventData.position, eventData.pressEventCamera, out Vector2 localPoint);
        // The offset is measured in the rect's own units from its left edge. With a width of 400,
        // a point 100 units right of that edge gives 0.25.
        float value = localPoint.x - progress.rectTransform.rect.xMin;
        float width = progress.rectTransform.rect.width;
        // Clamping keeps the percent between 0 and 1 when the pointer is dragged past either end
        // of the bar.
        float clampValue = Mathf.Clamp(value, 0f, width);
        float percent = clampValue / width;
        SkipToPercent(percent);
    }

    /// <summary>
    /// Turns the fraction into a frame index by truncating it. For example, 600 frames times 0.25
    /// gives frame 150, and a pct of 1 requests frame 600, which equals frameCount.
    /// </summary>
    void SkipToPercent(float pct)
    {
        var frame = videoPlayer.frameCount * pct;
        videoPlayer.frame = (long)frame; 
    }
}
