/*
 * Builds a full-screen background sprite with its own shader material in Start, then fades the
 * shader's background colour between a starting colour and a world-complete colour. Transition
 * only sets the direction, and Update moves the progress value toward 1 or 0 at m_TransitionSpeed
 * per second until it clamps.
 */
using UnityEngine;

public class BackgroundManager : MonoBehaviour
{
    public Sprite m_Sprite;
    public Color m_StartingColour = Color.black;
    public Color m_WorldCompleteColour = Color.yellow;
    public float m_TransitionSpeed = 2f;
    private SpriteRenderer m_SpriteRenderer;
    private Material m_BackgroundMaterial;

    private bool m_WorldComplete = false;
    private bool m_Transitioning = false;
    private float m_TransitionProgress = 0f;

	// Use this for initialization
	void Start ()
    {
        m_BackgroundMaterial = new Material(Shader.Find(Constants.BACKGROUND_SHADER_NAME));
        m_BackgroundMaterial.SetFloat(Constants.BACKGROUND_SHADER_SCREEN_WIDTH, Screen.width);
        m_SpriteRenderer = gameObject.AddComponent<SpriteRenderer>();
        m_SpriteRenderer.sprite = m_Sprite;
        m_SpriteRenderer.material = m_BackgroundMaterial;
        m_Sprite.texture.wrapMode = TextureWrapMode.Repeat;

        // The bottom-left screen corner in world space, divided by the sprite's half-extents,
        // gives the scale that stretches the sprite out to that corner; Abs keeps both scale
        // factors positive.
        Vector3 aCameraBounds = Camera.main.ScreenToWorldPoint(new Vector3(0f, 0f, 0f));
        Vector3 aBounds = m_SpriteRenderer.bounds.extents;
        transform.localScale = new Vector3(Mathf.Abs(aCameraBounds.x / aBounds.x), Mathf.Abs(aCameraBounds.y / aBounds.y), 1f);
    }
	
	// Update is called once per frame
	void Update ()
    {
	    if (m_Transitioning)
        {
            // Progress rises when the world is complete and falls otherwise; at the default speed
            // of 2 a full fade takes half a second.
            m_TransitionProgress += (m_WorldComplete? Time.deltaTime : -Time.deltaTime) * m_TransitionSpeed;

            if (m_TransitionProgress > 1f)
            {
                m_TransitionProgress = 1f;
                m_Transitioning = false;
            }

            if (m_TransitionProgress < 0f)
            {
                m_TransitionProgress = 0f;
                m_Transitioning = false;
            }

            // This also runs on the frame that clamps, so the fade ends on exactly the start
            // colour or the completion colour.
            m_BackgroundMaterial.SetColor(Constants.BACKGROUND_SHADER_BACKGROUND_COLOUR, Color.Lerp(m_StartingColour, m_WorldCompleteColour, m_TransitionProgress));
        }
	}

    /// <summary>
    /// Calling this mid-fade reverses from the current progress instead of restarting from an end.
    /// </summary>
    public void Transition(bool aWorldComplete)
    {
        m_Transitioning = true;
        m_WorldComplete = aWorldComplete;
    }
}
