/*
 * Pools GUI elements by name. CreateNew reuses the element already registered under that name,
 * else the last one handed back, else instantiates GuiObjectPrefab and calls Init on it, then
 * names and registers it. MessageFromObjectDead moves an element from Registered to Free for the
 * next CreateNew. The other methods forward to the element registered under the name; most index
 * Registered directly, so an unknown name throws KeyNotFoundException, while Exit, SetScale and
 * SetTargetScale skip unknown names. Awake must run before any call, since it creates both
 * collections.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuiController : MonoBehaviour
{
	public GameObject GuiObjectPrefab;
	
	/// <summary>
	/// Registered holds the elements in use, which GetNumberActive counts; Free holds handed-back
	/// ones awaiting reuse.
	/// </summary>
	Dictionary<string, GuiObject> Registered;
	List<GuiObject> Free;
	
	void Awake()
	{
		Registered = new Dictionary<string, GuiObject>();
		Free = new List<GuiObject>();
	}
	
	public void CreateNew(string _name)
	{
		GuiObject guiObject;
		
		// A name already in use gets its own element back, so no second element is made for it.
		if (Registered.ContainsKey(_name))
		{
			guiObject = Registered[_name];
		}
		else if (Free.Count > 0)
		{
			// Taking from the end makes Free last in, first out, and avoids shifting the list.
			guiObject = Free[Free.Count - 1];
			Free.RemoveAt(Free.Count - 1);
		}
		else
		{
			GameObject go = (GameObject)Instantiate(GuiObjectPrefab);
			guiObject = (GuiObject)go.GetComponent(typeof(GuiObject));
			// Only fresh instances get Init; elements taken from Free or Registered are only
			// renamed.
			guiObject.Init();
		}
		
		guiObject.SetName(_name);
		Registered[_name] = guiObject;
	}
	
	public void MessageFromObjectDead(string _name)
	{
		// Reporting a name that is not registered, such as a second report for the same element,
		// throws KeyNotFoundException before anything moves.
		Free.Add(Registered[_name]);
		Registered.Remove(_name);
	}
	
	public bool IsRegistered(string _name)
	{
		return Registered.ContainsKey(_name);
	}
	
	public int GetNumberActive()
	{
		return Registered.Count;
	}
	
	public void Exit(string _name)
	{
		// the pages exit their elements again when skipped, after some have already gone
		if (Registered.ContainsKey(_name))
		{
			Registered[_name].Exit();
		}
	}
	
	public void ExitAll()
	{
		foreach (GuiObject guiObject in Registered.Values)
		{
			guiObject.Exit();
		}
	}
	
	public void UseRealTime(string _name, bool _useRealTime)
	{
		Registered[_name].SetUseRealTime(_useRealTime);
	}
	
	public void Activate(string _name, bool _active)
	{
		Registered[_name].SetActive(_active);
	}
	
	public void ImageActive(string _name, bool _active)
	{
		Registered[_name].ImageActive(_active);
	}
	
	public void TextActive(string _name, bool _active)
	{
		Registered[_name].TextActive(_active);
	}
	
	public void TextShadowActive(string _name, bool _active)
	{
		Registered[_name].TextShadowActive(_active);
	}
	
	public void SetText(string _name, string _text)
	{
		Registered[_name].SetText(_text);
	}
	
	public void SetImage(string _name, string _image)
	{
		Registered[_name].SetImage(_image);
	}
	
	public Vector2 GetImagePixelWH(string _name)
	{
		return Registered[_name].GetImageWH();
	}
	
	public void SetImagePixelWH(string _name, float _w, float _h)
	{
		Registered[_name].SetImagePixelWH(_w, _h);
	}
	
	public void SetTextColour(string _name, Color _col)
	{
		Registered[_name].SetTextColour(_col);
	}
	
	public void SetImageColour(string _name, Color _col)
	{
		Registered[_name].SetImageColour(_col);
	}
	
	public void TextAlign(string _name, TextAlignment _align, TextAnchor _anchor)
	{
		Registered[_name].TextAlign(_align, _anchor);
	}
	
	public void SetImageAnchor(string _name, TextAnchor _anchor)
	{
		Registered[_name].SetImageAnchor(_anchor);
	}
	
	public void SetTextOffset(string _name, Vector2 _offset)
	{
		Registered[_name].SetTextOffset(_offset);
	}
	
	public void SetFont(string _name, Font _font)
	{
		Registered[_name].SetFont(_font);
	}
	
	public void SetImageLayer(string _name, int _layer)
	{
		Registered[_name].SetImageLayer(_layer);
	}
	
	public void SetControllerButtonTexture(string _name, Texture _texture)
	{
		Registered[_name].SetControllerButtonTexture(_texture);
	}
	
	public void SetPosition(string _name, Vector3 _pos)
	{
		Registered[_name].SetPos(_pos);
	}
	
	public void SetTarget(string _name, Vector3 _pos)
	{
		Registered[_name].SetTargetPos(_pos);
	}
	
	public void SetScale(string _name, float _scaleX, float _scaleY)
	{
		// The two scales are passed as given, with KeepAspect false.
		SetScale(_name, _scaleX, _scaleY, false);
	}
	
	public void SetScale(string _name, float _scaleX, float _scaleY, bool KeepAspect)
	{
		// the tutorials' Flash pulses an element until it has gone, and may wake after it went
		if (Registered.ContainsKey(_name))
		{
			Registered[_name].SetScale(_scaleX, _scaleY, KeepAspect);
		}
	}
	
	public void SetTargetScale(string _name, float _scaleX, float _scaleY)
	{
		if (Registered.ContainsKey(_name))
		{
			// Always passes false for keeping the aspect.
			Registered[_name].SetTargetScale(_scaleX, _scaleY, false);
		}
	}
	
	public void SetRotation(string _name, float _rot)
	{
		Registered[_name].SetRotation(_rot);
	}
	
	public void SetTargetRotation(string _name, float _rot)
	{
		Registered[_name].SetTargetRotation(_rot);
	}
	
	public bool RotationAtTarget(string _name, float _tol)
	{
		return Registered[_name].RotationAtTarget(_tol);
	}
	
	public bool PositionAtTarget(string _name, float _tol)
	{
		return Registered[_name].PositionAtTarget(_tol);
	}
	
	public bool CheckForTap(string _name, int x, int y)
	{
		return Registered[_name].CheckTap(x, y);
	}
}
