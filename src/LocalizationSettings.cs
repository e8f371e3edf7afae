/*
 * Asset holding sheet titles and default-language settings. GetLanguageEnum upper-cases a code and
 * matches it to the LanguageCode member with that exact name.
 */
using UnityEngine;

[System.Serializable]
public class LocalizationSettings : ScriptableObject
{
	public string[] sheetTitles;

	// should we automatically find the device default language, or force the code below?
	public bool useSystemLanguagePerDefault = true;
	public string defaultLangCode = "EN";

    public static LanguageCode GetLanguageEnum(string langCode)
    {
        langCode = langCode.ToUpper();
        foreach(LanguageCode lang in System.Enum.GetValues(typeof(LanguageCode)))
        {
            if (lang.ToString() == langCode)
            {
                return lang;
            }
        }

        // An unknown code logs an error and falls back to EN instead of throwing.
        Debug.LogError("ERROR: There is no language: [" + langCode + "]");
        return LanguageCode.EN;
    }
}
