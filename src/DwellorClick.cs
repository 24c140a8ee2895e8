/*
 * Records whether module 3 is played by click or by dwell, through the ClickDwellCondition object
 * found in the scene. The switch button picks click at once. The dwell button picks dwell only
 * after the pointer rests on it for a second, and leaving earlier cancels the choice. The
 * overloads that take a scene name also load that scene, and the others call ClickDwell instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class DwellorClick : MonoBehaviour
{
    ClickDwellCondition clickDwellCondition;
    public Animator buttonAim;
    string sceneName;

    [SerializeField] Image switchButton;
    [SerializeField] Image dwellButton;

    [SerializeField] Sprite switchButton1;
    [SerializeField] Sprite switchButton2;
    [SerializeField] Sprite dwellButton1;
    [SerializeField] Sprite dwellButton2;
    void Start()
    {
        // Looked up once in Start, so every handler depends on a ClickDwellCondition being present
        // when this object starts.
        clickDwellCondition = GameObject.FindObjectOfType<ClickDwellCondition>();
    }
    public void OnSwitchButton()
    {
        clickDwellCondition.Module3Set();
        clickDwellCondition.SetClick3True();
        clickDwellCondition.SetClick2False();
        clickDwellCondition.ClickDwell();
        clickDwellCondition.FullClick();
    }
    public void OnSwitchButton(string sceneName)
    {
        clickDwellCondition.Module3Set();
        clickDwellCondition.SetClick3True();
        clickDwellCondition.SetClick2False();
        clickDwellCondition.FullClick();
        GlobalSceneManager.Instance.LoadScene(sceneName);
    }
    public void OnDwellButtonEnter()
    {
        Invoke("GoToDwellActivity",1);
        buttonAim.SetBool("isHovered",true);
    }
    public void OnDwellButtonEnter(string sceneName)
    {
        // Invoke cannot pass arguments, so the scene name is kept in a field for the parameterless
        // loadSkipScene to read.
        this.sceneName = sceneName;
        Invoke("loadSkipScene",1);
        buttonAim.SetBool("isHovered",true);
    }
    public void OnDwellButtonExit()
    {
        // CancelInvoke with no name cancels every pending call on this behaviour, covering both
        // GoToDwellActivity and loadSkipScene.
        CancelInvoke();
        buttonAim.SetBool("isHovered",false);
    }
    public void loadSkipScene()
    {
        clickDwellCondition.Module3Set();
        clickDwellCondition.SetDwell3True();
        clickDwellCondition.SetDwell2False();
        clickDwellCondition.FullDwell();
        GlobalSceneManager.Instance.LoadScene(sceneName);
    }
    public void loadSkipScene(string sceneName)
    {
        clickDwellCondition.Module3Set();
        clickDwellCondition.SetDwell3True();
        clickDwellCondition.SetDwell2False();
        clickDwellCondition.FullDwell();
        GlobalSceneManager.Instance.LoadScene(sceneName);
    }
    public void GoToDwellActivity(){
        clickDwellCondition.Module3Set();
        clickDwellCondition.SetDwell3True();
        clickDwellCondition.SetDwell2False();
        clickDwellCondition.ClickDwell();
        clickDwellCondition.FullDwell();
    }
    public void OnSwitchEnter()
    {
    }
    public void OnSwitchExit()
    {
    }
}
