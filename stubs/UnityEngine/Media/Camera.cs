// Stand-in for Unity's Camera (UnityEngine): settings kept; each frame an enabled camera "renders" by calling its
// GameObject's OnPreCull/OnPreRender/OnPostRender and the OnRenderImage image effects (through temporary render textures).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float depth;
		public Color backgroundColor = new Color(0.192f, 0.302f, 0.475f, 0.02f);
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public Rect rect = new Rect(0, 0, 1, 1);
		public RenderTexture targetTexture;

		// The first enabled camera tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (Object o in Object.FindObjectsOfType(typeof(Camera)))
				{
					Camera c = o as Camera;
					if (c != null && c.enabled && c.gameObject.CompareTag("MainCamera")) return c;
				}
				return null;
			}
		}

		public float pixelWidth { get { return (targetTexture != null ? targetTexture.width : Screen.width) * rect.width; } }
		public float pixelHeight { get { return (targetTexture != null ? targetTexture.height : Screen.height) * rect.height; } }
		public float aspect { get { return pixelHeight > 0 ? pixelWidth / pixelHeight : 1f; } }

		public void CopyFrom(Camera other)
		{
			fieldOfView = other.fieldOfView; nearClipPlane = other.nearClipPlane;
			depth = other.depth; backgroundColor = other.backgroundColor;
			clearFlags = other.clearFlags; rect = other.rect; targetTexture = other.targetTexture;
			transform.position = other.transform.position;
			transform.rotation = other.transform.rotation;
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			float x = pixelWidth > 0 ? position.x / pixelWidth * 2f - 1f : 0f;
			float y = pixelHeight > 0 ? position.y / pixelHeight * 2f - 1f : 0f;
			float t = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			Vector3 dir = (transform.rotation * new Vector3(x * t * aspect, y * t, 1f)).normalized;
			// Unity starts the ray on the near plane. Here the origin is nearClipPlane along dir,
			// which lies on that plane only at the screen centre.
			return new Ray(transform.position + dir * nearClipPlane, dir);
		}

		/// <summary>
		/// The body is empty here. Unity renders the camera once with the replacement shader; this
		/// stub draws nothing and sends no messages.
		/// </summary>
		public void RenderWithShader(Shader shader, string replacementTag) { }

		// One render: pre-render messages, then the image effects chain into targetTexture (null = the screen).
		public void Render()
		{
			GameObject go = gameObject;
			go.SendMessage("OnPreCull", null, SendMessageOptions.DontRequireReceiver);
			go.SendMessage("OnPreRender", null, SendMessageOptions.DontRequireReceiver);
			go.SendMessage("OnPostRender", null, SendMessageOptions.DontRequireReceiver);
			List<KeyValuePair<Component, MethodInfo>> effects = new List<KeyValuePair<Component, MethodInfo>>();
			Type[] sig = { typeof(RenderTexture), typeof(RenderTexture) };
			foreach (Component c in go.GetComponents(typeof(MonoBehaviour)))
			{
				Behaviour b = c as Behaviour;
				if (b == null || !b.enabled) continue;
				MethodInfo m = c.GetType().GetMethod("OnRenderImage", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, sig, null);
				if (m != null) effects.Add(new KeyValuePair<Component, MethodInfo>(c, m));
			}
			if (effects.Count == 0) return;
			int w = Math.Max((int)pixelWidth, 1), h = Math.Max((int)pixelHeight, 1);
			RenderTexture source = RenderTexture.GetTemporary(w, h, 24);
			for (int i = 0; i < effects.Count; i++)
			{
				bool last = i == effects.Count - 1;
				RenderTexture dest = last ? targetTexture : RenderTexture.GetTemporary(w, h, 24);
				try { effects[i].Value.Invoke(effects[i].Key, new object[] { source, dest }); }
				catch (TargetInvocationException e) { Debug.LogError(e.InnerException != null ? e.InnerException.ToString() : e.ToString()); }
				RenderTexture.ReleaseTemporary(source);
				source = dest;
			}
			RenderTexture.active = null;
		}

		/// <summary>
		/// Host.Frame calls this after Update and before LateUpdate, one camera at a time in
		/// creation order. Unity renders after LateUpdate and orders cameras by depth.
		/// </summary>
		protected internal override void EngineUpdate(float dt)
		{
			if (enabled) Render();
		}
	}
}
