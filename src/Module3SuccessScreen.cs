/*
 * Shows a medal animation for four seconds, then the success panel. After that, the Space key or
 * Next moves on to the activity 4 scene with the click flags set for module 3; Home and Retry load
 * fixed scenes by name.
 */
using UnityEngine;
using UnityEngine.UI;

public class Module3SuccessScreen : MonoBehaviour
{
    ClickDwellCondition clickDwellCondition;
    bool one, two, three,four;
    bool canSpacebar;
    
    [SerializeField] GameObject medalAnim;
    [SerializeField] GameObject successScreen;

    [SerializeField] Image m1Button;
    [SerializeField] Image m2Button;

    [SerializeField] Sprite m1Button1;
    [SerializeField] Sprite m2Button1;
    [SerializeField] Sprite m1Button2;
    [SerializeField] Sprite m2Button2;

    void Start()
    {
        clickDwellCondition = GameObject.FindObjectOfType<ClickDwellCondition>();
        medalAnim.SetActive(true);
        successScreen.SetActive(false);
        Invoke("SuccessScreen",4f);
        Cursor.lockState = CursorLockMode.None;
    }
    
    void Update()
    {
        // canSpacebar stays false until SuccessScreen runs, so Space is ignored while the medal
        // plays.
        if(Input.GetKeyDown(KeyCode.Space) && canSpacebar)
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
        GlobalSceneManager.Instance.LoadScene("09_Activity3Part1");
    }
    public void Next()
    {
        // Both flags change before the scene load is requested.
        clickDwellCondition.SetClick2False();
        clickDwellCondition.SetClick3True();
        GlobalSceneManager.Instance.LoadScene("17_Activity4Part1");
    }
}
