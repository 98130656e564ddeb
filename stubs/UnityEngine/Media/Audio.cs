// Stand-in for Unity's AudioSource and AudioClip (UnityEngine): play state and time kept, each sound played logged as "sound: <clip name>".
using System;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length;

		public AudioClip() { name = ""; }
		// Stand-in convenience for the start: a silent clip with a name and a length in seconds.
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool playOnAwake = true;
		bool playing, started;
		float position;

		public bool isPlaying { get { return playing; } }

		public float time
		{
			get { return position; }
			set { position = clip != null ? Mathf.Clamp(value, 0f, clip.length) : 0f; }
		}

		internal static void Played(AudioClip clip)
		{
			if (clip != null) Host.Print("sound: " + clip.name);
		}

		public void Play()
		{
			started = true;
			if (clip == null) return;
			position = 0f;
			playing = true;
			Played(clip);
		}

		public void Stop() { started = true; playing = false; position = 0f; }

		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (clip == null) { Debug.LogError("PlayOneShot was called with a null AudioClip."); return; }
			Played(clip);
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { PlayClipAtPoint(clip, position, 1f); }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { Played(clip); }

		protected internal override void EngineCloned(Component original)
		{
			started = playing = false;
			position = 0f;
		}

		// Starts a playOnAwake clip on the first frame; advances time; a non-looping clip stops at its end.
		protected internal override void EngineUpdate(float dt)
		{
			if (!started)
			{
				started = true;
				if (playOnAwake && enabled && clip != null && !playing) Play();
			}
			if (!playing) return;
			if (clip == null) { playing = false; position = 0f; return; }
			position += dt * Math.Abs(pitch);
			if (position < clip.length) return;
			if (loop) position = clip.length > 0f ? position % clip.length : 0f;
			else { playing = false; position = 0f; }
		}
	}
}
