/*
 * Plays a medal animation for 4 seconds, then shows the success screen, whose buttons load the
 * home screen, the next scene, a named activity, or the scene four build indices back.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Module2SuccessScreen : MonoBehaviour
{
     [SerializeField] GameObject medalAnim;
     [SerializeField] GameObject successScreen;

     [SerializeField] Image m1Button;
     [SerializeField] Image m3Button;

     [SerializeField] Sprite m1Button1;
     [SerializeField] Sprite m3Button1;

     [SerializeField] Sprite m1Button2;
     [SerializeField] Sprite m3Button2;
    
     ClickDwellCondition clickDwellCondition;

     bool two = true;
     bool one;
     bool three;
     bool four;
     bool canSpacebar;
     
    // Start is called before the first frame update
    void Start()
    {
        clickDwellCondition = FindObjectOfType<ClickDwellCondition>();
      medalAnim.SetActive(true);
      successScreen.SetActive(false);
      Invoke("SuccessScreen",4f);

      // Clears any cursor lock so the pointer can move freely to the buttons.
      Cursor.lockState = CursorLockMode.None;
    }

    // Update is called once per frame
    void Update()
    {
        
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

    public void Next()
    {
        GlobalSceneManager.Instance.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }

    public void SuccessNext()
    {
        GlobalSceneManager.Instance.LoadScene("09_Activity3Part1");
    }

    public void Retry()
    {
         // Goes back four places in build order: with this scene at build index 12, Retry loads
         // index 8.
         GlobalSceneManager.Instance.LoadScene(SceneManager.GetActiveScene().buildIndex -4);

    }
}
