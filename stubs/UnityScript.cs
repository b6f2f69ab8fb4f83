// Stand-in for the engine's UnityScript and Boo runtimes (UnityScript.Lang, Boo.Lang.Runtime), which no
// registry serves: only what GameController.BestData calls.
using System.Collections.Generic;

namespace UnityScript.Lang
{
	public class Array
	{
		List<object> items = new List<object>();
		
		public void push(params object[] values) => items.AddRange(values);
		
		/// <summary>
		/// Sorts ascending.
		/// </summary>
		public void Sort() => items.Sort(Comparer<object>.Default);
		
		public object this[int index] => items[index];
	}
	
	public class UnityBuiltins
	{
		static public int parseInt(string value) => int.Parse(value);
	}
}

namespace Boo.Lang.Runtime
{
	public class RuntimeServices
	{
		static public int UnboxInt32(object value) => (int)value;
	}
}
