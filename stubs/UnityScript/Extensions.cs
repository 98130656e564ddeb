// Stand-in for UnityScript.Lang.Extensions (Unity's UnityScript runtime): the `length` of builtin arrays.
namespace UnityScript.Lang
{
	public static class Extensions
	{
		public static int get_length(System.Array a) { return a.Length; }
	}
}
