/*
 * Extension method that looks a key up in a static translation dictionary and returns the key
 * itself when there is no entry.
 */
using System.Collections.Generic;
using UnityEngine;

public static class LocalizationUtils {
    private static Dictionary<string, string> translates = new Dictionary<string, string>();

    public static string Localize(this string key) {
        string values;
        return getTranslates().TryGetValue(key, out values) ? values : key;
    }

    private static Dictionary<string, string> getTranslates() {
        if (translates == null) {
        }
        return translates;
    }
}
