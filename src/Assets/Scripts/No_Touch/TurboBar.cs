/*
 * Shows an energy value as a GUI bar. Its width and colour follow the energy's fraction of
 * maxEnergy, measured against the full width read in Awake.
 */
using UnityEngine;

public class TurboBar : MonoBehaviour
{
	public GUITexture			barBackground;
	public GUITexture			barEnergy;
	
	public GUIText				barText;
	
	public Color				fullColour = Color.green;
	public Color				emptyColour = Color.red;
		
	private float				currentEnergy = 100.0f;
	private float				maxEnergy = 100.0f;
	
	private float				energyWidth;	
		
	private void Awake()
	{
		energyWidth = barEnergy.pixelInset.width;
	}	
	
	private void Update()
	{
	}
	
	public void SetCurrentEnergy( float energy )
	{
		currentEnergy = energy;
		
		if ( currentEnergy < 0.0f )
		{
			currentEnergy = 0.0f;
		}
		if ( currentEnergy > maxEnergy )
		{
			currentEnergy = maxEnergy;
		}
		
		Rect r = barEnergy.pixelInset;
		// Energy is clamped first, so the fraction stays between 0 and 1. For example, 25 of 100
		// gives a quarter of the width and a colour a quarter of the way from empty to full.
		float newWidth = currentEnergy / maxEnergy;
				
		r.width = energyWidth * newWidth;		
		barEnergy.pixelInset = r;
		
		barEnergy.color = Color.Lerp( emptyColour, fullColour, newWidth );
	}	
}
