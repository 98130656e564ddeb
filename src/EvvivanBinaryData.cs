using UnityEngine;

/// <summary>
/// A data structure to store all the information about Binary Data
/// </summary>
[System.Serializable]
public class EvvivanBinaryData
	{
	/// <summary>
	/// Describes one file part of a form: field name, raw bytes, file name and MIME type.
	/// </summary>
	public string fieldName;
	public byte[] bytes;
	public string fileName;
	public string mimeType;

	/// <summary>
	/// Initializes a new instance of the <see cref="EvvivanBinaryData"/> class.
	/// </summary>
	/// <param name="fieldName">The field name.</param>
	/// <param name="bytes">The bytes.</param>
	/// <param name="fileName">Name of the file.</param>
	/// <param name="mimeType">Type of the MIME.</param>
	public EvvivanBinaryData( string fieldName, byte[] bytes, string fileName, string mimeType )
		{
		this.fieldName = fieldName;
		// The array is kept by reference, so later changes by the caller show up here.
		this.bytes = bytes;
		this.fileName = fileName;
		this.mimeType = mimeType;
		}
	}
