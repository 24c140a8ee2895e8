/*
 * Keeps one persistent object that switches the Unity Localization locale by its code and reports
 * the current code. ChangeLanguage does nothing until localization has finished initializing, then
 * searches the available locales for an exact code match and assigns it only if it differs from
 * the selected one. GetCurrentLocaleCode returns null before initialization, so callers must
 * handle that case.
 */
using UnityEngine;
using UnityEngine.Localization.Settings;
using UnityEngine.Localization;

public class LanguageManager : MonoBehaviour
{
    public static LanguageManager Instance { get; private set; }

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void ChangeLanguage(string localeCode)
    {
        // Bail out if LocalizationSettings are not initialized yet
        if (!LocalizationSettings.InitializationOperation.IsDone)
        {
            Debug.LogWarning("[LanguageManager] Localization is not initialized yet. Cannot change language.");
            return;
        }

        // Get all available Locales
        var locales = LocalizationSettings.AvailableLocales.Locales;

        Locale matchingLocale = null;
        // Linear search with an exact, case-sensitive string comparison; the first locale whose
        // code equals localeCode is used, so "EN" would not match "en".
        for (int i = 0; i < locales.Count; i++)
        {
            Locale locale = locales[i];
            if (locale.Identifier.Code == localeCode)
            {
                matchingLocale = locale;
                break;
            }
        }

        if (matchingLocale != null) // Found matching Locale
        {
            // Only change if it's different from the current selected Locale
            if (LocalizationSettings.SelectedLocale != matchingLocale)
            {
                // The old code is read before assignment so the log can show both sides of the
                // switch.
                string oldLocaleCode = LocalizationSettings.SelectedLocale.Identifier.Code;
                LocalizationSettings.SelectedLocale = matchingLocale;
                Debug.Log($"[LanguageManager] Language changed from {oldLocaleCode} to {matchingLocale.Identifier.Code}");
            }
            else
            {
                Debug.Log($"[LanguageManager] Selected locale is already {localeCode}");
            }
        }
        else
        {
            Debug.LogError($"[LanguageManager] Locale with code '{localeCode}' not found.");
        }
    }

    public string GetCurrentLocaleCode()
    {
        if (LocalizationSettings.InitializationOperation.IsDone)
        {
            return LocalizationSettings.SelectedLocale.Identifier.Code;
        }
        return null;
    }
}
