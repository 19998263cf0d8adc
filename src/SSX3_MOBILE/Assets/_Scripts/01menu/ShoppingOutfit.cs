/*
 * Runs the outfit shop screen. It has a 3D avatar the player spins by dragging, arrow buttons that
 * step through items of one clothing category, and five bars: 0 Back/Cancel, 1 Use/Buy/Confirm, 2
 * Suit, 3 Shorts, 4 Shirt. Tap handles every tap. When confirmBuy is set it runs a two-step
 * purchase; otherwise it tests the arrows and then the bars. Touch turns drags into spin velocity,
 * which Kick integrates and damps while easing the menu bar and avatar toward their targets. The
 * points balance is read from PlayerPrefs in FadeOn and written back after each purchase.
 */
using UnityEngine;

public class ShoppingOutfit : MonoBehaviour
{
    public AssetControlMgr AssetMgr;
    public GameObject avatar;
    public CharacterManager characterManager;
    public PlayerAnimation playerAnimation;
    public FEMaster femaster;
    public AudioClip selectAudioClip;
    public AudioClip moneyAudioClip;
    public AudioClip cancelAudioClip;
    public AudioClip swipeAudioClip;
    private Transform surfCharacterTransform;
    private float characterYPos;
    private float characterYPosTarget;
    private float characterZPos;
    private float characterXRot;
    private float characterYRot;
    private float characterZRot;
    private float firstX;
    private float firstY;
    private float characterRotVel;
    private float characterYVel;
    private bool swipePlayed;
    private float lastdist;
    public Vector3 targetX;
    public Vector3 positionX;
    private bool confirmBuy;
    public GUITexture menuBar;
    public GUITexture leftArrow;
    public GUITexture rightArrow;
    public Texture2D backgroundTexture;
    private ECharacterComponent characterComponent;
    private ClothingItem clothingItem;
    public GUITexture moneyTexture;
    public GUIText moneyText;
    public float MenuBarY;
    public float MenuBarTargetY;
    /// <summary>
    /// Scales tap-space deltas in Touch before they become velocities.
    /// </summary>
    public float Multiplier = 1500f;
    /// <summary>
    /// FadeOn overwrites this from the PlayerPrefs key mondoPoints, using 0 when the key is
    /// missing.
    /// </summary>
    private int mondoPoints = 500;

    public ShoppingOutfit()
    {
    }

    private void Start()
    {
        if (femaster == null)
        {
            GameObject gameObject = GameObject.FindWithTag("FEMaster");
            femaster = gameObject.GetComponent(typeof(FEMaster)) as FEMaster;
        }
        // The avatar must carry CharacterManager and PlayerAnimation. surfCharacterTransform is
        // the avatar's own transform, so writes through either name move the same object.
        characterManager = (avatar.GetComponent(typeof(CharacterManager)) as CharacterManager);
        playerAnimation = (avatar.GetComponent(typeof(PlayerAnimation)) as PlayerAnimation);
        surfCharacterTransform = avatar.transform;
        moneyTexture.enabled = false;
        moneyText.enabled = false;
    }

    private void Update()
    {
    }

    /// <summary>
    /// Each drag step takes the change since the last Touch or single Tap, scales it by Multiplier
    /// and adds it to the spin velocity Kick applies. With Multiplier 1500, moving 0.02 leftwards
    /// gives dx = 30 and adds 4.5 degrees per second to characterRotVel. The swipe sound plays once
    /// per gesture, when one step's |dx| + |dy| exceeds 50. The next single Tap clears swipePlayed.
    /// </summary>
    public void Touch(float x, float y)
    {
        float dx = (firstX - x) * Multiplier;
        firstX = x;
        characterRotVel += dx * 0.15f;
        float dy = (firstY - y) * Multiplier;
        firstY = y;
        characterYVel -= dy * 0.0015f;
        if (Mathf.Abs(dx) + Mathf.Abs(dy) > 50f && !swipePlayed)
        {
            swipePlayed = true;
            femaster.PlaySound(swipeAudioClip);
        }
    }

    /// <summary>
    /// Returns 0 for Back and 1 for Use/Buy outside confirmation. It returns −1 for arrows,
    /// category tabs, misses and every tap while confirming. A single tap also records the point
    /// that Touch measures drags from.
    /// </summary>
    public int Tap(float x, float y, bool doubleclick)
    {
        if (!doubleclick)
        {
            firstX = x;
            firstY = y;
            swipePlayed = false;
        }
        int bar = AssetMgr.CheckButtons(x, y);
        // While confirming, only bars 0 and 1 respond and the arrows and tabs are skipped. Nothing
        // is returned to the caller here, so Back cannot leave mid-purchase.
        if (confirmBuy)
        {
            switch (bar)
            {
            // Cancel: bar 0 is labelled BACK again and bar 1 returns to the price label.
            case 0:
                confirmBuy = false;
                AssetMgr.SetBarText(0, Language.Translate("BACK"));
                AssetMgr.SetBarWidth(0, 200f);
                AssetMgr.SetMargin(0, 120f);
                femaster.PlaySound(cancelAudioClip);
                AssetMgr.SetBarText(1, Language.Translate("BUY IT") + ": " + clothingItem.cost + " MP");
                AssetMgr.SetBarTargetPosition(1, 0.35f, -0.2f);
                break;
            case 1:
                // The buy goes ahead only if the balance covers the cost. For example, cost 300
                // against 500 leaves 200, which is shown and saved to PlayerPrefs at once. The buy
                // call matches the active category, and bar 1 then offers USE IT.
                if (clothingItem.cost <= mondoPoints)
                {
                    switch (characterComponent)
                    {
                    case ECharacterComponent.E_CC_SUIT:
                        characterManager.BuyCurrentSuit();
                        break;
                    case ECharacterComponent.E_CC_SHORTS:
                        characterManager.BuyCurrentShorts();
                        break;
                    case ECharacterComponent.E_CC_SHIRT:
                        characterManager.BuyCurrentShirt();
                        break;
                    }
                    femaster.PlaySound(moneyAudioClip);
                    confirmBuy = false;
                    AssetMgr.SetBarText(0, Language.Translate("BACK"));
                    AssetMgr.SetBarWidth(0, 200f);
                    AssetMgr.SetMargin(0, 120f);
                    mondoPoints -= clothingItem.cost;
                    moneyText.text = Language.Translate("MONEY") + ": " + mondoPoints + " MP";
                    PlayerPrefs.SetInt("mondoPoints", mondoPoints);
                    AssetMgr.SetBarText(0, Language.Translate("CANCEL"));
                    AssetMgr.SetBarWidth(0, 230f);
                    AssetMgr.SetMargin(0, 120f);
                    AssetMgr.SetBarText(1, Language.Translate("USE IT"));
                    AssetMgr.SetBarTargetPosition(1, 0.6f, -0.2f);
                }
                else
                {
                    // With too few points only the cancel sound plays and confirmBuy stays set, so
                    // the player can still cancel.
                    femaster.PlaySound(cancelAudioClip);
                }
                break;
            default:
                return -1;
            }
            return -1;
        }
        // Arrow hit boxes are 64 pixels square, converted to screen fractions. On a 1024 × 768
        // screen halfWidth is 0.03125 and halfHeight about 0.0417. Arrow positions are shifted by
        // 0.5 so they are compared in the same centred space as the tap x and y.
        float halfWidth = 64f / Screen.width * 0.5f;
        float halfHeight = 64f / Screen.height * 0.5f;
        Vector3 leftArrowPos = leftArrow.transform.position - new Vector3(0.5f, 0.5f, 0f);
        if (x > leftArrowPos.x - halfWidth && x < leftArrowPos.x + halfWidth && y > leftArrowPos.y - halfHeight && y < leftArrowPos.y + halfHeight)
        {
            // The arrow steps the active category and re-reads its current item, so clothingItem
            // and bar 1 follow the new choice. An unexpected category only re-reads the suit. Bar
            // 1 shows USE IT for owned items and the cost otherwise, and each label has its own
            // target x.
            switch (characterComponent)
            {
            case ECharacterComponent.E_CC_SUIT:
                characterManager.DecrementSuits();
                clothingItem = characterManager.GetCurrentSuit();
                break;
            case ECharacterComponent.E_CC_SHORTS:
                characterManager.DecrementShorts();
                clothingItem = characterManager.GetCurrentShorts();
                break;
            case ECharacterComponent.E_CC_SHIRT:
                characterManager.DecrementShirts();
                clothingItem = characterManager.GetCurrentShirt();
                break;
            default:
                clothingItem = characterManager.GetCurrentSuit();
                break;
            }
            if (clothingItem.owned)
            {
                AssetMgr.SetBarText(1, Language.Translate("USE IT"));
                AssetMgr.SetBarTargetPosition(1, 0.6f, -0.2f);
            }
            else
            {
                AssetMgr.SetBarText(1, Language.Translate("BUY IT") + ": " + clothingItem.cost + " MP");
                AssetMgr.SetBarTargetPosition(1, 0.35f, -0.2f);
            }
            playerAnimation.SetCharacterData(characterManager.GetCurrentCharacter(true));
        }
        // The right arrow is tested independently of the left, and the bar switch below runs after
        // both. A tap inside an arrow and a bar at once triggers both.
        Vector3 rightArrowPos = rightArrow.transform.position - new Vector3(0.5f, 0.5f, 0f);
        if (x > rightArrowPos.x - halfWidth && x < rightArrowPos.x + halfWidth && y > rightArrowPos.y - halfHeight && y < rightArrowPos.y + halfHeight)
        {
            switch (characterComponent)
            {
            case ECharacterComponent.E_CC_SUIT:
                characterManager.IncrementSuits();
                clothingItem = characterManager.GetCurrentSuit();
                break;
            case ECharacterComponent.E_CC_SHORTS:
                characterManager.IncrementShorts();
                clothingItem = characterManager.GetCurrentShorts();
                break;
            case ECharacterComponent.E_CC_SHIRT:
                characterManager.IncrementShirts();
                clothingItem = characterManager.GetCurrentShirt();
                break;
            default:
                clothingItem = characterManager.GetCurrentSuit();
                break;
            }
            if (clothingItem.owned)
            {
                AssetMgr.SetBarText(1, Language.Translate("USE IT"));
                AssetMgr.SetBarTargetPosition(1, 0.6f, -0.2f);
            }
            else
            {
                AssetMgr.SetBarText(1, Language.Translate("BUY IT") + ": " + clothingItem.cost + " MP");
                AssetMgr.SetBarTargetPosition(1, 0.35f, -0.2f);
            }
            playerAnimation.SetCharacterData(characterManager.GetCurrentCharacter(true));
        }
        switch (bar)
        {
        case 0:
            return bar;
        case 1:
            if (UnityEngine.Debug.isDebugBuild)
            {
                UnityEngine.Debug.Log("click");
            }
            // For an owned item the current look is saved. Otherwise confirmation mode starts, bar
            // 0 becomes CANCEL and bar 1 CONFIRM, and the next Tap goes through the branch above.
            if (clothingItem.owned)
            {
                if (UnityEngine.Debug.isDebugBuild)
                {
                    UnityEngine.Debug.Log("click2");
                }
                characterManager.SaveCharacter();
                femaster.PlaySound(selectAudioClip);
            }
            else
            {
                if (UnityEngine.Debug.isDebugBuild)
                {
                    UnityEngine.Debug.Log("click3");
                }
                femaster.PlaySound(selectAudioClip);
                confirmBuy = true;
                AssetMgr.SetBarText(0, Language.Translate("CANCEL"));
                AssetMgr.SetBarWidth(0, 230f);
                AssetMgr.SetMargin(0, 120f);
                AssetMgr.SetBarText(1, Language.Translate("CONFIRM"));
                AssetMgr.SetBarTargetPosition(1, 0.5f, -0.2f);
            }
            return bar;
        // Each category tab switches the arrows' category, highlights its own bar in blue, whitens
        // the other two and shows the current item of that category. Suit sets wearingShorts
        // false; shorts and shirt set it true. Tabs fall through to the final −1.
        case 2:
            characterManager.ResetLastOwned();
            characterComponent = ECharacterComponent.E_CC_SUIT;
            characterManager.wearingShorts = false;
            playerAnimation.SetCharacterData(characterManager.GetCurrentCharacter(true));
            AssetMgr.SetColour(bar, new Color(0.345f, 0.608f, 0.87f));
            AssetMgr.SetColour(3, Color.white);
            AssetMgr.SetColour(4, Color.white);
            femaster.PlaySound(selectAudioClip);
            clothingItem = characterManager.GetCurrentSuit();
            if (clothingItem.owned)
            {
                AssetMgr.SetBarText(1, Language.Translate("USE IT"));
                AssetMgr.SetBarTargetPosition(1, 0.6f, -0.2f);
                break;
            }
            AssetMgr.SetBarText(1, Language.Translate("BUY IT") + ": " + clothingItem.cost + " MP");
            AssetMgr.SetBarTargetPosition(1, 0.35f, -0.2f);
            break;
        case 3:
            characterManager.ResetLastOwned();
            characterComponent = ECharacterComponent.E_CC_SHORTS;
            characterManager.wearingShorts = true;
            playerAnimation.SetCharacterData(characterManager.GetCurrentCharacter(true));
            AssetMgr.SetColour(bar, new Color(0.345f, 0.608f, 0.87f));
            AssetMgr.SetColour(2, Color.white);
            AssetMgr.SetColour(4, Color.white);
            femaster.PlaySound(selectAudioClip);
            clothingItem = characterManager.GetCurrentShorts();
            if (clothingItem.owned)
            {
                AssetMgr.SetBarText(1, Language.Translate("USE IT"));
                AssetMgr.SetBarTargetPosition(1, 0.6f, -0.2f);
                break;
            }
            AssetMgr.SetBarText(1, Language.Translate("BUY IT") + ": " + clothingItem.cost + " MP");
            AssetMgr.SetBarTargetPosition(1, 0.35f, -0.2f);
            break;
        case 4:
            characterManager.ResetLastOwned();
            characterComponent = ECharacterComponent.E_CC_SHIRT;
            characterManager.wearingShorts = true;
            playerAnimation.SetCharacterData(characterManager.GetCurrentCharacter(true));
            AssetMgr.SetColour(bar, new Color(0.345f, 0.608f, 0.87f));
            AssetMgr.SetColour(2, Color.white);
            AssetMgr.SetColour(3, Color.white);
            femaster.PlaySound(selectAudioClip);
            clothingItem = characterManager.GetCurrentShirt();
            if (clothingItem.owned)
            {
                AssetMgr.SetBarText(1, Language.Translate("USE IT"));
                AssetMgr.SetBarTargetPosition(1, 0.6f, -0.2f);
            }
            else
            {
                AssetMgr.SetBarText(1, Language.Translate("BUY IT") + ": " + clothingItem.cost + " MP");
                AssetMgr.SetBarTargetPosition(1, 0.35f, -0.2f);
            }
            break;
        }
        return -1;
    }

    public void FadeOn()
    {
        // Reloads the balance before InitAssets so the money label shows it. The avatar starts
        // below the view at y −2.8 with target −0.8, so Kick raises it. Spin and velocities are
        // reset, and the category returns to Suit to match the blue Suit tab from InitAssets.
        mondoPoints = PlayerPrefs.GetInt("mondoPoints", 0);
        InitAssets();
        menuBar.enabled = true;
        leftArrow.enabled = true;
        rightArrow.enabled = true;
        avatar.animation["menu_idle1"].wrapMode = WrapMode.Loop;
        avatar.animation.Play("menu_idle1", PlayMode.StopAll);
        avatar.SetActiveRecursively(true);
        avatar.SetActiveRecursively(true);
        targetX = new Vector3(-0.4f, 0f, -5f);
        positionX = new Vector3(-6f, 0f, 0f);
        avatar.transform.position = positionX;
        playerAnimation.InitialiseCharacter(true);
        characterRotVel = 0f;
        characterYVel = 0f;
        characterYRot = 180f;
        characterYPos = -2.8f;
        characterYPosTarget = -0.8f;
        characterZPos = -4f;
        surfCharacterTransform.position = new Vector3(0f, characterYPos, characterZPos);
        surfCharacterTransform.rotation = Quaternion.Euler(new Vector3(characterXRot, characterYRot, characterZRot));
        characterComponent = ECharacterComponent.E_CC_SUIT;
    }

    /// <summary>
    /// Lowering the target to −2.8 makes later Kick calls sink the avatar while the bars slide out.
    /// </summary>
    public void FadeOff()
    {
        FadeOffAssets();
        characterYPosTarget = -2.8f;
    }

    /// <summary>
    /// The inset is written with the value from the previous call before MenuBarY is eased, so the
    /// drawn bar lags one step. Easing uses deltaTime × 10, about 0.167 of the gap at 60 fps, so
    /// going from −90 toward 0 the first step reaches −75. The bar is drawn only above −80, which
    /// hides it near its −90 rest position.
    /// </summary>
    public bool Kick()
    {
        float smoothDeltaTime = Time.smoothDeltaTime;
        Rect pixelInset = menuBar.pixelInset;
        pixelInset.y = MenuBarY;
		menuBar.pixelInset = pixelInset;
        MenuBarY = Mathf.Lerp(MenuBarY, MenuBarTargetY, Time.deltaTime * 10f);
        if (MenuBarY > -80f)
        {
            menuBar.enabled = true;
        }
        else
        {
            menuBar.enabled = false;
        }
        // Rotation is wrapped into (0, 360]; an exact 0 becomes 360.
        characterYRot += characterRotVel * smoothDeltaTime;
        while (characterYRot >= 360f)
        {
            characterYRot -= 360f;
        }
        while (characterYRot <= 0f)
        {
            characterYRot += 360f;
        }
        // Damping scales with frame time: at smoothDeltaTime 1/60 each call keeps 98.5% of the
        // velocity, so a spin loses about 60% in one second.
        characterRotVel *= 1f - 0.9f * smoothDeltaTime;
        characterYVel *= 1f - 0.9f * smoothDeltaTime;
        // Height eases toward characterYPosTarget at deltaTime × 3. FadeOn sets that target to
        // −0.8 and FadeOff to −2.8.
        characterYPos = Mathf.Lerp(characterYPos, characterYPosTarget, Time.deltaTime * 3f);
        surfCharacterTransform.position = new Vector3(0f, characterYPos, characterZPos);
        surfCharacterTransform.rotation = Quaternion.Euler(new Vector3(characterXRot, characterYRot, characterZRot));
        return AssetMgr.IsBarAtTarget(0);
    }

    /// <summary>
    /// Bar slots are 0 BACK, 1 USE IT, 2 SUIT, 3 SHORTS, 4 SHIRT, and Tap depends on these indices.
    /// Only bars 0 and 1 get a margin and Start_Coroutine. The Suit tab starts blue, matching the
    /// category FadeOn sets.
    /// </summary>
    private void InitAssets()
    {
        int indx = 0;
        AssetMgr.SetBarActive(indx, true);
        AssetMgr.SetBarPosition(indx, -2f, -0.4f);
        AssetMgr.SetBarTargetPosition(indx, -0.6f, -0.2f);
        AssetMgr.SetFont(indx, 2);
        AssetMgr.SetRotation(indx, Vector3.zero);
        AssetMgr.SetGuiTexture(indx, 1);
        AssetMgr.SetColour(indx, Color.white);
        AssetMgr.SetMargin(indx, 120f);
        AssetMgr.SetBarText(indx, Language.Translate("BACK"));
        AssetMgr.SetBarWidth(indx, 200f);
        AssetMgr.Start_Coroutine(indx);
        indx++;
        AssetMgr.SetBarActive(indx, true);
        AssetMgr.SetBarPosition(indx, 2f, -0.4f);
        AssetMgr.SetBarTargetPosition(indx, 0.6f, -0.2f);
        AssetMgr.SetFont(indx, 2);
        AssetMgr.SetRotation(indx, Vector3.zero);
        AssetMgr.SetGuiTexture(indx, 1);
        AssetMgr.SetColour(indx, Color.white);
        AssetMgr.SetMargin(indx, 30f);
        AssetMgr.SetBarText(indx, Language.Translate("USE IT"));
        AssetMgr.SetBarWidth(indx, 200f);
        AssetMgr.Start_Coroutine(indx);
        indx++;
        AssetMgr.SetBarActive(indx, true);
        AssetMgr.SetBarPosition(indx, -2f, -0.4f);
        AssetMgr.SetBarTargetPosition(indx, -0.6f, -0.4f);
        AssetMgr.SetFont(indx, 2);
        AssetMgr.SetRotation(indx, Vector3.zero);
        AssetMgr.SetGuiTexture(indx, 0);
        AssetMgr.SetColour(indx, new Color(0.345f, 0.608f, 0.87f));
        AssetMgr.SetBarText(indx, Language.Translate("SUIT"));
        AssetMgr.SetBarWidth(indx, 200f);
        indx++;
        AssetMgr.SetBarActive(indx, true);
        AssetMgr.SetBarPosition(indx, 0f, -2.4f);
        AssetMgr.SetBarTargetPosition(indx, -0.1f, -0.4f);
        AssetMgr.SetFont(indx, 2);
        AssetMgr.SetRotation(indx, Vector3.zero);
        AssetMgr.SetGuiTexture(indx, 0);
        AssetMgr.SetColour(indx, Color.white);
        AssetMgr.SetBarText(indx, Language.Translate("SHORTS"));
        AssetMgr.SetBarWidth(indx, 200f);
        indx++;
        AssetMgr.SetBarActive(indx, true);
        AssetMgr.SetBarPosition(indx, 2f, -0.4f);
        AssetMgr.SetBarTargetPosition(indx, 0.6f, -0.4f);
        AssetMgr.SetFont(indx, 2);
        AssetMgr.SetRotation(indx, Vector3.zero);
        AssetMgr.SetGuiTexture(indx, 0);
        AssetMgr.SetColour(indx, Color.white);
        AssetMgr.SetBarText(indx, Language.Translate("SHIRT"));
        AssetMgr.SetBarWidth(indx, 200f);
        indx++;
        moneyTexture.enabled = true;
        moneyText.enabled = true;
        moneyTexture.transform.position = new Vector3(0.8f, 0.9f, 0f);
        moneyText.transform.position = new Vector3(0.8f, 0.9f, 0.1f);
        moneyText.material.color = Color.white;
        moneyText.text = Language.Translate("MONEY") + ": " + mondoPoints + " MP";
        AssetMgr.SetLogoActive(true);
        AssetMgr.SetLogoSize(100f, 80f);
        AssetMgr.SetLogoPosition(-1f, 0.35f);
        AssetMgr.SetLogoTargetPosition(-0.4f, 0.35f);
        // The menu bar starts at −90, below the −80 point where Kick hides it, and eases up to 0.
        MenuBarY = -90f;
        MenuBarTargetY = 0f;
    }

    /// <summary>
    /// Arrows, money and menu bar are hidden at once, and the menu bar target goes back to −90.
    /// </summary>
    private void FadeOffAssets()
    {
        for (int i = 0; i < 5; i++)
        {
            AssetMgr.UseStartPosition(i);
            AssetMgr.Stop_Coroutine(i);
        }
        AssetMgr.SetLogoTargetPosition(-1f, 0.35f);
        menuBar.enabled = false;
        leftArrow.enabled = false;
        rightArrow.enabled = false;
        moneyTexture.enabled = false;
        moneyText.enabled = false;
        MenuBarTargetY = -90f;
    }

    /// <summary>
    /// Deactivates the avatar and its children; FadeOn activates them again.
    /// </summary>
    public void Kill()
    {
        avatar.SetActiveRecursively(false);
    }
}
