/*
 * Sizes the orthographic camera so that a fixed world rectangle is visible, then limits zoom and
 * pan while AllowZoom is set. Start resizes the camera, records the original and minimum sizes,
 * registers with InputManager and stores the view's world size and diagonal. The Size setter
 * clamps between the minimum and the original size. The LocalPosition setter clamps the position
 * so the zoomed view stays inside the original area. Turning AllowZoom off resets both.
 */
using UnityEngine;

public class CameraManager : MonoBehaviour
{
    private Camera m_Camera;
    private float m_OriginalScreenDistanceFromEdgeToEdge = 0f;
    private Vector2 m_WorldSpaceScreenSize = Vector2.zero;
    private float m_OriginalSize = 0f;
    private float m_MinimumSize = 0f;
    private bool m_AllowZoom;

	// Use this for initialization
	void Start ()
    {
        m_Camera = gameObject.GetComponent<Camera>();
        Vector3 aCameraBounds = m_Camera.ScreenToWorldPoint(new Vector3(0f, 0f, 0f));
        // Multiplying by the larger ratio makes both required half-extents fit. With a half-width
        // of 4 against a required 6 and a half-height of 3 against a required 3, the size grows
        // 1.5 times.
        m_Camera.orthographicSize *= Mathf.Max((Constants.CAMERA_MANAGER_MUST_BE_ON_SCREEN_X / Mathf.Abs(aCameraBounds.x)), (Constants.CAMERA_MANAGER_MUST_BE_ON_SCREEN_Y / Mathf.Abs(aCameraBounds.y)));
        m_OriginalSize = m_Camera.orthographicSize;
        // Zooming in stops at half the original size, which is twice the magnification.
        m_MinimumSize = m_Camera.orthographicSize / 2f;

        InputManager.GetInstance().SetCameraManager(this);

        Vector3 bottomLeft = Camera.main.ScreenToWorldPoint(Vector3.zero);
        // Doubling the bottom-left corner's coordinates gives the full view width and height.
        m_WorldSpaceScreenSize = new Vector2(Mathf.Abs(bottomLeft.x * 2f), Mathf.Abs(bottomLeft.y * 2f));
        m_OriginalScreenDistanceFromEdgeToEdge = Vector2.Distance(Vector2.zero, m_WorldSpaceScreenSize);
    }

    public Vector3 LocalPosition
    {
        get
        {
            return transform.localPosition;
        }
        set
        {
            // While zoom is off, position assignments are ignored.
            if (m_AllowZoom)
            {
                // The allowed offset is half of the original view width minus the current view
                // width. With a width of 20, an original size of 10 and a current size of 5, it is
                // (20 - 10) / 2 = 5, so x clamps to [-5, 5].
                float aHorizontalOffset = (m_WorldSpaceScreenSize.x - (m_WorldSpaceScreenSize.x / m_OriginalSize) * Size) / 2f;
                float aVerticalOffset = (m_WorldSpaceScreenSize.y - (m_WorldSpaceScreenSize.y / m_OriginalSize) * Size) / 2f;
                transform.localPosition = new Vector3(Mathf.Min(Mathf.Max(value.x, -aHorizontalOffset), aHorizontalOffset),
                                    Mathf.Min(Mathf.Max(value.y, -aVerticalOffset), aVerticalOffset), transform.localPosition.z);
            }
        }
    }

    public float Size
    {
        get
        {
            return m_Camera.orthographicSize;
        }
        set
        {
            if (m_AllowZoom)
            {
                // Any zoom request made while zoom is allowed counts as finishing the pinch
                // tutorial, even if clamping leaves the size unchanged.
                if (PinchTutorialManager.GetInstance() != null)
                {
                    PinchTutorialManager.GetInstance().TutorialCompleted();
                }

                m_Camera.orthographicSize = value;

                if (m_Camera.orthographicSize > m_OriginalSize)
                {
                    m_Camera.orthographicSize = m_OriginalSize;
                }
                else if (m_Camera.orthographicSize < m_MinimumSize)
                {
                    m_Camera.orthographicSize = m_MinimumSize;
                }
            }
        }
    }

    public float OriginalSize { get { return m_OriginalSize; } }

    public float MinimumSize { get { return m_MinimumSize; } }

    public float OriginalDistanceFromEdgeToEdge { get { return m_OriginalScreenDistanceFromEdgeToEdge; } }

    public bool AllowZoom
    {
        get
        {
            return m_AllowZoom;
        }
        set
        {
            m_AllowZoom = value;

            // Disabling zoom recentres the camera and restores its full size; enabling it changes
            // nothing.
            if (!m_AllowZoom)
            {
                transform.localPosition = new Vector3(0f, 0f, transform.localPosition.z);
                m_Camera.orthographicSize = OriginalSize;
            }
        }
    }

    //----------------DEBUGGING--------------------
    private void OnDrawGizmos()
    {
        // The gizmo outlines the rectangle that Start keeps on screen.
        Vector3 A = new Vector3(-Constants.CAMERA_MANAGER_MUST_BE_ON_SCREEN_X, Constants.CAMERA_MANAGER_MUST_BE_ON_SCREEN_Y, 0);
        Vector3 B = new Vector3(Constants.CAMERA_MANAGER_MUST_BE_ON_SCREEN_X, Constants.CAMERA_MANAGER_MUST_BE_ON_SCREEN_Y, 0);
        Vector3 C = new Vector3(-Constants.CAMERA_MANAGER_MUST_BE_ON_SCREEN_X, -Constants.CAMERA_MANAGER_MUST_BE_ON_SCREEN_Y, 0);
        Vector3 D = new Vector3(Constants.CAMERA_MANAGER_MUST_BE_ON_SCREEN_X, -Constants.CAMERA_MANAGER_MUST_BE_ON_SCREEN_Y, 0);

        Gizmos.color = Color.cyan;
        Gizmos.DrawLine(A, B);
        Gizmos.DrawLine(A, C);
        Gizmos.DrawLine(D, B);
        Gizmos.DrawLine(D, C);
    }
}
