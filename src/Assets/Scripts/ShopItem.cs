/*
 * Serializable data holder with no behaviour: two strings, a texture, a flag and an integer.
 */
using System;
using UnityEngine;


[Serializable]
public class ShopItem
{
	public string _textureName;
	public Texture2D _texture;
	public bool _loaded;
	public string _name;
	public int _animantionRigNumber;
}
