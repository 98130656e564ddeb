// Stand-in for Unity's MonoBehaviour, coroutines and yield instructions (UnityEngine).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Coroutines and Invoke calls are queued in EngineWorld and stepped by phase, while methods
	/// are found by name through reflection.
	/// </summary>
	public class MonoBehaviour : Behaviour
	{

		public Coroutine StartCoroutine(IEnumerator routine) { return Coroutine.Begin(this, routine, null); }
		public Coroutine StartCoroutine_Auto(IEnumerator routine) { return Coroutine.Begin(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = EngineWorld.FindMessage(GetType(), methodName, value);
			object result = m == null ? null : EngineWorld.Invoke(this, m, m.GetParameters().Length == 1 ? new[] { value } : null);
			if (!(result is IEnumerator routine))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return new Coroutine { done = true };
			}
			return Coroutine.Begin(this, routine, methodName);
		}
		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in EngineWorld.coroutines.ToArray())
				if (ReferenceEquals(c.owner, this) && c.name == methodName) c.Kill();
		}

		public void Invoke(string methodName, float time) { EngineWorld.invokes.Add(new EngineWorld.Invocation { owner = this, name = methodName, due = Time.now + time, rate = -1 }); }
		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			EngineWorld.invokes.Add(new EngineWorld.Invocation { owner = this, name = methodName, due = Time.now + time, rate = Math.Max(0f, repeatRate) });
		}
		public void CancelInvoke() { EngineWorld.invokes.RemoveAll(i => ReferenceEquals(i.owner, this)); }
		public void CancelInvoke(string methodName) { EngineWorld.invokes.RemoveAll(i => ReferenceEquals(i.owner, this) && i.name == methodName); }
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	// A running coroutine; also what it waits on. Runs until its owner is destroyed, pauses while the GameObject is inactive.
	public sealed class Coroutine : YieldInstruction
	{
		internal const int NextFrame = 0, Seconds = 1, Fixed = 2, EndOfFrame = 3, Nested = 4, Www = 5;
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string name;
		internal bool done;
		internal int kind, frame;
		internal double until;
		internal object awaited;
		static readonly Dictionary<Type, PropertyInfo> isDoneProps = new Dictionary<Type, PropertyInfo>();

		internal Coroutine() { }

		internal static Coroutine Begin(MonoBehaviour owner, IEnumerator routine, string name)
		{
			var c = new Coroutine { owner = owner, routine = routine, name = name };
			if (routine == null) { c.done = true; return c; }
			EngineWorld.coroutines.Add(c);
			c.Step();
			return c;
		}

		void Step()
		{
			while (!done)
			{
				object y;
				try
				{
					if (!routine.MoveNext()) { Finish(); return; }
					y = routine.Current;
				}
				catch (Exception e) { EngineWorld.Report(e); Finish(); return; }
				frame = Time.frameCount;
				awaited = y;
				if (y is IEnumerator inner) y = awaited = Begin(owner, inner, null);
				if (y is Coroutine nested) { if (nested.done) continue; kind = Nested; return; }
				if (y is WaitForSeconds w) { kind = Seconds; until = Time.now + w.seconds; return; }
				kind = y is WaitForFixedUpdate ? Fixed : y is WaitForEndOfFrame ? EndOfFrame : IsDone(y) != null ? Www : NextFrame;
				return;
			}
		}

		void Finish()
		{
			Kill();
			foreach (Coroutine c in EngineWorld.coroutines.ToArray())
				if (!c.done && c.kind == Nested && ReferenceEquals(c.awaited, this) && !c.owner.destroyed) c.Step();
		}

		internal void Kill()
		{
			done = true;
			EngineWorld.coroutines.Remove(this);
		}

		static bool? IsDone(object o)
		{
			if (o == null) return null;
			PropertyInfo p;
			if (!isDoneProps.TryGetValue(o.GetType(), out p))
			{
				p = o.GetType().GetProperty("isDone", BindingFlags.Public | BindingFlags.Instance);
				if (p != null && p.PropertyType != typeof(bool)) p = null;
				isDoneProps[o.GetType()] = p;
			}
			return p == null ? (bool?)null : (bool)p.GetValue(o);
		}

		// Resumes the coroutines waiting for this phase (NextFrame covers null, WaitForSeconds and WWW).
		internal static void Resume(int phase)
		{
			foreach (Coroutine c in EngineWorld.coroutines.ToArray())
			{
				if (c.done) continue;
				if (c.owner.destroyed) { c.Kill(); continue; }
				// A coroutine of an inactive GameObject is only skipped here and continues when
				// the object becomes active again, whereas Unity stops the coroutines of a
				// deactivated GameObject for good.
				if (!c.owner.go.activeInHierarchy) continue;
				bool ready;
				if (phase != NextFrame) ready = c.kind == phase;
				else if (Time.frameCount <= c.frame) ready = false;
				else if (c.kind == Seconds) ready = Time.now + 1e-6 >= c.until;
				else if (c.kind == Www) ready = IsDone(c.awaited) == true;
				else ready = c.kind == NextFrame;
				if (ready) c.Step();
			}
		}
	}
}
