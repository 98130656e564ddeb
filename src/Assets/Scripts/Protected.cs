using System;
using System.Collections;
using System.Text;
using System.IO;
using System.Security.Cryptography;
using System.Globalization;

using UnityEngine;

// encode floats and ints in the hashtables so simple hacks like
// decompile the asset, look for URL strings, or search for
// field names will break the game less often

[System.Serializable] // avoid engine crashes in unity < 2.6 when refabbing, etc
public class Protected : MonoBehaviour {
	public Hashtable hashFloats;
	public Hashtable hashInts;
	
	public Protected() {
		hashFloats = new Hashtable();
		hashInts = new Hashtable();
	}

	/// <summary>
	/// Rijndael's default block is 128 bits, so k1 must stay 16 ASCII characters. k2 must be 16, 24
	/// or 32.
	/// </summary>
	private static string k1 = "IV_PLACEHOLDER__";
	private static string k2 = "KEY_PLACEHOLDER_0123456789ABCDEF";
	public static Protected instance;
	
	public void Awake() {
		if(instance != null) {
			// only allow one of these per game
			Destroy(gameObject);
		} else {
			instance = this;
			// DontDestroyOnLoad works only on root objects, so the object is detached first.
			transform.parent = null;
			DontDestroyOnLoad(gameObject);
		}
	}
	
	//
	// Floats
	//
	
	public float AddToFloat(string name, float value) {
		// A missing name starts from zero, so adding behaves like a set.
		if(hashFloats[name] == null) return SetFloat(name, value);
		string s = (string)Decrypt((string)(hashFloats[name]));
		float f = (float)float.Parse(s, NumberFormatInfo.InvariantInfo);
		return SetFloat(name, f+value);
	}
	
	public float SetFloat(string name, float value) {
		// Invariant culture keeps the decimal separator the same on every locale, so Parse reads
		// back what was written.
		hashFloats[name] = Encrypt(value.ToString(NumberFormatInfo.InvariantInfo));
		return value;
	}
	
	/// <summary>
	/// Missing names read as 0 rather than throwing.
	/// </summary>
	public float GetFloat(string name) {
		string s = (string)(hashFloats[name]);
		if(s != null) return float.Parse(Decrypt(s), NumberFormatInfo.InvariantInfo);
		return 0.0f;
	}
	
	//
	// Ints
	//
	
	public int AddToInt(string name, int value) {
		if(hashInts[name] == null) return SetInt(name, value);
		string s = (string)Decrypt((string)(hashInts[name]));
		int i = (int)int.Parse(s, NumberFormatInfo.InvariantInfo);
		// Checked add throws OverflowException on overflow, and the stored value is left
		// unchanged.
		return SetInt(name, checked(i+value));
	}
	
	public int SetInt(string name, int value) {
		hashInts[name] = Encrypt(value.ToString(NumberFormatInfo.InvariantInfo));
		return value;
	}
	
	public int GetInt(string name) {
		string s = (hashInts[name] as string);
		if(s != null) return int.Parse(Decrypt(s), NumberFormatInfo.InvariantInfo);
		return 0;
	}
	
	//
	// NOTE: because the key is hardcoded in the assets, decompiling
	// shouldn't be too hard for a determined cracker. otherwise i'd say
	// this is pretty secure.
	//
	
	
	/// <summary>
	/// Encrypt the given string using Rijndael.
	/// </summary>
	/// <param name="data">The string to encrypt.</param>
	public static string Encrypt(string data)
	{
		// Empty input gives an empty string. Decrypt mirrors this, but parsing that result as a
		// number would throw.
		if (string.IsNullOrEmpty(data)) return string.Empty;
		Rijndael rijndael = Rijndael.Create();
		rijndael.Padding = PaddingMode.PKCS7;
		rijndael.IV = System.Text.Encoding.ASCII.GetBytes(k1);
		rijndael.Key = System.Text.Encoding.ASCII.GetBytes(k2);
 
		// UTF-16 bytes, two per character; Decrypt must decode with the same encoding.
		byte[] inputBuffer = System.Text.Encoding.Unicode.GetBytes(data);
 
		MemoryStream memStream = new MemoryStream();
		CryptoStream encStream = new CryptoStream(memStream, rijndael.CreateEncryptor(), CryptoStreamMode.Write);
		encStream.Write(inputBuffer, 0, inputBuffer.Length);
		// Writes the final PKCS7-padded block; this must happen before ToArray or the last block
		// is lost.
		encStream.FlushFinalBlock();
		encStream.Close();
 
		byte[] encBytes = memStream.ToArray();
		memStream.Close();
 
		return Convert.ToBase64String(encBytes);
	}
 
	/// <summary>
	/// Decrypt the given string.  Assumes the string was encrypted using 
	/// Encrypt().
	/// </summary>
	/// <param name="data">The string to be decrypted.</param>
	public static string Decrypt(string data)
	{
		if (string.IsNullOrEmpty(data)) return string.Empty;
		// Throws FormatException if the stored text is not valid Base64.
		byte[] encBytes = Convert.FromBase64String(data);
 
		if (encBytes.Length < 8) throw new ArgumentException("Invalid input data");
 
		Rijndael rijndael = Rijndael.Create();
		rijndael.Padding = PaddingMode.PKCS7;
		rijndael.IV = System.Text.Encoding.ASCII.GetBytes(k1);
		rijndael.Key = System.Text.Encoding.ASCII.GetBytes(k2);
		
		MemoryStream memStream = new MemoryStream();
 
		CryptoStream encStream = new CryptoStream(memStream, rijndael.CreateDecryptor(), CryptoStreamMode.Write);
		encStream.Write(encBytes, 0, encBytes.Length);
		encStream.FlushFinalBlock();
		encStream.Close();
 
		byte[] outputBuffer = memStream.ToArray();
		memStream.Close();
 
		return System.Text.Encoding.Unicode.GetString(outputBuffer);
	}

}
