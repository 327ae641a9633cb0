/*
 * A sprite button that registers with InputManager, loads normal and pressed sprites by name, and
 * places itself relative to MenuManager's world-space screen size. Press state is kept in
 * m_MouseDownOnMe across down, move and up calls. OnClickEvent fires only when a primary press
 * both starts and ends over the collider, and only once SaveManager reports at least m_LockUntil
 * completed levels. Each Receive method returns whether this button took the event.
 */
using UnityEngine;

public class Button : MonoBehaviour, ClickListener
{
    public delegate void OnClick();
    public Collider2D m_Collider;
    private bool m_MouseDownOnMe = false;
    private SpriteRenderer m_SpriteRenderer;
    private Sprite m_NormalSprite, m_PressedSprite;
    private SoundEffect m_SoundEffect = SoundEffect.None;
    private int m_LockUntil;

    public event OnClick OnClickEvent;

    public void SetupButton(MenuManager aMenuManager, GameObject ParentScreen, string aButtonName, SoundEffect aSoundEffect, int aLockUntil, Vector2 PositionPercentage, Vector3 aRotation, bool aSpin = false, float ScreenScalePercentageX = 0f, float ScreenScalePercentageY = 0f, bool UseBoxCollider = true)
    {
        // Registering here starts the flow of input events to this button; DisableButtons removes
        // it again.
        InputManager.GetInstance().AddButton(this);

        m_NormalSprite = Resources.Load(Constants.MENU_MANAGER_UNPRESSED_BUTTON_LOCATION + aButtonName, typeof(Sprite)) as Sprite;
        m_PressedSprite = Resources.Load(Constants.MENU_MANAGER_PRESSED_BUTTON_LOCATION + aButtonName, typeof(Sprite)) as Sprite;

        transform.parent = ParentScreen.transform;
        m_SpriteRenderer = gameObject.AddComponent<SpriteRenderer>();
        m_SpriteRenderer.sprite = m_NormalSprite;

        m_SoundEffect = aSoundEffect;
        m_LockUntil = aLockUntil;

        // PositionPercentage maps 0..1 from the parent's lower-left corner; a world width of 10
        // with x 0.25 gives -5 + 2.5 = -2.5.
        transform.localPosition = new Vector3(aMenuManager.WorldSpaceScreenSize.x * -0.5f + aMenuManager.WorldSpaceScreenSize.x * PositionPercentage.x, 
            aMenuManager.WorldSpaceScreenSize.y * -0.5f + aMenuManager.WorldSpaceScreenSize.y * PositionPercentage.y, 0f);
        transform.localEulerAngles = aRotation;
        // When both percentages are non-zero, each axis is stretched on its own. When only one is
        // non-zero, that axis's factor is applied to both axes so the sprite keeps its aspect.
        // When both are zero, the scale stays as it is. For example, width 10, sprite width 2 and
        // X 0.2 give a scale of 1 on both axes.
        if (ScreenScalePercentageX != 0f && ScreenScalePercentageY != 0f)
        {
            transform.localScale = new Vector3(aMenuManager.WorldSpaceScreenSize.x / m_SpriteRenderer.bounds.size.x * ScreenScalePercentageX, 
                aMenuManager.WorldSpaceScreenSize.y / m_SpriteRenderer.bounds.size.y * ScreenScalePercentageY, 1f);
        }
        else if (ScreenScalePercentageX != 0f)
        {
            transform.localScale = new Vector3(aMenuManager.WorldSpaceScreenSize.x / m_SpriteRenderer.bounds.size.x * ScreenScalePercentageX,
                aMenuManager.WorldSpaceScreenSize.x / m_SpriteRenderer.bounds.size.x * ScreenScalePercentageX, 1f);
        }
        else if (ScreenScalePercentageY != 0f)
        {
            transform.localScale = new Vector3(aMenuManager.WorldSpaceScreenSize.y / m_SpriteRenderer.bounds.size.y * ScreenScalePercentageY,
                aMenuManager.WorldSpaceScreenSize.y / m_SpriteRenderer.bounds.size.y * ScreenScalePercentageY, 1f);
        }

        // Without the box collider, SetCollider has to supply one before input arrives, because
        // every hit test reads m_Collider.
        if (UseBoxCollider)
        {
            m_Collider = gameObject.AddComponent<BoxCollider2D>();
        }

        if (aSpin)
        {
            gameObject.AddComponent<Spinner>();
        }

        SetPressed(false);
    }

    public void SetCollider(Collider2D aCollider)
    {
        m_Collider = aCollider;
    }

    private void SetPressed(bool aPressed)
    {
        if (aPressed)
        {
            m_SpriteRenderer.sprite = m_PressedSprite;
        }
        else
        {
            m_SpriteRenderer.sprite = m_NormalSprite;
        }
    }

    public virtual bool ReceiveMouseDownPrimary(Vector2 Location)
    {
        // The point is converted through CurrentCamera so hits line up with whichever camera is on
        // screen while blurred.
        if (m_Collider.OverlapPoint(BlurManager.GetInstance().CurrentCamera.ScreenToWorldPoint(new Vector3(Location.x, Location.y))))
        {
            m_MouseDownOnMe = true;
            SetPressed(true);
            return true;
        }
        else
        {
            return false;
        }
    }

    public virtual bool ReceiveMouseUpPrimary(Vector2 Location)
    {
        // The pressed sprite is cleared on any primary release, even one outside the button.
        if (m_MouseDownOnMe)
        {
            SetPressed(false);
        }

        if (m_Collider.OverlapPoint(BlurManager.GetInstance().CurrentCamera.ScreenToWorldPoint(new Vector3(Location.x, Location.y))))
        {
            // A click needs the press to have started on this button. A locked button still takes
            // the release but raises no event and plays no sound.
            if (m_MouseDownOnMe)
            {
                m_MouseDownOnMe = false;
                if (OnClickEvent != null && SaveManager.GetInstance().LevelsCompleted >= m_LockUntil)
                {
                    OnClickEvent();
                    SoundManager.GetInstance().PlaySoundEffect(m_SoundEffect);
                }
            }

            return true;
        }
        else
        {
            return false;
        }
    }

    public virtual bool ReceiveMouseDown(Vector2 Location)
    {
        return false;
    }

    public virtual bool ReceiveMouseUp(Vector2 Location)
    {
        // Resets the press state without claiming the event, so other listeners still receive it.
        if (m_MouseDownOnMe)
        {
            SetPressed(false);
        }

        m_MouseDownOnMe = false;
        return false;
    }

    public virtual bool ReceiveMouseMoveWhileDown(Vector2 Location)
    {
        // Dragging off the button shows the normal sprite and dragging back shows the pressed one.
        // The press stays armed, so a release back over the button still clicks.
        if (m_MouseDownOnMe)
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

    /// <summary>
    /// Skips the hit test, the press state and the level lock, and expects at least one
    /// OnClickEvent subscriber.
    /// </summary>
    public void FakeButtonPress()
    {
        OnClickEvent();
        SoundManager.GetInstance().PlaySoundEffect(m_SoundEffect);
    }

    public void DisableButtons()
    {
        InputManager.GetInstance().RemoveButton(this);
    }
}
