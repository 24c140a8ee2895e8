/*
 * Runs the click variant's success screen. Start shows the medal animation, frees the cursor and
 * calls FinalScreen on the shared ClickDwellCondition. Four seconds later SuccessScreen swaps in
 * the success panel and turns on the spacebar shortcut. Home, Retry and Next each load a scene by
 * name; Retry and Next first update ClickDwellCondition.
 */
using UnityEngine;
using UnityEngine.UI;

public class Module4SuccessScene : MonoBehaviour
{
    ClickDwellCondition clickDwellCondition;

    bool one, two, three, four, canSpacebar;
    [SerializeField] GameObject medalAnim, successScreen;
    [SerializeField] Image m1Button, m2Button, m3Button;
    [SerializeField] Sprite m1Button1, m2Button1, m1Button2, m2Button2, m3Button1, m3Button2;

    void Start()
    {
        // A ClickDwellCondition must exist in a loaded scene, because Start, Retry and Next call
        // it directly.
        clickDwellCondition = FindObjectOfType<ClickDwellCondition>();
        medalAnim.SetActive(true);
        successScreen.SetActive(false);
        Cursor.lockState = CursorLockMode.None;
        Invoke(nameof(SuccessScreen), 4f);
        clickDwellCondition.FinalScreen();
    }
    void Update()
    {
        // Space does nothing until SuccessScreen sets canSpacebar, four seconds after Start.
        if (Input.GetKeyDown(KeyCode.Space) && canSpacebar)
        {
            Next();
        }
    }
    public void SuccessScreen()
    {
        medalAnim.SetActive(false);
        successScreen.SetActive(true);
        four = true;
        canSpacebar = true;
    }
    public void Home()
    {
        GlobalSceneManager.Instance.LoadScene("03_HomeScreen");
    }
    public void Retry()
    {
        // The click flags are changed before the load call so they already hold their new values
        // when the activity scene is requested.
        clickDwellCondition.SetClick2False();
        clickDwellCondition.SetClick3True();
        GlobalSceneManager.Instance.LoadScene("17_Activity4Part1");
    }
    public void Next()
    {
        clickDwellCondition.ShowFinalScreenClick();
        GlobalSceneManager.Instance.LoadScene("21_ClickTypeNameScene");
    }
}
