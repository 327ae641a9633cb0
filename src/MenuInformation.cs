/*
 * Describes one menu screen as an asset created from the editor's Menu Infomation menu. It holds
 * whether swiping is allowed, its fonts, the names of the menus in four directions, and arrays of
 * text, button, toggle, level button, image and lock entries. Every array defaults to empty, so a
 * new asset defines no elements.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Menu", menuName = "Menu Infomation/Menu Definition", order = 1)]
public class MenuInformation : ScriptableObject
{
    public bool m_AllowSwipe = false;
    public Font[] m_Fonts = new Font[0];
    public string m_UpMenuName = string.Empty;
    public string m_DownMenuName = string.Empty;
    public string m_LeftMenuName = string.Empty;
    public string m_RightMenuName = string.Empty;
    public MenuInformationText[] m_MenuInformationText = new MenuInformationText[0];
    public MenuInformationButton[] m_MenuInformationButton = new MenuInformationButton[0];
    public MenuInformationToggle[] m_MenuInformationToggle = new MenuInformationToggle[0];
    public MenuInformationLevelButton[] m_MenuInformationLevelButton = new MenuInformationLevelButton[0];
    public MenuInformationImage[] m_MenuInformationImage = new MenuInformationImage[0];
    public MenuInformationLock[] m_MenuInformationLock = new MenuInformationLock[0];
}
