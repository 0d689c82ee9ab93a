// Stand-in for the game engine's UnityScript.Lang.Array: a growing list of objects.
using System.Collections.Generic;

namespace UnityScript.Lang
{
	public class Array
	{
		List<object> items = new List<object> ();

		public void push (object value) { items.Add (value); }

		public System.Array ToBuiltin (System.Type type)
		{
			System.Array result = System.Array.CreateInstance (type, items.Count);
			for (int i = 0; i < items.Count; i++)
				result.SetValue (items [i], i);
			return result;
		}
	}
}
