/*
 * Shows a title page, switches to the video screen after 3s, and lets the skip buttons hand off to
 * ClickDwellCondition.TwoTrue, optionally also loading a named scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class ClickingTitleScene : MonoBehaviour
{
    [SerializeField] GameObject titlepage;
    [SerializeField] GameObject videoscreen;
    [SerializeField] GameObject ModuleVideo;
    bool VideoFinished;
    [SerializeField] GameObject pressAnyBtn;
    bool one;
    ClickDwellCondition clickDwellCondition;

    // Start is called before the first frame update
    void Start()
    {
        pressAnyBtn.SetActive(true);
        VideoFinished = false;
        ModuleVideo.SetActive(true);
        // Looked up once here; NextScene and both skip methods rely on it being found.
        clickDwellCondition = FindObjectOfType<ClickDwellCondition>();

        Invoke("PlayVideo", 3f);
        
    }

    public void PlayVideo()
    {
        titlepage.SetActive(false);
        one = true;
        videoscreen.SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void NextScene()
    {
        clickDwellCondition.TwoTrue();
    }


    public void EnablePressbtn()
    {
        VideoFinished = true;
        pressAnyBtn.SetActive(true);
    }

    public void SkipBtn()
    {
        pressAnyBtn.SetActive(false);
        NextScene();
    }

    public void SkipBtnSceneName(string nextScene)
    {
        pressAnyBtn.SetActive(false);
        NextScene();
        // Runs after TwoTrue, so that call happens before the named scene is loaded.
        GlobalSceneManager.Instance.LoadScene(nextScene);
    }
}
