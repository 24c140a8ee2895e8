/*
 * Draws a sprite in place of the system cursor, as a singleton kept across scene loads. Update
 * moves the sprite to the mouse's world position each frame and keeps the system cursor hidden.
 * Every sprite and rotation change goes through SetCursor. ToggleEscape(true) snapshots the
 * current sprite, rotation and lock state and then shows the paused sprite. ToggleEscape(false)
 * restores that snapshot. The track methods show the car sprite at fixed angles, and two helpers
 * play feedback sounds.
 */
using UnityEngine;

public class MouseCursor : MonoBehaviour
{
    private static MouseCursor instance;
    public static MouseCursor Instance => instance;

    [Header("Cursor Settings")]
    [SerializeField] private Sprite car;
    [SerializeField] private Sprite customCursor;
    [SerializeField] private Sprite pausedCursor;
    [SerializeField] private AudioSource correctAudio;
    [SerializeField] private AudioSource wrongAudio;

    [SerializeField] private SpriteRenderer spriteRenderer;
    private bool isPaused;
    private Sprite storedSprite;
    private bool storedCursorVisible;
    private CursorLockMode storedLockState;
    private float storedRotation;

    void Awake()
    {
        // Ensure singleton persists across scenes
        if (instance != null && instance != this)
        {
            Debug.Log("Destroying old MouseCursor instance: " + instance.gameObject.name);
            // The newest instance wins, so the earlier object is destroyed rather than this one.
            Destroy(instance.gameObject);
        }
        instance = this;
        DontDestroyOnLoad(gameObject); // Persist across scenes
        Debug.Log("MouseCursor instance set to: " + gameObject.name);

        // Fallback for pausedCursor
        if (pausedCursor == null)
        {
            pausedCursor = customCursor;
            Debug.Log("Paused cursor set to customCursor as fallback.");
        }
    }

    void Start()
    {
        // This replaces any reference set in the Inspector. If none is found, Start returns early,
        // and the null checks in the other methods turn them into no-ops or error logs.
        spriteRenderer = GetComponent<SpriteRenderer>();
        if (spriteRenderer == null)
        {
            Debug.LogError("SpriteRenderer component is missing on the MouseCursor prefab. Please add one.");
            return;
        }

        Debug.Log("SpriteRenderer component found, hiding system cursor.");
        spriteRenderer.enabled = true;
        Cursor.visible = false;

        // Set initial sprite if none is set
        if (spriteRenderer.sprite == null)
        {
            SetCursor(customCursor, 0);
            Debug.Log("Initial sprite set to customCursor.");
        }
    }

    void Update()
    {
        if (Camera.main != null && spriteRenderer != null)
        {
            // Assigning a Vector2 to transform.position sets z to 0, so the sprite sits on the z =
            // 0 plane.
            Vector2 cursorPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            transform.position = cursorPos;
            // Re-applied every frame, so any other change to Cursor.visible lasts at most one
            // frame.
            Cursor.visible = false;
        }
    }

    private void SetCursor(Sprite sprite, float rotationZ)
    {
        if (spriteRenderer == null)
        {
            Debug.LogError("SetCursor failed: spriteRenderer is null.");
            return;
        }

        spriteRenderer.sprite = sprite;
        // Only the z angle is replaced; x and y keep their current values.
        Vector3 currentRotation = transform.eulerAngles;
        currentRotation.z = rotationZ;
        transform.eulerAngles = currentRotation;

        Debug.Log("Cursor set to sprite: " + (sprite != null ? sprite.name : "null") + " with rotation: " + rotationZ);
    }

    public void CursorOn()
    {
        if (spriteRenderer != null && !spriteRenderer.enabled)
        {
            spriteRenderer.enabled = true;
        }
    }

    public void CursorOff()
    {
        Debug.Log("CursorOff called (sprite remains visible per design).");
        // No sprite disabling
    }

    /// <summary>
    /// Unlike CursorOff, this disables the renderer; CursorOn or either reset method re-enables it.
    /// </summary>
    public void SetCursorOff()
    {
        Debug.Log("CursorOff called (sprite remains visible per design).");

        if (spriteRenderer != null && spriteRenderer.enabled)
        {
            spriteRenderer.enabled = false;
            Debug.Log("CursorOff called: Sprite hidden.");
        }
        else
        {
            Debug.Log("CursorOff called: sprite already hidden.");
        }
    }

    public void ResetCursor()
    {
        SetCursor(customCursor, 0);
        CursorOn();
        Debug.Log("Cursor reset to default.");
    }

    public void HardResetCursor()
    {
        // Besides what ResetCursor does, this forces the lock state to None and hides the system
        // cursor.
        SetCursor(customCursor, 0);
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = false;
        CursorOn();
        Debug.Log("Hard reset: Cursor set to customCursor, unlocked.");
    }

    private void StoreCursorState()
    {
        // This must run before ApplyPausedState, which overwrites the sprite and rotation being
        // saved.
        storedSprite = spriteRenderer.sprite;
        storedRotation = transform.eulerAngles.z;
        storedCursorVisible = spriteRenderer.enabled;
        storedLockState = Cursor.lockState;
        Debug.Log("Pausing: Stored sprite: " + (storedSprite != null ? storedSprite.name : "null") + 
                  ", rotation: " + storedRotation + ", visibility: " + storedCursorVisible + 
                  ", lock state: " + storedLockState);
    }

    private void ApplyPausedState()
    {
        SetCursor(pausedCursor, 0);
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = false;
        Debug.Log("Paused: Cursor set to pausedCursor, rotation 0, unlocked.");
    }

    private void RestoreCursorState()
    {
        // If the stored sprite is null, for example when unpausing with no earlier pause, the
        // default cursor is shown unlocked at rotation 0.
        if (storedSprite != null)
        {
            SetCursor(storedSprite, storedRotation);
            Cursor.lockState = storedLockState;
            Debug.Log("Unpausing: Restored sprite: " + (storedSprite != null ? storedSprite.name : "null") + 
                      ", rotation: " + storedRotation + ", visibility: " + storedCursorVisible + 
                      ", lock state: " + storedLockState);
        }
        else
        {
            SetCursor(customCursor, 0);
            Cursor.lockState = CursorLockMode.None;
            Debug.Log("Unpausing: Stored sprite was null; restored to customCursor, unlocked.");
        }
    }

    private void CenterCursorAndSimulateClick()
    {
    }

    public void ToggleEscape(bool _isPaused)
    {
        if (spriteRenderer == null)
        {
            Debug.LogError("ToggleEscape failed: spriteRenderer is null.");
            return;
        }

        // Two true calls in a row snapshot the paused sprite the second time, so the next false
        // call restores pausedCursor.
        if (_isPaused)
        {
            StoreCursorState();
            ApplyPausedState();
        }
        else
        {
            RestoreCursorState();
        }

        isPaused = _isPaused;
        Debug.Log("Pause state set to: " + isPaused);
    }

    public void PlayCorrectAudio()
    {
        if (correctAudio != null)
        {
            correctAudio.Play();
            Debug.Log("Correct audio played.");
        }
    }

    public void PlayWrongAudio()
    {
        if (wrongAudio != null)
        {
            wrongAudio.Play();
            Debug.Log("Wrong audio played.");
        }
    }

    /// <summary>
    /// Angles are degrees about z: right 0, top 90, left 180, bottom 270. In the diagonals, -150
    /// faces the same way as 210 and -210 the same way as 150.
    /// </summary>
    public void CursorOnLeftTrack()
    {
        SetCursor(car, 180f);
    }

    public void CursorOnRightTrack()
    {
        SetCursor(car, 0f);
    }

    public void CursorOnTopTrack()
    {
        SetCursor(car, 90f);
    }

    public void CursorOnBottomTrack()
    {
        SetCursor(car, 270f);
    }

    public void CursorOnBLTrack()
    {
        SetCursor(car, -150f);
    }

    public void CursorOnTRTrack()
    {
        SetCursor(car, 30f);
    }

    public void CursorOnTLTrack()
    {
        SetCursor(car, -210f);
    }

    public void CursorOnBRTrack()
    {
        SetCursor(car, 330f);
    }
}
