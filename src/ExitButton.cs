/*
 * Quits the running application when ExitButtonPressed is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExitButton : MonoBehaviour
{
    [SerializeField] private Image exitButton;
    [SerializeField] private Sprite exitButton1;
    [SerializeField] private Sprite exitButton2;

    void Awake()
    {
    }

    public void ExitButtonPressed()
    {
        // Application.Quit is ignored inside the Unity editor, so this only closes a built player.
        Application.Quit();
    }
    public void ExitButtonEnter()
    {
    }
    public void ExitButtonExit()
    {
    }
}
