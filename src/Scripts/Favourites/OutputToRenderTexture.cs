/*
 * Mirrors the camera's rendered image into an optional RenderTexture and still passes the image on
 * to the screen.
 */
using System;
using UnityEngine;

[RequireComponent(typeof( Camera ))]
[ExecuteInEditMode()]
[Serializable]
public class OutputToRenderTexture : MonoBehaviour
{
	public RenderTexture output;

	public OutputToRenderTexture()
	{
	}
	
	public void  Awake()
	{
		// The output is resized to the camera's pixel size only once, in Awake. Later camera size
		// changes are not followed.
		if ( (output) && ((output.width != camera.pixelWidth) || (output.height != camera.pixelHeight)) ) 
		{
			output.width = (int)camera.pixelWidth;
			output.height = (int)camera.pixelHeight;
			output.isPowerOfTwo = false;
		}
	}
	
	public void  OnRenderImage( RenderTexture source, RenderTexture destination )
	{
		if (output)
			TextureProcessing.CopyTexture(source, output);

		TextureProcessing.CopyTexture(source, destination);
	}

	public void  Main(){}
}
