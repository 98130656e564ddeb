// Stand-in for Unity's Object (UnityEngine): names, Unity null rules, Destroy, Instantiate (hierarchy clone), Find.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Destroyed objects compare equal to null and convert to false, and Instantiate copies a whole
	/// GameObject hierarchy by reflection, pointing references inside it at the copies.
	/// </summary>
	[Flags]
	public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSave = 4, NotEditable = 8, HideAndDontSave = 13 }

	public class Object
	{
		internal bool destroyed, dying;
		string objectName = "";
		public HideFlags hideFlags;

		public string name { get { return GetName(); } set { SetName(value); } }
		internal virtual string GetName() { return objectName; }
		internal virtual void SetName(string value) { objectName = value ?? ""; }

		static bool IsNull(Object o) { return (object)o == null || o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override string ToString() { return destroyed ? "null" : name + " (" + GetType().FullName + ")"; }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			if (t <= 0f) EngineWorld.MarkDying(obj);
			EngineWorld.pendingDestroy.Add(new KeyValuePair<Object, double>(obj, Time.now + Math.Max(0f, t)));
		}
		public static void DestroyObject(Object obj) { Destroy(obj, 0f); }
		public static void DestroyObject(Object obj, float t) { Destroy(obj, t); }
		public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) EngineWorld.DestroyNow(obj); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target is Component c ? c.go : null);
			if (!IsNull(go)) go.transform.root.gameObject.keep = true;
		}

		public static Object Instantiate(Object original) { return EngineCloner.Clone(original, false, default(Vector3), default(Quaternion)); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return EngineCloner.Clone(original, true, position, rotation); }

		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}
		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			if (typeof(GameObject).IsAssignableFrom(type))
			{
				foreach (GameObject g in EngineWorld.objects)
					if (!g.destroyed && !g.prefab && g.activeInHierarchy) found.Add(g);
			}
			else
			{
				foreach (Component c in EngineWorld.components)
					if (!c.destroyed && type.IsInstanceOfType(c) && !c.go.prefab && c.go.activeInHierarchy) found.Add(c);
			}
			Object[] arr = typeof(Object).IsAssignableFrom(type) ? (Object[])Array.CreateInstance(type, found.Count) : new Object[found.Count];
			found.CopyTo(arr);
			return arr;
		}
	}

	// Instantiate: clones a GameObject hierarchy, re-pointing references into it at the copies.
	internal static class EngineCloner
	{
		static readonly MethodInfo memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
		internal static object Shallow(object o) { return memberwise.Invoke(o, null); }

		internal static Object Clone(Object original, bool pose, Vector3 position, Quaternion rotation)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject root = original as GameObject ?? (original is Component oc ? oc.go : null);
			if ((object)root == null)
			{
				var copy = (Object)Shallow(original);
				RemapFields(copy, new Dictionary<object, object>(ReferenceEqualityComparer.Instance));
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var gos = new List<GameObject>();
			Collect(root.transform, gos);
			var pairs = new List<KeyValuePair<Component, Component>>();
			foreach (GameObject g in gos)
			{
				map[g] = Shallow(g);
				foreach (Component c in g.comps)
					if (!c.destroyed)
					{
						var nc = (Component)Shallow(c);
						map[c] = nc;
						pairs.Add(new KeyValuePair<Component, Component>(c, nc));
					}
			}
			foreach (GameObject g in gos) RemapFields(map[g], map);
			foreach (var p in pairs) RemapFields(p.Value, map);
			foreach (GameObject g in gos)
			{
				var ng = (GameObject)map[g];
				ng.comps.RemoveAll(c => c.destroyed);
				ng.prefab = ng.keep = ng.dying = false;
				EngineWorld.objects.Add(ng);
			}
			foreach (var p in pairs)
			{
				p.Value.awoken = p.Value.started = p.Value.dying = false;
				EngineWorld.components.Add(p.Value);
			}
			var rootClone = (GameObject)map[root];
			Transform rt = rootClone.transform;
			rt.parentT = null;
			rt.SetLocal(pose ? position : root.transform.position, pose ? rotation : root.transform.rotation, root.transform.localScale);
			rootClone.name = root.name + "(Clone)";
			foreach (var p in pairs)
			{
				try { p.Value.EngineCloned(p.Key); }
				catch (Exception e) { EngineWorld.Report(e); }
			}
			foreach (var p in pairs) EngineWorld.Wake(p.Value);
			return (Object)map[original];
		}

		static void Collect(Transform t, List<GameObject> into)
		{
			into.Add(t.gameObject);
			foreach (Transform child in t.children) Collect(child, into);
		}

		static void RemapFields(object obj, Dictionary<object, object> map)
		{
			foreach (FieldInfo f in EngineWorld.Fields(obj.GetType()))
			{
				object v = f.GetValue(obj);
				if (v == null) continue;
				object nv = Remap(v, EngineWorld.Serialized(f), map);
				if (!ReferenceEquals(nv, v)) f.SetValue(obj, nv);
			}
		}

		// References into the hierarchy are re-pointed; arrays, lists and dictionaries are copied; public [Serializable] plain objects are deep-copied.
		static object Remap(object v, bool serialized, Dictionary<object, object> map)
		{
			if (v == null) return null;
			object done;
			if (map.TryGetValue(v, out done)) return done;
			if (v is Object || v is string || v is Delegate || v is Type) return v;
			if (v is Array a)
			{
				var na = (Array)a.Clone();
				Type et = a.GetType().GetElementType();
				if (a.Rank == 1 && !et.IsValueType)
					for (int i = 0; i < na.Length; i++) na.SetValue(Remap(na.GetValue(i), serialized, map), i);
				return na;
			}
			Type t = v.GetType();
			if (v is ArrayList || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)))
			{
				var nl = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) nl.Add(Remap(e, serialized, map));
				return nl;
			}
			if (v is IDictionary d && t.GetConstructor(Type.EmptyTypes) != null)
			{
				var nd = (IDictionary)Activator.CreateInstance(t);
				foreach (DictionaryEntry e in d) nd[Remap(e.Key, false, map)] = Remap(e.Value, serialized, map);
				return nd;
			}
			if (serialized && EngineWorld.IsPlainSerializable(t))
			{
				if (map.TryGetValue(v, out done)) return done;
				object copy = Shallow(v);
				map[v] = copy;
				RemapFields(copy, map);
				return copy;
			}
			return v;
		}
	}
}
