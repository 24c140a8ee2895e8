/*
 * Turns a pointer that rests on this object for dwellTime seconds into a click. Awake first sets
 * isUI by checking for a RectTransform, then caches UI controls and builds a hidden feedback
 * visual. Pointer enter and exit, or OnMouseEnter and OnMouseExit for world objects, start and
 * cancel a dwell. Update advances the shared dwellTimer, drives the feedback from the progress
 * fraction and calls CompleteDwell once time is up. CompleteDwell fires the click, raises
 * OnDwellComplete and starts a cooldown coroutine; while isCoolingDown is true, new dwells are
 * refused and the timer does not advance.
 */
using System;
using System.Collections;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// Simulates clicks after the pointer stays over the object for a set time.
/// Works on UI elements and on world objects.
/// Provides visual feedback during dwell time with several animation options.
/// </summary>
[RequireComponent(typeof(Collider))]
public class SelfDwellClicker : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    /// <summary>
    /// Update divides by this, so with dwellTime 0 the completion check passes on the first Update
    /// and the click fires at once.
    /// </summary>
    [Header("Dwell Settings")]
    [Tooltip("Time in seconds before the dwell action triggers")]
    public float dwellTime = 2f;
    
    /// <summary>
    /// Measured from completion; the first 0.3 s of it is the completion display in DoCooldown, so
    /// values below 0.3 still give 0.3 s.
    /// </summary>
    [Tooltip("Delay before this component becomes active again after a successful dwell")]
    public float cooldownTime = 1f;

    /// <summary>
    /// Read once in SetupFeedbackVisual at Awake to shape the Image, and on every frame by
    /// ResetFeedback and UpdateFeedback; Custom gets a plain Image with no animation.
    /// </summary>
    [Header("Visual Feedback")]
    [Tooltip("Type of visual feedback to show")]
    public FeedbackType visualFeedbackType;

    /// <summary>
    /// Applied on each StartDwell and used as the start colour of the Pulse and Fade blends.
    /// </summary>
    [Tooltip("Color for the feedback indicator")]
    public Color feedbackColor = new Color(0.2f, 0.7f, 1f, 0.7f);

    /// <summary>
    /// Used as the end colour of the Pulse and Fade blends and set outright by CompleteDwell.
    /// </summary>
    [Tooltip("Color when dwell is complete")]
    public Color completedColor = new Color(0.2f, 1f, 0.2f, 0.7f);

    /// <summary>
    /// When set, it replaces the built-in visual for both UI and world objects; only its root is
    /// searched for an Image and RectTransform, and the Image keeps its own fill settings.
    /// </summary>
    [Tooltip("Custom feedback prefab (optional)")]
    public GameObject customFeedbackPrefab;

    /// <summary>
    /// Used only on the UI path, as the button of the synthetic PointerEventData.
    /// </summary>
    [Header("Action Settings")]
    [Tooltip("Which mouse button to simulate")]
    public PointerEventData.InputButton buttonToSimulate = PointerEventData.InputButton.Left;
    
    /// <summary>
    /// Copied into the synthetic event's clickCount; the world-object path ignores it.
    /// </summary>
    [Tooltip("How many clicks to simulate")]
    public int clickCount = 1;

    /// <summary>
    /// Raised in the order begin, then either complete or cancelled.
    /// </summary>
    [Header("Events")]
    public UnityEvent OnDwellBegin;
    public UnityEvent OnDwellComplete;
    public UnityEvent OnDwellCancelled;

    // UI components references
    private Selectable selectableComponent;
    /// <summary>
    /// Filled only when isUI; TriggerClick picks the first interactable one in the order Button,
    /// Toggle, InputField, Dropdown, Slider, Scrollbar.
    /// </summary>
    private Button buttonComponent;
    private InputField inputFieldComponent;
    private Dropdown dropdownComponent;
    private Toggle toggleComponent;
    private Slider sliderComponent;
    private Scrollbar scrollbarComponent;
    
    // Dwell state variables
    private float dwellTimer = 0f;
    /// <summary>
    /// Stays true from StartDwell until CancelDwell or until 0.3 s after completion, so an exit
    /// during the completion display still runs CancelDwell and raises OnDwellCancelled.
    /// </summary>
    private bool isDwelling = false;
    /// <summary>
    /// Set and cleared only by DoCooldown, apart from OnDisable; it blocks OnPointerEnter and
    /// OnMouseEnter and freezes Update.
    /// </summary>
    private bool isCoolingDown = false;
    
    // Visual feedback components
    private GameObject feedbackObject;
    /// <summary>
    /// May be null when a custom prefab lacks an Image; every feedback method returns early in that
    /// case.
    /// </summary>
    private Image feedbackImage;
    private RectTransform feedbackRectTransform;

    // True when attached to a UI element
    private bool isUI;

    /// <summary>
    /// Pulse and Fade share their initial setup; they differ only in how UpdateFeedback animates
    /// them.
    /// </summary>
    [Serializable]
    public enum FeedbackType
    {
        CircularFill,
        Radial,        // Clock-like radial indicator
        Pulse,         // Pulsing effect
        Fade,          // Simple fade in
        Custom
    }

    /// <summary>
    /// isUI has to be set first, because component caching and the choice of feedback visual both
    /// branch on it.
    /// </summary>
    private void Awake()
    {
        isUI = GetComponent<RectTransform>() != null;

        // Cache component references
        CacheComponentReferences();
        SetupFeedbackVisual();
        EnsureRequiredComponents();
    }

    /// <summary>
    /// World objects leave all these references null, so TriggerClick never reaches the control
    /// branches for them.
    /// </summary>
    private void CacheComponentReferences()
    {
        if (isUI)
        {
            selectableComponent = GetComponent<Selectable>();
            buttonComponent = GetComponent<Button>();
            inputFieldComponent = GetComponent<InputField>();
            dropdownComponent = GetComponent<Dropdown>();
            toggleComponent = GetComponent<Toggle>();
            sliderComponent = GetComponent<Slider>();
            scrollbarComponent = GetComponent<Scrollbar>();
        }
    }

    /// <summary>
    /// For UI it only warns; for a world object without any Collider it adds a MeshCollider when a
    /// MeshRenderer exists, otherwise a BoxCollider, because OnMouseEnter and OnMouseExit need a
    /// collider.
    /// </summary>
    private void EnsureRequiredComponents()
    {
        if (isUI)
        {
            bool hasClickHandler = GetComponent<IPointerClickHandler>() != null;
            if (selectableComponent == null && !hasClickHandler)
            {
                Debug.LogWarning("SelfDwellClicker on UI element should have a Selectable component or IPointerClickHandler", this);
                return;
            }
        }
        else if (GetComponent<Collider>() == null)
        {
            // Ensure we have a collider for mouse events
            if (GetComponent<MeshRenderer>() != null)
            {
                if (GetComponent<MeshCollider>() == null)
                {
                    gameObject.AddComponent<MeshCollider>();
                }
            }
            else if (GetComponent<BoxCollider>() == null)
            {
                gameObject.AddComponent<BoxCollider>();
            }
            Debug.Log("Added collider for dwell click functionality", this);
        }
    }

    /// <summary>
    /// The visual is always built hidden; StartDwell shows it and CancelDwell or DoCooldown hides
    /// it.
    /// </summary>
    private void SetupFeedbackVisual()
    {
        if (customFeedbackPrefab != null)
        {
            feedbackObject = Instantiate(customFeedbackPrefab, transform);
            feedbackImage = feedbackObject.GetComponent<Image>();
            feedbackRectTransform = feedbackObject.GetComponent<RectTransform>();
        }
        else if (isUI)
        {
            CreateUIFeedback();
        }
        else
        {
            CreateWorldFeedback();
        }
        
        // Start disabled
        if (feedbackObject != null)
        {
            feedbackObject.SetActive(false);
        }
    }

    /// <summary>
    /// Zero anchors, stretched from 0 to 1 with zero offsets, make the overlay cover exactly the
    /// parent rect, and as the last child it draws over the existing children.
    /// </summary>
    private void CreateUIFeedback()
    {
        // Create default feedback visual
        feedbackObject = new GameObject("DwellFeedback");
        feedbackObject.transform.SetParent(transform, false);
        
        feedbackRectTransform = feedbackObject.AddComponent<RectTransform>();
        feedbackImage = feedbackObject.AddComponent<Image>();
        
        // Setup RectTransform to match button size
        feedbackRectTransform.anchorMin = Vector2.zero;
        feedbackRectTransform.anchorMax = Vector2.one;
        feedbackRectTransform.offsetMin = Vector2.zero;
        feedbackRectTransform.offsetMax = Vector2.zero;
        feedbackRectTransform.pivot = new Vector2(0.5f, 0.5f);
        
        SetupFeedbackVisual(feedbackImage);
    }

    /// <summary>
    /// Uses a world-space canvas so a UI Image can be shown on a 3D object.
    /// </summary>
    private void CreateWorldFeedback()
    {
        feedbackObject = new GameObject("DwellFeedback");
        feedbackObject.transform.SetParent(transform, false);
        feedbackObject.transform.localPosition = Vector3.zero;

        Canvas canvas = feedbackObject.AddComponent<Canvas>();
        canvas.renderMode = RenderMode.WorldSpace;

        // Scale the canvas to the size of the object
        Bounds bounds = CalculateObjectBounds();
        float maxSize = Mathf.Max(bounds.size.x, bounds.size.y, bounds.size.z);
        // One canvas unit becomes maxSize/100 world units; for bounds of 2 by 1 by 0.5 the scale
        // is 0.02, so 100 units span the object's largest side of 2.
        canvas.transform.localScale = Vector3.one * (maxSize / 100f);

        GameObject container = new GameObject("FeedbackContainer");
        container.transform.SetParent(canvas.transform, false);
        RectTransform containerRect = container.AddComponent<RectTransform>();
        containerRect.anchorMin = Vector2.zero;
        containerRect.anchorMax = Vector2.one;
        containerRect.offsetMin = Vector2.zero;
        containerRect.offsetMax = Vector2.zero;

        GameObject imageObject = new GameObject("FeedbackImage");
        imageObject.transform.SetParent(containerRect, false);
        feedbackRectTransform = imageObject.AddComponent<RectTransform>();
        feedbackRectTransform.anchorMin = Vector2.zero;
        feedbackRectTransform.anchorMax = Vector2.one;
        feedbackRectTransform.offsetMin = Vector2.zero;
        feedbackRectTransform.offsetMax = Vector2.zero;
        feedbackImage = imageObject.AddComponent<Image>();

        SetupFeedbackVisual(feedbackImage);

        // The raycaster is turned off if present and the image is not a raycast target, so the
        // overlay does not catch pointer events meant for the object.
        GraphicRaycaster raycaster = canvas.GetComponent<GraphicRaycaster>();
        if (raycaster != null)
        {
            raycaster.enabled = false;
        }
        feedbackImage.raycastTarget = false;
    }

    /// <summary>
    /// Starts from a 0.1-unit cube at this object's position and keeps it only when neither
    /// renderers nor colliders exist in this object or its children; renderers take precedence over
    /// colliders.
    /// </summary>
    private Bounds CalculateObjectBounds()
    {
        Bounds bounds = new Bounds(transform.position, Vector3.one * 0.1f);

        Renderer[] renderers = GetComponentsInChildren<Renderer>();
        if (renderers.Length > 0)
        {
            bounds = renderers[0].bounds;
            for (int i = 1; i < renderers.Length; i++)
            {
                bounds.Encapsulate(renderers[i].bounds);
            }
        }
        else
        {
            Collider[] colliders = GetComponentsInChildren<Collider>();
            if (colliders.Length > 0)
            {
                bounds = colliders[0].bounds;
                for (int i = 1; i < colliders.Length; i++)
                {
                    bounds.Encapsulate(colliders[i].bounds);
                }
            }
        }

        return bounds;
    }

    /// <summary>
    /// Radial starts a quarter full while CircularFill starts empty; Pulse and Fade start fully
    /// transparent.
    /// </summary>
    private void SetupFeedbackVisual(Image image)
    {
        if (image == null) return;
        
        image.raycastTarget = false;
        image.color = feedbackColor;
        
        switch (visualFeedbackType)
        {
            case FeedbackType.CircularFill:
                image.type = Image.Type.Filled;
                image.fillMethod = Image.FillMethod.Radial360;
                image.fillOrigin = (int)Image.Origin360.Top;
                image.fillClockwise = true;
                image.fillAmount = 0f;
                break;
                
            case FeedbackType.Radial:
                image.type = Image.Type.Filled;
                image.fillMethod = Image.FillMethod.Radial360;
                image.fillOrigin = (int)Image.Origin360.Top;
                image.fillClockwise = true;
                image.fillAmount = 0.25f;
                break;
                
            case FeedbackType.Pulse:
            case FeedbackType.Fade:
                image.type = Image.Type.Simple;
                // Start invisible
                Color c = feedbackColor;
                c.a = 0f;
                image.color = c;
                break;
                
            default:
                image.type = Image.Type.Simple;
                break;
        }
    }

    /// <summary>
    /// Unlike OnMouseEnter it does not check isDwelling, so entering again restarts the timer from
    /// zero.
    /// </summary>
    public void OnPointerEnter(PointerEventData eventData)
    {
        if (isCoolingDown || !IsInteractable()) return;
        
        StartDwell();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        CancelDwell();
    }

    /// <summary>
    /// The isDwelling check keeps a dwell already started by OnPointerEnter from being restarted.
    /// </summary>
    private void OnMouseEnter()
    {
        if (!isUI && !isCoolingDown && !isDwelling && IsInteractable())
        {
            StartDwell();
        }
    }

    private void OnMouseExit()
    {
        if (!isUI)
        {
            CancelDwell();
        }
    }

    /// <summary>
    /// A UI element with a Selectable follows its interactable flag; anything else is interactable
    /// while this component is enabled.
    /// </summary>
    private bool IsInteractable()
    {
        if (isUI && selectableComponent != null)
        {
            return selectableComponent.interactable;
        }
        return enabled;
    }

    private void StartDwell()
    {
        isDwelling = true;
        dwellTimer = 0f;
        
        if (feedbackObject != null)
        {
            feedbackObject.SetActive(true);
            ResetFeedback();
        }
        
        OnDwellBegin.Invoke();
    }

    /// <summary>
    /// Restores feedbackColor, so Pulse starts at that colour's own alpha while Fade drops back to
    /// transparent; the scale reset undoes the last Pulse frame.
    /// </summary>
    private void ResetFeedback()
    {
        if (feedbackImage == null) return;
        
        feedbackImage.color = feedbackColor;

        switch (visualFeedbackType)
        {
            case FeedbackType.CircularFill:
            case FeedbackType.Radial:
                feedbackImage.fillAmount = 0f;
                break;
                
            case FeedbackType.Fade:
                Color c = feedbackColor;
                c.a = 0f;
                feedbackImage.color = c;
                break;
        }
        
        if (feedbackRectTransform != null)
        {
            feedbackRectTransform.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// Returning when not dwelling keeps OnDwellCancelled from firing on exits that never started a
    /// dwell.
    /// </summary>
    private void CancelDwell()
    {
        if (!isDwelling) return;
        
        isDwelling = false;
        dwellTimer = 0f;
        
        if (feedbackObject != null)
        {
            feedbackObject.SetActive(false);
        }
        
        OnDwellCancelled.Invoke();
    }

    /// <summary>
    /// The isCoolingDown check stops the timer during the completion display, when isDwelling is
    /// still true, so CompleteDwell runs once per dwell.
    /// </summary>
    private void Update()
    {
        if (isDwelling && !isCoolingDown)
        {
            dwellTimer += Time.deltaTime;
            
            // For dwellTime 2 and 0.5 s elapsed, progress is 0.25; the clamp keeps the last frame
            // at 1 even if the timer overshoots.
            float progress = Mathf.Clamp01(dwellTimer / dwellTime);
            UpdateFeedback(progress);
            
            if (dwellTimer >= dwellTime)
            {
                CompleteDwell();
            }
        }
    }

    private void UpdateFeedback(float progress)
    {
        if (feedbackImage == null) return;
        
        switch (visualFeedbackType)
        {
            case FeedbackType.CircularFill:
                feedbackImage.fillAmount = progress;
                break;
                
            case FeedbackType.Radial:
                // At progress 0.5 the fill is 0.625 and the image has turned 180 degrees
                // clockwise.
                feedbackImage.fillAmount = 0.25f + (progress * 0.75f); // 25% to 100%
                feedbackRectTransform.localRotation = Quaternion.Euler(0, 0, -360f * progress);
                break;
                
            case FeedbackType.Pulse:
                // Pulse effect: grow and "bounce" slightly
                float pulseScale = 1f + (0.2f * Mathf.Sin(progress * Mathf.PI * 6f));
                // The sine runs three full cycles over the dwell, so the scale swings between 0.8
                // and 1.2; at progress 1/12 it peaks at 1.2.
                feedbackRectTransform.localScale = Vector3.one * pulseScale;
                feedbackImage.color = Color.Lerp(feedbackColor, completedColor, progress);
                break;
                
            case FeedbackType.Fade:
                Color c = Color.Lerp(feedbackColor, completedColor, progress);
                // The alpha follows progress directly, so halfway through the image is half
                // transparent whatever the blended colour's alpha is.
                c.a = progress;
                feedbackImage.color = c;
                break;
        }
    }

    /// <summary>
    /// The click fires before the visual switches to completedColor and before OnDwellComplete, so
    /// listeners see the state after the click.
    /// </summary>
    private void CompleteDwell()
    {
        TriggerClick();
        
        if (feedbackImage != null)
        {
            feedbackImage.color = completedColor;
            if (visualFeedbackType == FeedbackType.CircularFill || visualFeedbackType == FeedbackType.Radial)
            {
                feedbackImage.fillAmount = 1f;
            }
        }
        
        OnDwellComplete.Invoke();
        StartCoroutine(DoCooldown());
    }

    /// <summary>
    /// With cooldownTime 1 it waits 0.3 s, hides the feedback, then waits 0.7 s more, for 1 s in
    /// total.
    /// </summary>
    private IEnumerator DoCooldown()
    {
        isCoolingDown = true;
        
        // Short delay to show completion state
        yield return new WaitForSeconds(0.3f);
        
        if (feedbackObject != null)
        {
            feedbackObject.SetActive(false);
        }
        
        isDwelling = false;
        
        // Full cooldown
        if (cooldownTime > 0.3f)
        {
            yield return new WaitForSeconds(cooldownTime - 0.3f);
        }
        
        isCoolingDown = false;
    }

    /// <summary>
    /// Simulates a click using Unity's EventSystem for UI elements,
    /// or mouse messages and click methods for world objects
    /// </summary>
    private void TriggerClick()
    {
        // The UI path ends at the return below; only world objects get the mouse messages and the
        // reflective calls.
        if (isUI)
        {
            // Create pointer event data
            PointerEventData eventData = new PointerEventData(EventSystem.current);
            eventData.button = buttonToSimulate;
            eventData.clickCount = clickCount;
            eventData.eligibleForClick = true;
            eventData.pressPosition = transform.position;
            eventData.pointerPress = gameObject;
            
            // Invoke click based on component type
            if (buttonComponent != null && buttonComponent.interactable)
            {
                buttonComponent.onClick.Invoke();
            }
            else if (toggleComponent != null && toggleComponent.interactable)
            {
                // Assigning isOn goes through the Toggle's setter, so its onValueChanged listeners
                // run as for a real click.
                toggleComponent.isOn = !toggleComponent.isOn;
            }
            else if (inputFieldComponent != null && inputFieldComponent.interactable)
            {
                inputFieldComponent.OnPointerClick(eventData);
                inputFieldComponent.ActivateInputField();
            }
            else if (dropdownComponent != null && dropdownComponent.interactable)
            {
                dropdownComponent.OnPointerClick(eventData);
            }
            else if (sliderComponent != null && sliderComponent.interactable)
            {
                // For sliders, we can't truly "click" them, so set them to the middle
                sliderComponent.value = (sliderComponent.minValue + sliderComponent.maxValue) / 2f;
            }
            else if (scrollbarComponent != null && scrollbarComponent.interactable)
            {
                // A scrollbar's value is normalized to 0..1, so 0.5 is its middle; for a slider
                // from 0 to 10 the line above gives 5.
                scrollbarComponent.value = 0.5f;
            }
            else
            {
                // For other interactable UI elements that implement IPointerClickHandler
                ExecuteEvents.Execute(gameObject, eventData, ExecuteEvents.pointerClickHandler);
                ExecuteEvents.Execute(gameObject, eventData, ExecuteEvents.submitHandler);
            }
            return;
        }

        // World objects: send the mouse messages
        gameObject.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
        // DontRequireReceiver keeps these sends from logging errors when no component defines the
        // method.
        gameObject.SendMessage("OnMouseUp", SendMessageOptions.DontRequireReceiver);
        gameObject.SendMessage("OnMouseUpAsButton", SendMessageOptions.DontRequireReceiver);

        // Call parameterless click methods on the other components
        foreach (MonoBehaviour behaviour in GetComponents<MonoBehaviour>())
        {
            // Skipping this component keeps its own methods out of the name search.
            if (behaviour == this) continue;

            // Public methods come from the whole type hierarchy, while non-public ones come only
            // from the concrete type.
            MethodInfo[] methods = behaviour.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            foreach (MethodInfo method in methods)
            {
                // Matches by substring, so every parameterless instance method whose name contains
                // Click runs; the mouse messages were sent above.
                if (method.Name.Contains("Click"))
                {
                    if (method.GetParameters().Length == 0)
                    {
                        try
                        {
                            method.Invoke(behaviour, null);
                        }
                        catch (Exception e)
                        {
                            // An exception thrown inside the invoked method arrives wrapped by
                            // reflection, so the logged message is that of the wrapper; the loop
                            // goes on to the next method.
                            Debug.LogWarning("Error invoking " + method.Name + ": " + e.Message, this);
                        }
                    }
                }
            }
        }
    }

    private void OnDisable()
    {
        // Clears the dwell state and hides the feedback so a re-enabled component starts fresh.
        // Disabling stops the cooldown coroutine, so the cooldown ends here too.
        if (isDwelling)
        {
            CancelDwell();
        }
        isCoolingDown = false;
    }
}
