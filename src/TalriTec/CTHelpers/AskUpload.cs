/*
 * Runs a prompt screen made of five bars and a logo, all held by a shared AssetControlMgr. FadeOn
 * sets each bar's start and target positions, text and look. FadeOff calls UseStartPosition and
 * Stop_Coroutine on every bar and moves the logo's target back off-screen. Tap passes hit-testing
 * to the manager, and Kick reports whether bar 0 has arrived.
 */
using UnityEngine;

public class AskUpload : MonoBehaviour
{
	public AssetControlMgr AssetMgr;
	public Texture2D backgroundTexture = null;

	// Use this for initialization
	private void Start()
	{
	}

	// Update is called once per frame
	private void Update()
	{
	}

	/// <summary>
	/// Returns whatever index CheckButtons reports for the point; doubleclick is ignored.
	/// </summary>
	public int Tap(float x, float y, bool doubleclick)
	{
		return AssetMgr.CheckButtons(x, y);
	}

	public void FadeOn()
	{
		InitAssets();
	}

	public void FadeOff()
	{
		FadeOffAssets();
	}

	/// <summary>
	/// Only bar 0, the BACK button, is checked, so this turns true once that bar reaches its target
	/// even if others are still moving.
	/// </summary>
	public bool Kick()
	{
		return AssetMgr.IsBarAtTarget(0);
	}

	private void InitAssets()
	{
		// num is the running bar index, incremented after each block, so bars 0 to 4 become BACK,
		// two prompt lines, YES and NO.
		int num = 0;
		AssetMgr.SetBarActive(num, true);
		AssetMgr.SetBarPosition(num, -2f, -0.4f);
		AssetMgr.SetBarTargetPosition(num, -0.65f, -0.45f);
		AssetMgr.SetFont(num, 2);
		AssetMgr.SetRotation(num, Vector3.zero);
		AssetMgr.SetGuiTexture(num, 1);
		AssetMgr.SetColour(num, Color.black);
		AssetMgr.SetMargin(num, 120f);
		AssetMgr.SetBarText(num, Language.Translate("BACK"));
		AssetMgr.SetBarWidth(num, 200f);
		AssetMgr.Start_Coroutine(num);
		num++;
		AssetMgr.SetBarActive(num, true);
		AssetMgr.SetBarPosition(num, 0f, -1f);
		AssetMgr.SetBarTargetPosition(num, -0.38f, 0.3f);
		AssetMgr.SetFont(num, 2);
		AssetMgr.SetRotation(num, Vector3.zero);
		AssetMgr.SetGuiTexture(num, 0);
		AssetMgr.SetColour(num, Color.black);
		AssetMgr.SetMargin(num, 30f);
		AssetMgr.SetBarText(num, Language.Translate("Would you like to upload"));
		AssetMgr.SetBarWidth(num, 350f);
		// Bars 1 and 2 are the prompt text and get no Start_Coroutine call, unlike the three
		// button bars.
		num++;
		AssetMgr.SetBarActive(num, true);
		AssetMgr.SetBarPosition(num, 0f, -1f);
		AssetMgr.SetBarTargetPosition(num, -0.45f, 0.1f);
		AssetMgr.SetFont(num, 2);
		AssetMgr.SetRotation(num, Vector3.zero);
		AssetMgr.SetGuiTexture(num, 0);
		AssetMgr.SetColour(num, Color.black);
		AssetMgr.SetMargin(num, 30f);
		AssetMgr.SetBarText(num, Language.Translate("results to Surf Trip Website?"));
		AssetMgr.SetBarWidth(num, 400f);
		num++;
		AssetMgr.SetBarActive(num, true);
		AssetMgr.SetBarPosition(num, 0f, -1f);
		AssetMgr.SetBarTargetPosition(num, -0.25f, -0.2f);
		AssetMgr.SetFont(num, 2);
		AssetMgr.SetRotation(num, Vector3.zero);
		AssetMgr.SetGuiTexture(num, 1);
		AssetMgr.SetColour(num, Color.black);
		AssetMgr.SetMargin(num, 30f);
		AssetMgr.SetBarText(num, Language.Translate("YES"));
		AssetMgr.SetBarWidth(num, 100f);
		AssetMgr.Start_Coroutine(num);
		num++;
		AssetMgr.SetBarActive(num, true);
		AssetMgr.SetBarPosition(num, 0f, -1f);
		AssetMgr.SetBarTargetPosition(num, 0.3f, -0.2f);
		AssetMgr.SetFont(num, 2);
		AssetMgr.SetRotation(num, Vector3.zero);
		AssetMgr.SetGuiTexture(num, 1);
		AssetMgr.SetColour(num, Color.black);
		AssetMgr.SetMargin(num, 30f);
		AssetMgr.SetBarText(num, Language.Translate("NO"));
		AssetMgr.SetBarWidth(num, 90f);
		AssetMgr.Start_Coroutine(num);
		num++;
		// The logo starts off-screen at x -1 and slides to -0.4; FadeOffAssets sets its target
		// back to -1.
		AssetMgr.SetLogoActive(true);
		AssetMgr.SetLogoSize(100f, 80f);
		AssetMgr.SetLogoPosition(-1f, 0.35f);
		AssetMgr.SetLogoTargetPosition(-0.4f, 0.35f);
	}

	private void FadeOffAssets()
	{
		// The bound 5 matches the five bars set up in InitAssets, so adding a bar there means
		// raising it here.
		for (int i = 0; i < 5; i++)
		{
			AssetMgr.UseStartPosition(i);
			AssetMgr.Stop_Coroutine(i);
		}
		AssetMgr.SetLogoTargetPosition(-1f, 0.35f);
	}
}
