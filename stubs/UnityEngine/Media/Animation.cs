// Stand-in for Unity's legacy Animation (UnityEngine): named states with time, speed, weight and wrap mode,
// Play/CrossFade/Stop, time advanced each frame; nothing is posed.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	public class AnimationClip : Object
	{
		/// <summary>
		/// A plain writable field in this stub, unlike Unity, where AnimationClip.length is a
		/// read-only property taken from the clip's own data.
		/// </summary>
		public float length;
		public WrapMode wrapMode;

		public AnimationClip() { name = ""; }
		// Stand-in convenience for the start: a clip with a name and a length in seconds.
		public AnimationClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public float speed = 1f;
		public WrapMode wrapMode;
		public float time;
		public float weight;
		public bool enabled;
		public int layer;
		internal float targetWeight, fadeRate;
		internal bool stopWhenFaded;

		public float length { get { return clip != null ? clip.length : 0f; } }

		internal void Halt() { enabled = false; time = 0f; weight = 0f; fadeRate = 0f; stopWhenFaded = false; }

		internal void FadeTo(float target, float fadeLength, bool stop)
		{
			targetWeight = target;
			stopWhenFaded = stop;
			if (fadeLength <= 0f) { weight = target; fadeRate = 0f; if (stop && target <= 0f) Halt(); }
			else fadeRate = 1f / fadeLength;
		}

		internal AnimationState Copy() { return (AnimationState)MemberwiseClone(); }
	}

	public class Animation : Behaviour, IEnumerable
	{
		List<AnimationState> states = new List<AnimationState>();
		WrapMode mode;
		bool started;
		public AnimationClip clip;
		public bool playAutomatically = true;

		public WrapMode wrapMode
		{
			get { return mode; }
			set { mode = value; foreach (AnimationState s in states) s.wrapMode = value; }
		}

		public AnimationState this[string name]
		{
			get
			{
				foreach (AnimationState s in states) if (s.name == name) return s;
				return null;
			}
		}

		public IEnumerator GetEnumerator() { return new List<AnimationState>(states).GetEnumerator(); }

		public void AddClip(AnimationClip clip, string newName)
		{
			if (clip == null) return;
			AnimationState s = this[newName];
			if (s == null) { s = new AnimationState { name = newName }; states.Add(s); }
			s.clip = clip;
			s.wrapMode = clip.wrapMode != WrapMode.Default ? clip.wrapMode : mode;
		}

		public bool isPlaying { get { foreach (AnimationState s in states) if (s.enabled) return true; return false; } }
		public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.enabled; }

		AnimationState Find(string name)
		{
			AnimationState s = this[name];
			if (s == null) Debug.LogWarning("The animation state " + name + " could not be played because it couldn't be found!");
			return s;
		}

		AnimationState DefaultState()
		{
			if (clip == null) return null;
			foreach (AnimationState s in states) if (s.clip == clip) return s;
			AddClip(clip, clip.name);
			return this[clip.name];
		}

		public bool Play() { return Play(PlayMode.StopSameLayer); }
		public bool Play(PlayMode mode) { AnimationState s = DefaultState(); return s != null && Play(s.name, mode); }
		public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }
		// Starts the state at full weight (not rewound when already playing) and stops the others.
		public bool Play(string animation, PlayMode mode)
		{
			AnimationState target = Find(animation);
			if (target == null) return false;
			foreach (AnimationState s in states)
				if (s != target && (mode == PlayMode.StopAll || s.layer == target.layer)) s.Halt();
			target.enabled = true;
			target.FadeTo(1f, 0f, false);
			return true;
		}

		public void CrossFade(string animation) { CrossFade(animation, 0.3f, PlayMode.StopSameLayer); }
		public void CrossFade(string animation, float fadeLength) { CrossFade(animation, fadeLength, PlayMode.StopSameLayer); }
		// Fades the state in and the others out over fadeLength; those faded out stop.
		public void CrossFade(string animation, float fadeLength, PlayMode mode)
		{
			AnimationState target = Find(animation);
			if (target == null) return;
			foreach (AnimationState s in states)
				if (s != target && s.enabled && (mode == PlayMode.StopAll || s.layer == target.layer)) s.FadeTo(0f, fadeLength, true);
			target.enabled = true;
			target.FadeTo(1f, fadeLength, false);
		}

		public void Stop() { foreach (AnimationState s in states) s.Halt(); }
		public void Stop(string name) { AnimationState s = this[name]; if (s != null) s.Halt(); }

		// Plays the default clip on the first frame when playAutomatically; advances times and fades;
		// a state that does not loop stops at its end.
		protected internal override void EngineUpdate(float dt)
		{
			if (!started)
			{
				started = true;
				if (playAutomatically && clip != null && !isPlaying) Play();
			}
			if (!enabled) return;
			foreach (AnimationState s in states)
			{
				if (!s.enabled) continue;
				s.time += dt * s.speed;
				if (s.fadeRate > 0f)
				{
					s.weight = Mathf.MoveTowards(s.weight, s.targetWeight, s.fadeRate * dt);
					if (s.weight == s.targetWeight)
					{
						s.fadeRate = 0f;
						if (s.stopWhenFaded && s.weight <= 0f) { s.Halt(); continue; }
					}
				}
				WrapMode w = s.wrapMode;
				if ((w == WrapMode.Default || w == WrapMode.Once) && (s.speed >= 0f ? s.time >= s.length : s.time <= 0f))
					s.Halt();
			}
		}

		protected internal override void EngineCloned(Component original)
		{
			List<AnimationState> copy = new List<AnimationState>();
			foreach (AnimationState s in states) copy.Add(s.Copy());
			states = copy;
			started = false;
		}
	}
}
