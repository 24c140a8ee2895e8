using UnityEngine;

public class Module1SuccessScreen : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Unless a key is pressed, the next build index loads after five seconds.
        Invoke("StartModule2",5f); 
    }

    // Update is called once per frame
    void Update()
    {
        // Any key in the first five seconds returns to build index 0 instead of advancing.
        if (Input.anyKey)
        {
            GlobalSceneManager.Instance.LoadScene(0);
        }
    }

    public void StartModule2()
    {
        GlobalSceneManager.Instance.LoadScene(GlobalSceneManager.Instance.CurrentSceneIndex + 1);
    }
}
