/*
 * Wraps a parsed JSON Hashtable and reads typed fields from it, returning 0, an empty string,
 * false, null or an empty array for a missing key rather than throwing. Nested objects and arrays
 * come back wrapped again, so callers walk a config tree node by node.
 */
using System.Collections;
using UnityEngine;
using System;

public class JsonNode {
	private readonly Hashtable hash;

	public JsonNode () {
		hash = new Hashtable ();
	}

	public JsonNode (Hashtable hash) {
		if (hash == null) {
			throw  new UnityException("Hash must be not null");
		}
		this.hash = hash;
	}

	public float GetFloat (string key)
	{
		return Convert.ToSingle (hash [key]);
	}

	public int GetInt (string key)
	{
		if (hash [key] != null) {
			// Convert accepts a double from the parser: 2.7 gives 3, and 2.5 gives 2.
			return Convert.ToInt32 (hash [key]);
		}
		return 0;
	}

	public string GetString (string key) {
		if (hash [key] != null) {
			return (string) hash [key];
		}
		return string.Empty;
	}

	public bool GetBool (string key) {
		if (hash [key] != null) {
			return (bool) hash [key];
		}
		return false;
	}

	public JsonNode GetNode (string key) {
		if (hash [key] == null) {
			return null;
		}
		return new JsonNode ((Hashtable) hash [key]);
	}

	public JsonNode[] GetList (string key) {
		ArrayList array = (ArrayList) hash [key];
		if (array == null) {
			return new JsonNode[0];
		}

		JsonNode[] nodes = new JsonNode[array.Count];
		for (int i = 0; i < nodes.Length; ++i) {
			nodes [i] = new JsonNode ((Hashtable)array[i]);
		}

		return nodes;
	}
	
	public bool Contains (string key) {
		return hash.Contains(key);
	}

	public Hashtable ToHashtable ()
	{
		return hash;
	}

	public static implicit operator JsonNode(Hashtable hash){
		return new JsonNode (hash);
	}
}
