// Stand-in for Prime31's plugin utilities: Utils.logObject, which logs a value for debugging.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
	public static class Utils
	{
		/// <summary>Logs as one message: a dictionary as "key: value" lines, a list item by item, else ToString.</summary>
		public static void logObject(object obj)
		{
			List<string> lines = new List<string>();
			if (obj is IDictionary dict)
				foreach (DictionaryEntry e in dict)
					lines.Add(e.Key + ": " + Format(e.Value));
			else if (obj is IEnumerable items && !(obj is string))
				foreach (object item in items)
					lines.Add(Format(item));
			else
				lines.Add(Format(obj));
			Debug.Log(string.Join("\n", lines));
		}

		static string Format(object value)
		{
			if (value == null)
				return "null";
			if (value is IDictionary dict)
			{
				List<string> pairs = new List<string>();
				foreach (DictionaryEntry e in dict)
					pairs.Add(e.Key + ": " + Format(e.Value));
				return "{" + string.Join(", ", pairs) + "}";
			}
			if (value is IEnumerable items && !(value is string))
			{
				List<string> parts = new List<string>();
				foreach (object item in items)
					parts.Add(Format(item));
				return "[" + string.Join(", ", parts) + "]";
			}
			return value.ToString();
		}
	}
}
