/*
 * Describes one text label on a menu: name, font number, size, placement, the text itself, anchor,
 * alignment, colour and an extra offset vector.
 */
using UnityEngine;

[System.Serializable]
public class MenuInformationText
{
    public string m_Name = string.Empty;
    public int m_Font = 0;
    public int m_Size = 0;
    public Vector3 m_Position = Vector3.zero;
    public Vector3 m_Rotation = Vector3.zero;
    public string m_Text = string.Empty;
    public TextAnchor m_Anchor = TextAnchor.MiddleCenter;
    public TextAlignment m_Alignment = TextAlignment.Center;
    public Color m_Colour = Color.white;
    public Vector3 m_AdditionalOffset = Vector3.zero;
}
