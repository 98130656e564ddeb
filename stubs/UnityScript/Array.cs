// Stand-in for UnityScript.Lang.Array (Unity's UnityScript runtime): the dynamic JavaScript-style array.
using System;
using System.Collections;

namespace UnityScript.Lang
{
	public class Array : CollectionBase
	{
		public Array() {}

		public Array(params object[] items)
		{
			foreach (object item in items)
				InnerList.Add(item);
		}

		public int length { get { return Count; } }

		public object this[int index]
		{
			get { return InnerList[index]; }
			set { InnerList[index] = value; }
		}

		public void Add(object value) { InnerList.Add(value); }

		public void Remove(object value) { InnerList.Remove(value); }

		// A typed builtin array of the elements (e.g. (DataRecord[]) a.ToBuiltin(typeof(DataRecord))).
		public System.Array ToBuiltin(Type type) { return InnerList.ToArray(type); }

		public static implicit operator Array(System.Array builtin)
		{
			Array a = new Array();
			if (builtin != null)
				a.InnerList.AddRange(builtin);
			return a;
		}
	}
}
