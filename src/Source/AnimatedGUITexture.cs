/*
 * Plays a frame animation on a GUITexture by copying one cell at a time out of a sprite sheet
 * whose layout is read from its name. InitialiseAnimation parses the name and builds a frame-sized
 * texture, Update steps frames at frameRate in once, loop or ping-pong mode, and SetFrameTexture
 * copies the current cell. PlayAnimation and StopAnimation drive playback, and loading a new sheet
 * stops it.
 */
using UnityEngine;

public class AnimatedGUITexture : MonoBehaviour
{
	public Texture2D spriteSheet;
	public int frameRate = 30;
	public EAnimationType animationType;
	
	private GUITexture thisGUITexture;
	private int frameWidth;
	private int frameHeight;
	private int framesX;
	private int frameCount;
	private int currentFrame;
	private Rect thisPixelInset;
	private bool playing;
	private bool playForward;
	
	private float frameTime;
	private float lastFrameTime;
	
	// Use this for initialization
	void Awake ()
	{
		thisGUITexture = (GUITexture)gameObject.GetComponent(typeof(GUITexture));
		
		if (spriteSheet)
		{
			InitialiseAnimation();
		}
	}
	
	void Start ()
	{
		
	}
	
	private void InitialiseAnimation()
	{
		// A name like anim_64x32_4x2_8 splits into anim, 64, 32, 4, 2, 8, which gives 64x32
		// frames, 4 frames per row and 8 frames; the fifth token is not used.
		string[] tokens = spriteSheet.name.Split(new char[] {'_', 'x'});
		frameWidth = int.Parse(tokens[1]);
		frameHeight = int.Parse(tokens[2]);
		framesX = int.Parse(tokens[3]);
		frameCount = int.Parse(tokens[5]);
		currentFrame = 0;
							
		thisGUITexture.texture = new Texture2D(frameWidth, frameHeight);	
		
		thisPixelInset.width = frameWidth;
		thisPixelInset.height = frameHeight;
		// Negative half-size offsets centre the frame on the object's position.
		thisPixelInset.x = -frameWidth / 2;
		thisPixelInset.y = -frameHeight / 2;
		thisGUITexture.pixelInset = thisPixelInset;
		
		SetFrameTexture();
		
		playing = false;
		playForward = true;
		
		frameTime = 1f / frameRate;
		
		lastFrameTime = Time.time;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (playing && Time.time - lastFrameTime > frameTime)
		{
			// Advancing by frameTime instead of jumping to the current time keeps the cadence; if
			// several frames are owed, one is shown per Update until playback catches up.
			lastFrameTime += frameTime;
			
			if (playForward)
			{
				currentFrame++;
			}
			else
			{
				currentFrame--;
			}
			
			switch (animationType)
			{
				case EAnimationType.E_AT_ONCE:
					if (playForward)
					{
						if (currentFrame >= frameCount - 1)
						{
							playing = false;
						}
					}
					else
					{
						if (currentFrame <= 0)
						{
							playing = false;
						}
					}
					break;
				case EAnimationType.E_AT_LOOP:
					if (playForward)
					{
						if (currentFrame > frameCount - 1)
						{
							currentFrame = 0;
						}
					}
					else
					{
						if (currentFrame < 0)
						{
							currentFrame = frameCount - 1;
						}
					}
					break;
				case EAnimationType.E_AT_PING_PONG:
					if (playForward)
					{
						// Ping-pong reverses at each end, so the end frames are shown once per
						// bounce.
						if (currentFrame >= frameCount - 1)
						{
							currentFrame = frameCount - 1;
							playForward = false;
						}
					}
					else
					{
						if (currentFrame <= 0)
						{
							currentFrame = 0;
							playForward = true;
						}
					}
					break;

			}

			SetFrameTexture();	
		}
	}
	
	private void SetFrameTexture()
	{
		if (currentFrame < 0 || currentFrame >= frameCount)
		{
			if (Debug.isDebugBuild)
			{
				Debug.Log("current frame out of bounds");	
			}
			return;
		}
		
		// Frames run left to right from the top row, and GetPixels counts y from the bottom; frame
		// 5 of a 64-high sheet with four 64x32 frames per row lands at x 64, y 0.
		int x = (currentFrame % framesX) * frameWidth;
		int y = spriteSheet.height - ((currentFrame / framesX) + 1) * frameHeight;
		
		((Texture2D)thisGUITexture.texture).SetPixels(spriteSheet.GetPixels(x, y, frameWidth, frameHeight));
		((Texture2D)thisGUITexture.texture).Apply();	
	}
	
	public void PlayAnimation(bool playForward)
	{
		this.playForward = playForward;
		playing = true;
		// Restarting the clock means the first step comes one frameTime after this call.
		lastFrameTime = Time.time;
	}
	
	public void StopAnimation()
	{
		playing = false;
	}
	
	public void ResetAnimation(bool start)
	{
		if (start)
		{
			currentFrame = 0;
		}
		else
		{
			currentFrame = frameCount - 1;
		}
		
		SetFrameTexture();
	}
	
	public void SetAnimationType(EAnimationType animationType)
	{
		this.animationType = animationType;
	}
	
	public void SetAnimation(string spriteSheetName)
	{
		
		spriteSheet = (Texture2D) CKResources.Load(spriteSheetName);
		InitialiseAnimation();		
	}
}
