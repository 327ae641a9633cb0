/*
 * Holds one column of a level's grid as an array of cells.
 */
using UnityEngine;

[System.Serializable]
public class LevelInformationColumn
{
    /// <summary>
    /// Fills every slot with a fresh cell so none is null; a length of 0 gives an empty column and
    /// a negative length throws.
    /// </summary>
    public LevelInformationColumn(int length)
    {
        m_Cells = new LevelInformationCell[length];

        for (int CellIndex = 0; CellIndex < m_Cells.Length; ++CellIndex)
        {
            m_Cells[CellIndex] = new LevelInformationCell();
        }
    }

    public LevelInformationCell[] m_Cells = new LevelInformationCell[1];
}
