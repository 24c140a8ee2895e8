/*
 * Turns a UI image into a button that fires onActivated on a click, after the pointer rests over
 * it for dwellTime seconds, or on a press of a configured key. Pointer down and up swap between
 * the pressed and normal sprites, and each activation restores the normal sprite. Entering,
 * leaving or clicking resets the dwell timer, and a dwell fires at most once per pointer entry.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;

[RequireComponent(typeof(Image))]
public class UniversalButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
{
    [Header("Visual Settings")]
    [Tooltip("Image component displaying the button.")]
    [SerializeField] private Image buttonImage;

    [Tooltip("Sprite for the normal (default) state.")]
    [SerializeField] private Sprite normalSprite;
    [Tooltip("Sprite for the pressed state.")]
    [SerializeField] private Sprite pressedSprite;

    [Header("Activation Settings")]
    [Tooltip("Time in seconds the pointer must remain over the button to trigger activation (dwell).")]
    [SerializeField] private float dwellTime = 1f;

    [Tooltip("Key that activates this button. Set to None (KeyCode.None) to disable keyboard activation.")]
    [SerializeField] private KeyCode activationKey = KeyCode.None;

    [Header("Button Action")]
    [Tooltip("Event invoked when the button is activated (via click, dwell, or key press).")]
    public UnityEvent onActivated;

    private bool isPointerOver = false;
    private float dwellTimer = 0f;

    private void Reset()
    {
        // Automatischen Zuweisen der Image-Komponente, falls noch nicht gesetzt.
        if (buttonImage == null)
        {
            // Unity calls Reset only in the editor, when the component is added or reset, so
            // buttonImage is filled from the required Image at that point and not at runtime.
            buttonImage = GetComponent<Image>();
        }
    }

    private void Start()
    {
        if (buttonImage != null && normalSprite != null)
        {
            buttonImage.sprite = normalSprite;
        }
    }

    private void Update()
    {
        // Überprüft, ob die konfigurierte Taste gedrückt wurde.
        if (activationKey != KeyCode.None && Input.GetKeyDown(activationKey))
        {
            ActivateButton();
        }

        // Wenn der Zeiger über dem Button verweilt, zählt der Dwell-Timer.
        if (isPointerOver)
        {
            // Time.deltaTime is scaled, so the dwell pauses while timeScale is 0. With dwellTime 1
            // at 30 frames per second, it fires after about 30 frames.
            dwellTimer += Time.deltaTime;
            if (dwellTimer >= dwellTime)
            {
                ActivateButton();
                dwellTimer = 0f;
                // Clearing isPointerOver stops repeated firing while the pointer stays put; the
                // pointer must leave and re-enter to dwell again.
                isPointerOver = false;
            }
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        isPointerOver = true;
        dwellTimer = 0f;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        isPointerOver = false;
        dwellTimer = 0f;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (buttonImage != null && pressedSprite != null)
        {
            buttonImage.sprite = pressedSprite;
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (buttonImage != null && normalSprite != null)
        {
            buttonImage.sprite = normalSprite;
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        ActivateButton();
        // The click counts as this entry's activation, so the dwell does not fire it again.
        dwellTimer = 0f;
        isPointerOver = false;
    }

    /// <summary>
    /// Aktiviert den Button: Startet das Event und stellt den normalen Sprite wieder her.
    /// </summary>
    private void ActivateButton()
    {
        onActivated?.Invoke();
        if (buttonImage != null && normalSprite != null)
        {
            buttonImage.sprite = normalSprite;
        }
    }
}
