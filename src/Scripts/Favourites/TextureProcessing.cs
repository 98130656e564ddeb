/*
 * Draws full-target quads with cached hidden materials to copy and blend textures. Each public
 * method sets RenderTexture.active to the destination, binds its inputs, and then calls DrawQuad
 * once per material pass under an orthographic projection. The active target is left pointing at
 * the destination afterwards. The blend materials are built together on first use, and the copy
 * material is also built on first use.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class TextureProcessing
{

	static Material[] blendMaterials = null;
	static Material copyMaterial = null;

	public static void  BlendTextures( RenderTexture source, RenderTexture destination, BlendModes mode, float opacity )
	{
		Material m = GetBlendMaterial(mode);

		RenderTexture.active = destination;
		
		// Opacity is clamped to 0..1, so 1.5 draws as 1 and -0.2 as 0. The destination is bound as
		// the original texture and the source as the blended one.
		m.SetFloat( "__Opacity", Mathf.Clamp01( opacity ) );
		m.SetTexture( "__OriginalTexture", destination );
		m.SetTexture( "__BlendTexture", source );
		
		
		GL.PushMatrix();
		GL.LoadOrtho();
		for (int i = 0; i < m.passCount; ++i)
		{
			m.SetPass(i);
			DrawQuad();
		}
		GL.PopMatrix();
	}

	public static void  BlendTextures( Texture2D source, RenderTexture destination, BlendModes mode, float opacity )
	{
		// The Texture2D is first copied into a temporary RenderTexture the size of the
		// destination, because the blend overload above takes RenderTextures. The temporary is
		// released after blending.
		var s = RenderTexture.GetTemporary(destination.width, destination.height);
		CopyTexture(source, s);
		
		BlendTextures(s, destination, mode, opacity);
		RenderTexture.ReleaseTemporary(s);
	}
	
	public static void  CopyTexture( Texture source, RenderTexture destination )
	{
		Material m = GetCopyMaterial();
		RenderTexture.active = destination;
		// The source is handed over as a global shader texture, not as a material property.
		Shader.SetGlobalTexture("__CopyTexture", source);
		
		
		GL.PushMatrix();
		GL.LoadOrtho();
		for (int i = 0; i < m.passCount; ++i)
		{
			m.SetPass(i);
			DrawQuad();
		}
		GL.PopMatrix();
		
	}	

	public static void  BlendTexturesWithMaterial( Material material, RenderTexture source, RenderTexture destination )
	{
		RenderTexture.active = destination;
		// Only _MainTex is set here, so any other inputs must already be on the caller's material.
		material.SetTexture("_MainTex", source);
		
		GL.PushMatrix();
		GL.LoadOrtho();
		for (int i = 0; i < material.passCount; ++i)
		{
			material.SetPass(i);
			DrawQuad();
		}
		GL.PopMatrix();
	}
	
	private static Material GetBlendMaterial( BlendModes mode )
	{
		// The integer value of mode is used directly as the array index, so it must lie within
		// 0..27.
		var a = (int) mode;

		if (blendMaterials != null)
			return blendMaterials[a];	

		var mats = new ArrayList();
		
		mats.Add(new Material(Shader.Find("Hidden/TextureBlend-Normal")));
		mats.Add(new Material(Shader.Find("Hidden/TextureBlend-Lighten")));
		mats.Add(new Material(Shader.Find("Hidden/TextureBlend-Darken")));
		mats.Add(new Material(Shader.Find("Hidden/TextureBlend-Multiply")));
		mats.Add(new Material(Shader.Find("Hidden/TextureBlend-MultiplyDouble")));
		mats.Add(new Material(Shader.Find("Hidden/TextureBlend-Average")));
		mats.Add(new Material(Shader.Find("Hidden/TextureBlend-Add")));
		mats.Add(new Material(Shader.Find("Hidden/TextureBlend-AddSmooth")));
		mats.Add(new Material(Shader.Find("Hidden/TextureBlend-Subtract")));
		mats.Add(new Material(Shader.Find("Hidden/TextureBlend-Difference")));
		mats.Add(new Material(Shader.Find("Hidden/TextureBlend-Negation")));
		mats.Add(new Material(Shader.Find("Hidden/TextureBlend-Screen")));
		mats.Add(new Material(Shader.Find("Hidden/TextureBlend-Exclusion")));
		mats.Add(new Material(Shader.Find("Hidden/TextureBlend-Overlay")));
		mats.Add(new Material(Shader.Find("Hidden/TextureBlend-SoftLight")));
		mats.Add(new Material(Shader.Find("Hidden/TextureBlend-HardLight")));
		mats.Add(new Material(Shader.Find("Hidden/TextureBlend-ColorDodge")));
		mats.Add(new Material(Shader.Find("Hidden/TextureBlend-ColorBurn")));
		mats.Add(new Material(Shader.Find("Hidden/TextureBlend-LinearDodge")));
		mats.Add(new Material(Shader.Find("Hidden/TextureBlend-LinearBurn")));
		mats.Add(new Material(Shader.Find("Hidden/TextureBlend-LinearLight")));
		mats.Add(new Material(Shader.Find("Hidden/TextureBlend-VividLight")));
		mats.Add(new Material(Shader.Find("Hidden/TextureBlend-PinLight")));
		mats.Add(new Material(Shader.Find("Hidden/TextureBlend-HardMix")));
		mats.Add(new Material(Shader.Find("Hidden/TextureBlend-Reflect")));
		mats.Add(new Material(Shader.Find("Hidden/TextureBlend-Glow")));
		mats.Add(new Material(Shader.Find("Hidden/TextureBlend-Phoenix")));
		mats.Add(new Material(Shader.Find("Hidden/TextureBlend-Opacity")));
		
		// Pads the list with Normal materials up to 28 entries if fewer were added, so the array
		// length stays fixed.
		while ( mats.Count != 28 )
			mats.Add(new Material(Shader.Find("Hidden/TextureBlend-Normal")));

		// The cache is filled only once, and later calls return blendMaterials[a] right away.
		blendMaterials = (Material[]) mats.ToArray( typeof(Material) );
		for ( int i = 0, ii = blendMaterials.Length; i < ii; ++i )
		{
			blendMaterials[i].hideFlags = HideFlags.HideAndDontSave;
		}	
		
		return blendMaterials[a];
	}

	private static Material GetCopyMaterial()
	{
		if (copyMaterial != null)
			return copyMaterial;
		
		copyMaterial = new Material(Shader.Find("Hidden/TextureBlend-Copy"));
		copyMaterial.hideFlags = HideFlags.HideAndDontSave;
		
		return copyMaterial;
	}

	private static void  DrawQuad()
	{
		// A unit quad whose texture coordinates match its corners; under GL.LoadOrtho it covers
		// the whole active target.
		GL.Begin(GL.QUADS);
		
		GL.TexCoord2(0, 0);
		GL.Vertex3(0, 0, 0.1f);
		
		GL.TexCoord2(1, 0);
		GL.Vertex3(1, 0, 0.1f);
		
		GL.TexCoord2(1, 1);
		GL.Vertex3(1, 1, 0.1f);
		
		GL.TexCoord2(0, 1);
		GL.Vertex3(0, 1, 0.1f);
		
		GL.End();
	}

	public void  Main(){}
}
