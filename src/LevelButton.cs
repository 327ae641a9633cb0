/*
 * Builds a menu button that opens one level. It loads the button sprites and the level's asset,
 * shows a thumbnail chosen by whether the save data marks the level complete, and registers itself
 * with the input manager. Pointer events arrive through the ClickListener calls, and
 * m_MouseDownOnMe links a press that began on this button to the release that ends it. A release
 * over the collider after such a press runs the OnClickEvent handlers, plays the sound and asks
 * the hex grid manager to build the level. SetupButton must run before any input reaches the
 * button, because the handlers use its renderer and collider.
 */
using UnityEngine;

public class LevelButton : MonoBehaviour, ClickListener
{
    public delegate void OnClick();

    public Collider2D m_Collider = null;
    /// <summary>
    /// True from a press that landed on the collider until the next release.
    /// </summary>
    private bool m_MouseDownOnMe = false;
    private SpriteRenderer m_SpriteRenderer = null;
    private SpriteRenderer m_ThumbnailSpriteRenderer = null;
    private Sprite m_NormalSprite = null;
    private Sprite m_PressedSprite = null;
    private Sprite m_ThumbnailSprite = null;
    private HexGridManager m_HexGridManager = null;
    private LevelInformation m_LevelInformation = null;
    private SoundEffect m_SoundEffect = SoundEffect.None;

    public bool m_LevelComplete = false;

    /// <summary>
    /// Subscribers added through OnClickEvent; a click has no effect while this is empty.
    /// </summary>
    private OnClick m_OnClick = null;

    public event OnClick OnClickEvent
    {
        add
        {
            lock (this)
            {
                this.m_OnClick += value;
            }
        }

        remove
        {
            lock (this)
            {
                this.m_OnClick -= value;
            }
        }
    }

    /// <summary>
    /// Generic setup function for all the buttons.
    /// </summary>
    public void SetupButton(MenuManager aMenuManager, HexGridManager aHexGridManager, GameObject ParentScreen, string aLevelName, SoundEffect aSoundEffect, Vector2 PositionPercentage, Vector3 aRotation, bool aSpin = false, float ScreenScalePercentageX = 0.0f, float ScreenScalePercentageY = 0.0f, bool UseBoxCollider = true)
    {
        // Registers first, so InputManager must already have woken; calling SetupButton twice
        // registers the button twice.
        InputManager.GetInstance().AddButton(this);
        m_HexGridManager = aHexGridManager;
        // Load all the important assets.
        m_NormalSprite = Resources.Load<Sprite>(Constants.MENU_MANAGER_UNPRESSED_BUTTON_LOCATION + Constants.MENU_MANAGER_LEVEL_BUTTON_NAME);
        m_PressedSprite = Resources.Load<Sprite>(Constants.MENU_MANAGER_PRESSED_BUTTON_LOCATION + Constants.MENU_MANAGER_LEVEL_BUTTON_NAME);
        m_LevelInformation = Resources.Load<LevelInformation>(Constants.MENU_MANAGER_LEVELS_LOCATION + aLevelName);
        // Check if the level is complete.
        m_LevelComplete = (SaveManager.GetInstance().GetLevelProgress(m_LevelInformation.m_LevelNumber) & Constants.SAVE_MANAGER_LEVEL_BITS[15]) > 0;
        if (m_LevelComplete)
        {
            m_ThumbnailSprite = Resources.Load<Sprite>(Constants.MENU_MANAGER_LEVEL_COMPLETE_LOCATION + m_LevelInformation.m_LevelNumber);
        }
        else
        {
            m_ThumbnailSprite = Resources.Load<Sprite>(Constants.MENU_MANAGER_LEVEL_INCOMPLETE_LOCATION + (m_LevelInformation.m_LevelNumber + 1));
        }
        this.transform.parent = ParentScreen.transform;
        // The sprite is assigned before scaling because the scale below divides by the renderer's
        // bounds.
        m_SpriteRenderer = this.gameObject.AddComponent<SpriteRenderer>();
        m_SpriteRenderer.sprite = m_NormalSprite;
        m_SoundEffect = aSoundEffect;
        // Set the position.
        this.transform.localPosition = new Vector3(aMenuManager.WorldSpaceScreenSize.x * -0.5f + aMenuManager.WorldSpaceScreenSize.x * PositionPercentage.x,
                                                   aMenuManager.WorldSpaceScreenSize.y * -0.5f + aMenuManager.WorldSpaceScreenSize.y * PositionPercentage.y,
                                                   0.0f);
        // Set the rotation.
        this.transform.localEulerAngles = aRotation;
        // Scale the menu item if required.
        if (ScreenScalePercentageX != 0.0f && ScreenScalePercentageY != 0.0f)
        {
            this.transform.localScale = new Vector3(aMenuManager.WorldSpaceScreenSize.x / m_SpriteRenderer.bounds.size.x * ScreenScalePercentageX,
                                                    aMenuManager.WorldSpaceScreenSize.y / m_SpriteRenderer.bounds.size.y * ScreenScalePercentageY,
                                                    1.0f);
        }
        else if (ScreenScalePercentageX != 0.0f)
        {
            this.transform.localScale = new Vector3(aMenuManager.WorldSpaceScreenSize.x / m_SpriteRenderer.bounds.size.x * ScreenScalePercentageX,
                                                    aMenuManager.WorldSpaceScreenSize.x / m_SpriteRenderer.bounds.size.x * ScreenScalePercentageX,
                                                    1.0f);
        }
        else if (ScreenScalePercentageY != 0.0f)
        {
            this.transform.localScale = new Vector3(aMenuManager.WorldSpaceScreenSize.y / m_SpriteRenderer.bounds.size.y * ScreenScalePercentageY,
                                                    aMenuManager.WorldSpaceScreenSize.y / m_SpriteRenderer.bounds.size.y * ScreenScalePercentageY,
                                                    1.0f);
        }
        // Setup the collider.
        if (UseBoxCollider)
        {
            m_Collider = this.gameObject.AddComponent<BoxCollider2D>();
        }
        // Now the thumbnail.
        GameObject ThumbnailObject = new GameObject();
        ThumbnailObject.transform.parent = ParentScreen.transform;
        ThumbnailObject.transform.name = this.transform.name + Constants.LEVEL_BUTTON_THUMBNAIL_TEXT;
        m_ThumbnailSpriteRenderer = ThumbnailObject.AddComponent<SpriteRenderer>();
        m_ThumbnailSpriteRenderer.sprite = m_ThumbnailSprite;
        // Same spot as the button, one unit lower in local z.
        ThumbnailObject.transform.localPosition = this.transform.localPosition + new Vector3(0.0f,
                                                                                              0.0f,
                                                                                              -1.0f);
        // Set the rotation.
        ThumbnailObject.transform.localEulerAngles = aRotation;
        // Scale the menu item if required.
        if (ScreenScalePercentageX != 0.0f && ScreenScalePercentageY != 0.0f)
        {
            ThumbnailObject.transform.localScale = new Vector3(aMenuManager.WorldSpaceScreenSize.x / m_ThumbnailSpriteRenderer.bounds.size.x * ScreenScalePercentageX * Constants.LEVEL_BUTTON_THUMBNAIL_SIZE,
                                                    aMenuManager.WorldSpaceScreenSize.y / m_ThumbnailSpriteRenderer.bounds.size.y * ScreenScalePercentageY * Constants.LEVEL_BUTTON_THUMBNAIL_SIZE,
                                                    1.0f);
        }
        else if (ScreenScalePercentageX != 0.0f)
        {
            ThumbnailObject.transform.localScale = new Vector3(aMenuManager.WorldSpaceScreenSize.x / m_ThumbnailSpriteRenderer.bounds.size.x * ScreenScalePercentageX * Constants.LEVEL_BUTTON_THUMBNAIL_SIZE,
                                                    aMenuManager.WorldSpaceScreenSize.x / m_ThumbnailSpriteRenderer.bounds.size.x * ScreenScalePercentageX * Constants.LEVEL_BUTTON_THUMBNAIL_SIZE,
                                                    1.0f);
        }
        else if (ScreenScalePercentageY != 0.0f)
        {
            ThumbnailObject.transform.localScale = new Vector3(aMenuManager.WorldSpaceScreenSize.y / m_ThumbnailSpriteRenderer.bounds.size.y * ScreenScalePercentageY * Constants.LEVEL_BUTTON_THUMBNAIL_SIZE,
                                                    aMenuManager.WorldSpaceScreenSize.y / m_ThumbnailSpriteRenderer.bounds.size.y * ScreenScalePercentageY * Constants.LEVEL_BUTTON_THUMBNAIL_SIZE,
                                                    1.0f);
        }

        if (aSpin)
        {
            this.gameObject.AddComponent<Spinner>();
            ThumbnailObject.AddComponent<Spinner>();
        }

        // Starts out showing the normal sprite.
        SetPressed(false);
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

    public virtual bool ReceiveMouseDownPrimary(Vector2 Location)
    {

        // The screen point is converted through the blur manager's current camera before testing
        // the collider; a hit claims the press and shows the pressed sprite.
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
        // The pressed look is cleared on any release, inside the collider or not.
        if (m_MouseDownOnMe)
        {
            SetPressed(false);
        }

        // A release over the button is claimed even when the press began elsewhere, so other
        // listeners are not offered it.
        if (m_Collider.OverlapPoint(BlurManager.GetInstance().CurrentCamera.ScreenToWorldPoint(new Vector3(Location.x, Location.y))))
        {
            if (m_MouseDownOnMe)
            {
                m_MouseDownOnMe = false;
                // The sound and level creation run only when at least one handler is subscribed;
                // the grid manager also gets the saved GridOnTop setting.
                if (this.m_OnClick != null)
                {
                    this.m_OnClick.Invoke();
                    SoundManager.GetInstance().PlaySoundEffect(m_SoundEffect);
                    m_HexGridManager.CreateLevel(m_LevelInformation, SaveManager.GetInstance().GridOnTop);
                }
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
    /// InputManager sends this to every button after the primary pass, so it clears the press flag
    /// even for a button that never saw the primary release.
    /// </summary>
    public virtual bool ReceiveMouseUp(Vector2 Location)
    {
        if (m_MouseDownOnMe)
        {
            SetPressed(false);
        }
        m_MouseDownOnMe = false;
        return false;
    }

    /// <summary>
    /// While a press that began here is held, the sprite follows whether the pointer is over the
    /// collider, so dragging off and back toggles the pressed look.
    /// </summary>
    public virtual bool ReceiveMouseMoveWhileDown(Vector2 Location)
    {
        if (m_MouseDownOnMe)
        {
            if (m_Collider.OverlapPoint(BlurManager.GetInstance().CurrentCamera.ScreenToWorldPoint(new Vector3(Location.x, Location.y))))
            {
                SetPressed(true);
                return true;
            }

            SetPressed(false);
        }

        return false;
    }

    public void DisableButtons()
    {
        // Only stops input dispatch; the button and its thumbnail stay in the scene.
        InputManager.GetInstance().RemoveButton(this);
    }
}
