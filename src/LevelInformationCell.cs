/*
 * Holds one grid cell's text and its colours for the incomplete, completed-selection and hint
 * states, serialized inside a LevelInformationColumn.
 */
using UnityEngine;

[System.Serializable]
public class LevelInformationCell
{
    public string m_CellText = string.Empty;
    public Color m_IncompleteLevelLetterColour = Color.black;
    /// <summary>
    /// Most colour defaults share the same translucent grey.
    /// </summary>
    public Color m_CompleteSelectionLevelLetterColour = new Color(0.545f, 0.545f, 0.545f, 0.478f);
    public Color m_IncompleteBorderColor = Color.black;
    public Color m_IncompleteColor = new Color(0.545f, 0.545f, 0.545f, 0.478f);
    public Color m_CompleteSelectionBorderColor = new Color(0.545f, 0.545f, 0.545f, 0.478f);
    public Color m_CompleteSelectionColor = new Color(0.545f, 0.545f, 0.545f, 0.478f);
    public Color m_HintBackgroundColor = Color.red;
}
