/*
 * Forwards a back request to the shared GlobalSceneManager instance.
 */
using UnityEngine;

public class ButtonCommands : MonoBehaviour
{
    public static void goBack()
    {
        GlobalSceneManager.Instance.GoBack();
    }
}
