using UnityEngine;

/// <summary>
/// One grid cell. It draws its letter, background and borders through its own material, keeps links
/// to its six neighbours, answers touch tests and flashes when hinting.
/// </summary>
public class HexController : MonoBehaviour
{
    /// <summary>
    /// Indexed by BorderDirections: 0 top, 1 top right, 2 bottom right, 3 bottom, 4 bottom left, 5
    /// top left. The length must stay 6. Links are one way unless AddAdjacentHex is asked to mirror
    /// them.
    /// </summary>
    private HexController[] m_AdjacentHexControllers = new HexController[6]; //Control the adjacent grid cells
    private Sprite m_HexSprite; //The sprite being used for the cell
    private Texture m_IncompleteBackgroundImage; //The background Image to use on the cell
    private Texture m_CompleteBackgroundImage; //The background image to use on the cell
    private TextMesh m_TextMesh; //The text mesh the cell is using to display text
    private Renderer m_TextRenderer; //The renderer associated with the text mesh
    /// <summary>
    /// Null until assigned. UpdateCell does nothing while it is null, and Update reads it during a
    /// hint, so assign it before starting a hint.
    /// </summary>
    private LevelInformationCell m_CellInformation; //The information that makes up the cell
    private bool m_LevelComplete; //If the current level is completed or not
    private bool m_CellSelected; //If the cell is currently selected
    private bool m_Selectable = true; //If the cell is selectable
    private bool m_HintActive; //If the cell is currently hinting at an answer from the player
    private float m_HintTime; //Hint time keeps track of how long the hint has gone for
    /// <summary>
    /// -1 means no ID has been assigned.
    /// </summary>
    private int m_HexID = -1; //The ID of the cell, used for when word searching
    private int m_BorderState; //Border state is used to tell the graphics system what borders to draw
    /// <summary>
    /// Neighbours on a different layer get a border drawn between them. A selected cell reports
    /// BORDER_HARD whatever this value holds.
    /// </summary>
    private int m_BorderLayer; //Border layer tells what layer the cell is occupying, this is so separate borders can be drawn for cells in and out of words
    /// <summary>
    /// Each cell creates its own material, so colour, texture and border changes affect only this
    /// cell.
    /// </summary>
    private Material m_HexMat; //The material for the hexes
    /// <summary>
    /// Its points are set in Start from the sprite bounds. They are divided by lossyScale because
    /// bounds are in world space and collider points are local.
    /// </summary>
    private PolygonCollider2D m_Collider; //The collider on the cell which is used for input raycasting
    private SpriteRenderer m_SpriteRenderer; //The sprite renderer being used to draw the cell

    //On awaken
    void Awake()
    {
        //Create the material the cell will use
        m_HexMat = new Material(Shader.Find(Constants.HEX_SHADER_NAME));

        //Create the cell collider
        m_Collider = gameObject.AddComponent<PolygonCollider2D>();

        //Get the sprite renderer
        m_SpriteRenderer = GetComponent<SpriteRenderer>();

        //Check if a sprite renderer was found
        if (m_SpriteRenderer == null)
        {
            //Create a new sprite renderer
            m_SpriteRenderer = gameObject.AddComponent<SpriteRenderer>();
        }

        //Set the material to the cell material
        m_SpriteRenderer.material = m_HexMat;

        //Set the sprite to use
        m_SpriteRenderer.sprite = m_HexSprite;

        //Set the sorting order
        m_SpriteRenderer.sortingOrder = 1;

        //Create a gameobject to hold the text mesh
        GameObject textObject = new GameObject(this.name + Constants.HEX_CONTROLLER_TEXT_RENDERER_NAME);

        //Parent the cell
        textObject.transform.parent = transform;

        //Set the text objects position
        textObject.transform.localPosition = new Vector3(0f, 0f, -0.1f);

        //Set the text objects scale
        textObject.transform.localScale = new Vector3(Constants.HEX_CONTROLLER_TEXT_RENDERER_SCALE, Constants.HEX_CONTROLLER_TEXT_RENDERER_SCALE, Constants.HEX_CONTROLLER_TEXT_RENDERER_SCALE);

        //Create a text mesh for the cell
        m_TextMesh = textObject.AddComponent<TextMesh>();

        //Get the renderer for the text mesh
        m_TextRenderer = m_TextMesh.GetComponent<Renderer>();

        //Set the meshs font size
        m_TextMesh.fontSize = Constants.HEX_CONTROLLER_TEXT_RENDERER_FONT_SIZE;

        //Set it's centre to align to the centre
        m_TextMesh.anchor = TextAnchor.MiddleCenter;

        //Set it's justification to align to the centre
        m_TextMesh.alignment = TextAlignment.Center;
    }

    //On destroy, free the cell's own material with it
    void OnDestroy()
    {
        Destroy(m_HexMat);
    }

    //On start
    void Start()
    {
        //Set the points of the collider
        m_Collider.points = new Vector2[]
             {
            new Vector2(m_SpriteRenderer.bounds.extents.x / transform.lossyScale.x, 0),
            new Vector2(m_SpriteRenderer.bounds.extents.x * 0.5f / transform.lossyScale.x, -m_SpriteRenderer.bounds.extents.y / transform.lossyScale.y),
            new Vector2(-m_SpriteRenderer.bounds.extents.x * 0.5f / transform.lossyScale.x, -m_SpriteRenderer.bounds.extents.y / transform.lossyScale.y),
            new Vector2(-m_SpriteRenderer.bounds.extents.x / transform.lossyScale.x, 0),
            new Vector2(-m_SpriteRenderer.bounds.extents.x * 0.5f / transform.lossyScale.x, m_SpriteRenderer.bounds.extents.y / transform.lossyScale.y),
            new Vector2(m_SpriteRenderer.bounds.extents.x * 0.5f / transform.lossyScale.x, m_SpriteRenderer.bounds.extents.y / transform.lossyScale.y)
             }; //The collider points depend on the size of the cell
    }

    //Every frame
    void Update()
    {
        //Check if the cell is currently hinting at an answer
        if (m_HintActive)
        {
            //Update the hints time
            m_HintTime += Time.deltaTime;

            //Reset the hint time to clamp it
            if (m_HintTime > 100.0f)
            {
                // The flash below has a period of 0.5 s (on for 0.25 s, off for 0.25 s). 100 is a
                // whole number of periods, so the wrap causes no visible jump.
                m_HintTime -= 100.0f;
            }

            //Check if the cell is currently selected
            if (m_CellSelected)
            {
                //Stop the hint from working
                m_HintActive = false;

                //Remove the white background
                m_HexMat.SetColor(Constants.HEX_SHADER_BACKGROUND_COLOUR, m_LevelComplete == false ? m_CellInformation.m_IncompleteColor : m_CellInformation.m_CompleteSelectionColor);
            }
            else
            {
                //Flash the cell
                if (Mathf.Sin(m_HintTime * Mathf.PI * 4) > 0.0f)
                {
                    //Set the background to white
                    m_HexMat.SetColor(Constants.HEX_SHADER_BACKGROUND_COLOUR, m_CellInformation.m_HintBackgroundColor);
                }
                else
                {
                    //Set the background colour to the current complete state
                    m_HexMat.SetColor(Constants.HEX_SHADER_BACKGROUND_COLOUR, m_LevelComplete == false ? m_CellInformation.m_IncompleteColor : m_CellInformation.m_CompleteSelectionColor);
                }
            }
        }
    }

    //How the border state is calculated
    public void UpdateBorderState()
    {
        // A bit is set for each side with no neighbour, or with a neighbour on another layer. A
        // cell on its own gets all six bits.
        int State = 0;
        //Check if a cell is on the top direction
        if (m_AdjacentHexControllers[0] == null || m_AdjacentHexControllers[0].BorderLayer != BorderLayer)
        {
            // Flags are combined with |=, so each BorderStates value must be a distinct bit.
            State |= (int)BorderStates.BORDER_ON_TOP;
        }
        //Check if a cell is on the top right direction
        if (m_AdjacentHexControllers[1] == null || m_AdjacentHexControllers[1].BorderLayer != BorderLayer)
        {
            State |= (int)BorderStates.BORDER_ON_TOPRIGHT;
        }
        //Check if a cell is on the bottom right direction
        if (m_AdjacentHexControllers[2] == null || m_AdjacentHexControllers[2].BorderLayer != BorderLayer)
        {
            State |= (int)BorderStates.BORDER_ON_BOTTOMRIGHT;
        }
        //Check if a cell is on the bottom direction
        if (m_AdjacentHexControllers[3] == null || m_AdjacentHexControllers[3].BorderLayer != BorderLayer)
        {
            State |= (int)BorderStates.BORDER_ON_BOTTOM;
        }
        //Check if a cell is on the bottom left direction
        if (m_AdjacentHexControllers[4] == null || m_AdjacentHexControllers[4].BorderLayer != BorderLayer)
        {
            State |= (int)BorderStates.BORDER_ON_BOTTOMLEFT;
        }
        //Check if a cell is on the top left direction
        if (m_AdjacentHexControllers[5] == null || m_AdjacentHexControllers[5].BorderLayer != BorderLayer)
        {
            State |= (int)BorderStates.BORDER_ON_TOPLEFT;
        }

        //Apply the border state
        BorderState = State;
    }

    //This function will update the border state of all attached cells
    public void UpdateAdjacentBorderStates()
    {
        // Only direct neighbours are refreshed. Cells further away keep their previous border
        // state.
        for (int i = 0; i < m_AdjacentHexControllers.Length; i++)
        {
            if (m_AdjacentHexControllers[i] != null)
            {
                // Needed because this cell's BorderLayer may have changed, and each neighbour
                // compares against it.
                m_AdjacentHexControllers[i].UpdateBorderState();
            }
        }
    }

    //This function adds an adjacent cell to this cell, the modify new adjacent decides if the cell should do the same to the cell it's adding
    public void AddAdjacentHex(HexController AdjacentHexController, BorderDirections Direction, bool ModifyNewAdjacent = false, bool UpdateBorder = false)
    {
        //Check if there is an already existing adjacent hex in this direction that isn't the one we're adding
        if (m_AdjacentHexControllers[(int)Direction] != null && m_AdjacentHexControllers[(int)Direction] != AdjacentHexController)
        {
            //Remove this object's reference to it's old adjacent cell
            m_AdjacentHexControllers[(int)Direction].RemoveAdjacentHex(HexFunctions.GetOppositeBorderDirection(Direction), UpdateBorder);
        }

        //Add the new object to this objects adjacency list
        m_AdjacentHexControllers[(int)Direction] = AdjacentHexController;

        //Check if the border should be updated
        if (UpdateBorder)
        {
            //Update the border state
            UpdateBorderState();
        }

        //Check if the adjacent cell should have this cell added on
        if (ModifyNewAdjacent)
        {
            //Add this cell to the adjacent cell
            m_AdjacentHexControllers[(int)Direction].AddAdjacentHex(this, HexFunctions.GetOppositeBorderDirection(Direction), false, UpdateBorder);
        }
    }

    //This function will remove an adjacent cell from this cell
    public void RemoveAdjacentHex(BorderDirections Direction, bool UpdateBorder = false)
    {
        //Remove a reference to the previous cell in this direction
        m_AdjacentHexControllers[(int)Direction] = null;

        //Check if the border should be updated
        if (UpdateBorder)
        {
            //Update the border state
            UpdateBorderState();
        }
    }

    //This function will check if a position is on top of this cell
    public bool GetIsBeingTouched(Vector2 Position)
    {
        //Check if the cell is at the position
        if (m_Collider.OverlapPoint(BlurManager.GetInstance().CurrentCamera.ScreenToWorldPoint(new Vector3(Position.x, Position.y))) && m_Selectable == true)
        {
            // The cell needs both a hit and Selectable. A "!" cell never counts as touched.
            return true;
        }

        return false;
    }

    //Return all of this cells connections
    public HexController[] GetConnections()
    {
        // Starts at 1 for this cell. The count has to match the collecting pass below exactly, or
        // the array is over-filled or left with nulls.
        int Size = 1;

        //Get a total count of all the cells in this chain
        for (int i = 0; i < 6; i++)
        {
            // Walks in a straight line one direction at a time. Links that form a loop along one
            // direction would make this never end.
            HexController TempController = this;

            // For example, two cells above and one below give a size of 4, returned as this cell,
            // then the top cells nearest first, then the bottom cell.
            while (TempController.m_AdjacentHexControllers[i] != null)
            {
                TempController = TempController.m_AdjacentHexControllers[i];
                Size++;
            }
        }

        //Setup the index counter
        int Index = 1;

        //Create the array to hold the info
        HexController[] WordCells = new HexController[Size];

        //Pass back a reference of itself at the start of the array
        WordCells[0] = this;

        //Loop through each part of the cell
        for (int i = 0; i < 6; i++)
        {
            //Create a starting reference a the object we're checking
            HexController TempController = this;

            //Loop through all it's adjacent cells
            while (TempController.m_AdjacentHexControllers[i] != null)
            {
                //Update the reference to move onto the next one
                TempController = TempController.m_AdjacentHexControllers[i];

                //Add the cell to the info array
                WordCells[Index] = TempController;

                //Move onto the next index
                Index++;
            }
        }

        //Return the information array
        return (WordCells);
    }

    //Start the hint blinking
    public void StartHintBlink()
    {
        //Set the hint active
        m_HintActive = true;
    }

    //This function updates all settings on the cell
    public void UpdateCell()
    {
        //Check if a info none was passed in
        if (CellInformation == null)
        {
            // With no information set, the cell keeps whatever it showed before.
            return;
        }
        //Set the text
        m_TextMesh.text = m_CellInformation.m_CellText;

        //Check if the level is complete
        m_TextMesh.color = m_LevelComplete == false ? m_CellInformation.m_IncompleteLevelLetterColour : m_CellInformation.m_CompleteSelectionLevelLetterColour;
        // The colour set depends on LevelComplete: incomplete colours before the level is done,
        // completed-selection colours after.
        m_HexMat.SetColor(Constants.HEX_SHADER_BORDER_COLOUR, m_LevelComplete == false ? m_CellInformation.m_IncompleteBorderColor : m_CellInformation.m_CompleteSelectionBorderColor);
        // The alpha written here also decides visibility, at the end of UpdateCell.
        m_HexMat.SetColor(Constants.HEX_SHADER_BACKGROUND_COLOUR, m_LevelComplete == false ? m_CellInformation.m_IncompleteColor : m_CellInformation.m_CompleteSelectionColor);

        //Set if the cell is selectable or not
        m_Selectable = m_CellInformation.m_CellText == Constants.HEX_CONTROLLER_UNSELECTABLE_TEXT ? false : true;

        //Check if the text shouldn't show
        if (m_TextMesh.color.a > 0.5f)
        {
            //Show the text mesh gameobject first
            m_TextMesh.gameObject.SetActive(true);
        }
        else
        {
            //Hide the text mesh gameobject first
            m_TextMesh.gameObject.SetActive(false);

        }
        //Check if the cell shouldn't show
        if (m_HexMat.GetColor(Constants.HEX_SHADER_BACKGROUND_COLOUR).a > 0.5f)
        {
            //Show the cell first
            gameObject.SetActive(true);
        }
        else
        {
            //Hide the cell first
            gameObject.SetActive(false);
        }
    }

    //The incomplete background image alpha property
    public Texture IncompleteBackgroundImage
    {
        // The texture is stored even when not shown, so that setting LevelComplete can swap to it
        // later.
        get { return m_IncompleteBackgroundImage; }
        // The texture is applied to the material only while the level is incomplete.
        set
        {
            //Set the incomplete background Image
            m_IncompleteBackgroundImage = value;

            //Check if the level to see which Image we should show
            if (m_LevelComplete == false)
            {
                m_HexMat.SetTexture(Constants.HEX_SHADER_BACKGROUND, value);
            }
        }
    }

    //The complete background image alpha property
    public Texture CompleteBackgroundImage
    {
        get { return m_CompleteBackgroundImage; }
        set
        {
            //Set the complete background Image
            m_CompleteBackgroundImage = value;

            //Check if the level to see which Image we should show
            if (m_LevelComplete == true)
            {
                // The texture is applied to the material only while the level is complete.
                m_HexMat.SetTexture(Constants.HEX_SHADER_BACKGROUND, value);
            }
        }
    }

    //The cell sprite property
    public Sprite HexSprite
    {
        get { return m_HexSprite; }
        // Needs Awake to have run first, because the renderer is created there.
        set
        {
            //Set the hex sprite
            m_HexSprite = value;

            //Update the sprite renderer
            m_SpriteRenderer.sprite = value;
        }
    }

    //The cell information property
    public LevelInformationCell CellInformation
    {
        get { return m_CellInformation; }
        // Assigning here redraws at once through UpdateCell, and null is ignored by it.
        set
        {
            //Store the cell information
            m_CellInformation = value;

            //Update the cell
            UpdateCell();
        }
    }

    //The adjacent cell controllers property
    public HexController[] AdjacentCells
    {
        get { return m_AdjacentHexControllers; }
    }

    //The level complete property
    public bool LevelComplete
    {
        get { return m_LevelComplete; }
        // Colours are redrawn through UpdateCell, then the matching background texture is chosen.
        set
        {
            //Set the level complete property
            m_LevelComplete = value;

            //Update the cell
            UpdateCell();

            //Update the Image
            m_HexMat.SetTexture(Constants.HEX_SHADER_BACKGROUND, (m_LevelComplete == false ? m_IncompleteBackgroundImage : m_CompleteBackgroundImage));
        }
    }

    //The cell selected property
    public bool CellSelected
    {
        get { return m_CellSelected; }
        // Selecting changes what BorderLayer returns, so this cell and its neighbours have to
        // recompute their borders.
        set
        {
            //Update the cell selected property
            m_CellSelected = value;

            //Update this cells border state
            UpdateBorderState();

            //Update the adjacent cell border states
            UpdateAdjacentBorderStates();
        }
    }

    //How the border state should be split up
    protected int BorderState
    {
        get { return m_BorderState; }
        set
        {
            //Set the current border state
            m_BorderState = value;

            //Pass through the border state to the shader
            m_HexMat.SetInt(Constants.HEX_SHADER_TOPBORDER_STATE, (int)BorderStates.BORDER_ON_TOP & value);
            // Each property gets the flag's own bit value or 0, not 0 or 1.
            m_HexMat.SetInt(Constants.HEX_SHADER_TOPRIGHTBORDER_STATE, (int)BorderStates.BORDER_ON_TOPRIGHT & value);
            m_HexMat.SetInt(Constants.HEX_SHADER_BOTTOMRIGHTBORDER_STATE, (int)BorderStates.BORDER_ON_BOTTOMRIGHT & value);
            m_HexMat.SetInt(Constants.HEX_SHADER_BOTTOMBORDER_STATE, (int)BorderStates.BORDER_ON_BOTTOM & value);
            m_HexMat.SetInt(Constants.HEX_SHADER_BOTTOMLEFTBORDER_STATE, (int)BorderStates.BORDER_ON_BOTTOMLEFT & value);
            m_HexMat.SetInt(Constants.HEX_SHADER_TOPLEFTBORDER_STATE, (int)BorderStates.BORDER_ON_TOPLEFT & value);
        }
    }

    //The border layer property
    public int BorderLayer
    {
        //If the cell is selected, always return the hard type as this cells adjacent cells need updating to that
        get { return m_CellSelected == false ? m_BorderLayer : (int)BorderEdges.BORDER_HARD; }
        // The stored layer is used only while the cell is not selected.
        set
        {
            //Set the border layer
            m_BorderLayer = value;

            //Update the border state
            UpdateBorderState();

            //Update the adjacent cells border states
            UpdateAdjacentBorderStates();
        }
    }

    //The cells text font size property
    public int HexTextFontSize
    {
        get { return m_TextMesh.fontSize; }
        set
        {
            //Set the font size
            m_TextMesh.fontSize = value;
        }
    }

    //The cells text font property
    public Font HexTextFont
    {
        get { return m_TextMesh.font; }
        // The renderer's material is swapped to the font's material as well, since text drawn with
        // another font's material is wrong.
        set
        {
            //Set the text meshes font
            m_TextMesh.font = value;

            //Set the text meshes renderers shader
            m_TextRenderer.sharedMaterial = value.material;

        }
    }

    //The cells text font style property
    public FontStyle HexTextFontStyle
    {
        get { return m_TextMesh.fontStyle; }
        set
        {
            //Set the font style
            m_TextMesh.fontStyle = value;
        }
    }

    //The cell text property
    public string CellTextDoNotAccessUnlessAbsolutelyNecessary
    {
        // This bypasses CellInformation. The next UpdateCell writes the cell text over it, and
        // Selectable is not recalculated.
        get { return m_TextMesh.text; }
        set
        {
            //Set the cell text
            m_TextMesh.text = value;
        }
    }

    //The cell selectable property
    public bool Selectable
    {
        get { return m_Selectable; }
    }

    //The cells id property
    public int HexID
    {
        get { return m_HexID; }
        set { m_HexID = value; }
    }
}
