/*
 * Defines a level as an asset created from the editor's Level Information menu: its name, number,
 * fonts, name colours, words to find, columns of grid cells, two textures and a completion
 * transition. LevelButton reads m_LevelNumber to look up saved progress and passes the whole asset
 * to the hex grid manager.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Level", menuName = "Level Information/Level Definition", order = 1)]
public class LevelInformation : ScriptableObject
{
    public string m_LevelName = string.Empty;
    public int m_LevelNumber = 0;
    public Font m_TitleFont = null;
    public Font m_MainFont = null;
    public Color m_IncompleteLevelNameColour = Color.white;
    public Color m_CompleteLevelNameColour = new Color(0.0f, 0.353f, 1.0f);
    public LevelInformationWord[] m_Words = new LevelInformationWord[1] { new LevelInformationWord() };
    /// <summary>
    /// By default three columns of 2, 3 and 2 cells.
    /// </summary>
    public LevelInformationColumn[] m_Columns = new LevelInformationColumn[3] { new LevelInformationColumn(2), new LevelInformationColumn(3), new LevelInformationColumn(2) };
    public Texture m_IncompleteTexture = null;
    public Texture m_CompleteTexture = null;
    public LevelCompletionTransition m_Transition;
}
