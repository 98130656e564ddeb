/*
 * Stacks optional full-screen effects on its camera in two phases each frame. OnPreCull renders
 * the needed scene passes through a hidden, disabled copy of the camera, each with a replacement
 * shader into its own temporary render texture. OnRenderImage composites x-ray, edge detection,
 * glow, depth of field, screen blur and texture blend onto source in that order. It then copies
 * the result to destination and releases the pass textures.
 */
using UnityEngine;
using System;

[Serializable]
[ExecuteInEditMode]
public class PostProcessing : MonoBehaviour 
{
	public bool renderDepthMap = false;
	public bool xrayEffect = false;
	public XRayOptions xrayOptions;
	public bool edgeDetectionEffect = false;
	public EdgeDetectionOptions edgeDetectionOptions;
	public bool glowEffect = false;
	public GlowOptions glowOptions;
	public bool depthOfFieldEffect = false;
	public DepthOfFieldOptions depthOfFieldOptions;
	public bool screenBlurEffect = false;
	public ScreenBlurOptions screenBlurOptions;
	public bool textureBlendEffect = false;
	public TextureBlendOptions textureBlendOptions;

	private RenderTexture xrayRenderTexture = null;
	private RenderTexture depthRenderTexture = null;
	private RenderTexture dofRenderTexture = null;
	private RenderTexture normalsRenderTexture = null;
	private RenderTexture glowRenderTexture = null;
	GameObject shaderCamera = null;
	
	public void Start()
	{
		// Without image effects or render textures the component switches itself off. Otherwise it
		// only drops the float depth map when ARGBFloat is unsupported.
		if (!SystemInfo.supportsImageEffects || !SystemInfo.supportsRenderTextures)
			enabled = false;
		
		else if (!SystemInfo.SupportsRenderTextureFormat(RenderTextureFormat.ARGBFloat))
				renderDepthMap = false;
	}
	
	public void OnPreCull ()
	{
		if (!enabled)
			return;
		
		// Releases textures left over from a frame whose OnRenderImage did not run, so they don't
		// pile up.
		CleanRenderTextures();
		
		// Screen blur and texture blend work only on the final image, so they need no pass here.
		bool wantEffect = depthOfFieldEffect || edgeDetectionEffect || glowEffect || 
			(xrayEffect && xrayOptions.ramp != null) || renderDepthMap;
		
		if (!wantEffect)
			return;
		
		if (!shaderCamera)
		{
			shaderCamera = new GameObject("ShaderCamera", typeof(Camera));
			// Disabled so it renders only on the explicit RenderWithShader calls below, and hidden
			// and not saved with the scene.
			shaderCamera.camera.enabled = false;
			shaderCamera.hideFlags = HideFlags.HideAndDontSave;
		}
		
		Camera cam = shaderCamera.camera;
		// Copied again every frame so each pass sees the main camera's current view. Each pass
		// then overrides background, clearing and target.
		cam.CopyFrom(camera);
		
		if (renderDepthMap)
		{
			depthRenderTexture = RenderTexture.GetTemporary(
				(int)camera.pixelWidth, 
				(int)camera.pixelHeight, 
				24,
				RenderTextureFormat.ARGBFloat);
			
			cam.backgroundColor = new Color(1f,1f,1f,1f);
			cam.clearFlags = CameraClearFlags.SolidColor;
			cam.targetTexture = depthRenderTexture;
			// The depth texture and its pixel size go out as shader globals, so any material can
			// read them this frame.
			Shader.SetGlobalTexture( "_GlobalDepthTexture", depthRenderTexture);
			Shader.SetGlobalVector("_GlobalDepthTextureSize", new Vector4(depthRenderTexture.width, depthRenderTexture.height, 0,0));
			cam.RenderWithShader(Shader.Find("Hidden/Depth Replace"), "RenderType");
		}
		
		if (xrayEffect && xrayOptions.ramp != null)
		{
			xrayRenderTexture = RenderTexture.GetTemporary(
				(int)camera.pixelWidth, 
				(int)camera.pixelHeight, 
				0);
			
			cam.backgroundColor = new Color(0f,0f,0f,1f);
			cam.clearFlags = CameraClearFlags.SolidColor;
			cam.targetTexture = xrayRenderTexture;
			Shader.SetGlobalTexture( "_XRay_RampTex", xrayOptions.ramp );
			Shader.SetGlobalColor( "_XRay_Color", xrayOptions.color );
			cam.RenderWithShader(Shader.Find("Hidden/XRay Replace"), "RenderType");
		}
		
		if (edgeDetectionEffect)
		{
			normalsRenderTexture = RenderTexture.GetTemporary(
				(int)camera.pixelWidth, 
				(int)camera.pixelHeight, 
				16);
			
			cam.backgroundColor = new Color(1f,1f,1f,1f);
			cam.clearFlags = CameraClearFlags.SolidColor;
			cam.targetTexture = normalsRenderTexture;
			Shader.SetGlobalFloat( "_Depth_Multiplier", edgeDetectionOptions.depthMultiplier );
			cam.RenderWithShader(Shader.Find("Hidden/Edge Detection Replace"), "RenderType");
		}
		
		if (glowEffect)
		{
			glowRenderTexture = RenderTexture.GetTemporary(
				(int)camera.pixelWidth, 
				(int)camera.pixelHeight, 
				0);
			
			cam.backgroundColor = new Color(0f,0f,0f,0f);
			cam.clearFlags = CameraClearFlags.SolidColor;
			cam.targetTexture = glowRenderTexture;
			Shader.SetGlobalColor("_Glow_Color", glowOptions.color);
			// Uses the RenderEffect tag, so only objects whose shaders carry that tag draw into
			// the glow pass, over a transparent black background.
			cam.RenderWithShader(Shader.Find("Hidden/Glow Replace"), "RenderEffect");
		}
		
		if (depthOfFieldEffect)
		{
			dofRenderTexture = RenderTexture.GetTemporary(
				(int)camera.pixelWidth, 
				(int)camera.pixelHeight, 
				16);
			
			cam.backgroundColor = new Color(1f,1f,1f,1f);
			cam.clearFlags = CameraClearFlags.SolidColor;
			cam.targetTexture = dofRenderTexture;
			// Packs focal distance and range, each with its reciprocal. With distance 10 and range
			// 5 the vector is (10, 0.1, 5, 0.2).
			Shader.SetGlobalVector("_FocalParams", 
				new Vector4(depthOfFieldOptions.focalDistance, 
				            1f/depthOfFieldOptions.focalDistance, 
				            depthOfFieldOptions.focalRange, 
				            1f/depthOfFieldOptions.focalRange ));
			cam.RenderWithShader(Shader.Find("Hidden/DOF Replace"), "RenderType");
		}
	}
	
	// Called by the camera to apply the image effect
	public void OnRenderImage (RenderTexture source, RenderTexture destination)
	{
		if (!enabled)
			return;
		
		Material mat = null;
		
		// Matches the pre-pass condition, so xrayRenderTexture was rendered this frame whenever
		// this blend runs.
		if (xrayEffect && xrayOptions.ramp != null)
			TextureProcessing.BlendTextures( xrayRenderTexture, source, BlendModes.Normal, xrayOptions.amount );
		
		if (edgeDetectionEffect)
		{
			mat = PostProcessingHelper.GetMaterial(Shader.Find("Hidden/Edge Detection Composite"));
			mat.SetColor( "_Edge_Color", edgeDetectionOptions.color );
			// The four thresholds travel packed in one vector: min and max depth, then min and max
			// normals.
			mat.SetVector( "_Edge_Settings", new Vector4(
				edgeDetectionOptions.minDepthThreshold, 
				edgeDetectionOptions.maxDepthThreshold, 
				edgeDetectionOptions.minNormalsThreshold, 
				edgeDetectionOptions.maxNormalsThreshold ));
			mat.SetTexture("_NormalsTexture", normalsRenderTexture);
			TextureProcessing.BlendTexturesWithMaterial( mat, source, source );
		}
		
		if (glowEffect)
		{
			// The glow texture is blurred in place, then added to the image at full strength.
			PostProcessingHelper.BlurRenderTexture( 
				glowRenderTexture, 
				glowOptions.iterations, 
				glowOptions.spread );
			TextureProcessing.BlendTextures( glowRenderTexture, source, BlendModes.Add, 1.0f );
		}
		
		if (depthOfFieldEffect)
		{
			RenderTexture blurTexNear = RenderTexture.GetTemporary(
				source.width, 
				source.height, 
				0);
			RenderTexture blurTexFar = RenderTexture.GetTemporary(
				source.width, 
				source.height, 
				0);
			
			// Near and far each get their own copy of the image. When an iteration count is 0,
			// that copy stays sharp.
			TextureProcessing.CopyTexture( source, blurTexNear );
			if (depthOfFieldOptions.iterationsNear > 0)
				PostProcessingHelper.BlurRenderTexture( 
					blurTexNear, 
					depthOfFieldOptions.iterationsNear, 
					depthOfFieldOptions.spread );
			
			TextureProcessing.CopyTexture( source, blurTexFar );
			if (depthOfFieldOptions.iterationsFar > 0)
				PostProcessingHelper.BlurRenderTexture( 
					blurTexFar, 
					depthOfFieldOptions.iterationsFar, 
					depthOfFieldOptions.spread );
			
			// The composite gets both blurred copies plus the focus depth pass, and writes back
			// into source.
			mat = PostProcessingHelper.GetMaterial(Shader.Find("Hidden/DOF Composite"));
			mat.SetTexture( "_BlurTex1", blurTexNear );
			mat.SetTexture( "_BlurTex2", blurTexFar );
			mat.SetTexture( "_DepthTex", dofRenderTexture ); 
			TextureProcessing.BlendTexturesWithMaterial( mat, source, source );
			
			RenderTexture.ReleaseTemporary(blurTexNear);
			RenderTexture.ReleaseTemporary(blurTexFar);
		}
		
		// amount is the blend weight of the blurred copy, and MainGameplayCamera drives it from
		// rage.
		if (screenBlurEffect && screenBlurOptions.iterations > 0)
		{
			RenderTexture blurTex = RenderTexture.GetTemporary(
				source.width, 
				source.height, 
				0);
			
			TextureProcessing.CopyTexture( source, blurTex );
			PostProcessingHelper.BlurRenderTexture( 
				blurTex, 
				screenBlurOptions.iterations, 
				screenBlurOptions.spread );
			TextureProcessing.BlendTextures( blurTex, source, BlendModes.Normal, screenBlurOptions.amount );
			
			RenderTexture.ReleaseTemporary(blurTex);
		}
		
		if (textureBlendEffect)
		{
			RenderTexture tempLayerTex = RenderTexture.GetTemporary(
				(int)camera.pixelWidth, 
				(int)camera.pixelHeight, 
				0);
			RenderTexture.active = tempLayerTex;
			// Fills the layer with the tint, then multiplies in the optional texture. The tint's
			// alpha becomes the layer's opacity on the image.
			GL.Clear(true, true, textureBlendOptions.textureTint);
			
			if (textureBlendOptions.texture)
				TextureProcessing.BlendTextures(textureBlendOptions.texture, tempLayerTex, BlendModes.Multiply, 1.0f);
			
			TextureProcessing.BlendTextures(tempLayerTex, source, textureBlendOptions.blendMode, textureBlendOptions.textureTint.a);
			
			RenderTexture.ReleaseTemporary(tempLayerTex);
		}

		// Every effect above wrote into source, so this copy is what the camera outputs.
		TextureProcessing.CopyTexture(source, destination);

		// The pass textures are used only this frame, so they are released right away.
		CleanRenderTextures();
	}
	
	public void OnDisable ()
	{
		// Disabling also destroys the hidden camera, and OnPreCull recreates it when it is next
		// needed.
		CleanResources();
	}
	
	private void CleanResources ()
	{
		if (shaderCamera)
			DestroyImmediate(shaderCamera);
		
		CleanRenderTextures();
	}
	
	private void CleanRenderTextures ()
	{
		// X-Ray
		if (xrayRenderTexture != null) {
			// Each field is set to null after release, so a later call from OnPreCull or OnDisable
			// does not release it twice.
			RenderTexture.ReleaseTemporary(xrayRenderTexture);
			xrayRenderTexture = null;
		}
		
		// Depth Map
		if (depthRenderTexture != null) {
			RenderTexture.ReleaseTemporary(depthRenderTexture);
			depthRenderTexture = null;
		}
		
		// DOF Depth Render
		if (dofRenderTexture != null) {
			RenderTexture.ReleaseTemporary(dofRenderTexture);
			dofRenderTexture = null;
		}
		
		// Normals
		if (normalsRenderTexture != null) {
			RenderTexture.ReleaseTemporary(normalsRenderTexture);
			normalsRenderTexture = null;
		}
		
		// Glow
		if (glowRenderTexture != null) {
			RenderTexture.ReleaseTemporary(glowRenderTexture);
			glowRenderTexture = null;
		}
	}
}
