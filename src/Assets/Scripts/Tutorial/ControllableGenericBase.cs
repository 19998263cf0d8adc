using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the parts steered by a game pad (the front end's screens, the beach tutorials, the pause menu): the pad's
/// buttons as they were at the last update, so that a press is seen once.
/// </summary>
public class ControllableGenericBase : MonoBehaviour {
	protected Dictionary<GamePadButton, bool> LastButtonState = new Dictionary<GamePadButton, bool>();

	/// <summary>Takes the buttons held as the part starts, so that they count only once released and pressed.</summary>
	protected virtual void FInit() {
		if (GamePadController.Instance.AnyDeviceAvailable())
			UpdateButtonStates();
	}

	protected void UpdateButtonStates() {
		GamePadDevice device = GamePadController.Instance.CurrentDevice;
		foreach (GamePadButton button in new List<GamePadButton>(LastButtonState.Keys))
			LastButtonState[button] = device != null && device.IsButtonDown(button);
	}
}
