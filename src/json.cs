/*
 * Turns an object graph into plain values for a JSON encoder. Null, strings, ints, floats and
 * bools pass through unchanged. IJsonCoding objects become a Hashtable tagged "@type" with their
 * full type name and filled by their own Encode. Dictionaries and lists are converted recursively.
 * Any other type, such as double or long, throws.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class Json {
	public Json() {
	}

    public static object Encode(object obj) {
        if (obj == null) {
            return null;
        }
        if (obj is string) {
            return obj;
        }
        if (obj is int) {
            return obj;
        }
        if (obj is float) {
            return obj;
        }
        if (obj is bool) {
            return obj;
        }
        if (obj is IJsonCoding) {
            Hashtable table = new Hashtable();
            table.Add("@type", obj.GetType().FullName);
            ((IJsonCoding)obj).Encode(table);
            foreach (object key in new ArrayList(table.Keys)) {
                table[key] = Encode(table[key]);
            }
            return table;
        }
        if (obj is IDictionary) {
            IDictionary dict = (IDictionary)obj;
            Hashtable table = new Hashtable();
            foreach (object key in dict.Keys) {
                table.Add(Encode(key), Encode(dict[key]));
            }
            return table;
        }
        if (obj is IList) {
            IList list = (IList)obj;
            ArrayList jsonList = new ArrayList();
            foreach (object item in list) {
                jsonList.Add(Encode(item));
            }
            return jsonList;
        }

        throw new Exception("!!!");
    }

    /// <summary>
    /// Casts each element to T, so an element of another type throws InvalidCastException.
    /// </summary>
    public static IList<T> AsList<T>(IList list) {
	    var retVal = new List<T>();
	    foreach (T item in list) {
	        retVal.Add(item);
	    }
        return retVal;
    }
}
