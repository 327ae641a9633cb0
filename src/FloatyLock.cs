using UnityEngine;

/// <summary>
/// Padlock sprite with a count of the levels still needed. It bobs up and down around the position
/// it was given at setup.
/// </summary>
public class FloatyLock : MonoBehaviour
{
    /// <summary>
    /// Stored in world units: at setup the fraction is multiplied by the screen height. For
    /// example, 0.1 on a screen 10 units high gives a bob of ±1 unit.
    /// </summary>
    private float m_Floatiness; //A percentage of the screen height that the floating effect will use to move the lock
    /// <summary>
    /// Multiplies the sine's argument, so 2.0 bobs twice as fast as 1.0.
    /// </summary>
    private float m_FloatinessAggression; //A speed modifier for how fast the lock moves by
    /// <summary>
    /// Advanced by frame time and wrapped in Update, so it stays small during long sessions.
    /// </summary>
    private float m_Time; //Time is kept so that a sin wave can be calculated
    /// <summary>
    /// The centre of the bob. Update writes the position every frame from this value, so moving the
    /// transform elsewhere is overwritten.
    /// </summary>
    private Vector3 m_OriginalPosition = Vector3.zero; //The default position calculated when the floaty lock was initialised
    private TextMesh m_TextMesh; //The lock number that shows up with the lock

    //When setting up the floaty lock
    public void SetupFloatyLock(MenuManager aMenuManager, GameObject ParentScreen, int aLockUntil, Font aFont, Color aFontColour, Vector2 PositionPercentage, float Z, float ScreenScalePercentageX = 0, float ScreenScalePercentageY = 0, float Floatiness = 0.1f, float FloatinessAggression = 1.0f)
    {
        //Parent the lock
        transform.parent = ParentScreen.transform;

        //Set it's texture
        SpriteRenderer renderer = gameObject.AddComponent<SpriteRenderer>();
        // If the sprite is missing, the renderer's bounds are zero, and the scaling below divides
        // by that size.
        renderer.sprite = Resources.Load<Sprite>(Constants.MENU_MANAGER_MENU_ASSETS_LOCATION + Constants.MENU_MANAGER_LOCK_NAME);

        //Position it
        transform.localPosition = new Vector3(aMenuManager.WorldSpaceScreenSize.x * -0.5f + (aMenuManager.WorldSpaceScreenSize.x * PositionPercentage.x), aMenuManager.WorldSpaceScreenSize.y * -0.5f + (aMenuManager.WorldSpaceScreenSize.y * PositionPercentage.y), Z);

        //Scale it
        if (ScreenScalePercentageX != 0 && ScreenScalePercentageY != 0)
        {
            // Scales the sprite so it covers the given fraction of the screen on each axis. For
            // example, a 10-unit-wide screen, a 2-unit-wide sprite and 0.1 give a scale of 0.5, so
            // the sprite is 1 unit wide. Bounds are read before any scale change, and if both
            // fractions are 0 the scale is left as it is.
            transform.localScale = new Vector3((aMenuManager.WorldSpaceScreenSize.x / renderer.bounds.size.x) * ScreenScalePercentageX, (aMenuManager.WorldSpaceScreenSize.y / renderer.bounds.size.y) * ScreenScalePercentageY, 1.0f);
        }
        else if (ScreenScalePercentageX != 0)
        {
            // With only one fraction given, the same factor is used on both axes so the sprite
            // keeps its aspect ratio.
            transform.localScale = new Vector3((aMenuManager.WorldSpaceScreenSize.x / renderer.bounds.size.x) * ScreenScalePercentageX, (aMenuManager.WorldSpaceScreenSize.x / renderer.bounds.size.x) * ScreenScalePercentageX, 1.0f);
        }
        else if (ScreenScalePercentageY != 0)
        {
            // Same as above, but the factor comes from the screen height.
            transform.localScale = new Vector3((aMenuManager.WorldSpaceScreenSize.y / renderer.bounds.size.y) * ScreenScalePercentageY, (aMenuManager.WorldSpaceScreenSize.y / renderer.bounds.size.y) * ScreenScalePercentageY, 1.0f);
        }

        //Store it's original position for the floating effect
        m_OriginalPosition = transform.localPosition;

        //Store the floatiness attribute
        m_Floatiness = Floatiness * aMenuManager.WorldSpaceScreenSize.y;

        //Store the floatiness aggression attribute
        m_FloatinessAggression = FloatinessAggression;

        //Create a new object to parent the level number
        GameObject TextObject = new GameObject();

        //Parent the text object
        TextObject.transform.parent = transform;

        //Position the text object
        TextObject.transform.localPosition = new Vector3(0f, -1.7f, -1f);

        //Scale the text object
        TextObject.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);

        //Create a new text mesh for the text
        m_TextMesh = TextObject.AddComponent<TextMesh>();

        //Set it's anchor to middle
        m_TextMesh.anchor = TextAnchor.MiddleCenter;

        //Set it's justification to middle
        m_TextMesh.alignment = TextAlignment.Center;

        //Set it's colour
        m_TextMesh.color = aFontColour;

        //Set the mesh's font
        m_TextMesh.font = aFont;

        //Set it's size
        m_TextMesh.fontSize = 90;

        //Set the text
        m_TextMesh.text = (aLockUntil - SaveManager.GetInstance().LevelsCompleted).ToString();

        //Get the mesh's rendered
        MeshRenderer textMeshRenderer = TextObject.GetComponent<MeshRenderer>();

        //Set it's material to the font material
        textMeshRenderer.material = aFont.material;
    }

    //Floating effect
    private void Update()
    {
        //Increase the timer
        m_Time += Time.deltaTime;

        //Reset the timer if we've done a full rotation
        if (m_Time > Mathf.PI * 2 / m_FloatinessAggression)
        {
            // Subtracting rather than resetting to zero keeps the leftover fraction of time.
            m_Time -= Mathf.PI * 2 / m_FloatinessAggression;
        }

        //Set the position based off of a sin wave
        transform.localPosition = new Vector3(m_OriginalPosition.x, m_OriginalPosition.y + Mathf.Sin(m_Time * m_FloatinessAggression) * m_Floatiness, m_OriginalPosition.z);
    }
}
