/*
 * Draws and animates one menu bar: a bar texture with a drop shadow, a text label, an icon and an
 * optional controller button image. Positions are held in screen-relative units where 0 is the
 * centre. SetPosition fixes the start, current and target values, and SetTarget or UseTarget move
 * only the target. Update eases the position toward the target each frame unless a pause is
 * counting down, then UpdateBar turns the position into pixel insets. A hit in CheckCollision can
 * set tappause, which makes the next SetTarget or UseTarget wait 0.2 seconds before moving.
 */
using UnityEngine;


public class BarControl : MonoBehaviour {

    public Vector3 pos = Vector3.zero;
    public Vector3 newPos = Vector3.zero;

    /// <summary>
    /// Each frame the position covers Speed * smoothDeltaTime of the remaining gap, about 6.7% at
    /// 60 fps.
    /// </summary>
    const float Speed = 4f;

    public Font noConnFont;

    public Color textColour;

    public bool is3D = true;

    /// <summary>
    /// Only SetPosition writes these, and UseTarget sends the bar back to them.
    /// </summary>
    float StartPositionX;
    float StartPositionY;

    /// <summary>
    /// Units are screen fractions from the centre: pixel x = PositionX * 0.7 * width + width/2.
    /// With PositionX 0.54 on a 1000 pixel screen, x = 378 + 500 = 878.
    /// </summary>
    public float PositionX;
    public float PositionY;
    float TargetX;
    float TargetY;

    public bool ChangeOnTapOn;

    public GUITexture controllerButton;
    public GUITexture navigation;
    public GUITexture navigationdrop;
    public GUITexture icon;
    public GUIText bartext;

    float BarWidth;

    public float TextOffset;

    public Color BarColor;

    /// <summary>
    /// CheckCollision sets this when ChangeOnTapOn is true. The next SetTarget or UseTarget clears
    /// it and starts a 0.2 second pause.
    /// </summary>
    public bool tappause;

    /// <summary>
    /// SetHeight stores this through Mathfx.ScreenY. UpdateBar uses 50 times this value as the
    /// pixel height.
    /// </summary>
    public float barheight;

    /// <summary>
    /// This counts seconds. While it is positive, Update only counts down and skips UpdateBar, so
    /// the bar neither moves nor redraws. A hit in CheckCollision sets it to 0.
    /// </summary>
    public float pause;

    public Vector3 IconOffset;

    public Font[] fonts;

    public Material[] fontMaterial;

    public GUIStyle style;

    public GUILayout layout;

    public float lerpValue;

    public int fontRange;

    public Vector3 rot;

    public Vector3 screenCoords;

    Side controllerButtonSide;
    /// <summary>
    /// Eased toward controllerButtonTarget. At 0 the right-side button is on screen, and at 1 it
    /// sits half a screen width further right.
    /// </summary>
    public float controllerButtonPosX;
    public float controllerButtonTarget;
    Vector2 controllerButtonPositionLeft;
    Vector2 controllerButtonPositionRight;
    Vector2 controllerButtonPosition;

    void Awake()
    {
        Mathfx.SetupMachine();

        // These defaults hold until SetPosition. Awake reads fonts[1] and fontMaterial[1], so both
        // arrays need at least two entries.
        BarWidth = Mathfx.IpadDouble(96);

        TargetX = -0.2f;
        TargetY = -0.1f;

        style.font = fonts[1];
        style.normal.textColor = textColour;

        bartext.material = fontMaterial[1];
        bartext.font = style.font;

        TextOffset = 0;
    }

    void Start()
    {
        GameObject res = GameObject.Find("ResManager");
        ResManager rm = res.GetComponent<ResManager>();
        rm.updateFont(bartext);


    }

    // Update is called once per frame
    void Update()
    {
        if (pause <= 0)
        {
            PositionX += (TargetX - PositionX) * (Speed * Time.smoothDeltaTime);
            PositionY += (TargetY - PositionY) * (Speed * Time.smoothDeltaTime);
            UpdateBar();
        }
        else
        {
            pause -= Time.deltaTime;
        }
    }

    public void SetIconActive(bool b)
    {
        icon.enabled = b;
    }

    public GUITexture GetIconGuiTexture()
    {
        return icon;

    }
    /// <summary>
    /// The inset is sized to the texture with x and y at 0. The next UpdateBar places it using
    /// IconOffset.
    /// </summary>
    public void SetIconTexture(Texture t)
    {
        icon.texture = t;
        icon.pixelInset = new Rect(0, 0, t.width, t.height);
    }

    public void SetIconSize(int w, int h)
    {
        icon.pixelInset = new Rect(0, 0, w, h);

    }

    public void SetBarFontNoConn()
    {
        bartext.font = noConnFont;
        GameObject res = GameObject.Find("ResManager");
        ResManager rm = res.GetComponent<ResManager>();
        rm.updateFont(bartext);


    }
    public void SetIconOffset(Vector3 v)
    {
        IconOffset = v;
    }

    public bool AtTarget()
    {
        // The tolerance is 0.05 on each axis. For example, a position of 0.58 against a target of
        // 0.54 counts as arrived.
        float xDiff = Mathf.Abs(PositionX - TargetX);
        float yDiff = Mathf.Abs(PositionY - TargetY);

        if (xDiff < 0.05f && yDiff < 0.05f)
        {
            return true;
        }

        return false;
    }

    public bool CheckCollision(float x, float y)
    {
        // Converts a centred tap to pixels before the hit test. For example, x = 0.25 on a 1024
        // pixel screen gives 256 + 512 = 768.
        x = x * Screen.width + (Screen.width / 2);
        y = y * Screen.height + (Screen.height / 2);

        if (navigation.HitTest(new Vector3(x, y, 0)))
        {
            pause = 0;

            if (ChangeOnTapOn)
            {
                navigation.color = Color.yellow;
                tappause = true;
            }

            return true;
        }

        return false;
    }

    public void Select()
    {
        navigation.color = Color.yellow;

    }

    public void Unselect()
    {
        navigation.color = Color.white;
    }

    /// <summary>
    /// This resets controllerButtonPosX to 1 with a target of 0, so the right-side button slides in
    /// from the right on each call.
    /// </summary>
    public void SetTarget(float X, float Y)
    {
        TargetX = X;
        TargetY = Y;

        if (tappause)
        {
            tappause = false;
            pause = 0.2f;
        }

        controllerButtonPosX = 1;
        controllerButtonTarget = 0;
    }
    /// <summary>
    /// Unlike the two-argument form, this keeps the button's current slide position and either
    /// hides it (target 1) or shows it (target 0).
    /// </summary>
    public void SetTarget(float X, float Y, bool hide)
    {
        TargetX = X;
        TargetY = Y;

        if (tappause)
        {
            tappause = false;
            pause = 0.2f;
        }

        if (hide)
        {
            controllerButtonTarget = 1;
        }
        else
        {
            controllerButtonTarget = 0;
        }
    }

    public void SetTextAlignment(int align)
    {
        // An align value other than 0, 1 or 2 leaves the anchor and alignment unchanged.
        switch (align)
        {
            case 0:
                bartext.anchor = TextAnchor.MiddleCenter;
                bartext.alignment = TextAlignment.Center;
                break;

            case 1:
                bartext.anchor = TextAnchor.MiddleLeft;
                bartext.alignment = TextAlignment.Left;
                break;

            case 2:
                bartext.anchor = TextAnchor.MiddleRight;
                bartext.alignment = TextAlignment.Right;
                break;
        }
    }

    public void ChangeOnTap(bool b)
    {
        ChangeOnTapOn = b;

    }

    public void SetHeight(float h)
    {
        barheight = Mathfx.ScreenY(h);
    }

    public void SetZ(float z)
    {
        Vector3 pos = transform.localPosition;
        pos.z = z;
        transform.localPosition = pos;

        pos = navigation.transform.localPosition;
        pos.z = z;
        navigation.transform.localPosition = pos;

        pos = navigationdrop.transform.localPosition;
        // The shadow sits half a unit lower in z than the bar.
        pos.z = z - 0.5f;
        navigationdrop.transform.localPosition = pos;

    }

    public void SetShadow(bool f)
    {
        // This can only turn the shadow off. Passing true leaves the current state as it is.
        if (!f)
        {
            navigationdrop.enabled = false;
        }
    }

    /// <summary>
    /// Sends the bar back to its SetPosition start and slides the right-side button off (target 1).
    /// </summary>
    public void UseTarget()
    {
        TargetX = StartPositionX;
        TargetY = StartPositionY;

        if (tappause)
        {
            tappause = false;
            pause = 0.2f;
        }

        controllerButtonTarget = 1;
    }

    public void SetWidth(float w)
    {
        // Screen-scaled through Mathfx.ScreenX, replacing the Mathfx.IpadDouble value set in
        // Awake.
        BarWidth = Mathfx.ScreenX(w);
    }

    public void SetSinOffset(float s)
    {
    }

    public void SetText(string s)
    {
        bartext.text = s;
    }

    public void SetTextSize(float s)
    {
        int ss = (int)s;
        bartext.fontSize = ss;
    }

    public string GetText()
    {
        return bartext.text;
    }

    /// <summary>
    /// The bar jumps to the new spot with no easing. Any pending tap pause is dropped, and the bar
    /// is drawn at once even if pause is still running.
    /// </summary>
    public void SetPosition(float X, float Y)
    {
        StartPositionX = X;
        StartPositionY = Y;

        PositionX = X;
        PositionY = Y;

        TargetX = X;
        TargetY = Y;

        tappause = false;

        controllerButtonPosX = 1;
        controllerButtonTarget = 0;

        UpdateBar();
    }

    public void SetGuiTexture(int guiSelect)
    {
        // Both 0 and 2 hide the bar and its shadow. Other values change nothing.
        switch (guiSelect)
        {
            case 0:

                navigation.enabled = false;
                navigationdrop.enabled = false;
                break;

            case 1:

                navigation.enabled = true;
                navigationdrop.enabled = true;
                break;

            case 2:
                navigation.enabled = false;
                navigationdrop.enabled = false;
                break;
        }
    }

    public void SetColour(Color colour)
    {
        textColour = colour;
        style.normal.textColor = textColour;

    }

    public void SetBarColour(Color colour)
    {
        BarColor = colour;
        navigation.color = colour;

    }

    public void SetRotation(Vector3 rot)
    {
    }

    public void SetMargin(float marginOffset)
    {
    }

    public void SetTextOffset(float offset)
    {
        // Stored through KeepAspectScreen, then multiplied by 15 for pixels in UpdateBar and the
        // controller button placement.
        TextOffset = Mathfx.KeepAspectScreen(offset);
    }

    public void SetFont(int FR)
    {
        style.font = fonts[FR];
        style.normal.textColor = textColour;

        // The text material comes from fonts[FR].material, not from fontMaterial.
        bartext.material = fonts[FR].material;
        bartext.font = style.font;

        GameObject res = GameObject.Find("ResManager");
        ResManager rm = res.GetComponent<ResManager>();
        rm.updateFont(bartext);
    }

    public void updateBarFont()
    {
        GameObject res = GameObject.Find("ResManager");
        ResManager rm = res.GetComponent<ResManager>();
        rm.updateFont(bartext);

    }

    void UpdateBar()
    {
        // Example with a 1000x600 screen, PositionX -0.8 and PositionY -0.4: XPos is -0.56, so the
        // centre is (-60, 60). The bar inset is centred there, and the shadow is offset 8 pixels
        // right and 8 down.
        float XPos = PositionX;
        XPos *= 0.7f;

        screenCoords.x = (XPos * Screen.width) + (Screen.width / 2);
        screenCoords.y = (PositionY * Screen.height) + (Screen.height / 2);

        Rect r = navigation.pixelInset;
        r.width = BarWidth;
        r.height = barheight * 50.0f;

        r.x = screenCoords.x - r.width * 0.5f;
        r.y = screenCoords.y - r.height * 0.5f;

        navigation.pixelInset = r;
        r.x += 8;
        r.y -= 8;
        navigationdrop.pixelInset = r;

        r = icon.pixelInset;
        r.x = screenCoords.x + IconOffset.x;
        r.y = screenCoords.y + IconOffset.y;
        icon.pixelInset = r;

        Vector2 pixelOffset = bartext.pixelOffset;
        // The text offset leaves out the half-screen term the textures use, so it is measured from
        // the GUIText's own position.
        pixelOffset.x = (XPos * Screen.width) + (TextOffset * 15);
        pixelOffset.y = PositionY * Screen.height;

        bartext.pixelOffset = pixelOffset;
        bartext.material.color = textColour;

        UpdateControllerButtonPosition(XPos);

    }

    public void Stop_Coroutine()
    {
    }

    public void Start_Coroutine()
    {
    }

    public void DisableControllerButton()
    {
        if (controllerButton != null)
        {
            controllerButton.enabled = false;
        }
    }

    public void SetControllerButton(Texture texture)
    {
        SetControllerButton(texture, Side.Left);
    }

    public void SetControllerButton(Texture texture, Side side)
    {
        controllerButton.enabled = true;
        controllerButton.texture = texture;
        controllerButtonSide = side;

        UpdateControllerButtonPosition(PositionX);
    }

    void UpdateControllerButtonPosition(float X)
    {
        // Both the left and right positions are worked out on every call. The slide lerp moves 11%
        // of the gap per call, regardless of frame time.
        float xpos = 0.0f;
        float ypos = 0.0f;

        if (navigation == null)
        {
            return;
        }

        Vector2 buttonSize;

        if (controllerButton == null || controllerButton.texture == null)
        {
            // When there is no texture, a 75 x Resolution.Scale size is used so positions can
            // still be computed. Nothing is drawn because of the return below.
            buttonSize = new Vector2(75.0f * Resolution.Scale, 75.0f * Resolution.Scale);
        }
        else
        {
            buttonSize = new Vector2(controllerButton.texture.width * Resolution.Scale, controllerButton.texture.height * Resolution.Scale);
        }

        xpos = (X * Screen.width) + (TextOffset * 15) + (Screen.width / 2) - (buttonSize.x * 1.6f);
        ypos = screenCoords.y - (navigation.pixelInset.height / 2.2f) + (buttonSize.y / 2);

        controllerButtonPositionLeft.x = xpos;
        controllerButtonPositionLeft.y = ypos;

        controllerButtonPosX = Mathf.Lerp(controllerButtonPosX, controllerButtonTarget, 0.11f);
        // Example: on a 1000 pixel screen with a 75 pixel button, x is 887.5 when fully shown and
        // 1387.5 when controllerButtonPosX is 1.
        xpos = Screen.width - (buttonSize.x * 1.5f) + (controllerButtonPosX * (Screen.width / 2));
        ypos = screenCoords.y - (navigation.pixelInset.height / 2.2f) + (buttonSize.y / 2);

        controllerButtonPositionRight.x = xpos;
        controllerButtonPositionRight.y = ypos;

        if (controllerButton == null || controllerButton.texture == null || navigation == null)
        {
            return;
        }

        switch (controllerButtonSide)
        {
            case Side.Left:
                controllerButton.pixelInset = new Rect(controllerButtonPositionLeft.x, controllerButtonPositionLeft.y, controllerButton.texture.width * Resolution.Scale, controllerButton.texture.height * Resolution.Scale);

                // The text is pushed to just past the left button so it is not covered. It is only
                // ever moved right, never left.
                float textX = (X * Screen.width) + (TextOffset * 15) + buttonSize.x;
                if (textX > bartext.pixelOffset.x)
                {
                    Vector2 newOffset = bartext.pixelOffset;
                    newOffset.x = textX;
                    bartext.pixelOffset = newOffset;
                }
                break;

            case Side.Right:
                controllerButton.pixelInset = new Rect(controllerButtonPositionRight.x, controllerButtonPositionRight.y, controllerButton.texture.width * Resolution.Scale, controllerButton.texture.height * Resolution.Scale);
                break;
        }
    }

    void UpdateControllerButtonPosition()
    {
        controllerButton.pixelInset = new Rect(controllerButtonPosition.x, controllerButtonPosition.y, controllerButton.texture.width * Resolution.Scale, controllerButton.texture.height * Resolution.Scale);
    }
}
