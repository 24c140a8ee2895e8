/*
 * Fills a label with the user name held by SaveText.saveText when the object wakes and unlocks the
 * cursor; its button handlers load the home scene or quit the application.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class DisplayName : MonoBehaviour
{
    public TextMeshProUGUI userName;
    void Awake()
    {
        userName.text = SaveText.saveText.userName;
        Cursor.lockState = CursorLockMode.None;
    }
    public void HomeScreen()
    {
        GlobalSceneManager.Instance.LoadScene("03_HomeScreen");
    }
    public void ExitScreen()
    {
        Application.Quit();
    }
    public void OnHomeEnterButton(){
    }
    public void OnHomeExitButton(){
    }
    public void OnExitEnterButton()
    {
    }
    public void OnExitButton(){
    }
}
