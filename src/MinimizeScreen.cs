/*
 * Minimizes the game window through the Windows user32 API when MinimizeWindow is called.
 */
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.UI;

public class MinimizeScreen : MonoBehaviour
{
    [SerializeField] private Image minimizeButton;
    [SerializeField] private Sprite minimizeButton1;
    [SerializeField] private Sprite minimizeButton2;
   
    /// <summary>
    /// These imports bind to user32.dll on first call, so MinimizeWindow throws on platforms
    /// without it, such as macOS or Linux builds.
    /// </summary>
    [DllImport("user32.dll")]
    private static extern bool ShowWindow(System.IntPtr hwnd, int nCmdShow);

    [DllImport("user32.dll")]
    private static extern System.IntPtr GetActiveWindow();

    private const int SW_MINIMIZE = 6;

    void Awake()
    {
    }

    public void MinimizeButton()
    {
    }

    public void MinimizeButtonEnter()
    {
    }
    public void MinimizeButtonExit()
    {
    }

    public void MinimizeWindow()
    {
        // GetActiveWindow returns the calling thread's active window, which is the player window
        // only while it has focus.
        ShowWindow(GetActiveWindow(), SW_MINIMIZE);
    }
}
