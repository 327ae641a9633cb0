/*
 * A menu button that flips one saved setting (grid position, music or sound) and shows an on or
 * off sprite for it. SetupToggle registers it with the input manager, reads the current setting,
 * then parents, places and sizes it on its screen and adds a collider. The mouse handlers track a
 * press that has to start and end on the collider; only then is the setting flipped and saved and
 * the graphic reloaded. Each state has a normal and a pressed sprite.
 */
using UnityEngine;

public class MenuToggle : MonoBehaviour, ClickListener
{
    public Collider2D m_Collider;

    // Internal
    private bool m_MouseDownOnMe = false;
    private SpriteRenderer m_SpriteRenderer;
    private Sprite m_NormalSprite;
    private Sprite m_PressedSprite;
    /// <summary>
    /// Mirrors the saved flag for this toggle's behaviour and picks which pair of sprites
    /// UpdateToggleGraphic loads.
    /// </summary>
    private bool m_CurrentState;
    private MenuInformationToggleBehaviours m_Behaviour;
    private string m_OnName;
    private string m_OffName;
    private SoundEffect m_SoundEffect = SoundEffect.None;

    public void SetupToggle(MenuManager aMenuManager, GameObject ParentScreen, string aOnButtonName, string aOffButtonName, MenuInformationToggleBehaviours aBehaviour, SoundEffect aSoundEffect, Vector2 PositionPercentage, Vector3 aRotation, bool aSpin = false, float ScreenScalePercentageX = 0.0f, float ScreenScalePercentageY = 0.0f, bool UseBoxCollider = true)
    { 
        // Add this to the input manager
        InputManager.GetInstance().AddButton(this);

        m_OnName = aOnButtonName;
        m_OffName = aOffButtonName;
        m_Behaviour = aBehaviour;

        // A behaviour other than the three listed leaves the state false, so the off sprites are
        // shown.
        switch (m_Behaviour)
        {
            case MenuInformationToggleBehaviours.GridPosition:
                m_CurrentState = SaveManager.GetInstance().GridOnTop;
                break;
            case MenuInformationToggleBehaviours.Music:
                m_CurrentState = SaveManager.GetInstance().MusicOn;
                break;
            case MenuInformationToggleBehaviours.Sound:
                m_CurrentState = SaveManager.GetInstance().SoundOn;
                break;
        }

        // Create a sprite renderer
        transform.parent = ParentScreen.transform;
        m_SpriteRenderer = gameObject.AddComponent<SpriteRenderer>();

        // The sprite is set before scaling, because the scale below divides by the sprite's
        // bounds.
        UpdateToggleGraphic();

        m_SoundEffect = aSoundEffect;

        // Position the button where it should be
        transform.localPosition = new Vector3(aMenuManager.WorldSpaceScreenSize.x * -0.5f + aMenuManager.WorldSpaceScreenSize.x * PositionPercentage.x, 
                                             aMenuManager.WorldSpaceScreenSize.y * -0.5f + aMenuManager.WorldSpaceScreenSize.y * PositionPercentage.y, 
                                             0.0f);
        
        // Set rotation
        transform.localEulerAngles = aRotation;

        // Fit Size to screen (if 0.0f, use the minimum value)
        if (ScreenScalePercentageX != 0.0f && ScreenScalePercentageY != 0.0f)
        {
            // The scale rules match those for menu images: two fractions stretch, a single
            // fraction keeps the aspect ratio, and two zeros keep the native size; e.g. a screen 6
            // wide, a sprite 1 unit wide and x 0.2 give a scale of 1.2.
            transform.localScale = new Vector3(aMenuManager.WorldSpaceScreenSize.x / m_SpriteRenderer.bounds.size.x * ScreenScalePercentageX, 
                                              aMenuManager.WorldSpaceScreenSize.y / m_SpriteRenderer.bounds.size.y * ScreenScalePercentageY, 1.0f);
        }
        else if (ScreenScalePercentageX != 0.0f)
        {
            transform.localScale = new Vector3(aMenuManager.WorldSpaceScreenSize.x / m_SpriteRenderer.bounds.size.x * ScreenScalePercentageX, 
                                              aMenuManager.WorldSpaceScreenSize.x / m_SpriteRenderer.bounds.size.x * ScreenScalePercentageX, 1.0f);
        }
        else if (ScreenScalePercentageY != 0.0f)
        {
            transform.localScale = new Vector3(aMenuManager.WorldSpaceScreenSize.y / m_SpriteRenderer.bounds.size.y * ScreenScalePercentageY, 
                                              aMenuManager.WorldSpaceScreenSize.y / m_SpriteRenderer.bounds.size.y * ScreenScalePercentageY, 1.0f);
        }

        // With UseBoxCollider false, a collider has to be supplied through SetCollider, because
        // every mouse handler reads m_Collider.
        if (UseBoxCollider)
        {
            // Create collider
            m_Collider = gameObject.AddComponent<BoxCollider2D>();
        }

		if (aSpin)
		{
            gameObject.AddComponent<Spinner>();
		}

        SetPressed(false);
    }

    /// <summary>
    /// Loads the normal and pressed sprites named for the current state, then frees assets that the
    /// previous pair no longer uses.
    /// </summary>
    public void UpdateToggleGraphic()
    {           
        if (m_CurrentState == true)
        {
            // On
            m_NormalSprite = Resources.Load<Sprite>(Constants.MENU_MANAGER_UNPRESSED_BUTTON_LOCATION + m_OnName);
            m_PressedSprite = Resources.Load<Sprite>(Constants.MENU_MANAGER_PRESSED_BUTTON_LOCATION + m_OnName);
            m_SpriteRenderer.sprite = m_NormalSprite;
        }
        else
        {
            // Off
            m_NormalSprite = Resources.Load<Sprite>(Constants.MENU_MANAGER_UNPRESSED_BUTTON_LOCATION + m_OffName);
            m_PressedSprite = Resources.Load<Sprite>(Constants.MENU_MANAGER_PRESSED_BUTTON_LOCATION + m_OffName);
            m_SpriteRenderer.sprite = m_NormalSprite;
        }

        // Unload resources
        Resources.UnloadUnusedAssets();
    }

    public void SetCollider(Collider2D aCollider)
    {
        m_Collider = aCollider;
    }

    private void SetPressed(bool aPressed)
    {
        if (aPressed == false)
        {
            m_SpriteRenderer.sprite = m_NormalSprite;
        }
        else
        {
            m_SpriteRenderer.sprite = m_PressedSprite;
        }
    }

    // Interface
    public virtual bool ReceiveMouseDownPrimary(Vector2 Location)
    {
        // The screen point is converted with the camera the blur manager reports as current;
        // returning true claims the press for this toggle.
        if (m_Collider.OverlapPoint(BlurManager.GetInstance().CurrentCamera.ScreenToWorldPoint(new Vector3(Location.x, Location.y))))
        {
            m_MouseDownOnMe = true;
            SetPressed(true);
            return true;
        }

        return false;
    }

    public virtual bool ReceiveMouseUpPrimary(Vector2 Location)
    {
        // Prevent glitches by setting the graphic in all cases
        if (m_MouseDownOnMe == true)
        {
            SetPressed(false);
        }

        // Returns true whenever the release lands on the toggle, even if the press started
        // elsewhere; the setting flips only when the press also began here.
        if (m_Collider.OverlapPoint(BlurManager.GetInstance().CurrentCamera.ScreenToWorldPoint(new Vector3(Location.x, Location.y))))
        {
            if (m_MouseDownOnMe == true)
            {
                m_MouseDownOnMe = false;

                switch (m_Behaviour)
                {
                    case MenuInformationToggleBehaviours.GridPosition:
                        // Each case inverts the saved flag and copies it back, so the displayed
                        // state always follows the saved value.
                        SaveManager.GetInstance().GridOnTop = !SaveManager.GetInstance().GridOnTop;
                        m_CurrentState = SaveManager.GetInstance().GridOnTop;
                        break;
                    case MenuInformationToggleBehaviours.Music:
                        SaveManager.GetInstance().MusicOn = !SaveManager.GetInstance().MusicOn;
                        m_CurrentState = SaveManager.GetInstance().MusicOn;
                        break;
                    case MenuInformationToggleBehaviours.Sound:
                        SaveManager.GetInstance().SoundOn = !SaveManager.GetInstance().SoundOn;
                        m_CurrentState = SaveManager.GetInstance().SoundOn;
                        break;
                }

                SaveManager.GetInstance().Save();
                UpdateToggleGraphic();
                SoundManager.GetInstance().PlaySoundEffect(m_SoundEffect);
            }

            return true;
        }

        return false;
    }

    public virtual bool ReceiveMouseDown(Vector2 Location)
    {
        return false;
    }

    /// <summary>
    /// A release that arrives through this path only resets the pressed look and the press; it
    /// never flips the setting.
    /// </summary>
    public virtual bool ReceiveMouseUp(Vector2 Location)
    {
        if (m_MouseDownOnMe == true)
        {
            SetPressed(false);
        }

        m_MouseDownOnMe = false;

        return false;
    }

    public virtual bool ReceiveMouseMoveWhileDown(Vector2 Location)
    {
        // Dragging off the toggle shows the normal sprite and dragging back shows the pressed one;
        // the press stays live, so releasing back on the toggle still counts.
        if (m_MouseDownOnMe == true)
        {
            if (m_Collider.OverlapPoint(BlurManager.GetInstance().CurrentCamera.ScreenToWorldPoint(new Vector3(Location.x, Location.y))))
            {
                SetPressed(true);
                return true;
            }
            else
            {
                SetPressed(false);
            }
        }

        return false;
    }

    public void DisableButtons()
    {
        // Removes the toggle from input handling so it no longer receives mouse events.
        InputManager.GetInstance().RemoveButton(this);
    }
}
