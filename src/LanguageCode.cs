/// <summary>
/// Language choices; each name becomes a folder name in the Languages/ resource paths.
/// </summary>
public enum LanguageCode
{
	EN,
	ES
}
