using UnityEngine;
using TMPro;

public class ChancesLeft : MonoBehaviour
{
    /// <summary>
    /// chancesRemaining counts remaining chances down from this value and is held at 0 once used
    /// up; i is only reset, never increased, in this class.
    /// </summary>
    private const int CHANCES_MAX = 10;
    private int i = 0;
    private int chancesRemaining = CHANCES_MAX;

    [SerializeField] private GameObject[] chances;
    [SerializeField] private TMP_Text chancesLeftText;
    [SerializeField] public EscapeMenu2 escapeMenu;

    void Start()
    {
        // The object starts hidden and is only shown by ShowChancesLeft, although its text already
        // holds the full count.
        gameObject.SetActive(false);
        UpdateText(chancesRemaining);
    }

    private void UpdateText(int newText)
    {
        if (chancesLeftText != null)
        {
            chancesLeftText.text = "Chances: " + newText.ToString();
        }
    }

    private void HideText()
    {
        if (chancesLeftText != null)
        {
            chancesLeftText.enabled = false;
        }
    }

    private void UnhideText()
    {
        if (chancesLeftText != null)
        {
            chancesLeftText.enabled = true;
        }
    }

    public void ShowChancesLeft()
    {
        gameObject.SetActive(true);
    }

    public void ResetChances()
    {
        chancesRemaining = CHANCES_MAX;
        UpdateText(chancesRemaining);
    }

    public void DecreaseChances()
    {
        chancesRemaining--;

        // Check prev chance count
        if (chancesRemaining <= 0)
        {
            // Open escape menu when chances are depleted
            if (escapeMenu != null)
            {
                escapeMenu.ToggleEscapeMenuGameOver(true);
                HandleCursorVisibility(true);
            }
            chancesRemaining = 0; // Ensure chance count doesn't go below 0
        }

        UpdateText(chancesRemaining); // Update display regardless
    }

    private void HandleCursorVisibility(bool isVisible)
    {
        if (MouseCursor.Instance != null)
        {
            MouseCursor.Instance.CursorOn();
            // Always called with true, so the pointer is freed and shown for the game-over menu.
            Cursor.lockState = isVisible ? CursorLockMode.None : CursorLockMode.Locked;
            Cursor.visible = isVisible;

            MouseCursor.Instance.ResetCursor();
        }
    }

    public int ReturnX()
    {
        return chancesRemaining;
    }

    public int ReturnI()
    {
        return i;
    }

    public void CloseFailWindow()
    {
        // Close the escape menu if it's open
        if (escapeMenu != null)
        {
            escapeMenu.ToggleEscapeMenuGameOver(false);
        }
        // Closing the fail window turns every chance indicator back on but leaves chancesRemaining
        // unchanged; ResetChances restores the count.
        i = 0;

        // Reset chance indicators for visual feedback
        if (chances != null)
        {
            foreach (var chance in chances)
            {
                if (chance != null)
                {
                    chance.SetActive(true);
                }
            }
        }
    }

    public void ResetChancesLeft()
    {
        ResetChances();
        i = 0;
    }

    public void ChangePostion()
    {
        RectTransform myRectTransform = gameObject.GetComponent<RectTransform>();
        if (myRectTransform != null)
        {
            // Anchored offsets move the panel between two fixed places; OriginalPosition restores
            // the other one.
            myRectTransform.anchoredPosition = new Vector2(-757f, 0f);
        }
    }

    public void OriginalPosition()
    {
        RectTransform myRectTransform = gameObject.GetComponent<RectTransform>();
        if (myRectTransform != null)
        {
            myRectTransform.anchoredPosition = new Vector2(11f, 0f);
        }
    }
}
