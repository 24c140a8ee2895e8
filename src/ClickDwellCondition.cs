using UnityEngine;

/// <summary>
/// Persistent holder of the learner's module and mode choices, read when deciding which scene to
/// load next.
/// </summary>
public class ClickDwellCondition : MonoBehaviour
{
    private static ClickDwellCondition instance;
    public static ClickDwellCondition Instance => instance;

    //Booleans for Modul 2
    private bool click2 = false;
    private bool dwell2 = false;

    //Booleans for Modul 3
    private bool click3 = false;
    private bool dwell3 = false;

    //Booleans for choosing Modul 2 or 3
    private bool m2 = false;
    private bool m3 = false;

    //Booleans for choosing character amount
    private bool two = false;                    //2 Character Key
    private bool three = false;                  //3 Charcter Key

    //Booleans for FinalScene
    private bool finalScreendwell = false;
    private bool finalScreenClick = false;

    //Booleans for keyboards
    private bool fullClick = false;
    private bool fullDwell = false;

    void Awake()
    {
        // The newest instance wins: an older one is destroyed. Reloading a scene that contains
        // this object therefore resets every flag to false.
        if (instance != null && instance != this)
        {
            Destroy(instance.gameObject);
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
    }
    void Start()
    {
        // Forces 1920x1080 borderless fullscreen at 30 Hz each time a new instance starts.
        Screen.SetResolution(1920, 1080, FullScreenMode.FullScreenWindow, new RefreshRate { numerator = 30, denominator = 1});
    }

    void Update()
    {
        
    }

    //SetTrue - Methods

    public void SetClick2True()             //Settrue of click2 Bool
    {
        click2 = true;
    }

    public void SetDwell2True()             //Settrue of dwell2 Bool
    {
        dwell2 = true;
    }

    public void SetClick3True()             //Settrue of click3 Bool
    {
        click3 = true;
    }

    public void SetDwell3True()             //Settrue of dwell3 Bool
    {
        dwell3 = true;
    }

    public void Module2Set()                //Settrue of m2 Bool
    {
        m2 = true;
    }

    public void Module3Set()                //Settrue of m3 Bool
    {
        m3 = true;
    }

    //SetFalse - Methods

    public void SetClick2False()            //SetFalse of click2 Bool
    {
        click2 = false;
    }
    
    public void SetClick3False()            //SetFalse of click3 Bool
    {
        click3 = false;
    }

    public void SetDwell2False()            //SetFalse of dwell2 Bool
    {
        dwell2 = false;
    }

    public void SetDwell3False()            //SetFalse of dwell3 Bool
    {
        dwell3 = false;
    }

    public void TwoTrue()                   //Settrue of two Bool
    {
        two = true;
    }

    public void ThreeTrue()                 //Settrue of three Bool
    {
        three = true;
    }

    public void ShowFinalScreen()           //Settrue of finalScreendwell Bool
    {
        finalScreendwell = true;
    }

    public void ShowFinalScreenClick()      //Settrue of finalScreenClick Bool
    {
        finalScreenClick = true;
    }

    public void FullClick()      //Settrue of fullClick Bool
    {
        fullClick = true;
    }

    public void FullDwell()      //Settrue of fullDwell Bool
    {
        fullDwell = true;
    }

    //Other Methods
    public void ClickDwell()                //Method to Run the certain Module
    {
            // No method here clears m2, m3, two, three or the full and final flags. Only the click
            // and dwell flags of modules 2 and 3 can be set false.
            if(m2 || m3)                //if a module is active
            {
                // These checks are not exclusive. If several flags are set, LoadScene is called
                // once for each, in this order.
                if(click2)              //load click mod2
                {
                    GlobalSceneManager.Instance.LoadScene("11_Activity3Switch1");
                }
            
                if(dwell2)              //load dwell mod2
                {
                    GlobalSceneManager.Instance.LoadScene("13_Activity3Dwell1");
                }
            
                if(click3)              //load click mod3
                {
                    GlobalSceneManager.Instance.LoadScene("19_ClickKeyboard");
                }
            
                if(dwell3)              //load dwell mod3
                {    
                GlobalSceneManager.Instance.LoadScene("20_DwellKeyboard");
                }
            }
            else //no module active: load part 2 depending on the number of characters set
            {
             // In this branch m2 and m3 are both false, so only two and three decide. The return
             // gives two precedence.
             if(!m2 && two)               
                {
                    GlobalSceneManager.Instance.LoadScene("10_Activity3Part2");
                    return;
                }

                if(!m3 && three)            
                {
                    GlobalSceneManager.Instance.LoadScene("18_Activity4Part2");
                }
            }
    }

    /// <summary>
    /// These do nothing unless FullClick or FullDwell was called earlier.
    /// </summary>
    public void SwitchMod2()              //load click mod2 if fullClick is set
    {
        if(fullClick)           
            GlobalSceneManager.Instance.LoadScene("11_Activity3Switch1");
    }
    public void DwellMod2()              //load dwell mod2 if fullDwell is set
    {
        if(fullDwell)           
            GlobalSceneManager.Instance.LoadScene("13_Activity3Dwell1");
    }
    public void SwitchMod3()              //load click keyboard if fullClick is set
    {
        if(fullClick)           
            GlobalSceneManager.Instance.LoadScene("19_ClickKeyboard");
    }
    public void DwellMod3()              //load dwell keyboard if fullDwell is set
    {
        if(fullDwell)           
            GlobalSceneManager.Instance.LoadScene("20_DwellKeyboard");
    }

    public void FinalScreen()
    {
        // Either final flag is enough to load the final scene.
        if(finalScreendwell || finalScreenClick)
        { //finalscene click or final dwell is true
            GlobalSceneManager.Instance.LoadScene("27_FinalScene"); //load final scene
        }
    }
}
