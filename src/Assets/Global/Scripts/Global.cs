using UnityEngine;
using System.Collections;

// The persistent game settings and the flow between levels.
[System.Serializable]
[AddComponentMenu("Global/Global")]
public class Global : MonoBehaviour {
	
	public bool debug = false;
	public bool muteSound = false;
	public bool muteMusic = false;
	public GUISkin defaultSkin;
	public string gameVersion = "";
	public EnumBuildTarget build = EnumBuildTarget.Evvivan;
	
	public static Global instance;
	public static Global use;
	
	// Frame time that ignores Time.timeScale.
	public static float realDeltaTime = 0;
	private float lastRealTime = 0;
	
	// The scenes draw their GUI in a 1000x750 layout: this scales it to the screen.
	public Matrix4x4 guiMatrix {
		get { return Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(Screen.width / 1000f, Screen.height / 750f, 1)); }
	}
	
	/// <summary>
	/// A copy from a later scene load destroys itself. The object is unparented because
	/// DontDestroyOnLoad only keeps root objects.
	/// </summary>
	public void Awake() {
		if (instance) {
			Destroy(gameObject);
			return;
		}
		instance = this;
		use = this;
		transform.parent = null;
		DontDestroyOnLoad(gameObject);
		lastRealTime = Time.realtimeSinceStartup;
	}
	
	public void Update() {
		// Measured once per frame, and still advances while Time.timeScale is 0.
		realDeltaTime = Time.realtimeSinceStartup - lastRealTime;
		lastRealTime = Time.realtimeSinceStartup;
	}
	
	public IEnumerator WaitForRealSeconds(float seconds) {
		float end = Time.realtimeSinceStartup + seconds;
		while (Time.realtimeSinceStartup < end)
			yield return null;
	}
	
	public IEnumerator StreamLevel(int level) {
		// Waits until the streamed level data is available, so LoadLevel does not fail.
		while (!Application.CanStreamedLevelBeLoaded(level))
			yield return null;
		Application.LoadLevel(level);
	}
	
	public void FlowLogin(bool logout) {
		// Read by the next EvvivanLogin.Start, which then clears the stored login.
		EvvivanLogin.forceLogout = logout;
		StartCoroutine(StreamLevel((int)Levels.Login));
	}
	
	public void FlowTitle() {
		StartCoroutine(StreamLevel((int)Levels.Title));
	}
	
	// A new game, as "Play Again" after a week.
	public void FlowGame() {
		Game.instance.GameOver_PlayAgain();
	}
}
