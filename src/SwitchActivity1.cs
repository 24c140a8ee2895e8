/*
 * Module 2 counterpart of the click-or-dwell chooser: it sets module 2 and marks click 2 or dwell
 * 2 true and the matching module 3 flag false on the ClickDwellCondition found in the scene. A
 * click on the switch button applies the choice at once, while the dwell button needs a one-second
 * hover. Variants taking a scene name load it afterwards; the others call ClickDwell.
 */
using UnityEngine;
using UnityEngine.UI;

public class SwitchActivity1 : MonoBehaviour
{
    ClickDwellCondition clickDwellCondition;
    string sceneName = "";
    public Animator buttonAim;

    [SerializeField] Image switchButton;
    [SerializeField] Image dwellButton;

    [SerializeField] Sprite switchButton1;
    [SerializeField] Sprite switchButton2;
    [SerializeField] Sprite dwellButton1;
    [SerializeField] Sprite dwellButton2;
    
    void Start()
    {
        // Every handler dereferences this lookup, so a ClickDwellCondition must exist when Start
        // runs.
        clickDwellCondition = GameObject.FindObjectOfType<ClickDwellCondition>();
    }
    public void OnSwitchButton()
    {
        clickDwellCondition.Module2Set();
        clickDwellCondition.SetClick2True();
        clickDwellCondition.SetClick3False();
        clickDwellCondition.ClickDwell();
        clickDwellCondition.FullClick();
    }
    public void OnSwitchButton(string sceneName)
    {
        clickDwellCondition.Module2Set();
        clickDwellCondition.SetClick2True();
        clickDwellCondition.SetClick3False();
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
        // Invoke cannot forward the argument, so the name waits in this field until loadSkipScene
        // runs a second later.
        this.sceneName = sceneName;
        Invoke("loadSkipScene",1);
        buttonAim.SetBool("isHovered",true);
    }
    public void OnDwellButtonExit()
    {
        // Cancels all pending invokes on this component, so leaving the dwell button stops
        // whichever delayed choice is waiting.
        CancelInvoke();
        buttonAim.SetBool("isHovered",false);
    }
    public void loadSkipScene()
    {
        clickDwellCondition.Module2Set();
        clickDwellCondition.SetDwell2True();
        clickDwellCondition.SetDwell3False();
        clickDwellCondition.FullDwell();
        GlobalSceneManager.Instance.LoadScene(sceneName);
    }
    public void loadSkipScene(string sceneName)
    {
        clickDwellCondition.Module2Set();
        clickDwellCondition.SetDwell2True();
        clickDwellCondition.SetDwell3False();
        clickDwellCondition.FullDwell();
        GlobalSceneManager.Instance.LoadScene(sceneName);
    }
    public void GoToDwellActivity(){
        clickDwellCondition.Module2Set();
        clickDwellCondition.SetDwell2True();
        clickDwellCondition.SetDwell3False();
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
