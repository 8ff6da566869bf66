/*
 * Resolves text keys to localized strings, preferring a seasonal variant (key plus the current
 * seasonal suffix) when the localization dictionary defines one. UILabels registered through
 * AddLocalization are remembered with the key that resolved, so ChangeLanguage can re-text them
 * all before raising OnLanguageChanged. A lookup counts as found only when it yields text that
 * differs from the key.
 */
using System.Collections.Generic;

public class LocalizationManager : Singleton<LocalizationManager> {
    
    public delegate void delegateOnLanguageChanged( string language );
    public delegateOnLanguageChanged OnLanguageChanged;

    /// <summary>
    /// Maps each registered label to the key that resolved for it, which may already carry the
    /// seasonal suffix.
    /// </summary>
    Dictionary<UILabel, string> dictionary = new Dictionary<UILabel, string>();

    public void ChangeLanguage(string language)
    {
        Localization.language = language;

        foreach(UILabel label in dictionary.Keys)
            UpdateLocalization(label);

        if( OnLanguageChanged != null ) {
            OnLanguageChanged(language);
        }
    }

    /// <summary>
    /// Returns the key itself when no translation is found, because Get puts the key into the
    /// localization on failure.
    /// </summary>
    public string GetLocalization( string key) {
        string finalKey = string.Empty;
        string localization = string.Empty;

        Get( key, out finalKey, out localization);
        return localization;
    }

    /// <summary>
    /// Returns the translation, the key itself when the dictionary has no entry, or an empty string
    /// for a null or empty key.
    /// </summary>
    private string GetHelper(string key)
    {
        if (!string.IsNullOrEmpty(key))
        {
            if (Localization.dictionary.ContainsKey(key)) 
            {
                return Localization.Get(key);
            } 
            else 
            {
                return key;
            }
        }

        return string.Empty;
    }
    
    private bool Get(string key, out string finalKey, out string finalLocalization)
    {
        string localization = string.Empty;

        string suffix = SeasonalController.instance.seasonalSuffix;
        
        if( !string.IsNullOrEmpty(suffix) )
        {
            string seasonalKey = key + suffix;
            // SEASONAL: seasonal suffixed words will only be returned if defined
            string value = GetHelper(seasonalKey);

            // GetHelper echoes the key on a miss, so comparing with seasonalKey tells whether the
            // seasonal entry really exists.
            if( !string.IsNullOrEmpty( value ) && value != seasonalKey )
            {
                localization = value;
                key = seasonalKey;
            }
        }
        
        if (string.IsNullOrEmpty(localization))
        {
            localization = GetHelper(key);
        }
        
        // For example, key "PLAY" with no dictionary entry comes back as "PLAY" and is reported as
        // not found.
        if( !string.IsNullOrEmpty(localization) && localization != key )
        {
            finalKey = key;
            finalLocalization = localization;

            return true;
        }
        
        finalKey = key;
        finalLocalization = key;
        return false;
    }

    /// <summary>
    /// A stored key may already carry the suffix. Get then first tries it with the suffix appended
    /// again, and when that fails it falls back to the stored key. The label keeps its old text if
    /// nothing is found.
    /// </summary>
    private void UpdateLocalization(UILabel label) {
        string key = dictionary[label];
        string localization = string.Empty;

        if( Get( key, out key, out localization) )
        {
            label.text = localization;
        }
    }

    /// <summary>
    /// Register a UILabel for localization if it can be localized
    /// </summary>
    /// <param name="label"></param>
	public string AddLocalization( UILabel label, string theKey = null) {
        // With no explicit key, the label's current text is the key. The label is registered only
        // when a translation is found; otherwise the key is returned and the label is not changed.
        string key = string.IsNullOrEmpty(theKey) ? label.text : theKey;
        string localization = string.Empty;

        if( Get( key, out key, out localization) )
        {
            dictionary[label] = key;
            label.text = localization;
        }

        return localization;
    }	
}
