/*
 * Keeps one SaveText across scene loads through a static reference. SetName copies the text field
 * into userName and loads the final scene. The submit enter and exit handlers start or cancel that
 * call on a one-second dwell.
 */
using UnityEngine;
using TMPro;

public class SaveText : MonoBehaviour
{
    public static SaveText saveText;
    public TextMeshProUGUI username;
    public string userName;

    private void Awake()
    {
        // The first instance becomes the static one and survives scene loads; any later copy
        // destroys its own GameObject.
        if (saveText == null)
        {
            saveText = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void SetName()
    {
        userName = username.text;

        GlobalSceneManager.Instance.LoadScene("27_FinalScene");
    }

    public void OnSubmitEnterSetName()
    {
        Invoke(nameof(SetName), 1.0f); // Calls SetName() after 1 second
    }

    public void OnSubmitExitSetName()
    {
        CancelInvoke(); // Cancels the pending SetName call
    }
}
