// Stand-in for UnityScript.Lang.UnityRuntimeServices (Unity's UnityScript runtime): `for (x in obj)` loops.
using System.Collections;

namespace UnityScript.Lang
{
	public static class UnityRuntimeServices
	{
		public static IEnumerator GetEnumerator(object obj)
		{
			if (obj is IEnumerator e) return e;
			if (obj is IEnumerable list) return list.GetEnumerator();
			return new object[] { obj }.GetEnumerator();
		}

		// The real one writes a changed loop variable back into arrays of value types; the game only
		// loops over references (Transform children), so there is nothing to write back.
		public static void Update(IEnumerator e, object newValue) {}
	}
}
