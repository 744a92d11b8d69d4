// Stand-in for the Language localizer plug-in: string tables in Resources/Languages/<CODE>.txt
// (key=value lines), localized assets under Resources/Languages/<CODE>/, and the chosen language
// remembered in PlayerPrefs.
using System.Collections.Generic;
using UnityEngine;

public enum LanguageCode { EN, ZH, AR }

public static class Language
{
	private const string PrefKey = "LANGUAGE";
	private static readonly Dictionary<LanguageCode, Dictionary<string, string>> tables = new Dictionary<LanguageCode, Dictionary<string, string>>();

	public static LanguageCode CurrentLanguage()
	{
		return System.Enum.TryParse(PlayerPrefs.GetString(PrefKey, "EN"), out LanguageCode code) ? code : LanguageCode.EN;
	}

	public static void SwitchLanguage(LanguageCode code)
	{
		PlayerPrefs.SetString(PrefKey, code.ToString());
	}

	/// <summary>The text for the key in the current language; a literal \n stays as written.</summary>
	public static string Get(string key)
	{
		LanguageCode code = CurrentLanguage();
		if (!tables.TryGetValue(code, out Dictionary<string, string> table)) {
			table = new Dictionary<string, string>();
			TextAsset asset = Resources.Load("Languages/" + code) as TextAsset;
			foreach (string line in asset.text.Split('\n')) {
				int equals = line.IndexOf('=');
				if (equals > 0) table[line.Substring(0, equals).Trim()] = line.Substring(equals + 1).TrimEnd('\r');
			}
			tables[code] = table;
		}
		return table.TryGetValue(key, out string text) ? text : key;
	}

	public static Object GetAsset(string name)
	{
		return Resources.Load("Languages/" + CurrentLanguage() + "/" + name);
	}
}
