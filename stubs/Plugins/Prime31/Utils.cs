// Stand-in for Prime31's Utils helper: logObject prints an object's public fields and properties as JSON.
using System.Text.Json;
using UnityEngine;

namespace Prime31
{
	public static class Utils
	{
		static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

		public static void logObject(object obj)
		{
			Debug.Log(obj == null ? "null" : JsonSerializer.Serialize(obj, obj.GetType(), options));
		}
	}
}
