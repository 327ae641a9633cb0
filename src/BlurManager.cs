/*
 * Lets the scene be shown blurred by sending the main camera's output into an off-screen texture,
 * drawing that texture on a screen-sized sprite, and viewing the sprite through a second camera
 * with a blur component. The objects are built lazily by Start or GetScreenObject, whichever runs
 * first. SetBlur switches the redirect, the second camera, the sprite and the effect together.
 * CurrentCamera tells input code which camera to use when converting screen points.
 */
using UnityEngine;

public class BlurManager : MonoBehaviour
{
    public Camera m_Camera;
    public Sprite m_WhiteSprite;
    public MonoBehaviour m_BlurEffect;
    private GameObject m_CameraHolder;
    public GameObject m_ScreenHolder;
    private GameObject m_ScreenToRenderTo;
    private RenderTexture m_RenderTexture;
    private bool m_Blurring = false;

    private static BlurManager m_Instance;

    public static BlurManager GetInstance()
    {
        return m_Instance;
    }

    void Awake()
    {
        // The most recent Awake becomes the instance returned by GetInstance.
        m_Instance = this;
    }

    void Start()
    {
        // The null check stops Initialize from running twice if GetScreenObject has already built
        // the objects.
        if (m_ScreenHolder == null)
        {
            Initialize();
        }
    }

    private void Initialize()
    {
        Vector3 aCameraBounds = Camera.main.ScreenToWorldPoint(new Vector3(0f, 0f, 0f));

        m_CameraHolder = m_Camera.transform.parent.gameObject;
        // The camera holder and the screen holder are both placed one full view height above the
        // origin, so the textured sprite sits outside the normal view and the blur camera looks at
        // it from z -10.
        m_CameraHolder.transform.position = new Vector3(0f, Mathf.Abs(aCameraBounds.y) * 2, -10f);
        m_Camera.transform.localPosition = Vector3.zero;

        m_ScreenHolder = new GameObject();
        m_ScreenHolder.transform.position = new Vector3(0f, Mathf.Abs(aCameraBounds.y) * 2, 0f);
        m_ScreenToRenderTo = new GameObject();
        m_ScreenToRenderTo.transform.parent = m_ScreenHolder.transform;
        m_ScreenToRenderTo.transform.localPosition = Vector3.zero;

        // The texture matches the screen's pixel size and has no depth buffer.
        m_RenderTexture = new RenderTexture(Screen.width, Screen.height, 0);
        m_RenderTexture.wrapMode = TextureWrapMode.Repeat;
        m_RenderTexture.filterMode = FilterMode.Trilinear;

        SpriteRenderer aRenderer = m_ScreenToRenderTo.AddComponent<SpriteRenderer>();
        aRenderer.sprite = m_WhiteSprite;
        aRenderer.material = new Material(Shader.Find(Constants.SPRITE_PASSTHROUGH_SHADER_NAME));
        aRenderer.material.SetTexture(Constants.SPRITE_PASSTHROUGH_SHADER_TEXTURE, m_RenderTexture);
        aRenderer.material.mainTexture = m_RenderTexture;

        m_ScreenToRenderTo.transform.localScale = new Vector3(Mathf.Abs(aCameraBounds.x / aRenderer.bounds.extents.x),
                                                          Mathf.Abs(aCameraBounds.y / aRenderer.bounds.extents.y), 1f);

        // Blur starts switched off.
        SetBlur(false);
    }

    public void SetBlur(bool aBlurring)
    {
        m_Blurring = aBlurring;
        m_CameraHolder.SetActive(aBlurring);
        m_ScreenHolder.SetActive(aBlurring);
        // Main camera output goes into the texture only while blurring; null sends it back to the
        // screen.
        Camera.main.targetTexture = (aBlurring ? m_RenderTexture : null);
        m_BlurEffect.enabled = aBlurring;
    }

    public GameObject GetScreenObject()
    {
        if (m_ScreenHolder == null)
        {
            Initialize();
        }

        return m_ScreenHolder;
    }

    public bool Blurring
    {
        get
        {
            return m_Blurring;
        }
    }

    public Camera CurrentCamera
    {
        get
        {
            // While blurring, the visible image comes from the blur camera, so screen points have
            // to be converted through it.
            return (!m_Blurring ? Camera.main : m_Camera);
        }
    }
}
