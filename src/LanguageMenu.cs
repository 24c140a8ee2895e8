using UnityEngine;
using UnityEngine.UI;

using UnityEngine.EventSystems;
using UnityEngine.Localization.Settings;

/// <summary>
/// Highlights the button of the current language and forces English when the locale is unknown.
/// </summary>
public class LanguageMenu : MonoBehaviour
{
    // These are your UI Buttons for each language
    public Button btnEn;
    public Button btnHi;
    public Button btnTa;

    [HideInInspector]
    private Button selectedBtn;

    private void Start()
    {
        SyncUI();
    }

    /// <summary>
    /// Runs every frame so the highlight follows locale changes made elsewhere, and overrides any
    /// other selection made with the event system.
    /// </summary>
    private void LateUpdate()
    {
        SyncUI();
    }

    private void SyncUI()
    {
        // Centrally handle any logic before ANY UI gets displayed
        // This way, you can always trust that there is always a method centrally to handle if the UI displays a different language from the Game

        // Check the current Locale
        switch(LanguageManager.Instance.GetCurrentLocaleCode())
        {
            // Only these three codes map to buttons.
            case "en":
                selectedBtn = btnEn;
                break;
            case "hi":
                selectedBtn = btnHi;
                break;
            case "ta":
                selectedBtn = btnTa;
                break;
            // Also reached while GetCurrentLocaleCode returns null before initialisation; the
            // ChangeLanguage call then only logs a warning.
            default:
                ChangeLanguage("en");
                selectedBtn = btnEn;
                break;
        }

        // Highlight current selected button appropriately
        EventSystem.current.SetSelectedGameObject(selectedBtn.gameObject);
    }
    public void ChangeLanguage(string localeCode)
    {
        LanguageManager.Instance.ChangeLanguage(localeCode);
    }
}
