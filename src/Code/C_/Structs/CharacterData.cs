using UnityEngine;

/// <summary>
/// Data representing a character.
/// </summary>
public struct CharacterData
{
	/// <summary>Body mesh</summary>
	public Mesh bodyMesh;

	/// <summary>Shorts mesh</summary>
	public Mesh shortsMesh;

	/// <summary>Face mesh</summary>
	public Mesh faceMesh;

	/// <summary>Hair mesh</summary>
	public Mesh hairMesh;

	/// <summary>Body texture</summary>
	public Texture2D bodyTexture;

	/// <summary>Shorts texutre</summary>
	public Texture2D shortsTexture;

	/// <summary>Face texture</summary>
	public Texture2D faceTexture;

	/// <summary>Hair colour</summary>
	public Color hairColour;

	/// <summary>Whether or not this character is goofy</summary>
	public bool goofy;
}
