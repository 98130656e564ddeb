// Stand-in for Unity's Texture, Texture2D and RenderTexture (UnityEngine): sizes and pixels kept, nothing drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Textures keep their size, format and pixels in memory, and no data ever reaches a GPU,
	/// unlike Unity.
	/// </summary>
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12 }

	public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, RGB565 = 4, ARGB4444 = 5, ARGB1555 = 6, Default = 7, ARGBFloat = 11 }

	public class Texture : Object
	{
		int w, h;
		public virtual int width { get { return w; } set { w = value; } }
		public virtual int height { get { return h; } set { h = value; } }
	}

	public class Texture2D : Texture
	{
		Color[] pixels;
		internal byte[] imageBytes;      // encoded image (LoadImage, WWW.texture)
		public TextureFormat format;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			Resize(width, height, format, mipmap);
		}

		public bool Resize(int width, int height, TextureFormat format, bool hasMipMap)
		{
			base.width = Math.Max(width, 0);
			base.height = Math.Max(height, 0);
			this.format = format;
			pixels = new Color[base.width * base.height];
			return true;
		}

		int Index(int x, int y)
		{
			x = Mathf.Clamp(x, 0, Math.Max(width - 1, 0));
			y = Mathf.Clamp(y, 0, Math.Max(height - 1, 0));
			return y * width + x;
		}

		public Color GetPixel(int x, int y) { return pixels.Length == 0 ? new Color(0, 0, 0, 0) : pixels[Index(x, y)]; }
		public void SetPixel(int x, int y, Color color)
		{
			if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = color;
		}

		public Color[] GetPixels() { return (Color[])pixels.Clone(); }
		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			Color[] result = new Color[blockWidth * blockHeight];
			for (int j = 0; j < blockHeight; j++)
				for (int i = 0; i < blockWidth; i++)
					result[j * blockWidth + i] = GetPixel(x + i, y + j);
			return result;
		}

		public void SetPixels(Color[] colors) { SetPixels(0, 0, width, height, colors); }
		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
		{
			if (colors == null || colors.Length < blockWidth * blockHeight)
				throw new ArgumentException("Array size must be at least width*height");
			for (int j = 0; j < blockHeight; j++)
				for (int i = 0; i < blockWidth; i++)
					SetPixel(x + i, y + j, colors[j * blockWidth + i]);
		}

		/// <summary>
		/// Unity uploads the changed pixels to the GPU here, while both overloads do nothing in
		/// this stub.
		/// </summary>
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }

		// Keeps the encoded bytes and takes the size from a PNG or JPEG header (8x8 when unreadable, as Unity).
		public bool LoadImage(byte[] data)
		{
			imageBytes = data;
			int w, h;
			bool ok = ImageSize(data, out w, out h);
			if (!ok) { w = 8; h = 8; }
			Resize(w, h, TextureFormat.ARGB32, false);
			// Unity decodes the PNG or JPEG into the pixels, while this stub takes only the size
			// from the header and fills every pixel with white.
			for (int i = 0; i < pixels.Length; i++) pixels[i] = Color.white;
			return ok;
		}

		static bool ImageSize(byte[] d, out int w, out int h)
		{
			w = h = 0;
			if (d == null) return false;
			if (d.Length >= 24 && d[0] == 0x89 && d[1] == (byte)'P' && d[2] == (byte)'N' && d[3] == (byte)'G')
			{
				w = (d[16] << 24) | (d[17] << 16) | (d[18] << 8) | d[19];
				h = (d[20] << 24) | (d[21] << 16) | (d[22] << 8) | d[23];
				return w > 0 && h > 0;
			}
			if (d.Length < 4 || d[0] != 0xFF || d[1] != 0xD8) return false;
			int p = 2;
			while (p + 9 < d.Length)
			{
				if (d[p] != 0xFF) { p++; continue; }
				int marker = d[p + 1];
				int len = (d[p + 2] << 8) | d[p + 3];
				if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
				{
					h = (d[p + 5] << 8) | d[p + 6];
					w = (d[p + 7] << 8) | d[p + 8];
					return w > 0 && h > 0;
				}
				p += 2 + len;
			}
			return false;
		}
	}

	public class RenderTexture : Texture
	{
		static readonly List<RenderTexture> freeTemporaries = new List<RenderTexture>();
		static RenderTexture activeTexture;

		public int depth;
		public RenderTextureFormat format;
		public bool isPowerOfTwo;
		bool temporary;

		public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default) { }
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
		{
			this.width = width;
			this.height = height;
			this.depth = depth;
			this.format = format;
		}

		public static RenderTexture active
		{
			get { return activeTexture; }
			set { activeTexture = value; }
		}

		// Binds this texture to a global shader texture name (kept in Shader's globals).
		public void SetGlobalShaderProperty(string propertyName) { Shader.SetGlobalTexture(propertyName, this); }

		public static RenderTexture GetTemporary(int width, int height) { return GetTemporary(width, height, 0, RenderTextureFormat.Default); }
		public static RenderTexture GetTemporary(int width, int height, int depthBuffer) { return GetTemporary(width, height, depthBuffer, RenderTextureFormat.Default); }
		public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format)
		{
			for (int i = 0; i < freeTemporaries.Count; i++)
			{
				RenderTexture t = freeTemporaries[i];
				if (t.width == width && t.height == height && t.depth == depthBuffer && t.format == format)
				{
					freeTemporaries.RemoveAt(i);
					return t;
				}
			}
			RenderTexture rt = new RenderTexture(width, height, depthBuffer, format);
			rt.temporary = true;
			rt.name = "TempBuffer";
			return rt;
		}

		public static void ReleaseTemporary(RenderTexture temp)
		{
			if (temp == null || !temp.temporary || freeTemporaries.Contains(temp)) return;
			freeTemporaries.Add(temp);
		}

		internal static void ResetAll()
		{
			activeTexture = null;
			freeTemporaries.Clear();
		}
	}
}
