/*
 * Objectives describe tutorial and game-mode goals as a series of text pages, each pairing a text
 * asset with two stick values, plus virtual hooks that subclasses override to decide when a goal
 * activates and completes. Initialise must run first: it allocates the pages and fetches the
 * player, arrow, wave, UI and achievements components by scene tag, which the subclass checks then
 * read. Pages are filled through SetPage and SetJoy and read back at CurrentPage, which NextPage
 * and GotoLastPage move.
 */
using UnityEngine;


[System.Serializable]
public class ObjectivePage 
{
	public TextAsset			objectiveText;
	public int					leftstick;
	public int					rightstick;
}



[System.Serializable]
public class ObjectivePages 
{
	public ObjectivePage[]		objectivePage;
}


[System.Serializable]
public class Objective
{
	public ObjectivePage[]		Pages;
	public bool					isActive;

	protected Player			player;
	protected Arrow				arrow;
	protected WaveGenerator		waveGenerator;
	protected Wave				wave;
	protected UI				ui;
	protected float				RunningTime;
	
	public Achievements			achievements;
	
	protected int				NumPages;
	protected int				CurrentPage;
	
	protected	float			arrowDistance = 10.0f;
	
	/// <summary>
	/// Replaces any earlier pages with _numPages empty ones. Every tag looked up below must exist
	/// in the scene, because each component is read straight from the object FindWithTag returns.
	/// </summary>
	public void Initialise(int _numPages)
	{
		NumPages = _numPages;
		Pages = new ObjectivePage[NumPages];
		RunningTime = 0;
		
		for(int i = 0; i < NumPages; i++)
		{	
			Pages[i] = new ObjectivePage();
		}
		
		isActive = false;
		
		GameObject goPlayer = GameObject.FindWithTag( "Player" );
		player = ( Player )goPlayer.GetComponent( typeof( Player ) );
		
		GameObject goAchievement = GameObject.FindWithTag( "GameManager" );
		achievements = ( Achievements )goAchievement.GetComponent( typeof( Achievements ) );
		
		GameObject goArrow = GameObject.FindWithTag( "Arrow" );
		arrow = ( Arrow )goArrow.GetComponent( typeof( Arrow ) );

		GameObject goWaveGenerator = GameObject.FindWithTag( "WaveGenerator" );
		waveGenerator = ( WaveGenerator )goWaveGenerator.GetComponent( typeof( WaveGenerator ) );
		
		GameObject goWaves = GameObject.FindWithTag( "Wave" );
		wave = ( Wave )goWaves.GetComponent( typeof( Wave ) );
		
		GameObject goUI = GameObject.FindWithTag( "UI" );
		ui = ( UI )goUI.GetComponent( typeof( UI ) );
	}
	
	/// <summary>
	/// The page index must lie in 0 to NumPages-1 as set by Initialise, otherwise the array access
	/// throws; SetJoy follows the same rule.
	/// </summary>
	public void SetPage(int page, TextAsset textAsset)
	{
		Pages[page].objectiveText = textAsset;
	}
	
	public void SetJoy(int page, int leftjoy, int rightjoy)
	{
		Pages[page].leftstick = leftjoy;
		Pages[page].rightstick = rightjoy;
	}

	/// <summary>
	/// GetText, GetJoyLeft and GetJoyRight all read the page at CurrentPage, so their values change
	/// only when NextPage or GotoLastPage moves it.
	/// </summary>
	public TextAsset GetText()
	{
		return Pages[CurrentPage].objectiveText;
	}
	
	public int GetJoyLeft()
	{
		return Pages[CurrentPage].leftstick;
	}
	
	public int GetJoyRight()
	{
		return Pages[CurrentPage].rightstick;
	}
	
	public bool GotoLastPage()
	{
		if(Debug.isDebugBuild)
		{
			Debug.Log("Last Page");
		}
		CurrentPage = NumPages-1;
		
		return true;
	}
	
	/// <summary>
	/// Advances one page unless already on the last one. With 3 pages, CurrentPage 2 returns false
	/// and stays at 2.
	/// </summary>
	public bool NextPage()
	{		
		if(Debug.isDebugBuild)
		{
			Debug.Log("Next Page");
		}
		if(CurrentPage >= NumPages-1)
		{
			return false;
		}

		CurrentPage++;
				
		return true;
	}
	
	/// <summary>
	/// Only reports whether CurrentPage is at or past the final index; it never moves the page.
	/// </summary>
	public bool LastPage()
	{
		if(CurrentPage >= NumPages-1)
		{
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// The base hooks never activate or complete anything, so a plain Objective stays inert until a
	/// subclass overrides them.
	/// </summary>
	public virtual bool CheckActivate()
	{
		return false;
	}
	
	public virtual bool CheckComplete()
	{
		return false;
	}
	
	public virtual void OnActivate()
	{
	}
	
	public virtual void OnComplete()
	{
	}
	
	public virtual bool IsEndGameScreen()
	{
		return false;
	}
}


public class ObjectiveEnterWater : Objective
{
	/// <summary>
	/// Activates while the player is on the shore and completes once the player's state becomes
	/// entering the water.
	/// </summary>
	public override bool CheckActivate()
	{
		if(player.GetState() == EPlayerState.E_PS_ON_SHORE)
		{		
			return true;
		}
		
		return false;
	}
	
	public override bool CheckComplete()
	{
		if(player.GetState() == EPlayerState.E_PS_ENTER_WATER)
		{		
			if(Debug.isDebugBuild)
			{
				Debug.Log("ObjectiveEnterWater");
			}
			return true;
		}
		
		return false;
	}
	
	public override void OnActivate()
	{
	}
	
	public override void OnComplete()
	{
	}
}


public class ObjectiveWaitSeconds : Objective
{
	public override bool CheckActivate()
	{

		// Activates at tutorial stage 4 and then completes on its first check.
		if(ui.tutorial.HuntingtonTutorialStage == 4)
		{		
			return true;
		}
		
		return false;
	}
	
	public override bool CheckComplete()
	{
		return true;
	}
	
	public override void OnActivate()
	{
	}
	
	public override void OnComplete()
	{
	}
}

public class ObjectiveDone : Objective
{
	public override bool CheckActivate()
	{
		return true;
	}
	
	public override bool CheckComplete()
	{
		return true;
	}
	
	public override void OnActivate()
	{
	}
	
	public override void OnComplete()
	{
	}
}

public class ObjectiveWaitForTimeOut : Objective
{
	public override bool CheckActivate()
	{
		return true;
	}
	
	/// <summary>
	/// Activates at once and completes when the UI countdown reaches zero or below.
	/// </summary>
	public override bool CheckComplete()
	{
		if(ui.timer.currentTime <= 0)
		{		
			return true;
		}
		return false;
	}
	
	public override void OnActivate()
	{
		// Points the arrow at the wave generator's peak at the moment of activation.
		arrow.targetPoint = waveGenerator.wavePeak;
	}
	
	public override void OnComplete()
	{
	}
}


public class ObjectiveDoneWinLose : Objective
{
	/// <summary>
	/// Waits for the countdown to run out, then completes on its first check and marks itself as
	/// the end-game screen.
	/// </summary>
	public override bool CheckActivate()
	{
		
		if(ui.timer.currentTime <= 0)
		{		
			return true;
		}
		
		return false;
	}
	
	public override bool CheckComplete()
	{
		if(Debug.isDebugBuild)
		{
			Debug.Log("COMPLETED !!!!");
		}
		return true;
	}
	
	public override void OnComplete()
	{
	}
	
	public override bool IsEndGameScreen()
	{
		return true;
	}
}
