/*
 * Drives a slider bar with a knob and a label whose on-screen position eases toward a target each
 * frame. It holds a value from 0 to 100, set either by a dragging finger or by SetValue and
 * IncrementValue. Dragging runs only while the Drag coroutine is running, which Start_Coroutine
 * starts and Stop_Coroutine ends and resets. The coroutine steps Inactive, Dragmode, Released,
 * Inactive.
 */
using UnityEngine;
using System.Collections;

public class SliderControl : MonoBehaviour
{
	const float Speed = 4f;
	const int MaxValue = 100;

	public GUITexture slider;
	public GUITexture knob;
	public GUIText slidertext;

	public SliderState state = SliderState.Inactive;

	float StartPositionX;
	float StartPositionY;

	float PositionX;
	float PositionY;
	float TargetX;
	float TargetY;

	float SliderWidth;

	int value;
	float opacity = 1f;
	bool selected;
	int fingerDownId = -1;

	void Update()
	{
		// Each frame closes a fraction Speed * dt of the gap; at 60 fps that is about 4 * 0.0167 =
		// 0.067 of the remaining distance.
		PositionX += (TargetX - PositionX) * (Speed * Time.smoothDeltaTime);
		PositionY += (TargetY - PositionY) * (Speed * Time.smoothDeltaTime);
		UpdateSlider();
	}

	IEnumerator Drag()
	{
		while (true)
		{
			switch (state)
			{
			case SliderState.Inactive:
				foreach (Touch touch in Input.touches)
				{
					// If several fingers begin on the bar in the same frame, the last one checked
					// is the one tracked.
					if (touch.phase == TouchPhase.Began && slider.HitTest(touch.position))
					{
						fingerDownId = touch.fingerId;
						state = SliderState.Dragmode;
					}
				}
				break;

			case SliderState.Dragmode:
				bool fingerDownFound = false;
				foreach (Touch touch in Input.touches)
				{
					if (touch.fingerId == fingerDownId)
					{
						fingerDownFound = true;
						Rect r = slider.GetScreenRect();
						// Maps the finger's x within the bar to 0 to 100; with the bar at x 100
						// and width 400, a touch at 300 gives 200 / 400 * 100 = 50, and touches
						// past either end are clamped by SetValue.
						SetValue(Mathf.RoundToInt((touch.position.x - r.x) / r.width * MaxValue));
						if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
						{
							fingerDownFound = false;
						}
					}
				}
				if (!fingerDownFound)
				{
					fingerDownId = -1;
					state = SliderState.Released;
				}
				break;

			case SliderState.Released:
				// Released lasts one frame before the slider is ready for a new touch.
				state = SliderState.Inactive;
				break;
			}
			yield return null;
		}
	}

	public bool AtTarget()
	{
		float xDiff = Mathf.Abs(PositionX - TargetX);
		float yDiff = Mathf.Abs(PositionY - TargetY);

		// The tolerance is in the same screen-fraction units as the positions.
		return xDiff < 0.05f && yDiff < 0.05f;
	}

	public void SetPosition(float X, float Y)
	{
		// Snaps the slider without easing and records the start point that UseTarget returns to.
		StartPositionX = X;
		StartPositionY = Y;

		PositionX = X;
		PositionY = Y;

		TargetX = X;
		TargetY = Y;

		UpdateSlider();
	}

	public void SetTarget(float X, float Y)
	{
		TargetX = X;
		TargetY = Y;
	}

	public void UseTarget()
	{
		TargetX = StartPositionX;
		TargetY = StartPositionY;
	}

	public void SetWidth(float w)
	{
		SliderWidth = Mathfx.ScreenX(w);
	}

	public void SetText(string s, int savedValue)
	{
		slidertext.text = s;
		SetValue(savedValue);
	}

	public int GetValue()
	{
		return value;
	}

	public void SetValue(int v)
	{
		value = Mathf.Clamp(v, 0, MaxValue);
	}

	public void IncrementValue(int delta)
	{
		SetValue(value + delta);
	}

	public void SetOpacity(float o)
	{
		opacity = o;
	}

	public void ResetOpacity()
	{
		opacity = 1f;
	}

	public void Select()
	{
		selected = true;
	}

	public void UnSelect()
	{
		selected = false;
	}

	public void Start_Coroutine()
	{
		StartCoroutine("Drag");
	}

	public void Stop_Coroutine()
	{
		StopCoroutine("Drag");
		fingerDownId = -1;
		state = SliderState.Inactive;
	}

	void UpdateSlider()
	{
		float XPos = PositionX * 0.7f;

		// Positions are screen fractions around the centre, with x squeezed by 0.7; for example,
		// PositionX 0.5 on a 1024-wide screen gives 0.35 * 1024 + 512 = 870.4.
		float x = (XPos * Screen.width) + (Screen.width / 2);
		float y = (PositionY * Screen.height) + (Screen.height / 2);

		Rect r = slider.pixelInset;
		r.width = SliderWidth;
		r.x = x - r.width * 0.5f;
		r.y = y - r.height * 0.5f;
		slider.pixelInset = r;

		Rect k = knob.pixelInset;
		// Centres the knob on the point value/100 along the bar; value 50 puts it at the middle.
		k.x = r.x + r.width * value / MaxValue - k.width * 0.5f;
		k.y = y - k.height * 0.5f;
		knob.pixelInset = k;

		slidertext.pixelOffset = new Vector2(XPos * Screen.width - r.width * 0.5f, PositionY * Screen.height + r.height);

		// The bar and knob turn yellow while selected; the label stays white, and all three share
		// the same opacity.
		Color colour = selected ? Color.yellow : Color.white;
		colour.a = opacity;
		slider.color = colour;
		knob.color = colour;

		colour = Color.white;
		colour.a = opacity;
		slidertext.material.color = colour;
	}
}
