/*
 * Blurs a RenderTexture in place and caches hidden materials per shader. BlurRenderTexture
 * downsamples into a quarter-size temporary buffer and runs the four-tap cone pass back and forth
 * between two such buffers. It then copies the last result over the input and releases both
 * buffers. The GL helpers draw a full-target quad with offset texture coordinates for each
 * material pass.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class PostProcessingHelper
{
	private static Material blurMaterial;

	static Hashtable compositeMaterials = new Hashtable();

	public static Material GetMaterial( Shader shader )
	{
		// One Material per shader is kept for the life of the program, and HideAndDontSave keeps
		// it out of the hierarchy and out of scene saves.
		if (compositeMaterials[shader] == null)
		{
			var m = new Material(shader);
			m.hideFlags = HideFlags.HideAndDontSave;
			compositeMaterials.Add(shader, m);
		}
		
		return (Material) compositeMaterials[shader];
	}

	public static void BlurRenderTexture( RenderTexture image, int iterations, float spread )
	{
		// Each buffer is a quarter of the size in each direction, so 640x480 gives 160x120 and the
		// blur works on a sixteenth of the pixels.
		var buffer1 = RenderTexture.GetTemporary( image.width / 4, image.height / 4 );
		var buffer2 = RenderTexture.GetTemporary( image.width / 4, image.height / 4 );

		// Created on first use. DownSample4x and FourTapCone both read blurMaterial, so they rely
		// on this having run.
		if (blurMaterial == null) 
		{
			blurMaterial = new Material( Shader.Find("Hidden/BlurConeTap") );
			blurMaterial.hideFlags = HideFlags.HideAndDontSave;
		}
		
		DownSample4x( image, buffer1 );
		bool outputToRt = true;
		
		for(int i = 0; i < iterations; i++)
		{
			if( outputToRt )
			{
				FourTapCone( buffer1, buffer2, i, spread );
			}
			else
			{
				FourTapCone( buffer2, buffer1, i, spread );
			}			
			outputToRt = !outputToRt;
		}
		
		// outputToRt is true when the newest result sits in buffer1. With 0 iterations that is the
		// downsampled image; with 1 iteration the flag is false and buffer2 holds the result.
		if( outputToRt )
		{
			TextureProcessing.CopyTexture( buffer1, image );
		}
		else
		{	
			TextureProcessing.CopyTexture( buffer2, image );
		}
		
		RenderTexture.ReleaseTemporary( buffer1 );
		RenderTexture.ReleaseTemporary( buffer2 );
	}

	static void  DownSample4x( RenderTexture source, RenderTexture dest )
	{
		RenderTexture.active = dest;
		source.SetGlobalShaderProperty("__RenderTex");
		
		float off = 1f / source.width;
		float off2 = 1f / source.height;
		
		GL.PushMatrix();
		GL.LoadOrtho();	
		for( int i = 0, ii = blurMaterial.passCount; i < ii; ++i )
		{
			blurMaterial.SetPass(i);
			Render4TapQuad( off, off2, i );
		}
		GL.PopMatrix();
	}

	static void  FourTapCone( RenderTexture source, RenderTexture dest, int iteration, float blurSpread )
	{
		RenderTexture.active = dest;
		source.SetGlobalShaderProperty("__RenderTex");
		
		// The offset grows with each iteration: width 160, iteration 2 and spread 0.6 give (0.5 +
		// 1.2) / 160, about 0.0106 in UV units.
		float off = (0.5f + (iteration * blurSpread)) / source.width;
		float off2 = (0.5f + (iteration * blurSpread)) / source.height;
		
		GL.PushMatrix();
		GL.LoadOrtho();						
		for( int i = 0, ii = blurMaterial.passCount; i < ii; ++i )
		{
			blurMaterial.SetPass(i);
			Render4TapQuad( off, off2, i );
		}		
		GL.PopMatrix();
	}
	
	static void  Render4TapQuad( float offsetX, float offsetY, int pass )
	{
		GL.Begin(GL.QUADS);
		Set4TexCoords(0, 0, offsetX, offsetY, pass);
		GL.Vertex3(0, 0, 0.1f);

		Set4TexCoords(1, 0, offsetX, offsetY, pass);
		GL.Vertex3(1, 0, 0.1f);

		Set4TexCoords(1, 1, offsetX, offsetY, pass);
		GL.Vertex3(1, 1, 0.1f);

		Set4TexCoords(0, 1, offsetX, offsetY, pass);
		GL.Vertex3(0, 1, 0.1f);
		
		GL.End();
	}


	static void  Set4TexCoords( float x, float y, float offsetX, float offsetY, object pass )
	{
		// A one-pass shader gets all four diagonal taps on texture units 0 to 3, and a two-pass
		// shader gets two taps per pass. Any other pass count sets no coordinates.
		if( blurMaterial.passCount == 1 ) //one-pass shader
		{
			GL.MultiTexCoord2(0, x - offsetX, y - offsetY);
			GL.MultiTexCoord2(1, x + offsetX, y - offsetY);
			GL.MultiTexCoord2(2, x + offsetX, y + offsetY);
			GL.MultiTexCoord2(3, x - offsetX, y + offsetY);
			
		}
		else if( blurMaterial.passCount == 2 ) //two-pass shader
		{
			if (pass.Equals(0))
			{
				GL.MultiTexCoord2(0, x - offsetX, y - offsetY);
				GL.MultiTexCoord2(1, x + offsetX, y - offsetY);
			}
			else if (pass.Equals(1))
			{
				GL.MultiTexCoord2(0, x + offsetX, y + offsetY);
				GL.MultiTexCoord2(1, x - offsetX, y + offsetY);			
			}
		}
	}

	public void  Main(){}
}
