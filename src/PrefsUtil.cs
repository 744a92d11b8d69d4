/*
 * Stores booleans in PlayerPrefs as 1 or 0; any positive stored int reads as true, and
 * defaultValue only picks the fallback for a missing key.
 */
using UnityEngine;

public static class PrefsUtil
{
	public static bool GetBool(string key, bool defaultValue = false) {
		int value = 0;
		if (defaultValue) {
			value = PlayerPrefs.GetInt(key, 1);
		} else {
			value = PlayerPrefs.GetInt(key, 0);
		}
		if (value > 0) {
			return true;
		}
		return false;
	}

	public static void SetBool(string key, bool valueToSet) {
		if (valueToSet) {
			PlayerPrefs.SetInt(key, 1);
		} else {
			PlayerPrefs.SetInt(key, 0);
		}
	}
}
