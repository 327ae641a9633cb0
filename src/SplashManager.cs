/*
 * Runs a timed splash from the first Update: a background sprite scaled to fill the camera view
 * shifts from m_InColour to m_OutColour and then to transparent, while a logo made in Start fades
 * out. Past m_ControlEnabledTime it raises m_ControlEnabled, and past m_CompleteEradicationTime it
 * destroys both sprites and its own object and unloads unused assets.
 */
using UnityEngine;

public class SplashManager : MonoBehaviour 
{
	private SpriteRenderer m_SpriteRenderer;
	
	private float m_TimeElapsed;
	
	public Color m_InColour = new Color(1,1,1,1);
	public Color m_OutColour = new Color(15f/255f,15f/255f,15f/255f,1);
	public Color m_FadeColour = new Color(15f/255f,15f/255f,15f/255f,0);

	private SpriteRenderer m_LogoSpriteRenderer;

	public Sprite m_LogoSprite;

	public float m_InToOutColourStartTime = 0;
	public float m_InToOutColourEndTime = 1;

	public float m_LogoFadeStartTime = 2;
	public float m_LogoFadeEndTime = 2.75f;

	public float m_BackgroundFadeStartTime = 2.75f;
	public float m_BackgroundFadeEndTime = 3.75f;
	
	public bool m_ControlEnabled;
	public float m_ControlEnabledTime = 3.25f;
	
	public float m_CompleteEradicationTime = 3.75f;
	
	// Use this for initialization
	void Start () 
	{
		m_SpriteRenderer = GetComponent<SpriteRenderer>();
		m_SpriteRenderer.sprite.texture.wrapMode = TextureWrapMode.Repeat;
		m_SpriteRenderer.color = m_InColour;

		Vector3 BottomLeftScreen = Camera.main.ScreenToWorldPoint(new Vector3(0,0,0));
		Vector3 PictureSpriteBounds = m_SpriteRenderer.bounds.extents;

		
		transform.localPosition = new Vector3(0,0,5);
		
		// With the camera centred on the origin, the bottom-left world point is half the view
		// size, so dividing by the sprite's half extents fills the view: a half width of 5 against
		// extents of 2.5 gives scale 2.
		transform.localScale = new Vector3(Mathf.Abs(BottomLeftScreen.x/PictureSpriteBounds.x), Mathf.Abs(BottomLeftScreen.y/PictureSpriteBounds.y), 1);


		Vector3 LogoBottomLeftScreen = Camera.main.ScreenToWorldPoint(Vector3.zero);

		Vector2 ScreenSize = new Vector2(Mathf.Abs(LogoBottomLeftScreen.x) * 2, Mathf.Abs(LogoBottomLeftScreen.y) * 2);

		GameObject NewObject = new GameObject();

		m_LogoSpriteRenderer = NewObject.AddComponent<SpriteRenderer>();

		m_LogoSpriteRenderer.sprite = m_LogoSprite;

		NewObject.transform.parent = transform.parent;

		// Both terms cancel, leaving the logo at the origin with z 4 against the background's 5.
		NewObject.transform.localPosition = new Vector3(ScreenSize.x * -.5f + ScreenSize.x * .5f,ScreenSize.y * -.5f + ScreenSize.y * .5f,4);
		// Both axes use the width ratio, so the logo spans 80% of the screen width and keeps its
		// aspect.
		NewObject.transform.localScale = new Vector3(ScreenSize.x / m_LogoSpriteRenderer.bounds.size.x * .8f, ScreenSize.x / m_LogoSpriteRenderer.bounds.size.x * .8f, 1);
	}

	// Update is called once per frame
	void Update () 
	{
		m_TimeElapsed += Time.deltaTime;
		
		// Color.Lerp clamps t to 0–1, so the colour holds m_InColour before the start time and
		// m_OutColour after the end; with the defaults, 0.5 s is halfway.
		m_SpriteRenderer.color = Color.Lerp(m_InColour,m_OutColour,(m_TimeElapsed - m_InToOutColourStartTime)/(m_InToOutColourEndTime - m_InToOutColourStartTime));

		// This lerp starts from the first one's result, so from 2.75 s it takes over and reaches
		// full transparency at 3.75 s.
		m_SpriteRenderer.color = Color.Lerp(m_SpriteRenderer.color,m_FadeColour,(m_TimeElapsed - m_BackgroundFadeStartTime)/(m_BackgroundFadeEndTime - m_BackgroundFadeStartTime));

		// The logo stays opaque until 2 s and vanishes at 2.75 s; at 2.375 s its alpha is 0.5.
		m_LogoSpriteRenderer.color = Color.Lerp(Color.white,new Color(1,1,1,0),(m_TimeElapsed - m_LogoFadeStartTime)/(m_LogoFadeEndTime - m_LogoFadeStartTime));

		if(m_TimeElapsed > m_ControlEnabledTime)
		{
			m_ControlEnabled = true;
		}
		
		if(m_TimeElapsed > m_CompleteEradicationTime)
		{
			// Both renderers, the logo with its object, are destroyed and the sprite reference
			// cleared before unloading, so the logo texture can be freed.
			Destroy (m_SpriteRenderer);
			Destroy (m_LogoSpriteRenderer.gameObject);

			m_LogoSprite = null;

			Resources.UnloadUnusedAssets();

			Destroy (gameObject);
		}
	}
}
