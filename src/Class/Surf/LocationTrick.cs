/// <summary>
/// A beach's trick goal: the trick, parsed by its enum name from the locations data, and the count
/// that came with it.
/// </summary>
[System.Serializable]
public class LocationTrick {
	public enum TricksNum {
		Snapback = 0,
		Floater,
		Aerial,
		AirReverse,
		ThreeSixty,
		Floater360,
		BacksideAirReverse,
		Roll,
		AlleyOop,
		TubeRiding,
		NoseRiding,
		FloaterNoseRiding,
		Superman,
		KerruptFlip,
		BacksideAlleyOop,
		Backflip,
		Kickflip,
		RodeoFlip,
		Carving360,
		CutBack,
		RailToRail
	};

	public TricksNum _trick;
	public int _num;
}
