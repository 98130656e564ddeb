// Stand-in for Unity's Component and Behaviour (UnityEngine): the GameObject's parts, shortcuts, engine hooks.
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;
		internal bool awoken, started;

		public GameObject gameObject { get { return go; } }
		/// <summary>
		/// In Unity every component belongs to a GameObject. This stub also allows one with none:
		/// transform then gives null and the name is kept on the component itself.
		/// </summary>
		public Transform transform { get { return (object)go == null ? null : go.t; } }
		internal override string GetName() { return (object)go == null ? base.GetName() : go.name; }
		internal override void SetName(string value) { if ((object)go == null) base.SetName(value); else go.name = value; }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public bool CompareTag(string tag) { return go.CompareTag(tag); }

		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public Component GetComponent(string type) { return go.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
		public Component[] GetComponents(Type type) { return go.GetComponents(type); }
		public Component GetComponentInChildren(Type type) { return go.GetComponentInChildren(type); }
		public Component[] GetComponentsInChildren(Type type) { return go.GetComponentsInChildren(type, false); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return go.GetComponentsInChildren(type, includeInactive); }

		public Rigidbody rigidbody { get { return go.rigidbody; } }
		public Renderer renderer { get { return go.renderer; } }
		public Animation animation { get { return go.animation; } }
		public AudioSource audio { get { return go.audio; } }
		public Camera camera { get { return go.camera; } }
		public Collider collider { get { return go.collider; } }

		public void SendMessage(string methodName, SendMessageOptions options) { go.SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			go.SendMessage(methodName, value, options);
		}

		// Engine hooks (the player loop calls them on every live component of an active, non-prefab GameObject).
		protected internal virtual void EngineFixedStep(float dt) { }
		protected internal virtual void EngineUpdate(float dt) { }
		protected internal virtual void EngineCloned(Component original) { }
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value) return;
				isEnabled = value;
				if (awoken && EngineWorld.Live(this)) EngineWorld.Call(this, value ? "OnEnable" : "OnDisable");
			}
		}
	}
}
