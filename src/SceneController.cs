using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneController : MonoBehaviour
{
    [SerializeField]
    private int prev = 1; // Number of scenes to skip back (default: 1)
    
    [SerializeField]
    private string prevSceneName; // Override with specific scene name
    
    [SerializeField]
    private int prevSceneId; // Override with specific scene index
    
    [SerializeField]
    public bool ESC_Keybind = true; // Enable ESC key to go back (default: true)

    private void Start()
    {
        // If prevSceneId is 0 (default), calculate based on prev setting
        if (prevSceneId == 0)
        {
            // Zero counts as unset, so build index 0 cannot be chosen explicitly. Example: active
            // index 3, prev 5, gives max(-2, 0) = 0.
            prevSceneId = Mathf.Max(SceneManager.GetActiveScene().buildIndex - prev, 0);
        }
    }
    
    private void Update()
    {
        // Handle ESC key press to go back
        if (Input.GetKeyDown(KeyCode.Escape) && ESC_Keybind)
        {
            // Runs the same path as the on-screen back button.
            OnBackButtonClick();
        }
    }
    
    /// <summary>
    /// Connect this method to the OnClick event of your back button
    /// </summary>
    public void OnBackButtonClick()
    {
        // If prevSceneName is provided, use it instead
        if (!string.IsNullOrEmpty(prevSceneName))
        {
            // Like SceneLoader, a direct load stands in when there is no GlobalSceneManager.
            if (GlobalSceneManager.Instance != null)
            {
                GlobalSceneManager.Instance.LoadScene(prevSceneName);
            }
            else
            {
                SceneManager.LoadScene(prevSceneName);
            }
        }
        else
        {
            // Otherwise load by build index
            if (GlobalSceneManager.Instance != null)
            {
                GlobalSceneManager.Instance.LoadScene(prevSceneId);
            }
            else
            {
                SceneManager.LoadScene(prevSceneId);
            }
        }
    }
}
