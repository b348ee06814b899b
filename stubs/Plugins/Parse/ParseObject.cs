// Stand-in for the Parse SDK's ParseObject: keeps its fields in memory; a save prints the object and completes at once.
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;

namespace Parse
{
	public class ParseObject
	{
		readonly string className;
		readonly Dictionary<string, object> fields = new Dictionary<string, object>();

		public ParseObject(string className)
		{
			this.className = className;
		}

		public object this[string key]
		{
			get { return fields[key]; }
			set { fields[key] = value; }
		}

		public Task SaveAsync()
		{
			List<string> pairs = new List<string>();
			foreach (KeyValuePair<string, object> pair in fields)
			{
				pairs.Add(pair.Key + "=" + pair.Value);
			}
			Debug.Log("Parse save " + className + ": " + string.Join(", ", pairs));
			return Task.CompletedTask;
		}
	}
}
