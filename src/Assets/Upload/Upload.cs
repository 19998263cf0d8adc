/*
 * Drives an upload screen: FadeOn lays out two text bars and a logo, plays a sound at the effects
 * volume and builds a web form from saved PlayerPrefs statistics. FadeOff stops the sound and
 * sends the assets back. While the screen shows, Tap passes touches to the shared AssetControlMgr,
 * and Kick reports when the first bar has settled. FadeOn must run before Kick is useful, because
 * the bar targets are only set there.
 */
using UnityEngine;

public class Upload : MonoBehaviour
{
	public AssetControlMgr AssetMgr;
	public AudioSource uploadAudioSource;
	public GameSave GS;
	public string debug3;

	void Start()
	{
	}
	
	void Update()
	{
	}

	/// <summary>
	/// Returns whatever AssetMgr.CheckButtons reports for the touch point, so the caller reads
	/// button hits from the asset manager.
	/// </summary>
	public int Tap(float x, float y, bool doubleclick)
	{
		return AssetMgr.CheckButtons(x,y);
	}

	public void FadeOn()
	{
		InitAssets();

		// The sound uses the effects volume from the save, so the effects setting controls it.
		uploadAudioSource.volume = GS.GetEffects();
		uploadAudioSource.Play();

		WWWForm hs = new WWWForm();
		hs.AddField("game","BST");
		hs.AddField("version", "1.0");
		hs.AddField("version", "1.0");

		hs.AddField("name", PlayerPrefs.GetString("PlayerName", "Player"));

		// Integer stats use the int overload of AddField.
		hs.AddField("mondopoints", PlayerPrefs.GetInt("mondoPoints", 0));
		// Float stats are formatted with "00.00", giving at least two integer digits and exactly
		// two decimals, so 3.456 becomes "03.46" and 0 becomes "00.00" under the current culture's
		// decimal separator.
		hs.AddField("maxridetime", string.Format("{0:00.00}",  PlayerPrefs.GetFloat("maxRideTime", 0)));
		hs.AddField("maxtubetime", string.Format("{0:00.00}",  PlayerPrefs.GetFloat("maxTubeTime", 0)));
		hs.AddField("longestsuccessfulrun", string.Format("{0:00.00}",  PlayerPrefs.GetFloat("longestSuccessfulRun", 0)));
		hs.AddField("totalsurftime", string.Format("{0:00.00}",  PlayerPrefs.GetFloat("totalSurfTime", 0)));
		hs.AddField("largestwave", string.Format("{0:00.00}",  PlayerPrefs.GetFloat("largestWave", 0)));
		hs.AddField("largesttube",string.Format("{0:00.00}",  PlayerPrefs.GetFloat("largestTube", 0)));
		hs.AddField("maxconsecutivewaves", PlayerPrefs.GetInt("maxConsecutiveWaves", 0));
		hs.AddField("maxturns", PlayerPrefs.GetInt("maxTurns", 0));
		hs.AddField("wipeouts",PlayerPrefs.GetInt("wipeouts", 0));
		hs.AddField("waves",PlayerPrefs.GetInt("waves", 0));
		hs.AddField("careermaxridetime",string.Format("{0:00.00}",  PlayerPrefs.GetFloat("careerMaxRideTime", 0)));
		hs.AddField("careermaxtubetime",string.Format("{0:00.00}",  PlayerPrefs.GetFloat("careerMaxTubeTime", 0)));
		hs.AddField("careerlongestsuccessfulrun", string.Format("{0:00.00}",  PlayerPrefs.GetFloat("careerLongestSuccessfulRun", 0)));
		hs.AddField("careertotalsurftime", string.Format("{0:00.00}",  PlayerPrefs.GetFloat("careerTotalSurfTime", 0)));
		hs.AddField("careerlargestwave", string.Format("{0:00.00}",  PlayerPrefs.GetFloat("careerLargestWave", 0)));
		hs.AddField("careerlargesttube", string.Format("{0:00.00}",  PlayerPrefs.GetFloat("careerLargestTube", 0)));
		hs.AddField("careermaxconsecutivewaves", PlayerPrefs.GetInt("careerMaxConsecutiveWaves", 0));
		hs.AddField("careermaxturns", PlayerPrefs.GetInt("careerMaxTurns", 0));
		hs.AddField("careerwipeouts", PlayerPrefs.GetInt("careerWipeouts", 0));
		hs.AddField("careerwaves", PlayerPrefs.GetInt("careerWaves", 0));
    }

    /// <summary>
    /// Stops the sound before returning the assets, undoing FadeOn.
    /// </summary>
    public void FadeOff()
	{
		uploadAudioSource.Stop();
		FadeOffAssets();
	}

	/// <summary>
	/// True once bar 0, the "UPLOADING!" label, has reached the target that InitAssets gave it.
	/// </summary>
	public bool Kick()
	{
		return AssetMgr.IsBarAtTarget(0);
	}

	private void InitAssets()
	{
		// Bars 0 and 1 both start below the view at (0, -3) and glide to different targets, tilted
		// 9 degrees about Z.
		int i = 0;
		AssetMgr.SetBarActive(i, true);
		AssetMgr.SetBarPosition(i, 0.0f,-3.0f);
		AssetMgr.SetBarTargetPosition(i, -0.05f,-0.25f);
		AssetMgr.SetFont(i, 2);

		AssetMgr.SetRotation(i, new Vector3(0f, 0f, 9f));

		AssetMgr.SetColour(i, Color.black);
		AssetMgr.SetBarText(i, Language.Translate("UPLOADING!"));
		// The per-bar coroutine is started only after all of its settings are in place.
		AssetMgr.Start_Coroutine(i);
	
		i ++;
		AssetMgr.SetBarActive(i, true);
		AssetMgr.SetBarPosition(i, 0.0f,-3.0f);
		AssetMgr.SetBarTargetPosition(i, -0.5f,-0.0f);
		AssetMgr.SetFont(i, 2);

		AssetMgr.SetRotation(i, new Vector3(0f, 0f, 9f));

		AssetMgr.SetColour(i, Color.black);
		AssetMgr.SetBarText(i, Language.Translate("Please do not switch off device!"));
		AssetMgr.Start_Coroutine(i);
	
		// The logo slides in from x = -1 to x = -0.4; FadeOffAssets later sends it back to -1.
		AssetMgr.SetLogoActive(true);
		AssetMgr.SetLogoSize(100,80);
		AssetMgr.SetLogoPosition(-1f,0.35f);
		AssetMgr.SetLogoTargetPosition(-0.4f, 0.35f);
	}

	private void FadeOffAssets()
	{
		// Resets bars 0 to 4, which covers the two bars set up in InitAssets and any others the
		// manager holds at those indices.
		for (int i = 0 ; i < 5 ; i ++)
		{
			AssetMgr.UseStartPosition(i);
			AssetMgr.Stop_Coroutine(i);
		}
		AssetMgr.SetLogoTargetPosition(-1f, 0.35f);
	}
}
