/*
 * Blends the scene lighting between calm and rage looks each frame, driven by the minotaur's rage
 * value. The calm lights fade from their starting intensity to zero. The rage light rises from
 * zero to its starting intensity. Ambient and window colours blend between their calm and rage
 * settings.
 */
using UnityEngine;

public class LightingManager : MonoBehaviour {
	
	public Light calmLight;
	public Light calmShadowLight;
	public Light rageLight;
	
	public Color calmAmbientLight = new Color(0.5f,0.5f,0.5f,1.0f);
	public Color rageAmbientLight = new Color(0.85f,0.85f,0.85f,1.0f);
	
	public Material windowMaterial;
	public Color calmWindowLight = new Color(1,1,1,1);
	public Color rageWindowLight = new Color(0.94f,0.78f,0.31f,1);

	float calmLightIntensity;
	float rageLightIntensity;
	
	public void Start () {
		calmLight.enabled = true;
		rageLight.enabled = true;
		
		// The intensities set in the scene are read once as the full-strength values, because
		// Update overwrites them every frame.
		calmLightIntensity = calmLight.intensity;
		rageLightIntensity = rageLight.intensity;
	}
	
	public void Update () {
		calmLight.intensity = Mathf.Lerp( calmLightIntensity, 0, RageManager.instance.minotaurRage );
		calmShadowLight.intensity = Mathf.Lerp( calmLightIntensity, 0, RageManager.instance.minotaurRage );
		
		rageLight.intensity = Mathf.Lerp( 0, rageLightIntensity, RageManager.instance.minotaurRage );
		
		RenderSettings.ambientLight = Color.Lerp( calmAmbientLight, rageAmbientLight, RageManager.instance.minotaurRage );
		
		windowMaterial.color = Color.Lerp( calmWindowLight, rageWindowLight, RageManager.instance.minotaurRage );
	}
	
	/// <summary>
	/// Restores the calm window colour so the material is not left tinted once this component
	/// stops.
	/// </summary>
	public void OnDisable () {
		windowMaterial.color = calmWindowLight;
	}
}
