/*
 * RandomItem returns a uniformly random element, or default(T) for a null or empty array.
 * JoinString puts the delimiter only between items, so {a,b,c} with '|' gives "a|b|c" and an empty
 * array gives "".
 */
using System;
using System.Text;

public static class ArrayUtils {
    public static T RandomItem<T>(this T[] items) {
        if (items != null && items.Length > 0) {
            return items[UnityEngine.Random.Range(0, items.Length)];
        } else {
            return default(T);
        }
    }

    public static string JoinString<T>(this T[] items, string delimiter) {
        var sb = new StringBuilder();
        var delim = string.Empty;
        foreach (T item in items) {
            sb.AppendFormat("{0}{1}", delim, item);
            delim = delimiter;
        }

        return sb.ToString();
    }

    public static string JoinString<T>(this T[] items, char delimiter) {
        return JoinString(items, delimiter.ToString());
    }
}
