/*
 * Counts failures reported through SetFailCount and, once the total passes 2, shows the popup with
 * a free, visible cursor.
 */
using UnityEngine;

public class PopupWindow : MonoBehaviour
{
    [SerializeField] GameObject popupWindow;
    [SerializeField] MouseCursor mouseCursor;
    int failCount;
    // Start is called before the first frame update
    void Start()
    {
        popupWindow.SetActive(false);
    }

    public void SetFailCount(int i)
    {
        failCount += i;
        Debug.Log(failCount+"pop");
    }

    // Update is called once per frame
    void Update()
    {
        if (failCount > 2)
        {
            mouseCursor.CursorOn();
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
            popupWindow.SetActive(true);
            // Resetting to zero shows the popup once per three failures; for example, three
            // SetFailCount(1) calls reach 3 and trigger it on the next frame.
            failCount = 0;
        }
    }

    public void HomeScreen()
    {
        GlobalSceneManager.Instance.LoadScene("03_HomeScreen");
    }

    public void RetryActivity()
    {
        popupWindow.SetActive(false);
    }
}
