using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;

/// <summary>
/// Plays the tutorial clip picked by selectedVideoKey for the current locale, keeps a seek slider
/// and time labels in step with playback, and hands control back to the current activity scene.
/// </summary>
public class VideoNew : MonoBehaviour
{
    [Header("UI References")]
    [Space(5)]
    [Tooltip("Progress bar for video playback.")]
    public Slider progressBar;
    [Tooltip("Video Player component.")]
    public VideoPlayer videoPlayer;
    [Tooltip("Displays the current time of the video.")]
    public Text currentTimeText;
    [Tooltip("Displays the total time of the video.")]
    public Text totalTimeText;
    [Tooltip("Slider to control volume.")]
    public Slider volumeSlider;
    
    [Tooltip("The video player tab UI element.")]
    [SerializeField] private GameObject videoPlayerTab;
    [Tooltip("Play button sprite.")]
    [SerializeField] private Sprite playImage;
    [Tooltip("Pause button sprite.")]
    [SerializeField] private Sprite pauseImage;
    [Tooltip("Play button.")]
    [SerializeField] private Button playBtn;
    [Tooltip("Main play button.")]
    [SerializeField] private Button mainPlayBtn;
    [Tooltip("Background UI for play button.")]
    [SerializeField] private GameObject PlayBG;
    
    [Header("Scene References")]
    [Space(5)]
    public Module1Activity1 Module1Activity1;
    public Activity2Part1 Activity2Part1;
    public ClickingTitleScene ClickingTitleScene;
    public TypingTitleScene TypingTitleScene;
    
    [Header("Localization Settings")]
    [Space(5)]
    // Select which module video to use (Mod1, Mod2, Mod2_2, Mod3)
    [Tooltip("Select which module video to use (Mod1, Mod2, Mod2_2, Mod3)")]
    [SerializeField] private string selectedVideoKey = "Mod1";
    public LocalizedVideoClip localizedVideoClip;
    private const string VIDEO_TABLE_NAME = "TutorialVideo";
    
    [Header("Private Variables")]
    [Space(5)]
    private int playBtnInt = 0;
    private bool isVideoInitialized = false;
    private bool isUserDraggingProgressBar = false;
    private bool isVideoReady = false;
    private float videoDuration;
    private float lastVideoTime = -1f;
    private bool isUpdatingProgressFromVideo = false;

    /// <summary>
    /// Order matters: the asynchronous load started last delivers its clip to handlers and UI that
    /// are already set up.
    /// </summary>
    void Start()
    {
        Debug.Log("[VideoNew] Starting video player initialization");
        
        // Validate critical components
        ValidateComponents();
        
        // Setup event listeners
        SetupEventListeners();
        
        // Setup the localized video
        SetupLocalizedVideo();
    }

    void Update()
    {
        // For continuous updates, we rely on time polling
        UpdateVideoProgress();
    }
    
    /// <summary>
    /// Handlers on the player and the localized clip are removed here so callbacks do not reach a
    /// destroyed component.
    /// </summary>
    void OnDestroy()
    {
        // Clean up event listeners when this object is destroyed
        CleanupEventListeners();
        Debug.Log("[VideoNew] Video player destroyed and events cleaned up");
    }

    /// <summary>
    /// Validates that all required components are assigned and functional.
    /// </summary>
    private void ValidateComponents()
    {
        // The fallback only finds a VideoPlayer on this same GameObject; otherwise the field stays
        // null.
        if (videoPlayer == null)
        {
            videoPlayer = GetComponent<VideoPlayer>();
            Debug.Log("[VideoNew] Auto-assigned VideoPlayer component");
        }
        
        if (localizedVideoClip == null)
        {
            Debug.LogError("[VideoNew] LocalizedVideoClip is not assigned! Video localization will not work.");
        }
        
        if (progressBar == null || currentTimeText == null || totalTimeText == null)
        {
            Debug.LogWarning("[VideoNew] Some UI elements are not assigned. Progress tracking may not work correctly.");
        }
    }
    
    /// <summary>
    /// Sets up all UI event listeners.
    /// </summary>
    private void SetupEventListeners()
    {
        // Progress bar event (for seeking)
        if (progressBar != null)
        {
            // This fires both for learner drags and for values set from code, so the handler tells
            // the two apart with isUpdatingProgressFromVideo.
            progressBar.onValueChanged.AddListener((_) => OnProgressBarChanged());
        }
        
        // Button event listeners
        if (mainPlayBtn != null)
        {
            mainPlayBtn.onClick.AddListener(() => PlayBtn());
        }
        
        if (playBtn != null)
        {
            playBtn.onClick.AddListener(() => playPause());
        }
        
        // Volume control event
        if (volumeSlider != null)
        {
            volumeSlider.onValueChanged.AddListener((_) => OnVolumeChanged());
        }
        
        Debug.Log("[VideoNew] UI event listeners configured");
    }
    
    /// <summary>
    /// Removes all event listeners to prevent memory leaks.
    /// </summary>
    private void CleanupEventListeners()
    {
        // Remove localization event
        if (localizedVideoClip != null)
        {
            localizedVideoClip.AssetChanged -= OnLocalizedVideoClipChanged;
        }
        
        // Remove video player events
        if (videoPlayer != null)
        {
            videoPlayer.prepareCompleted -= OnVideoPrepared;
            videoPlayer.loopPointReached -= OnVideoLoopPointReached;
        }
        
        // Remove UI events
        if (progressBar != null)
        {
            // RemoveAllListeners drops every listener added from script on these sliders, not only
            // the ones added in SetupEventListeners.
            progressBar.onValueChanged.RemoveAllListeners();
        }
        
        if (volumeSlider != null)
        {
            volumeSlider.onValueChanged.RemoveAllListeners();
        }
    }

    /// <summary>
    /// Sets up the localized video clip using the Addressables system.
    /// </summary>
    private void SetupLocalizedVideo()
    {
        if (localizedVideoClip == null)
        {
            Debug.LogError("[VideoNew] Cannot setup localized video: LocalizedVideoClip is null");
            return;
        }
        
        // Subscribe to the AssetChanged event BEFORE setting reference
        localizedVideoClip.AssetChanged += OnLocalizedVideoClipChanged;
        
        // Set the table and key BEFORE loading
        localizedVideoClip.TableReference = VIDEO_TABLE_NAME;
        // The key must name an entry in the TutorialVideo table; the inspector value defaults to
        // "Mod1".
        localizedVideoClip.TableEntryReference = selectedVideoKey;
        
        Debug.Log($"[VideoNew] Setting up localized video with table '{VIDEO_TABLE_NAME}' and key '{selectedVideoKey}'");
        
        // Start a coroutine to ensure proper sequencing
        StartCoroutine(LoadVideoAfterLocalization());
    }
    
    /// <summary>
    /// Coroutine to handle the localized video loading in a controlled way.
    /// </summary>
    private IEnumerator LoadVideoAfterLocalization()
    {
        // Wait for localization setup to be ready
        Debug.Log("[VideoNew] Waiting for localization system to initialize");
        
        // Check if LocalizationSettings.Instance is null
        if (LocalizationSettings.Instance == null)
        {
            Debug.LogError("[VideoNew] Localization settings not found. Is the Localization package properly installed?");
            // Each early exit ends the coroutine with no retry; only a later ChangeVideoKey call
            // requests a clip.
            yield break;
        }
        
        // Wait for the localization initialization operation
        yield return LocalizationSettings.InitializationOperation;
        
        // Double check localization is actually initialized
        if (!LocalizationSettings.InitializationOperation.IsDone)
        {
            Debug.LogError("[VideoNew] Localization system initialization is not complete");
            yield break;
        }
        
        // Check if a locale is actually selected
        if (LocalizationSettings.SelectedLocale == null)
        {
            Debug.LogError("[VideoNew] No locale selected in localization settings");
            yield break;
        }
        
        Debug.Log($"[VideoNew] Localization initialized. Current locale: {LocalizationSettings.SelectedLocale.Identifier}");
        
        // Make sure localizedVideoClip is still valid
        if (localizedVideoClip == null)
        {
            Debug.LogError("[VideoNew] localizedVideoClip is null. Cannot load localized video.");
            yield break;
        }
        
        // Load the asset
        localizedVideoClip.LoadAssetAsync();
        // The load result is not used here. The clip arrives through AssetChanged, handled by
        // OnLocalizedVideoClipChanged.
        Debug.Log($"[VideoNew] Requested loading of video asset for key: {selectedVideoKey}");
    }
    
    /// <summary>
    /// Called when the localized video clip has been loaded.
    /// </summary>
    private void OnLocalizedVideoClipChanged(VideoClip clip)
    {
        if (clip != null)
        {
            Debug.Log($"[VideoNew] Localized video loaded successfully for key '{selectedVideoKey}'. Duration: {clip.length}s");
            // Assigning the clip alone does not prepare it; InitializeVideo below starts
            // preparation.
            videoPlayer.clip = clip;
            
            // Prepare UI elements
            if (progressBar != null)
            {
                progressBar.minValue = 0;
                progressBar.maxValue = (float)clip.length;
                progressBar.value = 0;
            }
            
            if (totalTimeText != null)
            {
                totalTimeText.text = FormatTime(clip.length);
            }
            
            if (currentTimeText != null)
            {
                currentTimeText.text = FormatTime(0);
            }
            
            // Initialize video player for playback
            InitializeVideo();
        }
        else
        {
            Debug.LogError($"[VideoNew] Failed to load localized video for key: {selectedVideoKey}");
        }
    }
    
    /// <summary>
    /// Changes the video key and reloads the video.
    /// </summary>
    /// <param name="newKey">The new key to use for the localized video</param>
    public void ChangeVideoKey(string newKey)
    {
        // Null or empty keys are rejected. An unchanged key is a no-op and does not reload the
        // clip.
        if (string.IsNullOrEmpty(newKey))
        {
            Debug.LogError("[VideoNew] Cannot change to empty video key");
            return;
        }
        
        if (selectedVideoKey != newKey)
        {
            Debug.Log($"[VideoNew] Changing video key from '{selectedVideoKey}' to '{newKey}'");
            selectedVideoKey = newKey;
            
            // Only update if the component is initialized
            if (localizedVideoClip != null)
            {
                // Update the table entry key and load the new clip
                localizedVideoClip.TableEntryReference = selectedVideoKey;
                // The new clip comes back through OnLocalizedVideoClipChanged, which reassigns it
                // and prepares it again.
                localizedVideoClip.LoadAssetAsync();
            }
            else
            {
                Debug.LogError("[VideoNew] Cannot change video: LocalizedVideoClip is null");
            }
        }
    }

    /// <summary>
    /// Initializes the video player and prepares it for playback.
    /// </summary>
    private void InitializeVideo()
    {
        if (videoPlayer == null)
        {
            Debug.LogError("[VideoNew] Cannot initialize video: VideoPlayer is null");
            return;
        }
        
        // Make sure we have removed any previous event listeners
        if (isVideoInitialized)
        {
            videoPlayer.prepareCompleted -= OnVideoPrepared;
            videoPlayer.loopPointReached -= OnVideoLoopPointReached;
        }
        
        // Add event listeners
        videoPlayer.prepareCompleted += OnVideoPrepared;
        videoPlayer.loopPointReached += OnVideoLoopPointReached;
        
        // Start preparing the video
        videoPlayer.Prepare();
        
        Debug.Log($"[VideoNew] Video player preparation started");
        isVideoInitialized = true;
    }

    /// <summary>
    /// Callback when the video player finishes preparing the video.
    /// </summary>
    private void OnVideoPrepared(VideoPlayer vp)
    {
        if (vp.clip == null)
        {
            Debug.LogError("[VideoNew] Video prepared but clip is null");
            return;
        }
        
        // Store video info
        videoDuration = (float)vp.clip.length;
        // Gates both progress polling and seeking. Before this point, slider changes are ignored.
        isVideoReady = true;
        
        Debug.Log($"[VideoNew] Video prepared successfully. Duration: {videoDuration}s");
        
        // Configure the progress bar
        if (progressBar != null)
        {
            progressBar.minValue = 0;
            progressBar.maxValue = videoDuration;
            progressBar.value = 0;
        }
        
        // Format and display the total time
        if (totalTimeText != null)
        {
            totalTimeText.text = FormatTime(videoDuration);
        }
        
        // Initialize current time display
        if (currentTimeText != null)
        {
            currentTimeText.text = FormatTime(0);
        }
        
        // Configure video playback settings
        vp.playbackSpeed = 1.0f;
        
        // Start tracking video time
        lastVideoTime = -1f;
        
        // Make sure the UI is updated immediately
        UpdateVideoProgress();
    }

    /// <summary>
    /// Callback when the video reaches its end.
    /// </summary>
    private void OnVideoLoopPointReached(VideoPlayer vp)
    {
        Debug.Log("[VideoNew] Video playback completed");
        
        // Update UI
        if (playBtn != null && playImage != null)
        {
            playBtn.image.sprite = playImage;
        }
        
        // Reset video to beginning with a clean stop
        vp.Stop();
        vp.time = 0;
        
        // Make play button visible again
        if (PlayBG != null)
        {
            PlayBG.SetActive(true);
        }
        
        // Reset main play button
        if (mainPlayBtn != null)
        {
            mainPlayBtn.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Updates the video progress bar and time display.
    /// </summary>
    private void UpdateVideoProgress()
    {
        // Check if video data is valid
        if (videoPlayer == null || !isVideoReady || videoDuration <= 0)
        {
            return;
        }
        
        // Get current video time
        float currentTime = (float)videoPlayer.time;
        
        // Clamp the time
        currentTime = Mathf.Clamp(currentTime, 0, videoDuration);
        
        // Only update UI if time has changed significantly
        if (lastVideoTime < 0 || !Mathf.Approximately(currentTime, lastVideoTime))
        {
            lastVideoTime = currentTime;
            
            // Update progress bar without triggering a seek
            if (progressBar != null && !isUpdatingProgressFromVideo)
            {
                // The slider's onValueChanged runs synchronously on this assignment. The flag
                // makes OnProgressBarChanged return early, so showing the playback time never
                // triggers a seek back to it.
                isUpdatingProgressFromVideo = true;
                progressBar.value = currentTime;
                isUpdatingProgressFromVideo = false;
            }
            
            // Update time display
            if (currentTimeText != null)
            {
                currentTimeText.text = FormatTime(currentTime);
            }
        }
    }

    /// <summary>
    /// Completes a seek operation after a frame delay to ensure the video has updated.
    /// </summary>
    private IEnumerator CompleteSeekOperation(bool resumePlayback, float targetTime)
    {
        // Wait for end of frame to ensure video has finished seeking
        yield return new WaitForEndOfFrame();
        
        // Update UI to match the target time
        if (currentTimeText != null)
        {
            currentTimeText.text = FormatTime(targetTime);
        }
        
        // Set last video time to ensure no feedback loop
        lastVideoTime = targetTime;
        
        // Resume playback if needed
        if (resumePlayback && videoPlayer != null)
        {
            videoPlayer.Play();
        }
    }

    /// <summary>
    /// Handles user interaction with the progress bar.
    /// </summary>
    private void OnProgressBarChanged()
    {
        // Skip if not ready, updating from video, or no valid duration
        if (videoPlayer == null || !isVideoReady || isUpdatingProgressFromVideo || videoDuration <= 0)
        {
            return;
        }
        
        // Get the new value from the progress bar
        float newTime = progressBar.value;
        
        // Ensure time is within valid range
        newTime = Mathf.Clamp(newTime, 0, videoDuration);
        
        // Only update if the value has changed significantly
        if (!Mathf.Approximately(newTime, (float)videoPlayer.time))
        {
            Debug.Log($"[VideoNew] Seeking video to {newTime}s / {videoDuration}s");
            
            // Save current play state
            bool wasPlaying = videoPlayer.isPlaying;
            
            // Pause during seeking to avoid playback issues
            if (wasPlaying)
            {
                videoPlayer.Pause();
            }
            
            // Set the new playback position
            videoPlayer.time = newTime;
            
            // Update time display immediately for responsive UI
            if (currentTimeText != null)
            {
                currentTimeText.text = FormatTime(newTime);
            }
            
            // Use coroutine to ensure the video has time to seek properly
            StartCoroutine(CompleteSeekOperation(wasPlaying, newTime));
        }
    }

    /// <summary>
    /// Formats time into MM:SS format.
    /// </summary>
    private string FormatTime(double time)
    {
        // Minutes are not capped at an hour. 125.7 s gives 2 and 5, shown as "2:05"; 3725 s gives
        // "62:05".
        int minutes = Mathf.FloorToInt((float)time / 60);
        int seconds = Mathf.FloorToInt((float)time - (minutes * 60));
        return string.Format("{0:0}:{1:00}", minutes, seconds);
    }

    /// <summary>
    /// Toggles between play and pause states.
    /// </summary>
    public void playPause()
    {
        if (videoPlayer == null || videoPlayer.clip == null)
        {
            Debug.LogWarning("[VideoNew] Cannot play/pause: Video not ready");
            return;
        }
        
        if (videoPlayer.isPlaying)
        {
            // Pause video
            Debug.Log("[VideoNew] Pausing video");
            videoPlayer.Pause();
            
            if (playBtn != null && playImage != null)
            {
                playBtn.image.sprite = playImage;
            }
        }
        else
        {
            // Play video
            Debug.Log("[VideoNew] Playing video");
            videoPlayer.Play();
            // PlayBtn also hides the overlay and main button and calls Play again, so both play
            // paths leave the UI in the same state.
            PlayBtn();
            
            if (playBtn != null && pauseImage != null)
            {
                playBtn.image.sprite = pauseImage;
            }
        }
    }

    /// <summary>
    /// Sets the play button image to the pause state.
    /// </summary>
    public void SetPauseImage()
    {
        if (playBtn != null && playImage != null)
        {
            playBtn.image.sprite = playImage;
        }
    }

    /// <summary>
    /// Handles the main play button click.
    /// </summary>
    public void PlayBtn()
    {
        if (PlayBG != null)
        {
            PlayBG.SetActive(false);
        }
        
        playBtnInt++;
        
        if (mainPlayBtn != null)
        {
            mainPlayBtn.gameObject.SetActive(false);
        }
        
        if (playBtn != null && pauseImage != null)
        {
            playBtn.image.sprite = pauseImage;
        }
        
        if (videoPlayer != null)
        {
            // Ensure video is playing
            videoPlayer.Play();
        }
    }

    /// <summary>
    /// Enables the main play button.
    /// </summary>
    public void EnableMainPlayBtn()
    {
        if (mainPlayBtn != null)
        {
            mainPlayBtn.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Enables the skip button based on the current scene.
    /// </summary>
    public void EnableSkipBtn()
    {
        string currentScene = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
        Debug.Log($"[VideoNew] Enabling skip button for scene: {currentScene}");
        
        // Handle Module1Activity1 scenes
        if ((currentScene == "04_Module1Activity1_Easy" || 
            currentScene == "04_Module1Activity1_Medium" || 
            currentScene == "04_Module1Activity1_Hard") && Module1Activity1 != null)
        {
            Module1Activity1.EnablePressbtn();
        }
        // Handle Activity2Part1 scenes
        else if ((currentScene == "05_Activity2Part1_Easy" ||
                 currentScene == "05_Activity2Part1_Medium" ||
                 currentScene == "05_Activity2Part1_Hard") && Activity2Part1 != null)
        {
            Activity2Part1.EnablePressbtn();
        }
        // Handle ClickingTitleScene
        else if (currentScene == "09_Activity3Part1" && ClickingTitleScene != null)
        {
            ClickingTitleScene.EnablePressbtn();
        }
        // Handle TypingTitleScene
        else if (currentScene == "17_Activity4Part1" && TypingTitleScene != null)
        {
            TypingTitleScene.EnablePressbtn();
        }
        else
        {
            Debug.LogWarning($"[VideoNew] No handler found for enabling skip button in scene: {currentScene}");
        }
    }
    
    /// <summary>
    /// Handles volume control changes.
    /// </summary>
    private void OnVolumeChanged()
    {
        if (videoPlayer != null && volumeSlider != null)
        {
            // Update audio volume for initial (Track 0) audio
            videoPlayer.SetDirectAudioVolume(0, volumeSlider.value);
            Debug.Log($"[VideoNew] Volume changed to {volumeSlider.value}");
        }
    }
}
