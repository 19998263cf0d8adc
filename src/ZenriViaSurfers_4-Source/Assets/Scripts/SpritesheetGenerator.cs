/*
 * Packs equally sized frame textures into one grid texture and saves it as a PNG at Start.
 * VerifyFrameTextures checks every frame against frameWidth and frameHeight. One of the two
 * dimension calculators then fills framesX, framesY, sheetWidth and sheetHeight. CreateSpritesheet
 * copies the frames in row order and hands the texture to WriteOutPNG, and each step runs only
 * when the previous one succeeded, with both sheet sides capped at 1024 pixels.
 */
using UnityEngine;
using System.IO;

public class SpritesheetGenerator : MonoBehaviour 
{
	public bool powerOfTwo = true;
	
	public int frameWidth;
	public int frameHeight;
	public Texture2D[] frames;
	
	private int framesX;
	private int framesY;
	private int sheetWidth;
	private int sheetHeight;
	
	public string outputPath = "/SpritesheetGenerator/SpritesheetGenerator/Assets/Textures/";
	public string filename = "spriteSheet";
	
	private Texture2D spriteSheet;
	private string fullFilename;
	
	// Use this for initialization
	void Start () 
	{
		if(VerifyFrameTextures())
		{
			if(Debug.isDebugBuild)
				Debug.Log("All textures have the correct dimensions.");
			
			bool isCalculateSheetDimsOk = false;
			
			if(powerOfTwo)
			{
				isCalculateSheetDimsOk = CalculateSheetDimensionsPOT();
			}
			else
			{
				isCalculateSheetDimsOk = CalculateSheetDimensionsMin();
			}
		
			if(isCalculateSheetDimsOk)
			{
				if(Debug.isDebugBuild)
					Debug.Log("Sheet dimensions are valid: " + framesX + "x" + framesY + ", " + sheetWidth + "x" + sheetHeight + ".");
				
				if(CreateSpritesheet())
				{
					if(Debug.isDebugBuild)
						Debug.Log("Successfully create spritesheet: " + fullFilename);
				}
				
			}
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	bool VerifyFrameTextures()
	{
		// Checks all frames instead of stopping at the first mismatch, so each bad one is logged,
		// and an empty array passes.
		bool allFramesValid = true;
		
		for(int i=0; i<frames.Length; ++i)
		{
			if(frames[i].width != frameWidth)
			{
				if(Debug.isDebugBuild)
					Debug.Log("Frame width of texture " + i + " is all fucked up.");
				allFramesValid = false;
			}
			
			if(frames[i].height != frameHeight)
			{
				if(Debug.isDebugBuild)
					Debug.Log("Frame height of texture " + i + " is all fucked up.");
				allFramesValid = false;
			}
		}
		
		return allFramesValid;
	}
	
	bool CalculateSheetDimensionsPOT()
	{
		bool calcOk = true;
		
		framesX = 1;
		framesY = 1;
		
		bool doubleX = true;
		
		// Doubles columns and rows in turn until the grid holds every frame, so 5 frames go 1x1,
		// 2x1, 2x2, then 4x2. The sheet's pixel size is a power of two only if the frame size is.
		while((framesX * framesY) < frames.Length)
		{
			if(doubleX)
			{
				framesX = framesX == 1 ? 2 : framesX *= 2;
				doubleX = false;
			}
			else
			{
				framesY = framesY == 1 ? 2 : framesY *= 2;
				doubleX = true;
			}
		}
		
		sheetWidth = framesX * frameWidth;
		sheetHeight = framesY * frameHeight;
		
		if(sheetWidth > 1024)
		{
			if(Debug.isDebugBuild)
				Debug.Log("Spritesheet width exceeds 1024: " + sheetWidth);
			calcOk = false;
		}
		
		if(sheetHeight > 1024)
		{
			if(Debug.isDebugBuild)
				Debug.Log("Spritesheet height exceeds 1024: " + sheetHeight);
			calcOk = false;
		}
		
		return calcOk;
	}
	
	bool CalculateSheetDimensionsMin()
	{
		bool calcOk = true;
		
		framesX = 1;
		framesY = 1;
		
		// Requires positive frame dimensions, and a frame wider or taller than 1024 leaves no
		// candidate grid.
		int maxFramesX = 1024 / frameWidth;
		int maxFramesY = 1024 / frameHeight;
		
		// Starting one above the largest possible waste and perimeter lets the first fitting grid
		// be accepted.
		int minSquareness = (maxFramesX * maxFramesY) + 1;
		int minDimensions = maxFramesX + maxFramesY + 1;
		
		for(int framesYTable = 1; framesYTable <= maxFramesY; ++framesYTable)
		{
			for(int framesXTable = 1; framesXTable <= maxFramesX; ++framesXTable)
			{	
				if(framesXTable * framesYTable >= frames.Length)
				{
					int currSquareness = (framesXTable * framesYTable) - frames.Length;
					// A grid is kept only if it wastes no more cells than the best so far and has
					// a strictly smaller perimeter. For 5 frames of 256 pixels, the 4x4 limit
					// yields 3x2.
					if(currSquareness <= minSquareness)
					{
						int currDimensions = framesXTable + framesYTable;
						if(currDimensions < minDimensions)
						{
							minSquareness = currSquareness;
							minDimensions = currDimensions;
							
							framesX = framesXTable;
							framesY = framesYTable;
						}
					}
				}
			}
		}
		
		// If no grid fit, the grid stays 1x1 and this check fails.
		if((framesX * framesY) < frames.Length)
		{
			if(Debug.isDebugBuild)
				Debug.Log("Not enough space for all frames, current: " + frames.Length + ", max: " + (maxFramesX * maxFramesY));
			calcOk = false;
		}
		
		sheetWidth = framesX * frameWidth;
		sheetHeight = framesY * frameHeight;
		
		if(sheetWidth > 1024)
		{
			if(Debug.isDebugBuild)
				Debug.Log("Spritesheet width exceeds 1024: " + sheetWidth);
			calcOk = false;
		}
		
		if(sheetHeight > 1024)
		{
			if(Debug.isDebugBuild)
				Debug.Log("Spritesheet height exceeds 1024: " + sheetHeight);
			calcOk = false;
		}
		
		return calcOk;
	}
	
	bool CreateSpritesheet()
	{
		bool creationOk = true;
		
		spriteSheet = new Texture2D(sheetWidth, sheetHeight);
		
		int currPixelOffsetX = 0;
		// Texture rows count from the bottom, so filling starts at the top row; for a 3x2 grid of
		// 256-pixel frames the rows sit at y 256, then 0.
		int currPixelOffsetY = sheetHeight - frameHeight;
		
		int currIndex = 0;
		
		for(int currY=0; currY<framesY; ++currY)
		{
			for(int currX=0; currX<framesX; ++currX)
			{
				if(currIndex < frames.Length)
				{
					spriteSheet.SetPixels(currPixelOffsetX, currPixelOffsetY, frameWidth, frameHeight, frames[currIndex].GetPixels());
				}
				else
				{
					if(Debug.isDebugBuild)
						Debug.Log("Break out of create spritesheet");
					// Leaves only the column loop, and later rows reach this branch at once.
					break;
				}
				
				++currIndex;
				currPixelOffsetX += frameWidth;
			}
			
			currPixelOffsetY -= frameHeight;
			currPixelOffsetX = 0;
		}
		
		spriteSheet.Apply();
		
		// Example name: spriteSheet_256x256_3x2_5.png.
		fullFilename = filename + "_" + frameWidth + "x" + frameHeight + "_" + framesX + "x" + framesY + "_" + frames.Length + ".png";
		
		// outputPath is joined directly, so it needs its trailing separator.
		WriteOutPNG(spriteSheet, outputPath + fullFilename);
		
		return creationOk;
	}
	
	public void WriteOutPNG(Texture2D outputTexture, string filename)
	{
		byte[] bytes = outputTexture.EncodeToPNG();
		// FileMode.Create replaces any existing file, and closing the writer also closes the
		// stream.
		FileStream fileStream = new FileStream(filename, FileMode.Create, FileAccess.Write);
		BinaryWriter pngBinaryWriter = new BinaryWriter(fileStream);
		for(int i=0; i < bytes.Length; ++i)
		{
			pngBinaryWriter.Write(bytes[i]);
		}
		pngBinaryWriter.Close();
	}
}
