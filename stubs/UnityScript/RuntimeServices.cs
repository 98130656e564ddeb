// Stand-in for Boo.Lang.Runtime.RuntimeServices (Boo runtime used by converted UnityScript): the dynamic operations the game calls.
using System;
using System.Globalization;
using System.Reflection;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		// Negative indices count from the end, as in Boo.
		public static int NormalizeArrayIndex(Array array, int index)
		{
			return index < 0 ? index + array.Length : index;
		}

		public static object Coerce(object value, Type toType)
		{
			if (value == null || toType.IsInstanceOfType(value)) return value;
			if (value is IConvertible) return Convert.ChangeType(value, toType, CultureInfo.InvariantCulture);
			throw new InvalidCastException(value.GetType() + " to " + toType);
		}

		// Truth of a dynamic value; objects with an implicit bool operator (Unity objects: destroyed is false) use it.
		public static bool ToBool(object value)
		{
			if (value == null) return false;
			if (value is bool b) return b;
			if (value is string s) return s.Length > 0;
			if (value is IConvertible && value.GetType().IsPrimitive) return Convert.ToDouble(value) != 0;
			foreach (MethodInfo m in value.GetType().GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy))
				if (m.Name == "op_Implicit" && m.ReturnType == typeof(bool) && m.GetParameters().Length == 1
					&& m.GetParameters()[0].ParameterType.IsInstanceOfType(value))
					return (bool)m.Invoke(null, new object[] { value });
			return true;
		}

		public static string op_Addition(string a, string b) { return a + b; }

		public static float UnboxSingle(object value) { return Convert.ToSingle(value, CultureInfo.InvariantCulture); }
	}
}
