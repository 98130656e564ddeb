// Stand-in for Unity's player (host API, core part): level loading, the player loop, input, log, reset.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static partial class Host
	{
		/// <summary>
		/// Unity builds a level from the scene in the build settings, but here LoadLevel only runs
		/// this callback with the level index. If it is null, the level comes out empty.
		/// </summary>
		public static Action<int> LevelLoader;
		public static List<string> Log = new List<string>();
		public static bool Echo;
		public static string PrefsPath = Path.Combine(Path.GetTempPath(), "chinashop-playerprefs.txt");

		static partial void ResetGui();
		static partial void ResetMedia();

		internal static void Print(string line)
		{
			Log.Add(line);
			if (Echo) Console.WriteLine(line);
		}

		// Destroys all but DontDestroyOnLoad objects, builds the level, then wakes what was built.
		public static void LoadLevel(int level)
		{
			EngineWorld.pendingLevel = -1;
			foreach (GameObject g in EngineWorld.objects.ToArray())
				if (!g.destroyed && !g.prefab && (object)g.t.parentT == null && !g.keep) EngineWorld.DestroyNow(g);
			EngineWorld.Compact();
			Application.level = level;
			EngineWorld.building = true;
			try { if (LevelLoader != null) LevelLoader(level); }
			finally { EngineWorld.building = false; }
			EngineWorld.WakeAll();
		}

		// One player-loop frame, in Unity's order.
		public static void Frame(float dt = 0.02f)
		{
			Time.frames++;
			Time.real += dt;
			Time.delta = dt * Time.scale;
			Time.now += Time.delta;
			Input.NextFrame();

			foreach (Component c in EngineWorld.components.ToArray())
				if (c is MonoBehaviour mb && !mb.started && mb.awoken && mb.enabled && EngineWorld.Runnable(mb))
				{
					mb.started = true;
					if (EngineWorld.Call(mb, "Start") is IEnumerator routine) mb.StartCoroutine(routine);
				}

			// Unity caps how many fixed steps one frame can catch up (Time.maximumDeltaTime), but
			// this loop has no cap. With Frame(1f) and a fixedDelta of 0.02, Time.now moves
			// forward by 1, so FixedUpdate runs 50 times in that one frame.
			while (Time.fixedDelta > 0f && Time.fixedNow + Time.fixedDelta <= Time.now + 1e-6)
			{
				Time.fixedNow += Time.fixedDelta;
				Time.inFixed = true;
				try
				{
					EngineWorld.CallAll("FixedUpdate");
					foreach (Component c in EngineWorld.components.ToArray())
						if (c.awoken && EngineWorld.Runnable(c)) EngineWorld.Hook(c, () => c.EngineFixedStep(Time.fixedDelta));
					Coroutine.Resume(Coroutine.Fixed);
				}
				finally { Time.inFixed = false; }
			}

			EngineWorld.CallAll("Update");
			EngineWorld.RunInvokes();
			Coroutine.Resume(Coroutine.NextFrame);
			foreach (Component c in EngineWorld.components.ToArray())
				if (c.awoken && EngineWorld.Runnable(c)) EngineWorld.Hook(c, () => c.EngineUpdate(Time.delta));
			EngineWorld.CallAll("LateUpdate");
			GuiFrame.Run(() => EngineWorld.CallAll("OnGUI"));
			Coroutine.Resume(Coroutine.EndOfFrame);

			for (int pass = 0; pass < 8; pass++)
			{
				var due = EngineWorld.pendingDestroy.FindAll(p => p.Value <= Time.now + 1e-6);
				if (due.Count == 0) break;
				EngineWorld.pendingDestroy.RemoveAll(p => p.Value <= Time.now + 1e-6);
				foreach (var p in due) EngineWorld.DestroyNow(p.Key);
			}
			EngineWorld.Compact();
			if (EngineWorld.pendingLevel >= 0) LoadLevel(EngineWorld.pendingLevel);
		}

		public static void Run(float seconds, float dt = 0.02f)
		{
			int frames = (int)Math.Ceiling(seconds / dt - 1e-4);
			for (int i = 0; i < frames; i++) Frame(dt);
		}

		// Marks go and its children as a template: no lifecycle, not found by Find*, kept over level loads.
		public static GameObject Prefab(GameObject go)
		{
			var tree = new List<GameObject>();
			go.Subtree(tree);
			foreach (GameObject g in tree) g.prefab = true;
			return go;
		}

		public static void Press(string key) { Input.Queue(key, false); Input.Queue(key, true); }
		public static void Hold(string key) { Input.Queue(key, false); }
		public static void Release(string key) { Input.Queue(key, true); }
		public static void MouseButton(int button, bool down) { Input.Queue("mouse " + button, !down); }
		// Unity screen coordinates: pixels from the bottom-left corner.
		public static void MouseAt(float x, float y) { Input.mouse = new Vector3(x, y, 0f); }
		public static void SetScreen(int w, int h) { Screen.w = w; Screen.h = h; }

		public static T Find<T>() where T : Object { return Object.FindObjectOfType(typeof(T)) as T; }
		public static GameObject FindObject(string name)
		{
			foreach (GameObject g in EngineWorld.objects)
				if (!g.destroyed && !g.prefab && g.name == name) return g;
			return null;
		}

		// Clears the whole world: objects (no messages), time, input, queued loads, log, GUI and media statics.
		public static void Reset()
		{
			foreach (GameObject g in EngineWorld.objects) g.destroyed = true;
			foreach (Component c in EngineWorld.components) c.destroyed = true;
			EngineWorld.objects.Clear();
			EngineWorld.components.Clear();
			EngineWorld.coroutines.Clear();
			EngineWorld.invokes.Clear();
			EngineWorld.pendingDestroy.Clear();
			EngineWorld.pendingLevel = -1;
			EngineWorld.building = false;
			Application.level = 0;
			Time.Reset();
			Input.Reset();
			PlayerPrefs.Forget();
			Screen.w = 1000;
			Screen.h = 750;
			Log.Clear();
			Random.seed = 0;
			ResetGui();
			ResetMedia();
		}
	}

	// The world the player loop runs: live objects in creation order, coroutines, invokes, pending destroys.
	internal static class EngineWorld
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<KeyValuePair<Object, double>> pendingDestroy = new List<KeyValuePair<Object, double>>();
		internal static bool building;
		internal static int pendingLevel = -1;

		internal sealed class Invocation { internal MonoBehaviour owner; internal string name; internal double due; internal float rate; }

		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> messages = new Dictionary<Type, Dictionary<string, MethodInfo>>();
		static readonly Dictionary<Type, FieldInfo[]> fields = new Dictionary<Type, FieldInfo[]>();
		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

		internal static bool Live(Component c) { return !c.destroyed && (object)c.go != null && !c.go.prefab && c.go.activeInHierarchy; }
		internal static bool Runnable(Component c) { return Live(c) && !c.dying && !c.go.dying; }

		internal static void Report(Exception e)
		{
			if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			Host.Print("exception: " + e);
		}

		// Awake (then OnEnable) once the component is on an active, non-prefab GameObject and no level is being built.
		internal static void Wake(Component c)
		{
			if (c.awoken || building || !Live(c)) return;
			c.awoken = true;
			Call(c, "Awake");
			if (c is Behaviour b && b.enabled && Live(c)) Call(c, "OnEnable");
		}
		internal static void WakeAll()
		{
			for (int i = 0; i < components.Count; i++) Wake(components[i]);
		}
		internal static void Enable(Component c, bool on)
		{
			if (c is Behaviour b && b.enabled) Call(c, on ? "OnEnable" : "OnDisable");
		}

		internal static void MarkDying(Object o)
		{
			if (o is GameObject g)
			{
				var tree = new List<GameObject>();
				g.Subtree(tree);
				foreach (GameObject x in tree) x.dying = true;
			}
			else o.dying = true;
		}

		internal static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			if (o is GameObject g)
			{
				var tree = new List<GameObject>();
				g.Subtree(tree);
				var all = new List<Component>();
				foreach (GameObject x in tree) all.AddRange(x.comps);
				foreach (Component c in all) if (c.awoken && Live(c)) Enable(c, false);
				foreach (Component c in all) { if (c.awoken && !c.go.prefab) Call(c, "OnDestroy"); c.destroyed = true; }
				foreach (GameObject x in tree) x.destroyed = true;
				if ((object)g.t.parentT != null) g.t.parentT.children.Remove(g.t);
			}
			else if (o is Transform) Debug.LogError("Can't destroy Transform component of " + o.name + ". Destroy the GameObject instead.");
			else if (o is Component c)
			{
				if (c.awoken && Live(c)) Enable(c, false);
				if (c.awoken) Call(c, "OnDestroy");
				c.destroyed = true;
				c.go.comps.Remove(c);
			}
			else o.destroyed = true;
		}
		internal static void Compact()
		{
			objects.RemoveAll(g => g.destroyed);
			components.RemoveAll(c => c.destroyed);
		}

		// Calls a message on every started, enabled MonoBehaviour of a runnable GameObject, in creation order.
		internal static void CallAll(string message)
		{
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour mb && mb.started && mb.enabled && Runnable(mb)) Call(mb, message);
		}

		internal static void RunInvokes()
		{
			var due = invokes.FindAll(i => i.due <= Time.now + 1e-6);
			due.Sort((a, b) => a.due.CompareTo(b.due));
			foreach (Invocation i in due)
			{
				if (!invokes.Contains(i)) continue;
				if (i.owner.destroyed) { invokes.Remove(i); continue; }
				if (!i.owner.go.activeInHierarchy) continue;
				if (i.rate >= 0f) i.due += i.rate; else invokes.Remove(i);
				Call(i.owner, i.name);
			}
		}

		internal static void Hook(Component c, Action hook)
		{
			try { hook(); }
			catch (Exception e) { Report(e); }
		}

		// A message with no argument (lifecycle, Invoke). Returns what the method returned.
		internal static object Call(Component c, string message)
		{
			var mb = c as MonoBehaviour;
			if ((object)mb == null) return null;
			Dictionary<string, MethodInfo> byName;
			Type type = mb.GetType();
			if (!messages.TryGetValue(type, out byName)) messages[type] = byName = new Dictionary<string, MethodInfo>();
			MethodInfo m;
			if (!byName.TryGetValue(message, out m))
			{
				m = null;
				for (Type k = type; m == null && k != typeof(MonoBehaviour) && k != null; k = k.BaseType)
					foreach (MethodInfo x in k.GetMethods(Declared))
						if (x.Name == message && x.GetParameters().Length == 0 && !x.IsGenericMethodDefinition) { m = x; break; }
				byName[message] = m;
			}
			return m == null ? null : Invoke(mb, m, null);
		}

		internal static object Invoke(MonoBehaviour mb, MethodInfo m, object[] args)
		{
			try { return m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null); }
			catch (Exception e) { Report(e); return null; }
		}

		// SendMessage's lookup: a method of that name with 0 or 1 parameter, the most derived class first.
		internal static MethodInfo FindMessage(Type type, string name, object value)
		{
			var key = Tuple.Create(type, name, value == null ? null : value.GetType());
			MethodInfo found;
			if (!sendCache.TryGetValue(key, out found)) sendCache[key] = found = LookUpMessage(type, name, value);
			return found;
		}
		static readonly Dictionary<Tuple<Type, string, Type>, MethodInfo> sendCache = new Dictionary<Tuple<Type, string, Type>, MethodInfo>();
		static MethodInfo LookUpMessage(Type type, string name, object value)
		{
			for (Type k = type; k != typeof(MonoBehaviour) && k != null; k = k.BaseType)
			{
				MethodInfo none = null, one = null;
				foreach (MethodInfo x in k.GetMethods(Declared))
				{
					if (x.Name != name || x.IsGenericMethodDefinition) continue;
					ParameterInfo[] ps = x.GetParameters();
					if (ps.Length == 0) none = none ?? x;
					else if (ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))) one = one ?? x;
				}
				MethodInfo found = value != null ? one ?? none : none ?? one;
				if (found != null) return found;
			}
			return null;
		}

		internal static Type FindType(string name)
		{
			Type found;
			if (types.TryGetValue(name, out found)) return found;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] all;
				try { all = a.GetTypes(); }
				catch (ReflectionTypeLoadException e) { all = e.Types; }
				foreach (Type t in all)
					if (t != null && (t.Name == name || t.FullName == name) && typeof(Component).IsAssignableFrom(t)) { found = t; break; }
				if (found != null) break;
			}
			types[name] = found;
			return found;
		}

		// Reference-type instance fields of a type and its bases (private ones too).
		internal static FieldInfo[] Fields(Type type)
		{
			FieldInfo[] result;
			if (fields.TryGetValue(type, out result)) return result;
			var list = new List<FieldInfo>();
			for (Type k = type; k != null && k != typeof(object); k = k.BaseType)
				foreach (FieldInfo f in k.GetFields(Declared))
					if (!f.FieldType.IsValueType) list.Add(f);
			return fields[type] = list.ToArray();
		}

		static readonly Dictionary<FieldInfo, bool> serialized = new Dictionary<FieldInfo, bool>();
		internal static bool Serialized(FieldInfo f)
		{
			bool yes;
			// Unity also serializes private fields marked [SerializeField]. This check accepts
			// only public fields, so Defaults leaves such private string, array, list and
			// [Serializable] fields null.
			if (!serialized.TryGetValue(f, out yes)) serialized[f] = yes = f.IsPublic && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false);
			return yes;
		}

		internal static bool IsPlainSerializable(Type t)
		{
			return t.IsClass && !t.IsAbstract && !t.IsGenericTypeDefinition && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(t)
				&& !typeof(IEnumerable).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
				&& t.Assembly != typeof(object).Assembly && (t.Namespace == null || !t.Namespace.StartsWith("System"));
		}

		// Unity's serialization defaults: public strings "", arrays and lists empty, [Serializable] plain objects created.
		internal static void Defaults(object obj, int depth)
		{
			if (depth > 7) return;
			foreach (FieldInfo f in Fields(obj.GetType()))
			{
				if (!Serialized(f)) continue;
				Type t = f.FieldType;
				object v = f.GetValue(obj);
				if (v == null)
				{
					try
					{
						if (t == typeof(string)) v = "";
						else if (t.IsArray && t.GetArrayRank() == 1) v = Array.CreateInstance(t.GetElementType(), 0);
						else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(t);
						else if (IsPlainSerializable(t)) v = Activator.CreateInstance(t, true);
					}
					catch (Exception) { v = null; }
					if (v != null) f.SetValue(obj, v);
				}
				if (v != null && IsPlainSerializable(v.GetType())) Defaults(v, depth + 1);
			}
		}
	}
}
