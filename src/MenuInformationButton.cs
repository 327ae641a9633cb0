/*
 * Describes one menu button: whether it spins, whether it acts as the back button, its names, a
 * level lock number, its placement, its behaviours and the sound it plays, which defaults to
 * Woosh.
 */
using UnityEngine;

[System.Serializable]
public class MenuInformationButton
{
    public bool m_Spin = false;
    public bool m_BackButton = false;
    public string m_Name = string.Empty;
    public int m_LevelLock;
    public Vector3 m_Position = Vector3.zero;
    public Vector3 m_Rotation = Vector3.zero;
    public Vector2 m_Scale = Vector2.zero;
    public string m_ButtonName = string.Empty;
    public MenuInformationButtonBehaviours[] m_Behaviours = new MenuInformationButtonBehaviours[0];
    public SoundEffect m_SoundEffect = SoundEffect.Woosh;
}
