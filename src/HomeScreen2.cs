/*
 * Drives a module selection screen. Hovering a module shows its highlight object and hides the
 * other two. Choosing a module, or going back, loads a scene by name through GlobalSceneManager.
 */
using UnityEngine;

public class HomeScreen2 : MonoBehaviour
{
    [SerializeField] private GameObject m1;
    [SerializeField] private GameObject m2;
    [SerializeField] private GameObject m3;

    void Start()
    {
        MouseCursor.Instance.HardResetCursor();
        // All three highlight objects start hidden, so no module appears selected until the
        // pointer enters one.
        m1.SetActive(false);
        m2.SetActive(false);
        m3.SetActive(false);
    }

    public void Module1()
    {
        GlobalSceneManager.Instance.LoadScene("LevelSelectorScene");
    }

    public void Module2()
    {
        GlobalSceneManager.Instance.LoadScene("09_Activity3Part1");
    }

    public void Module3()
    {
        GlobalSceneManager.Instance.LoadScene("17_Activity4Part1");
    }

    public void OnModule1Enter()
    {
        m1.SetActive(true);
        m2.SetActive(false);
        m3.SetActive(false);
    }
    public void OnModule2Enter()
    {
        m1.SetActive(false);
        m2.SetActive(true);
        m3.SetActive(false);
    }
    public void OnModule3Enter()
    {
        // The order of calls differs from the other two handlers, but the result is the same: only
        // m3 ends up active.
        m3.SetActive(true);
        m1.SetActive(false);
        m2.SetActive(false);
    }
    public void OnBackButtonClick()
    {
        GlobalSceneManager.Instance.LoadScene("02_InstructionVideoScene");
    }
}
