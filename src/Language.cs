/*
 * Loads localized strings once, on first use, from text resources under Languages/<code>/, one per
 * sheet title in the settings, and answers key lookups and per-language asset loads. Every public
 * method calls Stub first. Stub picks the system language when the settings ask for it and it is
 * Spanish or English, and otherwise the settings' default. Within one language, a later sheet
 * overwrites an earlier one on a duplicate key.
 */
using UnityEngine;
using System.Collections.Generic;

public static class Language
{
	private static LocalizationSettings s_Settings;
	private static LanguageCode s_Language;
	private static Dictionary<string, string> s_Strings;

	public static void Stub()
	{
		// A non-null table, even an empty one, means loading is finished, so an empty default
		// language is never reloaded.
		if(s_Strings != null) {
			return;
		}
		s_Settings = Resources.Load<LocalizationSettings>("Languages/Settings");
		if(s_Settings.useSystemLanguagePerDefault) {
			switch(Application.systemLanguage) {
			case SystemLanguage.Spanish:
				Use(LanguageCode.ES);
				break;
			case SystemLanguage.English:
				Use(LanguageCode.EN);
				break;
			}
		}
		// No strings for the system language: fall back to the default one.
		if(s_Strings == null || s_Strings.Count == 0) {
			Use(LocalizationSettings.GetLanguageEnum(s_Settings.defaultLangCode));
		}
	}

	static void Use(LanguageCode code)
	{
		s_Language = code;
		s_Strings = new Dictionary<string, string>();
		foreach(string sheet in s_Settings.sheetTitles) {
			TextAsset asset = Resources.Load<TextAsset>("Languages/" + code + "/" + sheet);
			if(!asset) {
				continue;
			}
			// One KEY=value a line.
			foreach(string line in asset.text.Split('\n')) {
				int i = line.IndexOf('=');
				if(i > 0) {
					// Only the first '=' splits: "TITLE = Hi=there\r" gives key "TITLE" and value
					// " Hi=there" with its leading space kept, and a line that starts with '=' or
					// has none is skipped.
					s_Strings[line.Substring(0, i).Trim()] = line.Substring(i + 1).TrimEnd('\r').UnescapeXML();
				}
			}
		}
	}

	public static string Get(string key)
	{
		Stub();
		string value;
		return s_Strings.TryGetValue(key, out value) ? value : key;
	}

	public static Object GetAsset(string name)
	{
		Stub();
		return Resources.Load("Languages/" + s_Language + "/Assets/" + name);
	}

	public static LanguageCode CurrentLanguage()
	{
		Stub();
		return s_Language;
	}
}
