/*
 * Shortens a bar from its left side while its right edge stays fixed, with a triangle cap placed
 * against the new left end. Awake records the full-size rectangles that SetSize scales from.
 */
using UnityEngine;

public class EnergyBar : MonoBehaviour
{
	public GUITexture barTriangle;
	public GUITexture barRectangle;
	
	private Rect triangleRect;
	private Rect rectangleRect;
	
	void Awake()
	{
		triangleRect = barTriangle.pixelInset;
		rectangleRect = barRectangle.pixelInset;
	}
	
	void Update ()
	{
	
	}
	
	public void SetSize(float size)
	{
		// Clamp size to within the bounds
        size = Mathf.Clamp01(size);

        // Calculations
        float width = (rectangleRect.width * size);
        // For example, x 10, width 100 and size 0.4 give width 40 at x 70, and the triangle sits
        // at 70 minus its own width.
        float x = rectangleRect.x + rectangleRect.width - width;

        // Drawing
        barRectangle.pixelInset = new Rect(x, rectangleRect.y, width, rectangleRect.height);
        barTriangle.pixelInset = new Rect(x - triangleRect.width, triangleRect.y, triangleRect.width, triangleRect.height);
	}
}
