/*
 * Displays one puzzle word as a text mesh on a child object and recolours it by whether the word
 * has been located. Awake builds the child and its TextMesh, so every property below needs Awake
 * to have run first. WordInformation must be assigned before Located, because both setters read
 * its colours. The font, size, style and anchor properties pass straight through to the TextMesh,
 * and StartingHex only stores a number for callers.
 */
using UnityEngine;

public class HexWord : MonoBehaviour
{
    private TextMesh m_TextMesh = null;
    private Renderer m_TextRenderer = null;
    private bool m_Located = false;
    private LevelInformationWord m_WordInformation = null;
    /// <summary>
    /// Stays -1 until StartingHex is assigned.
    /// </summary>
    private int m_Hex = -1;

    private void Awake()
    {
        GameObject ChildObject = new GameObject(this.name + Constants.HEX_WORD_TEXT_RENDERER_NAME);
        ChildObject.transform.parent = this.transform;
        ChildObject.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        ChildObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        m_TextMesh = ChildObject.AddComponent<TextMesh>();
        m_TextRenderer = m_TextMesh.GetComponent<Renderer>();
        m_TextMesh.fontSize = Constants.HEX_WORD_TEXT_RENDERER_FONT_SIZE;
        m_TextMesh.anchor = TextAnchor.MiddleCenter;
        m_TextMesh.alignment = TextAlignment.Center;
        // Translucent white shows until WordInformation supplies the word's own colours.
        m_TextMesh.color = new Color(1.0f, 1.0f, 1.0f, 0.4f);
    }

    public int StartingHex
    {
        set
        {
            m_Hex = value;
        }

        get
        {
            return m_Hex;
        }
    }

    public bool Located
    {
        set
        {
            m_Located = value;
            m_TextMesh.color = (m_Located) ? m_WordInformation.m_CompleteWordColour : m_WordInformation.m_IncompleteWordColour;
        }

        get
        {
            return m_Located;
        }
    }

    public string WordText
    {
        get
        {
            return m_WordInformation.m_Word;
        }
    }

    public int WordTextFontSize
    {
        set
        {
            m_TextMesh.fontSize = value;
        }

        get
        {
            return m_TextMesh.fontSize;
        }
    }

    public Font WordTextFont
    {
        set
        {
            m_TextMesh.font = value;
            // The renderer takes the font's material so the glyphs draw with the new font's
            // texture; a null value throws here.
            m_TextRenderer.sharedMaterial = value.material;
        }

        get
        {
            return m_TextMesh.font;
        }
    }

    public FontStyle WordTextFontStyle
    {
        set
        {
            m_TextMesh.fontStyle = value;
        }

        get
        {
            return m_TextMesh.fontStyle;
        }
    }

    public TextAnchor WordTextAnchor
    {
        set
        {
            m_TextMesh.anchor = value;
        }

        get
        {
            return m_TextMesh.anchor;
        }
    }

    public LevelInformationWord WordInformation
    {
        set
        {
            m_WordInformation = value;
            m_TextMesh.text = m_WordInformation.m_Word;
            // Reapplies the colour for the current located state, so a word assigned after Located
            // was set still shows the matching colour.
            m_TextMesh.color = (m_Located) ? m_WordInformation.m_CompleteWordColour : m_WordInformation.m_IncompleteWordColour;
        }

        get
        {
            return m_WordInformation;
        }
    }
}
