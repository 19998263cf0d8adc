/*
 * Switches a GUIText between its starting font and a font loaded from Resources whenever
 * Language.Local becomes or stops being Chinese, checking once per frame in LateUpdate.
 */
using UnityEngine;

public class ChineseFontSwap : MonoBehaviour
{
	public Font OrigionalFont;
	public Font ChFont;
	
	public GUIText gt;
	
	private void Awake()
	{
	}
	
	public Language.Languages current;
	
	private void Start()
	{
		gt = gameObject.GetComponent<GUIText>();
		ChFont = (Font)Resources.Load("ChineeseFontSmall");
		OrigionalFont = gt.font;
		
		UpdateFont();
		
		current = Language.Local;

	}
	
	private void LateUpdate()
	{
		if (Language.Local != current ) 
		{
			current = Language.Local;
			UpdateFont();
		}
		
	}
	
	private void UpdateFont()
	{
			// Assigning the font's material replaces the colour, so the old colour is saved and
			// reapplied.
			Color currentColour = gt.material.color;
		
		if(Language.Local == Language.Languages.Chinese)
		{
			gt.font = ChFont;
			gt.material = ChFont.material;
		}
		else
		{
			gt.font = OrigionalFont;
			gt.material = OrigionalFont.material;
		}
		
		gt.material.color = currentColour;
	}

}
