/*
 * Hides the object's sprite and turns off its box collider for five seconds on each Disable call,
 * and Update brings both back when the timer runs out. It needs a SpriteRenderer and a
 * BoxCollider2D on the same object.
 */
using UnityEngine;

public class ButtonDisabler : MonoBehaviour
{
    private float m_DisableTimer = 0f;
    private SpriteRenderer m_SpriteRenderer;
    private BoxCollider2D m_BoxCollider2D;

    void Start()
    {
        m_SpriteRenderer = GetComponent<SpriteRenderer>();
        m_BoxCollider2D = GetComponent<BoxCollider2D>();
    }

	// Update is called once per frame
	void Update ()
    {
        // A timer at zero or below means idle; calling Disable again restarts the full five
        // seconds.
        if (m_DisableTimer > 0f)
        {
            m_DisableTimer -= Time.deltaTime;
            if (m_DisableTimer <= 0f)
            {
                m_SpriteRenderer.enabled = true;
                m_BoxCollider2D.enabled = true;
            }
        }
	}

    public void Disable()
    {
        m_DisableTimer = 5f;
        m_SpriteRenderer.enabled = false;
        m_BoxCollider2D.enabled = false;
    }
}
