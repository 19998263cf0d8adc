/*
 * Places a marker on the globe for each location, then each frame picks one marker and draws a
 * pointer line, lock icon and name bars for it. CreateSpots must run first, since SpotsMade gates
 * the other methods, and DeleteSpots clears it. Kick drives each frame: CheckSpots sets selected
 * and IsLocked, and Kick builds the display from them and saves that location as current.
 */
using UnityEngine;

public class Earth : MonoBehaviour {

	public  GameObject EarthSpot;
	public  GameObject[] spotObjects;

	private int selected= 0;
	
	private bool SpotsMade;
	private bool RealSpotsMode;
	public GameObject Clouds;
	public Camera Cam;
	public GUITexture locked;
		
	public AssetControlMgr AssetMgr;
	
	public  bool IsLocked;
	public  bool TimedSelecting;
	public LineRenderer l1;

	public Vector3 v;
	
	public LocationManager locationManager;
	public Vector3 vec;

	

	void Awake() {
		gameObject.SetActiveRecursively(false);
		if(! locationManager){
			locationManager = gameObject.GetComponent(typeof(LocationManager)) as LocationManager;
		}
	}
	
	public void CreateSpots (Quaternion NeutralEarthRotation) {
		
			locationManager.FullPopulateLocationsArray();
			selected = -1;
			int q = (int)locationManager.locationCount;
			spotObjects = new GameObject[q];
			for (int i = 0;i < q; i++) {
				Vector3 pos = transform.position;
				spotObjects[i] = Instantiate(EarthSpot, pos, Quaternion.identity)as GameObject;
				spotObjects[i].transform.parent = transform;
				spotObjects[i].transform.name = locationManager.locations[i].transform.name;
				
				// Each marker starts at radius 0.5 on -z and is turned by latitude about x, then
				// by longitude about y; latitude 90 maps (0,0,-0.5) to (0,0.5,0).
				pos.x=0;
				pos.y=0;
				pos.z=-0.5f;
								
				Quaternion Q1 = Quaternion.Euler(0,-locationManager.locations[i].longitude,0) ;
				Quaternion Q2 = Quaternion.Euler(locationManager.locations[i].latitude,0,0) ;
								
				Quaternion QNet = Q1 * Q2;
				
				pos = QNet * pos;
				
				// Undoing the neutral rotation makes the position correct as a local position
				// under the rotated globe.
				pos = Quaternion.Inverse (NeutralEarthRotation) * pos;
				
				spotObjects[i].transform.localPosition = pos;
				
				
			}
			
		SpotsMade = true;
		l1.enabled = true;
	}
	public void DeleteSpots () {
		locked.enabled = false;
		for (int i = 0;i < spotObjects.Length; i++) {
			Destroy (spotObjects[i]);
		}
		l1.enabled = false;
		SpotsMade=false;
	}

	
	/// <summary>
	/// Returns the nearest marker strictly within Radius, or -1, and overwrites selected, which
	/// Kick then uses.
	/// </summary>
	public int CheckSpotCollision (Vector3 pos, float Radius) {
		
		selected = -1;
		
		if (!SpotsMade) {
			return -1;
		}

		float CurDistance = 100000;
		
		for (int i = 0;i < spotObjects.Length; i++) {
		
			Vector3 spotPos = spotObjects[i].transform.position;
			
			float CheckDistance = Vector3.Distance (pos, spotPos);
			
			if (CheckDistance < Radius && CheckDistance < CurDistance) {
				CurDistance = CheckDistance;
				selected = i;
			}
			
		}
		
		return selected;
		
	}
	
	public Vector3 GetLocalPosition (int spot) {
		Vector3 retPos = Vector3.forward;
		if (!SpotsMade) {
			return retPos;
		}
		
		// spot must be a valid index; z is negated, so (0,0.4,-0.3) comes back as (0,0.4,0.3).
		retPos = spotObjects[spot].transform.localPosition;
		retPos.z = - retPos.z;
		
		return retPos;
		
	}
	
	
	void Update () {
	}
	
	public bool TapTest (float x, float y) {
		
		x = (x * Screen.width) + (Screen.width/2);
		y = (y * Screen.height) + (Screen.height/2);
		
		return false;
	}
	
	public void CheckSpots () {
		
		if (!SpotsMade) {
			return;
		}
		
		float MinDistance = 100;
		int Chosen = -1;
		
		// Among markers whose z offset is below -2, the one with the smallest x offset wins; with
		// none, index 0 is used, so this always leaves selected at a valid index.
		for (int i = 0;i < spotObjects.Length;i ++) {
			Vector3 Diff = (spotObjects[i].transform.position - transform.localPosition);
			float DiffVal = Mathf.Abs(Diff.x);
			
			if ((DiffVal < MinDistance) && (Diff.z < -2 )) {
				v =spotObjects[i].transform.position;
				MinDistance = DiffVal;
				Chosen = i;
			}
		}
		
		
		if (Chosen == -1) {
			Chosen = 0;
		}
		
		selected = Chosen;
						
		// With all beaches unlocked in real-spots mode, every marker is unlocked; otherwise the
		// chosen location's own flag decides.
		if (Interface.HasAllBeachesUnlocked && RealSpotsMode) {
			IsLocked = false;
		} else {
		
			IsLocked = true;
			if (locationManager.locations[selected].unlocked) {
				IsLocked = false;
			}
		}
		
	}
	
	
	public int Kick (bool infade) {
	
		// During a fade the selection is kept and the line is parked at (100,100,100).
		if (!infade) {
			this.CheckSpots();
		} else {
			l1.SetPosition(0,new Vector3(100,100,100));
			l1.SetPosition(1,new Vector3(100,100,100));
		}
	
		Clouds.transform.Rotate(Time.deltaTime * Random.value,Time.deltaTime * 2,Time.deltaTime * (Random.value*2));
		
		if (!SpotsMade) {
			return -1;
		}
		
		// Ping-pongs from 0 to 1 and back every half second: at Time.time 0.35, PingPong gives
		// 0.15, so 0.6.
		float colourPosition = Mathf.PingPong (Time.time, 0.25f)/0.25f;
		
		for (int i = 0;i < spotObjects.Length;i ++) {
			if (locationManager.locations[i].unlocked == true) {
				spotObjects[i].transform.renderer.material.color = Color.Lerp (Color.yellow,Color.red, colourPosition);
			} else {
				spotObjects[i].transform.renderer.material.color = Color.blue;
			}
		}
		
		if (selected != -1) {
				// ok, let's play with this. We're going to get the screen position of our
				// new position for the mark .. 
				Vector3 ScreenCoord = Cam.WorldToScreenPoint(spotObjects[selected].transform.position); 
				Vector3 v1 = ScreenCoord;
				Vector3 v2 = ScreenCoord;
				
				
				// Clamping keeps the icon and bars within a band of the screen; x is pinned to the
				// right edge as the icon's anchor.
				ScreenCoord.y = Mathf.Clamp(ScreenCoord.y,Mathfx.ScreenY(99f),Mathfx.ScreenY(216f));
				ScreenCoord.x= Screen.width;
								
				v1.y = ScreenCoord.y;
				v1.x = Mathfx.ScreenX(320);
				
				// v1 lies at screen x ScreenX(320) on the clamped height and v2 on the marker;
				// both depths are reduced by 1.6 before they become the line ends.
				v1.z = v1.z -1.6f; //camera
				v2.z = v2.z -1.6f;
				l1.SetPosition(0,Cam.ScreenToWorldPoint(v1));
				l1.SetPosition(1,Cam.ScreenToWorldPoint(v2));
				
				if (!TimedSelecting) {
					l1.enabled = true;	
				} else {
					l1.enabled = false;
				}

				// if it's locked..
				if (IsLocked) {
					locked.enabled = true;
					locked.pixelInset = new Rect( ScreenCoord.x -Mathfx.ScreenX(180f),  ScreenCoord.y-Mathfx.ScreenY(48f),  Mathfx.IpadDouble(64), Mathfx.IpadDouble(64));
				
				} else {
					locked.enabled = false;
					locked.pixelInset = new Rect( ScreenCoord.x -Mathfx.ScreenX(180f),  ScreenCoord.y-Mathfx.ScreenY(48f),  Mathfx.IpadDouble(64), Mathfx.IpadDouble(64));
					
				}
			
				// Markers carry their location's name, so the location is looked up by that name
				// under locationsPrefab.
				Transform tCurLoc = (locationManager.locationsPrefab.transform.Find(spotObjects[selected].transform.name));
				Location curlocation = tCurLoc.gameObject.GetComponent( typeof(Location)) as Location;
				AssetMgr.SetBarText(3, curlocation.locationName);
				AssetMgr.SetBarText(4, curlocation.locationCountry);
				if (!TimedSelecting) {
					// actual name
					AssetMgr.SetBarPosition(3,0.57f,-0.5f + ScreenCoord.y/Screen.height);
					// country
					AssetMgr.SetBarPosition(4,0.57f,-0.58f + ScreenCoord.y/Screen.height);
					// With ScreenCoord.y at half the screen height, bar 3 sits at y 0 and bar 4 at
					// -0.08.
					AssetMgr.SetBarPosition(3,0.57f,-0.5f + ScreenCoord.y/Screen.height);
					AssetMgr.SetBarPosition(4,0.57f,-0.58f + ScreenCoord.y/Screen.height);
					
				}
				locationManager.SaveCurrentLocation(locationManager.locationsPrefab.transform.Find(spotObjects[selected].transform.name));
				
		}
		
		
		
		return selected;
	}
	
	public void TimeSelecting (bool ts) {
		TimedSelecting = ts;
	}
	
	public void SetSurfSpotsMode (bool par1) {
		RealSpotsMode = par1;
	}
	

}
