/*
 * Shows a title page for three seconds, then hides it and shows the video screen. The skip
 * handlers hide the press prompt and call ThreeTrue on the shared ClickDwellCondition through
 * NextScene. SkipBtnSceneName then loads the named scene, while GoToNextScene loads the scene
 * after the current one by index.
 */
using UnityEngine;

public class TypingTitleScene : MonoBehaviour
{
    bool one;
    ClickDwellCondition clickDwellCondition;

    [SerializeField] GameObject titlepage;
    [SerializeField] GameObject videoscreen;
    [SerializeField] GameObject ModuleVideo;

    bool VideoFinished;
    [SerializeField] GameObject pressAnyBtn;

    void Start()
    {
        pressAnyBtn.SetActive(true);
        ModuleVideo.SetActive(true);
        VideoFinished = false;

        // A ClickDwellCondition must exist in a loaded scene, because NextScene calls it directly.
        clickDwellCondition = FindObjectOfType<ClickDwellCondition>();

        Invoke(nameof(PlayVideo), 3f);
    }

    public void PlayVideo()
    {
        titlepage.SetActive(false);
        one = true;
        videoscreen.SetActive(true);
    }

    void Update()
    {
    }


    public void NextScene()
    {
        clickDwellCondition.ThreeTrue();
    }


    public void EnablePressbtn()
    {
        VideoFinished = true;
        pressAnyBtn.SetActive(true);
    }

    public void GoToNextScene()
    {
        // Depends on scene order: with CurrentSceneIndex 5 this loads index 6.
        GlobalSceneManager.Instance.LoadScene(GlobalSceneManager.Instance.CurrentSceneIndex + 1);
    }

    public void SkipBtn()
    {
        pressAnyBtn.SetActive(false);
        NextScene();
    }
    public void SkipBtnSceneName(string nextScene)
    {
        pressAnyBtn.SetActive(false);
        // ThreeTrue runs before the load call, so the flag is set when the next scene is
        // requested.
        NextScene();
        GlobalSceneManager.Instance.LoadScene(nextScene);
    }
}
