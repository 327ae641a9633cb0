/*
 * Builds each menu screen at runtime from a MenuInformation asset and slides screens in and out.
 * Start measures the screen in world units and loads the main menu. LoadMenu creates a fresh root
 * object, fills it with buttons, toggles, locks, images, level buttons and text placed as
 * fractions of that size, and wires button clicks back to the navigation methods here. On a screen
 * change the old root becomes m_InactiveMenu, and Update eases both roots over about 0.2 seconds
 * before destroying the old one. Overlay menus are built under the blur manager's screen holder
 * and leave the navigation state untouched.
 */
using UnityEngine;

public class MenuManager : MonoBehaviour
{
    public HexGridManager m_HexGridManager;
    public BlurManager m_BlurManager;
    public BackgroundManager m_BackgroundManager;
    public CameraManager m_CameraManager;

    public GameObject m_ActiveMenu;
    public GameObject m_InactiveMenu;

    /// <summary>
    /// World-space width and height of the screen; element positions and scales are given as
    /// fractions of these.
    /// </summary>
    private Vector2 m_WorldSpaceScreenSize = Vector2.zero;
    private Vector3 m_ActiveMenuStartPoint = Vector3.zero;
    private Vector3 m_InactiveMenuEndPoint = Vector3.zero;
    /// <summary>
    /// Runs from 0 to 1 during a slide; at 1 no transition is running and Update leaves the menus
    /// where they are.
    /// </summary>
    private float m_ScreenTransitionProgress = 1.0f;

    private Button m_BackButton;

    /// <summary>
    /// Copied from each full screen that is loaded; overlays never change these, so swipes keep
    /// acting on the screen beneath an overlay.
    /// </summary>
    private bool m_AllowSwipe;
    /// <summary>
    /// Set while building a screen whose right-arrow button needs more completed levels than the
    /// player has; while set, right swipes are ignored.
    /// </summary>
    private bool m_RightSideLocked;
    private string m_UpMenuName = string.Empty;
    private string m_DownMenuName = string.Empty;
    private string m_LeftMenuName = string.Empty;
    private string m_RightMenuName = string.Empty;

    /// <summary>
    /// Root of the overlay currently shown, or null when there is none; ReceiveBackButton checks it
    /// before anything else.
    /// </summary>
    private GameObject m_CurrentBlurMenu;
    public GameObject m_AdButton;

    private bool m_IgnoreNextUpdate;

    // Start is called before the first frame update
    void Start()
    {
        // Takes the world point under the bottom-left pixel; doubling its distance from the origin
        // gives the full screen size only when the main camera is centred on the origin, e.g. a
        // corner at (-2.8, -5) gives a size of (5.6, 10).
        Vector3 t_BottomLeftScreen = Camera.main.ScreenToWorldPoint(Vector3.zero);

        m_WorldSpaceScreenSize = new Vector2(Mathf.Abs(t_BottomLeftScreen.x) * 2.0f, Mathf.Abs(t_BottomLeftScreen.y) * 2.0f);

        InputManager.GetInstance().SetMenuManager(this);
        // Uses the First side, so the main menu is built at the origin with no slide.
        LoadMenu(Constants.MENU_MANAGER_MAIN_MENU_NAME, MenuSide.First);
    }

    // Update is called once per frame
    void Update()
    {
        // Skipping a frame also delays the start of every slide by one frame, because LoadMenu
        // sets this flag on each call.
        if (m_IgnoreNextUpdate)
        {
            m_IgnoreNextUpdate = false;
            return;
        }

        if (m_ScreenTransitionProgress < 1.0f)
        {
            // Adds five times the frame time, so a slide lasts 0.2 seconds whatever the frame
            // rate.
            m_ScreenTransitionProgress += Time.deltaTime * 5.0f;

            // The value is clamped to 1 and the old root is destroyed; the positions below are
            // still written once more with a weight of 0, which leaves the new screen exactly at
            // the origin.
            if (m_ScreenTransitionProgress >= 1.0f)
            {
                m_ScreenTransitionProgress = 1.0f;
                DestroyMenu(m_InactiveMenu);
            }

            // The weight (1 - p)^2 falls quickly at first and slowly at the end; at p = 0.5 it is
            // 0.25, so the new screen sits a quarter of the way from the origin back toward its
            // start offset.
            m_ActiveMenu.transform.position = Vector3.Lerp(Vector3.zero, m_ActiveMenuStartPoint, Mathf.Pow(1.0f - m_ScreenTransitionProgress, 2.0f));

            if (m_InactiveMenu != null)
            {
                // Uses the same weight in reverse, moving the old screen from the origin toward
                // the point opposite the new screen's start, so both screens travel in the same
                // direction.
                m_InactiveMenu.transform.position = Vector3.Lerp(m_InactiveMenuEndPoint, Vector3.zero, Mathf.Pow(1.0f - m_ScreenTransitionProgress, 2.0f));
            }
        }
    }

    /// <summary>
    /// Builds one screen or overlay from the asset named aMenuName. aMenuSide picks the path: First
    /// builds in place with no slide, Top, Bottom, Left and Right start a slide in from that side,
    /// and Blur builds an overlay while the current screen stays active.
    /// </summary>
    private void LoadMenu(string aMenuName, MenuSide aMenuSide)
    {
        // Ignore next frame as otherwise the y value does not work / the camera gets confused on startup
        m_IgnoreNextUpdate = true;

        if (aMenuName == Constants.MENU_MANAGER_WORLD_LEFT_ACTIVATOR_NAME)
        {
            // The left and right world activators step CurrentWorld down or up by one and save it
            // before resolving to that world's screen; e.g. CurrentWorld 3 with the right
            // activator becomes 4 and loads WORLD_LOCATION followed by "4".
            SaveManager.GetInstance().CurrentWorld -= 1;
            SaveManager.GetInstance().Save();

            aMenuName = Constants.MENU_MANAGER_WORLD_ACTIVATOR_NAME;
        }
        else if (aMenuName == Constants.MENU_MANAGER_WORLD_RIGHT_ACTIVATOR_NAME)
        {
            SaveManager.GetInstance().CurrentWorld += 1;
            SaveManager.GetInstance().Save();

            aMenuName = Constants.MENU_MANAGER_WORLD_ACTIVATOR_NAME;
        }

        if (aMenuName == Constants.MENU_MANAGER_WORLD_ACTIVATOR_NAME)
        {
            aMenuName = Constants.MENU_MANAGER_WORLD_LOCATION + SaveManager.GetInstance().CurrentWorld;
        }

        if (aMenuSide != MenuSide.First &&
            aMenuSide != MenuSide.Blur)
        {
            // Each new full screen starts unlocked and with no ad button; the button loop below
            // locks the right side again if one of its buttons needs it.
            m_RightSideLocked = false;
            m_AdButton = null;

            // An older screen may still be sliding out if the player navigates again within 0.2
            // seconds; it is destroyed at once instead of being finished by Update.
            if (m_InactiveMenu != null)
            {
                DestroyMenu(m_InactiveMenu);
            }

            // The outgoing screen's children are disabled before it becomes the inactive root, so
            // it stops responding while it slides away.
            DisableMenu(m_ActiveMenu);

            m_InactiveMenu = m_ActiveMenu;
            m_ActiveMenu = new GameObject();

            // Setup transitions
            switch (aMenuSide)
            {
                // The new root starts one full screen away on the named side; e.g. Top with a
                // screen height of 10 starts at (0, 10, 0).
                case MenuSide.Top:
                    {
                        m_ActiveMenu.transform.localPosition = new Vector3(0.0f, m_WorldSpaceScreenSize.y, 0.0f);
                        break;
                    }
                case MenuSide.Bottom:
                    {
                        m_ActiveMenu.transform.localPosition = new Vector3(0.0f, -m_WorldSpaceScreenSize.y, 0.0f);
                        break;
                    }
                case MenuSide.Left:
                    {
                        m_ActiveMenu.transform.localPosition = new Vector3(-m_WorldSpaceScreenSize.x, 0.0f, 0.0f);
                        break;
                    }
                case MenuSide.Right:
                    {
                        m_ActiveMenu.transform.localPosition = new Vector3(m_WorldSpaceScreenSize.x, 0.0f, 0.0f);
                        break;
                    }
            }

            // The new root has no parent, so its world position equals the local position just
            // set; the old screen's end point mirrors it, e.g. (0, -10, 0) for Top.
            m_ActiveMenuStartPoint = m_ActiveMenu.transform.position;
            m_InactiveMenuEndPoint = -m_ActiveMenuStartPoint;
            // Setting progress to 0 starts the slide in Update. Zoom is also switched off here,
            // and ScreenGame switches it back on after this method returns.
            m_ScreenTransitionProgress = 0.0f;

            // Disable zoom
            m_CameraManager.AllowZoom = false;
        }
        else if (aMenuSide != MenuSide.Blur)
        {
            // For First the root sits at the origin and progress stays at 1, so no slide runs.
            m_ActiveMenu = new GameObject();
            m_ActiveMenu.transform.localPosition = Vector3.zero;
        }

        GameObject t_TempMenuStorage = null;

        if (aMenuSide == MenuSide.Blur)
        {
            m_CurrentBlurMenu = new GameObject();
            m_CurrentBlurMenu.transform.parent = m_BlurManager.m_ScreenHolder.transform;
            m_CurrentBlurMenu.transform.localPosition = Vector3.zero;

            // m_ActiveMenu is swapped to the overlay root so that every builder below parents into
            // the overlay; the real screen is parked here and restored at the end of the method.
            t_TempMenuStorage = m_ActiveMenu;

            m_ActiveMenu = m_CurrentBlurMenu;

            // Overlay assets live under their own prefix, e.g. "Purchase" becomes BLUR_LOCATION
            // followed by "Purchase".
            aMenuName = Constants.MENU_MANAGER_BLUR_LOCATION + aMenuName;
        }

        // Resources.Load returns null when no asset is at the path, and the cast yields null for
        // an asset of another type; in either case the next line throws before anything is built.
        MenuInformation t_MenuInformation = Resources.Load(Constants.MENU_MANAGER_MENU_LOCATION + aMenuName) as MenuInformation;
        m_ActiveMenu.name = t_MenuInformation.name;

        if (aMenuSide != MenuSide.Blur)
        {
            // Navigation targets and the swipe flag come only from full screens; an empty string
            // means there is no neighbour in that direction, which is what ReceiveSwipe checks
            // for.
            m_UpMenuName = t_MenuInformation.m_UpMenuName;
            m_DownMenuName = t_MenuInformation.m_DownMenuName;
            m_LeftMenuName = t_MenuInformation.m_LeftMenuName;
            m_RightMenuName = t_MenuInformation.m_RightMenuName;
            m_AllowSwipe = t_MenuInformation.m_AllowSwipe;
        }

        // Buttons
        for (int i = 0; i < t_MenuInformation.m_MenuInformationButton.Length; ++i)
        {
            // Create GameObject
            GameObject t_Button = new GameObject();
            t_Button.name = t_MenuInformation.m_MenuInformationButton[i].m_Name;

            // Add and setup button
            Button t_ButtonObject = t_Button.AddComponent<Button>();

            t_ButtonObject.SetupButton(this,
                                       m_ActiveMenu,
                                       t_MenuInformation.m_MenuInformationButton[i].m_ButtonName,
                                       t_MenuInformation.m_MenuInformationButton[i].m_SoundEffect,
                                       t_MenuInformation.m_MenuInformationButton[i].m_LevelLock,
                                       new Vector2(t_MenuInformation.m_MenuInformationButton[i].m_Position.x, t_MenuInformation.m_MenuInformationButton[i].m_Position.y),
                                       t_MenuInformation.m_MenuInformationButton[i].m_Rotation,
                                       t_MenuInformation.m_MenuInformationButton[i].m_Spin,
                                       t_MenuInformation.m_MenuInformationButton[i].m_Scale.x,
                                       t_MenuInformation.m_MenuInformationButton[i].m_Scale.y);

            // Only full screens record a back button, so loading an overlay cannot replace the
            // screen's back button; if several buttons are flagged, the last one wins.
            if (t_MenuInformation.m_MenuInformationButton[i].m_BackButton && aMenuSide != MenuSide.Blur)
			{
                m_BackButton = t_ButtonObject;
			}

            // Add on click events
            for (int j = 0; j < t_MenuInformation.m_MenuInformationButton[i].m_Behaviours.Length; ++j)
            {
                // What if the button disables itself
                if (t_Button == null)
                    break;

                // Each listed behaviour adds one handler, so a button that lists two behaviours
                // runs both on a click, in the order they are listed.
                switch (t_MenuInformation.m_MenuInformationButton[i].m_Behaviours[j])
                {
                    case MenuInformationButtonBehaviours.CloseHintMenu:
                        {
                            t_ButtonObject.OnClickEvent += HideHintMenu;
                            break;
                        }
                    case MenuInformationButtonBehaviours.ScreenDown:
                        {
                            t_ButtonObject.OnClickEvent += ScreenDown;
                            break;
                        }
                    case MenuInformationButtonBehaviours.ScreenLeft:
                        {
                            t_ButtonObject.OnClickEvent += ScreenLeft;
                            break;
                        }
                    case MenuInformationButtonBehaviours.ScreenRight:
                        {
                            t_ButtonObject.OnClickEvent += ScreenRight;
                            // The right side locks when this button's level lock exceeds the
                            // number of completed levels; e.g. a lock of 10 with 7 completed
                            // blocks right swipes, while a lock of 7 does not.
                            if (t_MenuInformation.m_MenuInformationButton[i].m_LevelLock > SaveManager.GetInstance().LevelsCompleted)
                                m_RightSideLocked = true;
                            break;
                        }
                    case MenuInformationButtonBehaviours.ScreenUp:
                        {
                            t_ButtonObject.OnClickEvent += ScreenUp;
                            break;
                        }
                    case MenuInformationButtonBehaviours.ShowHintMenu:
                        {
                            t_ButtonObject.OnClickEvent += ShowHintMenu;
                            break;
                        }
                    case MenuInformationButtonBehaviours.ShowWebsite:
                        {
                            t_ButtonObject.OnClickEvent += OpenWebsite;
                            break;
                        }
                    case MenuInformationButtonBehaviours.Unbeat:
                        {
                            t_ButtonObject.OnClickEvent += Unbeat;
                            break;
                        }
                    case MenuInformationButtonBehaviours.DisableButton:
                        {
                            // The disabler component is added to the button itself, and its
                            // Disable handler runs alongside any other handlers on the same click.
                            ButtonDisabler t_ButtonDisabler = t_Button.gameObject.AddComponent<ButtonDisabler>();
                            t_ButtonObject.OnClickEvent += t_ButtonDisabler.Disable;
                            break;
                        }
                    case MenuInformationButtonBehaviours.ShowKoFi:
                        {
                            t_ButtonObject.OnClickEvent += OpenKoFi;
                            break;
                        }
                }
            }
        }

        // Toggles
        for (int i = 0; i < t_MenuInformation.m_MenuInformationToggle.Length; ++i)
        {
            // Create GameObject
            GameObject t_Toggle = new GameObject();
            t_Toggle.name = t_MenuInformation.m_MenuInformationToggle[i].m_Name;

            // Add and setup button
            MenuToggle t_ToggleObject = t_Toggle.AddComponent<MenuToggle>();

            t_ToggleObject.SetupToggle(this,
                                       m_ActiveMenu,
                                       t_MenuInformation.m_MenuInformationToggle[i].m_OnName,
                                       t_MenuInformation.m_MenuInformationToggle[i].m_OffName,
                                       t_MenuInformation.m_MenuInformationToggle[i].m_Behaviour,
                                       t_MenuInformation.m_MenuInformationToggle[i].m_SoundEffect,
                                       new Vector2(t_MenuInformation.m_MenuInformationToggle[i].m_Position.x, t_MenuInformation.m_MenuInformationToggle[i].m_Position.y),
                                       t_MenuInformation.m_MenuInformationToggle[i].m_Rotation,
                                       t_MenuInformation.m_MenuInformationToggle[i].m_Spin,
                                       t_MenuInformation.m_MenuInformationToggle[i].m_Scale.x,
                                       t_MenuInformation.m_MenuInformationToggle[i].m_Scale.y);
        }

        // Lock sprites
        for (int i = 0; i < t_MenuInformation.m_MenuInformationLock.Length; ++i)
        {
            // Lock sprites are created only for locks that are still above the completed count;
            // with 10 completed, a lock at 10 is skipped and a lock at 11 is shown. Each lock uses
            // the asset's first font, and its Position z is passed separately from x and y.
            if (t_MenuInformation.m_MenuInformationLock[i].m_LevelLock > SaveManager.GetInstance().LevelsCompleted)
            {
                // Create GameObject
                GameObject t_Lock = new GameObject();
                t_Lock.name = t_MenuInformation.m_MenuInformationLock[i].m_Name;

                // Add and setup floaty lock
                FloatyLock t_FloatyLock = t_Lock.AddComponent<FloatyLock>();

                t_FloatyLock.SetupFloatyLock(this,
                                             m_ActiveMenu,
                                             t_MenuInformation.m_MenuInformationLock[i].m_LevelLock,
                                             t_MenuInformation.m_Fonts[0],
                                             Color.white,
                                             new Vector2(t_MenuInformation.m_MenuInformationLock[i].m_Position.x, t_MenuInformation.m_MenuInformationLock[i].m_Position.y),
                                             t_MenuInformation.m_MenuInformationLock[i].m_Position.z,
                                             t_MenuInformation.m_MenuInformationLock[i].m_Scale.x,
                                             t_MenuInformation.m_MenuInformationLock[i].m_Scale.y,
                                             0.015f,
                                             2.0f);
            }
        }

        // Images
        for (int i = 0; i < t_MenuInformation.m_MenuInformationImage.Length; ++i)
        {
            // Create GameObject
            GameObject t_Image = new GameObject();
            t_Image.name = t_MenuInformation.m_MenuInformationImage[i].m_Name;
            t_Image.transform.parent = m_ActiveMenu.transform;

            // Add sprite renderer and setup size / colour
            SpriteRenderer t_SpriteRenderer = t_Image.AddComponent<SpriteRenderer>();
            // The sprite has to be assigned before scaling, because the scale below divides by its
            // bounds. Position fractions map 0 to the left or bottom edge and 1 to the right or
            // top edge, e.g. x 0.25 on a screen 10 wide gives -2.5.
            t_SpriteRenderer.sprite = Resources.Load<Sprite>(Constants.MENU_MANAGER_MENU_ASSETS_LOCATION + t_MenuInformation.m_MenuInformationImage[i].m_ImageName);

            // Set position and rotation
            t_Image.transform.localPosition = new Vector3(WorldSpaceScreenSize.x * -0.5f + WorldSpaceScreenSize.x * t_MenuInformation.m_MenuInformationImage[i].m_Position.x,
                                                             WorldSpaceScreenSize.y * -0.5f + WorldSpaceScreenSize.y * t_MenuInformation.m_MenuInformationImage[i].m_Position.y,
                                                             t_MenuInformation.m_MenuInformationImage[i].m_Position.z);

            t_Image.transform.localEulerAngles = t_MenuInformation.m_MenuInformationImage[i].m_Rotation;

            // Sort out scale
            if (t_MenuInformation.m_MenuInformationImage[i].m_Scale.x != 0.0f && t_MenuInformation.m_MenuInformationImage[i].m_Scale.y != 0.0f)
            {
                // When both fractions are set, the image is stretched to that share of the screen
                // width and height independently; e.g. a screen 10 wide, a sprite 2 units wide and
                // x 0.5 give a scale of 2.5, so the image spans 5 units.
                t_Image.transform.localScale = new Vector3(WorldSpaceScreenSize.x / t_SpriteRenderer.bounds.size.x * t_MenuInformation.m_MenuInformationImage[i].m_Scale.x,
                                                              WorldSpaceScreenSize.y / t_SpriteRenderer.bounds.size.y * t_MenuInformation.m_MenuInformationImage[i].m_Scale.y,
                                                              1.0f);
            }
            else if (t_MenuInformation.m_MenuInformationImage[i].m_Scale.x != 0.0f)
            {
                // With only x set, the width-derived factor is used on both axes so the aspect
                // ratio is kept; the y-only branch below does the same from the height, and with
                // both at zero the sprite keeps its native scale.
                t_Image.transform.localScale = new Vector3(WorldSpaceScreenSize.x / t_SpriteRenderer.bounds.size.x * t_MenuInformation.m_MenuInformationImage[i].m_Scale.x,
                                                              WorldSpaceScreenSize.x / t_SpriteRenderer.bounds.size.x * t_MenuInformation.m_MenuInformationImage[i].m_Scale.x,
                                                              1.0f);
            }
            else if (t_MenuInformation.m_MenuInformationImage[i].m_Scale.y != 0.0f)
            {
                t_Image.transform.localScale = new Vector3(WorldSpaceScreenSize.y / t_SpriteRenderer.bounds.size.y * t_MenuInformation.m_MenuInformationImage[i].m_Scale.y,
                                                              WorldSpaceScreenSize.y / t_SpriteRenderer.bounds.size.y * t_MenuInformation.m_MenuInformationImage[i].m_Scale.y,
                                                              1.0f);
            }

            // Check if we need to spin
            if (t_MenuInformation.m_MenuInformationImage[i].m_Spin)
            {
                t_Image.AddComponent<Spinner>();
            }
        }

        // Level Buttons
        bool t_CompleteWorld = true;
        // t_CompleteWorld starts true and turns false at the first level button that is not
        // complete, so it ends true only when every level on the screen is done.
        for (int i = 0; i < t_MenuInformation.m_MenuInformationLevelButton.Length; ++i)
        {
            // Create GameObject
            GameObject t_Button = new GameObject();
            t_Button.name = t_MenuInformation.m_MenuInformationLevelButton[i].m_Name;

            // Add and setup button
            LevelButton t_LevelButtonObject = t_Button.AddComponent<LevelButton>();

            // Every level button also gets ScreenGame on its click event, which slides in the game
            // screen and moves the grid onto it.
            t_LevelButtonObject.SetupButton(this,
                                            m_HexGridManager,
                                            m_ActiveMenu,
                                            t_MenuInformation.m_MenuInformationLevelButton[i].m_LevelName,
                                            t_MenuInformation.m_MenuInformationLevelButton[i].m_SoundEffect,
                                            new Vector2(t_MenuInformation.m_MenuInformationLevelButton[i].m_Position.x, t_MenuInformation.m_MenuInformationLevelButton[i].m_Position.y),
                                            t_MenuInformation.m_MenuInformationLevelButton[i].m_Rotation,
                                            t_MenuInformation.m_MenuInformationLevelButton[i].m_Spin,
                                            t_MenuInformation.m_MenuInformationLevelButton[i].m_Scale.x,
                                            t_MenuInformation.m_MenuInformationLevelButton[i].m_Scale.y);

            // Game related event
            t_LevelButtonObject.OnClickEvent += ScreenGame;


            if (t_LevelButtonObject.m_LevelComplete == false)
            {
                t_CompleteWorld = false;
            }
        }

        // A screen with no level buttons would pass the completion check by default, so Length > 0
        // is required before the completed-world background is used.
        if (t_MenuInformation.m_MenuInformationLevelButton.Length > 0 && t_CompleteWorld != false)
        {
            m_BackgroundManager.Transition(true);
        }
        // An overlay has no level buttons and keeps the background of the screen beneath it.
        else if (aMenuSide != MenuSide.Blur)
        {
            m_BackgroundManager.Transition(false);
        }

        // Text
        for (int i = 0; i < t_MenuInformation.m_MenuInformationText.Length; ++i)
        {
            // Create game object
            GameObject t_Text = new GameObject();
            t_Text.name = t_MenuInformation.m_MenuInformationText[i].m_Name;
            t_Text.transform.parent = m_ActiveMenu.transform;
            // Text uses Mathf.Lerp, which clamps the fraction to the range 0 to 1, unlike the
            // image placement above; the additional offset is then added in world units, so text
            // can still be pushed past the edges.
            t_Text.transform.localPosition = new Vector3(Mathf.Lerp(m_WorldSpaceScreenSize.x * -0.5f, m_WorldSpaceScreenSize.x * 0.5f, t_MenuInformation.m_MenuInformationText[i].m_Position.x) + t_MenuInformation.m_MenuInformationText[i].m_AdditionalOffset.x,
                                                           Mathf.Lerp(m_WorldSpaceScreenSize.y * -0.5f, m_WorldSpaceScreenSize.y * 0.5f, t_MenuInformation.m_MenuInformationText[i].m_Position.y) + t_MenuInformation.m_MenuInformationText[i].m_AdditionalOffset.y,
                                                           t_MenuInformation.m_MenuInformationText[i].m_Position.z + t_MenuInformation.m_MenuInformationText[i].m_AdditionalOffset.z);
            t_Text.transform.localEulerAngles = t_MenuInformation.m_MenuInformationText[i].m_Rotation;
            t_Text.transform.localScale = new Vector3(Constants.MENU_MANAGER_TEXT_SCALE, Constants.MENU_MANAGER_TEXT_SCALE, Constants.MENU_MANAGER_TEXT_SCALE);

            // Add text mesh and configure
            TextMesh t_TextMesh = t_Text.AddComponent<TextMesh>();

            t_TextMesh.anchor = t_MenuInformation.m_MenuInformationText[i].m_Anchor;
            t_TextMesh.alignment = t_MenuInformation.m_MenuInformationText[i].m_Alignment;
            t_TextMesh.fontSize = t_MenuInformation.m_MenuInformationText[i].m_Size;
            // m_Font indexes the asset's font list; the renderer's material is taken from the same
            // font so the glyphs draw with that font's texture.
            t_TextMesh.font = t_MenuInformation.m_Fonts[t_MenuInformation.m_MenuInformationText[i].m_Font];
            t_TextMesh.GetComponent<Renderer>().sharedMaterial = t_MenuInformation.m_Fonts[t_MenuInformation.m_MenuInformationText[i].m_Font].material;
            t_TextMesh.color = t_MenuInformation.m_MenuInformationText[i].m_Colour;

            // Add text and parse \n
            t_TextMesh.text = t_MenuInformation.m_MenuInformationText[i].m_Text;

            // Asset text stores a line break as a backslash followed by n; this replaces each such
            // pair with a real newline.
            t_TextMesh.text = t_TextMesh.text.Replace("\\n", "\n");
        }

        if (aMenuSide == MenuSide.Blur)
        {
            // Restores the real screen as m_ActiveMenu so that navigation and ScreenGame keep
            // targeting it rather than the overlay.
            m_ActiveMenu = t_TempMenuStorage;
        }
    }

    /// <summary>
    /// Sends the disable message to direct children only; DontRequireReceiver lets children that
    /// have no matching method skip it without an error.
    /// </summary>
    public void DisableMenu(GameObject aMenuToDestroy)
    {
        foreach (Transform t_Child in aMenuToDestroy.transform)
        {
            t_Child.SendMessage(Constants.MENU_MANAGER_DISABLE_MESSAGE, SendMessageOptions.DontRequireReceiver);
        }
    }

    public void DestroyMenu(GameObject aMenuToDestroy)
    {
        // After ScreenGame the grid is parented under the game screen, so its level is cleared
        // before that screen is destroyed.
        if (m_HexGridManager.transform.parent == aMenuToDestroy.transform)
        {
            m_HexGridManager.DestroyLevel();
        }

        // Children are disabled first so they leave input handling right away, since Destroy takes
        // effect at the end of the frame; afterwards, assets no longer referenced are released.
        DisableMenu(aMenuToDestroy);

        GameObject.Destroy(aMenuToDestroy);
        aMenuToDestroy = null;

        // Unload memory
        Resources.UnloadUnusedAssets();
    }

    // Called from Buttons
    public void OpenWebsite()
    {
        Application.OpenURL(Constants.MENU_MANAGER_ABOUT_WEBSITE_TEXT);
    }

    public void OpenKoFi()
    {
        // Opens a fixed external page in the system browser.
        Application.OpenURL("https://ko-fi.com/wordsearchhex");
    }

    public void HideHintMenu()
    {
        // Closing an overlay destroys its root and clears the reference, so ReceiveBackButton no
        // longer sees an overlay, and then removes the blur.
        DestroyMenu(m_CurrentBlurMenu);
        m_CurrentBlurMenu = null;
        m_BlurManager.SetBlur(false);
    }

    public void ShowHintMenu()
    {
        // Showing a hint does not open a menu; it starts the grid's hint blink.
        m_HexGridManager.StartHintBlink();
    }

    public void Unbeat()
    {
        m_HexGridManager.Unbeat();
    }

    public void HidePurchaseMenu()
    {
        // Does the same steps as HideHintMenu; ReceiveBackButton uses this method to close any
        // open overlay.
        DestroyMenu(m_CurrentBlurMenu);
        m_CurrentBlurMenu = null;
        m_BlurManager.SetBlur(false);
    }

    public void ShowPurchaseMenu()
    {
        // Builds the overlay under its blur prefix while the screen beneath stays active, then
        // turns the blur on.
        LoadMenu("Purchase", MenuSide.Blur);
        m_BlurManager.SetBlur(true);
    }

    public Vector2 WorldSpaceScreenSize
    {
        get { return m_WorldSpaceScreenSize; }
    }

    // Receivers
    public void ReceiveSwipe(bool left)
    {
        // A swipe with left false moves to the left neighbour when one exists; otherwise a right
        // neighbour is loaded, but only for left true and only while the right side is unlocked.
        // All swipes are ignored when the current screen disallows them.
        if (m_AllowSwipe)
        {
            if (m_LeftMenuName != string.Empty &&
                left == false)
            {
                ScreenLeft();
                SoundManager.GetInstance().PlaySoundEffect(SoundEffect.Woosh);
            }
            else if (m_RightMenuName != string.Empty)
            {
                if (left == true && m_RightSideLocked == false)
                {
                    ScreenRight();
                    SoundManager.GetInstance().PlaySoundEffect(SoundEffect.Woosh);
                }
            }
        }
    }

    // Menu Navigation
    public void ScreenUp()
    {
        // Each navigation method loads the stored neighbour and slides it in from the matching
        // side; these methods do not check m_AllowSwipe or the right-side lock themselves.
        LoadMenu(m_UpMenuName, MenuSide.Top);
    }

    public void ScreenDown()
    {
        LoadMenu(m_DownMenuName, MenuSide.Bottom);
    }

    public void ScreenLeft()
    {
        LoadMenu(m_LeftMenuName, MenuSide.Left);
    }

    public void ScreenRight()
    {
        LoadMenu(m_RightMenuName, MenuSide.Right);
    }

    public void ScreenGame()
    {
        // Order matters: LoadMenu creates the new root and switches zoom off, so the grid is
        // reparented onto that root afterwards, centred, and zoom is switched on last.
        LoadMenu(Constants.MENU_MANAGER_GAME_MENU_NAME, MenuSide.Bottom);
        m_HexGridManager.transform.parent = m_ActiveMenu.transform;
        m_HexGridManager.transform.localPosition = Vector3.zero;

        m_CameraManager.AllowZoom = true;
    }

    public void ReceiveBackButton()
    {
        // A back press closes an open overlay first; otherwise it presses the screen's back
        // button, and it quits the application when the screen has none.
        if (m_CurrentBlurMenu != null)
        {
            HidePurchaseMenu();
        }
        else if (m_BackButton != null)
		{
            m_BackButton.FakeButtonPress();
		}
        else
		{
            Application.Quit();
		}
    }
}
