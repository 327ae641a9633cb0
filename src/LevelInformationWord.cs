/*
 * Describes one word to find: its position, its text, and the colours HexWord shows before and
 * after the word is located.
 */
using UnityEngine;

[System.Serializable]
public class LevelInformationWord
{
    public int m_WordPositionX = 0;
    public int m_WordPositionY = 0;
    public string m_Word = string.Empty;
    public Color m_IncompleteWordColour = Color.white;
    public Color m_CompleteWordColour = Color.grey;
}
