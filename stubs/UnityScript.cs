// Stand-in for the UnityScript runtime the game's scripts (converted from UnityScript) still call:
// the dynamic array UnityScript.Lang.Array, and Boo.Lang.Runtime.RuntimeServices for casts and
// string concatenation.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace UnityScript.Lang
{
	/// <summary>A list of any values; the indexer gives back exactly what was pushed.</summary>
	public class Array : IEnumerable
	{
		readonly List<object> items = new List<object>();

		public Array()
		{
		}

		public Array(params object[] values)
		{
			items.AddRange(values);
		}

		public int length
		{
			get { return items.Count; }
		}

		public object this[int index]
		{
			get { return items[index]; }
			set { items[index] = value; }
		}

		public int Push(object value)
		{
			items.Add(value);
			return items.Count;
		}

		public void Add(object value)
		{
			items.Add(value);
		}

		/// <summary>Removes and returns the first value, or null when empty.</summary>
		public object Shift()
		{
			if (items.Count == 0)
				return null;
			object first = items[0];
			items.RemoveAt(0);
			return first;
		}

		public void Clear()
		{
			items.Clear();
		}

		/// <summary>A built-in array of that element type holding the values, in order.</summary>
		public System.Array ToBuiltin(Type type)
		{
			System.Array array = System.Array.CreateInstance(type, items.Count);
			for (int i = 0; i < items.Count; i++)
				array.SetValue(items[i], i);
			return array;
		}

		public IEnumerator GetEnumerator()
		{
			return items.GetEnumerator();
		}

		public override string ToString()
		{
			return string.Join(",", items);
		}
	}
}

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		/// <summary>The value as toType: itself when it already is one (null for a reference type), else converted when IConvertible.</summary>
		public static object Coerce(object value, Type toType)
		{
			if (value == null && !toType.IsValueType)
				return null;
			if (toType.IsInstanceOfType(value))
				return value;
			if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(toType))
				return Convert.ChangeType(value, toType, CultureInfo.InvariantCulture);
			throw new InvalidCastException("Cannot cast " + (value == null ? "null" : value.GetType().FullName) + " to " + toType.FullName + ".");
		}

		public static string op_Addition(string a, string b)
		{
			return a + b;
		}
	}
}
