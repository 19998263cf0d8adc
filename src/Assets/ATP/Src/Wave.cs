/*
 * Simulates one breaking wave as a state machine that runs Approaching, Steepening, Breaking,
 * Spreading, Shrinking and then Inactive, moving its transform each frame while the face angle,
 * the height and a set of nested half-width bands around its centre x change. Every geometry query
 * (vertex offset and colour, radius, angle, region, hit tests) is computed in C# when
 * Mathfx.IsEditor is true, and is otherwise forwarded to statically linked native functions, which
 * receive the wave's state through Initialise and then every Update. Awake needs tagged
 * WaveGenerator, Player and GameManager objects, and SetRotation must run before Initialise
 * because the rates divide by the speed along beachNormal. Spray, whether particles or the two
 * WaveSpray strips, is switched on and off by the wave's z distance to the player.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class Wave : MonoBehaviour {
	
	/// <summary>
	/// When true, Awake fills waveParticles, and every spray method indexes that array for
	/// particleCount entries.
	/// </summary>
	public bool useParticles = false;
	public bool useWaveSpray = true;
	
	/// <summary>
	/// Units per second. Approaching and Steepening add it to the world-space currentPos, while
	/// later states pass it to Transform.Translate, which moves in the transform's local space.
	/// </summary>
	public Vector3 velocity = new Vector3(0f, 0f, -4f);
	
	public float maxHeight = 5f;
	
	/// <summary>
	/// Degrees. The face starts at startAngle, steepens to breakAngle, and then curls over until it
	/// reaches endAngle.
	/// </summary>
	public float startAngle = 10f;
	public float breakAngle = 45f;
	public float endAngle = 200f;
	
	/// <summary>
	/// Each ratio times maxHeight gives the width of one band, and the bands add up outward from
	/// the centre. With maxHeight 5 the half-widths are tube 20, crash 25, curl 35, wall 55 and
	/// falloff 105.
	/// </summary>
	public float tubeWidthRatio = 4f;
	public float crashWidthRatio = 1f;
	public float curlWidthRatio = 2f;
	public float wallWidthRatio = 4f;
	public float falloffWidthRatio = 10f;
	
	public float widthGrowthRate = 1f;
	/// <summary>
	/// Per second, raising currentClosingShrink toward 1 during Spreading.
	/// </summary>
	public float closingShrinkRate = 0.2f;
	/// <summary>
	/// Axis the curl rotates vertices about, through the transform position.
	/// </summary>
	private Vector3 rotationAxis = new Vector3(-1f, 0f, 0f);
	
	public int particleCount = 5;
	/// <summary>
	/// Spacing of the particles along x, centred on the player. Five particles 1 apart sit at -2,
	/// -1, 0, 1 and 2.
	/// </summary>
	public float particleXOffset = 1.0f;
	public WaveSpray waveSprayLeft;
	public WaveSpray waveSprayRight;
	public WaveParticleSystem particlePrefab;
	private WaveParticleSystem[] waveParticles;
	private WaveGenerator waveGenerator;
	private Player player;
	private AudioManager audioManager;
	private Transform thisTransform;
	
	public Color defaultColour = Color.blue;
	public Color shadowColour = Color.black;
	public Color foamColour = Color.white;
	
	public WaveState state;
	
	float currentAngle;
	float currentClosingWidth;
	float currentTubeWidth;
	float currentCrashWidth;
	public float currentCurlWidth;
	float currentWallWidth;
	float currentFalloffWidth;
	/// <summary>
	/// Fraction from 0 to 1 by which heights inside the closing band are lowered toward the centre.
	/// </summary>
	float currentClosingShrink;
	
	/// <summary>
	/// Per-second rates set by Initialise. steepenRate and shrinkRate are negative.
	/// </summary>
	float steepenRate;
	float breakRate;
	float shrinkRate;
	
	/// <summary>
	/// World reference point used while Approaching and Steepening. The transform is kept
	/// waveLength behind it in z.
	/// </summary>
	Vector3 currentPos;
	
	/// <summary>
	/// Cached reciprocals of tan and sin, so the per-frame and per-vertex paths avoid recomputing
	/// trig.
	/// </summary>
	float invTanStartAngle;
	float invTanBreakAngle;
	float invSinCurrentAngle;
	float invSinBreakAngle;
	
	public float pressureForcePerMSqr = 1f;
	public float waveHeight;
	/// <summary>
	/// Horizontal run of the face, height / tan(angle). With height 5 and 10° this is about 28.36,
	/// and at 45° (breakWaveLength) it is 5.
	/// </summary>
	float waveLength;
	float breakWaveLength;
	
	/// <summary>
	/// Spray runs only while the wave's z minus the player's z is at most this.
	/// </summary>
	public float maxSprayDistance = 20f;
	
	public AudioSource waveAudioSource;
	public AudioClip[] waveAudioClips;
	
	/// <summary>
	/// Lets StartSpray and StopSpray reset particles and strips only when the state actually
	/// changes.
	/// </summary>
	bool updateSpray;
	
	public float debugFloat;
	
	/// <summary>
	/// "__Internal" binds to functions linked into the player binary. These run whenever
	/// Mathfx.IsEditor is false.
	/// </summary>
	[DllImport ("__Internal", EntryPoint="_InitialiseWave")]
	private static extern void _InitialiseWave(WaveInitData data);
	[DllImport ("__Internal", EntryPoint="_UpdateWave")]
	private static extern void _UpdateWave(WaveUpdateData data);

	[DllImport ("__Internal", EntryPoint="_GetWaveOffset")]
	private static extern Vector3 _GetWaveOffset(Vector3 position);
	[DllImport ("__Internal", EntryPoint="_GetWaveColourOffset")]
	private static extern VertexData _GetWaveColourOffset(Vector3 position);
	[DllImport ("__Internal", EntryPoint="_GetWaveHeightFromOffset")]
	private static extern float _GetWaveHeightFromOffset(float absXOffset);
	[DllImport ("__Internal", EntryPoint="_GetWaveAngleFromOffset")]
	private static extern float _GetWaveAngleFromOffset(float absXOffset);
	[DllImport ("__Internal", EntryPoint="_GetRadius")]
	private static extern float _GetRadius(float xPos);
	[DllImport ("__Internal", EntryPoint="_GetAngle")]
	private static extern float _GetAngle(float xPos);
	[DllImport ("__Internal", EntryPoint="_GetUnmodifiedPeakPosition")]
	private static extern Vector3 _GetUnmodifiedPeakPosition(float xPos);
	
	/// <summary>
	/// When false, the Breaking state never curls and just waits for the shrink distance.
	/// Steepening clears it for waves far ahead of the player.
	/// </summary>
	public bool breaking;
	/// <summary>
	/// Only x and z are used, in Initialise's speed-along-normal calculation.
	/// </summary>
	Vector3 beachNormal;
	
	// Awake
	void Awake() {
		
		thisTransform = transform;
		
		if(useParticles){
			waveParticles = new WaveParticleSystem[particleCount];
			// Starts the row so it is centred on zero, at -(count-1)/2 spacings.
			float initialXOffset = -(particleCount-1) * 0.5f * particleXOffset;
			
			for(int i=0; i<particleCount; i++){
				waveParticles[i] = (WaveParticleSystem)Instantiate(particlePrefab, thisTransform.position, Quaternion.identity);
				waveParticles[i].Initialise();
				waveParticles[i].positionXOffset = initialXOffset + (i * particleXOffset);
				waveParticles[i].emitter.localVelocity = velocity;
				// The emitter renderer gets queue 40000, while InitialiseUVs later sets the
				// particle system's own renderer to 30000.
				waveParticles[i].emitter.renderer.material.renderQueue = 40000;
				waveParticles[i].transform.parent = thisTransform;
			}
		}
		
		// If no object has the tag, wgo is null and the GetComponent call throws. The same holds
		// for the Player and GameManager lookups.
		GameObject wgo = GameObject.FindWithTag("WaveGenerator");
		waveGenerator = (WaveGenerator)wgo.GetComponent(typeof(WaveGenerator));
		
		GameObject pgo = GameObject.FindWithTag("Player");
		player = (Player)pgo.GetComponent(typeof(Player));
		
		GameObject amgo = GameObject.FindWithTag("GameManager");
		audioManager = (AudioManager)amgo.GetComponent(typeof(AudioManager));
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Init wave
	public void Initialise () {
		
		// Resets every per-wave value, so a pooled wave can be reused by calling this again.
		state = WaveState.Approaching;

		currentAngle = startAngle;
		currentClosingShrink = 0f;
		currentClosingWidth = 0f;
		// Bands are cumulative. Each width is the previous one plus maxHeight times its ratio, and
		// closing starts at 0 until Spreading widens it.
		currentTubeWidth = maxHeight * tubeWidthRatio;
		currentCrashWidth = currentTubeWidth + maxHeight * crashWidthRatio;
		currentCurlWidth = currentCrashWidth + maxHeight * curlWidthRatio;
		currentWallWidth = currentCurlWidth + maxHeight * wallWidthRatio;
		currentFalloffWidth = currentWallWidth + maxHeight * falloffWidthRatio;
		
		invTanStartAngle = 1f / Mathf.Tan(startAngle * Mathf.Deg2Rad);
		invTanBreakAngle = 1f / Mathf.Tan(breakAngle * Mathf.Deg2Rad);
		
		waveHeight = maxHeight;
		waveLength = waveHeight * invTanStartAngle;
		breakWaveLength = maxHeight * invTanBreakAngle;

		currentPos = thisTransform.position;
		// Must be refreshed here, because the geometry queries read it before Steepening first
		// updates it.
		invSinCurrentAngle = 1f / Mathf.Sin(currentAngle * Mathf.Deg2Rad);
		invSinBreakAngle = 1f / Mathf.Sin(breakAngle * Mathf.Deg2Rad);
		
		// Seconds per unit of travel along the beach normal. With velocity (0,0,-4) and normal
		// (0,0,1) the dot is -4, so this is 0.25.
		float invVelocityBeachNormalDP = 1f / Mathf.Abs((velocity.x * beachNormal.x) + (velocity.z * beachNormal.z));
		
		// Chosen so waveLength shrinks from its start value to breakWaveLength over the steepen
		// distance. Example: 5*(1-5.671)/(20*0.25) ≈ -4.67 units per second.
		steepenRate = maxHeight * (invTanBreakAngle - invTanStartAngle) / (waveGenerator.waveSteepenDistance * invVelocityBeachNormalDP);
		// Degrees per second, so the curl goes from breakAngle to endAngle across
		// waveBreakDistance.
		breakRate = (endAngle - breakAngle) / (waveGenerator.waveBreakDistance * invVelocityBeachNormalDP);
		// Brings the height from maxHeight to 0 across waveShrinkDistance.
		shrinkRate = -maxHeight / (waveGenerator.waveShrinkDistance * invVelocityBeachNormalDP);
		
		if (!Mathfx.IsEditor) {
			WaveInitData data = new WaveInitData();
			data.wavePosition = thisTransform.position;
			data.currentClosingWidth = currentClosingWidth;
			data.currentTubeWidth = currentTubeWidth;
			data.currentCrashWidth = currentCrashWidth;
			data.currentCurlWidth = currentCurlWidth;
			data.currentWallWidth = currentWallWidth;
			data.currentFalloffWidth = currentFalloffWidth;
			data.currentClosingShrink = currentClosingShrink;
			data.currentAngle = currentAngle;
			data.invSinCurrentAngle = invSinCurrentAngle;
			data.waveHeight = waveHeight;
			data.breakAngle = breakAngle;
			data.invSinBreakAngle = invSinBreakAngle;
			data.endAngle = endAngle;
			data.defaultColour = defaultColour;
			data.shadowColour = shadowColour;
			data.foamColour = foamColour;
			data.state = state;
			
			_InitialiseWave(data);
		}
		// Leaves updateSpray false. If spray was on from a previous use, its particles and strips
		// are reset.
		StopSpray();
	}
	
	// Update is called once per frame
	void Update () {
		
		if( state != WaveState.Inactive){
			// A negative distance, when the wave is behind the player, also starts spray.
			float playerDist = thisTransform.position.z - player.transform.position.z;
			
			if(playerDist > maxSprayDistance){
				StopSpray();
			}
			else{
				StartSpray();
			}
		}
		
		switch(state){
		
		case WaveState.Inactive:
			break;
			
		case WaveState.Approaching:
			
			currentPos += velocity * Time.deltaTime;
			// The transform trails currentPos by waveLength in -z, so the face's base stays behind
			// its top.
			thisTransform.position = currentPos + new Vector3(0f, 0f, -waveLength);
			float dist = waveGenerator.GetBeachDistance(currentPos);
			
			if(dist < waveGenerator.waveSteepenBeachDistance){
				state = WaveState.Steepening;
				if(useParticles){
					StartSpray();
				}
			}
			break;
		
		case WaveState.Steepening:
			
			// steepenRate is negative, so the run shortens and the face steepens.
			waveLength += steepenRate * Time.deltaTime;
			
			if(waveLength <= breakWaveLength){
				
				waveLength = breakWaveLength;
				state = WaveState.Breaking;
				
				if(thisTransform.position.z - player.workingPosition.z > 20f){
					breaking = false;
				}
			}
			
			// Derives the angle from rise and run. With height 5 and run 5 the hypotenuse is about
			// 7.07, the angle is 45° and invSinCurrentAngle is √2.
			float waveHyp = Mathf.Sqrt(waveHeight*waveHeight + waveLength*waveLength);
			invSinCurrentAngle = waveHyp / waveHeight;
			currentAngle = Mathf.Asin(waveHeight / waveHyp) * Mathf.Rad2Deg;
			
			currentPos += velocity * Time.deltaTime;
			thisTransform.position = currentPos + new Vector3(0f, 0f, -waveLength);
			break;
			
		case WaveState.Breaking:
			
			// Once currentAngle is clamped to endAngle, the state moves to Spreading, which is
			// reached only through this branch.
			if(breaking){
				currentAngle += breakRate * Time.deltaTime;
				
				if(currentAngle >= endAngle){
					
					currentAngle = endAngle;
					state = WaveState.Spreading;
				}
				invSinCurrentAngle = 1f/Mathf.Sin(currentAngle * Mathf.Deg2Rad);
			}
			else{
				float beachDist = waveGenerator.GetBeachDistance(thisTransform.position);
				
				if(beachDist < waveGenerator.waveShrinkBeachDistance){
					state = WaveState.Shrinking;
				}
			}
			// From Breaking on, currentPos is no longer kept in step. The transform itself moves.
			thisTransform.Translate(velocity * Time.deltaTime);
			break;
			
		case WaveState.Spreading:
			
			// All bands widen by the same amount, so each band keeps its width while the closing
			// centre grows.
			float widthGrowthDist = widthGrowthRate * Time.deltaTime;
			
			currentClosingWidth += widthGrowthDist;
			currentTubeWidth += widthGrowthDist;
			currentCrashWidth += widthGrowthDist;
			currentCurlWidth += widthGrowthDist;
			currentWallWidth += widthGrowthDist;
			currentFalloffWidth += widthGrowthDist;
			
			// Can overshoot 1 for a single frame before the else branch clamps it.
			if(currentClosingShrink < 1f){
				currentClosingShrink += closingShrinkRate * Time.deltaTime;
			}
			else{
				currentClosingShrink = 1f;
			}
			
			thisTransform.Translate(velocity * Time.deltaTime);
			
			float bd = waveGenerator.GetBeachDistance(thisTransform.position);
			
			if(bd < waveGenerator.waveShrinkBeachDistance){
				state = WaveState.Shrinking;
			}
			break;
			
		case WaveState.Shrinking:
			
			waveHeight += shrinkRate * Time.deltaTime;

			// The wave still translates this frame, and Inactive then stops all movement.
			if(waveHeight <= 0f){
				KillWave();
			}
			thisTransform.Translate(velocity * Time.deltaTime);
			
			break;
		};
		
		// Runs in every state. In Inactive the radius may be 0, so the test becomes z more than 10
		// ahead.
		if(TestMissed(player.workingPosition)){
			KillWave();
		}
		
		if(updateSpray){
			if(useParticles){
				UpdateParticles();
			}
			if(useWaveSpray){
				UpdateWaveSpray();
			}
		}
		
		// State goes to the native side every frame, after movement, so native queries match this
		// frame.
		if (!Mathfx.IsEditor) {
			WaveUpdateData data = new WaveUpdateData();
			data.wavePosition = thisTransform.position;
			data.currentClosingWidth = currentClosingWidth;
			data.currentTubeWidth = currentTubeWidth;
			data.currentCrashWidth = currentCrashWidth;
			data.currentCurlWidth = currentCurlWidth;
			data.currentWallWidth = currentWallWidth;
			data.currentFalloffWidth = currentFalloffWidth;
			data.currentClosingShrink = currentClosingShrink;
			data.currentAngle = currentAngle;
			data.invSinCurrentAngle = invSinCurrentAngle;
			data.waveHeight = waveHeight;
			data.state = state;
			
			_UpdateWave(data);
		}
	}
	
	void UpdateParticles(){
		
		// The particles travel with the player's x rather than the wave's centre.
		for(int i=0; i<particleCount; i++){
			float particleX = player.transform.position.x + waveParticles[i].positionXOffset;
			Vector3 peakPos = GetUnmodifiedPeakPosition(particleX);
			
			// The undeformed peak is passed through the generator's offset so particles sit on the
			// deformed surface.
			peakPos = waveGenerator.CalculateOffset(peakPos);
			
			waveParticles[i].transform.position = peakPos;
			
			float a = GetAngle(particleX);
			
			// Local angle below breakAngle gives no spray, up to 180° gives breaking, and beyond
			// that gives crashing.
			if(a < breakAngle){
				waveParticles[i].SetState(WaveParticleState.Inactive);
			}
			else if(a < 180f){
				waveParticles[i].SetState(WaveParticleState.Breaking);
			}
			else{
				waveParticles[i].SetState(WaveParticleState.Crashing);
			}
		}
		
		// Each particle's right axis follows the chord to its neighbours. The end cases index 1
		// and particleCount-2, so at least two particles are required.
		for(int i=0; i<particleCount; i++){
			if(i == 0){
				waveParticles[0].transform.right = (waveParticles[1].transform.position - waveParticles[0].transform.position).normalized;
			}
			else if( i == particleCount-1){
				waveParticles[particleCount-1].transform.right = (waveParticles[particleCount-1].transform.position - waveParticles[particleCount-2].transform.position).normalized;
			}
			else{
				waveParticles[i].transform.right = (waveParticles[i+1].transform.position - waveParticles[i-1].transform.position).normalized;
			}
		}
	}
	
	void UpdateWaveSpray(){
		
		// Fraction of a half turn past the break. At 135° with breakAngle 45° it is 0.5, and at
		// endAngle 200° it is about 0.86.
		float length = (currentAngle - breakAngle) / 180f;
		
		if(currentAngle > breakAngle){
			
			// Each strip spans from the outer edge of the curl band to the edge of the closing
			// band on its side.
			waveSprayLeft.UpdatePositions(thisTransform.position.x - currentCurlWidth, thisTransform.position.x - currentClosingWidth, waveHeight, length);
			waveSprayRight.UpdatePositions(thisTransform.position.x + currentCurlWidth, thisTransform.position.x + currentClosingWidth, waveHeight, length);
		}
	}
	
	public void StartSpray(){
		
		if(!updateSpray){
			
			// Particles restart as Inactive. UpdateParticles gives them their real state on the
			// next frame.
			if(useParticles){
				for(int i=0; i<particleCount; i++){
					waveParticles[i].SetState(WaveParticleState.Inactive);
				}
			}
			
			if(useWaveSpray){
				waveSprayLeft.ResetPosition();
				waveSprayRight.ResetPosition();
			}
		}
		
		updateSpray = true;
	}
	
	public void StopSpray(){
		
		if(updateSpray){
		
			if(useParticles){
				for(int i=0; i<particleCount; i++){
					waveParticles[i].SetState(WaveParticleState.Inactive);
				}
			}
			
			if(useWaveSpray){
				waveSprayLeft.ResetPosition();
				waveSprayRight.ResetPosition();
			}
		}
		
		updateSpray = false;
	}
	
	public void SetRotation(Quaternion rotation){
		// The beach normal is the forward direction of the given rotation.
		beachNormal = rotation * Vector3.forward;
	}
	
	public Vector3 GetWaveOffset(Vector3 position){
		
		if (Mathfx.IsEditor) {
			
			if( state == WaveState.Inactive){
				return position;
			}
			// Positions are taken relative to the wave origin, and points behind it in z are left
			// undeformed.
			Vector3 dif = position - thisTransform.position;
			
			if(dif.z < 0f){
				return position;
			}
			
			float posAbsX = Mathf.Abs(dif.x);
			
			float waveHeightHere = GetWaveHeightFromOffset(posAbsX);
			
			if(waveHeightHere <= 0){
				return position;
			}
			
			float waveAngleHere;
			float radius;
			
			// Before the break the whole face shares one angle, so the radius is height /
			// sin(angle). At 45° with height 5 that is about 7.07.
			if(state == WaveState.Approaching || state == WaveState.Steepening){
				waveAngleHere = currentAngle;
				radius = waveHeightHere * invSinCurrentAngle;
			}
			else{
				waveAngleHere = GetWaveAngleFromOffset(posAbsX);
				
				if(waveAngleHere == breakAngle){
					radius = waveHeightHere * invSinBreakAngle;
				}
				else if(waveAngleHere < 90f){
					radius = waveHeightHere / Mathf.Sin(waveAngleHere * Mathf.Deg2Rad);
				}
				else{
					radius = waveHeightHere;
				}
			}
			
			if(dif.z > radius * 2f){
				return position;
			}
			
			// Weight is 0 at dz = 0 and dz = 2r and peaks at 1 at dz = r. Squaring it sharpens the
			// peak, so dz = r/2 gives 0.25.
			float t = 1f - Mathf.Abs((radius - dif.z) / radius);
			t *= t;
			
			// Rotates the offset about the -x axis through the origin, curling the vertex up and
			// over by a fraction of the local angle.
			Quaternion rotation = Quaternion.AngleAxis(waveAngleHere * t, rotationAxis);
			
			Vector3 newPos = thisTransform.position + (rotation * dif);
			
			return newPos;
		}
		
		return _GetWaveOffset(position);
	}
	
	public VertexData GetWaveColourOffset(Vector3 position){
		
		if (Mathfx.IsEditor) {
			VertexData vd = new VertexData();
			vd.position = position;
			vd.colour = defaultColour;
			
			if( state == WaveState.Inactive){
				return vd;
			}
			Vector3 dif = position - thisTransform.position;
			
			float posAbsX = Mathf.Abs(dif.x);
			float waveHeightHere = GetWaveHeightFromOffset(posAbsX);
			
			if(waveHeightHere <= 0f){
				return vd;
			}
			
			float waveAngleHere;
			float radius;
			
			if(state == WaveState.Approaching || state == WaveState.Steepening){
				waveAngleHere = currentAngle;
				radius = waveHeightHere * invSinCurrentAngle;
			}
			else{
				waveAngleHere = GetWaveAngleFromOffset(posAbsX);
				
				if(waveAngleHere == breakAngle){
					radius = waveHeightHere * invSinBreakAngle;
				}
				else if(waveAngleHere < 90f){
					radius = waveHeightHere / Mathf.Sin(waveAngleHere * Mathf.Deg2Rad);
				}
				else{
					radius = waveHeightHere;
				}
			}	
			
			// Unlike GetWaveOffset, points up to one radius behind the origin still get colour,
			// though they are not moved.
			if(dif.z < -radius){
				return vd;
			}
			
			if(dif.z > radius * 2f){
				return vd;
			}
			
			float t = 1f - Mathf.Abs((radius - dif.z) / radius);
			t *= t;
			
			
			if(dif.z < radius){
				
				// Shading deepens as the local angle approaches endAngle. At 100° of 200° it is
				// halfway to shadowColour.
				Color cc = Color.Lerp(defaultColour, shadowColour, (waveAngleHere / endAngle));
				
				if(dif.z < 0f){
					vd.colour = cc;
					return vd;
				}
				else{
					// Between the origin and the peak the colour blends further toward shadow,
					// reaching full shadow at the peak.
					vd.colour = Color.Lerp(cc, shadowColour, t);
				}
			}
			
			float newAngle = waveAngleHere * t;
			
			if(newAngle > 90f){
				// Foam fades in past vertical. With endAngle 200 and a rotation of 145° the factor
				// is 0.5.
				float fac = (newAngle - 90) / (endAngle - 90);
				vd.colour = Color.Lerp(vd.colour, foamColour, fac);
			}
			
			Quaternion rotation = Quaternion.AngleAxis(newAngle, rotationAxis);
			
			Vector3 newPos = thisTransform.position + (rotation * dif);
			
			vd.position = newPos;
			
			return vd;
		}
		
		return _GetWaveColourOffset(position);
	}
	
	public void KillWave(){
		state = WaveState.Inactive;
		StopSpray();
	}
	
	public void InitialiseUVs(){
		if(useParticles){
			for(int i=0; i<particleCount; i++){
				waveParticles[i].renderer.material.renderQueue = 30000;
			}
		}
		if(useWaveSpray){
			waveSprayLeft.InitialiseUVs();
			waveSprayRight.InitialiseUVs();
		}
	}
	
	// Pressure force summery
	public Vector3 GetPressureForce(Vector3 pos){
		
		if(state == WaveState.Inactive || currentCurlWidth <= 0f){
			return new Vector3(0f, 0f, 0f);
		}
		
		// currentClosingWidth is 0 until Spreading, so the force is zero before then.
		float force = (pressureForcePerMSqr * waveHeight) * currentClosingWidth;
		
		// Falls from 1 at the centre to 0 at the curl edge. Its sign points away from the centre:
		// positive to the right, negative to the left.
		float midX = 1f - Mathf.Clamp01(Mathf.Abs(pos.x - thisTransform.position.x) / currentCurlWidth);
		
		if(pos.x < thisTransform.position.x){
			midX = -midX;
		}

		float radius = GetRadius(pos.x);
		
		if(radius <= 0f){
			return new Vector3(0f, 0f, 0f);
		}
		
		// Example: pressure 1, height 5, closing 2, a point 7 to the right with curl 35 gives midX
		// 0.8, and dz = r/2 gives 0.5, for a force of 4 along x.
		float radOffset = Mathf.Abs(pos.z - thisTransform.position.z) / radius;
		
		force = force * midX * radOffset;
		Vector3 pressureForce = new Vector3(force, 0f, 0f);
		
		return pressureForce;
	}
	
	// Play random wave sound
	public void PlayRandomWaveSound(){
		
		// No new clip starts while one plays or while time is paused.
		if(!waveAudioSource.isPlaying && Time.timeScale > 0f){
			
			// Random.Range with integers excludes the upper bound, so every clip can be chosen,
			// but the array must not be empty.
			int rIndex = Random.Range(0, waveAudioClips.Length);
			waveAudioSource.clip = waveAudioClips[rIndex];
			waveAudioSource.volume = waveHeight * audioManager.globalVolume;
			waveAudioSource.Play();
		}
	}
	
	// Get the wave region of a certain position
	public EWaveRegion GetWaveRegion(float posX){
			
		if(state == WaveState.Inactive){
			return EWaveRegion.E_WR_INVALID;
		}
		
		float offsetX = Mathf.Abs(posX - thisTransform.position.x);

		// Checks run from the outermost band inward. With widths 0, 20, 25, 35, 55, 105, an offset
		// of 30 is CURL and 0 is CLOSING.
		if(offsetX > currentFalloffWidth){
			return EWaveRegion.E_WR_INVALID;
		}
		else if(offsetX > currentWallWidth){
			return EWaveRegion.E_WR_FALLOFF;
		}
		else if(offsetX > currentCurlWidth){
			return EWaveRegion.E_WR_WALL;
		}
		else if(offsetX > currentCrashWidth){
			return EWaveRegion.E_WR_CURL;
		}
		else if(offsetX > currentTubeWidth){
			return EWaveRegion.E_WR_CRASH;
		}
		else if(offsetX > currentClosingWidth){
			return EWaveRegion.E_WR_TUBE;
		}
		else{
			return EWaveRegion.E_WR_CLOSING;
		}
	}
	
	// Gets the wave height from an absolute offset on the x axis
	private float GetWaveHeightFromOffset(float absXOffset){

		if (Mathfx.IsEditor) {
			if(state == WaveState.Inactive){
				return 0f;
			}
			
			// Height is full from the closing edge out to the wall edge, then falls linearly to 0
			// at the falloff edge.
			if(absXOffset >= currentFalloffWidth){
				return 0f;
			}
			else if(absXOffset >= currentWallWidth){
				float t = (currentFalloffWidth - absXOffset) / (currentFalloffWidth - currentWallWidth);
				
				return waveHeight * t;
			}
			else if(absXOffset >= currentClosingWidth){
				return waveHeight;
			}
			else{
				// Reached only when currentClosingWidth > 0, since offsets are non-negative. With
				// width 10, shrink 1 and offset 5, the height is halved.
				float t = (currentClosingWidth - absXOffset) / currentClosingWidth;
				
				return waveHeight - (waveHeight * (currentClosingShrink * t));
			}
		}
		
		return _GetWaveHeightFromOffset(absXOffset);
	}
	
	// Gets the wave angle from an absolute offset on the x axis
	private float GetWaveAngleFromOffset(float absXOffset){
		if (Mathfx.IsEditor) {
			if(state == WaveState.Inactive){
				return 0f;
			}
			
			// Before the break the whole face has one angle.
			if(currentAngle < breakAngle){
				return currentAngle;
			}
			
			// Outside the curl band the face stays at breakAngle.
			if(absXOffset >= currentCurlWidth){
				return breakAngle;
			}
			else if(absXOffset >= currentCrashWidth){
				float maxAngle = 90f;
				if(currentAngle < 90f){
					maxAngle = currentAngle;
				}
				// Across the curl band the angle rises inward from breakAngle to min(currentAngle,
				// 90). With current 200 and break 45, the middle of 25..35 gives 67.5°.
				float t = (currentCurlWidth - absXOffset) / (currentCurlWidth - currentCrashWidth);
				return breakAngle + ((maxAngle - breakAngle) * t);
			}
			else if(absXOffset >= currentTubeWidth){
				float minAngle = 90f;
				if(currentAngle < 90f){
					minAngle = currentAngle;
				}
				
				// Across the crash band it rises from that cap to currentAngle. The middle of
				// 20..25 gives 145°.
				float t = (currentCrashWidth - absXOffset) / (currentCrashWidth - currentTubeWidth);
				return minAngle + ((currentAngle - minAngle) * t);
			}
			
			return currentAngle;
		}
		return _GetWaveAngleFromOffset(absXOffset);
	}
	
	// Get the current angle at a specific x position
	public float GetAngle(float xPos){
		if (Mathfx.IsEditor) {
			float posAbsX = Mathf.Abs(xPos - thisTransform.position.x);
			
			return GetWaveAngleFromOffset(posAbsX);
		}
		float result = _GetAngle(xPos);
		return result;
	}
	
	// Get the current radius at a specific x position
	public float GetRadius(float xPos){
		if (Mathfx.IsEditor) {
			float posAbsX = Mathf.Abs(xPos - thisTransform.position.x);
			
			float waveHeightHere = GetWaveHeightFromOffset(posAbsX);
			
			if(waveHeightHere <= 0f){
				return 0f;
			}
			
			float radius;
			
			if(state == WaveState.Approaching || state == WaveState.Steepening){
				radius = waveHeightHere * invSinCurrentAngle;
			}
			else{
				float waveAngleHere = GetWaveAngleFromOffset(posAbsX);
				
				// Exact equality picks the cached reciprocal. Angles below 90 compute sin
				// directly, and angles of 90 or more use the height as the radius.
				if(waveAngleHere == breakAngle){
					radius = waveHeightHere * invSinBreakAngle;
				}
				else if(waveAngleHere < 90f){
					radius = waveHeightHere / Mathf.Sin(waveAngleHere * Mathf.Deg2Rad);
				}
				else{
					radius = waveHeightHere;
				}
			}
			
			return radius;
		}
		float result = _GetRadius(xPos);
		return result;
	}
	
	/// <summary>
	/// Always uses the C# radius formula. The angle and height helpers still forward to native code
	/// when Mathfx.IsEditor is false.
	/// </summary>
	private void GetAngleAndRadiusAtXPos(float xPos, out float actualAngle, out float actualRadius){
		if(state == WaveState.Inactive){
			actualAngle = 0f;
			actualRadius = 0f;
			return;
		}
		
		float posAbsX = Mathf.Abs(xPos - thisTransform.position.x);
		actualAngle = GetWaveAngleFromOffset(posAbsX);
		float waveHeightHere = GetWaveHeightFromOffset(posAbsX);
		
		if(state == WaveState.Approaching || state == WaveState.Steepening){
			actualRadius = waveHeightHere * invSinCurrentAngle;
		}
		else{
			if(actualAngle == breakAngle){
				actualRadius = waveHeightHere * invSinBreakAngle;
			}
			else if(actualAngle < 90f){
				actualRadius = waveHeightHere / Mathf.Sin(actualAngle * Mathf.Deg2Rad);
			}
			else{
				actualRadius = waveHeightHere;
			}
		}
	}
	
	public float GetAngleOffsetAtPos(float xPos, float rotAngle){
		
		if(state == WaveState.Inactive){
			return 0f;
		}
		
		float waveAngle, waveRadius;
		
		GetAngleAndRadiusAtXPos(xPos, out waveAngle, out waveRadius);
		
		if(rotAngle > waveAngle){
			return waveRadius;
		}
		
		// Scales the radius by the square root of the angle fraction. For rotAngle 45 on a 180°
		// wave the result is half the radius.
		float fac = rotAngle / waveAngle;
		
		float facRadius = Mathf.Sqrt(fac);
		
		return waveRadius * facRadius;		
	}
	
	public float GetSteepnessAtPos(Vector3 pos){
		
		if(state == WaveState.Inactive){
			return 0f;
		}
		
		float waveAngle, waveRadius;
		
		GetAngleAndRadiusAtXPos(pos.x, out waveAngle, out waveRadius);
		
		float zDif = pos.z - thisTransform.position.z;
		
		if(zDif < 0f){
			return 0f;
		}
		
		float lfrac, sfrac;
		
		// Beyond the peak the sign flips: -waveAngle at dz = r, easing back toward 0 by dz = 2r.
		if(zDif > waveRadius){
			lfrac = 2f - (zDif / waveRadius);
			sfrac = lfrac * lfrac;
			return -waveAngle * sfrac;
		}
		
		// Up to the peak the steepness grows quadratically from 0 at the origin to waveAngle at dz
		// = r.
		lfrac = zDif / waveRadius;
		sfrac = lfrac * lfrac;
		return waveAngle * sfrac;
	}
	
	// Gets the unmodified peak position for a specific x value
	public Vector3 GetUnmodifiedPeakPosition(float xPos){
		if (Mathfx.IsEditor) {
			if( state == WaveState.Inactive){
				return thisTransform.position;
			}
			
			float radius = GetRadius(xPos);
			
			Vector3 peakPos = thisTransform.position;
			peakPos.x = xPos;
			// The undeformed peak sits one radius ahead of the origin in z.
			peakPos.z += radius;
			
			return peakPos;
		}
		Vector3 result = _GetUnmodifiedPeakPosition(xPos);
		return result;
	}
	
	// Gets the crash position of the wave for a specific x value
	public Vector3 GetUnmodifiedCrashPosition(float xPos){

		if(state == WaveState.Inactive){
			return thisTransform.position;
		}
		
		float posAbsX = Mathf.Abs(xPos - thisTransform.position.x);
		float waveAngle = GetWaveAngleFromOffset(posAbsX);
		
		float radius = GetRadius(xPos);

		// The angle is clamped to 45..180 before the cosine. At 180° the lip lands one radius
		// behind the origin, at 90° at the origin, and at 45° about 0.71r ahead.
		float crashZoffset = Mathf.Cos(Mathf.Clamp(waveAngle, 45f, 180f) * Mathf.Deg2Rad) * radius;

		Vector3 peakPos = thisTransform.position;
		
		peakPos.x = xPos;
		peakPos.z += crashZoffset;
		
		return peakPos;
	}
	
	public Vector3 GetUnmodifiedResurfacePosition(Vector3 pos){
		
		if(state == WaveState.Inactive){
			return thisTransform.position;
		}
		
		float radius = GetRadius(pos.x);
		
		float zOff = pos.z - thisTransform.position.z;
		
		if(zOff < 0f || zOff >= radius){
			return pos;
		}
		
		// Mirrors z about the peak: z becomes 2r - z. With r 6 and offset 2 the result is 10.
		float na = radius - zOff;
		
		pos.z += na * 2f;

		return pos;
	}
	
	public Vector3 GetUnmodifiedWaveTop(Vector3 pos){
		
		if(state == WaveState.Inactive){
			return thisTransform.position;
		}
		
		float waveAngle, radius;
		
		GetAngleAndRadiusAtXPos(pos.x, out waveAngle, out radius);
		
		if(waveAngle > 45f){
			// Averages 45 with the angle capped at 115. For 180° this gives 80, a fraction of
			// 0.444 and a square root of 0.667, so the top lies at the origin plus 1.33r.
			float length = (45f + Mathf.Clamp(waveAngle, 45f, 115f)) * 0.5f;
			
			float frac = length / waveAngle;
			
			float lenRadFrac = Mathf.Sqrt(frac);
			
			pos.z = thisTransform.position.z + (2f * radius) - (radius * lenRadFrac);
			return pos;
		}
		
		pos.z = thisTransform.position.z + radius;
		return pos;
	}
	
	// Tests if the position has missed the wave
	public bool TestMissed(Vector3 position){
		
		float radius = GetRadius(position.x);
		
		// A point counts as missed once it is more than 2.5 radii plus 10 ahead. For r 5 that is
		// 22.5.
		if(position.z > thisTransform.position.z + (radius * 2.5f) + 10f){
			return true;
		}
		return false;
	}
	
	// Tests if the position is left of the wave
	public bool TestLeft(Vector3 position){

		float radius = GetRadius(position.x);
		
		// Returns true when the point is outside the box that spans -1.5r to 2r in z and the
		// falloff half-width in x.
		if(position.z > thisTransform.position.z + (radius * 2f)){
			return true;
		}
		
		if(position.z < thisTransform.position.z - (radius * 1.5f)){
			return true;
		}
		
		if(position.x > thisTransform.position.x + currentFalloffWidth){
			return true;
		}
		
		if(position.x < thisTransform.position.x - currentFalloffWidth){
			return true;
		}
		
		return false;
	}
	
	// Tests if the position is on the wave
	public bool TestOn(Vector3 position){
		
		float radius = GetRadius(position.x);
		
		// The point is on the wave only between the origin and the peak in z and within the
		// falloff half-width in x.
		if(position.z > thisTransform.position.z + radius){
			return false;
		}
		
		if(position.z < thisTransform.position.z){
			return false;
		}
		
		if(position.x > thisTransform.position.x + currentFalloffWidth){
			return false;
		}
		
		if(position.x < thisTransform.position.x - currentFalloffWidth){
			return false;
		}
		
		return true;
	}
	
	// Tests if the position is inside a tube
	public bool TestInTube(Vector3 position){

		// A tube exists only once the curl reaches a half turn. The point must then be within one
		// radius in z and inside the tube band.
		if(currentAngle < 180f){
			return false;
		}
		
		float radius = GetRadius(position.x);
		
		if(position.z < thisTransform.position.z - radius){
			return false;
		}
		
		if(position.z > thisTransform.position.z + radius){
			return false;
		}
		
		float offX = Mathf.Abs(position.x - thisTransform.position.x);
		
		if(offX < currentTubeWidth){
			return true;
		}
		
		return false;
	}
	
	// Tests if the position is near the peak of the wave
	public bool TestPeak(Vector3 position, float offset, float threshold){
		float radius = GetRadius(position.x);
		
		// Distance in z from the peak, shifted by offset, must be under threshold.
		float diff = Mathf.Abs(thisTransform.position.z + radius + offset - position.z);
		
		return diff < threshold;
	}
	
	public bool TestBreakBoard(Vector3 position){
		
		if(currentAngle < 90f){
			return false;
		}
		
		if(waveHeight < 4f){ // currently assuming smallest board width will be at leat 4
			return false;
		}
		
		float radius = GetRadius(position.x);
		
		float zAbs = position.z - thisTransform.position.z;
		float zDif = Mathf.Abs(zAbs);
		
		if( zDif > radius){
			return false;
		}
		
		float xAbs = position.x - thisTransform.position.x;
		float xDif = Mathf.Abs(xAbs);
		
		// Only points whose local lip is past vertical count, even when the wave's own angle
		// already is.
		float waveAngleHere = GetWaveAngleFromOffset(xDif);
		
		if(waveAngleHere > 90f){
			return true;
		}
		
		return false;
	}
	
	// Tests if the position is in the crash area of the wave
	public bool TestInCrash(Vector3 workingPosition){
		
		// Compares by WaveState's underlying value, so only states numbered at or above Breaking
		// pass.
		if(state < WaveState.Breaking){
			return false;
		}
		
		if(currentAngle < 180f){
			return false;
		}
		
		if(waveHeight < 1f){
			return false;
		}
		
		EWaveRegion waveRegion = GetWaveRegion(workingPosition.x);
		
		// Keeps only regions whose enum value is at most E_WR_CURL.
		if(waveRegion > EWaveRegion.E_WR_CURL){
			return false;
		}

		float radius = GetRadius(workingPosition.x);
		
		if(radius < 1f){
			return false;
		}
		
		// The point must lie within 0.25 in z of one radius behind the origin, where a fully
		// curled lip lands.
		float zDiff = Mathf.Abs((thisTransform.position.z - radius) - workingPosition.z);
		
		if(zDiff > 0.25f){
			return false;
		}
		
		return true;
	}
	
	// Returns the wave speed of tubes
	public float GetTubeSpeed(float xPos){
		
		// The right side gains the widening speed, and the left side loses it.
		if(xPos > thisTransform.position.x){
			return velocity.magnitude + widthGrowthRate;
		}
		
		return velocity.magnitude - widthGrowthRate;
	}
	
	// Returns the wave velocity of tubes
	public Vector3 GetTubeVelocity(float xPos){
			
		Vector3 tubeVelocity = velocity;
		
		if(xPos > thisTransform.position.x){
			// Tubes on the right side move toward +x as the bands widen.
			tubeVelocity.x += widthGrowthRate;
		} else {
			tubeVelocity.x -= widthGrowthRate;
		}
		
		return tubeVelocity;
	}
	
	// Returns the wave velocity of tubes
	public Vector3 GetTubeVelocity(bool right){
			
		Vector3 tubeVelocity = velocity;
		
		// The opposite convention to the float overload: right = true subtracts the widening rate.
		if(right){
			tubeVelocity.x -= widthGrowthRate;
		} else {
			tubeVelocity.x += widthGrowthRate;
		}
		
		return tubeVelocity;
	}
}
