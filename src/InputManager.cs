/*
 * Turns mouse and touch input into clicks, swipes, drags, pinch zoom and edge scrolling for the
 * menus and the level. Listeners register in two lists. Every pointer event first offers a primary
 * claim to the buttons and then to the other listeners, stopping at the first that accepts, and
 * then sends a plain notification to all of them. Update does nothing until the splash manager
 * enables control, and it uses the camera and menu managers, so SetCameraManager and
 * SetMenuManager must be called before input arrives.
 */
using System.Collections.Generic;
using UnityEngine;

public class InputManager : MonoBehaviour
{
    public BlurManager m_BlurManager = null;
    public SplashManager m_SplashManager = null;
    private CameraManager m_CameraManager = null;
    private MenuManager m_MenuManager = null;
    /// <summary>
    /// Buttons always get the first chance to claim a primary event, ahead of m_Other.
    /// </summary>
    private List<ClickListener> m_Buttons = new List<ClickListener>();
    private List<ClickListener> m_Other = new List<ClickListener>();
    private bool m_MouseDown = false;
    private bool m_TouchActive = false;
    /// <summary>
    /// Reset on each press and compared against two seconds when a swipe is judged.
    /// </summary>
    private float m_TimeElapsedSinceInitialMouseDown = 0.0f;
    private Vector2 m_MouseDownLastLocation = Vector2.zero;
    /// <summary>
    /// Set when a press lands on no listener; while it is set, dragging pans the camera.
    /// </summary>
    private bool m_MovingBackground = false;
    private Vector2 m_FirstTouchLastLocation = Vector2.zero;
    private Vector2 m_SecondTouchLastLocation = Vector2.zero;
    private Vector2 m_LastAveragePosition = Vector2.zero;
    /// <summary>
    /// Finger IDs seen last frame; the pinch is applied only while the same two fingers stay in
    /// touch slots 0 and 1.
    /// </summary>
    private int m_FirstFingerID = -1;
    private int m_SecondFingerID = -1;
    private Vector2 m_InitialMouseDownLocation = Vector2.zero;
    private static InputManager m_Instance = null;

    public void AddButton(ClickListener ButtonToAdd)
    {
        m_Buttons.Add(ButtonToAdd);
    }

    public void AddOther(ClickListener OtherToAdd)
    {
        m_Other.Add(OtherToAdd);
    }

    public void RemoveButton(ClickListener ButtonToRemove)
    {
        m_Buttons.Remove(ButtonToRemove);
    }

    public void RemoveOther(ClickListener OtherToRemove)
    {
        m_Other.Remove(OtherToRemove);
    }

    public void SetCameraManager(CameraManager aCameraManager)
    {
        m_CameraManager = aCameraManager;
    }

    public void SetMenuManager(MenuManager aMenuManager)
    {
        m_MenuManager = aMenuManager;
    }

    public static InputManager GetInstance()
    {
        return m_Instance;
    }

    /// <summary>
    /// Generic setup function for all the managers.
    /// </summary>
    private void Awake()
    {
        // Each instance that wakes overwrites this, so GetInstance returns the latest one.
        m_Instance = this;
    }

    /// <summary>
    /// Generic update function for all the buttons.
    /// </summary>
    private void Update()
    {
        // Check if the splashes are still going.
        if (m_SplashManager != null)
        {
            if (!m_SplashManager.m_ControlEnabled)
            {
                return;
            }
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Requires SetMenuManager to have been called before Escape is pressed.
            m_MenuManager.ReceiveBackButton();
        }

        // Handle touch zoom/pan.
        if (Input.touchCount >= 2)
        {
            // A second finger cancels any single-pointer press with a non-primary release at its
            // last position, so no button fires from it.
            if (m_MouseDown)
            {
                m_MouseDown = false;
                MouseUp(m_MouseDownLastLocation, false);
            }

            Vector2 FingerOnePosition = Input.touches[0].position;
            Vector2 FingerTwoPosition = Input.touches[1].position;
            Vector2 NewAveragePosition = new Vector2((FingerOnePosition.x + FingerTwoPosition.x) / 2.0f, (FingerOnePosition.y + FingerTwoPosition.y) / 2.0f);

            if (m_TouchActive)
            {
                // A changed finger pair only records fresh positions, so the camera does not jump
                // by the gap between the old and new fingers.
                if (m_FirstFingerID == Input.touches[0].fingerId &&
                    m_SecondFingerID == Input.touches[1].fingerId)
                {
                    Vector3 LastWorldPanPosition = m_BlurManager.CurrentCamera.ScreenToWorldPoint(new Vector3(m_LastAveragePosition.x, m_LastAveragePosition.y));
                    Vector3 NewWorldPanPosition = m_BlurManager.CurrentCamera.ScreenToWorldPoint(new Vector3(NewAveragePosition.x, NewAveragePosition.y));

                    Vector3 LastWorldFinger1Position = m_BlurManager.CurrentCamera.ScreenToWorldPoint(new Vector3(m_FirstTouchLastLocation.x, m_FirstTouchLastLocation.y));
                    Vector3 LastWorldFinger2Position = m_BlurManager.CurrentCamera.ScreenToWorldPoint(new Vector3(m_SecondTouchLastLocation.x, m_SecondTouchLastLocation.y));

                    Vector3 CurrentWorldFinger1Position = m_BlurManager.CurrentCamera.ScreenToWorldPoint(new Vector3(FingerOnePosition.x, FingerOnePosition.y));
                    Vector3 CurrentWorldFinger2Position = m_BlurManager.CurrentCamera.ScreenToWorldPoint(new Vector3(FingerTwoPosition.x, FingerTwoPosition.y));

                    // Finger spacing in world units is divided by the camera size and by the
                    // original edge-to-edge distance per unit of original size before the two
                    // frames are compared.
                    float LastFingerDistance = Vector3.Distance(LastWorldFinger1Position, LastWorldFinger2Position) / m_CameraManager.Size / (m_CameraManager.OriginalDistanceFromEdgeToEdge / m_CameraManager.OriginalSize);
                    float CurrentFingerDistance = Vector3.Distance(CurrentWorldFinger1Position, CurrentWorldFinger2Position) / m_CameraManager.Size / (m_CameraManager.OriginalDistanceFromEdgeToEdge / m_CameraManager.OriginalSize);

                    // Spreading the fingers makes CurrentFingerDistance larger and the factor
                    // smaller than one: last 0.5 and current 0.6 give (0.5 - 0.6) * 2 + 1 = 0.8,
                    // so Size drops by a fifth. Pinching together raises Size.
                    m_CameraManager.Size *= ((LastFingerDistance - CurrentFingerDistance) * 2.0f + 1.0f);

                    // Moves the camera by the midpoint's world movement reversed, so the scene
                    // under the fingers travels with them; both points were taken before Size
                    // changed.
                    m_CameraManager.LocalPosition += (LastWorldPanPosition - NewWorldPanPosition);
                }
            }

            m_FirstTouchLastLocation = FingerOnePosition;
            m_SecondTouchLastLocation = FingerTwoPosition;
            m_LastAveragePosition = NewAveragePosition;
            m_FirstFingerID = Input.touches[0].fingerId;
            m_SecondFingerID = Input.touches[1].fingerId;
            m_TouchActive = true;
            // A pinch ends any background drag begun by a single touch.
            m_MovingBackground = false;
        }
        else
        {
            // Counts time since the last press; only the press below resets it.
            m_TimeElapsedSinceInitialMouseDown += Time.deltaTime;

            Vector2 CurrentMouseLocation;
            CurrentMouseLocation = new Vector2(Input.mousePosition.x, Input.mousePosition.y);

            if (Input.GetMouseButtonDown(0))
            {
                // Background dragging starts only when no listener claims the press.
                if (!MouseDown(CurrentMouseLocation))
                {
                    m_MovingBackground = true;
                    m_MouseDownLastLocation = CurrentMouseLocation;
                }
            }

            if (Input.GetMouseButtonUp(0))
            {
                m_MovingBackground = false;

                if (m_MenuManager != null)
                {
                    // A swipe needs a press that no pinch cancelled, and horizontal travel over a
                    // quarter of the screen width within two seconds of it; leftward travel passes true.
                    if (m_MouseDown && Mathf.Abs(m_InitialMouseDownLocation.x - CurrentMouseLocation.x) > Screen.width / 4 && m_TimeElapsedSinceInitialMouseDown < 2.0f)
                    {
                        m_MenuManager.ReceiveSwipe(m_InitialMouseDownLocation.x > CurrentMouseLocation.x);
                    }
                }

                // A release after a pinch cancelled the press is sent as non-primary, so nothing is
                // clicked; a press and release within one frame stay primary.
                MouseUp(CurrentMouseLocation, m_MouseDown || Input.GetMouseButtonDown(0));
                m_MouseDown = false;
            }

            if (Input.GetMouseButton(0))
            {
                // Scroll around the level.
                if (CurrentMouseLocation.x > Screen.width * 0.85f)
                {
                    m_CameraManager.LocalPosition += new Vector3(m_MenuManager.WorldSpaceScreenSize.x * Time.deltaTime * (CurrentMouseLocation.x - Screen.width * 0.85f) / Screen.width * 4.0f, 0.0f, 0.0f);
                }

                if (CurrentMouseLocation.y > Screen.height * 0.85f)
                {
                    m_CameraManager.LocalPosition += new Vector3(0.0f, m_MenuManager.WorldSpaceScreenSize.y * Time.deltaTime * (CurrentMouseLocation.y - Screen.height * 0.85f) / Screen.height * 3.0f, 0.0f);
                }

                if (CurrentMouseLocation.x < Screen.width * 0.15f)
                {
                    // The two negative factors cancel, so at x = 50 on a 1000-pixel screen the
                    // subtraction moves the camera 0.4 screen widths per second toward lower x.
                    m_CameraManager.LocalPosition -= new Vector3(m_MenuManager.WorldSpaceScreenSize.x * Time.deltaTime * (CurrentMouseLocation.x - Screen.width * 0.15f) / Screen.width * -4.0f, 0.0f, 0.0f);
                }

                if (CurrentMouseLocation.y < Screen.height * 0.15f)
                {
                    m_CameraManager.LocalPosition -= new Vector3(0.0f, m_MenuManager.WorldSpaceScreenSize.y * Time.deltaTime * (CurrentMouseLocation.y - Screen.height * 0.15f) / Screen.height * -3.0f, 0.0f);
                }

                if (m_MouseDown)
                {
                    // Only broadcast that the mouse moved if it actually moved.
                    if (m_MouseDownLastLocation != CurrentMouseLocation)
                    {
                        // m_MouseDownLastLocation still holds last frame's position here, because
                        // it is refreshed at the end of every frame.
                        MouseMove(CurrentMouseLocation);
                    }
                }
            }

            if (Input.GetMouseButtonDown(0))
            {
                // Recorded after the release and hold checks, so the press frame itself sends no
                // move event and the swipe clock starts from this frame.
                m_MouseDown = true;
                m_InitialMouseDownLocation = CurrentMouseLocation;
                m_TimeElapsedSinceInitialMouseDown = 0.0f;
            }

            // Move the background if a touch and drag sequence is happening.
            if (m_MovingBackground)
            {
                // Per-frame pan: the world point under last frame's pointer minus the one under it
                // now keeps the grabbed spot under the pointer. On the press frame both points
                // match, so the first step is zero.
                m_CameraManager.LocalPosition += m_BlurManager.CurrentCamera.ScreenToWorldPoint(new Vector3(m_MouseDownLastLocation.x, m_MouseDownLastLocation.y)) -
                    m_BlurManager.CurrentCamera.ScreenToWorldPoint(new Vector3(CurrentMouseLocation.x, CurrentMouseLocation.y));
            }

            // Refreshed every frame, pressed or not, so drag and move deltas always span one
            // frame.
            m_MouseDownLastLocation = CurrentMouseLocation;

            if (m_TouchActive)
            {
                // Leaving pinch mode makes the next two-finger frame record positions before any
                // zoom is applied.
                m_TouchActive = false;
            }
        }
    }

    /// <summary>
    /// Receives the mouse down event.
    /// </summary>
    /// <returns><c>true</c>, if should block events, <c>false</c> otherwise.</returns>
    /// <param name="mousePosition">Mouse position in screen space.</param>
    /// <param name="primaryEvent">If set to <c>true</c> this will be sent as a primary event.</param>
    private bool MouseDown(Vector2 mousePosition, bool primaryEvent = true)
    {
        // A non-primary call starts as consumed, so no listener is offered a primary claim and
        // only the plain notifications go out.
        bool InputHasBeenConsumed = !primaryEvent;
        for (int ButtonsIndex = 0; ButtonsIndex < m_Buttons.Count; ++ButtonsIndex)
        {
            if (!InputHasBeenConsumed)
            {
                if (m_Buttons[ButtonsIndex].ReceiveMouseDownPrimary(mousePosition))
                {
                    InputHasBeenConsumed = true;
                    break;
                }
            }
        }

        // Every button receives the plain event whether or not one claimed it.
        for (int ButtonsIndex = 0; ButtonsIndex < m_Buttons.Count; ++ButtonsIndex)
        {
            m_Buttons[ButtonsIndex].ReceiveMouseDown(mousePosition);
        }

        // Other listeners are offered the claim only if no button took it.
        for (int OtherIndex = 0; OtherIndex < m_Other.Count; ++OtherIndex)
        {
            if (!InputHasBeenConsumed)
            {
                if (m_Other[OtherIndex].ReceiveMouseDownPrimary(mousePosition))
                {
                    InputHasBeenConsumed = true;
                    break;
                }
            }
        }

        for (int OtherIndex = 0; OtherIndex < m_Other.Count; ++OtherIndex)
        {
            m_Other[OtherIndex].ReceiveMouseDown(mousePosition);
        }

        // True means some listener claimed the press; Update then skips background dragging.
        return InputHasBeenConsumed;
    }

    /// <summary>
    /// Receives the mouse up event.
    /// </summary>
    /// <returns><c>true</c>, if should block events, <c>false</c> otherwise.</returns>
    /// <param name="mousePosition">Mouse position in screen space.</param>
    /// <param name="primaryEvent">If set to <c>true</c> this will be sent as a primary event.</param>
    private bool MouseUp(Vector2 mousePosition, bool primaryEvent = true)
    {
        // Mirrors MouseDown: buttons come before others and the first claim wins. Every listener
        // then gets the plain release, which lets each one clear its own press state.
        bool InputHasBeenConsumed = !primaryEvent;
        for (int ButtonsIndex = 0; ButtonsIndex < m_Buttons.Count; ++ButtonsIndex)
        {
            if (!InputHasBeenConsumed)
            {
                if (m_Buttons[ButtonsIndex].ReceiveMouseUpPrimary(mousePosition))
                {
                    InputHasBeenConsumed = true;
                    break;
                }
            }
        }
        for (int ButtonsIndex = 0; ButtonsIndex < m_Buttons.Count; ++ButtonsIndex)
        {
            m_Buttons[ButtonsIndex].ReceiveMouseUp(mousePosition);
        }
        for (int OtherIndex = 0; OtherIndex < m_Other.Count; ++OtherIndex)
        {
            if (!InputHasBeenConsumed)
            {
                if (m_Other[OtherIndex].ReceiveMouseUpPrimary(mousePosition))
                {
                    InputHasBeenConsumed = true;
                    break;
                }
            }
        }
        for (int OtherIndex = 0; OtherIndex < m_Other.Count; ++OtherIndex)
        {
            m_Other[OtherIndex].ReceiveMouseUp(mousePosition);
        }

        return InputHasBeenConsumed;
    }

    /// <summary>
    /// Receives the mouse move event while down.
    /// </summary>
    /// <param name="mousePosition">Mouse position in screen space.</param>
    private void MouseMove(Vector2 mousePosition)
    {
        // Move events have no claim step; every listener is told.
        for (int ButtonsIndex = 0; ButtonsIndex < m_Buttons.Count; ++ButtonsIndex)
        {
            m_Buttons[ButtonsIndex].ReceiveMouseMoveWhileDown(mousePosition);
        }

        for (int OtherIndex = 0; OtherIndex < m_Other.Count; ++OtherIndex)
        {
            m_Other[OtherIndex].ReceiveMouseMoveWhileDown(mousePosition);
        }
    }
}
