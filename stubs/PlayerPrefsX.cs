// Replaces the outside PlayerPrefsX script: int arrays kept in PlayerPrefs as text.
using System.Linq;
using UnityEngine;

public static class PlayerPrefsX {
	public static void SetIntArray (string key, int[] intArray) {
		PlayerPrefs.SetString (key, string.Join (",", intArray));
	}

	public static int[] GetIntArray (string key, int defaultValue, int defaultSize) {
		string data = PlayerPrefs.GetString (key, null);
		return data == null ? Enumerable.Repeat (defaultValue, defaultSize).ToArray () : data.Split (',').Select (int.Parse).ToArray ();
	}
}
