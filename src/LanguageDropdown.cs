using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

using UnityEngine.Localization.Settings;
using UnityEngine.Localization;

/// <summary>
/// Fills a TMP dropdown with the available locales and switches the selected locale when the choice
/// changes.
/// </summary>
public class LanguageDropdown : MonoBehaviour
{
    public TMP_Dropdown dropdown;

    private void Start()
    {
        // Start the initialization coroutine
        StartCoroutine(InitializeDropdown());
    }

    private IEnumerator InitializeDropdown()
    {
        // Wait for localization to initialize
        yield return LocalizationSettings.InitializationOperation;

        // Clear and populate dropdown with available locales
        dropdown.options.Clear();
        // Option order matches AvailableLocales order, which lets OnLanguageChanged index the list
        // with the dropdown value.
        foreach (Locale locale in LocalizationSettings.AvailableLocales.Locales)
        {
            // A null locale name becomes an empty option so the option count still lines up with
            // the locale list.
            string displayName = locale.LocaleName ?? "";
            dropdown.options.Add(new TMP_Dropdown.OptionData(displayName));
        }

        // Set dropdown to show current locale
        SetDropdownToCurrentLocale();

        // Add listener for value changes
        dropdown.onValueChanged.AddListener(OnLanguageChanged);
        
        Debug.Log("[LanguageDropdown] Initialized with current locale: " + LocalizationSettings.SelectedLocale.LocaleName);
    }

    private void SetDropdownToCurrentLocale()
    {
        var selectedLocale = LocalizationSettings.SelectedLocale;
        // Falls back to the first option when the selected locale's code is not in the list.
        int localeIndex = 0;
        
        // Find index of current locale
        for (int i = 0; i < LocalizationSettings.AvailableLocales.Locales.Count; i++)
        {
            if (LocalizationSettings.AvailableLocales.Locales[i].Identifier.Code == selectedLocale.Identifier.Code)
            {
                localeIndex = i;
                break;
            }
        }
        
        // Without notify, so setting the shown value does not fire OnLanguageChanged and reselect
        // the locale.
        dropdown.SetValueWithoutNotify(localeIndex);
        Debug.Log($"[LanguageDropdown] Set dropdown to index {localeIndex} ({selectedLocale.LocaleName})");
    }

    private void OnLanguageChanged(int index)
    {
        // Get current locale code before change for logging
        string oldLocaleCode = LocalizationSettings.SelectedLocale.Identifier.Code;
        
        // Set new locale
        var locale = LocalizationSettings.AvailableLocales.Locales[index];
        Debug.Log($"[LanguageDropdown] Language changed from {oldLocaleCode} to {locale.Identifier.Code}");
        // Logged before assigning, so the old code is read while it is still selected.
        LocalizationSettings.SelectedLocale = locale;
    }

    // Optional: Call this when the dropdown becomes active again
    public void RefreshDropdown()
    {
        SetDropdownToCurrentLocale();
        Debug.Log("[LanguageDropdown] Dropdown refreshed to match current locale");
    }

    // Optional: Call this when the script is enabled
    private void OnEnable()
    {
        // Only refresh if localization is already initialized
        if (LocalizationSettings.InitializationOperation.IsDone)
        {
            // On first enable initialisation is usually not done and this is skipped; Start
            // handles that case.
            SetDropdownToCurrentLocale();
            Debug.Log("[LanguageDropdown] Dropdown refreshed on enable");
        }
    }
}
