using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the front end's screens: which bars a game pad can select and the one selected.
/// </summary>
public class ControllableMenu : ControllableGenericBase {
	protected List<int> Bars = new List<int>();
	protected int? BarToSelect;
	protected int SelectedBarIndex;
	protected float LastChangeTime;
	protected ControllerType ControllerType = ControllerType.Touch;

	protected virtual void BecameActive() {
		LastChangeTime = Time.time;
	}

	protected virtual void BecameInactive() {
	}

	/// <summary>Takes the pad's buttons as they are now; answers whether the screen asked to leave.</summary>
	protected virtual bool FUpdate() {
		if (ControllerType == ControllerType.GamePad)
			UpdateButtonStates();
		return false;
	}

	/// <summary>The screen is steered by a game pad while one is connected, else by touch.</summary>
	protected void FBeforeUpdate() {
		ControllerType = GamePadController.Instance.AnyDeviceAvailable() ? ControllerType.GamePad : ControllerType.Touch;
	}
}
