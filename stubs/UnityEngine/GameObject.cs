// Stand-in for Unity's GameObject (UnityEngine): components, tags, activation, Find*, SendMessage.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public sealed class GameObject : Object
	{
		internal List<Component> comps = new List<Component>();
		internal Transform t;
		internal bool prefab, keep, selfActive = true;
		string tagName = "Untagged";
		/// <summary>
		/// Any int is accepted here; Unity reports an error when the layer is set outside 0..31.
		/// </summary>
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			EngineWorld.objects.Add(this);
			t = new Transform();
			Attach(t);
		}
		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (Type type in components) AddComponent(type);
		}

		public Transform transform { get { return t; } }
		public GameObject gameObject { get { return this; } }
		public string tag { get { return tagName; } set { tagName = value ?? "Untagged"; } }
		public bool CompareTag(string tag) { return tagName == tag; }

		public bool activeInHierarchy
		{
			get { return selfActive && ((object)t.parentT == null || t.parentT.go.activeInHierarchy); }
		}
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
		public void SetActive(bool value)
		{
			if (selfActive == value) return;
			var tree = new List<GameObject>();
			Subtree(tree);
			var before = tree.ConvertAll(g => g.activeInHierarchy);
			selfActive = value;
			for (int i = 0; i < tree.Count; i++)
				if (before[i] != tree[i].activeInHierarchy && !tree[i].prefab)
					foreach (Component c in tree[i].comps.ToArray())
					{
						if (value) { if (!c.awoken) EngineWorld.Wake(c); else EngineWorld.Enable(c, true); }
						else if (c.awoken) EngineWorld.Enable(c, false);
					}
		}
		internal void Subtree(List<GameObject> into)
		{
			into.Add(this);
			foreach (Transform child in t.children) child.go.Subtree(into);
		}

		internal void Attach(Component c)
		{
			c.go = this;
			comps.Add(c);
			EngineWorld.components.Add(c);
		}

		public Component AddComponent(Type componentType)
		{
			if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
			{
				Debug.LogError("AddComponent: not a component type: " + componentType);
				return null;
			}
			foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type need in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
					if (need != null && !need.IsAbstract && GetComponent(need) == null) AddComponent(need);
			var c = (Component)Activator.CreateInstance(componentType, true);
			if (componentType.Assembly != typeof(Object).Assembly) EngineWorld.Defaults(c, 0);
			Attach(c);
			EngineWorld.Wake(c);
			return c;
		}
		public Component AddComponent(string className)
		{
			Type type = EngineWorld.FindType(className);
			if (type == null) { Debug.LogError("AddComponent: no component class named " + className); return null; }
			return AddComponent(type);
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in comps)
				if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public Component GetComponent(string type)
		{
			Type found = EngineWorld.FindType(type);
			return found == null ? null : GetComponent(found);
		}
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component[] GetComponents(Type type)
		{
			var list = new List<Component>();
			foreach (Component c in comps)
				if (!c.destroyed && type.IsInstanceOfType(c)) list.Add(c);
			return ToArray(list, type);
		}
		public Component GetComponentInChildren(Type type)
		{
			Component[] all = GetComponentsInChildren(type);
			return all.Length > 0 ? all[0] : null;
		}
		public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			var list = new List<Component>();
			InChildren(type, includeInactive, list);
			return ToArray(list, type);
		}
		void InChildren(Type type, bool includeInactive, List<Component> into)
		{
			if (!includeInactive && !activeInHierarchy) return;
			foreach (Component c in comps)
				if (!c.destroyed && type.IsInstanceOfType(c)) into.Add(c);
			foreach (Transform child in t.children) child.go.InChildren(type, includeInactive, into);
		}
		internal static Component[] ToArray(List<Component> list, Type type)
		{
			Component[] arr = typeof(Component).IsAssignableFrom(type) ? (Component[])Array.CreateInstance(type, list.Count) : new Component[list.Count];
			list.CopyTo(arr);
			return arr;
		}

		public Rigidbody rigidbody { get { return GetComponent(typeof(Rigidbody)) as Rigidbody; } }
		public Renderer renderer { get { return GetComponent(typeof(Renderer)) as Renderer; } }
		public Animation animation { get { return GetComponent(typeof(Animation)) as Animation; } }
		public AudioSource audio { get { return GetComponent(typeof(AudioSource)) as AudioSource; } }
		public Camera camera { get { return GetComponent(typeof(Camera)) as Camera; } }
		public Collider collider { get { return GetComponent(typeof(Collider)) as Collider; } }

		// Every MonoBehaviour here with a method of that name taking 0 or 1 argument (coroutines are started).
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			foreach (Component c in comps.ToArray())
			{
				var mb = c as MonoBehaviour;
				if (mb == null || c.destroyed) continue;
				MethodInfo m = EngineWorld.FindMessage(mb.GetType(), methodName, value);
				if (m == null) continue;
				received = true;
				object result = EngineWorld.Invoke(mb, m, m.GetParameters().Length == 1 ? new[] { value } : null);
				if (result is System.Collections.IEnumerator routine) mb.StartCoroutine(routine);
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		static bool Findable(GameObject g) { return !g.destroyed && !g.prefab && g.activeInHierarchy; }
		public static GameObject Find(string name)
		{
			string[] parts = name.Trim('/').Split(new[] { '/' }, 2);
			foreach (GameObject g in EngineWorld.objects)
				if (Findable(g) && g.name == parts[0] && (!name.StartsWith("/") || (object)g.t.parentT == null))
				{
					if (parts.Length == 1) return g;
					Transform found = g.t.Find(parts[1]);
					if (found != null && found.go.activeInHierarchy) return found.go;
				}
			return null;
		}
		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		/// <summary>
		/// Any tag string is accepted, and one that is not defined simply matches nothing and gives
		/// null, unlike Unity, which throws for a tag that is not defined.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject g in EngineWorld.objects)
				if (Findable(g) && g.tagName == tag) return g;
			return null;
		}
		/// <summary>
		/// An undefined tag gives an empty array here; Unity throws instead.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return EngineWorld.objects.FindAll(g => Findable(g) && g.tagName == tag).ToArray();
		}
	}
}
