/*
 * Detects carves from a signed turn value and scores cutback and rail-to-rail moves from their
 * history. Initialise must run first: it builds a ring buffer of carveSize records and finds the
 * player, achievements and UI. Each Update starts a carve, tracks its peak, or ends it. Each
 * ending advances the ring and tests the finished carve against earlier ones. A move that passes
 * unlocks an achievement, adds energy, and adds score scaled by the player's speed and
 * dropMultiplier.
 */
using UnityEngine;

[System.Serializable]
public class CarveManager {
	public int carveIndex = 0;
	public CarveInfo[] carveInfo;
	public int carveSize = 5;

	public bool isCarving = false;
	private bool maxHit = false;

	/// <summary>
	/// A carve starts when the turn value's magnitude passes 0.35 and ends once it falls back
	/// inside that after peaking.
	/// </summary>
	private float absCarveThreshold = 0.35f;

	private int railWait;
	private int cutbackWait;

	private Player player;
	private Achievements achievements;
	private UI ui;

	public void Initialise () {
		carveInfo = new CarveInfo[carveSize];
		for (int i = 0; i < carveSize; i++) {
			carveInfo[i] = new CarveInfo();
		}

		GameObject p = GameObject.FindWithTag("Player");
		player = p.GetComponent(typeof(Player)) as Player;

		GameObject g = GameObject.FindWithTag("GameManager");
		achievements = g.GetComponent(typeof(Achievements)) as Achievements;

		GameObject u = GameObject.FindWithTag("UI");
		ui = u.GetComponent(typeof(UI)) as UI;
	}

	public void Update (float rightValue, float angle) {
		if (isCarving) {
			if (carveInfo[carveIndex].right) {

				// While the value keeps rising, the peak is raised; once it stops rising, dropping
				// below the threshold ends the carve, e.g. a peak of 0.8 followed by 0.3.
				if (rightValue > carveInfo[carveIndex].maxRightValue) {
					carveInfo[carveIndex].maxRightValue = rightValue;


				} else {
					if (!maxHit) {
						maxHit = true;
					}

					if (rightValue < absCarveThreshold) {
						SetEndInfo(rightValue, angle);
					}
				}

			} else {
				// Left carves mirror this with negative values, ending above -0.35.
				if (rightValue < carveInfo[carveIndex].maxRightValue) {
					carveInfo[carveIndex].maxRightValue = rightValue;
				} else {

					if (!maxHit) {
						maxHit = true;
					}

					if (rightValue > -absCarveThreshold) {
						SetEndInfo(rightValue, angle);
					}
				}
			}

		} else {
			if (Mathf.Abs(rightValue) > absCarveThreshold) {
				SetStartInfo(rightValue, angle);
			}
		}
	}

	private void SetStartInfo (float rightValue, float angle) {
		isCarving = true;
		maxHit = false;

		// Zero or positive counts as right.
		carveInfo[carveIndex].right = rightValue >= 0;


		carveInfo[carveIndex].startTime = Time.time;
		carveInfo[carveIndex].startRightValue = rightValue;
		carveInfo[carveIndex].startAngle = angle;
		
		carveInfo[carveIndex].maxRightValue = rightValue;		
	}

	private void SetEndInfo (float rightValue, float angle) {
		isCarving = false;
		
		carveInfo[carveIndex].endTime = Time.time;
		carveInfo[carveIndex].endRightValue = rightValue;
		carveInfo[carveIndex].endAngle = angle;
		
		// Advancing before the tests makes carveIndex - 1 the carve just ended.
		carveIndex++;
		if (carveIndex >= carveSize) {
			carveIndex = 0;
		}

		if (cutbackWait > 0) {
			cutbackWait--;
		} else {
			if (TestCutBack()) {
				achievements.UnlockAchievement ("Cutback");

				ui.energy.IncrementEnergy (0.15f);

				ui.score.AddScore (player.velocity.magnitude * 20f * player.dropMultiplier);

				// Skips the cutback test on the next carve ending.
				cutbackWait = 1;
			}
		}

		if (railWait > 0) {
			railWait--;
		} else {
			if (TestRailToRail()) {
				achievements.UnlockAchievement ("Rail To Rail");

				ui.energy.IncrementEnergy (0.175f);

				ui.score.AddScore (player.velocity.magnitude * 30f * player.dropMultiplier);

				player.dropMultiplier += 0.5f;

				// With carveSize 5, the next 4 carve endings skip this test.
				railWait = carveSize - 1;
			}
		}
	}

	private bool TestCutBack () {
		int currIndex = carveIndex - 1;
		if (currIndex < 0) {
			currIndex = carveSize - 1;
		} 
		
		int prevIndex = currIndex - 1;
		if (prevIndex < 0) {
			prevIndex = carveSize - 1;
		}
		
		float maxCutbackTime = 1.0f;
		// A cutback needs three things: the previous carve ended at most one second before this
		// one started, the two carves went in opposite directions, and each carve's start and end
		// angles lie on different sides of 180.
		if (carveInfo[currIndex].startTime - carveInfo[prevIndex].endTime > maxCutbackTime) {
			return false;
		}
		
		if (carveInfo[currIndex].right == carveInfo[prevIndex].right) {
			return false;
		}
		
		if ((carveInfo[currIndex].startAngle < 180f) == (carveInfo[currIndex].endAngle < 180f)) {
			return false;
		}
		
		if ((carveInfo[prevIndex].startAngle < 180f) == (carveInfo[prevIndex].endAngle < 180f)) {
			return false;
		}
		
		return true;
	}

	private bool TestRailToRail () {
		int currIndex = carveIndex - 1;
		if (currIndex < 0) {
			currIndex = carveSize - 1;
		} 

		// Starting from the opposite of the current direction lets the first record pass the
		// direction check.
		bool right = !carveInfo[currIndex].right;
		float t = carveInfo[currIndex].startTime;

		float maxRailToRailTime = 1.0f;

		// Walks all records from newest to oldest, from currIndex down to 0 and then from the last
		// slot back to just past currIndex; e.g. with 5 slots and currIndex 2 the order is 2, 1,
		// 0, 4, 3. At every step the directions must alternate, and the gap from an older carve's
		// end to the next carve's start must be at most one second.
		for (int i = currIndex; i >= 0; i--) {
			if (carveInfo[i].right == right) {
				return false;
			} 

			right = carveInfo[i].right;
			
			if (t - carveInfo[i].endTime > maxRailToRailTime) {
				return false;
			}
			
			t = carveInfo[i].startTime;
		}

		for (int i = carveSize - 1; i > currIndex; i--) {
			if (carveInfo[i].right == right) {
				return false;
			} 

			right = carveInfo[i].right;
			
			if (t - carveInfo[i].endTime > maxRailToRailTime) {
				return false;
			}
			
			t = carveInfo[i].startTime;
		}

		return true;
	}
}
