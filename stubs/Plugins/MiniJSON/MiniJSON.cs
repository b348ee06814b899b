// Stand-in for MiniJSON (as bundled with Prime31's plug-ins): JSON text to and from Hashtable, ArrayList, string, double, bool and null, through System.Text.Json.
using System;
using System.Buffers;
using System.Collections;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

public class MiniJSON
{
	static bool lastSuccess = true;

	/// <summary>
	/// Objects become Hashtables, arrays ArrayLists and numbers doubles. Bad text gives null and
	/// lastDecodeSuccessful() false.
	/// </summary>
	public static object jsonDecode(string json)
	{
		lastSuccess = false;
		if (json == null)
		{
			return null;
		}
		try
		{
			using (JsonDocument doc = JsonDocument.Parse(json))
			{
				object value = toValue(doc.RootElement);
				lastSuccess = true;
				return value;
			}
		}
		catch (JsonException)
		{
			return null;
		}
	}

	public static bool lastDecodeSuccessful()
	{
		return lastSuccess;
	}

	/// <summary>
	/// Writes dictionaries, lists, strings, numbers, bools and null; any other value gives null.
	/// </summary>
	public static string jsonEncode(object json)
	{
		ArrayBufferWriter<byte> buffer = new ArrayBufferWriter<byte>();
		using (Utf8JsonWriter writer = new Utf8JsonWriter(buffer, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
		{
			try
			{
				if (!write(writer, json))
				{
					return null;
				}
			}
			catch (ArgumentException)
			{
				return null;
			}
		}
		return Encoding.UTF8.GetString(buffer.WrittenSpan);
	}

	static object toValue(JsonElement e)
	{
		switch (e.ValueKind)
		{
			case JsonValueKind.Object:
				Hashtable table = new Hashtable();
				foreach (JsonProperty p in e.EnumerateObject())
				{
					table[p.Name] = toValue(p.Value);
				}
				return table;
			case JsonValueKind.Array:
				ArrayList list = new ArrayList();
				foreach (JsonElement item in e.EnumerateArray())
				{
					list.Add(toValue(item));
				}
				return list;
			case JsonValueKind.String:
				return e.GetString();
			case JsonValueKind.Number:
				return e.GetDouble();
			case JsonValueKind.True:
				return true;
			case JsonValueKind.False:
				return false;
			default:
				return null;
		}
	}

	static bool write(Utf8JsonWriter w, object value)
	{
		if (value == null)
		{
			w.WriteNullValue();
		}
		else if (value is string || value is char)
		{
			w.WriteStringValue(value.ToString());
		}
		else if (value is bool)
		{
			w.WriteBooleanValue((bool)value);
		}
		else if (value is IDictionary)
		{
			w.WriteStartObject();
			foreach (DictionaryEntry entry in (IDictionary)value)
			{
				w.WritePropertyName(entry.Key.ToString());
				if (!write(w, entry.Value))
				{
					return false;
				}
			}
			w.WriteEndObject();
		}
		else if (value is IEnumerable)
		{
			w.WriteStartArray();
			foreach (object item in (IEnumerable)value)
			{
				if (!write(w, item))
				{
					return false;
				}
			}
			w.WriteEndArray();
		}
		else if (value is float)
		{
			w.WriteNumberValue((float)value);
		}
		else if (value is double)
		{
			w.WriteNumberValue((double)value);
		}
		else if (value is decimal)
		{
			w.WriteNumberValue((decimal)value);
		}
		else if (value is ulong)
		{
			w.WriteNumberValue((ulong)value);
		}
		else if (value.GetType().IsPrimitive)
		{
			w.WriteNumberValue(Convert.ToInt64(value));
		}
		else
		{
			return false;
		}
		return true;
	}
}
