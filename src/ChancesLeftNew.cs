/*
 * Counts retries down from maxRetries and reflects them in a row of indicator objects. Each
 * DecreaseChances opens the fail window, frees and shows the cursor, and hides one indicator.
 * CloseFailWindow restores the full count and shows every indicator again. Start hides this
 * object, the window and all indicators; they stay hidden until ShowChancesLeft and ResetRetries
 * are called.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChancesLeftNew : MonoBehaviour
{
    [Header("Retry Settings")]
    [Tooltip("Maximum number of retries (displayed as chances)")]
    public int maxRetries = 10;

    [Tooltip("Current number of retries left")]
    public int retriesLeft;

    private MouseCursor mouseCursor;
    [SerializeField] private GameObject[] chances;
    [SerializeField] private GameObject popFailWindow;

    /// <summary>
    /// Runs before any Start, so retriesLeft already holds the full count when other components
    /// first read it.
    /// </summary>
    private void Awake() {
        retriesLeft = maxRetries;
    }

    private void Start()
    {
        mouseCursor = FindObjectOfType<MouseCursor>();
        gameObject.SetActive(false);
        popFailWindow.SetActive(false);
        SetChancesVisibility(false);
    }

    public void ShowChancesLeft() {
        gameObject.SetActive(true);
    }

    /// <summary>
    /// At zero the window still opens, but the count stays at 0 and no further indicator is hidden.
    /// </summary>
    public void DecreaseChances()
    {
        popFailWindow.SetActive(true);
        mouseCursor.CursorOn();
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
        mouseCursor.ResetCursor();
        
        if (retriesLeft > 0)
        {
            retriesLeft--;
            UpdateChancesUI();
        }
    }

    public int GetRetriesLeft()
    {
        return retriesLeft;
    }

    public void CloseFailWindow()
    {
        popFailWindow.SetActive(false);
        ResetRetries();
    }

    public void ResetRetries()
    {
        retriesLeft = maxRetries;
        SetChancesVisibility(true);
    }

    private void SetChancesVisibility(bool active)
    {
        foreach (var chance in chances)
        {
            if (chance != null)
            {
                chance.SetActive(active);
            }
        }
    }

    /// <summary>
    /// Hides the indicator at the new count. With 10 retries and 10 indicators, the first failure
    /// hides chances[9] and the tenth hides chances[0]. If there are fewer indicators than retries,
    /// early failures hide nothing.
    /// </summary>
    private void UpdateChancesUI()
    {
        if (retriesLeft < chances.Length && chances[retriesLeft] != null)
        {
            chances[retriesLeft].SetActive(false);
        }
    }

    public void ChangePosition()
    {
        RectTransform myRectTransform = GetComponent<RectTransform>();
        if (myRectTransform != null)
        {
            myRectTransform.anchoredPosition = new Vector2(-757f, 0f);
        }
    }

    public void OriginalPosition()
    {
        RectTransform myRectTransform = GetComponent<RectTransform>();
        if (myRectTransform != null)
        {
            myRectTransform.anchoredPosition = new Vector2(11f, 0f);
        }
    }
}
